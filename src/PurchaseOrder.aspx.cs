/*
 * Runs a purchase order page through Ajax methods. Suppliers fill a drop-down, choosing one loads
 * that supplier's items, and each order with its item lines is saved, listed, read back and
 * deleted. Saving, listing and deleting need session access because the department id comes from
 * session, and a session without LevelId is treated as expired. FillPOs renders the department's
 * orders with computed values and edit and delete buttons that call back by order id. GetPoDetails
 * returns the raw item table for editing. Each method creates its own data-layer object.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using NsCAPDAL;

public partial class PurchaseOrder : System.Web.UI.Page
{
    CAPStoresDAL dalPOrder;

   
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Ajax.Utility.RegisterTypeForAjax(typeof(PurchaseOrder));
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
            // On the first request, GetQueryString is set as the client function run when the page
            // body loads.
            body.Attributes.Add("onload", "GetQueryString()");
        }
    }
    [Ajax.AjaxMethod]
    public string GetPurchaseOrderItems(int SupplierId)
    {
        dalPOrder = new CAPStoresDAL();
        DataTable dt = dalPOrder.GetItemsBySupplier(SupplierId);
        StringBuilder str = new StringBuilder();
        if (dt != null)
        {
            str.Append("<select id='ddlItems' onchange='onItemChange(this)'>");
            str.Append("<option value='0'>--Select--</option>");
            foreach (DataRow dr in dt.Rows)
            {
                // Each option carries extra data for client script: the unit name in title, the
                // unit price in the name attribute and the item id as its value.
                str.Append("<option title='" + HttpUtility.HtmlEncode(dr["UnitName"].ToString()) + "'" + " value='" + dr["ItemId"].ToString() + "' name='" + dr["unitprice"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</option>");
            }
            str.Append("</Select>");
        }
        return str.ToString();

    }

    [Ajax.AjaxMethod]
    public string getSuppliers()
    {
        CAPStoresDAL dalSupplier = new CAPStoresDAL();
        DataTable dt = dalSupplier.GetSuppliers();
        StringBuilder suppliers = new StringBuilder();
        if (dt != null)
        {
            suppliers.Append("<select id='ddlSupplier' onchange='LoadItems()' style='width:40%'>");
            suppliers.Append("<option value='0'>--Select--</option>");
            foreach (DataRow dr in dt.Rows)
            {
                suppliers.Append("<option value='" + dr["SupplierID"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["SupplierName"].ToString()) + "</option>");
            }
            suppliers.Append("</Select>");
        }

        return suppliers.ToString();
    }
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string SavePurchaseOrder(int POId, string PONo, int SupplierId, string PODate, string[] StrItemIds, string[] StrItemQtys, string[] StrUnitRates, string totalAmount, string discountAmount, string vatPercent)
    {
        string strval = "";
        int DeptID = 0;
        // DepartmentId is read only when LevelId is in session. Otherwise DeptID stays 0 and the
        // method returns the expired-session message.
        if (System.Web.HttpContext.Current.Session["LevelId"] != null)
        {
            DeptID = int.Parse(System.Web.HttpContext.Current.Session["DepartmentId"].ToString());


        }
        if (DeptID > 0)
        {
            DataTable itemDS = new DataTable();
            itemDS.Columns.Add("PurchaseOrderID", System.Type.GetType("System.Int32"));
            itemDS.Columns.Add("Item", System.Type.GetType("System.Int32"));
            itemDS.Columns.Add("Quantity", System.Type.GetType("System.Double"));
            itemDS.Columns.Add("UnitRate", System.Type.GetType("System.Double"));


            DataRow dr;
            // The three arrays are parallel and indexed by StrItemIds. Each string is converted to
            // Int32 or Double when assigned, so unparsable text throws.
            for (int row = 0; row < StrItemIds.Length; row++)
            {
                dr = itemDS.NewRow();
                dr["Item"] = StrItemIds[row];
                dr["Quantity"] = StrItemQtys[row];
                dr["UnitRate"] = StrUnitRates[row];
                itemDS.Rows.Add(dr);
            }


            dalPOrder = new CAPStoresDAL();
            PODate = General.DateConversion(PODate);
            // double.Parse reads the amount strings and throws on empty or non-numeric input.
            // PODate has already been passed through General.DateConversion.
            strval = dalPOrder.InsertUpdatePurchaseOrder(POId, DeptID, PONo, 0, 0, SupplierId, PODate, itemDS, double.Parse(totalAmount), double.Parse(discountAmount), double.Parse(vatPercent));
            if (strval != "")
            {
                // A result that contains UNIQUE KEY after its first character is treated as a
                // duplicate order number and replaced with a readable message. Any other non-empty
                // result passes through unchanged.
                if (strval.IndexOf("UNIQUE KEY") > 0)
                {
                    strval = "Purchase Order Number already Exists";
                }
            }
        }
        else
        {
            strval = "Sorry, your session has expired";
        }

        return strval;
    }
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string FillPOs()
    {
        StringBuilder sb = new StringBuilder();
        int DeptID = 0;
        if (System.Web.HttpContext.Current.Session["LevelId"] != null)
        {
            DeptID = int.Parse(System.Web.HttpContext.Current.Session["DepartmentId"].ToString());
        }
        if (DeptID > 0)
        {
            dalPOrder = new CAPStoresDAL();
            DataSet ds = dalPOrder.getPoList(DeptID);
            DataTable dt = null;
            // Only the first table is used, and only when the set holds at least two tables.
            // Otherwise the method returns just the New PO button.
            if (ds != null && ds.Tables.Count >= 2)
            {
                dt = ds.Tables[0];
            }
            sb.Append("<table width='90%' cellpadding='2' cellspacing='0'><tr><td align='center'><input type='button' value='New PO' class='newbuttonStyle' onclick='OnNewPOClick()'/></td></tr></table>");

            if (dt != null && dt.Rows.Count > 0)
            {
                sb.Append("<table id='tblPOs' width='90%' cellpadding='2' cellspacing='0' class='popupTable' >");
                sb.Append("<tr class='gvHeaderStyle'>");
                sb.Append("<td align='center'>Sl.No</td>");
                 sb.Append("<td align='left'>PO Number</td>");
                sb.Append("<td align='center'>PO Date</td>");
                sb.Append("<td align='right'>PO Value</td>");
                sb.Append("<td></td>");
                sb.Append("<td></td>");
                sb.Append("</tr>");

                int counter = 0;
               
                foreach (DataRow dr in dt.Rows)
                {
                    counter++;
                     // The order id goes into the serial cell's title and into the edit and delete
                     // handlers. The supplier id goes into the PO number cell's title.
                     int id = Convert.ToInt32(dr["PurchaseOrderId"]);
                    sb.Append("<tr>");
                    sb.Append("<td title='" + id + "'>" + counter + "</td>");
                    sb.Append("<td title='" + dr["SupplierId"].ToString() + "' align='left'>" + HttpUtility.HtmlEncode(dr["PurchaseOrderNo"].ToString()) + "</td>");
                    sb.Append("<td align='center'>" + dr["PODate"].ToString() + "</td>");

                    double totalAmount = Convert.ToDouble(dr["TotalAmount"]);
                    double discountAmount = Convert.ToDouble(dr["DiscountAmount"]);
                    double vatPercent = Convert.ToDouble(dr["VATPercent"]);
                    // The shown value is the total less the discount, plus VAT on that result. For
                    // example, total 1000, discount 100 and VAT 5 give 900 + 45 = 945, printed as
                    // 945.00.
                    totalAmount = totalAmount - discountAmount;
                    if (vatPercent > 0)
                    {
                        totalAmount = totalAmount + (totalAmount * (vatPercent / 100));
                    }


                    // The title keeps the discount and VAT as "discount,vat" for client script.
                    // The "#.00" format prints values below 1 without a leading digit, so 0.5
                    // prints as .50.
                    sb.Append("<td align='right' title='" + discountAmount + "," + vatPercent + "'>" + totalAmount.ToString("#.00") + "</td>");
                   sb.Append("<td><div class='editimage' onclick=\"_onEditClick(this," + id + ")\"></div></td>");
                    sb.Append("<td><div class='deleteimage' onclick=\"_onDeleteClick(" + id + ")\"></div></td>");
                    sb.Append("</tr>");
                }
                sb.Append("</table>");
            }
        }
        else
        {
            sb.Append("<span class='spanLink'>Sorry, your session has expired</span>");
        }

        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public DataTable GetPoDetails(int PoId)
    {
        CAPStoresDAL dalPoItems = new CAPStoresDAL();
        DataTable dt = dalPoItems.GetPurchaseOrderDetails(PoId);
        // The table is returned as is, and the Ajax library serialises it to the client.
        return dt;
    }
    [Ajax.AjaxMethod(Ajax.HttpSessionStateRequirement.ReadWrite)]
    public string DeletePurchaseOrder(int poId)
    {
        // Deletion is refused with the expired-session message when LevelId is missing. Otherwise
        // the session's department id is sent with the order id to the data layer.
        if (System.Web.HttpContext.Current.Session["LevelId"] == null)
        {
            return "Sorry, your session has expired";
        }
        CAPStoresDAL dal = new CAPStoresDAL();
        return dal.DeletePurchaseOrder(poId, int.Parse(System.Web.HttpContext.Current.Session["DepartmentId"].ToString()));
    }
}
