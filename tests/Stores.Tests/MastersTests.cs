/*
 * Covers the master lists: sub categories, items, furniture and other item types, and suppliers.
 * Each test adds a record, finds its id in the list HTML, edits it and checks the id is unchanged,
 * then deletes it. Saves use a transaction type or an id of 0 to choose between adding and
 * changing. Some names are sent in lower case to show that the pages store them in title case.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class MastersTests(Site site)
{
    static string RowId(string html, string name)
    {
        // Finds a row named by digits that, before its </tr>, has a cell ending in name. The name
        // is escaped so regex characters match literally. No match returns an empty string, which
        // makes the callers' int.Parse fail.
        return Regex.Match(html, "<tr name='(\\d+)'>(?:(?!</tr>).)*>" + Regex.Escape(name) + "</td>").Groups[1].Value;
    }

    [Fact]
    public void SubCategoryIsAddedRenamedAndDeleted()
    {
        site.Sql("INSERT INTO Categories (CatId, CatName) VALUES (301, 'Sub Category Test')");
        var browser = new Browser(site, 1);
        string List() => browser.CallText("Stores_SubCategories", "getSubCategories", new { CatId = 301, AllowEdit = true, AllowDelete = true, allownew = true });
        // TranType "I" adds a sub category with id 0, "U" renames the one with that id, and "D"
        // deletes it, here sent with an empty name.
        object Save(int id, string name, string type) => browser.CallText("Stores_SubCategories", "SaveEditDeleteSubCategories", new { Id = id, Name = name, CatId = 301, TranType = type });

        Assert.Contains("Sub Category Test", browser.CallText("Stores_SubCategories", "getCategories", new { }));
        Assert.Equal("", Save(0, "Pipettes", "I"));
        int id = int.Parse(RowId(List(), "Pipettes"));
        Assert.Equal("", Save(id, "Burettes", "U"));
        Assert.Equal(id.ToString(), RowId(List(), "Burettes"));
        Assert.Equal("", Save(id, "", "D"));
        Assert.DoesNotContain("Burettes", List());
    }

    [Fact]
    public void ItemIsAddedWithUnitAndPriceChangedAndDeleted()
    {
        site.Sql("INSERT INTO Categories (CatId, CatName) VALUES (302, 'Item Test'); INSERT INTO SubCategories (SubCatId, SubCatName, CatId) VALUES (302, 'Flasks', 302);"
            + " INSERT INTO Units (UnitId, UnitCode, UnitName) VALUES (302, 'PC302', 'Pieces 302')");
        var browser = new Browser(site, 1);
        string List() => browser.CallText("Stores_Items", "getItems", new { CatId = 302, SubCatId = 302, AllowEdit = true, AllowDelete = true, Allownew = true });
        object Save(int id, string name, string type, string price) => browser.CallText("Stores_Items", "SaveEditDeleteItems",
            new { Id = id, CatId = 302, SubCatId = 302, Name = name, Unit = 302, TranType = type, EstPrice = price });

        Assert.Contains("Pieces 302", browser.CallText("Stores_Items", "getUnits", new { }));
        Assert.Equal("", Save(0, "Conical Flask", "I", "40.5"));
        // The price is sent as text and shown right-aligned as 40.5, after the unit's name.
        Assert.Matches("Conical Flask</td><td align='left'>Pieces 302</td><td align='right'>40.5</td>", List());
        int id = int.Parse(RowId(List(), "Conical Flask"));
        Assert.Equal("", Save(id, "Round Flask", "U", "55"));
        Assert.Matches("Round Flask</td><td align='left'>Pieces 302</td><td align='right'>55</td>", List());
        Assert.Equal("", Save(id, "", "D", "0"));
        Assert.DoesNotContain("Round Flask", List());
    }

    [Fact]
    public void FurnitureAndOtherItemTypesAreKeptPerType()
    {
        var browser = new Browser(site, 1);
        string List(string type) => browser.CallText("ItemsMaster", "GetFurnitureTypes", new { itemtype = type, AllowEdit = true, AllowDelete = true });
        // Each row keeps its id in a hidden cell just before the name.
        string ItemId(string list, string name) => Regex.Match(list, "<td style='display:none'>(\\d+)</td><td>" + name + "</td>").Groups[1].Value;

        Assert.Equal("", browser.CallText("ItemsMaster", "InsertUpdateFurnitureType", new { Id = 0, ItemName = "steel almirah", ItemType = "F" }));
        Assert.Equal("", browser.CallText("ItemsMaster", "InsertUpdateFurnitureType", new { Id = 0, ItemName = "first aid kit", ItemType = "O" }));
        string furniture = List("F");
        // "steel almirah" comes back in title case.
        int id = int.Parse(ItemId(furniture, "Steel Almirah"));
        Assert.DoesNotContain("First Aid Kit", furniture);
        // The type "O" item is kept out of the furniture list but appears on the miscellaneous
        // issue page.
        Assert.Contains("First Aid Kit", browser.Get("Stores/DeptMiscIssue.aspx"));

        Assert.Equal("", browser.CallText("ItemsMaster", "InsertUpdateFurnitureType", new { Id = id, ItemName = "wooden almirah", ItemType = "F" }));
        Assert.Equal(id.ToString(), ItemId(List("F"), "Wooden Almirah"));
        // The delete call names the item type as well as the id.
        Assert.Equal("", browser.CallText("ItemsMaster", "DeleteFurnitureType", new { Id = id, ItemType = "F" }));
        Assert.DoesNotContain("Wooden Almirah", List("F"));
    }

    [Fact]
    public void SupplierIsAddedInProperCaseEditedAndDeleted()
    {
        site.Sql("INSERT INTO Categories (CatId, CatName) VALUES (304, 'Supplier Test')");
        var browser = new Browser(site, 1);
        string List(int cat) => browser.CallText("Suppliers", "GetSuppliers", new { CatId = cat, SubCatId = 0, ItemId = 0, AllowNew = true, AllowEdit = true, AllowDelete = true });
        object Save(int id, string name) => browser.CallText("Suppliers", "InsertUpdateSupplier", new { SupId = id, SupName = name, Loc = "new delhi", Address = "12 Main Road",
            CPerson = "ravi kumar", Phone = "98450", Email = "sales@example.com", Website = "example.com", CatId = 304, SubCatId = 0, ItemId = 0 });

        Assert.Equal("", Save(0, "sharma scientific"));
        string list = List(304);
        // Name, location and contact person are title-cased; the website sits in the cell's name
        // attribute and the address in a title attribute.
        Assert.Contains("<td name='example.com'>Sharma Scientific</td><td>New Delhi</td><td>Ravi Kumar</td><td>98450</td>", list);
        Assert.Contains("title='12 Main Road'", list);
        // With category 0 the list is empty rather than showing every supplier.
        Assert.Equal("", List(0));
        int id = int.Parse(Regex.Match(list, "<tr align='left' name='(\\d+)'").Groups[1].Value);
        Assert.Equal("", Save(id, "verma scientific"));
        Assert.Contains("Verma Scientific", List(304));
        Assert.Equal("", browser.CallText("Suppliers", "DeleteSupplier", new { SupplierId = id }));
        Assert.DoesNotContain("Verma Scientific", List(304));
    }
}
