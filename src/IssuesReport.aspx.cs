/*
 * Produces an issues report page whose filters and results are HTML fragments returned by AJAX
 * methods. The client fills the department, category, sub-category and item dropdowns; category
 * change calls getSubCategories and sub-category change calls getItems. It then calls GetResults
 * with the chosen ids, a date range and a layout type. GetResults picks the department from the
 * session level and the DeptId argument, then queries the issues. It returns a bordered table with
 * a totals row and utility buttons, or a "No data found" message.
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
using Ajax;
using System.Text;

public partial class Stores_IssuesReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Utility.RegisterTypeForAjax(typeof(Stores_IssuesReport));
        }
    }
    [AjaxMethod()]
    public string getDepartments()
    {
        CAPAdminDAL objAdmin = new CAPAdminDAL();
        StringBuilder sbDepart = new StringBuilder();

        // GetDepartments is called with 0. The dropdown is built only when more than one
        // department comes back; otherwise an empty string is returned and the client gets no
        // dropdown.
        DataTable dtDepart = objAdmin.GetDepartments(0);

        if (dtDepart != null && dtDepart.Rows.Count > 1)
        {
            sbDepart.Append("<select id='ddlDepartments'>");
            // Choosing the --All-- option (value 0) makes GetResults use
            // General.GetAdminDepartmentId() for level "1" users.
            sbDepart.Append("<option value='0'>--All--</option>");
            foreach (DataRow drDep in dtDepart.Rows)
            {
                sbDepart.Append("<option value='" + drDep["DepartmentId"].ToString() + "'>" + HttpUtility.HtmlEncode(drDep["DepartmentName"].ToString()) + "</option>");
            }
            sbDepart.Append("</Select>");
        }
        return sbDepart.ToString();
    }
    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL objStores = new CAPStoresDAL();
        DataTable dtCategories = objStores.getCategories();

        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlCategories'  onchange='getSubCategories();'>");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dtCategories.Rows)
        {

            sb.Append("<option  value='" + dr["CatId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");

        }
        sb.Append("</select>");

        return sb.ToString();
    }

    [AjaxMethod()]
    public string getSubCategories(int CatId)
    {
        CAPStoresDAL objStores = new CAPStoresDAL();
        DataTable dtCategories = objStores.getSubCategories(CatId);

        StringBuilder sb = new StringBuilder();
        // Changing the sub-category fires the client getItems handler, so the item list depends on
        // both the category and sub-category choices.
        sb.Append("<select id='ddlSubCategories' onchange='getItems();' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dtCategories.Rows)
        {

            sb.Append("<option  value='" + dr["SubCatId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</option>");

        }
        sb.Append("</select>");

        return sb.ToString();
    }

    [AjaxMethod()]
    public string getItems(int CatId,int SubCatId)
    {
        CAPStoresDAL objStores = new CAPStoresDAL();
        DataTable dtCategories = objStores.getItems(CatId, SubCatId);

        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlItems'>");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dtCategories.Rows)
        {

            sb.Append("<option  value='" + dr["ItemId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</option>");

        }
        sb.Append("</select>");

        return sb.ToString();
    }

    /// <summary>
    /// Session values are read through HttpContext.Current rather than the page's Session property.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GetResults(int DeptId, int CatId, int SubCatId, int ItemId, string FromDate, string ToDate ,string _Type)
    {
        StringBuilder sb = new StringBuilder();
        string Heading = "ISSUES REPORT ";
        int DepartmId = 0;
        // With no LevelId in session, DepartmId stays 0. Otherwise the session department is used,
        // and level "1" users get DeptId when it is positive, or the admin department. Example:
        // level 1 with DeptId 0 gives the admin department; level 2 with DeptId 5 gives the
        // session department, and DeptId is ignored.
        if (HttpContext.Current.Session["LevelId"] != null)
        {
            // int.Parse throws if LevelId is set but DepartmentId is missing or not numeric.
            DepartmId = int.Parse(HttpContext.Current.Session["DepartmentId"].ToString());
            if (HttpContext.Current.Session["LevelId"].ToString() == "1")
            {
                DepartmId = DeptId > 0 ? DeptId : General.GetAdminDepartmentId();
            } 

        }
        CAPStoresDAL objStores = new CAPStoresDAL();

        // Both date strings from the client go through General.DateConversion before reaching the
        // data layer.
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);

        DataTable dt = objStores.GetIssuesByDeptAndItem(DepartmId, CatId, SubCatId, ItemId, FromDate, ToDate);
       
        if (dt != null && dt.Rows.Count > 0)
        {
            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append("<table width='95%' cellpadding='2' cellspacing='0'>");
            sb.Append("<tr><td align='center'>" + General.ReportHead(Heading) + "</td></tr>");
            sb.Append("<tr><td valign='top'>");
            sb.Append("<table width='100%' cellspacing='0' cellpadding='2'>");
            sb.Append("<tr class='reportHeading2WithBackground'>");
            int No = 1;
            sb.Append("<td style='width:5%'>S.No.</td>");
            // _Type "Dept" gives a single Department column, and any other value gives Item,
            // Indent No and Date. The header, data rows and totals row must branch the same way to
            // keep the columns aligned.
            if (_Type == "Dept")
            {
                sb.Append("<td style='width:50%;' align='left' nowrap='nowrap'>Department</td>");
            }
            else
            {
                sb.Append("<td style='width:50%;' align='left' nowrap='nowrap'>Item</td>");
                sb.Append("<td style='width:15%;' align='center' nowrap='nowrap' >Indent No</td>");
                sb.Append("<td style='width:15%;' align='center' nowrap='nowrap' >Date</td>");
            }
            
            sb.Append("<td style='width:15%;' align='center' nowrap='nowrap' >Requested Qty</td>");
            sb.Append("<td style='width:15%;' align='center' nowrap='nowrap' >Issued Date</td>");
            sb.Append("<td style='width:15%;' align='center' nowrap='nowrap' >Issued  Qty</td>");
            sb.Append("<td style='width:15%;' align='left' nowrap='nowrap' >Remarks</td>");
            sb.Append("</tr>");
            double reqtotQty  = 0.0;
            double issuedTotQty = 0.0;
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr>");
                sb.Append("<td class='cellBorder'>" + No.ToString() + "</td>");
                if (_Type == "Dept")
                {
                    sb.Append("<td class='cellBorder' nowrap='nowrap'>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</td>");
                }
                else
                {
                    sb.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</td>");
                    sb.Append("<td align='center' class='cellBorder'>" + dr["IndentId"].ToString() + "</td>");
                    sb.Append("<td align='center' class='cellBorder'>" + dr["IndentDate"].ToString() + "</td>");
                }
                 sb.Append("<td align='center' class='cellBorder'>" + dr["ReqQty"].ToString() + "</td>");
                 // The Issued Date cell is always rendered as "--"; no date field is read for it.
                 sb.Append("<td align='center' class='cellBorder'>--</td>");
                 sb.Append("<td align='center' class='cellBorder'>" + dr["QuantityIssued"].ToString() + "</td>");
                sb.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "&nbsp;</td>");
                reqtotQty += Convert.ToDouble(dr["ReqQty"].ToString());
                issuedTotQty += Convert.ToDouble(dr["QuantityIssued"].ToString());
                sb.Append("</tr>");
                No = No + 1;


            }
            // The totals row pads blanks under S.No and the name columns (two cells for Dept, four
            // otherwise). It puts sums under Requested Qty and Issued Qty, with blanks under
            // Issued Date and Remarks.
            sb.Append("<tr  class='reportHeading1'>");
            sb.Append("<td class='cellBorder'>&nbsp;</td>");
            if (_Type == "Dept")
            {
                sb.Append("<td class='cellBorder'>&nbsp;</td>");
            }
            else
            {
                sb.Append("<td class='cellBorder'>&nbsp;</td>");
                sb.Append("<td class='cellBorder'>&nbsp;</td>");
                sb.Append("<td class='cellBorder'>&nbsp;</td>");
            }
            sb.Append("<td class='cellBorder' align='center'>" + reqtotQty + "</td>");
            sb.Append("<td class='cellBorder'>&nbsp;</td>");
            sb.Append("<td class='cellBorder' align='center'>" + issuedTotQty + "</td>");
            sb.Append("<td class='cellBorder'>&nbsp;</td>");


            sb.Append("</tr>");



            sb.Append("</table>");
            sb.Append("</td></tr>");
            sb.Append("</table>");
            sb.Append("</div>");
            // The utility buttons are given a script that empties #divResults and calls
            // ResizeIFrame.
            sb.Append("<br/>"+ General.AppendUtilityButtons(true,"$('#divResults').html('');ResizeIFrame();"));

        }
        else
        {
            sb.Append("<span class='style24'>No data found</span>");

        }
        return sb.ToString();
    }
}
