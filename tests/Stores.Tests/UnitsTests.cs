/*
 * Adds, lists, renames and deletes units on the UnitsMaster page: adding goes through a form
 * postback, while listing, editing and deleting use page methods.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class UnitsTests(Site site)
{
    const string Page = "Stores/UnitsMaster.aspx";

    /// <summary>
    /// Loads the page fresh each time, so the postback carries the page's current hidden fields.
    /// </summary>
    string AddUnit(Browser browser, string code, string name)
    {
        string page = browser.Get(Page);
        return browser.PostBack(Page, page, new() { ["txtCode"] = code, ["txtName"] = name }, "btnSave");
    }

    static string UnitId(string list, string name)
    {
        // Returns the id from the row's name attribute, or an empty string when no row has that
        // name; the name goes into the pattern unescaped.
        return Regex.Match(list, "<tr name='(\\d+)'><td align='center'>\\d+</td><td align='left'>" + name + "</td>").Groups[1].Value;
    }

    [Fact]
    public void UnitsAreAddedListedEditedAndDeleted()
    {
        var browser = new Browser(site, 1);
        AddUnit(browser, "KGU", "Kilogram Unit");
        AddUnit(browser, "GMU", "Gram Unit");
        string list = browser.CallText("Stores_UnitsMaster", "getUnits", new { AllowEdit = true, AllowDelete = true });
        string kilogram = UnitId(list, "Kilogram Unit"), gram = UnitId(list, "Gram Unit");
        Assert.NotEqual("", kilogram);
        Assert.NotEqual("", gram);

        // A new code with an existing name is refused.
        Assert.Contains("Code Or Name Already Exists", AddUnit(browser, "GM2", "Gram Unit"));

        Assert.Equal("", browser.CallText("Stores_UnitsMaster", "SaveEditDeleteUnits", new { UnitId = int.Parse(kilogram), UnitName = "Kilograms Unit", TranType = "U" }));
        // "D" deletes by id alone, so the name is left empty; "U" renames the unit, which keeps
        // its id.
        Assert.Equal("", browser.CallText("Stores_UnitsMaster", "SaveEditDeleteUnits", new { UnitId = int.Parse(gram), UnitName = "", TranType = "D" }));
        list = browser.CallText("Stores_UnitsMaster", "getUnits", new { AllowEdit = true, AllowDelete = true });
        Assert.Equal(kilogram, UnitId(list, "Kilograms Unit"));
        Assert.DoesNotContain("Gram Unit", list);
    }
}
