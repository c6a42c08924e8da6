using System;
using System.Data;

namespace NsCAPDAL
{
    /// <summary>
    /// The Stores data layer over SQLite. Saves and deletes return "" on success and the message
    /// to show otherwise.
    /// </summary>
    public class CAPStoresDAL
    {
        #region Units
        public DataTable getUnits()
        {
            return StoresDb.Query("SELECT UnitId, UnitCode, UnitName, Measurement, Formula FROM Units ORDER BY UnitName");
        }

        /// <summary>Adds a unit from the units form: 5 when the code or the name is taken, else 1.</summary>
        public int SaveUnit(string UnitCode, string UnitName, string Measurement, string Formula, int CreatedBy)
        {
            using (StoresDb db = new StoresDb())
            {
                if (Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM Units WHERE UnitCode = @Code OR UnitName = @Name", "@Code", UnitCode, "@Name", UnitName)) > 0)
                    return 5;
                db.Exec("INSERT INTO Units (UnitCode, UnitName, Measurement, Formula, CreatedBy) VALUES (@Code, @Name, @Measurement, @Formula, @CreatedBy)",
                    "@Code", UnitCode, "@Name", UnitName, "@Measurement", Measurement, "@Formula", Formula, "@CreatedBy", CreatedBy);
                db.Commit();
                return 1;
            }
        }

        /// <summary>TranType "U" renames the unit, "D" deletes it.</summary>
        public string InsertUpdateDeleteUnits(int UnitId, string UnitName, string TranType)
        {
            return StoresDb.Save(db =>
            {
                if (TranType == "D")
                    db.Exec("DELETE FROM Units WHERE UnitId = @Id", "@Id", UnitId);
                else
                    db.Exec("UPDATE Units SET UnitName = @Name WHERE UnitId = @Id", "@Id", UnitId, "@Name", UnitName);
            });
        }
        #endregion

        #region Later issues
        public DataTable getCategories()
        {
            throw new NotImplementedException();
        }

        public DataTable getSubCategories(int CatId)
        {
            throw new NotImplementedException();
        }

        public DataTable getItems(int CatId, int SubCatId)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateDeleteSubCategory(int Id, string Name, int CatId, string TranType)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateDeleteItems(int Id, string Name, int CatId, int SubCatId, int UnitId, string TranType, double EstPrice)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateFurniture(int Id, string ItemName, char ActionType, char ItemType)
        {
            throw new NotImplementedException();
        }

        public DataTable GetFurnitureTypes(char ItemType)
        {
            throw new NotImplementedException();
        }

        public string DeleteFurniture(int Id, char ItemType)
        {
            throw new NotImplementedException();
        }

        public DataTable GetOtherItems()
        {
            throw new NotImplementedException();
        }

        public string InsertOtherItemsIssues(string IssueDate, DataTable Items, int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateSupplier(int SupId, string SupName, string Location, string Address, string ContactPerson, string Phone, string Email, string Website, int CatId, int SubCatId, int ItemId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetSuppliers(int CatId, int SubCatId, int ItemId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetSuppliers()
        {
            throw new NotImplementedException();
        }

        public string DeleteSupplier(int SupplierId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetLabsByDepartment(int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetEquipmentList(int LabId)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateEquipmentType(int EquipId, string EquipType, string InstallDate, string ContactName, string Phone, string Mobile, string LastService, string NextService, string Remarks, int LabId)
        {
            throw new NotImplementedException();
        }

        public string DeleteEquipmentType(int EquipId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetEquipmentDetails(int EquipmentId)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateExperiments(int ExpId, int LabId, string Experiment, string Description, string EquipIds)
        {
            throw new NotImplementedException();
        }

        public DataTable GetExperimentsByLab(int LabId)
        {
            throw new NotImplementedException();
        }

        public string DeleteExperiment(int ExpId)
        {
            throw new NotImplementedException();
        }

        public DataTable getEquipmentReportDetails(int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetEquipmentListByDepartment(int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetConsumables(int EquipmentId)
        {
            throw new NotImplementedException();
        }

        public DataSet getItemsToPlaceIndent(int CatId, int SubCatId, int EquipmentId, int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public DataSet GetIndentBudgetLimit(int DepartmentId, int Year)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateIndent(int IndentId, int CatId, int SubCatId, char IndentType, int DepartmentId, string IndentDate, DataTable Items)
        {
            throw new NotImplementedException();
        }

        public DataSet getDeptStocks(int CatId, int SubCatId, int EquipmentId, int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateDeptConsumption(int ConsumptionId, int DepartmentId, DataTable Items)
        {
            throw new NotImplementedException();
        }

        public DataTable getIndentsAll()
        {
            throw new NotImplementedException();
        }

        public DataTable GetIndentDetails(int IndentId)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdateDeptReceipts(int ReceiptId, int POId, string BillNo, int GrnNo, string GrnDate, string DCNo, DataTable Items, char DeptType, int Total, int MisCharges)
        {
            throw new NotImplementedException();
        }

        public DataTable GetIndentsForIssue(int DepartmentId, int CatId, int SubCatId)
        {
            throw new NotImplementedException();
        }

        public string IssuesToDepartment(int IndentId, string ItemIds, string Quantities, string Remarks)
        {
            throw new NotImplementedException();
        }

        public DataTable GetIndentDetailsByDept(int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public DataTable getPendingIndents()
        {
            throw new NotImplementedException();
        }

        public DataTable GetItemsBySupplier(int SupplierId)
        {
            throw new NotImplementedException();
        }

        public string InsertUpdatePurchaseOrder(int POId, int DepartmentId, string PONo, int IndentId, int QuotationId, int SupplierId, string PODate, DataTable Items, double TotalAmount, double DiscountAmount, double VATPercent)
        {
            throw new NotImplementedException();
        }

        public DataSet getPoList(int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetPurchaseOrderDetails(int POId)
        {
            throw new NotImplementedException();
        }

        public string DeletePurchaseOrder(int POId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetMaxGRNNo()
        {
            throw new NotImplementedException();
        }

        public DataTable GetPurchaseOrderList(int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetOpeningStockItems(int SubCatId, string StockAsOn)
        {
            throw new NotImplementedException();
        }

        public string SaveOpeningStock(DataTable Stocks)
        {
            throw new NotImplementedException();
        }

        public DataTable getItemWiseStock(int ItemId)
        {
            throw new NotImplementedException();
        }

        public string UpdateStockWithActualStock(int ItemId, double ActualQty, string UserId)
        {
            throw new NotImplementedException();
        }

        public DataSet GetItemsStocks(int CatId, int SubCatId, int ItemId)
        {
            throw new NotImplementedException();
        }

        public DataTable getStockRegister(int CatId, int SubCatId)
        {
            throw new NotImplementedException();
        }

        public DataTable getStockAdjustmentsDetails()
        {
            throw new NotImplementedException();
        }

        public DataTable GetStationeryItems()
        {
            throw new NotImplementedException();
        }

        public string InsertStationeryIssues(string IssueDate, DataTable Items, int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public DataTable GetIssuesByDeptAndItem(int DepartmentId, int CatId, int SubCatId, int ItemId, string FromDate, string ToDate)
        {
            throw new NotImplementedException();
        }

        public DataTable GetPos()
        {
            throw new NotImplementedException();
        }

        public DataTable GetGrnNo(int POId)
        {
            throw new NotImplementedException();
        }

        public DataSet GetReceitsBySupplierItemAndPo(int SupplierId, int ItemId, int DepartmentId, int POId, string FromDate, string ToDate, string Type)
        {
            throw new NotImplementedException();
        }

        public DataSet GetGrnDetails(int POId, int DepartmentId)
        {
            throw new NotImplementedException();
        }

        public DataSet GetPOListBySupplierAndItem(string Type, int SupplierId, int ItemId, string FromDate, string ToDate, int DepartmentId)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
