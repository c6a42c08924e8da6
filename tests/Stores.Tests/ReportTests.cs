/*
 * Checks the issue and indent reports against one seeded indent per test, with two items and three
 * issues spread over a month. The tests cover which rows a date range, an item filter or a
 * department filter lets through, and how the issued quantities are totalled. Each report is
 * reached as a page method, either by registered type name or by page URL. Some checks use a level
 * "1" session, which must name a department to see its rows.
 */
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class ReportTests(Site site)
{
    // Department d's indent d (4 of item d1, 2.5 of item d2), issued: 1 of d1 on 02/07, 2.5 of d1 on 10/07 and 1.5 of d2 on 20/07.
    void Setup(int d)
    {
        // The issued totals in IndentDetails agree with the Issues rows: 1 + 2.5 = 3.5 for item d1
        // and 1.5 for d2.
        site.Sql($"INSERT INTO Departments VALUES ({d}, 'Dept {d}', 'D{d}', {d}); INSERT INTO Categories VALUES ({d}, 'Cat {d}');"
            + $" INSERT INTO Items (ItemId, ItemName, CatId, SubCatId) VALUES ({d}1, 'Beaker {d}', {d}, {d}), ({d}2, 'Flask {d}', {d}, {d});"
            + $" INSERT INTO Indents (IndentId, IndentDate, DepartmentId) VALUES ({d}, '2026-07-01', {d});"
            + $" INSERT INTO IndentDetails (IndentId, ItemId, Quantity, QuantityIssued) VALUES ({d}, {d}1, 4, 3.5), ({d}, {d}2, 2.5, 1.5);"
            + $" INSERT INTO Issues (IndentId, ItemId, IssuedDate, QuantityIssued, Remarks) VALUES ({d}, {d}1, '2026-07-02', 1, 'part'), ({d}, {d}1, '2026-07-10', 2.5, 'rest'), ({d}, {d}2, '2026-07-20', 1.5, '')");
    }

    [Fact]
    public void IssuesReportListsTheDepartmentsIssuesByItemAndDateCountingEachIndentLineOnce()
    {
        Setup(1001);
        var browser = new Browser(site, 1001);
        // _Type picks the layout asserted below: "Item" lists issues by item, and "Dept" totals
        // them by department.
        object Args(int item, string from, string to, string type, int dept = 0) => new { DeptId = dept, CatId = 1001, SubCatId = 0, ItemId = item, FromDate = from, ToDate = to, _Type = type };
        string report = browser.CallText("Stores_IssuesReport", "GetResults", Args(10011, "01/07/2026", "05/07/2026", "Item"));
        // The range covers only the first issue of item 10011, so the row shows the indent, its
        // date, the indented 4, "--", the 1 issued and the remark "part", and the later issue's
        // remark is absent.
        Assert.Contains("Beaker 1001</td><td align='center' class='cellBorder'>1001</td><td align='center' class='cellBorder'>01/07/2026</td><td align='center' class='cellBorder'>4</td>"
            + "<td align='center' class='cellBorder'>--</td><td align='center' class='cellBorder'>1</td><td align='left' class='cellBorder'>part&nbsp;</td>", report);
        Assert.DoesNotContain("rest", report);
        report = browser.CallText("Stores_IssuesReport", "GetResults", Args(0, "01/07/2026", "31/07/2026", "Dept"));
        Assert.Contains("<td class='cellBorder' nowrap='nowrap'>Dept 1001</td>", report);
        // Over the whole month each indent line is counted once: indented 4 + 2.5 = 6.5 and issued
        // 1 + 2.5 + 1.5 = 5, rather than item d1's 4 being added again for each of its two issues.
        Assert.Contains("<td class='cellBorder'>&nbsp;</td><td class='cellBorder' align='center'>6.5</td><td class='cellBorder'>&nbsp;</td><td class='cellBorder' align='center'>5</td>", report);

        // A level "1" session sending DeptId 0 gets no rows for this department, but naming it by
        // DeptId does.
        var admin = new Browser(site, 1001, "1");
        Assert.DoesNotContain("Dept 1001", admin.CallText("Stores_IssuesReport", "GetResults", Args(0, "", "", "Dept")));
        Assert.Contains("Dept 1001", admin.CallText("Stores_IssuesReport", "GetResults", Args(0, "", "", "Dept", 1001)));
    }

    [Fact]
    public void IndentIssueStatusReportShowsTheIssuesOfTheChosenItem()
    {
        Setup(1002);
        var browser = new Browser(site, 1002);
        string report = browser.CallText("Stores_DeptIndentReport", "GetResults", new { CatId = 1002, SubCatId = 0, ItemId = 10022, FromDate = "1/7/2026", ToDate = "31/7/2026", ItemName = "Flask 1002" });
        Assert.Contains("Indents of Flask 1002 for the period from 1/7/2026 to 31/7/2026", report);
        // Only the chosen item's issue appears: Flask's single issue of 1.5 against its indented
        // 2.5, while Beaker's second issue is left out.
        Assert.Contains("<td style='text-align:center'>1002</td><td style='text-align:center'>01/07/2026</td><td style='text-align:center'>2.5</td><td style='text-align:center'>20/07/2026</td><td style='text-align:center'>1.5</td>", report);
        Assert.DoesNotContain("10/07/2026", report);
    }

    [Fact]
    public void DepartmentIndentReportListsTheIssuesOfTheDateRange()
    {
        Setup(1003);
        var browser = new Browser(site, 1003);
        Assert.DoesNotContain("display: none", browser.Get("Stores/DeptIndentReport.aspx"));
        // CallPage addresses the method by the page's URL instead of a registered type name.
        string report = browser.CallPage("/Stores/DeptIndentReport.aspx", "getIndentDetails",
            new { DeptId = 0, CatId = 0, SubCatId = 0, ItemId = 0, FromDate = "05/07/2026", ToDate = "31/07/2026", _Type = "", DeptName = "" }).GetString();
        // The heading shows the range in year-month-day form; the issue before the range start is
        // left out, while the indent row is still listed with the issue that falls inside the
        // range.
        Assert.Contains("INDENT REPORT FOR DATE RANGE 2026-07-05 - 2026-07-31", report);
        Assert.Contains("Beaker 1003</td><td align='center' class='cellBorder'>1003</td><td align='center' class='cellBorder'>01/07/2026</td><td align='center' class='cellBorder'>4</td><td align='center' class='cellBorder'>10/07/2026</td><td align='center' class='cellBorder'>2.5</td>", report);
        Assert.Contains("Flask 1003", report);
        Assert.DoesNotContain("02/07/2026", report);
        Assert.Contains("Beaker 1003", new Browser(site, 1, "1").CallPage("/Stores/DeptIndentReport.aspx", "getIndentDetails",
            new { DeptId = 1003, CatId = 0, SubCatId = 0, ItemId = 0, FromDate = "", ToDate = "", _Type = "", DeptName = "" }).GetString());
    }

    [Fact]
    public void DepartmentIssuesReportTotalsTheIssuesOfAnItemOneRowPerIndentLine()
    {
        Setup(1004);
        var browser = new Browser(site, 1004);
        Assert.Contains("txtFrom", browser.Get("Stores/DeptIssuesReport.aspx"));
        string report = browser.CallText("Stores_DeptIssuesReport", "GetResults", new { CatId = 1004, SubCatId = 0, ItemId = 10041, FromDate = "", ToDate = "", ItemName = "Beaker 1004" });
        // The report has one row per indent line: Beaker's two issues are totalled as 1 + 2.5 =
        // 3.5 under the later issue's date and remark, so no second row exists.
        Assert.Contains("<td>1</td><td style='text-align:center'>10/07/2026</td><td style='text-align:center'>3.5</td><td style='text-align:center'>rest</td>", report);
        Assert.DoesNotContain("<td>2</td>", report);
        Assert.Contains("<td style='text-align:center'>3.5</td>", report);
        Assert.DoesNotContain("20/07/2026", report);
    }
}
