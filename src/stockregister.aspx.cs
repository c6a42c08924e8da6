/*
 * Produces a stock register report filtered by category and subcategory. On first load, Page_Load
 * registers the Ajax methods and sets the body onload to getCategories(). The category select's
 * onchange calls getSubCategories, and GetResults builds the report for the chosen pair. Both
 * selects start with an option valued 0, which is passed to the DAL as it stands.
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
public partial class Stores_stockregister : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Ajax registration and the onload hook happen only when the request is not a postback.
        if (!IsPostBack)
        {
            Utility.RegisterTypeForAjax(typeof(Stores_stockregister));
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
            body.Attributes.Add("onload", "getCategories();");
        }
    }
    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL objCAPStoresDAL = new CAPStoresDAL();
        DataTable dttbl = objCAPStoresDAL.getCategories();
        StringBuilder sb = new StringBuilder();
        // Unlike the items page, a category change here reloads only the subcategory list, not the
        // report.
        sb.Append("<select id='ddlCategories'  onchange='getSubCategories();' style='width:98%' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dttbl.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["CatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    /// <summary>
    /// CatId is passed on unchanged, including 0 from the "--Select--" option.
    /// </summary>
    [AjaxMethod()]
    public string getSubCategories(int CatId)
    {
        CAPStoresDAL objCAPStoresDAL = new CAPStoresDAL();
        DataTable dttbl = objCAPStoresDAL.getSubCategories(CatId);
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlSubCategories' style='width:98%' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dttbl.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["SubCatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    /// <summary>
    /// The title shows the current date, converted from UTC to Indian time by the General helpers.
    /// The header row is written before the row check, so both branches share it and each branch
    /// closes the table and div itself.
    /// </summary>
    [AjaxMethod()]
    public string GetResults(int CatId,int SubCatId)
    {
        StringBuilder strConsumables = new StringBuilder();
        string ReportHead ="STOCK REGISTER AS ON "+General.IndianDateFormat(General.ConvertUTCTimeToIndianTime());
        CAPStoresDAL objCAPStoresDAL = new CAPStoresDAL();
        DataTable dttbl = objCAPStoresDAL.getStockRegister(CatId, SubCatId);
        {     
            strConsumables.Append("<div id='tblReport' style='background-color:White'>");
            strConsumables.Append(General.ReportHead(ReportHead));
            strConsumables.Append("<table width='90%' cellspacing='0' cellpadding='2'>");
            strConsumables.Append("<tr class='reportHeading2WithBackground'>");
            int i = 1;
            strConsumables.Append("<td style='width:10%' class='headcellBorder'>Sl. No.</td>");
            strConsumables.Append("<td style='width:60%;text-align:left;' class='headcellBorder'>Item Name</td>");
            strConsumables.Append("<td style='width:20%;text-align:center;' class='headcellBorder'>Qty In Stock</td>");
            strConsumables.Append("<td style='width:20%;text-align:left;' class='headcellBorder'>Units</td>");
            strConsumables.Append("</tr>");

            if (dttbl != null && dttbl.Rows.Count > 0)
            {
                foreach (DataRow dr in dttbl.Rows)
                {
                    strConsumables.Append("<tr>");
                    strConsumables.Append("<td class='cellBorder'>" + i.ToString() + "</td>");
                    strConsumables.Append("<td style='text-align:left;' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</td>");
                    // The "Qty In Stock" column shows the QtyDir field.
                    strConsumables.Append("<td style='text-align:right;' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["QtyDir"].ToString()) + "</td>");
                    strConsumables.Append("<td style='text-align:left;' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["UnitName"].ToString()) + "</td>");
                    strConsumables.Append("</tr>");
                    i ++;
                }
                strConsumables.Append("</table>");
                strConsumables.Append("</div><br/>");

                // The utility buttons are added only when there are rows, after the closing div,
                // so they sit outside tblReport.
                strConsumables.Append(General.AppendUtilityButtons(true, ""));
            }
            else
            {
                strConsumables.Append("<tr  style='background-color:White' class='reportHeading1'>");
                // colspan 4 spans the four header columns, so the message fills the whole table
                // width.
                strConsumables.Append("<td style='height:35px;' colspan='4'>Sorry! No Items Found.</td>");
                strConsumables.Append("</tr>");
                strConsumables.Append("</table></div>");
            }
        }
       
        return strConsumables.ToString();
    }

}
