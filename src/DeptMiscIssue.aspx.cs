/*
 * Lets a department record issues of miscellaneous items from a grid. The first request binds the
 * grid from GetOtherItems and makes the save button run OTSaveClick in the browser first.
 * RowDataBound attaches the client scripts that select rows and check quantities. On save, checked
 * rows are copied into a DataTable. That table goes with the converted issue date and the
 * session's department to InsertOtherItemsIssues, whose returned text becomes the message.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Data;

public class DeptMiscIssue : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    private CAPStoresDAL dalOthers;
    protected Label lblError;
    protected HtmlInputText dtpOT;
    protected GridView gvItems;
    protected Button btnSave;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared on every request, before the load, so an old message does not persist and a
        // load error still shows.
        lblError.Text = "";

        if (!IsPostBack)
        {
            dalOthers = new CAPStoresDAL();
            try
            {
                gvItems.DataSource = dalOthers.GetOtherItems();
                gvItems.DataBind();
            }
            catch (Exception ex)
            {
                lblError.Text = ex.Message;
            }
            btnSave.Attributes.Add("onclick", "return OTSaveClick()");
        }
    }

    /// <summary>
    /// The header checkbox acts on the whole grid through its ClientID. Data rows render with
    /// quantity and remarks disabled. OTRowCheckBoxClick and CheckQuantity both receive the row
    /// index of the row they act on.
    /// </summary>
    protected void gvItems_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header)
        {
            CheckBox chkall = (CheckBox)e.Row.FindControl("chkAll");
            chkall.Attributes.Add("onclick", "OnClickHeaderCheckBox('" + gvItems.ClientID + "',0,this)");
        }
        else if (e.Row.RowType == DataControlRowType.DataRow)
        {
            CheckBox chkSelect = (CheckBox)e.Row.FindControl("chkSelect");
            chkSelect.Attributes.Add("onclick", "OTRowCheckBoxClick(" + e.Row.RowIndex.ToString() + ",this)");
            TextBox txtQty = (TextBox)e.Row.FindControl("txtQty");
            TextBox txtRemarks = (TextBox)e.Row.FindControl("txtRemarks");

            txtQty.Attributes.Add("disabled", "true");
            txtQty.Attributes.Add("onblur", "CheckQuantity(" + e.Row.RowIndex.ToString() + ",this)");
            txtRemarks.Attributes.Add("disabled", "true");
        }
    }


    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (Session["DepartmentId"] != null)
        {
            // The direct cast requires DepartmentId to have been stored in session as an int.
            int deptId = (int)Session["DepartmentId"];
            
            DataTable dt = new DataTable();
            dt.Columns.Add("IssueId", typeof(System.Int32));
            
            dt.Columns.Add("ItemID", typeof(System.Int32));

            dt.Columns.Add("IssueQty", typeof(System.Int32));
            dt.Columns.Add("Purpose", typeof(System.String));

            DataRow dr;
            try
            {
                foreach (GridViewRow gvr in gvItems.Rows)
                {
                    CheckBox chkSelect = (CheckBox)gvr.FindControl("chkSelect");
                    // Only checked rows are saved, and the item id comes from the grid's DataKeys
                    // at the row's index rather than from a cell.
                    if (chkSelect != null && chkSelect.Checked)
                    {
                        TextBox txtQty = (TextBox)gvr.FindControl("txtQty");
                        TextBox txtRemarks = (TextBox)gvr.FindControl("txtRemarks");
                        dr = dt.NewRow();
                        dr["ItemID"] = gvItems.DataKeys[gvr.RowIndex].Value;
                        dr["IssueQty"] = txtQty.Text;
                        dr["Purpose"] = txtRemarks.Text;
                        dt.Rows.Add(dr);

                    }
                }

                dalOthers = new CAPStoresDAL();
                lblError.Text = dalOthers.InsertOtherItemsIssues(General.DateConversion(dtpOT.Value), dt, deptId);
                // An empty string from the DAL means success, and the grid is rebound so the saved
                // selections and entries are cleared. Any other text stays in lblError as the
                // error message.
                if (lblError.Text == "")
                {
                    gvItems.DataSource = dalOthers.GetOtherItems();
                    gvItems.DataBind();
                }
            }
            catch (Exception ex)
            {
                lblError.Text = ex.Message;
            }
        }
        else
        {
            lblError.Text = "Sorry, your session has expired";
        }
    }
}
