/*
 * Produces a pending-indents report as HTML for an Ajax caller. Page_Load only registers the Ajax
 * methods. getPendingIndents fetches pending indents through CAPStoresDAL.getPendingIndents with
 * no department or other filter. It wraps them in a report heading and a nine-column table, with
 * utility buttons after it. A null result and an empty result give different messages, so the
 * caller can tell a failed query from one that found nothing.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Stores_pendingindent : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e) {
        Ajax.Utility.RegisterTypeForAjax(typeof(Stores_pendingindent));
             
    }
    [Ajax.AjaxMethod()]
    public string getPendingIndents()
    {
        System.Text.StringBuilder sbPendingSummary = new System.Text.StringBuilder();
        NsCAPDAL.CAPStoresDAL objStores = new NsCAPDAL.CAPStoresDAL();
         DataTable dt = objStores.getPendingIndents();
         // A null DataTable is treated as a failed query, separate from a query that returned no
         // rows.
         if (dt != null)
         {
             if (dt.Rows.Count > 0)
             {
                 sbPendingSummary.Append("<div id='tblReport' style='background-color:White'>");
                 sbPendingSummary.Append("<table width='100%' cellspacing='0' cellpadding='2'  class='reportTable'>");
                 // The outer table has two rows: General.ReportHead's heading, then a cell that
                 // holds the nested data table.
                 sbPendingSummary.Append("<tr><td align='center'>" + General.ReportHead("PENDING INDENTS REPORT ") + "</td></tr>");
                 sbPendingSummary.Append("<tr><td valign='top'>");
                 sbPendingSummary.Append("<table width='100%' cellpadding='2' cellspacing='0'>");
                 // Nine header cells are written here, matching the nine cells each data row
                 // writes below.
                 sbPendingSummary.Append("<tr class='reportHeading2WithBackground'>");
                 sbPendingSummary.Append("<td>");
                 sbPendingSummary.Append("Indent Id");
                 sbPendingSummary.Append("</td>");

                 sbPendingSummary.Append("<td>");
                 sbPendingSummary.Append("Indent Date");
                 sbPendingSummary.Append("</td>");

                 sbPendingSummary.Append("<td>");
                 sbPendingSummary.Append("Department Name");
                 sbPendingSummary.Append("</td>");

                 sbPendingSummary.Append("<td>");
                 sbPendingSummary.Append("Item");
                 sbPendingSummary.Append("</td>");

                 sbPendingSummary.Append("<td>");
                 sbPendingSummary.Append("Unit");
                 sbPendingSummary.Append("</td>");

                 sbPendingSummary.Append("<td>");
                 sbPendingSummary.Append("Quantity");
                 sbPendingSummary.Append("</td>");

                 sbPendingSummary.Append("<td>");
                 sbPendingSummary.Append("Quantity Issued");
                 sbPendingSummary.Append("</td>");

                 sbPendingSummary.Append("<td>");
                 sbPendingSummary.Append("Pending Qty");
                 sbPendingSummary.Append("</td>");

                 sbPendingSummary.Append("<td>");
                 sbPendingSummary.Append("Qty in Stock");
                 sbPendingSummary.Append("</td>");
               

                 sbPendingSummary.Append("</tr>");

                 foreach (DataRow dr in dt.Rows)
                 {
                     sbPendingSummary.Append("<tr>");

                     sbPendingSummary.Append("<td class='cellBorder'>");
                     // Ids, dates and quantities are written as returned; only the department,
                     // item and unit text columns are HTML-encoded.
                     sbPendingSummary.Append(dr["IndentId"].ToString());
                     sbPendingSummary.Append("</td>");

                     sbPendingSummary.Append("<td class='cellBorder'>");
                     sbPendingSummary.Append(dr["IndentDate"].ToString());
                     sbPendingSummary.Append("</td>");


                     sbPendingSummary.Append("<td class='cellBorder'>");
                     sbPendingSummary.Append(HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()));
                     sbPendingSummary.Append("</td>");

                     sbPendingSummary.Append("<td class='cellBorder'>");
                     sbPendingSummary.Append(HttpUtility.HtmlEncode(dr["ItemName"].ToString()));
                     sbPendingSummary.Append("</td>");

                     sbPendingSummary.Append("<td class='cellBorder'>");
                     sbPendingSummary.Append(HttpUtility.HtmlEncode(dr["UnitName"].ToString()));
                     sbPendingSummary.Append("</td>");

                     sbPendingSummary.Append("<td class='cellBorder'>");
                     sbPendingSummary.Append(dr["Quantity"].ToString());
                     sbPendingSummary.Append("</td>");

                     sbPendingSummary.Append("<td class='cellBorder'>");
                     sbPendingSummary.Append(dr["QuantityIssued"].ToString());
                     sbPendingSummary.Append("</td>");

                     sbPendingSummary.Append("<td class='cellBorder'>");
                     // The pending quantity comes straight from the data and is not computed from
                     // Quantity and QuantityIssued here.
                     sbPendingSummary.Append(dr["PendingQty"].ToString());
                     sbPendingSummary.Append("</td>");

                     sbPendingSummary.Append("<td class='cellBorder'>");
                     // The "Qty in Stock" column is filled from the QtyCent field.
                     sbPendingSummary.Append(dr["QtyCent"].ToString());
                     sbPendingSummary.Append("</td>");

                     sbPendingSummary.Append("</tr>");
                 }
                 sbPendingSummary.Append("</table>");
                 sbPendingSummary.Append("</td></tr>");
                
                 sbPendingSummary.Append("</table>");
                 sbPendingSummary.Append("</div>");
                 // The script passed to General.AppendUtilityButtons empties #divResults and calls
                 // ResizeIFrame().
                 sbPendingSummary.Append("</br>"+General.AppendUtilityButtons(true, "$('#divResults').html('');ResizeIFrame();"));
             }
             else
             {
                 sbPendingSummary.Append("<span class='style24'>No data found</span>");
             }
         }
         else 
         {
             // This message is returned only when the DAL returns null.
             sbPendingSummary.Append("<span class='style24'>Error while getting data</span>");
         }
            
        // Every branch returns an HTML fragment, never null or an empty string.
        return sbPendingSummary.ToString(); ;
        
    }
}
