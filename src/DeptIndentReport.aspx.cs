/*
 * Serves an indent report page through script-callable methods that each return an HTML fragment
 * as a string. Page_Load registers the class so the page's script can call its [AjaxMethod]
 * members. The script fetches the department, category, sub-category and item dropdowns, and each
 * dropdown's onchange handler asks for the next level. getIndentDetails picks a department from
 * the session, queries issues for the chosen filters and date range, and builds a report table
 * with per-row quantities and a totals row. Every method builds its markup in a StringBuilder and
 * HTML-encodes database values before inserting them.
 */
using System;
using Ajax;
using System.Web;
using System.Text;
using System.Data;
using NsCAPDAL;

public partial class Stores_IndentsReports : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs on every load, postbacks included.
        Utility.RegisterTypeForAjax(typeof(Stores_IndentsReports));
    }


    [AjaxMethod()]
    public string getDepartments()
    {
        CAPAdminDAL oDAL = new CAPAdminDAL();
        StringBuilder sb = new StringBuilder();
        DataTable dt = oDAL.GetDepartments(0);
        // A table with zero rows or one row yields an empty string rather than a select, so only
        // two or more departments produce the list.
        if (dt != null && dt.Rows.Count > 1)
        {
            sb.Append("<select id='ddlDepartments'>");
            // Value 0 is the All choice, and getIndentDetails treats a DeptId of 0 or less as no
            // specific department.
            sb.Append("<option value='0'>--All--</option>");
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option value='" + HttpUtility.HtmlEncode(dr["DepartmentId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</option>");
            }
            sb.Append("</Select>");
        }


        return sb.ToString();
    }

    #region "Categories"

    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL oDAL = new CAPStoresDAL();
        DataTable dt = oDAL.getCategories();
        StringBuilder sb = new StringBuilder();
        // The onchange handler calls the page script's getSubCategories, which fetches the next
        // dropdown from the method below.
        sb.Append("<select id='ddlCategories'  onchange='getSubCategories();'>");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlEncode(dr["CatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");
        }
        sb.Append("</select>");


        return sb.ToString();
    }

    #endregion

    #region "Sub Categories"
    [AjaxMethod()]
    public string getSubCategories(int CatId)
    {
        CAPStoresDAL oDAL = new CAPStoresDAL();
        DataTable dt = oDAL.getSubCategories(CatId);
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlSubCategories' onchange='getItems();'>");
        sb.Append("<option value='0' >--Select--</option>");
        // The DAL is queried either way, but its rows are emitted only for a positive CatId. With
        // CatId 0 the list holds just the placeholder.
        if (CatId > 0)
        {
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option  value='" + HttpUtility.HtmlEncode(dr["SubCatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</option>");
            }
        }
        sb.Append("</select>");


        return sb.ToString();
    }

    #endregion

    #region "Items"
    [AjaxMethod()]
    public string getItems(int CatId, int SubCatId)
    {
        CAPStoresDAL oDAL = new CAPStoresDAL();
        DataTable dt = oDAL.getItems(CatId, SubCatId);
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlItems'>");
        sb.Append("<option value='0' >--Select--</option>");

        // Items are listed only once a sub-category is picked. With SubCatId 0 the result holds
        // just the --Select-- option, even when a CatId was sent.
        if (SubCatId > 0)
        {
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option  value='" + HttpUtility.HtmlEncode(dr["ItemId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</option>");
            }
        }
        sb.Append("</select>");

        return sb.ToString();
    }

    #endregion

    /// <summary>
    /// ReadWrite session access is requested so the method can read LevelId and DepartmentId from
    /// the session.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string getIndentDetails(int DeptId, int CatId, int SubCatId, int ItemId, string FromDate, string ToDate, string _Type, string DeptName)
    {
        StringBuilder sb = new StringBuilder();
        int DeptmntId = 0;

        // Without LevelId in the session, DeptmntId stays 0. Otherwise the user's own DepartmentId
        // is used, and it must then be present and numeric for int.Parse. Level "1" may pick any
        // department: a positive DeptId wins, and 0 falls back to General.GetAdminDepartmentId().
        // For example, level 1 with DeptId 7 queries department 7, while level 2 with DeptId 7
        // still queries the session department.
        if (System.Web.HttpContext.Current.Session["LevelId"] != null)
        {
            DeptmntId = int.Parse(System.Web.HttpContext.Current.Session["DepartmentId"].ToString());
            if (System.Web.HttpContext.Current.Session["LevelId"].ToString() == "1")
            {
                DeptmntId = DeptId > 0 ? DeptId : General.GetAdminDepartmentId();
            }
        }

        CAPStoresDAL oDAL = new CAPStoresDAL();

        // The converted strings, not the raw input, go to the query and into the report title.
        FromDate = General.DateConversion(FromDate);
        ToDate = General.DateConversion(ToDate);
        DataTable dt = oDAL.GetIssuesByDeptAndItem(DeptmntId, CatId, SubCatId, ItemId, FromDate, ToDate);
        if (dt != null && dt.Rows.Count > 0)
        {

            sb.Append("<div id='tblReport' style='background-color:White'>");
            sb.Append("<table width='95%' cellspacing='0' cellpadding='2' class='reportTable'>");
            sb.Append("<tr><td align='center'>" + General.ReportHead("INDENT REPORT FOR DATE RANGE " + FromDate + " - " + ToDate) + "</td></tr>");
            sb.Append("<tr><td valign='top'>");
            sb.Append("<table width='100%' cellpadding='2' cellspacing='0'>");

            sb.Append("<tr class='reportHeading2WithBackground'>");
            int SerialNo = 1;
            
            sb.Append("<td style='width:5%'>S.No.</td>");
            // Department mode (type "Dept" with no specific department) shows one Department
            // column. Every other case shows Item, Indent No and Date. The same condition is
            // tested again for each data row and for the totals row so the column counts stay
            // equal.
            if (_Type == "Dept" && DeptId <= 0)
            {
                sb.Append("<td style='width:50%;text-align:left; 'nowrap='nowrap'>Department</td>");
            }
            else
            {
                sb.Append("<td align='left' nowrap='nowrap'>Item</td>");
                sb.Append("<td align='center' nowrap='nowrap' >Indent No</td>");
                sb.Append("<td align='center' nowrap='nowrap' >Date</td>");
            }

            sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Requested Qty</td>");
             sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Issued Date</td>");
            sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Issued  Qty</td>");
            sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Remarks</td>");
            sb.Append("</tr>");

            double TotalIndentValue = 0;
            double TotalIssuedValue = 0;

            foreach (DataRow dr in dt.Rows)
            {

                sb.Append("<tr>");
                sb.Append("<td class='cellBorder'>" + SerialNo.ToString() + "</td>");
                if (_Type == "Dept" && DeptId <= 0)
                {
                    sb.Append("<td class='cellBorder' align='left'>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</td>");
                }
                else
                {
                    sb.Append("<td align='left' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</td>");
                    sb.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["IndentId"].ToString()) + "</td>");
                    sb.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["IndentDate"].ToString()) + "</td>");
                }

                sb.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["ReqQty"].ToString()) + "</td>");
                sb.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["IssuedDate"].ToString()) + "</td>");
                sb.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["QuantityIssued"].ToString()) + "</td>");
                sb.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["Remarks"].ToString()) + "</td>");
                TotalIndentValue += Convert.ToDouble(dr["ReqQty"].ToString());
                TotalIssuedValue += Convert.ToDouble(dr["QuantityIssued"].ToString());

                sb.Append("</tr>");
                SerialNo++;


            }
            // The totals row pads the leading columns with blanks (one in department mode, three
            // otherwise) so the two sums line up under Requested Qty and Issued Qty.
            sb.Append("<tr>");
            sb.Append("<td class='cellBorder'>&nbsp;</td>");
            if (_Type == "Dept" && DeptId <= 0)
            {
                sb.Append("<td class='cellBorder'>&nbsp;</td>");
            }
            else
            {
                sb.Append("<td  class='cellBorder'>&nbsp;</td>");
                sb.Append("<td class='cellBorder'>&nbsp;</td>");
                sb.Append("<td  class='cellBorder'>&nbsp;</td>");
            }

            // The totals are written with double's default ToString under the current culture, so
            // 7.5 prints as 7.5 with no fixed decimals.
            sb.Append("<td align='center' class='cellBorder'>" + TotalIndentValue + "</td>");
            sb.Append("<td align='center' class='cellBorder'>&nbsp;</td>");
            sb.Append("<td align='center' class='cellBorder'>" + TotalIssuedValue + "</td>");
            sb.Append("<td align='center' class='cellBorder'>&nbsp;</td>");

            sb.Append("</tr>");
            sb.Append("</table>");
            sb.Append("</td></tr>");
            sb.Append("</table>");
            sb.Append("</div>");
            // The utility buttons receive script that clears #divResults and calls ResizeIFrame.
            sb.Append("<br/>" + General.AppendUtilityButtons(true, "$('#divResults').html('');ResizeIFrame();"));



        }
        else
        {
            sb.Append("<span>No data found</span>");
        }


        return sb.ToString();
    }
}
