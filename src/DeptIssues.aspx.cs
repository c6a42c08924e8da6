/*
 * Serves the department issue page through Ajax methods that each return markup or a status text
 * for the client script. Page_Load registers the class for Ajax. On first load it hooks the master
 * page body's onload to _onBodyLoad. The client fills category, subcategory and equipment
 * dropdowns, then asks for a consumables table. It sends the checked rows back to
 * SaveDeptConsumption as '|'-joined strings. Methods that need a department read it from session.
 */
using System;
using System.Text;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

using Ajax;
using NsCAPDAL;


public class Stores_DeptIssues : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Assigned only in SaveDeptConsumption; the other methods create their own local CAPStoresDAL
    /// and leave this field alone.
    /// </summary>
    CAPStoresDAL dalIndent;

    protected void Page_Load(object sender, EventArgs e)
    {
        //Loading all AjaxMethods 
        Utility.RegisterTypeForAjax(typeof(Stores_DeptIssues));
        if (!IsPostBack)
        {   

            // The master page may have no StoresBody element, so the onload hook is added only
            // when the lookup finds one.
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }     
        }
       
    }


    /// <summary>
    /// Builds the category dropdown as markup. The leading option has value 0 and stands for no
    /// choice. Changing the selection calls getSubCategories in the browser, and ids and names are
    /// HTML-encoded.
    /// </summary>
    [AjaxMethod]
    public string getCategories()
    {
        CAPStoresDAL dalIndent = new CAPStoresDAL();
        DataTable dt = dalIndent.getCategories();

            StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlCategories'  onchange='getSubCategories();' style='width:80%' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dt.Rows)
        {
            sb.Append("<option  value='" + HttpUtility.HtmlEncode(dr["CatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["CatName"].ToString()) + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }
    
    [AjaxMethod]
    public string getSubCategories(int CatId)
    {   
       
        StringBuilder sb = new StringBuilder();
        sb.Append("<select id='ddlSubCategories'  onchange='_loadItemsOrConsumables()' style='width:80%' >");
        sb.Append("<option value='0' >--Select--</option>");

        // A CatId of 0 or less, as sent when '--Select--' is chosen, skips the database and gives
        // a dropdown with only the placeholder option.
        if (CatId > 0)
        {
            CAPStoresDAL dalIndent = new CAPStoresDAL();
            DataTable dt = dalIndent.getSubCategories(CatId);

            foreach (DataRow dr in dt.Rows)
            {
                sb.Append("<option  value='" + HttpUtility.HtmlEncode(dr["SubCatId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["SubCatName"].ToString()) + "</option>");
            }
        }

        sb.Append("</select>");
        return sb.ToString();
    }
    /// <summary>
    /// Each equipment option of the session's department is labelled as type then lab name, e.g.
    /// 'Microscope (Lab A )'. Selecting one reloads the item table.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string LoadEquipments()
    {
        // A missing DepartmentId converts to 0.
        int dept = Convert.ToInt32(Session["DepartmentId"]);
        StringBuilder sb = new StringBuilder();
        CAPStoresDAL dalIndent = new CAPStoresDAL();
        DataTable dtEquipments = dalIndent.GetEquipmentListByDepartment(dept);
        sb.Append("<select id='ddlEquipment' style='width:50%' onchange='_loadItemsOrConsumables()' >");
        sb.Append("<option value='0' >--Select--</option>");
        foreach (DataRow dr in dtEquipments.Rows)
        {    
            sb.Append("<option  value='" + HttpUtility.HtmlEncode(dr["EquipmentId"].ToString()) + "'>" + HttpUtility.HtmlEncode(dr["EquipmentType"].ToString())
                      + " (" + HttpUtility.HtmlEncode(dr["LabName"].ToString()) + " )" + "</option>");
        }
        sb.Append("</select>");
        return sb.ToString();
    }

    /// <summary>
    /// Builds the consumables table for the chosen filters; when AllowEdit is false the header and
    /// row checkboxes render disabled.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string LoadItemsOrConsumables(int CatId, int SubCatId, int EquipmentId, bool AllowEdit, bool AllowDelete)
    {
        StringBuilder sb = new StringBuilder();
        CAPStoresDAL dalIndent = new CAPStoresDAL();
        int dept = Convert.ToInt32(Session["DepartmentId"]);
        DataTable dtConsumable =null;
        DataTable dtConsumableStock = null;
        DataSet result = dalIndent.getItemsToPlaceIndent(CatId, SubCatId, EquipmentId, dept);


        int cnt = 0;
        // The result is used only when it holds exactly two tables, consumables then stock. Any
        // other count leaves cnt at 0 and shows the 'No data found' row.
        if (result.Tables.Count == 2)
        {
            dtConsumable = result.Tables[0];
            dtConsumableStock = result.Tables[1];
            cnt = dtConsumable.Rows.Count;
        }



        
        sb.Append("<table id='tblConsumablesList' width='98%' cellspacing='0' cellpadding='2'>");
        sb.Append("<tr class='gvHeaderStyle'>");
        sb.Append("<td style='width:3%'><input type='checkbox' id='chkHead'   onclick=OnClickHeaderCheckBox('tblConsumablesList',0,this) " + (!AllowEdit ? "disabled='disabled'" : "") + " ></td>");
        sb.Append("<td style='width:4%;display:none;' align='left'>Consumable Id</td>");
        if (EquipmentId > 0)
        {
            sb.Append("<td style='width:35%' align='left'>Consumable Name</td>");
        }
        else
        {
            sb.Append("<td style='width:35%' align='left'>Item Name</td>");
        }
        
        sb.Append("<td style='width:17%' align='left'>Units</td>");
        sb.Append("<td style='width:11%'>Qty In Stock </td>");
        sb.Append("<td style='width:12%' align='center'>Qty Being Used</td>");
        sb.Append("<td style='width:18%' align='left' >Remarks</td>");
        sb.Append("</tr>");
        if (cnt > 0)
        {
            // row starts at 1 because the header is row 0 of tblConsumablesList, so
            // RowCheckBoxClick gets the row's table position. The quantity box id uses the
            // zero-based i instead, so row 1 holds txtqty_0.
            int row = 1;
            for (int i = 0; i < cnt; i++)
            {
                DataRow dr = dtConsumable.Rows[i];


                int consumableId = Convert.ToInt32(dr["ConsumableId"]);

                sb.Append("<tr>");
                sb.Append("<td><input type='checkbox' id='chkSelect'   onclick=\"RowCheckBoxClick('tblConsumablesList'," + row + ",this)\"" + (!AllowEdit ? "disabled='disabled'" : "") + " ></td>");
               
               
                sb.Append("<td style='display:none;'>" + consumableId + "</td>");

               

                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["ConsumableName"].ToString()) + "</td>");
                sb.Append("<td align='left'>" + HttpUtility.HtmlEncode(dr["UnitName"].ToString()) + "</td>");
              

                // Stock is matched by id in the second table. A consumable with no stock row shows
                // 0, and when several match only the first is used.
                DataRow[] stockRows = dtConsumableStock.Select("ConsumableId="+consumableId);

                double qty = 0.0; if (stockRows.Length > 0)
                {
                    qty = Convert.ToDouble(stockRows[0]["QtyInStock"].ToString());
                }
                sb.Append("<td style='text-align:center'>" + qty + "</td>");
                sb.Append("<td style='text-align:right'><input type='text' id='txtqty_"+i.ToString()+"' value='0'  onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)'  style='width:80%;text-align:right' disabled='true'></td>");
                sb.Append("<td><input type='text' id='txtPurpose' style='width:96%' disabled='true'></td>");
                
              

                sb.Append("</tr>");
                row++;
            }
        }
        else
        {
            sb.Append("<tr>");
            sb.Append("<td colspan='8' style='height:30px;'>Sorry! No data found.</td>");
            sb.Append("</tr>");
        }
        sb.Append("</table>");
       
         sb.Append("<br>");
         sb.Append("<table><tr><td>");
        
        return sb.ToString();
    }

    /// <summary>
    /// Saves a consumption from three '|'-joined strings that line up by position: item ids,
    /// quantities and remarks. The department comes from session only when LevelId is set, and
    /// level "1" uses General.GetAdminDepartmentId instead. A deptId of 0 gives the session-expired
    /// text.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string SaveDeptConsumption(int ConsumptionId, string strItemIds, string strQtys, string strPurpose)
    {

        string result = "";
        int deptId = 0;
        if (System.Web.HttpContext.Current.Session["LevelId"] != null)
        {
            
            deptId = int.Parse(System.Web.HttpContext.Current.Session["DepartmentId"].ToString());

            if (System.Web.HttpContext.Current.Session["LevelId"].ToString() == "1")
            {
                deptId = General.GetAdminDepartmentId();
            }
        }

        if (deptId > 0)
        {
            dalIndent = new CAPStoresDAL();
            DataTable dt = new DataTable();
            dt.Columns.Add("consumptionid", typeof(System.Int32));
            dt.Columns.Add("ItemID", typeof(System.Int32));
            dt.Columns.Add("QtyConsumed", typeof(System.Double));
            dt.Columns.Add("Remarks", typeof(System.String));

            string[] itmIds = strItemIds.Split('|');
            string[] Qtys = strQtys.Split('|');
            string[] Purposes = strPurpose.Split('|');

            // The loop stops one short of the split length, so each string is expected to end with
            // '|'. For example, '5|7|' splits into three parts and yields rows for items 5 and 7.
            for (int i = 0; i < itmIds.Length - 1; i++)
            {
                DataRow dr = dt.NewRow();
                // DataTable column lookup falls back to a case-insensitive match, so 'ItemId'
                // reaches the ItemID column. The string values are converted to the column types
                // as they are assigned.
                dr["ItemId"] = itmIds[i];
                dr["QtyConsumed"] = Qtys[i];
                dr["Remarks"] = Purposes[i];
                dt.Rows.Add(dr);
            }
            result = dalIndent.InsertUpdateDeptConsumption(ConsumptionId, deptId, dt);
        }
        else
        {
            result = "Sorry, your session has expired";
        }
        return result;
    }
}
