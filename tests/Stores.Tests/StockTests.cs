/*
 * Seeds a category and sub category with two items of known stock, then checks the opening stock,
 * stock adjustment, stock position and register page methods against them. Opening stock is saved
 * with a date token that GetItems issues, and the current stock is read back through the
 * adjustment page's GetResults. All tests sign in as department 1 and assert on the returned HTML
 * or JSON text.
 */
using System.Text.Json;
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class StockTests(Site site)
{
    // Category and sub category d with items d1 (Beaker, stock 10) and d2 (Flask, stock 4).
    void Setup(int d)
    {
        site.Sql($"INSERT INTO Categories VALUES ({d}, 'Cat {d}'); INSERT INTO SubCategories VALUES ({d}, 'Sub {d}', {d}); INSERT INTO Units (UnitId, UnitCode, UnitName) VALUES ({d}, 'U{d}', 'Nos {d}');"
            + $" INSERT INTO Items (ItemId, ItemName, CatId, SubCatId, UnitId, EstPrice, QtyInStock) VALUES ({d}1, 'Beaker {d}', {d}, {d}, {d}, 12.5, 10), ({d}2, 'Flask {d}', {d}, {d}, {d}, 30, 4)");
    }

    /// <summary>
    /// Reads an item's row from the stock adjustment page, whose quantity cell the tests use as the
    /// current stock.
    /// </summary>
    static string Stock(Browser browser, int item) => browser.CallText("Stores_stockadjustment", "GetResults", new { ItemId = item, AllowNew = true });

    [Fact]
    public void OpeningStockIsSavedWithTheTokenOfItsDateAndReplacesTheEarlierOneOfThatDateOnly()
    {
        Setup(801);
        var browser = new Browser(site, 1);
        Assert.Contains("\"SubCatName\": \"Sub 801\"", browser.CallText("Stores_stockentry", "getSubCategories", new { CatId = 801 }));
        // GetItems returns JSON with the sub category's items and an asondate entry; its stockason
        // string is the token that Save must send back for that date.
        JsonElement items = JsonDocument.Parse(browser.CallText("Stores_stockentry", "GetItems", new { subcategoryid = 801, stockason = "01/04/2026" })).RootElement;
        Assert.Equal("Beaker 801", items.GetProperty("items")[0].GetProperty("ItemName").GetString());
        string token = items.GetProperty("asondate")[0].GetProperty("stockason").GetString();

        object Save(string qty, string asOn) => browser.CallText("Stores_stockentry", "SaveStockItems", new { arritemid = new[] { 8011, 0 }, arrqty = new[] { qty, "9" }, asondate = asOn });
        Assert.Equal("", Save("5", token));
        // An opening stock of 5 on top of the seeded 10 gives 15.
        Assert.Contains("<td align='right'>15</td>", Stock(browser, 8011));
        Assert.Equal("", Save("2", token));
        // Saving 2 with the same token replaces the earlier 5 rather than adding to it: 10 + 2 =
        // 12.
        Assert.Contains("<td align='right'>12</td>", Stock(browser, 8011));
        Assert.Contains("\"OpStock\": 2.0", browser.CallText("Stores_stockentry", "GetItems", new { subcategoryid = 801, stockason = "01/04/2026" }));

        // A token with its trailing characters replaced and a plain value not issued by GetItems
        // are both refused, and stock stays at 12.
        Assert.Equal("Invalid date parameter", Save("50", token.Substring(0, token.Length - 8) + "AAAAAAA="));
        Assert.Equal("Invalid date parameter", Save("50", "STOCKASON|01/04/2026"));
        Assert.Contains("<td align='right'>12</td>", Stock(browser, 8011));

        string otherDate = JsonDocument.Parse(browser.CallText("Stores_stockentry", "GetItems", new { subcategoryid = 801, stockason = "02/04/2026" })).RootElement
            .GetProperty("asondate")[0].GetProperty("stockason").GetString();
        // A token for another date adds its own opening entry, 12 + 3 = 15, while the first date's
        // opening stock stays 2.
        Assert.Equal("", Save("3", otherDate));
        Assert.Contains("<td align='right'>15</td>", Stock(browser, 8011));
        Assert.Contains("\"OpStock\": 2.0", browser.CallText("Stores_stockentry", "GetItems", new { subcategoryid = 801, stockason = "01/04/2026" }));
    }

    [Fact]
    public void StockAdjustmentSetsTheCountedQuantityAndTheReportShowsWhatWasWrittenOff()
    {
        Setup(802);
        // User 7 is the one Browser signs in as, so the adjustment report can name who made the
        // adjustment.
        site.Sql("INSERT INTO Users VALUES (7, 'Store Keeper', 'Storekeeper')");
        var browser = new Browser(site, 1);
        Assert.Contains("<td align='left'>Sub 802</td><td align='left'>Beaker 802</td><td align='left'>Nos 802</td><td align='right'>10</td>", Stock(browser, 8021));
        Assert.Equal("", browser.CallText("Stores_stockadjustment", "SaveStockAdjustments", new { ItemId = 8021, Qty = "7.5" }));
        Assert.Contains("<td align='right'>7.5</td>", Stock(browser, 8021));

        // Counting 7.5 against a stock of 10 writes off 10 - 7.5 = 2.5.
        Assert.Contains("Beaker 802</td><td style='width:15%;text-align:center;' nowrap='nowrap' >2.5</td>",
            browser.CallText("Stores_stockadjustmentsreport", "GetResults", new { }));
        Assert.Contains("Storekeeper", browser.CallText("Stores_stockadjustmentsreport", "GetResults", new { }));
    }

    [Fact]
    public void StocksShowWhatIsToBeIssuedInStockAndOnOrder()
    {
        Setup(803);
        // Item 8031 has indent lines of 6 with 2 issued and of 1 fully issued, so 4 remain to be
        // issued, and its order of 20 with 5 received leaves 15 on order; item 8032's order of 3
        // is fully received.
        site.Sql("INSERT INTO IndentDetails (IndentId, ItemId, Quantity, QuantityIssued) VALUES (803, 8031, 6, 2), (803, 8031, 1, 1);"
            + " INSERT INTO PurchaseOrderItems (PurchaseOrderId, ItemId, Quantity, UnitRate, RecQty) VALUES (803, 8031, 20, 1, 5), (803, 8032, 3, 1, 3)");
        var browser = new Browser(site, 1);
        string stocks = browser.CallText("Stores_Stocks", "GetItemStocks", new { CatId = 803, SubCatId = 0, ItemId = 0 });
        Assert.Contains("<td>Beaker 803</td><td style='text-align:center'>4</td><td style='text-align:center'>10</td><td style='text-align:center'>15</td>", stocks);
        Assert.Contains("<td>Flask 803</td><td style='text-align:center'>0</td><td style='text-align:center'>4</td><td style='text-align:center'>0</td>", stocks);
        // Filtering by sub category and item leaves out the other item.
        Assert.DoesNotContain("Flask 803", browser.CallText("Stores_Stocks", "GetItemStocks", new { CatId = 803, SubCatId = 803, ItemId = 8031 }));
    }

    [Fact]
    public void StockRegisterListsTheCategorysItemsWithTheirStock()
    {
        Setup(804);
        var browser = new Browser(site, 1);
        string register = browser.CallText("Stores_stockregister", "GetResults", new { CatId = 804, SubCatId = 0 });
        // Each row shows the item's stock and then its unit name.
        Assert.Contains("Beaker 804</td><td style='text-align:right;' class='cellBorder'>10</td><td style='text-align:left;' class='cellBorder'>Nos 804</td>", register);
        Assert.Contains("Flask 804</td><td style='text-align:right;' class='cellBorder'>4</td>", register);
    }
}
