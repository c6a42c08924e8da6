/*
 * Builds an equipment report for the session's department in two ways. GetResults is an Ajax
 * method that returns the report as an HTML table string. On first load the master page's body
 * onload runs the page's getResults() script, which shows that string. BindEquipment fills the
 * grdEquip grid from the same CAPStoresDAL query, filtered by status when the Get button is used.
 * Both paths take DepartmentId from session and swap in General.GetAdminDepartmentId() when
 * LevelId is "1".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using  NsCAPDAL;
public partial class Stores_EquipmentsReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every load, postbacks included, so the Ajax methods are registered again
        // after the grid buttons post back.
        Ajax.Utility.RegisterTypeForAjax(typeof(Stores_EquipmentsReport));
        if (!IsPostBack)
        {
            // The cast expects the master page to contain a StoresBody control; if it is missing,
            // body is null and the next line throws.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
            body.Attributes.Add("onload", "getResults();");
        }
    }
    /// <summary>
    /// ReadWrite session access is needed because GetResults reads HttpContext.Current.Session
    /// inside the Ajax call.
    /// </summary>
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string GetResults(int SupplierId, int ItemId, int PoId, string FromDate, string ToDate, string _Type)
    {
        StringBuilder _resultshtml = new StringBuilder();
        string lblReportHead = "EQUIPMENT REPORT ";
        // DeptId stays 0 when LevelId is absent, which sends the call to the session-expired
        // message below.
        int DeptId = 0;
        if (HttpContext.Current.Session["LevelId"] != null)
        {
            // DepartmentId must be present and numeric whenever LevelId is; otherwise Parse or
            // ToString throws.
            DeptId = Int32.Parse(HttpContext.Current.Session["DepartmentId"].ToString());
            if (HttpContext.Current.Session["LevelId"].ToString() == "1")//admin
            {
                // Level "1" users see the admin department instead of their own.
                DeptId = General.GetAdminDepartmentId();
            }
            
        }
        // Any department id of zero or less is reported as an expired session.
        if (DeptId > 0)
        {
            CAPStoresDAL _objstores = new CAPStoresDAL();
            DataTable _dt = _objstores.getEquipmentReportDetails(DeptId);
            if (_dt != null && _dt.Rows.Count > 0)
            {

                _resultshtml.Append(General.ReportHead(lblReportHead));

                _resultshtml.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");

                _resultshtml.Append("<tr style='background-color:White' class='reportHeading1'>");

                // Serial numbers start at 1 and rise by one per data row.
                int SNo = 1;
                _resultshtml.Append("<td style='width:4%'>S.No.</td>");
                _resultshtml.Append("<td style='width:24%;text-align:left; 'nowrap='nowrap'>Lab</td>");
                _resultshtml.Append("<td style='width:20%;text-align:center;' nowrap='nowrap' >Equipment</td>");
                _resultshtml.Append("<td style='width:12%;text-align:center;' nowrap='nowrap' >Installation Date</td>");
                _resultshtml.Append("<td style='width:16%;text-align:left;' nowrap='nowrap' >Service Contact</td>");
                _resultshtml.Append("<td style='width:12%;text-align:center;' nowrap='nowrap' >Last Service Date</td>");
                _resultshtml.Append("<td style='width:12%;text-align:center;' nowrap='nowrap' >Next Service Date</td>");
                _resultshtml.Append("</tr>");

                foreach (DataRow dr in _dt.Rows)
                {
                    _resultshtml.Append("<tr class='gvItemStyleNew'>");
                    // Lab, equipment and contact text are HTML-encoded, while the serial number
                    // and the three date columns are written as returned.
                    _resultshtml.Append("<td style='width:4%'>" + SNo + "</td>");                    
                    _resultshtml.Append("<td style='width:24%;text-align:left;' >" + HttpUtility.HtmlEncode(dr["LabName"].ToString()) + "</td>");
                    _resultshtml.Append("<td style='width:20%;text-align:center;' >" + HttpUtility.HtmlEncode(dr["EquipmentType"].ToString()) + "</td>");
                    _resultshtml.Append("<td style='width:12%;text-align:center;' >" + dr["InstallDate"].ToString() + "</td>");
                    _resultshtml.Append("<td style='width:16%;text-align:left;' >" + HttpUtility.HtmlEncode(dr["ContactName"].ToString()) + "</td>");
                    _resultshtml.Append("<td style='width:12%;text-align:center;' >" + dr["LastService"].ToString() + "</td>");
                    _resultshtml.Append("<td style='width:12%;text-align:center;' >" + dr["NextService"].ToString() + "</td>");
                    _resultshtml.Append("</tr>");
                    SNo++;
                }
                _resultshtml.Append("</table>");

            }
            else
            {
                // A null or empty result gives a one-cell "No Items Found" table instead of the
                // report.
                _resultshtml.Append("<table width='100%' cellspacing='1' cellpadding='2'>");
                _resultshtml.Append("<tr>");
                _resultshtml.Append("<td style='height:25px;'>" + "Sorry! No Items Found." + "</td>");
                _resultshtml.Append("</tr>");
                _resultshtml.Append("</table>");
            }
        }
        else
        {
            _resultshtml.Append("<span class='spanLink'>Sorry, your session has expired</span>");
        }
        return _resultshtml.ToString();
    }

    protected void btnShowAll_Click(object sender, EventArgs e)
    {
        BindEquipment(null);
    }
    protected void btnGet_Click(object sender, EventArgs e)
    {
        // The filter uses the selected item's display text, not its value.
        BindEquipment(ddlStatus.SelectedItem.Text);
    }
    /// <summary>Binds grdEquip to the department's equipment, only that of the given status unless it is null.</summary>
    void BindEquipment(string status)
    {
        // Unlike GetResults, there is no null check here, so a missing DepartmentId or LevelId
        // throws.
        int DeptId = Int32.Parse(Session["DepartmentId"].ToString());
        if (Session["LevelId"].ToString() == "1")
        {
            DeptId = General.GetAdminDepartmentId();
        }
        DataView dv = new CAPStoresDAL().getEquipmentReportDetails(DeptId).DefaultView;
        // A null status, as sent by Show All, leaves the view unfiltered.
        if (status != null)
        {
            // For a status of Active the expression becomes Status = 'Active'.
            dv.RowFilter = "Status = '" + status + "'";
        }
        grdEquip.DataSource = dv;
        grdEquip.DataBind();
    }
}
