/*
 * Serves a purchases report page whose script-callable methods return HTML dropdowns for
 * categories, sub-categories, items and suppliers, plus the report itself. GetResults takes the
 * report type, supplier, item and date range, and reads the department from the session. It lists
 * purchase orders from the first table of the returned DataSet, with a formatted value per row and
 * a grand total. In Item mode a row's value is quantity times unit rate; otherwise it is the order
 * total less discount, plus any VAT. When no session department is found, an expiry message is
 * returned instead of a report.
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

public partial class Stores_purchaseReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration happens only on the first load, not on postbacks.
        if (!IsPostBack)
        {
            Utility.RegisterTypeForAjax(typeof(Stores_purchaseReport));
        }
    }

    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL oDAL = new CAPStoresDAL();
        DataTable dt = oDAL.getCategories();
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlCategories'  onchange='getSubCategories();'>");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlEncode(dr["CatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");
        }
        sb.Append("</select>");


        return sb.ToString();
    }


    [AjaxMethod()]
    public string getSubCategories(int CatId)
    {
        CAPStoresDAL oDAL = new CAPStoresDAL();
        DataTable dt = oDAL.getSubCategories(CatId);
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlSubCategories' onchange='getItems();'>");
        sb.Append("<option value='0' >--Select--</option>");

        // All rows returned for the given CatId are emitted, and no check on CatId is made here,
        // so 0 is passed straight to the DAL.
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlEncode(dr["SubCatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</option>");
        }
        sb.Append("</select>");


        return sb.ToString();
    }

    [AjaxMethod()]
    public string getItems()
    {
        CAPStoresDAL oDAL = new CAPStoresDAL();
        // The category and sub-category arguments are fixed at 0, so this list does not follow the
        // category dropdowns. Its id is ddlItem.
        DataTable dt = oDAL.getItems(0, 0);
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlItem' >");
        sb.Append("<option value='0' >--Select--</option>");

        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlEncode(dr["ItemId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</option>");
        }
        sb.Append("</select>");


        return sb.ToString();
    }


    #region "Suppliers"
    [AjaxMethod()]
    public string getSuppliers()
    {
        CAPStoresDAL oDAL = new CAPStoresDAL();
        StringBuilder sb = new StringBuilder();
        DataTable dt = oDAL.GetSuppliers(0, 0, 0);
        // With no suppliers the method returns an empty string, not an empty select.
        if (dt != null && dt.Rows.Count > 0)
        {
            sb.Append("<select id='ddlSupplier' >");
            sb.Append("<option value='0'>--Select--</option>");
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option value='" + HttpUtility.HtmlEncode(dr["SupplierID"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["SupplierName"].ToString()) + "</option>");
            }
            sb.Append("</Select>");
        }
        return sb.ToString();

    }
    #endregion


    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GetResults(string _Type, int _SupId, int _ItemId, string FromDate, string ToDate)
    {
        StringBuilder sb = new StringBuilder();
        string ReportTitle = "PURCHASES REPORT ";
        int DeptId = 0;

        // DeptId is read from the session only when LevelId is set and stays 0 otherwise. Any
        // DeptId of 0 or less leads to the expired-session message below.
        if (System.Web.HttpContext.Current.Session["LevelId"] != null)
        {
            DeptId = int.Parse(System.Web.HttpContext.Current.Session["DepartmentId"].ToString());
        }
        if (DeptId > 0)
        {
            CAPStoresDAL oDAL = new CAPStoresDAL();
            FromDate = General.DateConversion(FromDate);
            ToDate = General.DateConversion(ToDate);

            // Only ds.Tables[0] is read; any other tables in the set are ignored.
            DataSet ds = oDAL.GetPOListBySupplierAndItem(_Type, _SupId, _ItemId, FromDate, ToDate,DeptId);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {

                sb.Append("<div id='tblReport' style='background-color:White'>");
                sb.Append("<table width='95%' cellpadding='2' cellspacing='0' class='reportTable'>");
                sb.Append("<tr><td align='center'>" + General.ReportHead(ReportTitle) + "</td></tr>");
                sb.Append("<tr><td valign='top'>");
                sb.Append("<table width='100%' cellspacing='0' cellpadding='2' >");

                sb.Append("<tr class='reportHeading2WithBackground'>");

                DataTable dt = ds.Tables[0];

                int SerialNo = 1;
               
                sb.Append("<td style='width:5%'>S.No.</td>");
                sb.Append("<td style='width:50%;' align='left' nowrap='nowrap'>PO No</td>");
                sb.Append("<td style='width:15%;' align='left' nowrap='nowrap' >PO Date</td>");
                // Item mode has six columns (S.No., PO No, PO Date, Quantity, Unit Rate, Value),
                // and other types have four, ending in Order Value. The Grand Total colspan of 5
                // or 3 mirrors these counts.
                if (_Type == "Item")
                {
                    sb.Append("<td style='width:15%;' align='center' nowrap='nowrap' >Quantity</td>");
                    sb.Append("<td style='width:15%;' align='center' nowrap='nowrap' >Unit Rate</td>");
                    sb.Append("<td style='width:15%;' align='center' nowrap='nowrap' >Value</td>");
                }
                else
                {
                    sb.Append("<td style='width:15%;' align='center' nowrap='nowrap' >Order Value</td>");
                }
                 
                sb.Append("</tr>");

                double TotalValue = 0;

                // VatPercentage is assigned only in the non-Item branch and read only there.
                double VatPercentage;
                foreach (DataRow dr in dt.Rows)
                {
                    sb.Append("<tr >");
                    sb.Append("<td class='cellBorder'>" + SerialNo.ToString() + "</td>");

                    sb.Append("<td class='cellBorder'>" + HttpUtility.HtmlEncode(dr["PurchaseOrderNo"].ToString()) + "</td>");
                    sb.Append("<td align='center' class='cellBorder'>" + HttpUtility.HtmlEncode(dr["PODate"].ToString()) + "</td>");
                    double ItemTotalValue = 0;

                    if (_Type == "Item")
                    {
                        sb.Append("<td align='center' class='cellBorder'>" + dr["Quantity"].ToString() + "</td>");
                        sb.Append("<td align='center' class='cellBorder'>" + dr["UnitRate"].ToString() + "</td>");
                        // For example, Quantity 4 and UnitRate 12.5 give 50.
                        ItemTotalValue = Convert.ToDouble(dr["Quantity"]) * Convert.ToDouble(dr["UnitRate"]);
                    }
                    else
                    {
                        // The discount is subtracted before VAT is applied, so VAT is charged on
                        // the discounted amount. For example, TotalAmount 1000, DiscountAmount 100
                        // and VatPercent 5 give 900 + 45 = 945. A VAT of 0 or less leaves the
                        // value unchanged.
                        ItemTotalValue = Convert.ToDouble(dr["TotalAmount"]);
                        ItemTotalValue = ItemTotalValue - Convert.ToDouble(dr["DiscountAmount"]);

                        VatPercentage = Convert.ToDouble(dr["VatPercent"]);
                        if (VatPercentage > 0)
                        {
                            ItemTotalValue = ItemTotalValue + (ItemTotalValue * (VatPercentage / 100));
                        }
                    }

                    // The format gives positives group separators and two decimals, wraps
                    // negatives in parentheses and prints zero as 0.00. Under a comma-grouping
                    // culture, 1234.5 becomes 1,234.50 and -20 becomes (20.00).
                    sb.Append("<td align='right' class='cellBorder'>" + string.Format("{0:#,##0.00;(#,##0.00);0.00}", ItemTotalValue) + "</td>");
                    // The grand total sums the unrounded values, so it can differ in the last
                    // digit from the sum of the displayed cells.
                    TotalValue += ItemTotalValue;



                    sb.Append("</tr>");
                    SerialNo++;
                }

                sb.Append("<tr  style='background-color:White'  class='reportHeading1'>");
                
                if (_Type == "Item")
                {
                    sb.Append("<td colspan='5' class='cellBorder' align='right'><strong>Grand Total</strong></td>");

                }
                else
                {
                    sb.Append("<td colspan='3' class='cellBorder' align='right'><strong>Grand Total</strong></td>");
                }
                sb.Append("<td style='text-align:right;' class='cellBorder'><strong>" + string.Format("{0:#,##0.00;(#,##0.00);0.00}", TotalValue) + "</strong></td>");
                sb.Append("</tr>");
                sb.Append("</table>");
                sb.Append("</td></tr>");
                sb.Append("</table>");
                sb.Append("</div>");
                sb.Append("<br/>" + General.AppendUtilityButtons(true, "$('#divResults').html('');ResizeIFrame();"));


            }
            else
            {
                sb.Append("<span class='style24'>No data found</span>");
            }
        }
        else
        {
            sb.Append("<span class='spanLink'>Sorry, your session has expired</span>");
        }


        return sb.ToString();
    }
}
