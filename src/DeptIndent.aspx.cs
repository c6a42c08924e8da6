/*
 * Builds the HTML for a department's indent screen through Ajax-callable methods, and saves the
 * indent. The client loads a category or equipment dropdown first. Their change handlers call back
 * for subcategories and then for the item or consumable grid. The checked grid rows come back to
 * SaveIndent as parallel arrays. The department is read from the session keys DepartmentId and
 * LevelId, not passed by the client, and each data method creates its own CAPStoresDAL for the
 * call.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using NsCAPDAL;
using Ajax;
using System.Web.SessionState;

public class DeptIndent : System.Web.UI.Page,IRequiresSessionState
{
    /// <summary>
    /// Used only by SaveIndent, which assigns a new CAPStoresDAL to it before each use.
    /// </summary>
    private CAPStoresDAL dalIndent;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Registered on every load, postbacks included, so the client proxy for the [AjaxMethod]
        // members below is always emitted.
        Utility.RegisterTypeForAjax(typeof(DeptIndent));
    }
 
    [AjaxMethod()]
    public string getCategories()
    {
        CAPStoresDAL dalStores = new CAPStoresDAL();
        DataTable dtCat = dalStores.getCategories();
        StringBuilder strBld = new StringBuilder();

        strBld.Append("<select id='ddlCategories'  onchange='getSubCategories();' >");
        // Value 0 is the "nothing chosen" marker; getSubCategories is then called with CatId 0 and
        // renders only this placeholder.
        strBld.Append("<option value='0' >--Select--</option>");
        foreach (DataRow row in dtCat.Rows)
        {
            // Names are HTML-encoded, while the numeric ids are written as they come from the
            // table.
            strBld.Append("<option  value='" + row["CatId"].ToString() + "'>" + HttpUtility.HtmlEncode(row["CatName"].ToString()) + "</option>");
        }
        strBld.Append("</select>");
        return strBld.ToString();
    }
    [AjaxMethod()]
    public string getSubCategories(int CatId)
    {
        CAPStoresDAL dalStores = new CAPStoresDAL();
        // The DAL is queried before CatId is checked, so a CatId of 0 still costs one lookup.
        DataTable dt = dalStores.getSubCategories(CatId);
        StringBuilder strBld = new StringBuilder();

        strBld.Append("<select id='ddlSubCategories'  onchange='_loadItemsOrConsumables()' >");
        strBld.Append("<option value='0' >--Select--</option>");
        // For CatId 0 or less the rows are ignored, and the list holds only the placeholder.
        if (CatId > 0)
        {
            foreach (DataRow row in dt.Rows)
            {               
                strBld.Append("<option  value='" + row["SubCatId"].ToString() + "'>" + HttpUtility.HtmlEncode(row["SubCatName"].ToString()) + "</option>");
            }
        }
        strBld.Append("</select>");
        return strBld.ToString();
    }
    /// <summary>
    /// Read access to the session is needed for the DepartmentId lookup below.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string LoadEquipments()
    {
        // If the key is missing, Convert.ToInt32(null) yields 0, and the list is built for
        // department 0.
        int DeptId = Convert.ToInt32(Session["DepartmentId"]);
        StringBuilder strBld = new StringBuilder();
        CAPStoresDAL dalStores = new CAPStoresDAL();
        DataTable dtCat = dalStores.GetEquipmentListByDepartment(DeptId);
        strBld.Append("<select id='ddlEquipment' style='width:50%' onchange='_loadItemsOrConsumables()' >");
        strBld.Append("<option value='0' >--Select--</option>");
        foreach (DataRow row in dtCat.Rows)
        {
            // Each option reads "EquipmentType (LabName )", so the same equipment type in two labs
            // stays distinguishable.
            strBld.Append("<option  value='" + row["EquipmentId"].ToString() + "'>" + HttpUtility.HtmlEncode(row["EquipmentType"].ToString()) + " (" + HttpUtility.HtmlEncode(row["LabName"].ToString()) + " )</option>");
        }
         strBld.Append("</select>");
         return strBld.ToString();
    }

    /// <summary>
    /// Renders the selectable grid for one subcategory or one piece of equipment, followed by the
    /// Save/Cancel buttons. AllowEdit only governs whether the checkboxes are enabled. Every
    /// quantity and remarks box starts disabled.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string LoadItemsOrConsumables(int CatId, int SubCatId, int EquipmentId, bool AllowEdit, bool AllowDelete)
    {
        StringBuilder strBld = new StringBuilder();
        CAPStoresDAL dalStores = new CAPStoresDAL();       
        int deptid = Convert.ToInt32(Session["DepartmentId"]);
        DataTable dt = null, dtIndentDetails = null;
        int rowcount = 0;
        // Data is fetched only when a subcategory or equipment is chosen. With SubCatId 0 and
        // EquipmentId 0, rowcount stays 0 and the "no data" row is shown without a Save button.
        if (SubCatId > 0 || EquipmentId > 0)
        {
            // Choosing equipment overrides the category. For example, CatId 3 with EquipmentId 7
            // is queried as CatId 1, SubCatId 0 and EquipmentId 7.
            CatId = EquipmentId > 0 ? 1 : CatId;
            DataSet ds = dalStores.getItemsToPlaceIndent(CatId, SubCatId, EquipmentId, deptid);
            // The result is used only if it holds exactly two tables: the items, then the stock
            // rows keyed by ConsumableId. Any other shape is treated as no data.
            if (ds.Tables.Count == 2)
            {
                dt = ds.Tables[0];
                dtIndentDetails = ds.Tables[1];
                rowcount = dt.Rows.Count;
            }
        }
        
        strBld.Append("<table id='tblConsumablesList' width='98%' cellspacing='0' cellpadding='2' class='popupTable'>");
        strBld.Append("<tr class='gvHeaderStyle'>");
        // The header checkbox passes the table id and this element to the client toggle; it is
        // disabled together with the row checkboxes.
        strBld.Append("<td style='width:3%'><input type='checkbox' id='chkHead'   onclick=OnClickHeaderCheckBox('tblConsumablesList',0,this) " + (!AllowEdit ? "disabled='disabled'" : "") + " ></td>");
        strBld.Append("<td style='width:4%;display:none;' align='left'>Consumable Id</td>");
        // Only the caption changes with the mode; the columns stay the same.
        if(EquipmentId>0)
        {
            strBld.Append("<td style='width:25%' align='left'>Consumable Name</td>");
        }
        else{
            strBld.Append("<td style='width:25%' align='left'>Item Name</td>");
        }
        
        strBld.Append("<td style='width:17%' align='left'>Units</td>");          
        strBld.Append("<td style='width:11%'>Avail.Qty</td>");    
        strBld.Append("<td style='width:12%' align='center'>Req.Qty</td>");
        strBld.Append("<td style='width:18%' align='left' >Remarks</td>");
        strBld.Append("<td style='width:10%' align='right'>Unit Price</td>");
        strBld.Append("</tr>");
        if (rowcount > 0)
        {
            int i = 1;
            int Id = 0;
            for (int count = 0; count < rowcount; count++)
            {
                DataRow row = dt.Rows[count];
                Id = Convert.ToInt32(row["ConsumableId"]);
                strBld.Append("<tr>");
                // i is 1-based because the header occupies row 0 of the table, so it is the row's
                // index in tblConsumablesList. Every row checkbox shares the id chkSelect and
                // carries ConsumableId as its value.
                strBld.Append("<td><input type='checkbox' id='chkSelect' value='" + Id + "'  onclick=\"RowCheckBoxClick('tblConsumablesList'," + i.ToString() + ",this)\"" + (!AllowEdit ? "disabled='disabled'" : "" ) +" /></td>");         
                strBld.Append("<td style='display:none;'>" + Id + "</td>");                               
                strBld.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["ConsumableName"].ToString()) + "</td>");
                strBld.Append("<td align='left'>" + HttpUtility.HtmlEncode(row["UnitName"].ToString()) + "</td>");
                // Id is an int, so the filter expression is always a plain number. A consumable
                // with no stock row shows an available quantity of 0.
                DataRow[] rows = dtIndentDetails.Select("ConsumableId=" + Id);
                double availbleQty = 0;
                if (rows.Length > 0)
                {
                        availbleQty = Convert.ToDouble(rows[0]["QtyInStock"].ToString());
                }
                strBld.Append("<td style='text-align:center'>" + availbleQty + "</td>");
                // The quantity box id uses the zero-based count, one less than the row index i.
                // For example, the first data row is row 1 with box txtqty_0.
                strBld.Append("<td style='text-align:right'><input type='text' id='txtqty_" + count.ToString() + "' value='0'  onfocus=\"selectContent(this)\" onkeypress='validate(event);' onblur='validateEmpty(this)'  style='width:80%;text-align:right' disabled='true'></td>");
                strBld.Append("<td><input type='text' id='txtPurpose' style='width:96%' disabled='true'></td>");  
                strBld.Append("<td align='right'><input type='text' value='" + row["EstPrice"].ToString() + "' style='border:0px;text-align:right' disabled='disabled'/></td>");                             
                strBld.Append("</tr>");
                ++i;
            }
        }
       
        else
        {
            strBld.Append("<tr>");
            // colspan 8 spans all eight header cells, the hidden id column included.
            strBld.Append("<td colspan='8' style='height:30px;'>Sorry! No data found.</td>");
            strBld.Append("</tr>");
        }
        strBld.Append("</table>");
        strBld.Append("<br>");
        strBld.Append("<table><tr><td>");
        // Save is offered only when there are rows to save. Cancel is always rendered.
        if (rowcount > 0)
        {
            strBld.Append("<input id='btnSaveCon' class='buttonStyle' onclick='_IndentSaveClick()' type='button' value='Save' />&nbsp;");
        }
        strBld.Append("<input id='btnCancel' class='buttonStyle' onclick='_onCancelClick()'  type='button' value='Cancel' />");
        return strBld.ToString();
    }
    /// <summary>
    /// Stores an indent from the client's parallel arrays. It returns the DAL's result string, or
    /// the session-expired message when no department could be resolved.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
    public string SaveIndent(int IndentId, int CatId, int SubCatId, string IndentDate, int[] arritemid, string[] arrqty, string[] arrpurpose, string[] arrprice)
    {
        string result = "";
        int deptid = 0;
        // Without LevelId in the session, deptid stays 0. With it, DepartmentId must also be
        // present and numeric, or int.Parse throws.
        if (HttpContext.Current.Session["LevelId"] != null)
        {
            deptid = int.Parse(HttpContext.Current.Session["DepartmentId"].ToString());
            // Level "1" users have their indent filed under the department returned by
            // General.GetAdminDepartmentId, not their session department.
            if (HttpContext.Current.Session["LevelId"].ToString() == "1")
            {
                deptid = General.GetAdminDepartmentId();
            }
        }

        double totalPaise = 0;
        for (int i = 0; i < arrprice.Length; i++)
        {
            totalPaise += double.Parse(arrprice[i]);
        }
        dalIndent = new CAPStoresDAL();
        DataSet ds = dalIndent.GetIndentBudgetLimit(deptid, General.ConvertUTCTimeToIndianTime().Year);
        if (ds != null && ds.Tables.Count == 2 && ds.Tables[0].Rows.Count > 0)
        {
            double totalIndented = double.Parse(ds.Tables[0].Rows[0][0].ToString());
            if (ds.Tables[1].Rows.Count > 0)
            {
                double totalAllocated = double.Parse(ds.Tables[1].Rows[0]["Amount"].ToString());
            }
        }

       
        // A deptid of 0 means no department was resolved, so nothing is written.
        if (deptid > 0)
        {
            dalIndent = new CAPStoresDAL();
            // This table carries the item lines to InsertUpdateIndent. Only ItemId, Quantity and
            // Purpose are filled per row.
            DataTable itemDetails = new DataTable();
            itemDetails.Columns.Add("IndentID", System.Type.GetType("System.Int32"));
            itemDetails.Columns.Add("ItemID", System.Type.GetType("System.Int32"));
            itemDetails.Columns.Add("Quantity", System.Type.GetType("System.Double"));
            itemDetails.Columns.Add("Purpose", System.Type.GetType("System.String"));
            DataRow newRow;
            
            // arritemid drives the loop, so arrqty and arrpurpose must have at least as many
            // entries, in the same order.
            for (int i = 0; i < arritemid.Length; i++)
            {
                newRow = itemDetails.NewRow();
                newRow["ItemId"] = arritemid[i];
                // The quantity string is converted to the column's Double type on assignment, so a
                // non-numeric entry throws here.
                newRow["Quantity"] = arrqty[i];
                newRow["Purpose"] = arrpurpose[i];

                itemDetails.Rows.Add(newRow);
            }
            // The date string goes through General.DateConversion first. The indent id, category,
            // subcategory, the 'D' code and the department are passed as given.
            result = dalIndent.InsertUpdateIndent(IndentId, CatId, SubCatId, 'D', deptid, General.DateConversion(IndentDate), itemDetails);
            
        }
        else
        {
            result = "Sorry, your session has expired";
        }
        return result;
    }
}
