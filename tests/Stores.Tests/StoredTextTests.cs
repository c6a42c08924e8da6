/*
 * Checks that stored text containing an ampersand comes back HTML-encoded from the page methods of
 * many modules. One test seeds a department, category, unit, item, supplier, lab, equipment,
 * indent, issue and purchase order whose text fields contain " & ". It then gathers the HTML or
 * JSON text from a level "1" session and from a department session, and checks each result.
 */
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class StoredTextTests(Site site)
{
    [Fact]
    public void NamesAndRemarksWithAnAmpersandAreShownAsTyped()
    {
        // Rows use id 1201 or ids built from it so they stay apart from other tests' rows; the
        // Suppliers row also has ampersands with no spaces around them.
        site.Sql("INSERT INTO Departments VALUES (1201, 'Dept 1201', 'D1201', 1201); INSERT INTO Categories VALUES (1201, 'Glass & Plastic'); INSERT INTO SubCategories VALUES (1201, 'Jars & Lids', 1201);"
            + " INSERT INTO Units (UnitId, UnitCode, UnitName) VALUES (1201, 'U1201', 'Box & Lid');"
            + " INSERT INTO Items (ItemId, ItemName, CatId, SubCatId, UnitId, EstPrice, QtyInStock) VALUES (12011, 'Tongs & Clamps', 1201, 1201, 1201, 5, 10);"
            + " INSERT INTO OtherItems VALUES (1201, 'Table & Chair', 'F', 0);"
            + " INSERT INTO Suppliers VALUES (1201, 'Rao & Sons', 'Hill & Dale', '12 Hill & Dale Road', 'Rao & Rao', '98 & 99', 'rao&sons@example.com', 'rao&sons.example.com', 1201, 0, 0);"
            + " INSERT INTO Labs VALUES (1201, 'Lab & Store', 1201); INSERT INTO Equipments (EquipmentId, EquipmentType, LabId) VALUES (1201, 'Oven & Stand', 1201); INSERT INTO Consumables VALUES (1201, 12011);"
            + " INSERT INTO Indents (IndentId, IndentDate, DepartmentId) VALUES (1201, '2026-09-01', 1201);"
            + " INSERT INTO IndentDetails (IndentId, ItemId, Quantity, QuantityIssued, Purpose, Remarks) VALUES (1201, 12011, 4, 1, 'Rack & Tray', 'Now & Then');"
            + " INSERT INTO Issues (IndentId, ItemId, IssuedDate, QuantityIssued, Remarks) VALUES (1201, 12011, '2026-09-02', 1, 'Part & Rest');"
            + " INSERT INTO PurchaseOrders VALUES (12011, 'PO & 1201', 1201, 1201, '2026-09-01', 10, 0, 0); INSERT INTO PurchaseOrderItems VALUES (12011, 12011, 2, 5, 0)");
        // Two sessions of department 1201: one with level "1" for the master and store methods,
        // and one with the default level for the department methods.
        var store = new Browser(site, 1201, "1");
        var dept = new Browser(site, 1201);
        // Each entry is the text returned by one page method; the order matters only for the index
        // used after the loop.
        string[] pages =
        {
            store.CallText("ItemsMaster", "GetFurnitureTypes", new { itemtype = "F", AllowEdit = true, AllowDelete = true }),
            store.CallText("Suppliers", "getCategories", new { }),
            store.CallText("Suppliers", "GetSuppliers", new { CatId = 1201, SubCatId = 0, ItemId = 0, AllowNew = true, AllowEdit = true, AllowDelete = true }),
            store.CallText("LabEquipment", "LoadEquipTypes", new { labId = 1201, AllowEdit = true, AllowDelete = true, AllowNew = true }),
            store.CallText("Stores_stockadjustment", "getCategories", new { }),
            store.CallText("Stores_stockadjustment", "getSubCategories", new { CatId = 1201 }),
            store.CallText("Stores_stockadjustment", "getItems", new { CatId = 1201, SubCatId = 1201 }),
            store.CallText("Stores_stockadjustment", "GetResults", new { ItemId = 12011, AllowNew = true }),
            store.CallText("Stores_Stocks", "getCategories", new { }),
            store.CallText("Stores_Stocks", "getItems", new { CatId = 1201, SubCatId = 1201 }),
            store.CallText("Stores_Stocks", "GetItemStocks", new { CatId = 1201, SubCatId = 0, ItemId = 0 }),
            store.CallText("StoresIssue", "getCategories", new { }),
            store.CallText("StoresIssue", "getSubCategories", new { CatId = 1201 }),
            store.CallText("StoresIssue", "GetIndentDetails", new { IndentId = 1201, AllowNew = true }),
            dept.CallText("Stores_IssuesReport", "getCategories", new { }),
            dept.CallText("Stores_IssuesReport", "getItems", new { CatId = 1201, SubCatId = 1201 }),
            dept.CallText("Stores_IssuesReport", "GetResults", new { DeptId = 0, CatId = 1201, SubCatId = 0, ItemId = 0, FromDate = "", ToDate = "", _Type = "Item" }),
            dept.CallText("Stores_IssuesReport", "GetResults", new { DeptId = 0, CatId = 1201, SubCatId = 0, ItemId = 0, FromDate = "", ToDate = "", _Type = "Dept" }),
            dept.CallText("DeptReceipts", "GetIndentDetails", new { IndentId = 1201 }),
            dept.CallText("DeptIndent", "getCategories", new { }),
            dept.CallText("DeptIndent", "getSubCategories", new { CatId = 1201 }),
            dept.CallText("DeptIndent", "LoadEquipments", new { }),
            dept.CallText("DeptIndent", "LoadItemsOrConsumables", new { CatId = 1201, SubCatId = 1201, EquipmentId = 0, AllowEdit = true, AllowDelete = true }),
            dept.CallText("Stores_DeptStocks", "getCategories", new { }),
            dept.CallText("Stores_DeptStocks", "getSubCategories", new { CatId = 1201 }),
            dept.CallText("Stores_DeptStocks", "LoadEquipments", new { }),
            dept.CallText("Stores_DeptStocks", "LoadItemsOrConsumables", new { CatId = 1201, SubCatId = 1201, EquipmentId = 0 }),
            dept.CallText("PurchaseOrder", "getSuppliers", new { }),
            dept.CallText("PurchaseOrder", "GetPurchaseOrderItems", new { SupplierId = 1201 }),
            dept.CallText("PurchaseOrder", "FillPOs", new { }),
            dept.CallText("Stores_Receipts", "FillPendingPOs", new { }),
            dept.CallText("Stores_Receipts", "GetPODetails", new { POId = 12011, AllowNew = true }),
        };
        foreach (string html in pages)
        {
            // Every result must show at least one ampersand encoded as &amp; and no bare " & ", so
            // each method both reaches the seeded text and encodes it.
            Assert.Contains(" &amp; ", html);
            Assert.DoesNotContain(" & ", html);
        }
        // pages[2] is the suppliers list; a bare "&sons" would mean that an ampersand without
        // surrounding spaces was sent unencoded.
        Assert.DoesNotContain("&sons", pages[2]);
    }
}
