/*
 * Serves a sub-category maintenance page. It wires the master page's body onload to page script
 * and returns a category dropdown. For a chosen category it renders the sub-category grid, with
 * edit, delete and new controls gated by permission flags. Save, edit and delete requests are
 * passed through to the data layer.
 */
using System;
using Ajax;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Data;
using NsCAPDAL;

public partial class Stores_SubCategories : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(Stores_SubCategories));
        // The master page is expected to expose StoresBody as an HtmlGenericControl. When it is
        // absent, FindControl returns null and no onload handler is added.
        HtmlGenericControl myBody = (HtmlGenericControl)Master.FindControl("StoresBody");
        if (myBody != null)
        {
            myBody.Attributes.Add("onload", "_onBodyLoad()");
        }
    }



    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL oDAL = new CAPStoresDAL();
        DataTable dt = oDAL.getCategories();
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlCategories'  onchange='getSubCategories()'>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlEncode(dr["CatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");
        }
        // A placeholder is added only when there are no categories, so normally the first category
        // starts selected.
        if (dt == null || dt.Rows.Count == 0)
        {
            sb.Append("<option value='0' >--Select Category--</option>");
        }
        sb.Append("</select>");


        return sb.ToString();
    }



    #region "Sub Categories"
    [AjaxMethod()]
    public string getSubCategories(int CatId, bool AllowEdit, bool AllowDelete,bool allownew)
    {
        CAPStoresDAL oDAL = new CAPStoresDAL();
        DataTable dt = oDAL.getSubCategories(CatId);
        StringBuilder sb = new StringBuilder();

        sb.Append("<table width='80%' id='tblsubCategories' cellspacing='0' cellpadding='2' class='popupTable'>");
        sb.Append("<tr align='left' class='gvHeaderStyle'>");
        sb.Append("<td align='center'>Sl.No</td>");
       
        sb.Append("<td align='left'>Category Name</td>");
        sb.Append("<td></td>");
        sb.Append("<td></td>");
        sb.Append("</tr>");
        if (dt.Rows.Count > 0)
        {
            int RowNum = 1;
            foreach (DataRow dr in dt.Rows)
            {
                // Each row's name attribute holds its SubCatId, and the edit and delete handlers
                // are passed the clicked icon element.
                sb.Append("<tr name='" + HttpUtility.HtmlEncode(dr["SubCatId"].ToString()) + "'>");
                sb.Append("<td align='center'>" + RowNum + "</td>");
                sb.Append("<td align='left' >" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</td>");
                // Denied actions hide the icon with display:none rather than omitting the cell, so
                // every row keeps four cells under the four header cells.
                sb.Append("<td align='center'><div class='editimage' " + (AllowEdit ? "" : "style='display:none'") + " title='edit'  onclick='OnEditSubCategory(this)'></div></td>");
                sb.Append("<td align='center'><div class='deleteimage' " + (AllowDelete ? "" : "style='display:none'") + " title='delete' onclick='onCancelSubCategoryClick(this)'></div></td>");
                sb.Append("</tr>");
                RowNum += 1;
            }
        }

        // The New Sub Category row is appended after any data rows only when allownew is true, and
        // it also appears for a category with no sub-categories.
        if (allownew)
        {
            sb.Append("<tr>");
            sb.Append("<td colspan='2' id='tdnew' align='left'><input type='button' value='New Sub Category' class='newbuttonStyle' onclick='onNewSubCategoryClick()'/></td>");
            sb.Append("<td id='tdedit' align='center'></td>");
            sb.Append("<td id='tddelete' align='center'></td>");
            sb.Append("</tr>");
        }

        sb.Append("</table>");

        return sb.ToString();
    }

    [AjaxMethod()]
    public string SaveEditDeleteSubCategories(int Id, string Name, int CatId, string TranType)
    {
        string strretVal = "";
        CAPStoresDAL oDAL = new CAPStoresDAL();
        // The arguments are forwarded unchanged, and the DAL's string result goes back as-is to
        // the calling script.
        strretVal = oDAL.InsertUpdateDeleteSubCategory(Id, Name, CatId, TranType);
        return strretVal;
    }
    #endregion
}
