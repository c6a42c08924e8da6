/*
 * Reads and writes the Stores tables in SQLite: units, categories and items, suppliers, lab
 * equipment and experiments, indents, purchase orders, receipts, issues and stock. Single reads go
 * through StoresDb.Query. Reads that need several tables use one StoresDb and add each Table
 * result to a DataSet in a fixed order, which callers index by position. Writes pass a lambda to
 * StoresDb.Save, which hands it a StoresDb to run statements on and returns the message string.
 * The store's stock lives in Items.QtyInStock, while a department's stock is summed from its
 * receipts less its consumption.
 */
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
            // The duplicate check and the insert run on one StoresDb. Commit is reached only on
            // the insert path, so returning 5 leaves nothing written.
            using (StoresDb db = new StoresDb())
            {
                // Scalar returns an object, and Convert.ToInt64 turns the count into a number for
                // the test. Either match blocks the add: a code already in use under another name
                // still returns 5.
                if (Convert.ToInt64(db.Scalar("SELECT COUNT(*) FROM Units WHERE UnitCode = @Code OR UnitName = @Name", "@Code", UnitCode, "@Name", UnitName)) > 0)
                    return 5;
                db.Exec("INSERT INTO Units (UnitCode, UnitName, Measurement, Formula, CreatedBy) VALUES (@Code, @Name, @Measurement, @Formula, @CreatedBy)",
                    "@Code", UnitCode, "@Name", UnitName, "@Measurement", Measurement, "@Formula", Formula, "@CreatedBy", CreatedBy);
                // The commit follows the insert so that the unit is written before 1 reports
                // success.
                db.Commit();
                return 1;
            }
        }

        /// <summary>TranType "U" renames the unit, "D" deletes it.</summary>
        public string InsertUpdateDeleteUnits(int UnitId, string UnitName, string TranType)
        {
            return StoresDb.Save(db =>
            {
                // Any TranType other than "D" takes the rename branch, so an unexpected value
                // renames the unit rather than doing nothing.
                if (TranType == "D")
                    db.Exec("DELETE FROM Units WHERE UnitId = @Id", "@Id", UnitId);
                else
                    db.Exec("UPDATE Units SET UnitName = @Name WHERE UnitId = @Id", "@Id", UnitId, "@Name", UnitName);
            });
        }
        #endregion

        #region Categories, sub categories and items
        public DataTable getCategories()
        {
            return StoresDb.Query("SELECT CatId, CatName FROM Categories ORDER BY CatName");
        }

        public DataTable getSubCategories(int CatId)
        {
            return StoresDb.Query("SELECT SubCatId, SubCatName, CatId FROM SubCategories WHERE CatId = @CatId ORDER BY SubCatName", "@CatId", CatId);
        }

        /// <summary>Items of a category and sub category; 0 for either leaves it open.</summary>
        public DataTable getItems(int CatId, int SubCatId)
        {
            // The LEFT JOIN keeps items whose UnitId matches no unit, with UnitName null. Example:
            // CatId 4 and SubCatId 0 give every item of category 4, sorted by name.
            return StoresDb.Query("SELECT i.ItemId, i.ItemName, i.CatId, i.SubCatId, i.UnitId, u.UnitName, i.EstPrice FROM Items i LEFT JOIN Units u ON u.UnitId = i.UnitId"
                + " WHERE (@CatId = 0 OR i.CatId = @CatId) AND (@SubCatId = 0 OR i.SubCatId = @SubCatId) ORDER BY i.ItemName",
                "@CatId", CatId, "@SubCatId", SubCatId);
        }

        /// <summary>TranType "I" adds, "U" renames, "D" deletes.</summary>
        public string InsertUpdateDeleteSubCategory(int Id, string Name, int CatId, string TranType)
        {
            return StoresDb.Save(db =>
            {
                // A TranType other than "I", "U" or "D" runs no statement.
                if (TranType == "I")
                    db.Exec("INSERT INTO SubCategories (SubCatName, CatId) VALUES (@Name, @CatId)", "@Name", Name, "@CatId", CatId);
                else if (TranType == "U")
                    db.Exec("UPDATE SubCategories SET SubCatName = @Name WHERE SubCatId = @Id", "@Name", Name, "@Id", Id);
                else if (TranType == "D")
                    db.Exec("DELETE FROM SubCategories WHERE SubCatId = @Id", "@Id", Id);
            });
        }

        /// <summary>TranType "I" adds, "U" changes, "D" deletes.</summary>
        public string InsertUpdateDeleteItems(int Id, string Name, int CatId, int SubCatId, int UnitId, string TranType, double EstPrice)
        {
            return StoresDb.Save(db =>
            {
                // One array serves all three statements, and each statement uses only the names
                // its SQL mentions.
                object[] values = { "@Id", Id, "@Name", Name, "@CatId", CatId, "@SubCatId", SubCatId, "@UnitId", UnitId, "@EstPrice", EstPrice };
                if (TranType == "I")
                    db.Exec("INSERT INTO Items (ItemName, CatId, SubCatId, UnitId, EstPrice) VALUES (@Name, @CatId, @SubCatId, @UnitId, @EstPrice)", values);
                else if (TranType == "U")
                    db.Exec("UPDATE Items SET ItemName = @Name, CatId = @CatId, SubCatId = @SubCatId, UnitId = @UnitId, EstPrice = @EstPrice WHERE ItemId = @Id", values);
                else if (TranType == "D")
                    db.Exec("DELETE FROM Items WHERE ItemId = @Id", values);
            });
        }
        #endregion

        #region Furniture and other item types
        /// <summary>ActionType "I" adds, "U" renames an item type of the one-letter kind ItemType.</summary>
        public string InsertUpdateFurniture(int Id, string ItemName, char ActionType, char ItemType)
        {
            return StoresDb.Save(db =>
            {
                // Any ActionType other than 'I' takes the update. ItemType is bound as a
                // one-character string, the form it is compared in here, in GetFurnitureTypes and
                // in DeleteFurniture.
                if (ActionType == 'I')
                    db.Exec("INSERT INTO OtherItems (ItemName, ItemType) VALUES (@Name, @Type)", "@Name", ItemName, "@Type", ItemType.ToString());
                else
                    db.Exec("UPDATE OtherItems SET ItemName = @Name WHERE ItemId = @Id AND ItemType = @Type", "@Name", ItemName, "@Id", Id, "@Type", ItemType.ToString());
            });
        }

        public DataTable GetFurnitureTypes(char ItemType)
        {
            return StoresDb.Query("SELECT ItemId, ItemName FROM OtherItems WHERE ItemType = @Type ORDER BY ItemName", "@Type", ItemType.ToString());
        }

        public string DeleteFurniture(int Id, char ItemType)
        {
            // Matching on ItemType as well as Id means a row of another kind with that Id is left
            // alone.
            return StoresDb.Save(db => db.Exec("DELETE FROM OtherItems WHERE ItemId = @Id AND ItemType = @Type", "@Id", Id, "@Type", ItemType.ToString()));
        }

        /// <summary>The other-item types ("O") with the balance the miscellaneous issue draws on.</summary>
        public DataTable GetOtherItems()
        {
            // The aliases OthersId and OthersType are the names the miscellaneous issue reads.
            // BalanceQty is the quantity that InsertOtherItemsIssues lowers.
            return StoresDb.Query("SELECT ItemId AS OthersId, ItemName AS OthersType, BalanceQty FROM OtherItems WHERE ItemType = 'O' ORDER BY ItemName");
        }
        #endregion

        #region Suppliers
        /// <summary>SupId 0 adds the supplier, otherwise changes it.</summary>
        public string InsertUpdateSupplier(int SupId, string SupName, string Location, string Address, string ContactPerson, string Phone, string Email, string Website, int CatId, int SubCatId, int ItemId)
        {
            return StoresDb.Save(db =>
            {
                object[] values = { "@Id", SupId, "@Name", SupName, "@Location", Location, "@Address", Address, "@Person", ContactPerson, "@Phone", Phone,
                    "@Email", Email, "@Web", Website, "@CatId", CatId, "@SubCatId", SubCatId, "@ItemId", ItemId };
                // SupId 0 inserts a new supplier, whose new id is not read back. Any other value
                // updates the row with that SupplierId.
                if (SupId == 0)
                    db.Exec("INSERT INTO Suppliers (SupplierName, Location, Address, ContactPerson, Phone, EmailID, WebSite, CatId, SubCatId, ItemId)"
                        + " VALUES (@Name, @Location, @Address, @Person, @Phone, @Email, @Web, @CatId, @SubCatId, @ItemId)", values);
                else
                    db.Exec("UPDATE Suppliers SET SupplierName = @Name, Location = @Location, Address = @Address, ContactPerson = @Person, Phone = @Phone,"
                        + " EmailID = @Email, WebSite = @Web, CatId = @CatId, SubCatId = @SubCatId, ItemId = @ItemId WHERE SupplierId = @Id", values);
            });
        }

        /// <summary>Suppliers of a category; a supplier with no sub category or item serves all of them, and 0 leaves a filter open.</summary>
        public DataTable GetSuppliers(int CatId, int SubCatId, int ItemId)
        {
            // Example: CatId 2, SubCatId 5 and ItemId 0 keep the category 2 suppliers whose
            // SubCatId is 0 or 5, whatever their ItemId.
            return StoresDb.Query("SELECT SupplierId, SupplierName, Location, Address, ContactPerson, Phone, EmailID, WebSite, CatId, SubCatId, ItemId FROM Suppliers"
                + " WHERE (@CatId = 0 OR CatId = @CatId) AND (@SubCatId = 0 OR SubCatId IN (0, @SubCatId)) AND (@ItemId = 0 OR ItemId IN (0, @ItemId)) ORDER BY SupplierName",
                "@CatId", CatId, "@SubCatId", SubCatId, "@ItemId", ItemId);
        }

        public DataTable GetSuppliers()
        {
            // All three filters are 0, so this returns every supplier, sorted by name.
            return GetSuppliers(0, 0, 0);
        }

        public string DeleteSupplier(int SupplierId)
        {
            return StoresDb.Save(db => db.Exec("DELETE FROM Suppliers WHERE SupplierId = @Id", "@Id", SupplierId));
        }
        #endregion

        #region Labs, equipment and experiments
        public DataTable GetLabsByDepartment(int DepartmentId)
        {
            return StoresDb.Query("SELECT LabId, LabName FROM Labs WHERE DepartmentId = @DepartmentId ORDER BY LabName", "@DepartmentId", DepartmentId);
        }

        public DataTable GetEquipmentList(int LabId)
        {
            // strftime reads InstallDate only in a form SQLite's date functions know, such as
            // yyyy-MM-dd, and gives NULL otherwise. The date comes back as dd/MM/yyyy text.
            return StoresDb.Query("SELECT EquipmentId, EquipmentType, strftime('%d/%m/%Y', InstallDate) AS InstallDate FROM Equipments WHERE LabId = @LabId ORDER BY EquipmentType",
                "@LabId", LabId);
        }

        /// <summary>The equipment of every lab of the department, with its lab.</summary>
        public DataTable GetEquipmentListByDepartment(int DepartmentId)
        {
            // The inner join leaves out equipment whose lab has no row. Rows sort by lab, then by
            // equipment type.
            return StoresDb.Query("SELECT e.EquipmentId, e.EquipmentType, l.LabName FROM Equipments e JOIN Labs l ON l.LabId = e.LabId"
                + " WHERE l.DepartmentId = @DepartmentId ORDER BY l.LabName, e.EquipmentType", "@DepartmentId", DepartmentId);
        }

        /// <summary>The department's equipment with its service dates and status.</summary>
        public DataTable getEquipmentReportDetails(int DepartmentId)
        {
            // COALESCE turns a missing or unreadable date into '' so that the report shows blanks
            // rather than nulls.
            return StoresDb.Query("SELECT e.EquipmentId, l.LabName, e.EquipmentType, COALESCE(strftime('%d/%m/%Y', e.InstallDate), '') AS InstallDate, e.ContactName,"
                + " COALESCE(strftime('%d/%m/%Y', e.LastService), '') AS LastService, COALESCE(strftime('%d/%m/%Y', e.NextService), '') AS NextService, e.Status"
                + " FROM Equipments e JOIN Labs l ON l.LabId = e.LabId WHERE l.DepartmentId = @DepartmentId ORDER BY l.LabName, e.EquipmentType",
                "@DepartmentId", DepartmentId);
        }

        /// <summary>The equipment's details, dates as dd/MM/yyyy for the form.</summary>
        public DataTable GetEquipmentDetails(int EquipmentId)
        {
            // Dates come back as dd/MM/yyyy, but InsertUpdateEquipmentType stores its date strings
            // as given. A form that posts these values back must turn them into a form strftime
            // reads, or the lists will show them as empty.
            return StoresDb.Query("SELECT EquipmentId, EquipmentType, LabId, strftime('%d/%m/%Y', InstallDate) AS InstallDate, ContactName, Phone, Mobile,"
                + " strftime('%d/%m/%Y', LastService) AS LastService, strftime('%d/%m/%Y', NextService) AS NextService, Remarks, Status"
                + " FROM Equipments WHERE EquipmentId = @Id", "@Id", EquipmentId);
        }

        /// <summary>EquipId 0 adds the equipment to the lab, otherwise changes it.</summary>
        public string InsertUpdateEquipmentType(int EquipId, string EquipType, string InstallDate, string ContactName, string Phone, string Mobile, string LastService, string NextService, string Remarks, int LabId)
        {
            return StoresDb.Save(db =>
            {
                object[] values = { "@Id", EquipId, "@Type", EquipType, "@Install", InstallDate, "@Contact", ContactName, "@Phone", Phone, "@Mobile", Mobile,
                    "@Last", LastService, "@Next", NextService, "@Remarks", Remarks, "@LabId", LabId };
                // EquipId 0 inserts, and the new id is not read back. The date strings are stored
                // exactly as passed.
                if (EquipId == 0)
                    db.Exec("INSERT INTO Equipments (EquipmentType, InstallDate, ContactName, Phone, Mobile, LastService, NextService, Remarks, LabId)"
                        + " VALUES (@Type, @Install, @Contact, @Phone, @Mobile, @Last, @Next, @Remarks, @LabId)", values);
                else
                    db.Exec("UPDATE Equipments SET EquipmentType = @Type, InstallDate = @Install, ContactName = @Contact, Phone = @Phone, Mobile = @Mobile,"
                        + " LastService = @Last, NextService = @Next, Remarks = @Remarks, LabId = @LabId WHERE EquipmentId = @Id", values);
            });
        }

        public string DeleteEquipmentType(int EquipId)
        {
            return StoresDb.Save(db =>
            {
                // The links to experiments are removed first so that none are left naming the
                // deleted equipment.
                db.Exec("DELETE FROM ExperimentEquipments WHERE EquipmentId = @Id", "@Id", EquipId);
                db.Exec("DELETE FROM Equipments WHERE EquipmentId = @Id", "@Id", EquipId);
            });
        }

        /// <summary>ExpId 0 adds the experiment; EquipIds are the comma-separated equipment it uses.</summary>
        public string InsertUpdateExperiments(int ExpId, int LabId, string Experiment, string Description, string EquipIds)
        {
            return StoresDb.Save(db =>
            {
                object[] values = { "@Id", ExpId, "@LabId", LabId, "@Experiment", Experiment, "@Description", Description };
                // id starts as the given ExpId and is replaced by the new row's id after an
                // insert. This lets the link rows below use the right experiment on both paths.
                long id = ExpId;
                if (ExpId == 0)
                {
                    db.Exec("INSERT INTO Experiments (LabId, Experiment, Description) VALUES (@LabId, @Experiment, @Description)", values);
                    // LastId is read straight after the insert, before any other statement runs on
                    // db.
                    id = db.LastId();
                }
                else
                    db.Exec("UPDATE Experiments SET LabId = @LabId, Experiment = @Experiment, Description = @Description WHERE ExperimentId = @Id", values);
                // The old links are removed and then rebuilt from EquipIds, so the list replaces
                // the experiment's equipment instead of adding to it.
                db.Exec("DELETE FROM ExperimentEquipments WHERE ExperimentId = @Id", "@Id", id);
                // Example: "3,8" gives two link rows, one for equipment 3 and one for equipment 8.
                // Each piece must parse as an int, so an empty EquipIds or a trailing comma makes
                // int.Parse throw.
                foreach (string equipId in EquipIds.Split(','))
                    db.Exec("INSERT INTO ExperimentEquipments (ExperimentId, EquipmentId) VALUES (@Id, @EquipId)", "@Id", id, "@EquipId", int.Parse(equipId));
            });
        }

        /// <summary>The lab's experiments; Exquipments holds the names of their equipment, each followed by a comma.</summary>
        public DataTable GetExperimentsByLab(int LabId)
        {
            // Each name gets a comma appended, and the names are joined with an empty separator,
            // giving for example "Oven,Scale,". GROUP_CONCAT over no rows is NULL, so an
            // experiment with no equipment gets "," through COALESCE.
            return StoresDb.Query("SELECT x.ExperimentId, x.Experiment, x.Description,"
                + " COALESCE((SELECT GROUP_CONCAT(Name, '') FROM (SELECT e.EquipmentType || ',' AS Name FROM ExperimentEquipments xe JOIN Equipments e ON e.EquipmentId = xe.EquipmentId"
                + " WHERE xe.ExperimentId = x.ExperimentId ORDER BY e.EquipmentType)), ',') AS Exquipments FROM Experiments x WHERE x.LabId = @LabId ORDER BY x.Experiment", "@LabId", LabId);
        }

        public string DeleteExperiment(int ExpId)
        {
            return StoresDb.Save(db =>
            {
                // The links are deleted before the experiment itself, in the same order as
                // DeleteEquipmentType.
                db.Exec("DELETE FROM ExperimentEquipments WHERE ExperimentId = @Id", "@Id", ExpId);
                db.Exec("DELETE FROM Experiments WHERE ExperimentId = @Id", "@Id", ExpId);
            });
        }
        #endregion

        #region The department side: indents, its own stock, consumption and receipts
        /// <summary>The items an equipment consumes.</summary>
        public DataTable GetConsumables(int EquipmentId)
        {
            // The aliases match those of ItemsOrConsumables, so a page can read both lists in the
            // same way.
            return StoresDb.Query("SELECT i.ItemId AS ConsumableId, i.ItemName AS ConsumableName FROM Consumables c JOIN Items i ON i.ItemId = c.ItemId"
                + " WHERE c.EquipmentId = @EquipmentId ORDER BY i.ItemName", "@EquipmentId", EquipmentId);
        }

        // The items of a sub category, or with an equipment the items it consumes, as ConsumableId, ConsumableName, UnitName, EstPrice.
        const string ItemsOrConsumables = "SELECT i.ItemId AS ConsumableId, i.ItemName AS ConsumableName, u.UnitName, i.EstPrice FROM Items i LEFT JOIN Units u ON u.UnitId = i.UnitId"
            + " WHERE (@EquipmentId > 0 AND i.ItemId IN (SELECT ItemId FROM Consumables WHERE EquipmentId = @EquipmentId))"
            + " OR (@EquipmentId <= 0 AND i.CatId = @CatId AND i.SubCatId = @SubCatId) ORDER BY i.ItemName";

        // A department's stock of each item: what it received less what it used.
        const string DeptStock = "SELECT ItemId AS ConsumableId, SUM(Qty) AS QtyInStock FROM"
            + " (SELECT ItemId, RecQty AS Qty FROM DeptReceipts WHERE DepartmentId = @DepartmentId"
            + " UNION ALL SELECT ItemId, -QtyConsumed FROM DeptConsumptions WHERE DepartmentId = @DepartmentId) GROUP BY ItemId";

        /// <summary>
        /// Builds up to three tables on one StoresDb, all keyed by ConsumableId: 0 holds the items,
        /// 1 the department's stock, and 2 (only when withRequested) what its indents still wait
        /// for. An item with no receipt or consumption has no row in table 1, and one with nothing
        /// outstanding has none in table 2, so readers must treat a missing row as 0.
        /// </summary>
        DataSet ItemsWithDeptStock(int CatId, int SubCatId, int EquipmentId, int DepartmentId, bool withRequested)
        {
            // One array is passed to every query, and each query uses only the parameters its SQL
            // names.
            object[] values = { "@CatId", CatId, "@SubCatId", SubCatId, "@EquipmentId", EquipmentId, "@DepartmentId", DepartmentId };
            DataSet ds = new DataSet();
            using (StoresDb db = new StoresDb())
            {
                // In ItemsOrConsumables, an EquipmentId above 0 selects that equipment's
                // consumables and ignores the category. Otherwise CatId and SubCatId must both
                // match, since 0 is not a wildcard there.
                ds.Tables.Add(db.Table(ItemsOrConsumables, values));
                // Example for DeptStock: 10 received, then 3 and 2 consumed, gives QtyInStock 5.
                // UNION ALL keeps two equal consumption rows apart, while UNION would merge
                // identical rows and miscount.
                ds.Tables.Add(db.Table(DeptStock, values));
                if (withRequested)
                    ds.Tables.Add(db.Table("SELECT d.ItemId AS ConsumableId, SUM(d.Quantity - d.QuantityIssued) AS QtyRequested FROM IndentDetails d"
                        + " JOIN Indents n ON n.IndentId = d.IndentId WHERE n.DepartmentId = @DepartmentId AND d.Quantity > d.QuantityIssued GROUP BY d.ItemId", values));
            }
            return ds;
        }

        /// <summary>The items to indent or consume, and the department's stock of them.</summary>
        public DataSet getItemsToPlaceIndent(int CatId, int SubCatId, int EquipmentId, int DepartmentId)
        {
            return ItemsWithDeptStock(CatId, SubCatId, EquipmentId, DepartmentId, false);
        }

        /// <summary>The items, the department's stock of them and what its indents still wait for.</summary>
        public DataSet getDeptStocks(int CatId, int SubCatId, int EquipmentId, int DepartmentId)
        {
            return ItemsWithDeptStock(CatId, SubCatId, EquipmentId, DepartmentId, true);
        }

        /// <summary>The value the department indented in the year, and its budget for the year.</summary>
        public DataSet GetIndentBudgetLimit(int DepartmentId, int Year)
        {
            // Year is bound as text because strftime('%Y') returns text, and SQLite does not count
            // a text value equal to an integer parameter.
            object[] values = { "@DepartmentId", DepartmentId, "@Year", Year.ToString() };
            DataSet ds = new DataSet();
            using (StoresDb db = new StoresDb())
            {
                // The value uses each item's current EstPrice. Example: 5 of an item at 12 plus 2
                // of another at 30 give 120, and a year with no indents gives 0 through COALESCE.
                ds.Tables.Add(db.Table("SELECT COALESCE(SUM(d.Quantity * i.EstPrice), 0) AS Indented FROM IndentDetails d JOIN Indents n ON n.IndentId = d.IndentId"
                    + " JOIN Items i ON i.ItemId = d.ItemId WHERE n.DepartmentId = @DepartmentId AND strftime('%Y', n.IndentDate) = @Year", values));
                // A department with no budget row for the year gives an empty second table.
                ds.Tables.Add(db.Table("SELECT Amount FROM Budgets WHERE DepartmentId = @DepartmentId AND BudgetYear = @Year", values));
            }
            return ds;
        }

        /// <summary>IndentId 0 places a new indent of the department with the given lines (ItemID, Quantity, Purpose).</summary>
        public string InsertUpdateIndent(int IndentId, int CatId, int SubCatId, char IndentType, int DepartmentId, string IndentDate, DataTable Items)
        {
            return StoresDb.Save(db =>
            {
                long id = IndentId;
                // IndentId 0 inserts the header and reads its new id. An existing indent keeps its
                // header, and only its lines are deleted; both paths then insert the rows of Items
                // under id.
                if (IndentId == 0)
                {
                    db.Exec("INSERT INTO Indents (IndentDate, DepartmentId, CatId, SubCatId, IndentType) VALUES (@Date, @DepartmentId, @CatId, @SubCatId, @Type)",
                        "@Date", IndentDate, "@DepartmentId", DepartmentId, "@CatId", CatId, "@SubCatId", SubCatId, "@Type", IndentType.ToString());
                    // LastId is read straight after the header insert so that the lines below
                    // attach to the new indent.
                    id = db.LastId();
                }
                else
                    db.Exec("DELETE FROM IndentDetails WHERE IndentId = @Id", "@Id", id);
                // Items must have the columns ItemID, Quantity and Purpose, and their values are
                // bound as they stand in the rows.
                foreach (DataRow dr in Items.Rows)
                    db.Exec("INSERT INTO IndentDetails (IndentId, ItemId, Quantity, Purpose) VALUES (@Id, @ItemId, @Quantity, @Purpose)",
                        "@Id", id, "@ItemId", dr["ItemID"], "@Quantity", dr["Quantity"], "@Purpose", dr["Purpose"]);
            });
        }

        /// <summary>Records what the department used today (ItemID, QtyConsumed, Remarks), which lowers its stock.</summary>
        public string InsertUpdateDeptConsumption(int ConsumptionId, int DepartmentId, DataTable Items)
        {
            return StoresDb.Save(db =>
            {
                // Each row becomes a new consumption dated date('now'), SQLite's current UTC date.
                // Because DeptStock subtracts QtyConsumed, every row lowers the department's stock
                // by its quantity.
                foreach (DataRow dr in Items.Rows)
                    db.Exec("INSERT INTO DeptConsumptions (DepartmentId, ItemId, QtyConsumed, Remarks, ConsumedOn) VALUES (@DepartmentId, @ItemId, @Qty, @Remarks, date('now'))",
                        "@DepartmentId", DepartmentId, "@ItemId", dr["ItemID"], "@Qty", dr["QtyConsumed"], "@Remarks", dr["Remarks"]);
            });
        }

        public DataTable getIndentsAll()
        {
            // The newest indent comes first, by id, with its date as dd/MM/yyyy.
            return StoresDb.Query("SELECT IndentId, strftime('%d/%m/%Y', IndentDate) AS IndentDate, DepartmentId FROM Indents ORDER BY IndentId DESC");
        }

        /// <summary>An indent's lines with what was issued and what the store has of each item (availqty).</summary>
        public DataTable GetIndentDetails(int IndentId)
        {
            // availqty is the store's stock from Items.QtyInStock, not the department's. The LEFT
            // JOIN keeps items that have no unit.
            return StoresDb.Query("SELECT d.ItemId, i.ItemName, u.UnitName, d.Quantity, d.QuantityIssued, d.Purpose, d.Remarks, i.QtyInStock AS availqty"
                + " FROM IndentDetails d JOIN Items i ON i.ItemId = d.ItemId LEFT JOIN Units u ON u.UnitId = i.UnitId WHERE d.IndentId = @Id ORDER BY d.IndentDetailId",
                "@Id", IndentId);
        }

        /// <summary>
        /// DeptType "C": the store's receipt GrnNo against purchase order POId, raising the store's stock
        /// and the quantity received on the order. Otherwise the department's receipt of what indent POId
        /// brought it, raising the department's stock. Items holds ItemID and RecQty.
        /// </summary>
        public string InsertUpdateDeptReceipts(int ReceiptId, int POId, string BillNo, int GrnNo, string GrnDate, string DCNo, DataTable Items, char DeptType, int Total, int MisCharges)
        {
            return StoresDb.Save(db =>
            {
                // Only 'C' takes the store path; any other DeptType records a department receipt.
                if (DeptType == 'C')
                {
                    db.Exec("INSERT INTO Receipts (PurchaseOrderId, BillNo, GrnNo, GrnDate, DCNo, Total, MisCharges) VALUES (@POId, @BillNo, @GrnNo, @GrnDate, @DCNo, @Total, @MisCharges)",
                        "@POId", POId, "@BillNo", BillNo, "@GrnNo", GrnNo, "@GrnDate", GrnDate, "@DCNo", DCNo, "@Total", Total, "@MisCharges", MisCharges);
                    // The receipt's id is read before its lines are inserted, because each line
                    // needs it.
                    long receiptId = db.LastId();
                    foreach (DataRow dr in Items.Rows)
                    {
                        // One array serves the three writes made for each line.
                        object[] values = { "@ReceiptId", receiptId, "@POId", POId, "@ItemId", dr["ItemID"], "@Qty", dr["RecQty"] };
                        db.Exec("INSERT INTO ReceiptItems (ReceiptId, ItemId, RecQty) VALUES (@ReceiptId, @ItemId, @Qty)", values);
                        // Raises RecQty on the order line, which GetPurchaseOrderList and
                        // GetItemsStocks compare with Quantity. If POId has no line for the item,
                        // nothing is updated.
                        db.Exec("UPDATE PurchaseOrderItems SET RecQty = RecQty + @Qty WHERE PurchaseOrderId = @POId AND ItemId = @ItemId", values);
                        // The store's stock rises by the same quantity that was received.
                        db.Exec("UPDATE Items SET QtyInStock = QtyInStock + @Qty WHERE ItemId = @ItemId", values);
                    }
                }
                else
                {
                    // INSERT ... SELECT takes DepartmentId from the indent, so no row is written
                    // when no indent has the id POId. A null or empty GrnDate binds null, which
                    // COALESCE replaces with date('now').
                    foreach (DataRow dr in Items.Rows)
                        db.Exec("INSERT INTO DeptReceipts (IndentId, DepartmentId, ItemId, RecQty, ReceiptDate)"
                            + " SELECT IndentId, DepartmentId, @ItemId, @Qty, COALESCE(@Date, date('now')) FROM Indents WHERE IndentId = @IndentId",
                            "@IndentId", POId, "@ItemId", dr["ItemID"], "@Qty", dr["RecQty"], "@Date", string.IsNullOrEmpty(GrnDate) ? null : GrnDate);
                }
            });
        }
        #endregion

        #region The store's issues against indents
        // Indents (of a department, 0 for all) with a line that still waits for its items.
        const string PendingIndents = "FROM Indents n JOIN IndentDetails d ON d.IndentId = n.IndentId JOIN Items i ON i.ItemId = d.ItemId"
            + " JOIN Departments p ON p.DepartmentId = n.DepartmentId WHERE d.Quantity > d.QuantityIssued AND (@DepartmentId = 0 OR n.DepartmentId = @DepartmentId)";

        /// <summary>The department's indents with items still to issue, of a category and sub category (0 for all).</summary>
        public DataTable GetIndentsForIssue(int DepartmentId, int CatId, int SubCatId)
        {
            // DISTINCT is needed because the join gives one row per pending line. The category
            // filter looks at the lines' items, so an indent qualifies if any of its pending lines
            // matches.
            return StoresDb.Query("SELECT DISTINCT n.IndentId " + PendingIndents + " AND (@CatId = 0 OR i.CatId = @CatId) AND (@SubCatId = 0 OR i.SubCatId = @SubCatId) ORDER BY n.IndentId",
                "@DepartmentId", DepartmentId, "@CatId", CatId, "@SubCatId", SubCatId);
        }

        public DataTable GetIndentDetailsByDept(int DepartmentId)
        {
            // The fragment's WHERE clause keeps only indents that have a line with Quantity above
            // QuantityIssued. Passing DepartmentId 0 covers every department.
            return StoresDb.Query("SELECT DISTINCT n.IndentId, strftime('%d/%m/%Y', n.IndentDate) AS IndentDate, p.DepartmentName " + PendingIndents + " ORDER BY n.IndentId",
                "@DepartmentId", DepartmentId);
        }

        /// <summary>The indent lines that still wait for items, with what the store has of each (QtyCent).</summary>
        public DataTable getPendingIndents()
        {
            // Replace splices the units join in front of "JOIN Departments", which appears once in
            // PendingIndents. If that text changes in the fragment, u.UnitName loses its table.
            // DepartmentId 0 covers every department.
            return StoresDb.Query("SELECT n.IndentId, strftime('%d/%m/%Y', n.IndentDate) AS IndentDate, p.DepartmentName, i.ItemName, u.UnitName, d.Quantity, d.QuantityIssued,"
                + " d.Quantity - d.QuantityIssued AS PendingQty, i.QtyInStock AS QtyCent " + PendingIndents.Replace("JOIN Departments", "LEFT JOIN Units u ON u.UnitId = i.UnitId JOIN Departments")
                + " ORDER BY n.IndentId, d.IndentDetailId", "@DepartmentId", 0);
        }

        /// <summary>
        /// Issues the indent's items: ItemIds, Quantities and Remarks are joined with '|'. Each issue is
        /// recorded, raises the line's QuantityIssued and lowers the store's stock of the item.
        /// </summary>
        public string IssuesToDepartment(int IndentId, string ItemIds, string Quantities, string Remarks)
        {
            // The three strings are split in step, and entry i of each belongs to the same item,
            // so Quantities and Remarks need at least as many entries as ItemIds. Example: "3|5|",
            // "2|1.5|" and "a|b|" give items 3 and 5, plus an empty third entry.
            string[] ids = ItemIds.Split('|'), quantities = Quantities.Split('|'), remarks = Remarks.Split('|');
            return StoresDb.Save(db =>
            {
                for (int i = 0; i < ids.Length; i++)
                {
                    // An empty id entry, such as the one after a trailing '|', is skipped along
                    // with its quantity and remark.
                    if (ids[i] == "")
                        continue;
                    // double.Parse reads the quantity with the current culture's number format.
                    object[] values = { "@IndentId", IndentId, "@ItemId", int.Parse(ids[i]), "@Qty", double.Parse(quantities[i]), "@Remarks", remarks[i] };
                    db.Exec("INSERT INTO Issues (IndentId, ItemId, IssuedDate, QuantityIssued, Remarks) VALUES (@IndentId, @ItemId, date('now'), @Qty, @Remarks)", values);
                    // Adds to QuantityIssued and overwrites Remarks on every line of the item in
                    // the indent. Once QuantityIssued reaches Quantity, the line drops out of
                    // PendingIndents.
                    db.Exec("UPDATE IndentDetails SET QuantityIssued = QuantityIssued + @Qty, Remarks = @Remarks WHERE IndentId = @IndentId AND ItemId = @ItemId", values);
                    // The store's stock falls by the same quantity that was issued.
                    db.Exec("UPDATE Items SET QtyInStock = QtyInStock - @Qty WHERE ItemId = @ItemId", values);
                }
            });
        }
        #endregion

        #region Purchase orders
        /// <summary>The items a supplier serves (those of its category, sub category or item) with their price as unitprice.</summary>
        public DataTable GetItemsBySupplier(int SupplierId)
        {
            // Example: a supplier with CatId 2, SubCatId 0 and ItemId 0 gets every item of
            // category 2. With SubCatId 5 it gets only the items of sub category 5. COALESCE lets
            // NULL act like 0.
            return StoresDb.Query("SELECT i.ItemId, i.ItemName, u.UnitName, i.EstPrice AS unitprice FROM Suppliers s JOIN Items i ON i.CatId = s.CatId"
                + " AND (COALESCE(s.SubCatId, 0) = 0 OR i.SubCatId = s.SubCatId) AND (COALESCE(s.ItemId, 0) = 0 OR i.ItemId = s.ItemId)"
                + " LEFT JOIN Units u ON u.UnitId = i.UnitId WHERE s.SupplierId = @SupplierId ORDER BY i.ItemName", "@SupplierId", SupplierId);
        }

        /// <summary>
        /// POId 0 places a new order of the department with the given lines (Item, Quantity, UnitRate),
        /// otherwise changes the order and replaces its lines. A number in use gives a UNIQUE KEY message.
        /// </summary>
        public string InsertUpdatePurchaseOrder(int POId, int DepartmentId, string PONo, int IndentId, int QuotationId, int SupplierId, string PODate, DataTable Items, double TotalAmount, double DiscountAmount, double VATPercent)
        {
            // The result is kept so that a unique-key failure can be reworded before it is
            // returned.
            string result = StoresDb.Save(db =>
            {
                object[] values = { "@Id", POId, "@No", PONo, "@DepartmentId", DepartmentId, "@SupplierId", SupplierId, "@Date", PODate,
                    "@Total", TotalAmount, "@Discount", DiscountAmount, "@Vat", VATPercent };
                long id = POId;
                // Reads what each existing line has received before the lines are deleted below,
                // so that the rebuilt lines keep their RecQty.
                DataTable received = db.Table("SELECT ItemId, RecQty FROM PurchaseOrderItems WHERE PurchaseOrderId = @Id", values);
                if (POId == 0)
                {
                    db.Exec("INSERT INTO PurchaseOrders (PurchaseOrderNo, DepartmentId, SupplierId, PODate, TotalAmount, DiscountAmount, VATPercent)"
                        + " VALUES (@No, @DepartmentId, @SupplierId, @Date, @Total, @Discount, @Vat)", values);
                    id = db.LastId();
                }
                else
                {
                    // The update leaves DepartmentId as it was.
                    db.Exec("UPDATE PurchaseOrders SET PurchaseOrderNo = @No, SupplierId = @SupplierId, PODate = @Date, TotalAmount = @Total,"
                        + " DiscountAmount = @Discount, VATPercent = @Vat WHERE PurchaseOrderId = @Id", values);
                    // The lines are replaced whole, and the loop below rebuilds them from Items.
                    db.Exec("DELETE FROM PurchaseOrderItems WHERE PurchaseOrderId = @Id", values);
                }
                foreach (DataRow dr in Items.Rows)
                {
                    // Old lines are matched by item. Example: if the old line of item 7 had RecQty
                    // 4, the new line of item 7 keeps 4, a new item 9 starts at 0, and an item
                    // left out loses its received quantity.
                    DataRow[] kept = received.Select("ItemId = " + dr["Item"]);
                    db.Exec("INSERT INTO PurchaseOrderItems (PurchaseOrderId, ItemId, Quantity, UnitRate, RecQty) VALUES (@Id, @ItemId, @Quantity, @Rate, @RecQty)",
                        "@Id", id, "@ItemId", dr["Item"], "@Quantity", dr["Quantity"], "@Rate", dr["UnitRate"], "@RecQty", kept.Length > 0 ? kept[0]["RecQty"] : 0);
                }
            });
            // The test matches SQLite's wording for a broken unique index. Any other message, and
            // "" on success, is returned unchanged.
            return result.Contains("UNIQUE constraint failed") ? "Violation of UNIQUE KEY constraint on the purchase order number: " + result : result;
        }

        /// <summary>The department's orders, then their lines.</summary>
        public DataSet getPoList(int DepartmentId)
        {
            DataSet ds = new DataSet();
            using (StoresDb db = new StoresDb())
            {
                // Orders come latest first. Table 1 holds every line of the department's orders;
                // it links to table 0 only through equal PurchaseOrderId values, since no
                // DataRelation is added.
                ds.Tables.Add(db.Table("SELECT PurchaseOrderId, PurchaseOrderNo, SupplierId, strftime('%d/%m/%Y', PODate) AS PODate, TotalAmount, DiscountAmount, VATPercent"
                    + " FROM PurchaseOrders WHERE DepartmentId = @DepartmentId ORDER BY PODate DESC, PurchaseOrderId DESC", "@DepartmentId", DepartmentId));
                ds.Tables.Add(db.Table("SELECT l.PurchaseOrderId, l.ItemId, l.Quantity, l.UnitRate, l.RecQty FROM PurchaseOrderItems l"
                    + " JOIN PurchaseOrders o ON o.PurchaseOrderId = l.PurchaseOrderId WHERE o.DepartmentId = @DepartmentId", "@DepartmentId", DepartmentId));
            }
            return ds;
        }

        /// <summary>An order's lines: quantity ordered, received (RecQty) and the rate.</summary>
        public DataTable GetPurchaseOrderDetails(int POId)
        {
            return StoresDb.Query("SELECT l.ItemId AS ItemID, i.ItemName, u.UnitName, l.Quantity, l.RecQty, l.UnitRate FROM PurchaseOrderItems l JOIN Items i ON i.ItemId = l.ItemId"
                + " LEFT JOIN Units u ON u.UnitId = i.UnitId WHERE l.PurchaseOrderId = @Id ORDER BY i.ItemName", "@Id", POId);
        }

        public string DeletePurchaseOrder(int POId, int DepartmentId)
        {
            return StoresDb.Save(db =>
            {
                // Lines are deleted only where their order belongs to DepartmentId, so a POId of
                // another department deletes nothing. The lines go before the order.
                db.Exec("DELETE FROM PurchaseOrderItems WHERE PurchaseOrderId IN (SELECT PurchaseOrderId FROM PurchaseOrders WHERE PurchaseOrderId = @Id AND DepartmentId = @DepartmentId)",
                    "@Id", POId, "@DepartmentId", DepartmentId);
                db.Exec("DELETE FROM PurchaseOrders WHERE PurchaseOrderId = @Id AND DepartmentId = @DepartmentId", "@Id", POId, "@DepartmentId", DepartmentId);
            });
        }

        /// <summary>The next GRN number.</summary>
        public DataTable GetMaxGRNNo()
        {
            // COALESCE makes the first number 1 when Receipts is empty. The number is only read
            // here and is not reserved.
            return StoresDb.Query("SELECT COALESCE(MAX(GrnNo), 0) + 1 AS GrnNo FROM Receipts");
        }

        /// <summary>The department's orders with a line still to receive.</summary>
        public DataTable GetPurchaseOrderList(int DepartmentId)
        {
            // An order leaves this list once every line's RecQty has reached its Quantity.
            return StoresDb.Query("SELECT o.PurchaseOrderId AS PurchaseOrderID, o.PurchaseOrderNo FROM PurchaseOrders o WHERE o.DepartmentId = @DepartmentId"
                + " AND EXISTS (SELECT 1 FROM PurchaseOrderItems l WHERE l.PurchaseOrderId = o.PurchaseOrderId AND l.Quantity > l.RecQty) ORDER BY o.PurchaseOrderNo",
                "@DepartmentId", DepartmentId);
        }
        #endregion

        #region The store's stock
        // The store's stock of an item, Items.QtyInStock, is its opening stock, plus what receipts brought,
        // less what was issued, and is set to the counted quantity by an adjustment.

        /// <summary>The sub category's items with the opening stock entered as on the date (dd/MM/yyyy).</summary>
        public DataTable GetOpeningStockItems(int SubCatId, string StockAsOn)
        {
            // StockAsOn is matched exactly, so the converted date must have the yyyy-MM-dd form
            // that SaveOpeningStock writes. Items with no entry for that date show 0.
            return StoresDb.Query("SELECT i.ItemId, i.ItemName, u.UnitName, COALESCE(o.OpStock, 0) AS OpStock FROM Items i LEFT JOIN Units u ON u.UnitId = i.UnitId"
                + " LEFT JOIN OpeningStocks o ON o.ItemId = i.ItemId AND o.StockAsOn = @AsOn WHERE i.SubCatId = @SubCatId ORDER BY i.ItemName",
                "@SubCatId", SubCatId, "@AsOn", General.DateConversion(StockAsOn));
        }

        /// <summary>Sets the items' opening stock as on its date (itemid, stockason, opstock, insertedby, insertedon); the stock moves by the change.</summary>
        public string SaveOpeningStock(DataTable Stocks)
        {
            return StoresDb.Save(db =>
            {
                foreach (DataRow dr in Stocks.Rows)
                {
                    // The stockason and insertedon columns must hold DateTime values for the
                    // casts. They are written as yyyy-MM-dd and yyyy-MM-dd HH:mm:ss text.
                    object[] values = { "@ItemId", dr["itemid"], "@AsOn", ((DateTime)dr["stockason"]).ToString("yyyy-MM-dd"), "@Qty", dr["opstock"],
                        "@By", dr["insertedby"], "@On", ((DateTime)dr["insertedon"]).ToString("yyyy-MM-dd HH:mm:ss") };
                    // Adds the new quantity less what was entered before for this item and date,
                    // so it must run before the delete below. Example: stock 40 with an old entry
                    // of 10 and a new entry of 15 gives 45. With no old entry, the whole 15 is
                    // added.
                    db.Exec("UPDATE Items SET QtyInStock = QtyInStock + @Qty - COALESCE((SELECT SUM(OpStock) FROM OpeningStocks WHERE ItemId = @ItemId AND StockAsOn = @AsOn), 0) WHERE ItemId = @ItemId", values);
                    // Only then is the old entry replaced, so each item and date keeps a single
                    // opening stock row.
                    db.Exec("DELETE FROM OpeningStocks WHERE ItemId = @ItemId AND StockAsOn = @AsOn", values);
                    db.Exec("INSERT INTO OpeningStocks (ItemId, StockAsOn, OpStock, InsertedBy, InsertedOn) VALUES (@ItemId, @AsOn, @Qty, @By, @On)", values);
                }
            });
        }

        public DataTable getItemWiseStock(int ItemId)
        {
            // Returns one row, or none when no item has the id. The LEFT JOINs keep an item that
            // has no sub category or unit.
            return StoresDb.Query("SELECT i.ItemId, s.SubCatName, i.ItemName, u.UnitName, i.QtyInStock FROM Items i LEFT JOIN SubCategories s ON s.SubCatId = i.SubCatId"
                + " LEFT JOIN Units u ON u.UnitId = i.UnitId WHERE i.ItemId = @ItemId", "@ItemId", ItemId);
        }

        /// <summary>Sets the item's stock to the counted quantity, recording what that wrote off.</summary>
        public string UpdateStockWithActualStock(int ItemId, double ActualQty, string UserId)
        {
            return StoresDb.Save(db =>
            {
                object[] values = { "@ItemId", ItemId, "@Qty", ActualQty, "@UserId", UserId };
                // The write-off is recorded before the update, while QtyInStock still holds the
                // old value. Example: stock 50 counted as 47 records 3 written off; counted as 52
                // it records -2.
                db.Exec("INSERT INTO StockAdjustments (ItemId, WrittenOffQty, AdjustedOn, UserId) SELECT ItemId, QtyInStock - @Qty, date('now'), @UserId FROM Items WHERE ItemId = @ItemId", values);
                db.Exec("UPDATE Items SET QtyInStock = @Qty WHERE ItemId = @ItemId", values);
            });
        }

        /// <summary>The items (0 for any category, sub category or item), what indents wait for, what orders wait for, and the stock.</summary>
        public DataSet GetItemsStocks(int CatId, int SubCatId, int ItemId)
        {
            // The same subquery and parameters go into all four tables, so they cover the same
            // items, linked by ItemId.
            string items = "SELECT ItemId FROM Items WHERE (@CatId = 0 OR CatId = @CatId) AND (@SubCatId = 0 OR SubCatId = @SubCatId) AND (@ItemId = 0 OR ItemId = @ItemId)";
            object[] values = { "@CatId", CatId, "@SubCatId", SubCatId, "@ItemId", ItemId };
            DataSet ds = new DataSet();
            using (StoresDb db = new StoresDb())
            {
                ds.Tables.Add(db.Table("SELECT ItemId, ItemName FROM Items WHERE ItemId IN (" + items + ") ORDER BY ItemName", values));
                // The open indent quantity per item. Items with nothing pending have no row here.
                ds.Tables.Add(db.Table("SELECT ItemId, SUM(Quantity - QuantityIssued) AS QtyPending FROM IndentDetails WHERE Quantity > QuantityIssued AND ItemId IN (" + items + ") GROUP BY ItemId", values));
                // The quantity ordered but not yet received per item. Items with nothing
                // outstanding have no row here.
                ds.Tables.Add(db.Table("SELECT ItemId, SUM(Quantity - RecQty) AS QtyOrdered FROM PurchaseOrderItems WHERE Quantity > RecQty AND ItemId IN (" + items + ") GROUP BY ItemId", values));
                ds.Tables.Add(db.Table("SELECT ItemId, QtyInStock FROM Items WHERE ItemId IN (" + items + ")", values));
            }
            return ds;
        }

        /// <summary>The stock (QtyDir) of a category's items, of one sub category unless 0.</summary>
        public DataTable getStockRegister(int CatId, int SubCatId)
        {
            // CatId has no 0 wildcard here; only a SubCatId of 0 widens the filter.
            return StoresDb.Query("SELECT i.ItemId, i.ItemName, i.QtyInStock AS QtyDir, u.UnitName FROM Items i LEFT JOIN Units u ON u.UnitId = i.UnitId"
                + " WHERE i.CatId = @CatId AND (@SubCatId = 0 OR i.SubCatId = @SubCatId) ORDER BY i.ItemName", "@CatId", CatId, "@SubCatId", SubCatId);
        }

        public DataTable getStockAdjustmentsDetails()
        {
            // Mod is the adjustment date as dd/MM/yyyy, and the newest adjustment comes first. The
            // LEFT JOINs keep adjustments whose category, sub category or user row is missing,
            // giving a Designation of ''.
            return StoresDb.Query("SELECT c.CatName, s.SubCatName, i.ItemName, a.WrittenOffQty, strftime('%d/%m/%Y', a.AdjustedOn) AS Mod, a.UserId, COALESCE(us.Designation, '') AS Designation"
                + " FROM StockAdjustments a JOIN Items i ON i.ItemId = a.ItemId LEFT JOIN Categories c ON c.CatId = i.CatId LEFT JOIN SubCategories s ON s.SubCatId = i.SubCatId"
                + " LEFT JOIN Users us ON us.UserId = a.UserId ORDER BY a.AdjustmentId DESC");
        }
        #endregion

        #region Stationery and other items issued to departments
        /// <summary>The stationery that can be issued, with its balance.</summary>
        public DataTable GetStationeryItems()
        {
            // Only types flagged with CanBeIssued = 1 are listed.
            return StoresDb.Query("SELECT StationeryId, StationeryType, BalanceQuantity FROM StationeryTypes WHERE CanBeIssued = 1 ORDER BY StationeryType");
        }

        /// <summary>Issues stationery (StationeryID, QuantityIssued, Purpose) to the department, lowering its balance.</summary>
        public string InsertStationeryIssues(string IssueDate, DataTable Items, int DepartmentId)
        {
            return StoresDb.Save(db =>
            {
                foreach (DataRow dr in Items.Rows)
                {
                    // Items must have the columns StationeryID, QuantityIssued and Purpose. Each
                    // row adds one issue record and subtracts its quantity from that type's
                    // BalanceQuantity.
                    object[] values = { "@Id", dr["StationeryID"], "@DepartmentId", DepartmentId, "@Date", IssueDate, "@Qty", dr["QuantityIssued"], "@Purpose", dr["Purpose"] };
                    db.Exec("INSERT INTO StationeryIssues (StationeryId, DepartmentId, IssueDate, QuantityIssued, Purpose) VALUES (@Id, @DepartmentId, @Date, @Qty, @Purpose)", values);
                    db.Exec("UPDATE StationeryTypes SET BalanceQuantity = BalanceQuantity - @Qty WHERE StationeryId = @Id", values);
                }
            });
        }

        /// <summary>Issues other items (ItemID, IssueQty, Purpose) to the department, lowering their balance.</summary>
        public string InsertOtherItemsIssues(string IssueDate, DataTable Items, int DepartmentId)
        {
            return StoresDb.Save(db =>
            {
                foreach (DataRow dr in Items.Rows)
                {
                    // Items must have the columns ItemID, IssueQty and Purpose. Each row adds one
                    // issue record and subtracts IssueQty from the item's BalanceQty, the figure
                    // GetOtherItems shows.
                    object[] values = { "@Id", dr["ItemID"], "@DepartmentId", DepartmentId, "@Date", IssueDate, "@Qty", dr["IssueQty"], "@Purpose", dr["Purpose"] };
                    db.Exec("INSERT INTO OtherItemIssues (ItemId, DepartmentId, IssueDate, IssueQty, Purpose) VALUES (@Id, @DepartmentId, @Date, @Qty, @Purpose)", values);
                    db.Exec("UPDATE OtherItems SET BalanceQty = BalanceQty - @Qty WHERE ItemId = @Id", values);
                }
            });
        }
        #endregion

        #region Issue reports
        /// <summary>
        /// What was issued against the department's indents: one row per indent line of a category, sub category
        /// and item (0 for any), with what was issued against it between the ISO dates (empty for no bound),
        /// the date of its latest issue there and, as SQLite takes a bare column from the row of the MAX, that issue's remarks.
        /// </summary>
        public DataTable GetIssuesByDeptAndItem(int DepartmentId, int CatId, int SubCatId, int ItemId, string FromDate, string ToDate)
        {
            // The dates compare as text, so From and To need the yyyy-MM-dd form that IssuedDate
            // holds, and both bounds are inclusive. COALESCE makes a null bound act like an empty
            // one. Example: two issues of 3 and 2 on one line give QuantityIssued 5 and the later
            // issue's date.
            return StoresDb.Query("SELECT p.DepartmentName, i.ItemName, n.IndentId, strftime('%d/%m/%Y', n.IndentDate) AS IndentDate, d.Quantity AS ReqQty,"
                + " SUM(s.QuantityIssued) AS QuantityIssued, COALESCE(s.Remarks, '') AS Remarks, strftime('%d/%m/%Y', MAX(s.IssuedDate)) AS IssuedDate FROM Issues s"
                + " JOIN Indents n ON n.IndentId = s.IndentId JOIN IndentDetails d ON d.IndentId = s.IndentId AND d.ItemId = s.ItemId"
                + " JOIN Items i ON i.ItemId = s.ItemId LEFT JOIN Departments p ON p.DepartmentId = n.DepartmentId"
                + " WHERE n.DepartmentId = @DepartmentId AND (@CatId = 0 OR i.CatId = @CatId) AND (@SubCatId = 0 OR i.SubCatId = @SubCatId) AND (@ItemId = 0 OR i.ItemId = @ItemId)"
                + " AND (COALESCE(@From, '') = '' OR s.IssuedDate >= @From) AND (COALESCE(@To, '') = '' OR s.IssuedDate <= @To) GROUP BY d.IndentDetailId ORDER BY MAX(s.IssuedDate), d.IndentDetailId",
                "@DepartmentId", DepartmentId, "@CatId", CatId, "@SubCatId", SubCatId, "@ItemId", ItemId, "@From", FromDate, "@To", ToDate);
        }
        #endregion

        #region Receipt and purchase reports
        /// <summary>The department's orders of a supplier and with a line of an item (0 for any).</summary>
        public DataTable GetPos(int SupplierId, int ItemId, int DepartmentId)
        {
            // An item filter keeps only orders that have a line of that item. With ItemId 0 the
            // LEFT JOIN keeps orders without lines, and an order appears once per line.
            return StoresDb.Query("SELECT o.PurchaseOrderId, o.PurchaseOrderNo FROM PurchaseOrders o LEFT JOIN PurchaseOrderItems l ON l.PurchaseOrderId = o.PurchaseOrderId"
                + " WHERE o.DepartmentId = @DepartmentId AND (@SupplierId = 0 OR o.SupplierId = @SupplierId) AND (@ItemId = 0 OR l.ItemId = @ItemId) ORDER BY o.PurchaseOrderNo",
                "@SupplierId", SupplierId, "@ItemId", ItemId, "@DepartmentId", DepartmentId);
        }

        public DataTable GetGrnNo(int POId)
        {
            // The receipts of the order, in GRN number order.
            return StoresDb.Query("SELECT GrnNo FROM Receipts WHERE PurchaseOrderId = @Id ORDER BY GrnNo", "@Id", POId);
        }

        // What each receipt line of the department's orders was worth, with its order and receipt.
        const string ReceiptLines = "FROM ReceiptItems ri JOIN Receipts r ON r.ReceiptId = ri.ReceiptId JOIN PurchaseOrders o ON o.PurchaseOrderId = r.PurchaseOrderId"
            + " JOIN PurchaseOrderItems l ON l.PurchaseOrderId = o.PurchaseOrderId AND l.ItemId = ri.ItemId WHERE o.DepartmentId = @DepartmentId";

        DataTable DepartmentName(StoresDb db, int DepartmentId)
        {
            // Runs on the caller's StoresDb, so it shares the connection of the report being
            // built.
            return db.Table("SELECT DepartmentName FROM Departments WHERE DepartmentId = @DepartmentId", "@DepartmentId", DepartmentId);
        }

        /// <summary>
        /// The department's receipts per order, of a supplier, item and order (0 for any), received between
        /// the ISO dates (empty for no bound); then the receipts, and the department's name.
        /// </summary>
        public DataSet GetReceitsBySupplierItemAndPo(int SupplierId, int ItemId, int DepartmentId, int POId, string FromDate, string ToDate, string Type)
        {
            object[] values = { "@SupplierId", SupplierId, "@ItemId", ItemId, "@DepartmentId", DepartmentId, "@POId", POId, "@From", FromDate, "@To", ToDate };
            // filter is appended to both queries, so the per-order totals and the receipt list
            // cover the same receipt lines.
            string filter = ReceiptLines + " AND (@SupplierId = 0 OR o.SupplierId = @SupplierId) AND (@ItemId = 0 OR ri.ItemId = @ItemId) AND (@POId = 0 OR o.PurchaseOrderId = @POId)"
                + " AND (COALESCE(@From, '') = '' OR r.GrnDate >= @From) AND (COALESCE(@To, '') = '' OR r.GrnDate <= @To)";
            DataSet ds = new DataSet();
            using (StoresDb db = new StoresDb())
            {
                // Example: receipts of 4 and 6 at rate 2.5 on one order give Quantity 10 and
                // TotalValue 25. UnitRate shows the highest rate among the order's lines.
                ds.Tables.Add(db.Table("SELECT o.PurchaseOrderId, o.PurchaseOrderNo, strftime('%d/%m/%Y', o.PODate) AS PODate, SUM(ri.RecQty) AS Quantity, MAX(l.UnitRate) AS UnitRate,"
                    + " SUM(ri.RecQty * l.UnitRate) AS TotalValue " + filter + " GROUP BY o.PurchaseOrderId ORDER BY o.PODate, o.PurchaseOrderNo", values));
                // DISTINCT is needed because a receipt with several lines would otherwise appear
                // once per line.
                ds.Tables.Add(db.Table("SELECT DISTINCT r.ReceiptId, r.PurchaseOrderId, r.GrnNo, strftime('%d/%m/%Y', r.GrnDate) AS GrnDate, r.BillNo " + filter + " ORDER BY r.GrnNo", values));
                ds.Tables.Add(DepartmentName(db, DepartmentId));
            }
            return ds;
        }

        /// <summary>The receipts (GRNs) of one of the department's orders with their value; then their lines, and the department's name.</summary>
        public DataSet GetGrnDetails(int POId, int DepartmentId)
        {
            object[] values = { "@POId", POId, "@DepartmentId", DepartmentId };
            DataSet ds = new DataSet();
            using (StoresDb db = new StoresDb())
            {
                // Each receipt's Total is the sum of its RecQty multiplied by the order line's
                // rate.
                ds.Tables.Add(db.Table("SELECT r.GrnNo, strftime('%d/%m/%Y', r.GrnDate) AS GrnDate, r.BillNo, SUM(ri.RecQty * l.UnitRate) AS Total "
                    + ReceiptLines + " AND o.PurchaseOrderId = @POId GROUP BY r.ReceiptId ORDER BY r.GrnNo", values));
                // Lines are sorted by GRN number so that they follow table 0.
                ds.Tables.Add(db.Table("SELECT r.GrnNo, ri.ItemId, ri.RecQty, l.UnitRate " + ReceiptLines + " AND o.PurchaseOrderId = @POId ORDER BY r.GrnNo", values));
                ds.Tables.Add(DepartmentName(db, DepartmentId));
            }
            return ds;
        }

        /// <summary>
        /// The department's orders of a supplier (0 for any) dated between the ISO dates: Type "Item" gives
        /// the lines of the item (0 for all) with quantity and rate, otherwise each order with its amounts.
        /// </summary>
        public DataSet GetPOListBySupplierAndItem(string Type, int SupplierId, int ItemId, string FromDate, string ToDate, int DepartmentId)
        {
            // {0} is the slot for a join, which string.Format fills with the lines join for Type
            // "Item" and with nothing otherwise. Both date bounds are inclusive, and a null or
            // empty bound is ignored.
            string orders = " FROM PurchaseOrders o{0} WHERE o.DepartmentId = @DepartmentId AND (@SupplierId = 0 OR o.SupplierId = @SupplierId)"
                + " AND (COALESCE(@From, '') = '' OR o.PODate >= @From) AND (COALESCE(@To, '') = '' OR o.PODate <= @To)";
            // Any Type other than "Item" gives each order's totals instead of its lines.
            string sql = Type == "Item"
                ? "SELECT o.PurchaseOrderNo, strftime('%d/%m/%Y', o.PODate) AS PODate, l.Quantity, l.UnitRate"
                    + string.Format(orders, " JOIN PurchaseOrderItems l ON l.PurchaseOrderId = o.PurchaseOrderId") + " AND (@ItemId = 0 OR l.ItemId = @ItemId)"
                : "SELECT o.PurchaseOrderNo, strftime('%d/%m/%Y', o.PODate) AS PODate, o.TotalAmount, o.DiscountAmount, o.VATPercent" + string.Format(orders, "");
            DataSet ds = new DataSet();
            // The query's result is returned as the only table of the DataSet.
            ds.Tables.Add(StoresDb.Query(sql + " ORDER BY o.PODate, o.PurchaseOrderNo", "@SupplierId", SupplierId, "@ItemId", ItemId, "@DepartmentId", DepartmentId, "@From", FromDate, "@To", ToDate));
            return ds;
        }
        #endregion
    }
}
