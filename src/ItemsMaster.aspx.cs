/*
 * Backs an item master page through Ajax methods that list, add, rename and delete items of a
 * given type. The type is a one-character code passed as text. GetFurnitureTypes renders the list
 * with optional Edit and Delete links whose client handlers receive the row position. The other
 * two methods forward changes to the data layer and return its result string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using NsCAPDAL;

public partial class ItemsMaster : System.Web.UI.Page
{
    CAPStoresDAL dalStores;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Ajax.Utility.RegisterTypeForAjax(typeof(ItemsMaster));
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
            body.Attributes.Add("onload", "ItemsOnLoad()");
        }
    }
    [Ajax.AjaxMethod]
    public string InsertUpdateFurnitureType(int Id, string ItemName, string ItemType)
    {
        ItemName = General.ToProperCase(ItemName);
        dalStores = new CAPStoresDAL();
        char actionType;
        // An Id of 0 marks a new item ('I'); any other value updates the existing item ('U'). The
        // name is converted to proper case first.
        if (Id == 0)
        {
            actionType = 'I';
        }
        else
        {
            actionType = 'U';
        }
        string strVal = dalStores.InsertUpdateFurniture(Id, ItemName, actionType, char.Parse(ItemType));
        return strVal;
    }
    [Ajax.AjaxMethod]
    public string GetFurnitureTypes(string itemtype, bool AllowEdit, bool AllowDelete)
    {
        dalStores = new CAPStoresDAL();
        // char.Parse throws unless itemtype is exactly one character.
        DataTable dt = dalStores.GetFurnitureTypes(char.Parse(itemtype));
        StringBuilder sb = new StringBuilder();
        int counter = 1;
        sb.Append("<center><table id='tblItems' width='85%' class='gvStyle' cellpadding='2' cellspacing='0' border='0'>");
        sb.Append("<tr align='left' class='gvHeaderStyle'><td style='display:none'>Id</td><td style='width:70%'>Item Name</td><td style='width:15%'></td><td style='width:15%'></td>");
        foreach (DataRow dr in dt.Rows)
        {
            // The id sits in a hidden first cell. The Edit and Delete links pass the 1-based
            // counter, so client code finds the row by its position rather than by its id.
            sb.Append("<tr align='left'><td style='display:none'>" + dr["ItemId"].ToString() + "</td><td>" + HttpUtility.HtmlEncode(dr["ItemName"].ToString()) + "</td>");
            sb.Append("<td>" + (AllowEdit ? "<span class='spanLink' onclick='OnFurnitureEditClick(" + counter.ToString() + ")'>Edit</span>" : "") + "</td>");
            sb.Append("<td>" + (AllowDelete ? "<span class='spanLink' onclick='OnFurnitureDeleteClick(" + counter.ToString() + ")'>Delete</span>" : "") + "</td></tr>");
            counter++;
        }
        sb.Append("</table></center>");
        return sb.ToString();
    }

    [Ajax.AjaxMethod]
    public string DeleteFurnitureType(int Id, string ItemType)
    {
        dalStores = new CAPStoresDAL();
        string strVal = dalStores.DeleteFurniture(Id, char.Parse(ItemType));
        return strVal;
    }
}
