/*
 * Lets a user pick an item through cascading category, subcategory and item dropdowns and view its
 * stock. The user then records an actual stock quantity for it. Each dropdown's change handler
 * calls the next Ajax method, and GetResults renders the stock row with an entry box and Save
 * button. SaveStockAdjustments writes the entered quantity with the session's user id through
 * CAPStoresDAL.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Web.SessionState;
using NsCAPDAL;
using Ajax;

public class Stores_stockadjustment : System.Web.UI.Page,IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registered on every load, before the postback check, so the Ajax proxy is always
        // present.
        Utility.RegisterTypeForAjax(typeof(Stores_stockadjustment));   
        if (!IsPostBack)
        {
            HtmlGenericControl body = (HtmlGenericControl)this.Master.FindControl("StoresBody");

            // The onload hook is added only when the master page exposes StoresBody.
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }
    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL dalStores = new CAPStoresDAL();
        DataTable dtCat = dalStores.getCategories();
        StringBuilder strBld = new StringBuilder();
        // Changing the category asks the client to fetch the matching subcategories.
        strBld.Append("<select id='ddlCategories'  onchange='getSubCategories();' style='width:80%' >");
        strBld.Append("<option value='0' >--select--</option>");
        foreach (DataRow row in dtCat.Rows)
        {
            strBld.Append("<option  value='" + row["CatId"].ToString() + "'>" + HttpUtility.HtmlEncode(row["CatName"].ToString()) + "</option>");
        }
        strBld.Append("</select>");
        return strBld.ToString();
    }

    [AjaxMethod()]
    public string getSubCategories(int CatId)
    {
        CAPStoresDAL dalStores = new CAPStoresDAL();
        DataTable dt = dalStores.getSubCategories(CatId);
        StringBuilder strBld = new StringBuilder();

        // Changing the subcategory triggers getItems, the last step of the cascade.
        strBld.Append("<select id='ddlSubCategories'  onchange='getItems()' style='width:80%' >");
        strBld.Append("<option value='0' >--select--</option>");
        foreach (DataRow row in dt.Rows)
        {
            strBld.Append("<option  value='" + row["SubCatId"].ToString() + "'>" + HttpUtility.HtmlEncode(row["SubCatName"].ToString()) + "</option>");
        }
        strBld.Append("</select>");
        return strBld.ToString();
    }
    [AjaxMethod()]
    public string getItems(int CatId, int SubCatId)
    {
        CAPStoresDAL dalStores = new CAPStoresDAL();
        // Both ids are passed as chosen, so a 0 left in either list is sent to the DAL too.
        DataTable dt = dalStores.getItems(CatId, SubCatId);
        StringBuilder strBld = new StringBuilder();

        strBld.Append("<select id='ddlItems'  style='width:80%' >");
        strBld.Append("<option value='0' >--select--</option>");
        foreach (DataRow row in dt.Rows)
        {
            strBld.Append("<option  value='" + row["ItemId"].ToString() + "'>" + HttpUtility.HtmlEncode(row["ItemName"].ToString()) + "</option>");
        }
        strBld.Append("</select>");
        return strBld.ToString();
    }
   
    /// <summary>
    /// Renders the stock table for one item. The Save button is always rendered but disabled when
    /// AllowNew is false.
    /// </summary>
    [AjaxMethod()]
    public string GetResults(int ItemId,bool AllowNew)
    {
        StringBuilder strBld = new StringBuilder();
        CAPStoresDAL dalStores = new CAPStoresDAL();
        DataTable dt = dalStores.getItemWiseStock(ItemId);
              
        strBld.Append("<table width='100%' class='gvStyleNew' id='tblActualStock' cellspacing='0' cellpadding='2' border='0'>");
        strBld.Append("<tr class='gvHeaderStyle'>");
        strBld.Append("<td style='display:none' style='width:3%'>ItemId</td>");
        strBld.Append("<td style='width:21%'>Sub Category</td>");
        strBld.Append("<td style='width:26%'>Item Name</td>");
        strBld.Append("<td style='width:8%'>Units</td>");
        strBld.Append("<td style='width:9%' align='right'>Qty. In Stock</td>");
        strBld.Append("<td style='width:30%;' align='center'>Initial Stock</td>");
        strBld.Append("</tr>");
        // Only a null table gives the "no items" message. An empty table yields a header with no
        // rows.
        if (dt != null)
        {
            int i = 1;
            foreach (DataRow row in dt.Rows)
            {
                strBld.Append("<tr class='gvItemStyleNew'>");
                strBld.Append("<td align='left' style='display:none;'>" + row["ItemId"].ToString() + "</td>");
                strBld.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["SubCatName"].ToString()) + "</td>");
                strBld.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["ItemName"].ToString()) + "</td>");
                strBld.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["UnitName"].ToString()) + "</td>");
                // The stock quantity is written as the DAL formats it, without encoding.
                strBld.Append("<td align='right'>" + row["QtyInStock"].ToString() + "</td>");
                // Every row's box shares the id txtActQty, so the client reads the entered value
                // by that id.
                strBld.Append("<td align='center''><input type='text' id='txtActQty' onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' ></td>");
                strBld.Append("</tr>");
                ++i;
            }
           
        }      
        else
        {
            strBld.Append("<tr><td colspan='6' height='30'>Sorry! No Items Found.</td></tr>");
        }
        strBld.Append("</table>");
        strBld.Append("<br /><table align='center'><tr><td colspan='4' align='center'><input type='button' class='buttonStyle' value='Save' " + (!AllowNew ? "disabled='disabled'" : "") + "  id='btnSave' onclick='On_btnSaveClick()'></td></tr></table>");
        return strBld.ToString();
    }
    /// <summary>
    /// Records an actual stock quantity for one item on behalf of the session's user.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string SaveStockAdjustments(int ItemId, string Qty)
    {
        string result = "";
        // UserId is checked first because it is passed to the DAL as the user of the update.
        if (Session["UserId"] == null)
        {
            return "Sorry, your session has expired";
        }
        CAPStoresDAL dalStores = new CAPStoresDAL();
        // Qty must parse as a double, so an empty or non-numeric value throws before the DAL is
        // reached.
        result = dalStores.UpdateStockWithActualStock(ItemId, double.Parse(Qty), Session["UserId"].ToString());
        return result;
    }
}
