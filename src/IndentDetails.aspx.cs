/*
 * Serves an indent-issue page whose client script calls three Ajax methods. One lists a
 * department's indents as an HTML table. One renders the item rows of a chosen indent with
 * editable issue quantities. One passes the selected items, quantities and remarks to the stores
 * data layer for saving. Page_Load only fills the department dropdown and hooks the client events
 * on first load, and each Ajax method creates its own data-layer object and returns markup or a
 * result string rather than touching page controls.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPBO;
using NsCAPDAL;
using Ajax;
using System.Text;
public partial class Stores_IndentDetails : System.Web.UI.Page
{
    CAPStoresDAL dalStores;
    CAPAdminDAL dalAdmin;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs only on the first request, not on postbacks.
        if (!IsPostBack)
        {
            // Registers this class with the Ajax library so its AjaxMethod members can be called
            // from client script.
            Ajax.Utility.RegisterTypeForAjax(typeof(Stores_IndentDetails));
            
            dalAdmin = new CAPAdminDAL();
            ddlDepartment.DataTextField = "DepartmentName";
            ddlDepartment.DataValueField = "DepartmentId";
            ddlDepartment.DataSource = dalAdmin.GetDepartments(0);
            ddlDepartment.DataBind();
            // The placeholder is inserted after DataBind so it stays first in the list, and its
            // value is 0.
            ddlDepartment.Items.Insert(0, new ListItem("--Select Department--", "0"));
            ddlDepartment.Attributes.Add("onchange", "GetIndentsForIssue()");
            // Hooks the body element of the master page so the client permissions script runs once
            // the page has loaded.
            HtmlGenericControl storesBody = (HtmlGenericControl)(Master.FindControl("StoresBody"));
            storesBody.Attributes.Add("onload", "GetPermissions();");
        }
    }
    /// <summary>
    /// Returns a table of indents for Deptid with a view icon per row that calls the client
    /// GetIndentDetails; the Department Name column appears only when Deptid is positive, and an
    /// empty result gives a single "No indents" row.
    /// </summary>
    [AjaxMethod()]
    public string GetIndents(int Deptid)
    {
        dalStores = new CAPStoresDAL();
        DataTable dt=dalStores.GetIndentDetailsByDept(Deptid);
        StringBuilder sb = new StringBuilder();
        sb.Append("<table class='popupTable' width='80%' cellspacing='0' cellpadding='2' id='tblIndents'>");
        sb.Append("<tr class='gvHeaderStyle'>");
        sb.Append("<td>Indent No</td>");
        sb.Append("<td>Indent Date</td>");
        if (Deptid > 0)
        {
            sb.Append("<td>Department Name</td>");
        }
        sb.Append("<td></td>");
        sb.Append("</tr>");
        if (dt.Rows.Count > 0)
        {
            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<tr class='gvItemStyleNew'>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["IndentId"].ToString()) + "</td>");
                    sb.Append("<td>" + HttpUtility.HtmlEncode(dr["IndentDate"].ToString()) + "</td>");
                    if (Deptid > 0)
                    {
                        sb.Append("<td>" + HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()) + "</td>");
                    }
                    // The indent id is written into the click handler so the details view knows
                    // which indent to load.
                    sb.Append("<td><div class='viewimage' onclick=\"GetIndentDetails(" + dr["IndentId"].ToString() + ")\"></div></td>");
                sb.Append("</tr>");
            }
        }
        else
        {
            sb.Append("<tr class='gvItemStyleNew'>");
            sb.Append("<td> No indents </td>");
            sb.Append("</tr>");
        }
        sb.Append("</table>");
        return sb.ToString();
    }

    /// <summary>
    /// Returns an item table for IndentId, or an empty string when the indent has no rows; AllowNew
    /// false disables every checkbox and hides the Save button, giving a read-only view.
    /// </summary>
    [AjaxMethod()]
    public string GetIndentDetails(int IndentId,bool AllowNew)
    {
        dalStores = new CAPStoresDAL();
        DataTable dt = dalStores.GetIndentDetails(IndentId);
        StringBuilder sb = new StringBuilder();
        if (dt.Rows.Count > 0)
        {
            sb.Append("<table width='100%' class='popupTable' cellspacing='0' cellpadding='2' id='tblItems'>");
            sb.Append("<tr class='gvHeaderStyle'>");
            sb.Append("<td><input type='checkbox' id='chkHead' onclick=OnClickHeaderCheckBox('tblItems',1,this) " + (!AllowNew ? "disabled='disabled'" : "") + "></td>");
            sb.Append("<td align='left'>Item Name</td>");
            sb.Append("<td align='center'>Units</td>");
            sb.Append("<td align='left'>Purpose</td>");
            sb.Append("<td colspan='4' align='center'>Quantity</td>");
            sb.Append("<td align='left'>Remarks</td>");
            sb.Append("</tr>");
            sb.Append("<tr class='gvHeaderStyle'>");
            sb.Append("<td colspan='4'></td>");
            sb.Append("<td align='center'>Indent</td>");
            sb.Append("<td align='center'>Issued</td>");
            sb.Append("<td align='center'>Avail</td>");
            sb.Append("<td align='center'>Issuing</td>");
            sb.Append("<td></td>");
            sb.Append("</tr>");
            // rowno is the 1-based row index passed to RowCheckBoxClick, so the client can tell
            // which row was ticked.
            int rowno = 1;
            string ItemId="";
            double indentqty,issuedqty;
            foreach (DataRow dr in dt.Rows)
            {
                ItemId = HttpUtility.HtmlEncode(dr["ItemId"].ToString());
                indentqty = Double.Parse(dr["Quantity"].ToString());
                // A null issued quantity counts as 0 so the outstanding quantity below can still
                // be computed.
                issuedqty = Double.Parse(dr["QuantityIssued"] == DBNull.Value  ? "0" : dr["QuantityIssued"].ToString());
                sb.Append("<tr name='" + ItemId + "'>");
                // Items with no available stock get a disabled checkbox, so they cannot be
                // selected for issue.
                sb.Append("<td><input type='checkbox' "+(Convert.ToDouble(dr["availqty"])<=0? "disabled='disabled'":string.Empty)+" id='chkSelect' onclick='RowCheckBoxClick(" + rowno.ToString() + ",this)' " + (!AllowNew ? "disabled='disabled'" : "") + " ></td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</td>");
                sb.Append("<td align='center'>" + HttpUtility.HtmlEncode(dr["UnitName"].ToString()) + "</td>");
                sb.Append("<td>" + HttpUtility.HtmlEncode(dr["Purpose"].ToString()) + "</td>");
                sb.Append("<td align='center'>" + indentqty.ToString() + "</td>");
                sb.Append("<td align='center'>" + issuedqty.ToString() + "</td>");
                sb.Append("<td align='center'>" + HttpUtility.HtmlEncode(dr["availqty"].ToString()) + "</td>");
                // The issuing box starts at the outstanding quantity, indent minus issued; e.g. 10
                // indented and 4 issued gives 6. Its id ends with the item id so script can pair
                // it with its row.
                sb.Append("<td align='center'><input type='text' onfocus=\"selectContent(this)\" onblur='validateEmpty(this)' id='txtqty_" + ItemId + "' style='width:50px;text-align:center' disabled='disabled' value='" + System.Convert.ToString(indentqty - issuedqty) + "' /></td>");
                sb.Append("<td align='left'><input type='text' id='txtremarks_" + ItemId + "' disabled='disabled' style='width:95%'/></td>");
                sb.Append("</tr>");
                rowno += 1;
            }
            // A single Save row spans all nine columns.
            sb.Append("<tr><td  align='center' colspan='9'><input type='button' class='buttonStyle' value='Save' onclick='OnIssueSaveClick()' style='display:" + (AllowNew ? "block" : "none") + "' /></td></tr>");
            sb.Append("</table>");
        }
        return sb.ToString();
    }
    /// <summary>
    /// Forwards the id, quantity and remarks strings unchanged to IssuesToDepartment and returns
    /// its result string to the caller.
    /// </summary>
    [AjaxMethod()]
    public string SaveClick(int IndentId, string StrItemIds, string StrItemQtys,string StrRemarks)
    {
        dalStores = new CAPStoresDAL();
        string blnSave=dalStores.IssuesToDepartment(IndentId, StrItemIds, StrItemQtys, StrRemarks);
        return blnSave;
    }
}
