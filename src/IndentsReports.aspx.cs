/*
 * Serves Ajax calls from the indent report page, each building an HTML fragment that the browser
 * inserts as it is. The page load registers this class with the Ajax library and hooks the master
 * page body's onload to a client function. The dropdown methods each create a CAPStoresDAL, read
 * one DataTable and emit a select whose onchange calls the next client step: categories lead to
 * sub-categories, then items, and equipment leads to consumables. GetResults takes the selections
 * and a date range, finds the department from session, and returns a report table with totals or a
 * no-results table.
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
using System.Web.SessionState;
public partial class Stores_DeptIndentReport : System.Web.UI.Page,IRequiresSessionState
{
  
    /// <summary>
    /// Runs on every request for the page, so both the Ajax registration and the onload hook are
    /// applied each time it is served.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registering the page type exposes its AjaxMethod members to client script, which calls
        // them by name.
        Ajax.Utility.RegisterTypeForAjax(typeof(Stores_DeptIndentReport));
        // The body element is looked up on the master page by its id; if the master has no control
        // with that id, the cast result is null and the onload hook is skipped.
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
        if (body != null)
        {
            body.Attributes.Add("onload", "_onBodyLoad()");
        }
    }



    /// <summary>
    /// Takes no arguments and does not request session access, so it returns the same list for
    /// every user.
    /// </summary>
    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL osp = new CAPStoresDAL();
        DataTable dt = osp.getCategories();
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlCategories'  onchange='getSubCategories();' style='width:60%' >");
        // The leading option carries value 0, so an empty table still yields a select holding only
        // this entry.
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow  dr in dt.Rows)
        {
            // Database values are encoded before being placed inside the single-quoted value
            // attribute and as option text.
            sb.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["CatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    /// <summary>
    /// The CatId received here is the value of the option chosen in ddlCategories, so the
    /// placeholder selection arrives as 0.
    /// </summary>
    [AjaxMethod()]
    public string getSubCategories(int CatId)
    {
        CAPStoresDAL osp = new CAPStoresDAL();
        DataTable dt = osp.getSubCategories(CatId);
        StringBuilder sb = new StringBuilder();
        // Selecting a sub-category triggers the client getItems step, the third level of the
        // cascade.
        sb.Append("<select id='ddlSubCategories'  onchange='getItems()' style='width:60%' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["SubCatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    /// <summary>
    /// Both ids come from the two earlier dropdowns; the item list is filtered by the pair.
    /// </summary>
    [AjaxMethod()]
    public string getItems(int CatId, int SubCatId)
    {
        CAPStoresDAL osp = new CAPStoresDAL();
        DataTable dt = osp.getItems(CatId, SubCatId);
        StringBuilder sb = new StringBuilder();
        // This select has no onchange handler, so choosing an item starts no further Ajax request.
        sb.Append("<select id='ddlItems'  style='width:60%' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["ItemId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    /// <summary>
    /// EquipmentId is the value chosen in ddlEquipment, whose onchange runs _loadConsumables.
    /// </summary>
    [AjaxMethod()]
    public string getConsumables(int EquipmentId)
    {
        CAPStoresDAL osp = new CAPStoresDAL();
        DataTable dt = osp.GetConsumables(EquipmentId);
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlConsumable'  style='width:60%' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["ConsumableId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["ConsumableName"].ToString()) + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    /// <summary>
    /// Session read access is requested because the department comes from session rather than from
    /// the caller.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string LoadEquipments()
    {
        // A missing DepartmentId converts to 0, not an error.
        int DepartmentId = Convert.ToInt32(Session["DepartmentId"]);
        StringBuilder sb = new StringBuilder();
        CAPStoresDAL CapStoresDAL = new CAPStoresDAL();
        DataTable Ds = CapStoresDAL.GetEquipmentListByDepartment(DepartmentId);
        sb.Append("<select id='ddlEquipment' style='width:60%' onchange='_loadConsumables()' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in Ds.Rows)
        {
            // Each option's text joins the equipment type with its lab name in brackets, for
            // example "Microscope (Lab A )", keeping the space before the closing bracket.
            sb.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["EquipmentId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["EquipmentType"].ToString()) + " (" + HttpUtility.HtmlEncode(dr["LabName"].ToString()) + " )</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
   
    /// <summary>
    /// Session read-write access is requested, though this method only reads LevelId and
    /// DepartmentId.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GetResults(int CatId,int SubCatId,int ItemId,string FromDate,string ToDate,string ItemName)
    {
        StringBuilder sb = new StringBuilder();
        // The heading is built before the dates are converted further down, so it shows FromDate
        // and ToDate exactly as the client sent them.
        string heading = "Indents of " + HttpUtility.HtmlEncode(ItemName)  +" for the period from " +HttpUtility.HtmlEncode(FromDate) +" to " +HttpUtility.HtmlEncode(ToDate);
        // DeptId stays 0 when the session has no LevelId.
        int DeptId=0;

        if (HttpContext.Current.Session["LevelId"] != null)
        {
            DeptId = int.Parse(HttpContext.Current.Session["DepartmentId"].ToString ());
            // A LevelId of "1" replaces the session department with the id from
            // General.GetAdminDepartmentId.
            if (HttpContext.Current.Session["LevelId"].ToString() == "1")
            {
                DeptId = General.GetAdminDepartmentId();
            }
        }
        CAPStoresDAL StoreDAL = new CAPStoresDAL();
        // Both dates pass through General.DateConversion before being handed to the query; the
        // originals are no longer kept after this.
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        DataTable dt = StoreDAL.GetIssuesByDeptAndItem(DeptId, CatId, SubCatId, ItemId, FromDate, ToDate);
        // A null table and an empty table both fall through to the "No Items Found" branch.
        if (dt != null && dt.Rows.Count > 0)
        {
            sb.Append("<div id='tblReport' style='background-color:White'>");
                sb.Append(General.ReportHead(heading));
                sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
                sb.Append("<tr style='background-color:White' class='reportHeading1'>");
                // Serial numbers start at 1 and rise once per row, so three rows are numbered 1, 2
                // and 3.
                int counter = 1;
                sb.Append("<td style='width:5%'>S.No.</td>");
                sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Indent No</td>");
                sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Date</td>");
                sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Requested Qty</td>");
                sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Issued Date</td>");
                sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Issued  Qty</td>");
                sb.Append("<td style='width:20%;text-align:center;' nowrap='nowrap' >Remarks</td>");
                
                sb.Append("</tr>");
                   // Both totals are doubles, so fractional quantities add up, for example 2.5 and
                   // 1 give 3.5.
                   double total=0;
                   double TotalIssuedQty = 0;
                   foreach (DataRow dr in dt.Rows)
                   {
                       sb.Append("<tr style='background-color:White' class='reportData1'>");
                       sb.Append("<td>" + counter.ToString() + "</td>");
                       sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(dr["IndentId"].ToString()) + "</td>"); 
                       sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(dr["IndentDate"].ToString()) + "</td>");
                       sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(dr["ReqQty"].ToString()) + "</td>"); 
                       sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(dr["IssuedDate"].ToString()) + "</td>");
                       sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(dr["QuantityIssued"].ToString()) + "</td>");
                       sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                     
                       // Each row adds to its total, so rows 5 and 3 give a Requested total of 8.
                       total += Convert.ToDouble(dr["ReqQty"].ToString());
                       TotalIssuedQty += Convert.ToDouble(dr["QuantityIssued"].ToString());
                       sb.Append("</tr>");
                       counter = counter + 1;
                   }
                // The totals row has the same seven cells as the header, with the requested total
                // under Requested Qty and the issued total under Issued Qty.
                sb.Append("<tr  style='background-color:White'  class='reportHeading1'>");
                sb.Append("<td style='text-align:left  '>&nbsp;</td>");
                sb.Append("<td style='text-align:center'>&nbsp;</td>");
                sb.Append("<td style='text-align:center'>&nbsp;</td>");
                // The double is turned into text by string concatenation, so its format follows
                // the current culture.
                sb.Append("<td style='text-align:center'>" + total + "</td>");
                sb.Append("<td style='text-align:center'>&nbsp;</td>");
                sb.Append("<td style='text-align:center'>" + TotalIssuedQty + "</td>");
                sb.Append("<td style='text-align:center'>&nbsp;</td>");
                sb.Append("</tr>");
                sb.Append("</table>");
                sb.Append("</div>");
        }
        else
        {
            // This fallback table has a single cell and no report heading.
            sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
            sb.Append("<tr  style='background-color:White' class='reportHeading1'>");
                sb.Append("<td style='height:25px;'>Sorry! No Items Found.</td>");
                sb.Append("</tr>");
                 sb.Append("</table>");
        }
        return sb.ToString();
    }

   
}
