/*
 * Serves a stores receipt page whose browser script calls the Ajax-marked methods directly.
 * getIndents returns a drop-down of indents. Picking one runs the client GetIndentDetails, which
 * fetches an HTML table of that indent's items from the server method of the same name.
 * SaveReceipts takes item ids and received quantities as pipe-joined strings, turns them into a
 * table and passes them with the receipt header to the data layer. Each method builds its own
 * data-layer object and returns either markup or the data layer's result string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using NsCAPDAL;

public partial class DeptReceipts : System.Web.UI.Page
{
    /// <summary>
    /// Each method that uses this field assigns it a new data-layer object, so no state carries
    /// between calls.
    /// </summary>
    CAPStoresDAL dalReceipts;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Ajax registration and the body onload hook happen only on the first request. The master
        // page must hold a StoresBody control that casts to HtmlGenericControl.
        if (!IsPostBack)
        {
            Ajax.Utility.RegisterTypeForAjax(typeof(DeptReceipts));
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
            body.Attributes.Add("onload", "_onbodyLoad();");
        }
    }
    [Ajax.AjaxMethod]
    public string getIndents()
    {
        CAPStoresDAL dalIndent = new CAPStoresDAL();
        DataTable dt = dalIndent.getIndentsAll();
        StringBuilder indent = new StringBuilder();
        indent.Append("<select id='ddlIndents'  onchange='GetIndentDetails();' style='width:80%' >");
        indent.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dt.Rows)
        {
            // Each option's value is the indent id, and its text shows the id followed by the
            // indent date in brackets.
            indent.Append("<option  value='" + dr["IndentId"].ToString() + "'>" + dr["IndentId"].ToString() + " [" + dr["IndentDate"].ToString() + "]</option>");
        }
        indent.Append("</select>");

        return indent.ToString();
    }
    [Ajax.AjaxMethod]
    public string GetIndentDetails(int IndentId)
    {
        dalReceipts = new CAPStoresDAL();
        DataTable dtIndentItems = dalReceipts.GetIndentDetails(IndentId);
        StringBuilder sb = new StringBuilder();
        // With no rows, a message span takes the place of the table, so the client receives markup
        // in both cases.
        if (dtIndentItems.Rows.Count > 0)
        {
            int counter = 1;
            sb.Append("<table id='tblPOItems' width='100%' cellspacing='2' cellpadding='2' class='gvStyleNew'>");
            sb.Append("<tr class='gvHeaderStyle'>");
            sb.Append("<td style='width:5%' nowrap='nowrap'>S. No.</td>");
            sb.Append("<td style='width:35%' align='left'>Item/Consumable Name</td>");
            sb.Append("<td style='width:15%' align='left'>Units</td>");
            sb.Append("<td align='right' style='width:15%'>Qty. Requested</td>");
            sb.Append("<td align='right' style='width:15%'>Qty Issued</td>");
            sb.Append("<td align='left' style='width:15%'>Remarks</td>");
            sb.Append("</tr>");
            foreach (DataRow dr in dtIndentItems.Rows)
            {
                // The row's name attribute carries the item id for client script. counter gives
                // the 1-based serial number shown in the first cell.
                sb.Append("<tr name='" + dr["ItemId"].ToString() + "'>");
                sb.Append("<td>" + counter.ToString() + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["UnitName"].ToString()) + "</td>");
                sb.Append("<td align='right'>" + dr["Quantity"].ToString() + "</td>");
                sb.Append("<td align='right'>" + dr["QuantityIssued"].ToString() + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                sb.Append("</tr>");
                counter++;
            }
            sb.Append("</table>");
        }
        else
        {
            sb.Append("<span class='subMainHead'>No items to receive</span>");
        }
        return sb.ToString();
    }
    [Ajax.AjaxMethod]
    public string SaveReceipts(int ReceiptId, int POId, string BillNo, int GrnNo, string GrnDate, string DCNo, string ItemIds, string RecQtys, string DeptType,int total,int misCharges)
    {
        DataTable indentDS = new DataTable();
        indentDS.Columns.Add("ReceiptID", System.Type.GetType("System.Int32"));
        indentDS.Columns.Add("ItemID", System.Type.GetType("System.Int32"));
        indentDS.Columns.Add("RecQty", System.Type.GetType("System.Int32"));

        string[] arrItem = ItemIds.Split('|');
        string[] arrRecQtys = RecQtys.Split('|');
        DataRow dr;
        // Both lists are expected to end with '|', so Split leaves an empty last element that the
        // loop skips. For example, "5|7|" splits into three parts and yields two rows. Rows get
        // only ItemID and RecQty. The strings are converted to Int32 on assignment, so non-numeric
        // text throws.
        for (int row = 0; row < arrItem.Length - 1; row++)
        {
            dr = indentDS.NewRow();
            dr["ItemID"] = arrItem[row];
            dr["RecQty"] = arrRecQtys[row];
            indentDS.Rows.Add(dr);
        }

        dalReceipts = new CAPStoresDAL();
        GrnDate = General.DateConversion(GrnDate);
        // char.Parse needs DeptType to be exactly one character. GrnDate has already been passed
        // through General.DateConversion.
        string strVal = dalReceipts.InsertUpdateDeptReceipts(ReceiptId, POId, BillNo, GrnNo, GrnDate, DCNo, indentDS, char.Parse(DeptType),total,misCharges);

        return strVal;
    }
}
