/*
 * Backs a goods-receipt page through AJAX methods that return strings or HTML fragments for client
 * script to insert. Page_Load registers the class for AJAX on the first request. The client then
 * gets a GRN number, a dropdown of the pending purchase orders for the session's department, and a
 * table of the items still to be received on the chosen order. SaveReceipts takes the item ids and
 * quantities collected from that table, packs them into a DataTable and passes them with the
 * header fields to CAPStoresDAL. It returns the data layer's result string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Ajax;
using NsCAPDAL;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using System.Text;

public partial class Stores_Receipts : System.Web.UI.Page
{
    #region Member Variables

    /// <summary>
    /// Each method that uses this field assigns it a new instance first, so nothing carries over
    /// from one call to the next.
    /// </summary>
    CAPStoresDAL dalReceipts;

    #endregion

    #region Page Events

    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs only on the initial GET and is skipped on postbacks.
        if (!IsPostBack)
        {
            Utility.RegisterTypeForAjax(typeof(Stores_Receipts));
        }
    }

    #endregion

    #region AJAX Functions

   [AjaxMethod()]
    public string getNewGrnNo()
    {
        CAPStoresDAL dalStore = new CAPStoresDAL();
        // Returns GrnNo from the first row exactly as the data layer gives it. A null or empty
        // result yields an empty string.
        DataTable dt=dalStore.GetMaxGRNNo();
        if (dt!=null && dt.Rows.Count>0)
        {
            return dt.Rows[0]["GrnNo"].ToString();
        }
        return "";
    }
   /// <summary>
   /// Session access is declared because the department filter is read from Session.
   /// </summary>
   [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
   public string FillPendingPOs()
   {
       StringBuilder sb = new StringBuilder();
       dalReceipts = new CAPStoresDAL();
       // With no DepartmentId in session, 0 is passed through unchanged as the department.
       int department=0;
       if (Session["DepartmentId"]!=null)
            department=Convert.ToInt32(Session["DepartmentId"]);
       DataTable dt = dalReceipts.GetPurchaseOrderList(department);

           // The select's change handler calls GetPODetails on the client. Value 0 is the
           // placeholder, and a null result leaves it as the only option.
           sb.Append("<select id='ddlpo' onchange='GetPODetails()'>");
           sb.Append("<option value='0'>-Select PO-</option>");
           if (dt != null)
           {
               foreach (DataRow dr in dt.Rows)
                   sb.Append("<option value='" + dr["PurchaseOrderID"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["PurchaseOrderNo"].ToString()) + "</option>");
           }
           sb.Append("</select>");
           return sb.ToString();

   }
    [AjaxMethod()]
    public string GetPODetails(int POId,bool AllowNew)
    {
        dalReceipts = new CAPStoresDAL();
        DataTable dtItems = dalReceipts.GetPurchaseOrderDetails(POId);
        StringBuilder sb = new StringBuilder();
        if (dtItems.Rows.Count > 0)
        {
            bool hasItems = false;
            int i = 1;
            sb.Append("<table id='tblPOItems' width='100%' cellspacing='0' cellpadding='2' class='popupTable'>");
            sb.Append("<tr class='gvHeaderStyle'>");
            // When AllowNew is false, the header checkbox, the row checkboxes and the Save button
            // are all rendered disabled, so the table is view-only.
            sb.Append("<td style='width:5%'><input type='checkbox' id='chkHead' onclick=onHeadCheckBoxClick(this) "+(AllowNew==false?"disabled='disabled'":"")+">All</td>");
            sb.Append("<td style='width:40%' align='left'>Item Name</td>");
            sb.Append("<td style='width:10%' align='left'>Units</td>");
            sb.Append("<td colspan='3' align='center'>Quantity</td>");
            sb.Append("</tr>");
            sb.Append("<tr class='gvHeaderStyle'>");
            sb.Append("<td colspan='3'></td>");
            sb.Append("<td align='center'>PO</td><td align='center'>Received</td><td align='center'>Receiving</td>");
            sb.Append("</tr>");
            foreach (DataRow dr in dtItems.Rows)
            {
                // Remaining quantity is ordered minus already received, with a null RecQty counted
                // as 0. For example, Quantity 10 and RecQty 4 give 6, while Quantity 10 and a null
                // RecQty give 10. Non-integer text makes int.Parse throw.
                int rcvleft=int.Parse(dr["Quantity"].ToString())-(dr["RecQty"]==DBNull.Value?0:int.Parse(dr["RecQty"].ToString()));
                if (rcvleft>0)
                {
                    hasItems = true;
                    // Client script reads the row's ItemID from the tr name, the unit rate from
                    // the checkbox name, and the proposed quantity from the txt_<itemid> box,
                    // which is prefilled with the remaining amount.
                    sb.Append("<tr name='" + dr["ItemID"].ToString() + "'>");
                    sb.Append("<td align='left'><input type='checkbox' name='" + dr["UnitRate"].ToString() + "' onclick='onItemRowCheckboxClick(this)' "+(AllowNew==false?"disabled='disabled'":"")+"></td>");
                    sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</td>");
                    sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["UnitName"].ToString()) + "</td>");
                    sb.Append("<td align='center' name='quantity'>" + dr["Quantity"].ToString() + "</td>");
                    sb.Append("<td align='center' name='quantity'>" + dr["RecQty"].ToString() + "</td>");
                    sb.Append("<td align='center' name='quantity'><input type='text' id='txt_" + dr["itemid"].ToString() + "' style='text-align:center;width:75px;border-color:white;color:Black' disabled='disabled' value='"+rcvleft.ToString()+"' /></td>");
                    sb.Append("</tr>");
                    i++;
                }
            }
            sb.Append("<tr><td colspan='6' align='center'><input type='button' class='buttonStyle' value='Save' id='btnSave' onclick='ReceiptsSaveClick()' "+(AllowNew==false?"disabled='disabled'":"")+"></td></tr>");
            sb.Append("</table>");
            // If every line is already fully received, the whole built table, Save button
            // included, is replaced by the message.
            if (hasItems == false)
            {
                sb = new StringBuilder();
                sb.Append("<span class='style24'>No items to receive</span>");
            }
        }
        else
            sb.Append("<span class='style24'>No items to receive</span>");
        return sb.ToString();
    }

    [AjaxMethod()]
    public string SaveReceipts(
            int ReceiptId,
            int POId,
            string BillNo,
            int GrnNo,
            string GrnDate,
            string DCNo,
            int[] arritemid,
            string[] arrqty,
            string DeptType,
            int total,
            int misCharges)
    {
        // Whatever the caller sends, DeptType becomes "C", so Char.Parse below always gets a
        // single character.
        DeptType = "C";
        DataTable DtItems = new DataTable();
        DtItems.Columns.Add("ReceiptID", System.Type.GetType("System.Int32"));
        DtItems.Columns.Add("ItemID", System.Type.GetType("System.Int32"));
        DtItems.Columns.Add("RecQty", System.Type.GetType("System.Int32"));

        DataRow dr;
        // Ids and quantities are paired by index, so arrqty must be at least as long as arritemid
        // or the loop throws. ReceiptID stays null in every row.
        for (int i = 0; i < arritemid.Length; i++)
        {
            dr = DtItems.NewRow();
            dr["ItemID"] = arritemid[i];
            // The string is converted to the Int32 column type on assignment, and text that is not
            // an integer throws here.
            dr["RecQty"] = arrqty[i];
            DtItems.Rows.Add(dr);
        }
        dalReceipts = new CAPStoresDAL();
        GrnDate = General.DateConversion(GrnDate);
        string result = dalReceipts.InsertUpdateDeptReceipts(ReceiptId, POId, BillNo, GrnNo, GrnDate, DCNo, DtItems, Char.Parse(DeptType), total, misCharges);
        return result;
    }
    
    #endregion
}
