/*
 * Checks the department-side Stores pages against a shared site database. Each test seeds its own
 * rows through Setup with a distinct number d, so ids built by appending a digit cannot clash with
 * other tests (d = 501 gives items 5011, 5012 and 5013). It then calls page methods through a
 * Browser made for d and looks for exact HTML fragments in the replies. Row and Stocks build the
 * expected cells and the stock query that several tests share, and an empty reply from a save
 * method is what these tests accept as success.
 */
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class DepartmentTests(Site site)
{
    // Department d with items d1 (Beaker) and d2 (Flask) in its own sub category, and equipment d consuming d3 (Lamp).
    void Setup(int d)
    {
        // Lamp is given sub category 0, so it appears only as a consumable of equipment d and
        // never in the list for sub category d; category, sub category, unit, lab and equipment
        // all reuse the number d.
        site.Sql($"INSERT INTO Departments VALUES ({d}, 'Dept {d}', 'D{d}', {d}); INSERT INTO Categories VALUES ({d}, 'Cat {d}'); INSERT INTO SubCategories VALUES ({d}, 'Sub {d}', {d});"
            + $" INSERT INTO Units (UnitId, UnitCode, UnitName) VALUES ({d}, 'U{d}', 'Nos {d}');"
            + $" INSERT INTO Items (ItemId, ItemName, CatId, SubCatId, UnitId, EstPrice, QtyInStock) VALUES ({d}1, 'Beaker {d}', {d}, {d}, {d}, 12.5, 50), ({d}2, 'Flask {d}', {d}, {d}, {d}, 30, 50), ({d}3, 'Lamp {d}', {d}, 0, {d}, 90, 50);"
            + $" INSERT INTO Labs VALUES ({d}, 'Lab {d}', {d}); INSERT INTO Equipments (EquipmentId, EquipmentType, LabId) VALUES ({d}, 'Projector {d}', {d}); INSERT INTO Consumables VALUES ({d}, {d}3)");
    }

    /// <summary>
    /// The stock is formatted by interpolating a double, so 3.5 gives "3.5" and 0 gives "0" under
    /// the current culture, matching the cells the pages emit.
    /// </summary>
    static string Row(string name, string units, double stock) => $"<td align='left'>{name}</td><td align='left'>{units}</td><td style='text-align:center'>{stock}</td>";

    /// <summary>
    /// With an equipment id, both category filters are sent as 0 and the consumables of that
    /// equipment are asked for; without one, category and sub category are both d, which Setup
    /// gives the same number.
    /// </summary>
    string Stocks(Browser browser, int d, int equipment = 0) => browser.CallText("Stores_DeptStocks", "LoadItemsOrConsumables",
        new { CatId = equipment > 0 ? 0 : d, SubCatId = equipment > 0 ? 0 : d, EquipmentId = equipment });

    [Fact]
    public void IndentIsPlacedForTheChosenItemsOrConsumables()
    {
        Setup(501);
        var browser = new Browser(site, 501);
        string items = browser.CallText("DeptIndent", "LoadItemsOrConsumables", new { CatId = 501, SubCatId = 501, EquipmentId = 0, AllowEdit = true, AllowDelete = true });
        // A fresh indent list shows each item with quantity 0 and its estimated price as an input
        // value (12.5 for Beaker).
        Assert.Contains(Row("Beaker 501", "Nos 501", 0), items);
        Assert.Contains("value='12.5'", items);
        Assert.DoesNotContain("Lamp 501", items);
        // Asking by equipment 501 instead of by category brings in Lamp, its consumable.
        Assert.Contains(Row("Lamp 501", "Nos 501", 0), browser.CallText("DeptIndent", "LoadItemsOrConsumables", new { CatId = 0, SubCatId = 0, EquipmentId = 501, AllowEdit = true, AllowDelete = true }));

        // The lines are parallel arrays matched by position: 4 Beakers at 12.5 with purpose "lab
        // work", then 2 Flasks at 30 with an empty purpose.
        Assert.Equal("", browser.CallText("DeptIndent", "SaveIndent", new { IndentId = 0, CatId = 501, SubCatId = 501, IndentDate = "05/03/2026",
            arritemid = new[] { 5011, 5012 }, arrqty = new[] { "4", "2" }, arrpurpose = new[] { "lab work", "" }, arrprice = new[] { "12.5", "30" } }));
        string indents = browser.CallText("DeptReceipts", "getIndents", new { });
        // The new indent's id is read from the receipts page's option whose text is the id
        // followed by the bracketed date; the double space after "option" is matched exactly as
        // emitted.
        string indentId = System.Text.RegularExpressions.Regex.Match(indents, "<option  value='(\\d+)'>\\d+ \\[05/03/2026\\]").Groups[1].Value;
        string lines = browser.CallText("DeptReceipts", "GetIndentDetails", new { IndentId = int.Parse(indentId) });
        Assert.Contains("<td align='left'>Beaker 501</td><td align='left'>Nos 501</td><td align='right'>4</td><td align='right'>0</td>", lines);
        Assert.Contains("<td align='left'>Flask 501</td><td align='left'>Nos 501</td><td align='right'>2</td>", lines);
    }

    [Fact]
    public void DepartmentStockIsWhatItReceivedLessWhatItUsedAndRequestedIsWhatItsIndentsWaitFor()
    {
        Setup(502);
        // Worked numbers for department 502: Beaker received 6, less 2.5 consumed, gives 3.5, and
        // its indent still waits for 10 − 6 = 4; Flask received 3 with nothing consumed, and 3 − 3
        // = 0 is waiting. The rows for department 503 (indent 5022, 9 received, 1 Flask consumed)
        // must not enter either figure.
        site.Sql("INSERT INTO Indents (IndentId, IndentDate, DepartmentId) VALUES (5021, '2026-03-01', 502), (5022, '2026-03-01', 503);"
            + " INSERT INTO IndentDetails (IndentId, ItemId, Quantity, QuantityIssued) VALUES (5021, 5021, 10, 6), (5021, 5022, 3, 3), (5022, 5021, 7, 0);"
            + " INSERT INTO DeptReceipts (IndentId, DepartmentId, ItemId, RecQty, ReceiptDate) VALUES (5021, 502, 5021, 6, '2026-03-02'), (5021, 502, 5022, 3, '2026-03-02'), (5022, 503, 5021, 9, '2026-03-02');"
            + " INSERT INTO DeptConsumptions (DepartmentId, ItemId, QtyConsumed, ConsumedOn) VALUES (502, 5021, 2.5, '2026-03-03'), (503, 5022, 1, '2026-03-03')");
        var browser = new Browser(site, 502);
        string stocks = Stocks(browser, 502);
        // The cell after the stock is the quantity the indents still wait for.
        Assert.Contains(Row("Beaker 502", "Nos 502", 3.5) + "<td style='text-align:center'>4</td>", stocks);
        Assert.Contains(Row("Flask 502", "Nos 502", 3) + "<td style='text-align:center'>0</td>", stocks);
        // Lamp was never received by 502, so its stock is 0.
        Assert.Contains(Row("Lamp 502", "Nos 502", 0), Stocks(browser, 502, 502));
    }

    [Fact]
    public void ConsumptionLowersTheDepartmentsStock()
    {
        Setup(504);
        // Receipts with indent 0 seed a stock of 8 Beakers and 5 Flasks without any indent.
        site.Sql("INSERT INTO DeptReceipts (IndentId, DepartmentId, ItemId, RecQty, ReceiptDate) VALUES (0, 504, 5041, 8, '2026-03-02'), (0, 504, 5042, 5, '2026-03-02')");
        var browser = new Browser(site, 504);
        // Items, quantities and purposes are pipe-separated lists, each ending in a pipe and read
        // by position: 3 Beakers and 5 Flasks leave 8 − 3 = 5 and 5 − 5 = 0.
        Assert.Equal("", browser.CallText("Stores_DeptIssues", "SaveDeptConsumption", new { ConsumptionId = 0, strItemIds = "5041|5042|", strQtys = "3|5|", strPurpose = "practical|breakage|" }));
        string list = browser.CallText("Stores_DeptIssues", "LoadItemsOrConsumables", new { CatId = 504, SubCatId = 504, EquipmentId = 0, AllowEdit = true, AllowDelete = true });
        Assert.Contains(Row("Beaker 504", "Nos 504", 5), list);
        Assert.Contains(Row("Flask 504", "Nos 504", 0), list);
    }

    [Fact]
    public void ReceiptOfAnIndentRaisesTheDepartmentsStock()
    {
        Setup(505);
        site.Sql("INSERT INTO Indents (IndentId, IndentDate, DepartmentId) VALUES (5051, '2026-03-01', 505);"
            + " INSERT INTO IndentDetails (IndentId, ItemId, Quantity, QuantityIssued) VALUES (5051, 5051, 10, 6), (5051, 5053, 2, 2)");
        var browser = new Browser(site, 505);
        // The indent id goes in POId and DeptType is "D"; receiving 6 Beakers and 2 Lamps should
        // show as stock 6 under the sub category and 2 under equipment 505.
        Assert.Equal("", browser.CallText("DeptReceipts", "SaveReceipts", new { ReceiptId = 0, POId = 5051, BillNo = "", GrnNo = 0, GrnDate = "06/03/2026", DCNo = "",
            ItemIds = "5051|5053|", RecQtys = "6|2|", DeptType = "D", total = 0, misCharges = 0 }));
        Assert.Contains(Row("Beaker 505", "Nos 505", 6), Stocks(browser, 505));
        Assert.Contains(Row("Lamp 505", "Nos 505", 2), Stocks(browser, 505, 505));
    }
}
