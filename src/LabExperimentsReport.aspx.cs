/*
 * Produces a report of a lab's experiments. On first load, Page_Load fills ddlLabs with the labs
 * for the session's DepartmentId, puts a "Select" entry valued -1 at the top and wires onchange to
 * getResult(). The body onload calls GetPermissions() on every request. getResults is the Ajax
 * entry point: it returns either a headed table of experiments for the chosen lab or a short "no
 * items" table.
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
using Ajax;
using NsCAPDAL;
public partial class Stores_LabExperimentsReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Stores_LabExperimentsReport));
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
        body.Attributes.Add("onload", "GetPermissions();");
        if (!IsPostBack)
        {
            // When the session has no DepartmentId, 0 is passed to GetLabsByDepartment; a session
            // value that is not integer text makes Int32.Parse throw.
            int AcademicYearId =  0;
            if (Session["DepartmentId"] != null)
            {
                AcademicYearId = Int32.Parse( Session["DepartmentId"].ToString());
            }
            CAPStoresDAL objCAPStoresDAL = new CAPStoresDAL();
            ddlLabs.DataTextField = "LabName";
            ddlLabs.DataValueField = "LabId";
            ddlLabs.DataSource = objCAPStoresDAL.GetLabsByDepartment(AcademicYearId);
            ddlLabs.DataBind();
            // The placeholder is inserted after DataBind, because binding replaces the list's
            // items.
            ddlLabs.Items.Insert(0, new ListItem("Select", "-1"));
            ddlLabs.Attributes.Add("onchange", "getResult()");
        }
    }
    /// <summary>
    /// Each row is numbered by a counter i that starts at 1, and every cell is HTML-encoded. The
    /// column names read here must exist in the table from GetExperimentsByLab, or the DataRow
    /// indexer throws ArgumentException.
    /// </summary>
    [AjaxMethod()]
    public string getResults(int LabId)
    {
        StringBuilder strConsumables = new StringBuilder();
        string  ReportHead = "Lab Experiments Report";
        CAPStoresDAL objCAPStoresDAL = new CAPStoresDAL();
        DataTable dt = objCAPStoresDAL.GetExperimentsByLab(LabId);
        if (dt != null && dt.Rows.Count > 0)
        {
            strConsumables.Append("<div id='tblReport' style='background-color:White'>");
            // General.ReportHead supplies the title block placed inside the tblReport div, above
            // the data table.
            strConsumables.Append(General.ReportHead(ReportHead));
            strConsumables.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
            strConsumables.Append("<tr style='background-color:White' class='reportHeading1'>");
            int i = 1;            
            strConsumables.Append("<td style='width:5%'>S.No.</td>");
            strConsumables.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Experiment</td>");
            strConsumables.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Description</td>");
            strConsumables.Append("<td style='width:20%;text-align:center;' nowrap='nowrap' >Equipments</td>");
            strConsumables.Append("</tr>");
            foreach (DataRow dr in dt.Rows)
            {                
                strConsumables.Append("<tr style='background-color:White' class='reportData1'>");                
                strConsumables.Append("<td>" + i.ToString() + "</td>");                
                strConsumables.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(dr["Experiment"].ToString()) + "</td>");
                strConsumables.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(dr["Description"].ToString()) + "</td>");
                strConsumables.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(dr["Exquipments"].ToString()) + "</td>");
                strConsumables.Append("</tr>");
                i++;
            }
            strConsumables.Append("</table>");
            strConsumables.Append("</div>");
        }
        else
        {
            strConsumables.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
            strConsumables.Append("<tr  style='background-color:White' class='reportHeading1'>");
            strConsumables.Append("<td style='height:25px;'>Sorry! No Items Found.</td>");
            strConsumables.Append("</tr>");
            strConsumables.Append("</table>");
        }
        return strConsumables.ToString();
    }
}
