/*
 * Exercises lab equipment, lab experiments and the equipment report. Equipment is saved through
 * page methods, with id 0 to add and its own id to edit; its id is read back from the list HTML,
 * and its details come back as JSON. Experiments are reached through CallPage with the page path,
 * and their replies are read with GetString. The last test checks the report both through its page
 * method and through post backs of its status filter.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Stores.Tests;

[Collection("site")]
public class LabsTests(Site site)
{
    /// <summary>
    /// Builds the arguments of SaveEquipment: id 0 adds a new piece and any other id edits that
    /// piece. The service dates and contact are fixed so the tests can look for them.
    /// </summary>
    static object Equipment(int id, string type, int lab, string installed = "05/01/2026") => new
    {
        equipId = id, equipType = type, installDate = installed, contactName = "Service Co", phoneNo = "2345", mobileNo = "98450",
        lastService = "10/02/2026", nextService = "10/08/2026", remarks = "calibrated", labId = lab
    };

    static int EquipmentId(string list, string type)
    {
        // The list cell for each equipment type carries its id in its title. If there is no match,
        // int.Parse fails on an empty string, so a missing type fails the test here.
        return int.Parse(Regex.Match(list, "title='(\\d+)'>" + type + "</td>").Groups[1].Value);
    }

    [Fact]
    public void LabEquipmentIsAddedShownEditedAndDeleted()
    {
        site.Sql("INSERT INTO Departments VALUES (401, 'Lab Equipment Dept', 'LED', 401); INSERT INTO Labs VALUES (401, 'Optics Lab 401', 401)");
        var browser = new Browser(site, 401);
        Assert.Contains("Optics Lab 401", browser.Get("Stores/LabEquipment.aspx"));
        string List() => browser.CallText("LabEquipment", "LoadEquipTypes", new { labId = 401, AllowEdit = true, AllowDelete = true, AllowNew = true });

        Assert.Equal("", browser.CallText("LabEquipment", "SaveEquipment", Equipment(0, "Spectrometer", 401)));
        int id = EquipmentId(List(), "Spectrometer");
        Assert.Contains("<td align='center'>05/01/2026</td>", List());
        JsonElement details = browser.Call("LabEquipment", "ShowEquipmentDetails", new { equipmentId = id })[0];
        Assert.Equal("10/08/2026", details.GetProperty("NextService").GetString());
        Assert.Equal("Service Co", details.GetProperty("ContactName").GetString());

        // An edit with an empty install date keeps the same id for the renamed equipment.
        Assert.Equal("", browser.CallText("LabEquipment", "SaveEquipment", Equipment(id, "Interferometer", 401, "")));
        Assert.Equal(id, EquipmentId(List(), "Interferometer"));
        Assert.Equal("", browser.CallText("LabEquipment", "DeleteEquipType", new { EquipId = id }));
        Assert.DoesNotContain("Interferometer", List());
    }

    [Fact]
    public void LabExperimentIsSavedWithItsEquipmentEditedAndDeleted()
    {
        site.Sql("INSERT INTO Labs VALUES (402, 'Physics Lab 402', 402);"
            + " INSERT INTO Equipments (EquipmentId, EquipmentType, LabId) VALUES (4021, 'Prism', 402), (4022, 'Laser', 402), (4023, 'Lens', 402)");
        var browser = new Browser(site, 402);
        const string page = "/Stores/LabExperiments.aspx";
        string List() => browser.CallPage(page, "GetExperiments", new { LabId = 402, AllowEdit = true, AllowDelete = true, Allownew = true }).GetString();

        Assert.Contains("Lens", browser.CallPage(page, "getEquipments", new { labid = 402 }).GetString());
        // EquipIds is a comma list ending in a comma.
        Assert.Equal("", browser.CallPage(page, "SaveExperiment", new { expId = 0, labId = 402, Experiment = "refraction", Description = "Measure the index", EquipIds = "4021,4022," }).GetString());
        string list = List();
        // The experiment name comes back with its first letter capitalised, and here the equipment
        // names read Laser,Prism rather than in id order.
        Assert.Contains("<td align='left'>Refraction</td><td align='left'>Measure the index</td><td align='left'>Laser,Prism</td>", list);
        // The experiment's id is taken from the first row name in the list, since the lab has no
        // other experiment.
        int id = int.Parse(Regex.Match(list, "<tr name='(\\d+)'>").Groups[1].Value);

        Assert.Equal("", browser.CallPage(page, "SaveExperiment", new { expId = id, labId = 402, Experiment = "focus", Description = "Focal length", EquipIds = "4023," }).GetString());
        // The row number cell reads 1, and the edit replaced both earlier pieces with Lens alone.
        Assert.Contains("<tr name='" + id + "'><td>1</td><td align='left'>Focus</td><td align='left'>Focal length</td><td align='left'>Lens</td>", List());
        Assert.Contains("Lens", browser.CallText("Stores_LabExperimentsReport", "getResults", new { LabId = 402 }));
        Assert.Equal("", browser.CallPage(page, "DeleteExperiment", new { ExpId = id }).GetString());
        Assert.DoesNotContain("Focus", List());
    }

    [Fact]
    public void EquipmentReportListsTheDepartmentsEquipmentAndFiltersByStatus()
    {
        // Lab 404 is given department 404, so its Oven must stay out of department 403's report.
        site.Sql("INSERT INTO Departments VALUES (403, 'Equipment Report Dept', 'ERD', 403); INSERT INTO Labs VALUES (403, 'Chemistry Lab 403', 403), (404, 'Other Lab 404', 404)");
        var browser = new Browser(site, 403);
        Assert.Equal("", browser.CallText("LabEquipment", "SaveEquipment", Equipment(0, "Centrifuge", 403)));
        Assert.Equal("", browser.CallText("LabEquipment", "SaveEquipment", Equipment(0, "Oven", 404)));

        string report = browser.CallText("Stores_EquipmentsReport", "GetResults", new { SupplierId = 0, ItemId = 0, PoId = 0, FromDate = "", ToDate = "", _Type = "" });
        Assert.Contains("Centrifuge</td><td style='width:12%;text-align:center;' >05/01/2026</td><td style='width:16%;text-align:left;' >Service Co</td>", report);
        Assert.DoesNotContain("Oven", report);

        const string url = "Stores/EquipmentsReport.aspx";
        string page = browser.Get(url);
        // ddlStatus 1 keeps the new Centrifuge, 4 hides it, and btnShowAll brings it back; each
        // post reuses the same first GET.
        Assert.Contains("Centrifuge", browser.PostBack(url, page, new() { ["ddlStatus"] = "1" }, "btnGet"));
        Assert.DoesNotContain("Centrifuge", browser.PostBack(url, page, new() { ["ddlStatus"] = "4" }, "btnGet"));
        Assert.Contains("Centrifuge", browser.PostBack(url, page, new(), "btnShowAll"));
    }
}
