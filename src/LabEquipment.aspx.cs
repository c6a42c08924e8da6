/*
 * Manages laboratory equipment for the session's department. On first load, Page_Load fills
 * ddlLabs with the department's labs, adds a "-Select Lab-" row with id 0 at the top, and wires
 * the change event to _loadEquipments. LoadEquipTypes then renders the chosen lab's equipment
 * list, showing or hiding the edit and delete icons according to the flags passed in.
 * SaveEquipment, DeleteEquipType and ShowEquipmentDetails pass straight through to the data layer.
 * Each method assigns a fresh CAPStoresDAL to objStores before using it, so none depends on
 * another having set it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NsCAPDAL;
using System.Text;
using Ajax;

public partial class LabEquipment : System.Web.UI.Page
{
    private CAPStoresDAL objStores;
    protected void Page_Load(object sender, EventArgs e)
    {
        Utility.RegisterTypeForAjax(typeof(LabEquipment));
        if (!IsPostBack)
        {
            int intDeptId = 0;
            // Without DepartmentId in session, the lab dropdown is left unbound.
            if (Session["DepartmentId"] != null)
            {
                intDeptId = Convert.ToInt32(Session["DepartmentId"]);
                objStores = new CAPStoresDAL();
                DataTable dtLabs = objStores.GetLabsByDepartment(intDeptId);
                if (dtLabs != null)
                {
                    // The extra row is inserted at index 0 of the returned table, so the first
                    // option has value 0.
                    DataRow dr = dtLabs.NewRow();
                    dr["LabId"] = 0;
                    dr["LabName"] = "-Select Lab-";
                    dtLabs.Rows.InsertAt(dr, 0);
                    ddlLabs.DataTextField = "LabName";
                    ddlLabs.DataValueField = "LabId";
                    ddlLabs.DataSource = dtLabs;
                    ddlLabs.DataBind();
                    ddlLabs.Attributes.Add("onchange", "_loadEquipments()");
                }
            }
        }

    }

    [AjaxMethod()]
    public string LoadEquipTypes(int labId, bool AllowEdit, bool AllowDelete,bool AllowNew)
    {
        StringBuilder sbEquipList = new StringBuilder();
        objStores = new CAPStoresDAL();
        DataTable dtEquipments = objStores.GetEquipmentList(labId);
        int Cnt = dtEquipments.Rows.Count;
        if (AllowNew)
        {
            sbEquipList.Append("<table width='80%' cellspacing='0' cellpadding='2'><tr><td align='center'><input type='button' value='New Equipment' class='newbuttonStyle' onclick='_onNewClick()'/></td></tr></table>");

        }
        if (Cnt > 0)
        {
           
            sbEquipList.Append("<table id='tblEquipTypes' width='80%' cellspacing='0' cellpadding='2' class='popupTable'>");
            sbEquipList.Append("<tr class='gvHeaderStyle'>");
            sbEquipList.Append("<td style='width:5%'>Sl.No</td>");
            sbEquipList.Append("<td align='left'>Equipment Type</td>");
            sbEquipList.Append("<td align='center'>Install Date</td>");
            sbEquipList.Append("<td></td>");
            sbEquipList.Append("<td></td>");
            sbEquipList.Append("</tr>");
            for (int i = 0; i < Cnt; i++)
            {
                DataRow dr = dtEquipments.Rows[i];
                int EquipId = Convert.ToInt32(dr["EquipmentId"]);
                sbEquipList.Append("<tr>");
                sbEquipList.Append("<td>" + Convert.ToString(i + 1) + "</td>");
                // The title attribute shows the equipment id on hover.
                sbEquipList.Append("<td align='left' title='" + dr["EquipmentId"].ToString() + "'>" + HttpUtility.HtmlEncode(dr["EquipmentType"].ToString()) + "</td>");
                // A DBNull install date renders as an empty cell; other values use their default
                // ToString format.
                sbEquipList.Append("<td align='center'>" + (dr["InstallDate"] != DBNull.Value ? dr["InstallDate"].ToString() : "") + "</td>");
                // The edit and delete icons are always emitted with their click handlers; the
                // flags only toggle their display.
                sbEquipList.Append("<td><div class='editimage' onclick='_onEditClick(" + EquipId + ")' style='display:" + (AllowEdit ? "block" : "none") + "'></div></td>");
                sbEquipList.Append("<td><div class='deleteimage' onclick='_onDeleteClick(" + EquipId + ")' style='display:" + (AllowDelete ? "block" : "none") + "'></div></td>");
                sbEquipList.Append("</tr>");
            }
            sbEquipList.Append("</table>");
        }
        return sbEquipList.ToString();
    }
    [AjaxMethod()]
    public string SaveEquipment(int equipId, string equipType, string installDate,string contactName,string phoneNo,string mobileNo,string lastService,string nextService,string remarks,int labId)
    {
        objStores = new CAPStoresDAL();
        // All three date strings go through General.DateConversion, and the string returned by the
        // data layer is passed straight to the client.
        return objStores.InsertUpdateEquipmentType(equipId, equipType, General.DateConversion(installDate), contactName, phoneNo, mobileNo, General.DateConversion(lastService), General.DateConversion(nextService), remarks, labId);
        
    }
    [AjaxMethod()]
    public string DeleteEquipType(int EquipId)
    {
        objStores = new CAPStoresDAL();
        return objStores.DeleteEquipmentType(EquipId);
    }
    [AjaxMethod()]
    public DataTable ShowEquipmentDetails(int equipmentId)
    {
        objStores = new CAPStoresDAL();
        // This method returns a DataTable for the client script, unlike the HTML strings returned
        // by the other methods.
        return objStores.GetEquipmentDetails(equipmentId);
    }
}
