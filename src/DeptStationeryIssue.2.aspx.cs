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
using NsCap.Core;
using NsCap.Core.SupportClasses;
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

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            dalStores = new CAPStoresDAL();
            dalAdmin = new CAPAdminDAL();
            boAdmin = new CAPAdminBO();
            dtpSI.Value = (DateTime.Now).ToString(ddmmyyyy);
            gvItems.DataSource = dalStores.GetAllStationerys();
            gvItems.DataBind();
            boAdmin.StationeryTypeId = 0;
            boAdmin.CreatedBy = 0;
           
            DataView dvStationery = new DataView(dalAdmin.GetStationeryTypes(boAdmin.StationeryTypeId, boAdmin.CreatedBy));
            dvStationery.RowFilter = "Canbeissued=1";
            gvItems.DataSource = dvStationery.ToTable();
            gvItems.DataBind();

        }
    }
    public List<string> AllDepts(int DepId, int Level, List<string> Names)
    {
        isLoginValid();
        for (int i = 0; i <= Level; i++)
        {
            Names.Add("&nbsp;&nbsp;");
        }
        DataSet ds = new DataSet();
        dalAdmin = new CAPAdminDAL();
        ds = dalAdmin.GetDepartments(DepId);
        DataTable dt = ds.Tables[0];
        if (dt.Rows.Count > 0)
        {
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
    protected void btnSave_Click(object sender, EventArgs e)
    {
        try
        {
            dalStores = new CAPStoresDAL();
            int intResult;
            intResult = isDateValid(Convert.ToDateTime(dtpSI.Value));
            if (intResult == 0)
            {


                string queryString = "";
                string[] arr = new string[gvItems.Rows.Count];
                for (int i = 0; i < gvItems.Rows.Count; i++)
                {
                    CheckBox ch = (CheckBox)gvItems.Rows[i].FindControl("chkSelect");
                    if (ch.Checked == true)
                    {
                        TextBox txt = (TextBox)gvItems.Rows[i].FindControl("txtQty");
                        TextBox txtremarks = (TextBox)gvItems.Rows[i].FindControl("txtRemarks");
                        queryString += "," + gvItems.DataKeys[i].Value.ToString() + "," + txt.Text + "," + txtremarks.Text;
                       
                    }
                }
                queryString = queryString.Remove(0, 1);
                arr = queryString.Split(',');

                for (int i = 0; i < arr.Length; i += 3)
                {

                    string Id_s = arr[i].Trim();
                    string Qty = arr[i + 1].Trim();
                    string Remarks = arr[i + 2].Trim();
                    intResult = dalStores.IssueStationeryToDepartment((Convert.ToInt32(Profile.UserName)), (Convert.ToInt32(Id_s)), (Convert.ToDateTime(dtpSI.Value)), (Convert.ToDecimal(Qty)), Remarks);
                  
                }
                if (intResult == -1 | intResult == 1)
                {                    
                    Clear();          
                    ClientScript.RegisterStartupScript(Page.GetType(), "Window_Onload", "alert('Stationery issued Successfully');", true);
                }

            }
            else
                ClientScript.RegisterStartupScript(Page.GetType(), "Window_Onload", "alert('"+dataValidation.DateValidation+"');", true);
        }
        catch (Exception ex)
        {
            ((Label)Master.FindControl("lblError")).Text = ex.Message;
        }
        finally
        {
            Profile.SaveProfile();
            if (dalStores != null)
                dalStores = null;
            if (dalAdmin != null)
                dalAdmin = null;
        }
    }
    public void Clear()
    {
        dtpSI.Value = (DateTime.Now).ToString(ddmmyyyy);

    }
}
