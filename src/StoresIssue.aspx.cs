/*
 * Renders the store-issue screen. A department chosen in a server dropdown drives Ajax calls that
 * list that department's indents, optionally filtered by category and subcategory. They then show
 * one indent's lines with quantities still to issue and post the issued quantities back. Page_Load
 * fills the department list and hooks client start-up on first load. The Ajax methods return HTML
 * fragments built from CAPStoresDAL queries, and SaveClick hands the client's strings straight to
 * the DAL.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using Ajax;
using System.Text;
using System.Web.SessionState;

public class StoresIssue : System.Web.UI.Page,IRequiresSessionState
{
    /// <summary>
    /// Server control from the page markup. Its value 0 is the "--Select--" entry inserted after
    /// binding.
    /// </summary>
    protected DropDownList ddlDepartment;
    /// <summary>
    /// Reassigned with a new CAPStoresDAL at the start of each method that uses it.
    /// </summary>
    private CAPStoresDAL dalStores;
    private CAPAdminDAL dalAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // All setup runs only on the first request, so the Ajax proxy registration is emitted only
        // then.
        if (!IsPostBack)
        {
            Ajax.Utility.RegisterTypeForAjax(typeof(StoresIssue));

            dalAdmin = new CAPAdminDAL();
            ddlDepartment.DataTextField = "DepartmentName";
            ddlDepartment.DataValueField = "DepartmentId";
            ddlDepartment.DataSource = dalAdmin.GetDepartments(0);
            ddlDepartment.DataBind();
            // Inserted after DataBind so the placeholder stays at index 0 above the bound
            // departments.
            ddlDepartment.Items.Insert(0, new ListItem("--Select--", "0"));
            ddlDepartment.Attributes.Add("onchange", "GetIndentsForIssue()");
            // Hooks GetPermissions to the master page's StoresBody element, which is cast without
            // a null check.
            HtmlGenericControl body = (HtmlGenericControl)this.Master.FindControl("StoresBody");
            body.Attributes.Add("onload", "GetPermissions();");
        }
    }

    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL dalStores = new CAPStoresDAL();
        DataTable dtCat = dalStores.getCategories();
        StringBuilder strBld = new StringBuilder();

        strBld.Append("<select id='ddlCategories'  onchange='getSubCategories();' style='width:98%' >");
        // Unlike the indent screen, 0 is labelled "--All--" here, as a filter choice for
        // GetIndents, not a required pick.
        strBld.Append("<option value='0' >--All--</option>");
        foreach (DataRow row in dtCat.Rows)
        {
            strBld.Append("<option  value='" + row["CatId"].ToString() + "'>" + HttpUtility.HtmlEncode(row["CatName"].ToString()) + "</option>");
        }
        strBld.Append("</select>");
        return strBld.ToString();
    }

    [AjaxMethod()]
    public string getSubCategories(int CatId)
    {
        CAPStoresDAL dalStores = new CAPStoresDAL();
        DataTable dt = dalStores.getSubCategories(CatId);
        StringBuilder strBld = new StringBuilder();

        // No change handler is attached, so picking a subcategory triggers no call of its own.
        strBld.Append("<select id='ddlSubCategories' style='width:98%' >");
        strBld.Append("<option value='0' >--All--</option>");
        // Rows are rendered for any CatId, including 0, in whatever the DAL returns.
        foreach (DataRow row in dt.Rows)
        {
            strBld.Append("<option  value='" + row["SubCatId"].ToString() + "'>" + HttpUtility.HtmlEncode(row["SubCatName"].ToString()) + "</option>");
        }
        strBld.Append("</select>");
        return strBld.ToString();
    }
    [AjaxMethod()]
    public string GetIndents(int Deptid, int CatId, int SubCatId)
    {
        dalStores = new CAPStoresDAL();
        // Category and subcategory ids are forwarded as received, 0 included.
        DataTable dt = dalStores.GetIndentsForIssue(Deptid, CatId, SubCatId);
        StringBuilder strBld = new StringBuilder();

        strBld.Append("<select  style='width:100%' id='ddlIndents' onchange='GetIndentDetails(this)'>");
        strBld.Append("<option value='0' >--Select--</option>");
        if (dt.Rows.Count > 0)
        {
            foreach (DataRow row in dt.Rows)
            {
                // IndentId is both the value and the visible text of each option.
                strBld.Append("<option value='" + row["IndentId"].ToString() + "'>" + row["IndentId"].ToString() + "</option>");
            }
        }
        strBld.Append("</select>");
        return strBld.ToString();
    }


    /// <summary>
    /// Builds the nine-column line table for one indent. AllowNew enables the checkboxes and shows
    /// the Save button.
    /// </summary>
    [AjaxMethod()]
    public string GetIndentDetails(int IndentId,bool AllowNew)
    {
        dalStores = new CAPStoresDAL();
        DataTable dt = dalStores.GetIndentDetails(IndentId);
        StringBuilder strBld = new StringBuilder();

        strBld.Append("<table class='gvStyleNew' width='100%' cellspacing='1' cellpadding='1' id='tblItems'>");
        strBld.Append("<tr class='gvHeaderStyle'>");
        strBld.Append("<td  style='width:1%'>ID</td>");
        strBld.Append("<td style='width:4%'><input type='checkbox' id='chkHead' onclick=OnClickHeaderCheckBox('tblItems',1,this) "+(!AllowNew ? "disabled='disabled'" : "")+"></td>");
        strBld.Append("<td style='width:22%'>Item Name</td>");
        strBld.Append("<td style='width:6%'>Units</td>");
        strBld.Append("<td style='width:9%' align='center'>Qty</br>(Indent)</td>");
        strBld.Append("<td style='width:20%'>Purpose</td>");
        strBld.Append("<td style='width:9%' align='center'>Qty</br>(Issued)</td>");
        strBld.Append("<td style='width:9%' align='center'>Qty</br>(Issuing)</td>");
        strBld.Append("<td >Remarks</td>");
        strBld.Append("</tr>");

        if (dt.Rows.Count > 0)
        {
            int i = 1;
            foreach (DataRow row in dt.Rows)
            {
                string id = row["ItemId"].ToString();
                // Quantity must be present and numeric, since double.Parse throws on the empty
                // string DBNull gives.
                double requirdQty = double.Parse(row["Quantity"].ToString());
                // A null issued quantity counts as 0, so a line with nothing issued yet still
                // renders.
                double issuedQty = double.Parse(row["QuantityIssued"] == DBNull.Value ? "0" : row["QuantityIssued"].ToString());
                strBld.Append("<tr class='gvItemStyleNew'>");
                strBld.Append("<td>" + id + "</td>");
                // i is the 1-based data row index, because the header is row 0 of tblItems.
                strBld.Append("<td><input type='checkbox' id='chkSelect' onclick='RowCheckBoxClick(" + i + ",this)' " + (!AllowNew ? "disabled='disabled'" : "") + "></td>");
                strBld.Append("<td>" + HttpUtility.HtmlEncode(row["ItemName"].ToString()) + "</td>");
                strBld.Append("<td>" + HttpUtility.HtmlEncode(row["UnitName"].ToString()) + "</td>");
                strBld.Append("<td align='right'>" + requirdQty.ToString() + "</td>");
                strBld.Append("<td>" + HttpUtility.HtmlEncode(row["Purpose"].ToString()) + "</td>");
                strBld.Append("<td style='text-align:right'>" + issuedQty.ToString() + "</td>");
                // Defaults the issuing box to the outstanding quantity, Quantity minus
                // QuantityIssued. For example, 10 ordered and 4 issued gives 6. The box id ends
                // with the ItemId, not the row number.
                strBld.Append("<td align='right'><input type='text' onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)' id='txtqty_" + id + "' style='width:75%;text-align:right' disabled='disabled' value='" + Convert.ToString(requirdQty - issuedQty) + "' /></td>");
                strBld.Append("<td><input type='text' id='txtremarks_" + id + "' disabled='disabled'/></td></tr>");
                ++i;
            }
        }
        else
        {
            strBld.Append("<tr class='gvItemStyleNew'>");
            // colspan 9 covers every header column.
            strBld.Append("<td height='35' colspan='9'>Sorry! No records found.</td>");
            strBld.Append("</tr>");
        }
        strBld.Append("</table>");
        // Save and Cancel appear only when the indent has lines. Save is still emitted when
        // AllowNew is false, but with display:none.
        if (dt.Rows.Count > 0)
        {
            strBld.Append("<table>");
            strBld.Append("<tr><td colspan='4' align='right'><input type='button' class='buttonStyle' value='Save' onclick='OnIssueSaveClick()' style='display:" + (AllowNew ? "block" : "none" )+ "' /></td>");
            strBld.Append("<td colspan='4' align='left'><input type='button' id='btnCancel' value='Cancel' class='buttonStyle' onclick='OnNewIssueClick()' /></td></tr>");
            strBld.Append("</table>");
        }
        return strBld.ToString();
    }
    [AjaxMethod()]
    public string SaveClick(int IndentId, string StrItemIds, string StrItemQtys, string StrRemarks)
    {
        dalStores = new CAPStoresDAL();
        // The three strings go to IssuesToDepartment unchanged, so their layout is whatever the
        // client and the DAL agree on. The DAL's result string goes back to the caller as is.
        string result = dalStores.IssuesToDepartment(IndentId, StrItemIds, StrItemQtys, StrRemarks);
        return result;
    }
}
