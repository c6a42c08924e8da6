/*
 * Checks the receipts report and the purchases report over orders seeded by Setup. The asserted
 * values follow from the seeded rows: a receipt is worth its quantity at the ordered rate, and an
 * order's receipt total sums its GRNs. The purchases report takes off the discount before adding
 * VAT, as the worked numbers below show. Each test uses its own d, so the order, GRN and item ids
 * built by appending a digit do not collide.
 */
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class PurchaseReportTests(Site site)
{
    // Department d's orders d1 (supplier d, 01/08: 10 of item d1 at 12.5 and 2 of item d2 at 30, discount 5, VAT 10)
    // and d2 (supplier d+1, 20/08: 4 of item d1 at 11); order d1 received in GRN d1 (4 of d1, 05/08) and GRN d2 (2 of d2, 25/08).
    void Setup(int d)
    {
        site.Sql($"INSERT INTO Departments VALUES ({d}, 'Dept {d}', 'D{d}', {d}); INSERT INTO Items (ItemId, ItemName, CatId, SubCatId) VALUES ({d}1, 'Beaker {d}', 1, 1), ({d}2, 'Flask {d}', 1, 1);"
            + $" INSERT INTO PurchaseOrders VALUES ({d}1, 'PO-{d}1', {d}, {d}, '2026-08-01', 185, 5, 10), ({d}2, 'PO-{d}2', {d}, {d + 1}, '2026-08-20', 44, 0, 0);"
            + $" INSERT INTO PurchaseOrderItems VALUES ({d}1, {d}1, 10, 12.5, 4), ({d}1, {d}2, 2, 30, 2), ({d}2, {d}1, 4, 11, 0);"
            + $" INSERT INTO Receipts VALUES ({d}1, {d}1, 'B-{d}1', {d}1, '2026-08-05', '', 50, 0), ({d}2, {d}1, 'B-{d}2', {d}2, '2026-08-25', '', 60, 0);"
            + $" INSERT INTO ReceiptItems VALUES ({d}1, {d}1, 4), ({d}2, {d}2, 2)");
    }

    [Fact]
    public void ReceiptsReportValuesEachOrdersReceiptsAndShowsItsGrns()
    {
        Setup(1101);
        var browser = new Browser(site, 1101);
        // The GRN numbers of order 11011 include 11012, its second receipt.
        Assert.Contains("<option  value='11012'>11012</option>", browser.CallText("Stores_ReceiptsReport", "getGrnNo", new { PoId = 11011 }));
        // Supplier 1102 has only PO-11012, while item 11012 (Flask) is on order 11011 alone, so
        // the item filter must not list PO-11012.
        string pos = browser.CallText("Stores_ReceiptsReport", "getPos", new { SupplierId = 1102, ItemId = 0 });
        Assert.Contains(">PO-11012</option>", pos);
        Assert.DoesNotContain("PO-11011", pos);
        Assert.DoesNotContain("PO-11012", browser.CallText("Stores_ReceiptsReport", "getPos", new { SupplierId = 0, ItemId = 11012 }));
        object Args(int supplier, int item, string from) => new { SupplierId = supplier, ItemId = item, PoId = 0, FromDate = from, ToDate = "", _Type = "" };
        string report = browser.CallText("Stores_ReceiptsReport", "GetResults", Args(0, 0, ""));
        Assert.Contains("Dept 1101", report);
        // Order 11011's receipts total 50 + 60 = 110.00; PO-11012 has no receipt and is not
        // listed.
        Assert.Contains(">PO-11011</span></td><td style='text-align:center'>01/08/2026</td><td style='text-align:right;'>110.00</td>", report);
        Assert.DoesNotContain("PO-11012", report);
        // Filtering by Beaker leaves the 4 received at 12.5, valued at 50.00.
        Assert.Contains(">PO-11011</span></td><td style='text-align:center'>01/08/2026</td><td style='text-align:center'>4</td><td style='text-align:center'>12.5</td><td style='text-align:right;'>50.00</td>",
            browser.CallText("Stores_ReceiptsReport", "GetResults", Args(0, 11011, "")));
        // A from-date of 10/08 keeps only the GRN of 25/08, valued at 60.00.
        Assert.Contains("<td style='text-align:right;'>60.00</td>", browser.CallText("Stores_ReceiptsReport", "GetResults", Args(1101, 0, "10/08/2026")));

        // Each GRN row shows its date, bill number and value, and their grand total is 50 + 60 =
        // 110.00.
        string grns = browser.CallText("Stores_ReceiptsReport", "GetGrnDetails", new { PoId = 11011 });
        Assert.Contains(">11011</span></td><td style='text-align:center'>05/08/2026</td><td style='text-align:center'>B-11011</td><td style='text-align:right;'>50.00</td>", grns);
        Assert.Contains("<td colspan='4'>Grand Total</td><td style='text-align:right;'>110.00</td>", grns);
    }

    [Fact]
    public void PurchasesReportListsOrdersByItemOrByValueAfterDiscountAndVat()
    {
        Setup(1102);
        var browser = new Browser(site, 1102);
        object Args(string type, int supplier, int item) => new { _Type = type, _SupId = supplier, _ItemId = item, FromDate = "01/08/2026", ToDate = "31/08/2026" };
        // By item, PO-11021 has 10 Beakers at 12.5 = 125.00, and adding PO-11022's 44 gives the
        // total of 169.00.
        string byItem = browser.CallText("Stores_purchaseReport", "GetResults", Args("Item", 0, 11021));
        Assert.Contains("PO-11021</td><td align='center' class='cellBorder'>01/08/2026</td><td align='center' class='cellBorder'>10</td><td align='center' class='cellBorder'>12.5</td><td align='right' class='cellBorder'>125.00</td>", byItem);
        Assert.Contains("<strong>169.00</strong>", byItem);

        string byOrder = browser.CallText("Stores_purchaseReport", "GetResults", Args("PO", 1102, 0));
        // By order for supplier 1102, PO-11021's 185 less the discount of 5 is 180, and adding 10%
        // VAT gives 198.00; PO-11022 belongs to supplier 1103.
        Assert.Contains("PO-11021</td><td align='center' class='cellBorder'>01/08/2026</td><td align='right' class='cellBorder'>198.00</td>", byOrder);
        Assert.DoesNotContain("PO-11022", byOrder);
    }
}
