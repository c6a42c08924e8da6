/*
 * Backs a stock-enquiry page whose client script fills three cascading dropdowns: categories, then
 * subcategories for a category, then items for a category and subcategory. Each dropdown comes
 * back as select markup headed by an "All" option with value 0. GetItemStocks then builds the
 * stock table for the current selection. Page_Load registers the class for AJAX on every request
 * and sets the master page body's onload to call GetQueryString. The stock figures come from a
 * four-table DataSet: items first, then pending, ordered and in-stock rows, which are summed per
 * item and as grand totals.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Ajax;
using NsCAPDAL;
using System.Text;

public partial class Stores_Stocks : System.Web.UI.Page
{
    #region Page Events

    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request, postbacks included.
        Utility.RegisterTypeForAjax(typeof(Stores_Stocks));
        // If the master page has no StoresBody control, the cast yields null and the next line
        // throws.
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
        body.Attributes.Add("onload", "GetQueryString()");
    }

    #endregion

    #region AJAX Functions

    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL dalStore = new CAPStoresDAL();
        DataTable dt = dalStore.getCategories();
        StringBuilder sb = new StringBuilder();
        // Choosing a category calls getSubCategories on the client, which starts the cascade. The
        // DAL result is iterated without a null check.
        sb.Append("<select id='ddlCategories'  onchange='getSubCategories();' style='width:80%' >");
        sb.Append("<option value='0' >--All--</option>");
        foreach (DataRow dr in dt.Rows)
            sb.Append("<option  value='" + dr["CatId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");
        sb.Append("</select>");
        return sb.ToString();
    }

    [AjaxMethod()]
    public string getSubCategories(int CatId)
    {
        CAPStoresDAL dalStore = new CAPStoresDAL();
        DataTable dt = dalStore.getSubCategories(CatId);
        StringBuilder sb = new StringBuilder();
        // Choosing a subcategory triggers getItems, the next step of the cascade.
        sb.Append("<select id='ddlSubCategories'  onchange='getItems()' style='width:80%' >");
        sb.Append("<option value='0' >--All--</option>");
        foreach (DataRow dr in dt.Rows)
            sb.Append("<option  value='" + dr["SubCatId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</option>");
        sb.Append("</select>");
        return sb.ToString();
    }

    [AjaxMethod()]
    public string getItems(int CatId, int SubCatId)
    {
        CAPStoresDAL dalStore = new CAPStoresDAL();
        DataTable dt = dalStore.getItems(CatId, SubCatId);
        StringBuilder sb = new StringBuilder();
        // There is no change handler, so the item list ends the cascade.
        sb.Append("<select id='ddlItems'  style='width:80%' >");
        sb.Append("<option value='0' >--All--</option>");
        foreach (DataRow dr in dt.Rows)
            sb.Append("<option  value='" + dr["ItemId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</option>");
        sb.Append("</select>");
        return sb.ToString();
    }

    [AjaxMethod()]
    public string GetItemStocks(int CatId, int SubCatId, int ItemId)
    {
        StringBuilder sb = new StringBuilder();
        CAPStoresDAL dalStore = new CAPStoresDAL();
        DataSet ds = dalStore.GetItemsStocks(CatId, SubCatId, ItemId);
        // The table element is opened before any data check, so the empty case still returns a
        // table, holding only the message row.
        sb.Append("<table width='75%' class='gvStyleNew' id='tblItems' align='center' cellspacing='1' cellpadding='2'>");
        // Only table 0 is checked. Once it has rows, tables 1 to 3 are indexed directly, so the
        // DataSet must hold at least four tables.
        if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
        {
            DataTable dtItems = ds.Tables[0];
            if (dtItems != null && dtItems.Rows.Count > 0)
            {
                int sno = 1;
                sb.Append("<tr class='gvHeaderStyle'>");
                sb.Append("<td style='width:5%'>S.No.</td>");
                sb.Append("<td style='width:50%;text-align:left; 'nowrap='nowrap'>Item Name</td>");
                sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Qty. to be issued</td>");
                sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Qty. in stock</td>");
                sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap'>Qty. ordered for</td>");
                sb.Append("</tr>");
                double totalPending = 0;
                double totalOrdered = 0;
                double totalInStock = 0;
                foreach (DataRow dr in dtItems.Rows)
                {
                    double qtyPending = 0;
                    double qtyOrdered = 0;
                    double qtyInStock = 0;
                    // Each quantity table is filtered with an "ItemId=<id>" expression built from
                    // the current item.
                    DataRow[] pendingRows = ds.Tables[1].Select("ItemId=" + dr["ItemId"].ToString());
                    DataRow[] orderedRows = ds.Tables[2].Select("ItemId=" + dr["ItemId"].ToString());
                    DataRow[] stockRows = ds.Tables[3].Select("ItemId=" + dr["ItemId"].ToString());
                    // An item may match several rows, which are added together. For example,
                    // pending rows of 2 and 3 give 5, and no matching rows give 0.
                    foreach (DataRow drPending in pendingRows)
                        qtyPending += Convert.ToDouble(drPending["QtyPending"].ToString());
                    totalPending += qtyPending;
                    foreach (DataRow drOrdered in orderedRows)
                        qtyOrdered += Convert.ToDouble(drOrdered["QtyOrdered"].ToString());
                    totalOrdered += qtyOrdered;
                    foreach (DataRow drStock in stockRows)
                        qtyInStock += Convert.ToDouble(drStock["QtyInStock"].ToString());
                    totalInStock += qtyInStock;
                    // Cell order follows the header: pending, then in stock, then ordered.
                    sb.Append("<tr class='gvItemStyleNew'>");
                    sb.Append("<td>" + sno.ToString() + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</td>");
                    sb.Append("<td style='text-align:center'>" + qtyPending + "</td>");
                    sb.Append("<td style='text-align:center'>" + qtyInStock + "</td>");
                    sb.Append("<td style='text-align:center'>" + qtyOrdered + "</td>");
                    sb.Append("</tr>");
                    sno++;
                }
                // The grand totals add up the per-item sums from every row rendered above.
                sb.Append("<tr class='gvHeaderStyle'>");
                sb.Append("<td colspan='2'>Grand Total</td>");
                sb.Append("<td style='text-align:center'>" + totalPending + "</td>");
                sb.Append("<td style='text-align:center'>" + totalInStock + "</td>");
                sb.Append("<td style='text-align:center'>" + totalOrdered + "</td>");
                sb.Append("</tr>");
            }
        }
        else
        {
            // Reached when the DataSet has no tables or table 0 has no rows.
            sb.Append("<tr>");
            sb.Append("<td>Sorry! No Items Found.</td>");
            sb.Append("</tr>");
        }
        sb.Append("</table>");
        return sb.ToString();
    }

    #endregion
}
