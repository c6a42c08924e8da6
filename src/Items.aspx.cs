/*
 * Builds the HTML for an item maintenance page, which browser script fetches through Ajax calls.
 * Page_Load makes the [AjaxMethod] members callable from the page and hooks the body onload to
 * _onBodyLoad(). getCategories, getSubCategories and getUnits turn CAPStoresDAL tables into select
 * markup with fixed ids (ddlCategories, ddlSubCategories, ddlUnits) whose onchange handlers call
 * back into getSubCategories and getItems. getItems renders the item grid with optional New, Edit
 * and Delete controls, and SaveEditDeleteItems passes the edited values to a single DAL call
 * chosen by TranType.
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
using System.Web.Configuration;
using Ajax;
using System.Web.Profile;

using NsCAPDAL;
public partial class Stores_Items : System.Web.UI.Page
{

    /// <summary>
    /// Registration runs on every request, postbacks included, so the client proxies are always
    /// present; the onload hook is skipped when the master page has no StoresBody control.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Stores_Items));
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
        if (body != null)
        {
            body.Attributes.Add("onload", "_onBodyLoad()");
        }

    }

    [AjaxMethod]
    public string getCategories()
    {
        CAPStoresDAL objCAPStoresDAL = new CAPStoresDAL();
        DataTable dttbl = objCAPStoresDAL.getCategories();
        StringBuilder sb = new StringBuilder();
        // Changing the category reloads both the subcategory list and the item grid, so script
        // must read these element ids exactly as written here.
        sb.Append("<select id='ddlCategories'  onchange='getSubCategories();getItems()' >");
        foreach (DataRow dr in dttbl.Rows)
        {
            // Values and texts are HTML-encoded so that quotes or angle brackets in names cannot
            // break the option markup.
            sb.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["CatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");
        }
        if (dttbl == null || dttbl.Rows.Count == 0)
        {
            // When the table has no rows, a single option valued -1 is emitted so that the select
            // is never empty.
            sb.Append("<option value='-1' >--No--</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }


    [AjaxMethod]
    public string getSubCategories(int CatId)
    {
        // Negative ids are clamped, so the -1 value from the empty category list is queried as 0.
        CatId = CatId < 0 ? 0 : CatId;
        CAPStoresDAL objCAPStoresDAL = new CAPStoresDAL();
        DataTable dttbl = objCAPStoresDAL.getSubCategories(CatId);
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlSubCategories'  onchange='getItems()'>");
        foreach (DataRow dr in dttbl.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["SubCatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</option>");
        }
        if (dttbl == null || dttbl.Rows.Count == 0)
        {
            // This placeholder, valued 0, appears only when the subcategory table has no rows;
            // otherwise the first real subcategory is preselected.
            sb.Append("<option value='0' >--Select Sub Category--</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    [AjaxMethod]
    public string getUnits()
    {
        CAPStoresDAL objCAPStoresDAL = new CAPStoresDAL();
        DataTable dttbl = objCAPStoresDAL.getUnits();
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlUnits'>");
        // The leading option valued 0 means that no unit has been chosen.
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dttbl.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["UnitId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["UnitName"].ToString()) + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    /// <summary>
    /// Returns an empty string when Allownew is false and there are no rows. The edit and delete
    /// cells are always emitted, empty when their flag is false, so each row keeps six cells to
    /// match the header.
    /// </summary>
    [AjaxMethod]
    public string getItems(int CatId, int SubCatId, bool AllowEdit, bool AllowDelete, bool Allownew)
    {
        CAPStoresDAL objCAPStoresDAL = new CAPStoresDAL();
        DataTable dttbl = objCAPStoresDAL.getItems(CatId, SubCatId);
        StringBuilder sb = new StringBuilder();

        if (Allownew)
        {
            sb.Append("<table width='95%' ><tr><td align='left'><input type='button' value='New Item' class='newbuttonStyle' onclick='OnNewItemClick()'/></td></tr></table>");
        }
        if (dttbl.Rows.Count > 0)
        {
            sb.Append("<table width='95%' border='0' id='tblitems' cellspacing='0' cellpadding='2' class='popupTable'>");
            sb.Append("<tr align='left' class='gvHeaderStyle'>");
            sb.Append("<td>Sl.No</td>");
            sb.Append("<td align='left'>Item Name</td>");
            sb.Append("<td align='left'>Units</td>");
            sb.Append("<td align='right'>Est. Price</td>");
            sb.Append("<td></td><td></td>");
            sb.Append("</tr>");
            int i = 1;

            foreach (DataRow dr in dttbl.Rows)
            {
                // The row's name attribute carries the ItemId, while Sl.No is only the running
                // counter i, which starts at 1.
                sb.Append("<tr name='" + dr["ItemId"].ToString() + "'>");
                sb.Append("<td>" + i + "</td>");
                sb.Append("<td align='left' >" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["UnitName"].ToString()) + "</td>");
                sb.Append("<td align='right'>" + HttpUtility.HtmlEncode(dr["EstPrice"].ToString()) + "</td>");
                sb.Append("<td align='right'>" + (AllowEdit ? "<div class='editimage' onclick='OnEditItem(this)'></div>" : "") + "</td>");
                // The item id is written directly as the argument of the OnDeleteItem call.
                sb.Append("<td>" + (AllowDelete ? "<div class='deleteimage' onclick='OnDeleteItem(" + dr["itemid"].ToString() + ")'></div>" : "") + "</td>");
                sb.Append("</tr>");
                i++;

            }
            sb.Append("</table>");
        }
        return sb.ToString();

    }

    /// <summary>
    /// EstPrice arrives as text and is parsed with Double.Parse under the current culture; empty or
    /// non-numeric text throws FormatException before the DAL is called. The DAL takes Name before
    /// CatId, which differs from this method's own parameter order, and its string result is
    /// returned unchanged.
    /// </summary>
    [AjaxMethod]
    public string SaveEditDeleteItems(int Id, int CatId, int SubCatId, string Name, int Unit, string TranType,string EstPrice)
    {
        string retval = "";
        CAPStoresDAL objCAPStoresDAL = new CAPStoresDAL();
        retval = objCAPStoresDAL.InsertUpdateDeleteItems(Id, Name, CatId, SubCatId, Unit, TranType, Double.Parse(EstPrice));
        return retval;
    }
}
