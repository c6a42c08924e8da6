/*
 * Lets a user pick a lab and maintain its experiments through Ajax calls. On first load ddlLabs is
 * filled with the session department's labs, with a "Select" entry at -1, and its onchange runs
 * the client scripts GetExperiments() and getEquipments(). getEquipments returns a multi-select
 * list of the lab's equipment. GetExperiments returns an HTML table of the lab's experiments, with
 * edit and delete icons shown according to flags. SaveExperiment and DeleteExperiment pass changes
 * to CAPStoresDAL and return its string. Each Ajax method assigns a new CAPStoresDAL, so nothing
 * in objStores carries over between requests.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class LabExperiments : System.Web.UI.Page
{
   private NsCAPDAL.CAPStoresDAL objStores;
   protected void Page_Load(object sender, EventArgs e)
   {
       if (!IsPostBack)
       {
           // Registration happens only on the first load, not on postbacks.
           Ajax.Utility.RegisterTypeForAjax(typeof(LabExperiments));
           // With no DepartmentId in session, deptId stays 0 and is still passed to
           // GetLabsByDepartment.
           int deptId = 0;

           if (Session["DepartmentId"] != null)
           {
               deptId = Int32.Parse(Session["DepartmentId"].ToString());
           }
           objStores = new NsCAPDAL.CAPStoresDAL();
           ddlLabs.DataTextField = "LabName";
           ddlLabs.DataValueField = "LabId";
           ddlLabs.DataSource = objStores.GetLabsByDepartment(deptId);
           ddlLabs.DataBind();
           // The "Select" item is inserted after DataBind, because binding replaces the list items
           // and would drop it.
           ddlLabs.Items.Insert(0, new ListItem("Select", "-1"));
           ddlLabs.Attributes.Add("onchange", "GetExperiments();getEquipments()");           
       }
   }
   
   [Ajax.AjaxMethod()]
   public string getEquipments(int labid)
   {
       NsCAPDAL.CAPStoresDAL objStores = new NsCAPDAL.CAPStoresDAL();
       DataTable dtEquips = objStores.GetEquipmentList(labid);
       StringBuilder sbExquips = new StringBuilder();
       // The list's id, lstEquipment, is fixed; option values are attribute-encoded and labels
       // HTML-encoded.
       sbExquips.Append("<select id='lstEquipment'  multiple='multiple'  style='width:75%'>");
       foreach (DataRow dr in dtEquips.Rows)
       {
           sbExquips.Append("<option  value='" + HttpUtility.HtmlAttributeEncode(dr["EquipmentID"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["EquipmentType"].ToString()) + "</option>");
       }
       sbExquips.Append("</select><br/>Note : Press Ctrl to select more than one item");
       return sbExquips.ToString();
   }

   [Ajax.AjaxMethod()]
   public string SaveExperiment(int expId, int labId, string Experiment, string Description, string EquipIds)
   {
       // The experiment name is proper-cased before it is trimmed and saved.
       Experiment = General.ToProperCase(Experiment);
       objStores = new NsCAPDAL.CAPStoresDAL();
       // EquipIds is expected to end with a comma, e.g. "3,7," gives i = 3 and "3,7". With no
       // comma, i is -1 and Substring throws ArgumentOutOfRangeException.
       int i = EquipIds.LastIndexOf(',');
       EquipIds  = EquipIds.Substring(0, i);
       return objStores.InsertUpdateExperiments(expId, labId, Experiment.Trim(), Description.Trim(), EquipIds.Trim());
   }
   [Ajax.AjaxMethod()]
   public string GetExperiments(int LabId, bool AllowEdit, bool AllowDelete, bool Allownew)
   {
       StringBuilder sbExp = new StringBuilder();
       objStores = new NsCAPDAL.CAPStoresDAL();
       DataTable dtExp = objStores.GetExperimentsByLab(LabId);
       int expRows = dtExp.Rows.Count;
       if (Allownew)
       {
           // The New Experiment button is emitted even when the lab has no experiments.
           sbExp.Append("<table width='95%' cellspacing='0' cellpadding='2'><tr><td align='center'><input type='button' value='New Experiment' class='newbuttonStyle' onclick='OnNewExpClick()'/></td></tr></table>");
       }
       if (expRows > 0)
       {
           sbExp.Append("<table id='tblExperiments' width='95%' cellspacing='0' cellpadding='2' class='popupTable'>");
           sbExp.Append("<tr class='gvHeaderStyle'>");
           sbExp.Append("<td>Sl.No");
           sbExp.Append("</td>");
           sbExp.Append("<td align='left'>");
           sbExp.Append("Experiment");
           sbExp.Append("</td>");
           sbExp.Append("<td align='left'>");
           sbExp.Append("Description");
           sbExp.Append("</td>");
           sbExp.Append("<td align='left'>");
           sbExp.Append("Equipment");
           sbExp.Append("</td>");
           sbExp.Append("<td>");
           sbExp.Append("</td>");
           sbExp.Append("<td>");
           sbExp.Append("</td>");
           sbExp.Append("</tr>");
           for (int t = 0; t < expRows; t++)
           {
               DataRow dr = dtExp.Rows[t];
               // The row's name attribute carries ExperimentId, so the row passed to
               // OnExpEditClick(this) identifies the experiment.
               sbExp.Append("<tr name='" + dr["ExperimentId"].ToString() + "'>");
               sbExp.Append("<td>"+(t+1)+"</td>");
               sbExp.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Experiment"].ToString()) + "</td>");
               sbExp.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Description"].ToString()) + "</td>");
               // The trailing comma of Exquipments is cut, e.g. "A,B," becomes "A,B". A value with
               // no comma makes Substring throw.
               sbExp.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["Exquipments"].ToString().Substring(0, (dr["Exquipments"].ToString().LastIndexOf(',')))) + "</td>");
               // Edit and delete icons are always rendered and only hidden with display:none when
               // not allowed.
               sbExp.Append("<td><div class='editimage' onclick='OnExpEditClick(this)' style='display:" + ((AllowEdit) ? "block" : "none") + "'></div></td>");
               sbExp.Append("<td><div class='deleteimage' onclick='OnExpDeleteClick(" + dr["ExperimentId"].ToString() + ")' style='display:" + ((AllowDelete) ? "block" : "none") + "'></div></td>");
               sbExp.Append("</tr>");
           }
           sbExp.Append("</table>");
       }
       return sbExp.ToString();
   }

   [Ajax.AjaxMethod()]
   public string DeleteExperiment(int ExpId)
   {
       objStores = new NsCAPDAL.CAPStoresDAL();
       return objStores.DeleteExperiment(ExpId);
   }
}
