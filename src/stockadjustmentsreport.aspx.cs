/*
 * Builds a stock adjustment report as an HTML string for the browser to fetch after the page
 * loads. On the first request, Page_Load registers the page for Ajax calls and sets the master
 * page's StoresBody element to call GetResults when it loads. GetResults reads the rows from
 * CAPStoresDAL and writes one table row per record with a running serial number. If there is no
 * data, it returns a one-cell "no items" table instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;
using Ajax;

public partial class Stores_stockadjustmentsreport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Registering the page type exposes its [AjaxMethod] members to client script, which
            // is how the onload handler below can reach GetResults.
            Utility.RegisterTypeForAjax(typeof(Stores_stockadjustmentsreport));
            // The cast expects the master page to hold a StoresBody control of this type; if
            // FindControl returns null, the next line throws a NullReferenceException.
            HtmlGenericControl div = (HtmlGenericControl)Master.FindControl("StoresBody");
            // The report is not part of the initial response; the browser requests it through
            // GetResults once the body has loaded.
            div.Attributes.Add("onload", "GetResults();");
            
        }
    }

    [AjaxMethod]
    public string GetResults()
    {
        StringBuilder str = new StringBuilder();

        string strReportTitle = "STOCK ADJUSTMENT DETAILS REPORT ";
        
        CAPStoresDAL objSt = new CAPStoresDAL();

        DataTable dt = objSt.getStockAdjustmentsDetails();

        // A null table and an empty table both go to the "no items" branch.
        if (dt != null && dt.Rows.Count > 0)
        {
            str.Append("<div id='tblReport' style='background-color:White'>");
            str.Append(General.ReportHead(strReportTitle));

            str.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");


            str.Append("<tr style='background-color:White' class='reportHeading1'>");
            // The counter starts at 1 and goes up once per data row, so the third record shows 3.
            int strSNo = 1;

            str.Append("<td style='width:5%'>S.No.</td>");
            str.Append("<td style='width:50%;text-align:left; 'nowrap='nowrap'>Category</td>");
            str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Sub Category</td>");
            str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Item Name</td>");
            str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Written Off Qty</td>");
            str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Date</td>");
            str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >User Id</td>");
            str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Designation </td>");

            
            str.Append("</tr>");

            foreach (DataRow dr in dt.Rows)
            {
                str.Append("<tr style='background-color:White' class='reportData1'>");

                str.Append("<td style='width:5%'>" + strSNo.ToString() + "</td>");
                // Each value is HTML-encoded so text from the data shows literally rather than
                // being read as markup; a DBNull value turns into an empty string.
                str.Append("<td style='width:50%;text-align:left; 'nowrap='nowrap'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</td>");
                str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</td>");
                str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</td>");
                str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >" + HttpUtility.HtmlEncode(dr["WrittenOffQty"].ToString()) + "</td>");
                // The Date column shows the Mod field's default string form, with no date
                // formatting applied here.
                str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >" + HttpUtility.HtmlEncode(dr["Mod"].ToString()) + "</td>");
                str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >" + HttpUtility.HtmlEncode(dr["UserId"].ToString()) + "</td>");
                str.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >" + HttpUtility.HtmlEncode(dr["Designation"].ToString()) + " </td>");
                 
                
                str.Append("</tr>");
                strSNo = strSNo + 1;
            }
            str.Append("</table>");
            str.Append("</div>");
        }
        else
        {
            // This fallback table leaves out the tblReport wrapper and the report heading that the
            // data branch writes.
            str.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");

            str.Append("<tr  style='background-color:White' class='reportHeading1'>");
            str.Append("<td style='height:25px;'>Sorry! No Items Found.</td>");
            str.Append("</tr>");
            str.Append("</table>");
        }
        return str.ToString();
    }
}
