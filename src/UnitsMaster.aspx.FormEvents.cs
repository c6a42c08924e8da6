/*
 * Handles the unit master form: toggling the formula checkbox shows the formula panel and its
 * validators, and saving sends the unit fields to the stores data layer, reports a duplicate or an
 * exception in the master page's error label, then always resets the form.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPBO;
using NsCAPDAL;

public partial class Stores_UnitsMaster : System.Web.UI.Page
{
    CAPStoresDAL dalStores;

    protected void chkFormula_CheckedChanged(object sender, EventArgs e)
    {
        panIsFormula.Visible = chkFormula.Checked;
        rfvmeasurment.Enabled = chkFormula.Checked;
        rfvFr.Enabled = chkFormula.Checked;
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        dalStores = new CAPStoresDAL();
        int ReturnVal = 0;
        try
        {
            // The user id comes from Profile.UserName parsed as an integer; a return value of 5
            // means the code or name is already taken.
            ReturnVal = dalStores.SaveUnit(txtCode.Text, txtName.Text, txtMeasurment.Text, txtfrmls.Text, Convert.ToInt32(Profile.UserName));
            if(ReturnVal==5)
                ((Label)Master.FindControl("lblError")).Text = "Code Or Name Already Exists";
        }
        catch (Exception ex)
        {
            ((Label)Master.FindControl("lblError")).Text = ex.Message;
        }
        finally
        {
            Profile.SaveProfile();
            clear();
            btnSave.Text = "Save";
            if (dalStores != null)
                dalStores = null;
        }

    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        Profile.SaveProfile();
        clear();
        btnSave.Text = "Save";
    }

    void clear()
    {
        txtCode.Text = "";
        txtName.Text = "";
        txtMeasurment.Text = "";
        txtfrmls.Text = "";
        chkFormula.Checked = false;
        // Calling the handler directly hides the formula panel and disables its validators to
        // match the unchecked box.
        chkFormula_CheckedChanged(chkFormula, EventArgs.Empty);
    }
}
