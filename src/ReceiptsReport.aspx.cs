/*
 * Serves a receipts report through AJAX calls. On first load the page type is registered with the
 * Ajax library, and each AjaxMethod member returns ready HTML for the browser to insert. The
 * lookup methods turn CAPStoresDAL tables into select elements for suppliers, categories,
 * sub-categories, items, purchase orders and GRN numbers; changing the item calls getPos, which
 * fills the order list for the chosen supplier and item. getPos, GetResults and GetGrnDetails
 * resolve the department from session in the same way and return a session-expired message when it
 * comes to 0. GetResults lists purchase orders with value totals, and GetGrnDetails lists the
 * goods receipts of one order, with each listed number wired to the script function OnPOSpanClick.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using Ajax;
using NsCAPDAL;

public partial class Stores_ReceiptsReport : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registration runs only on the first request, and postbacks skip it.
        if (!IsPostBack)
        {
            Ajax.Utility.RegisterTypeForAjax(typeof(Stores_ReceiptsReport));
        }
    }

    /// <summary>
    /// All three filters are passed as 0. Unlike the other lookups, a null or empty table returns
    /// an empty string rather than a select, so the caller gets nothing to insert.
    /// </summary>
    [AjaxMethod()]
    public string getSuppliers()
    {

        CAPStoresDAL _DAL = new CAPStoresDAL();
        StringBuilder _sb = new StringBuilder();
        DataTable _dt = _DAL.GetSuppliers(0, 0, 0);
        if (_dt != null && _dt.Rows.Count > 0)
        {
            _sb.Append("<select id='ddlSupplier' >");
            _sb.Append("<option value='0'>--Select--</option>");

            foreach (DataRow _row in _dt.Rows)
            {
                _sb.Append("<option value='" + HttpUtility.HtmlEncode(_row["SupplierID"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["SupplierName"].ToString()) + "</option>");
            }
            _sb.Append("</Select>");
        }
        return _sb.ToString();
    }
    /// <summary>
    /// The leading value-0 option marks no choice, and changing the selection calls the script
    /// function getSubCategories.
    /// </summary>
    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL _DAL = new CAPStoresDAL();
        DataTable _dt = _DAL.getCategories();
        StringBuilder _sb = new StringBuilder();

        _sb.Append("<select id='ddlCategories'  onchange='getSubCategories();' >");
        _sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow _row in _dt.Rows)
        {
            _sb.Append("<option  value='" + HttpUtility.HtmlEncode(_row["CatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["CatName"].ToString()) + "</option>");
        }
        _sb.Append("</select>");

        return _sb.ToString();
    }
    /// <summary>
    /// Changing the selection calls getItems. That script call uses the parameterless server method
    /// below, so the chosen sub-category is not passed to the item query here.
    /// </summary>
    [AjaxMethod()]
    public string getSubCategories(Int32 CatId)
    {
        CAPStoresDAL _DAL = new CAPStoresDAL();
        DataTable _dt = _DAL.getSubCategories(CatId);
        StringBuilder _sb = new StringBuilder();

        _sb.Append("<select id='ddlSubCategories' onchange='getItems();'>");
        _sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow _row in _dt.Rows)
        {
            _sb.Append("<option  value='" + HttpUtility.HtmlEncode(_row["SubCatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["SubCatName"].ToString()) + "</option>");
        }
        _sb.Append("</select>");

        return _sb.ToString();
    }
    /// <summary>
    /// Passes 0 for both category and sub-category, so the item list does not follow the category
    /// dropdowns. Its onchange calls getPos to load the orders for the chosen item.
    /// </summary>
    [AjaxMethod()]
    public string getItems()
    {
        CAPStoresDAL _DAL = new CAPStoresDAL();
        DataTable _dt = _DAL.getItems(0, 0);
        StringBuilder _sb = new StringBuilder();

        _sb.Append("<select id='ddlItem' onchange='getPos()'  >");
        _sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow _row in _dt.Rows)
        {
            _sb.Append("<option  value='" + HttpUtility.HtmlEncode(_row["ItemId"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["ItemName"].ToString()) + "</option>");
        }
        _sb.Append("</select>");

        return _sb.ToString();
    }
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string getPos(int SupplierId, int ItemId)
    {
        CAPStoresDAL _DAL = new CAPStoresDAL();
        StringBuilder _sb = new StringBuilder();

        // The department stays 0 when LevelId is absent. Otherwise DepartmentId is parsed from
        // session, which requires it to be set whenever LevelId is, and level "1" swaps in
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
        // A department of 0 covers both a missing LevelId and a session DepartmentId of 0, and
        // either case gives the session-expired span.
        if (_DepartmentId > 0)
        {
            DataTable _dt = _DAL.GetPos(SupplierId, ItemId, _DepartmentId);
            if (_dt != null && _dt.Rows.Count > 0)
            {
                // ToTable with distinct set to true keeps only the two named columns and drops
                // duplicate rows. For example, three rows for order 7 become one option.
                _dt = _dt.DefaultView.ToTable(true, "PurchaseOrderId", "PurchaseOrderNo");
            }
            // When no orders are found in a valid session, the method returns an empty string
            // rather than an empty select.
            if (_dt != null && _dt.Rows.Count > 0)
            {
                _sb.Append("<select id='ddlPos' style='width: 250px;'>");
                // Here value 0 is labelled --All--, so a request with order 0 asks for every order
                // rather than for no choice.
                _sb.Append("<option value='0'>--All--</option>");

                foreach (DataRow _row in _dt.Rows)
                {
                    _sb.Append("<option value='" + HttpUtility.HtmlEncode(_row["PurchaseOrderId"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["PurchaseOrderNo"].ToString()) + "</option>");
                }
                _sb.Append("</Select>");
            }
        }
        else
        {
            _sb.Append("<span class='spanLink'>Sorry, your session has expired</span>");
        }
        return _sb.ToString();
    }

    /// <summary>
    /// A multi-select that uses each GRN number as both value and text, with no leading entry. When
    /// there are no rows, it holds a single value-0 option saying nothing was found.
    /// </summary>
    [AjaxMethod()]
    public string getGrnNo(int PoId)
    {
        CAPStoresDAL _DAL = new CAPStoresDAL();
        DataTable _dt = _DAL.GetGrnNo(PoId);
        StringBuilder _sb = new StringBuilder();

        _sb.Append("<select id='ddlItem' multiple='multiple'  style='width:80%' >");
        foreach (DataRow _row in _dt.Rows)
        {
            _sb.Append("<option  value='" + HttpUtility.HtmlEncode(_row["GrnNo"].ToString()) + "'>" + HttpUtility.HtmlEncode(_row["GrnNo"].ToString()) + "</option>");
        }
        if (_dt.Rows.Count == 0)
        {
            _sb.Append("<option value='0' >--No Items Found --</option>");
        }
        _sb.Append("</select>");

        return _sb.ToString();
    }

    /// <summary>
    /// The department is resolved from session as in getPos. A result of 0 returns the
    /// session-expired span without querying.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GetResults(Int32 SupplierId, Int32 ItemId, Int32 PoId, string FromDate, string ToDate, string _Type)
    {
        StringBuilder _sb = new StringBuilder();
        string _Heading = "RECEIPT REPORT ";

        Int32 _DepartmentId = 0;
        if (System.Web.HttpContext.Current.Session["LevelId"] != null)
        {
            _DepartmentId = int.Parse(System.Web.HttpContext.Current.Session["DepartmentId"].ToString());
            if (System.Web.HttpContext.Current.Session["LevelId"].ToString() == "1")
            {
                _DepartmentId = General.GetAdminDepartmentId();
            }
        }
        if (_DepartmentId > 0)
        {
            CAPStoresDAL _DAL = new CAPStoresDAL();
            // The dates are converted by General.DateConversion before they reach the data layer.
            FromDate = General.DateConversion(FromDate);
            ToDate = General.DateConversion(ToDate);
            DataSet _ds = _DAL.GetReceitsBySupplierItemAndPo(SupplierId, ItemId, _DepartmentId, PoId, FromDate, ToDate, _Type);
            // Only table 0 is checked for rows, yet the department name is read from the first row
            // of table 2. The data set must therefore hold a third table with at least one row
            // whenever table 0 has rows.
            if (_ds != null && _ds.Tables.Count > 0 && _ds.Tables[0].Rows.Count > 0)
            {
                string department = HttpUtility.HtmlEncode(_ds.Tables[2].Rows[0]["DepartmentName"].ToString());
                string[] headings = { "Department" };
                string[] dataTerms = { department };
                _sb.Append(General.ReportHead(_Heading, headings, dataTerms));

                _sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
                _sb.Append("<tr style='background-color:White' class='reportHeading1'>");
                DataTable _dt = _ds.Tables[0];
                Int32 i = 1;
                _sb.Append("<td style='width:5%'>S.No.</td>");
                _sb.Append("<td style='width:50%;text-align:left; 'nowrap='nowrap'>PO No</td>");
                _sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >PO Date</td>");
                // The quantity and unit-rate columns appear only when an item is chosen without a
                // supplier. The same test is repeated for every row and for the total row so the
                // cells line up under the headings.
                if (ItemId > 0 && SupplierId == 0)
                {
                    _sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Quantity</td>");
                    _sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Unit Rate</td>");
                    _sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Value</td>");
                }
                else
                {
                    _sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Order Value</td>");
                }
                _sb.Append("</tr>");
                Double _Total = 0.0;
                foreach (DataRow _row in _dt.Rows)
                {

                    _sb.Append("<tr class='gvItemStyleNew'>");
                    _sb.Append("<td>" + i.ToString() + "</td>");

                    // The order id is JavaScript-string-encoded for the quoted script argument and
                    // then attribute-encoded because it sits inside a double-quoted onclick
                    // attribute. The visible order number is only HTML-encoded.
                    _sb.Append("<td><span class='spanLink' onclick=\"OnPOSpanClick('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(_row["PurchaseOrderId"].ToString())) + "')\">" + HttpUtility.HtmlEncode(_row["PurchaseOrderNo"].ToString()) + "</span></td>");
                    _sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(_row["PODate"].ToString()) + "</td>");
                    if (ItemId > 0 && SupplierId == 0)
                    {
                        _sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(_row["Quantity"].ToString()) + "</td>");
                        _sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(_row["UnitRate"].ToString()) + "</td>");
                    }
                    // TotalValue is parsed from its string form, so a DBNull value, which becomes
                    // an empty string, makes double.Parse throw.
                    double total = double.Parse(_row["TotalValue"].ToString());
                    // The format's three sections handle positive, negative and zero values. Under
                    // a culture that uses comma grouping and a period decimal, 1234.5 gives
                    // 1,234.50, -42 gives (42.00) and 0 gives 0.00.
                    _sb.Append("<td style='text-align:right;'>" + string.Format("{0:#,##0.00;(#,##0.00);0.00}", total) + "</td>");
                    _Total += total;

                    _sb.Append("</tr>");
                    i++;
                }

                _sb.Append("<tr class='gvHeaderStyle'>");
                // A colspan of 5 spans S.No., PO No, PO Date, Quantity and Unit Rate, and a
                // colspan of 3 spans the first three, so Grand Total always lands beside the value
                // column.
                if (ItemId > 0 && SupplierId == 0)
                {
                    _sb.Append("<td colspan='5'>Grand Total</td>");
                }
                else
                {
                    _sb.Append("<td colspan='3'>Grand Total</td>");
                }
                _sb.Append("<td style='text-align:right;'>" + string.Format("{0:#,##0.00;(#,##0.00);0.00}", _Total) + "</td>");

                _sb.Append("</tr>");
                _sb.Append("</table>");

            }
            else
            {
                // The not-found output has no report head, so the department name is not shown.
                _sb.Append("<table width='100%' cellspacing='1' cellpadding='2'><tr>");
                _sb.Append("<td style='height:25px;'>Sorry! No Items Found.</td>");
                _sb.Append("</tr></table>");
            }
        }
        else
        {
            _sb.Append("<span class='spanLink'>Sorry, your session has expired</span>");
        }
        return _sb.ToString();
    }

    /// <summary>
    /// Uses the same session department rule as GetResults, but the query is filtered only by PoId
    /// and department.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string GetGrnDetails(int PoId)
    {
        StringBuilder _sb = new StringBuilder();
        string _Heading = "RECEIPT REPORT ";

        Int32 _DepartmentId = 0;
        if (System.Web.HttpContext.Current.Session["LevelId"] != null)
        {
            _DepartmentId = int.Parse(System.Web.HttpContext.Current.Session["DepartmentId"].ToString());
            if (System.Web.HttpContext.Current.Session["LevelId"].ToString() == "1")
            {
                _DepartmentId = General.GetAdminDepartmentId();
            }
        }
        if (_DepartmentId > 0)
        {
            CAPStoresDAL _DAL = new CAPStoresDAL();
            DataSet _ds = _DAL.GetGrnDetails(PoId, _DepartmentId);
            if (_ds != null && _ds.Tables.Count > 0 && _ds.Tables[0].Rows.Count > 0)
            {
                // As in GetResults, the department name comes from table 2 while only table 0 is
                // checked, so table 2 must have a row whenever table 0 does.
                string department = HttpUtility.HtmlEncode(_ds.Tables[2].Rows[0]["DepartmentName"].ToString());

                string[] headings = { "Department" };
                string[] dataTerms = { department };
                _sb.Append(General.ReportHead(_Heading, headings, dataTerms));

                _sb.Append("<table width='100%' cellspacing='1' cellpadding='2' style='background-color:Gray'>");
                _sb.Append("<tr style='background-color:White' class='reportHeading1'>");
                DataTable _dt = _ds.Tables[0];
                Int32 i = 1;
                _sb.Append("<td style='width:5%'>S.No.</td>");
                _sb.Append("<td style='width:50%;text-align:left; 'nowrap='nowrap'>GRN</td>");
                _sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Date</td>");
                _sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Bill No</td>");
                _sb.Append("<td style='width:15%;text-align:center;' nowrap='nowrap' >Value</td>");
                
                _sb.Append("</tr>");
                Double _Total = 0.0;
                foreach (DataRow _row in _dt.Rows)
                {

                    _sb.Append("<tr class='gvItemStyleNew'>");
                    _sb.Append("<td>" + i.ToString() + "</td>");

                    // The GRN number is handed to the same OnPOSpanClick handler as the order
                    // links, with the same two-step encoding for the script argument inside the
                    // attribute.
                    _sb.Append("<td><span class='spanLink' onclick=\"OnPOSpanClick('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(_row["GrnNo"].ToString())) + "')\">" + HttpUtility.HtmlEncode(_row["GrnNo"].ToString()) + "</span></td>");
                    _sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(_row["GrnDate"].ToString()) + "</td>");
                    _sb.Append("<td style='text-align:center'>" + HttpUtility.HtmlEncode(_row["BillNo"].ToString()) + "</td>");

                    // The Total column is parsed and summed in the same way as TotalValue in
                    // GetResults, with the same three-section display format.
                    double total = double.Parse(_row["Total"].ToString());
                    _sb.Append("<td style='text-align:right;'>" + string.Format("{0:#,##0.00;(#,##0.00);0.00}", total) + "</td>");
                    _Total += total;

                    _sb.Append("</tr>");
                    i++;
                }

                _sb.Append("<tr class='gvHeaderStyle'>");
                // A colspan of 4 spans S.No., GRN, Date and Bill No, which places the grand total
                // under the Value column.
                _sb.Append("<td colspan='4'>Grand Total</td>");
                _sb.Append("<td style='text-align:right;'>" + string.Format("{0:#,##0.00;(#,##0.00);0.00}", _Total) + "</td>");

                _sb.Append("</tr>");
                _sb.Append("</table>");

            }
            else
            {
                _sb.Append("<table width='100%' cellspacing='1' cellpadding='2'><tr>");
                _sb.Append("<td style='height:25px;'>Sorry! No Items Found.</td>");
                _sb.Append("</tr></table>");
            }
        }
        else
        {
            _sb.Append("<span class='spanLink'>Sorry, your session has expired</span>");
        }
        return _sb.ToString();
    }
}
