/*
 * Serves a department stock lookup page through AJAX methods that return ready-made HTML
 * fragments. Page_Load registers the class with the Ajax library and, on first load, hooks the
 * master page body's onload to _onBodyLoad. The client chains the calls: the category dropdown
 * from getCategories calls getSubCategories on change. The sub-category dropdown and the equipment
 * dropdown from LoadEquipments both trigger _loadItemsOrConsumables, which leads to
 * LoadItemsOrConsumables building the stock table. Department scope comes from
 * Session["DepartmentId"], which only the two session-enabled methods read.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;
using Ajax;

public partial class Stores_DeptStocks : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on postbacks too, unlike the onload hook below, so the type is registered on
        // every request.
        Utility.RegisterTypeForAjax(typeof(Stores_DeptStocks));
        if (!IsPostBack)
        {
            // FindControl gives null when the master page has no StoresBody control, and the check
            // then skips the hook instead of throwing.
            HtmlGenericControl storesBody = (HtmlGenericControl)Master.FindControl("StoresBody");
            if (storesBody != null)
            {
                storesBody.Attributes.Add("onload", "_onBodyLoad()");
            }
        }
    }

    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL objStores = new CAPStoresDAL();
        DataTable dtCategories = objStores.getCategories();

        StringBuilder sb = new StringBuilder();
        // The element ids and onchange handler names are what the page script relies on, so
        // renaming them breaks the client chain; option value 0 means nothing is chosen.
        sb.Append("<select id='ddlCategories'  onchange='getSubCategories();' style='width:80%' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dtCategories.Rows)
        {
            // Only the name is HTML-encoded; the id is written as-is into the value attribute.
            sb.Append("<option  value='" + dr["CatId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");
        }
        sb.Append("</select>");

        return sb.ToString();
    }

    [AjaxMethod()]
    public string getSubCategories(int CatId)
    {
        CAPStoresDAL objStores = new CAPStoresDAL();
        DataTable dtSubCategories = objStores.getSubCategories(CatId);

        StringBuilder sb = new StringBuilder();
        // Choosing a sub-category fires the same client loader as choosing equipment.
        sb.Append("<select id='ddlSubCategories'  onchange='_loadItemsOrConsumables()' style='width:80%' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dtSubCategories.Rows)
        {
            sb.Append("<option  value='" + dr["SubCatId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</option>");
        }
        sb.Append("</select>");

        return sb.ToString();
    }

    /// <summary>
    /// Session read access is declared so Session["DepartmentId"] can be read; Convert.ToInt32
    /// turns a missing value into 0.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string LoadEquipments()
    {
        int intDeptId = Convert.ToInt32(Session["DepartmentId"]);
        StringBuilder sb = new StringBuilder();
        CAPStoresDAL objStores = new CAPStoresDAL();
        DataTable dtEquipments = objStores.GetEquipmentListByDepartment(intDeptId);
        sb.Append("<select id='ddlEquipment' style='width:50%' onchange='_loadItemsOrConsumables()' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dtEquipments.Rows)
        {
            // Each option shows the equipment type and its lab, for example "Centrifuge (Lab A )",
            // with the space kept before the closing parenthesis.
            sb.Append("<option  value='" + dr["EquipmentId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["EquipmentType"].ToString()) + " (" + HttpUtility.HtmlEncode(dr["LabName"].ToString()) + " )</option>");
        }
        sb.Append("</select>");

        return sb.ToString();
    }

    /// <summary>
    /// EquipmentId &gt; 0 only switches the name column heading to consumables; all three ids and
    /// the session department go to getDeptStocks.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string LoadItemsOrConsumables(int CatId, int SubCatId, int EquipmentId)
    {
        StringBuilder sb = new StringBuilder();
        CAPStoresDAL objStores = new CAPStoresDAL();
        int intDeptId = Convert.ToInt32(Session["DepartmentId"]);
        DataTable dtConsumables = null;
        DataTable dtStock = null;
        DataTable dtRequested = null;
        DataSet dsStocks = objStores.getDeptStocks(CatId, SubCatId, EquipmentId, intDeptId);
        int Cnt = 0;
        // The result is used only when exactly three tables come back: the consumables list, stock
        // quantities and requested quantities. Any other count leaves Cnt at 0, and the "No data
        // found" row is rendered.
        if (dsStocks.Tables.Count == 3)
        {
            dtConsumables = dsStocks.Tables[0];
            dtStock = dsStocks.Tables[1];
            dtRequested = dsStocks.Tables[2];
            Cnt = dtConsumables.Rows.Count;
        }
        sb.Append("<table id='tblConsumablesList' width='98%' cellspacing='0' cellpadding='2'>");
        sb.Append("<tr class='gvHeaderStyle'>");
        sb.Append("<td style='width:5%'>Sl.No</td>");
        if (EquipmentId > 0)
        {
            sb.Append("<td style='width:45%' align='left'>Consumable Name</td>");
        }
        else
        {
            sb.Append("<td style='width:45%' align='left'>Item Name</td>");
        }
        sb.Append("<td style='width:17%' align='left'>Units</td>");
        sb.Append("<td style='width:15%'>Qty In Stock </td>");
        sb.Append("<td style='width:16%' align='center'>Qty Requested</td>");
        sb.Append("</tr>");
        if (Cnt > 0)
        {
            int No = 1;
            for (int i = 0; i < Cnt; i++)
            {
                DataRow dr = dtConsumables.Rows[i];
                int ConsumableId = Convert.ToInt32(dr["ConsumableId"]);
                sb.Append("<tr>");
                sb.Append("<td>" + No + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["ConsumableName"].ToString()) + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["UnitName"].ToString()) + "</td>");
                // Stock and request rows are matched by ConsumableId with DataTable.Select. When
                // nothing matches, the quantity stays 0, and when several rows match only the
                // first counts. Example: consumable 12 has a stock row of 4.5 and no request row,
                // so it renders 4.5 and 0.
                DataRow[] drStock = dtStock.Select("ConsumableId=" + ConsumableId);
                double qtyInStock = 0.0;
                if (drStock.Length > 0)
                {
                    qtyInStock = Convert.ToDouble(drStock[0]["QtyInStock"].ToString());
                }
                // The double is appended using the current culture's number formatting.
                sb.Append("<td style='text-align:center'>" + qtyInStock + "</td>");
                DataRow[] drRequested = dtRequested.Select("ConsumableId=" + ConsumableId);
                double qtyRequested = 0.0;
                if (drRequested.Length > 0)
                {
                    qtyRequested = Convert.ToDouble(drRequested[0]["QtyRequested"].ToString());
                }
                sb.Append("<td style='text-align:center'>" + qtyRequested + "</td>");
                sb.Append("</tr>");
                No = No + 1;
            }
        }
        else
        {
            sb.Append("<tr>");
            sb.Append("<td colspan='8' style='height:30px;'>Sorry! No data found.</td>");
            sb.Append("</tr>");
        }
        sb.Append("</table>");

        return sb.ToString();
    }
}
