/*
 * Covers the stores side of issuing against department indents. Setup(d) creates an indent that
 * needs 4 of an item with stock 10 and 2 of an item with no stock, each item in its own category.
 * StoresIssue and Stores_IndentDetails both save an issue from pipe-separated lists of items,
 * quantities and remarks. The tests follow the issued quantities into the indent lines, the list
 * of indents still open and the pending report.
 */
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class IssueTests(Site site)
{
    // Department d, items d1 (stock 10) in category d and d2 (no stock) in category d+1, and indent d wanting 4 of d1 and 2 of d2.
    void Setup(int d)
    {
        site.Sql($"INSERT INTO Departments VALUES ({d}, 'Dept {d}', 'D{d}', {d}); INSERT INTO Categories VALUES ({d}, 'Cat {d}'), ({d + 1}, 'Cat {d + 1}');"
            + $" INSERT INTO Items (ItemId, ItemName, CatId, SubCatId, EstPrice, QtyInStock) VALUES ({d}1, 'Beaker {d}', {d}, {d}, 10, 10), ({d}2, 'Flask {d}', {d + 1}, {d + 1}, 20, 0);"
            + $" INSERT INTO Indents (IndentId, IndentDate, DepartmentId) VALUES ({d}, '2026-04-01', {d});"
            + $" INSERT INTO IndentDetails (IndentId, ItemId, Quantity, QuantityIssued, Purpose) VALUES ({d}, {d}1, 4, 0, 'lab'), ({d}, {d}2, 2, 0, 'lab')");
    }

    [Fact]
    public void StoreIssuesAgainstAnIndentUntilNothingIsLeft()
    {
        Setup(601);
        var browser = new Browser(site, 1, "1");
        // Setup(601) creates only categories 601 and 602, so category 603 holds no item of the
        // indent and must not list it.
        string Indents(int cat) => browser.CallText("StoresIssue", "GetIndents", new { Deptid = 601, CatId = cat, SubCatId = 0 });
        Assert.Contains("<option value='601'>601</option>", Indents(601));
        Assert.DoesNotContain("'601'", Indents(603));

        // Issuing 2.5 of the 4 Beakers leaves 1.5, which the line then offers as the next
        // quantity.
        Assert.Equal("", browser.CallText("StoresIssue", "SaveClick", new { IndentId = 601, StrItemIds = "6011|", StrItemQtys = "2.5|", StrRemarks = "first lot|" }));
        string lines = browser.CallText("StoresIssue", "GetIndentDetails", new { IndentId = 601, AllowNew = true });
        Assert.Contains("<td style='text-align:right'>2.5</td><td align='right'><input type='text' onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' id='txtqty_6011' style='width:75%;text-align:right' disabled='disabled' value='1.5' />", lines);

        // Issuing the last 1.5 Beakers and the 2 Flasks, though Flask has no stock, leaves nothing
        // wanted, so the indent drops out even with no category filter.
        Assert.Equal("", browser.CallText("StoresIssue", "SaveClick", new { IndentId = 601, StrItemIds = "6011|6012|", StrItemQtys = "1.5|2|", StrRemarks = "|short|" }));
        Assert.DoesNotContain("'601'", Indents(0));
        // Beaker's line now reads 4 wanted, 4 issued and 6, which is its stock of 10 less the 4
        // issued.
        Assert.Contains("<td align='center'>4</td><td align='center'>4</td><td align='center'>6</td>",
            browser.CallText("Stores_IndentDetails", "GetIndentDetails", new { IndentId = 601, AllowNew = true }));
    }

    [Fact]
    public void IndentDetailsListsTheDepartmentsIndentsAndOnlyLinesInStockCanBeIssued()
    {
        Setup(604);
        var browser = new Browser(site, 1, "1");
        // The indent date 2026-04-01 is shown as dd/MM/yyyy.
        Assert.Contains("<td>604</td><td>01/04/2026</td><td>Dept 604</td>", browser.CallText("Stores_IndentDetails", "GetIndents", new { Deptid = 604 }));
        string lines = browser.CallText("Stores_IndentDetails", "GetIndentDetails", new { IndentId = 604, AllowNew = true });
        // Only the line whose item has stock gets an enabled checkbox; Flask, at stock 0, gets a
        // disabled one.
        Assert.Contains("<tr name='6041'><td><input type='checkbox'  id='chkSelect'", lines);
        Assert.Contains("<tr name='6042'><td><input type='checkbox' disabled='disabled' id='chkSelect'", lines);

        Assert.Equal("", browser.CallText("Stores_IndentDetails", "SaveClick", new { IndentId = 604, StrItemIds = "6041|", StrItemQtys = "4|", StrRemarks = "|" }));
        Assert.Contains("<td align='center'>4</td><td align='center'>4</td><td align='center'>6</td>",
            browser.CallText("Stores_IndentDetails", "GetIndentDetails", new { IndentId = 604, AllowNew = true }));
    }

    [Fact]
    public void PendingIndentsReportShowsWhatIsStillToIssue()
    {
        Setup(606);
        // Marks 1 of the 4 Beakers and both Flasks as issued.
        site.Sql("UPDATE IndentDetails SET QuantityIssued = 1 WHERE ItemId = 6061; UPDATE IndentDetails SET QuantityIssued = 2 WHERE ItemId = 6062");
        var browser = new Browser(site, 1, "1");
        Assert.Contains("DeptItemInBack()", browser.Get("Stores/pendingindent.aspx"));
        string report = browser.CallText("Stores_pendingindent", "getPendingIndents", new { });
        // After an empty cell, Beaker shows 4 wanted, 1 issued, 3 pending and stock 10; Flask is
        // fully issued and so is not listed.
        Assert.Contains("Beaker 606</td><td class='cellBorder'></td><td class='cellBorder'>4</td><td class='cellBorder'>1</td><td class='cellBorder'>3</td><td class='cellBorder'>10</td>", report);
        Assert.DoesNotContain("Flask 606", report);
    }
}
