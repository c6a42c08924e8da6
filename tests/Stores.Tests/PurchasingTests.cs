/*
 * Drives the purchase order and goods receipt page methods through Browser sessions on the shared
 * Site, and checks the HTML and JSON they return. Each test seeds its own rows with Setup under a
 * distinct number, so tests sharing the site's database keep apart. The first test places, values,
 * edits and deletes an order. The second receives goods against an order and checks stock,
 * outstanding quantities and the pending list, so its steps must run in the order written.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class PurchasingTests(Site site)
{
    // Department d, supplier d of category d, whose items are d1 (Beaker, 12.5) and d2 (Flask, 30); item d3 is of another category.
    void Setup(int d)
    {
        // Item d3 is put in category 1 while the supplier belongs to category d, which is what
        // lets the item list be checked for leaving it out.
        site.Sql($"INSERT INTO Departments VALUES ({d}, 'Dept {d}', 'D{d}', {d}); INSERT INTO Categories VALUES ({d}, 'Cat {d}');"
            + $" INSERT INTO Units (UnitId, UnitCode, UnitName) VALUES ({d}, 'U{d}', 'Nos {d}');"
            + $" INSERT INTO Items (ItemId, ItemName, CatId, SubCatId, UnitId, EstPrice, QtyInStock) VALUES ({d}1, 'Beaker {d}', {d}, {d}, {d}, 12.5, 3), ({d}2, 'Flask {d}', {d}, {d}, {d}, 30, 0), ({d}3, 'Lamp {d}', 1, 1, {d}, 90, 0);"
            + $" INSERT INTO Suppliers (SupplierId, SupplierName, CatId, SubCatId, ItemId) VALUES ({d}, 'Supplier {d}', {d}, 0, 0)");
    }

    /// <summary>
    /// Builds the SavePurchaseOrder arguments: an id of 0 places a new order and an existing id
    /// edits it; item ids are sent as strings, and every order carries a discount of 5 and a VAT
    /// percent of 10.
    /// </summary>
    static object Order(int id, string no, int supplier, int[] items, string[] qtys, string[] rates, string total) => new
    {
        POId = id, PONo = no, SupplierId = supplier, PODate = "03/05/2026", StrItemIds = items.Select(i => i.ToString()).ToArray(),
        StrItemQtys = qtys, StrUnitRates = rates, totalAmount = total, discountAmount = "5", vatPercent = "10"
    };

    [Fact]
    public void PurchaseOrderIsPlacedValuedEditedAndDeletedAndItsNumberIsUnique()
    {
        Setup(701);
        var browser = new Browser(site, 701);
        Assert.Contains("Supplier 701", browser.CallText("PurchaseOrder", "getSuppliers", new { }));
        string items = browser.CallText("PurchaseOrder", "GetPurchaseOrderItems", new { SupplierId = 701 });
        // Each option carries the unit name as title, the item id as value and the estimated price
        // as name.
        Assert.Contains("<option title='Nos 701' value='7011' name='12.5'>Beaker 701</option>", items);
        Assert.DoesNotContain("Lamp 701", items);

        Assert.Equal("", browser.CallText("PurchaseOrder", "SavePurchaseOrder", Order(0, "PO-701", 701, new[] { 7011, 7012 }, new[] { "10", "2" }, new[] { "12.5", "30" }, "185")));
        string list = browser.CallText("PurchaseOrder", "FillPOs", new { });
        // The listed value is the total less the discount, plus VAT: (185 - 5) * 1.10 = 198.00,
        // where 185 = 10 * 12.5 + 2 * 30; the title holds the discount and the VAT percent.
        Assert.Contains("<td title='701' align='left'>PO-701</td><td align='center'>03/05/2026</td><td align='right' title='5,10'>198.00</td>", list);
        Assert.Equal("Purchase Order Number already Exists",
            browser.CallText("PurchaseOrder", "SavePurchaseOrder", Order(0, "PO-701", 701, new[] { 7011 }, new[] { "1" }, new[] { "12.5" }, "12.5")));

        // Saving returns only an empty string, so the new order's id is read from its delete link
        // in the list.
        int id = int.Parse(Regex.Match(list, "_onDeleteClick\\((\\d+)\\)").Groups[1].Value);
        JsonElement lines = browser.Call("PurchaseOrder", "GetPoDetails", new { PoId = id });
        Assert.Equal(2, lines.GetArrayLength());
        Assert.Equal("Beaker 701", lines[0].GetProperty("ItemName").GetString());
        Assert.Equal(10, lines[0].GetProperty("Quantity").GetDouble());

        // Editing replaces the order's lines: one line of 4 at 25 gives 100, and (100 - 5) * 1.10
        // = 104.50.
        Assert.Equal("", browser.CallText("PurchaseOrder", "SavePurchaseOrder", Order(id, "PO-701A", 701, new[] { 7012 }, new[] { "4" }, new[] { "25" }, "100")));
        Assert.Contains("PO-701A</td><td align='center'>03/05/2026</td><td align='right' title='5,10'>104.50</td>", browser.CallText("PurchaseOrder", "FillPOs", new { }));
        Assert.Equal(1, browser.Call("PurchaseOrder", "GetPoDetails", new { PoId = id }).GetArrayLength());
        // A session of department 1 asks to delete the order; the next assertion shows it is still
        // listed, and only the owning department's delete removes it.
        new Browser(site, 1).CallText("PurchaseOrder", "DeletePurchaseOrder", new { poId = id });
        Assert.Contains("PO-701A", browser.CallText("PurchaseOrder", "FillPOs", new { }));
        Assert.Equal("", browser.CallText("PurchaseOrder", "DeletePurchaseOrder", new { poId = id }));
        Assert.DoesNotContain("PO-701A", browser.CallText("PurchaseOrder", "FillPOs", new { }));
    }

    [Fact]
    public void ReceiptAgainstAnOrderRaisesStockAndWhatIsReceivedWhichAnEditKeeps()
    {
        Setup(702);
        site.Sql("INSERT INTO Indents (IndentId, IndentDate, DepartmentId) VALUES (702, '2026-05-01', 702); INSERT INTO IndentDetails (IndentId, ItemId, Quantity) VALUES (702, 7021, 1)");
        var browser = new Browser(site, 702);
        Assert.Equal("", browser.CallText("PurchaseOrder", "SavePurchaseOrder", Order(0, "PO-702", 702, new[] { 7021, 7022 }, new[] { "10", "2" }, new[] { "12.5", "30" }, "185")));
        string pending = browser.CallText("Stores_Receipts", "FillPendingPOs", new { });
        int po = int.Parse(Regex.Match(pending, "<option value='(\\d+)'>PO-702</option>").Groups[1].Value);
        // The GRN number offered before the receipt is saved; the later check expects the next one
        // to be one higher.
        int grn = int.Parse(browser.CallText("Stores_Receipts", "getNewGrnNo", new { }));

        object Receive(int[] items, string[] qtys) => browser.CallText("Stores_Receipts", "SaveReceipts", new { ReceiptId = 0, POId = po, BillNo = "B-1", GrnNo = grn,
            GrnDate = "05/05/2026", DCNo = "DC-1", arritemid = items, arrqty = qtys, DeptType = "C", total = 110, misCharges = 0 });
        Assert.Equal("", Receive(new[] { 7021, 7022 }, new[] { "4", "2" }));
        // Re-saving the order unchanged after a receipt must keep what was received, as the
        // outstanding quantities below show.
        Assert.Equal("", browser.CallText("PurchaseOrder", "SavePurchaseOrder", Order(po, "PO-702", 702, new[] { 7021, 7022 }, new[] { "10", "2" }, new[] { "12.5", "30" }, "185")));
        Assert.Equal(grn + 1, int.Parse(browser.CallText("Stores_Receipts", "getNewGrnNo", new { })));
        string lines = browser.CallText("Stores_Receipts", "GetPODetails", new { POId = po, AllowNew = true });
        // Item 7021 had 10 ordered and 4 received, so 6 remain; Flask 702 was fully received (2 of
        // 2) and drops out of the list.
        Assert.Contains("<td align='center' name='quantity'>10</td><td align='center' name='quantity'>4</td>", lines);
        Assert.Contains("id='txt_7021' style='text-align:center;width:75px;border-color:white;color:Black' disabled='disabled' value='6'", lines);
        Assert.DoesNotContain("Flask 702", lines);
        // Item 7021 had 3 in stock before the receipt, and receiving 4 raises it to 7, which the
        // indent details show.
        Assert.Contains("<td align='center'>7</td>", browser.CallText("Stores_IndentDetails", "GetIndentDetails", new { IndentId = 702, AllowNew = true }));

        Assert.Equal("", Receive(new[] { 7021 }, new[] { "6" }));
        // Receiving the remaining 6 completes the order, so it no longer counts as pending.
        Assert.DoesNotContain("PO-702", browser.CallText("Stores_Receipts", "FillPendingPOs", new { }));
    }
}
