/*
 * Serves an AJAX-driven report of department issues. Page load registers this class with the Ajax
 * library so browser script can call its AjaxMethod members, and it hooks a script function to the
 * master page's body onload. Each lookup method turns a CAPStoresDAL table into a complete select
 * element as HTML, and the onchange handlers in that markup name the next script call: category
 * leads to sub-category and then to items, and equipment leads to consumables. GetResults works
 * out the department from session, converts the date range and returns either an issues table with
 * a quantity total row or a not-found table.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;
using Ajax;
using NsCAPDAL;
public partial class Stores_DeptIssuesReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every load, postbacks included, so the AjaxMethod members below stay
        // callable from browser script.
        Ajax.Utility.RegisterTypeForAjax(typeof(Stores_DeptIssuesReport));

        // The body element belongs to the master page, so it is found by id. If the master has no
        // such control, the cast gives null and the onload hook is skipped.
        HtmlGenericControl _Body = (HtmlGenericControl)Master.FindControl("StoresBody");
        if (_Body != null)
        {
            _Body.Attributes.Add("onload", "_onBodyLoad()");
        }
    }
    /// <summary>
    /// Returns the category dropdown as markup. The leading option with value 0 means nothing is
    /// chosen yet, and changing the selection calls the script function getSubCategories. An empty
    /// table gives a select holding only that entry.
    /// </summary>
    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL _DAL = new CAPStoresDAL();
        DataTable _dt = _DAL.getCategories();
        StringBuilder _sb = new StringBuilder();

        _sb.Append("<select id='ddlCategories'  onchange='getSubCategories();' style='width:60%' >");
        _sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow _row in _dt.Rows)
        {
            _sb.Append("<option  value='" + HttpUtility.HtmlEncode(_row["CatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["CatName"].ToString()) + "</option>");
        }
        _sb.Append("</select>");

        return _sb.ToString();
    }
    /// <summary>
    /// Builds the sub-category dropdown for CatId. Its onchange calls getItems, which continues the
    /// chain to the item level.
    /// </summary>
    [AjaxMethod()]
    public string getSubCategories(Int32 CatId)
    {
        CAPStoresDAL _DAL = new CAPStoresDAL();
        DataTable _dt = _DAL.getSubCategories(CatId);
        StringBuilder _sb = new StringBuilder();

        _sb.Append("<select id='ddlSubCategories'  onchange='getItems()' style='width:60%' >");
        _sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow _row in _dt.Rows)
        {
            _sb.Append("<option  value='" + HttpUtility.HtmlEncode(_row["SubCatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["SubCatName"].ToString()) + "</option>");
        }
        _sb.Append("</select>");

        return _sb.ToString();
    }
    /// <summary>
    /// Both ids go to the data layer unchanged, so a 0 from a dropdown still at --Select-- is
    /// passed as is, and the data layer decides what 0 filters.
    /// </summary>
    [AjaxMethod()]
    public string getItems(Int32 CatId,Int32 SubCatId)
    {
        CAPStoresDAL _DAL = new CAPStoresDAL();
        DataTable _dt = _DAL.getItems(CatId, SubCatId);
        StringBuilder _sb = new StringBuilder();

        _sb.Append("<select id='ddlItems'  style='width:60%' >");
        _sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow _row in _dt.Rows)
        {
            _sb.Append("<option  value='" + HttpUtility.HtmlEncode(_row["ItemId"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["ItemName"].ToString()) + "</option>");
        }
        _sb.Append("</select>");

        return _sb.ToString();
    }
    /// <summary>
    /// The consumable select has no onchange handler, so it ends the equipment-to-consumable chain.
    /// </summary>
    [AjaxMethod()]
    public string getConsumables(Int32 EquipmentId)
    {
        CAPStoresDAL _DAL = new CAPStoresDAL();
        DataTable _dt = _DAL.GetConsumables(EquipmentId);
        StringBuilder _sb = new StringBuilder();

        _sb.Append("<select id='ddlConsumable'  style='width:60%' >");
        _sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow _row in _dt.Rows)
        {
            _sb.Append("<option  value='" + HttpUtility.HtmlEncode(_row["ConsumableId"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["ConsumableName"].ToString()) + "</option>");
        }
        _sb.Append("</select>");

        return _sb.ToString();
    }
    /// <summary>
    /// Read access to session is declared because the department id is taken from session. The
    /// select's onchange calls _loadConsumables.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string LoadEquipments()
    {
        
        // A missing session value becomes 0.
        Int32 _DeptId = Convert.ToInt32(Session["DepartmentId"]);
       
        StringBuilder _sb = new StringBuilder();
        CAPStoresDAL _DAL = new CAPStoresDAL();
        DataTable _dt = _DAL.GetEquipmentListByDepartment(_DeptId);

        _sb.Append("<select id='ddlEquipment' style='width:60%' onchange='_loadConsumables()' >");
        _sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow _row in _dt.Rows)
        {
            // The option text joins the equipment type and the lab name. For example, type X and
            // lab Y give "X (Y )".
            _sb.Append("<option  value='" + HttpUtility.HtmlEncode(_row["EquipmentId"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["EquipmentType"].ToString()) + " (" + HttpUtility.HtmlEncode(_row["LabName"].ToString()) + " )</option>");
        }
        _sb.Append("</select>");
        return _sb.ToString();
    }

    /// <summary>
    /// The heading is built from the raw client strings before the dates are converted, so it shows
    /// the dates as the user entered them.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GetResults(Int32 CatId, Int32 SubCatId, Int32 ItemId, string FromDate, string ToDate,string ItemName)
    {

        StringBuilder _sb = new StringBuilder();
        string _Heading = "Issues of "+HttpUtility.HtmlEncode(ItemName) + " for the period from "+HttpUtility.HtmlEncode(FromDate)+ " to "+HttpUtility.HtmlEncode(ToDate)+"";

        // The department stays 0 when LevelId is absent. Otherwise DepartmentId is parsed from
        // session, which requires it to be set whenever LevelId is, and level "1" replaces it with
        // General.GetAdminDepartmentId.
        Int32 _DepartmentId = 0;
        if (System.Web.HttpContext.Current.Session["LevelId"] != null)
        {
            _DepartmentId = int.Parse(System.Web.HttpContext.Current.Session["DepartmentId"].ToString());
            if (System.Web.HttpContext.Current.Session["LevelId"].ToString() == "1")
            {
                _DepartmentId = General.GetAdminDepartmentId();
            }
        }

        CAPStoresDAL _DAL = new CAPStoresDAL();

        // Only the strings passed to the query are converted. The heading above keeps the original
        // text.
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        DataTable _dt = _DAL.GetIssuesByDeptAndItem(_DepartmentId, CatId, SubCatId, ItemId, FromDate, ToDate);
        // A null table and an empty table both fall through to the not-found table.
        if (_dt != null && _dt.Rows.Count > 0)
        {

            _sb.Append("<div id='tblReport' style='background-color:White'>");
            _sb.Append(General.ReportHead(_Heading));
            _sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
            _sb.Append("<tr style='background-color:White' class='reportHeading1'>");
            Int32 i = 1;
            _sb.Append("<td style='width:5%'>S.No.</td>");
            _sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Issued Date</td>");
            _sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Issued  Qty</td>");
            _sb.Append("<td style='width:20%;text-align:center;' nowrap='nowrap' >Remarks</td>");
            _sb.Append("</tr>");
            Double _tqnty= 0;
            foreach (DataRow _row in _dt.Rows)
            {

                _sb.Append("<tr style='background-color:White' class='reportData1'>");
                _sb.Append("<td>" + i.ToString() + "</td>");
                _sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(_row["IssuedDate"].ToString()) + "</td>");
                _sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(_row["QuantityIssued"].ToString()) + "</td>");
                _sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(_row["Remarks"].ToString()) + "</td>");
                _tqnty += Convert.ToDouble(_row["QuantityIssued"].ToString());
                _sb.Append("</tr>");
                i++;
            }
             // The total row puts the sum under the quantity column with default double
             // formatting. For example, rows of 2.5 and 3 show 5.5.
             _sb.Append("<tr  style='background-color:White'  class='reportHeading1'>");
                _sb.Append("<td style='text-align:center'>&nbsp;</td>");
                _sb.Append("<td style='text-align:center'>&nbsp;</td>");
                _sb.Append("<td style='text-align:center'>"+_tqnty+"</td>");
                _sb.Append("<td style='text-align:center'>&nbsp;</td>");
                _sb.Append("</tr>");
            _sb.Append("</table>");
            _sb.Append("</div>");
        }
        else
        {
            // The not-found output has no report head, so the heading built above is not shown.
            _sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
            _sb.Append("<tr  style='background-color:White' class='reportHeading1'>");
            _sb.Append("<td style='height:25px;'>Sorry! No Items Found.</td>");
            _sb.Append("</tr>");
            _sb.Append("</table>");
        }
        return _sb.ToString();

    }
}
