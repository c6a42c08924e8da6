/*
 * Lists and maintains measurement units through Ajax calls. Page_Load registers the Ajax methods
 * and sets the master body's onload to run _onBodyLoad() and getUnits() in the browser. getUnits
 * returns a New Unit button plus a table of units with optional edit and delete icons.
 * SaveEditDeleteUnits passes an id, name and transaction type to
 * CAPStoresDAL.InsertUpdateDeleteUnits and returns its message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using NsCAPDAL;
using System.Web.Profile;

public partial class Stores_UnitsMaster : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Ajax.Utility.RegisterTypeForAjax(typeof(Stores_UnitsMaster));
        HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
        // The null check lets the page load even if the master page has no StoresBody control;
        // onload is set on postbacks too.
        if (body != null)
        {
            body.Attributes.Add("onload", "_onBodyLoad(),getUnits()");
        }
    }
    [Ajax.AjaxMethod()]
    public string SaveEditDeleteUnits(int UnitId, string UnitName, string TranType)
    {
        string errMsg = "";
        CAPStoresDAL objStores = new CAPStoresDAL();
        // One DAL call covers insert, update and delete, chosen by TranType; its returned string
        // goes back to the client unchanged.
        errMsg = objStores.InsertUpdateDeleteUnits(UnitId, UnitName, TranType);               
        return errMsg;
    }

    [Ajax.AjaxMethod()]
    public string getUnits(bool AllowEdit, bool AllowDelete)
    {
        CAPStoresDAL objStores = new CAPStoresDAL();
        DataTable ds = objStores.getUnits();
        StringBuilder sbUnits = new StringBuilder();
        // The New Unit button is emitted even when no units exist.
        sbUnits.Append("<table width='60%' cellspacing='0' cellpadding='2'><tr><td align='left'><input type='button' value='New Unit' class='newbuttonStyle' onclick='OnNewItemClick()'/></td></tr></table>");
        if (ds.Rows.Count > 0)
        {
            sbUnits.Append("<table width='60%'  id='tblUnits' cellspacing='0' cellpadding='2' class='popupTable' >");
            sbUnits.Append("<tr class='gvHeaderStyle'>");
            sbUnits.Append("<td align='center'>Sl.No</td>");
            sbUnits.Append("<td align='left'>Unit Name</td>");
            sbUnits.Append("<td align='center'></td>");
            sbUnits.Append("<td align='center'></td>");
            sbUnits.Append("</tr>");
            int i = 1;
            foreach (DataRow drU in ds.Rows)
            {
                // The name attribute holds UnitId, so the row passed by OnEditUnits(this) carries
                // the id.
                sbUnits.Append("<tr name='" + drU["UnitId"].ToString() + "'>");
                sbUnits.Append("<td align='center'>" + i + "</td>");
                sbUnits.Append("<td align='left'>" + HttpUtility.HtmlEncode(drU["UnitName"].ToString()) + "</td>");
                // Unlike LabExperiments, disallowed icons are left out of the markup rather than
                // hidden.
                sbUnits.Append("<td align='center'>" + ((AllowEdit) ? "<div class='editimage' onclick='OnEditUnits(this)'></div>" : "") + "</td>");
                // "unitid" still finds the UnitId column, because DataRow lookup by name falls
                // back to a case-insensitive match.
                sbUnits.Append("<td align='center'> " + ((AllowDelete) ? "<div class='deleteimage' onclick='OnDeleteUnits(" + drU["unitid"].ToString() + ")'></div>" : "") + "</td>");
                sbUnits.Append("</tr>");
                i++;
            }
            sbUnits.Append("</table>");
        }
        return sbUnits.ToString();
    }
}
