/*
 * Drives a supplier page through Ajax methods. A category drop-down triggers LoadSuppliers, and
 * GetSuppliers renders suppliers filtered by category, sub-category and item. The remaining
 * methods save or delete a supplier and return the data layer's result string. Name, location and
 * contact person are converted to proper case before saving. The supplier table keeps fields that
 * are not shown as columns in HTML attributes, so client script can fill an edit form from a row.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using NsCAPDAL;

public partial class Suppliers : System.Web.UI.Page
{
    CAPStoresDAL dalSuppliers;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every request, postbacks included, and no body onload hook is set.
        Ajax.Utility.RegisterTypeForAjax(typeof(Suppliers));
    }
    [Ajax.AjaxMethod]
    public string getCategories()
    {
        CAPStoresDAL dalCategory = new CAPStoresDAL();
        DataTable dt = dalCategory.getCategories();
        StringBuilder category = new StringBuilder();
        category.Append("<select id='ddlCategories'  onchange='LoadSuppliers()'>");
        category.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dt.Rows)
        {
            category.Append("<option  value='" + dr["CatId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");
        }
        category.Append("</select>");

        return category.ToString();
    }
    [Ajax.AjaxMethod]
    public string InsertUpdateSupplier(int SupId, string SupName, string Loc, string Address, string CPerson, string Phone, string Email, string Website, int CatId, int SubCatId, int ItemId)
    {
        SupName = General.ToProperCase(SupName);
        Loc = General.ToProperCase(Loc);
        CPerson = General.ToProperCase(CPerson);
        dalSuppliers = new CAPStoresDAL();
        string strVal = dalSuppliers.InsertUpdateSupplier(SupId, SupName, Loc, Address, CPerson, Phone, Email, Website, CatId, SubCatId, ItemId);
        return strVal;
    }

    [Ajax.AjaxMethod]
    public string GetSuppliers(int CatId, int SubCatId, int ItemId, bool AllowNew, bool AllowEdit, bool AllowDelete)
    {
        dalSuppliers = new CAPStoresDAL();
        // A category id of 0 or below returns an empty string before the data layer is queried, so
        // the New Supplier button is not shown either.
        if (CatId <= 0)
            return "";

        StringBuilder sb = new StringBuilder();
        DataTable dt = dalSuppliers.GetSuppliers(CatId, SubCatId, ItemId);
        // The New Supplier button appears even when the filter finds no suppliers.
        if (AllowNew)
        {
            sb.Append("<center><table width='95%'><tr><td align='left'><input type='button' id='btnNew' value='New Supplier' class='newbuttonStyle' onclick='OnNewSupplierClick()'/></td></tr></table></center>");
        }
        if (dt.Rows.Count > 0)
        {
            sb.Append("</br><table  width='95%' id='tblSuppliers'  cellspacing='0' cellpadding='2' class='popupTable'>");
            sb.Append("<tr class='gvHeaderStyle' align='left'>");
           
            sb.Append("<td>Sl.No</td>");
            sb.Append("<td align='left'>Supplier Name</td>");
            sb.Append("<td  align='left'>Location</td>");
            sb.Append("<td  align='left'>Contact Person</td>");
            sb.Append("<td  align='left'>Phone</td>");
            sb.Append("<td></td>");
            sb.Append("<td></td>");
            sb.Append("</tr>");
            int SINo = 1;
            foreach (DataRow dr in dt.Rows)
            {
                // Hidden fields: the supplier id is in the row's name, the address in its title,
                // the email in the first cell's name and the website in the second cell's name.
                sb.Append("<tr align='left' name='" + dr["SupplierId"].ToString() + "' title='" + HttpUtility.HtmlEncode(dr["Address"].ToString()) + "'>");
                sb.Append("<td name='" + HttpUtility.HtmlEncode(dr["EmailID"].ToString()) + "'>" + SINo + "</td>");
                sb.Append("<td name='" + HttpUtility.HtmlEncode(dr["WebSite"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["SupplierName"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["Location"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["ContactPerson"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["Phone"].ToString()) + "</td>");
                // Edit passes the 1-based row number, while Delete passes the supplier id. Actions
                // that are not allowed are still rendered but hidden with display:none.
                sb.Append("<td><div class='editimage' onclick='OnSupplierEditClick(" + SINo + ")' style='display:" + (AllowEdit ? "block" : "none") + "'></div></td>");
                sb.Append("<td><div class='deleteimage' onclick='OnSupplierDeleteClick(" + dr["SupplierId"].ToString() + ")' style='display:" + (AllowDelete ? "block" : "none") + "'></div></td></tr>");
                SINo++;
            }
            sb.Append("</table>");
        }
        return sb.ToString();
    }
    [Ajax.AjaxMethod]
    public string DeleteSupplier(int SupplierId)
    {
        dalSuppliers = new CAPStoresDAL();
        string strVal = dalSuppliers.DeleteSupplier(SupplierId);
        return strVal;
    }
}
