/*
 * Builds an indented department list by walking the department tree recursively through the admin
 * data layer, and resets the stationery issue date.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Collections.Generic;
using NsCAPBO;
using NsCAPDAL;
using Ajax;
using System.Data.SqlTypes;

public partial class DeptStationeryIssue : System.Web.UI.Page
{
    CAPStoresBO boStores;
    CAPStoresDAL dalStores;
    CAPAdminDAL dalAdmin;
    CAPAdminBO boAdmin;
    const string ddmmyyyy = "dd/MM/yyyy";

    /// <summary>
    /// Sends the browser to the sign-in handler when the session has no UserId; Response.Redirect
    /// ends the current response.
    /// </summary>
    void isLoginValid()
    {
        if (Session["UserId"] == null)
            Response.Redirect("~/SignIn.ashx");
    }

    /// <summary>
    /// Appends to Names and returns that same list: for each row GetDepartments returns for DepId,
    /// it adds padding entries, a "(code) name" label, then that department's subtree one level
    /// deeper.
    /// </summary>
    public List<string> AllDepts(int DepId, int Level, List<string> Names)
    {
        isLoginValid();
        for (int i = 0; i <= Level; i++)
        {
            Names.Add("&nbsp;&nbsp;");
        }
        dalAdmin = new CAPAdminDAL();
        DataTable dt = dalAdmin.GetDepartments(DepId);
        if (dt.Rows.Count > 0)
        {
            // Department 0 is the root, so its departments sit at level 0 with no padding.
            if (DepId == 0)
                Level = -1;
            Level = Level + 1;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["ParentDepartmentId"].ToString() != dr["DepartmentId"].ToString())
                {
                    for (int i = 0; i < Level; i++)
                    {
                        Names.Add("&nbsp;&nbsp;&nbsp;");
                    }
                    Names.Add("(" + dr["DepartmentCode"] + ") " + dr["DepartmentName"].ToString());
                }
                Names = AllDepts(Convert.ToInt32(dr["DepartmentId"]), Level, Names);
            }
        }
        return Names;
    }
    public void Clear()
    {
        dtpSI.Value = (DateTime.Now).ToString(ddmmyyyy);

    }
}
