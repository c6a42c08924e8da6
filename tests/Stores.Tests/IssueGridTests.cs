/*
 * Drives the two server-rendered issue pages, for stationery and for miscellaneous items, through
 * a full GET and a form post back instead of page methods. Row finds a grid row's naming prefix in
 * the returned HTML, and Issue fills that row's checkbox, quantity and remarks fields. The test
 * then adds the issue date, posts with btnSave, and reads the balance column of the reply to see
 * whether the quantity was taken off.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class IssueGridTests(Site site)
{
    // The grid row (its naming prefix) that shows the given name.
    static string Row(string page, string name)
    {
        // Matches gvItems$ctlNN$chkSelect, then scans lazily, without crossing a </tr>, to the
        // left-aligned cell holding name, so the prefix belongs to that name's own row; Singleline
        // lets the scan span line breaks. The first match gives, for example, "gvItems$ctl02", and
        // with no match the result is null.
        foreach (Match m in Regex.Matches(page, "gvItems\\$(ctl\\d+)\\$chkSelect\"(?:(?!</tr>).)*?</td><td align=\"left\">" + name + "</td>", RegexOptions.Singleline))
            return "gvItems$" + m.Groups[1].Value;
        return null;
    }

    /// <summary>
    /// "on" is what a browser posts for a ticked checkbox; the keys come out as, for example,
    /// gvItems$ctl02$txtQty.
    /// </summary>
    static Dictionary<string, string> Issue(string row, string qty, string purpose) => new()
    {
        [row + "$chkSelect"] = "on", [row + "$txtQty"] = qty, [row + "$txtRemarks"] = purpose
    };

    [Fact]
    public void StationeryIsIssuedToTheDepartmentAndItsBalanceFalls()
    {
        site.Sql("INSERT INTO Departments VALUES (901, 'Dept 901', 'D901', 901);"
            + " INSERT INTO StationeryTypes VALUES (9011, 'Register 901', 40, 1), (9012, 'Old Form 901', 9, 0)");
        var browser = new Browser(site, 901);
        const string url = "Stores/DeptStationeryIssue.aspx";
        string page = browser.Get(url);
        // The date box defaults to today; the quoted slashes stay literal whatever the culture's
        // date separator is.
        Assert.Contains("value=\"" + DateTime.Now.ToString("dd'/'MM'/'yyyy") + "\"", page);
        Assert.Contains("<td align=\"left\">Register 901</td><td align=\"right\">40</td>", page);
        // The stationery type whose last seeded value is 0 is left out of the grid.
        Assert.DoesNotContain("Old Form 901", page);

        var fields = Issue(Row(page, "Register 901"), "15", "exams");
        fields["dtpSI"] = "02/06/2026";
        string after = browser.PostBack(url, page, fields, "btnSave");
        // 40 − 15 leaves 25, and the error label renders empty.
        Assert.Contains("<td align=\"left\">Register 901</td><td align=\"right\">25</td>", after);
        Assert.Contains("StoresPlaceHolder_lblError\" class=\"style24\"></span>", after);
    }

    [Fact]
    public void OtherItemsAreIssuedAndABadQuantityShowsItsErrorWithoutIssuing()
    {
        site.Sql("INSERT INTO Departments VALUES (902, 'Dept 902', 'D902', 902); INSERT INTO OtherItems (ItemId, ItemName, ItemType, BalanceQty) VALUES (9021, 'Fire Bucket 902', 'O', 12)");
        var browser = new Browser(site, 902);
        const string url = "Stores/DeptMiscIssue.aspx";
        string page = browser.Get(url);
        Assert.Contains("<td align=\"left\">Fire Bucket 902</td><td align=\"right\">12</td>", page);

        var fields = Issue(Row(page, "Fire Bucket 902"), "two", "");
        fields["dtpOT"] = "03/06/2026";
        string failed = browser.PostBack(url, page, fields, "btnSave");
        // "two" is not a number, so the label must carry some message, and a fresh GET still shows
        // a balance of 12.
        Assert.Matches("StoresPlaceHolder_lblError\" class=\"style24\">.+</span>", failed);
        Assert.Contains("<td align=\"left\">Fire Bucket 902</td><td align=\"right\">12</td>", browser.Get(url));

        // The first page is posted again, this time with a valid quantity: 12 − 5 = 7.
        fields = Issue(Row(page, "Fire Bucket 902"), "5", "lab");
        fields["dtpOT"] = "03/06/2026";
        Assert.Contains("<td align=\"left\">Fire Bucket 902</td><td align=\"right\">7</td>", browser.PostBack(url, page, fields, "btnSave"));
    }
}
