/*
 * Lets a department record stationery issues from a grid, with the same steps as the miscellaneous
 * issue page but stationery tables. On first load the date box is prefilled with today's date and
 * the grid is bound from GetStationeryItems. The save button runs SISaveClick in the browser
 * first. Saving copies each checked row's DataKeys id, quantity and purpose into a DataTable. That
 * table goes with the converted date and the session's department to InsertStationeryIssues.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Data;

public partial class DeptStationeryIssue : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
     private CAPStoresDAL dalStationery;
    protected Label lblError;
    protected HtmlInputText dtpSI;
    protected GridView gvItems;
    protected Button btnSave;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Cleared first on every request so that a message from an earlier postback does not
        // linger.
        lblError.Text = "";

        if (!IsPostBack)
        {
            dtpSI.Value = (DateTime.Now).ToString(ddmmyyyy);
            try
            {
                dalStationery = new CAPStoresDAL();
                gvItems.DataSource = dalStationery.GetStationeryItems();
                gvItems.DataBind();
            }
            catch (Exception ex)
            {
                // Load failures show with an 'Error:' prefix, while save failures below show the
                // bare exception message.
                lblError.Text = "Error:" + ex.Message;
            }
            btnSave.Attributes.Add("onclick", "return SISaveClick()");
        }
    }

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
            // Unlike the miscellaneous page, this row handler receives the click event rather than
            // the checkbox itself.
            chkSelect.Attributes.Add("onclick", "SIRowCheckBoxClick(" + e.Row.RowIndex.ToString() + ",event)");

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
            
            dt.Columns.Add("StationeryID", typeof(System.Int32));

            dt.Columns.Add("QuantityIssued", typeof(System.Int32));
            dt.Columns.Add("Purpose", typeof(System.String));

            DataRow dr;
            try
            {
                foreach (GridViewRow gvr in gvItems.Rows)
                {
                    CheckBox chkSelect = (CheckBox)gvr.FindControl("chkSelect");

                    if (chkSelect != null && chkSelect.Checked)
                    {
                        TextBox txtQty = (TextBox)gvr.FindControl("txtQty");
                        TextBox txtRemarks = (TextBox)gvr.FindControl("txtRemarks");
                        dr = dt.NewRow();
                        dr["StationeryID"] = gvItems.DataKeys[gvr.RowIndex].Value;
                        // The quantity text is converted to the Int32 column on assignment. Text
                        // that is not an integer makes this throw, and the catch below shows the
                        // message.
                        dr["QuantityIssued"] = txtQty.Text;
                        dr["Purpose"] = txtRemarks.Text;
                        dt.Rows.Add(dr);
                       
                    }
                }

                dalStationery = new CAPStoresDAL();
                lblError.Text = dalStationery.InsertStationeryIssues(General.DateConversion(dtpSI.Value), dt, deptId);
                // Empty text from the DAL marks success and triggers a rebind that resets the
                // grid.
                if (lblError.Text == "")
                {
                    gvItems.DataSource = dalStationery.GetStationeryItems();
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
