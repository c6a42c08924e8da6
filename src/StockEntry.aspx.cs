/*
 * Serves the opening stock entry page through Ajax methods that return Json.NET-serialized
 * DataTables. The client loads categories and subcategories, then asks GetItems for a
 * subcategory's items at a stock-as-on date. The reply carries that date back as an encrypted
 * token. SaveStockItems takes the token, decrypts and checks it before saving, so rows are stored
 * with the date the items were loaded for.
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
using NsCAPDAL;
using Ajax;
using Newtonsoft.Json;

public class Stores_stockentry : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected void Page_Load(object sender, EventArgs e)
    {
        //Loading all AjaxMethods 
        Utility.RegisterTypeForAjax(typeof(Stores_stockentry));
        if (!IsPostBack)
        {
            //Get reference to Master page from body tag attributes
            HtmlGenericControl body = (HtmlGenericControl)Master.FindControl("StoresBody");
            if (body != null)
            {
                body.Attributes.Add("onload", "_onBodyLoad()");
            }
            
        }
    }

    [AjaxMethod]
    public string getCategories()
    {
        //db access
        CAPStoresDAL dalIndent = new CAPStoresDAL();
        DataTable dtItemTypes = dalIndent.getCategories();

        return JsonConvert.SerializeObject(dtItemTypes,Newtonsoft.Json.Formatting.Indented);
    }

    [AjaxMethod]
    public string getSubCategories(int CatId)
    {
        //DB Access
        CAPStoresDAL dalIndent = new CAPStoresDAL();
        DataTable dtSubCateType = dalIndent.getSubCategories(CatId);
        return JsonConvert.SerializeObject(dtSubCateType, Newtonsoft.Json.Formatting.Indented);
    }

    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string GetItems(int subcategoryid,string stockason)
    {

        // Without LevelId in session the call returns the plain string 'error' instead of JSON.
        if (Session["LevelId"] != null)
        {
            CAPStoresDAL dal = new CAPStoresDAL();
            DataSet resultSet = new DataSet();


            DataTable dt =  dal.GetOpeningStockItems(subcategoryid,stockason);
            // A DataTable can belong to only one DataSet, so a copy is added instead. It is
            // renamed 'items' so the JSON uses that key.
            DataTable dt1 = dt.Copy();
            dt1.TableName = "items";
            resultSet.Tables.Add(dt1);

            dt1 = new DataTable();
            dt1.TableName = "asondate";
            dt1.Columns.Add("stockason",typeof(string));
            // The date is prefixed with 'STOCKASON|' and encrypted. SaveStockItems accepts only a
            // token that decrypts to that prefix followed by the date.
            dt1.Rows.Add(General.EncryptToBase64String("STOCKASON|"+stockason));
            resultSet.Tables.Add(dt1);
            
            return JsonConvert.SerializeObject(resultSet, Newtonsoft.Json.Formatting.Indented);
        }
        else
        {
            return "error";
        }

    }

    /// <summary>
    /// arrqty[i] is the quantity for arritemid[i]. Returns 'SE' when LevelId or UserId is missing
    /// from session, and 'Invalid date parameter' when the token does not decode to the expected
    /// form.
    /// </summary>
    [AjaxMethod(HttpSessionStateRequirement.Read)]
    public string SaveStockItems(int[] arritemid, string[] arrqty,string asondate)
    {   
        string result = "";

        if (Session["LevelId"] != null && Session["UserId"] != null)
        {
            string decodedStockAsOn = General.DecryptFromBase64String(asondate);

            String[] splitparam = decodedStockAsOn.Split('|');

            if (splitparam.Length >1 && splitparam[0] == "STOCKASON")
            {

                // Convert.ToInt16 throws OverflowException for a user id above 32767; the itemid
                // and insertedby columns are Int16 as well.
                int insertedby = Convert.ToInt16(Session["UserId"]);
                DateTime insertedon = General.ConvertUTCTimeToIndianTime();
                // The date part of the token is reformatted by General.DateConversion before it
                // goes into the DateTime column.
                asondate = General.DateConversion(splitparam[1]);

                DataTable dt = new DataTable();
                //columns
                dt.Columns.Add("itemid", typeof(System.Int16));
                dt.Columns.Add("stockason", typeof(System.DateTime));
                dt.Columns.Add("opstock", typeof(System.Double));
                dt.Columns.Add("insertedby", typeof(System.Int16));
                dt.Columns.Add("insertedon", typeof(System.DateTime));


                for (int i = 0; i < arritemid.Length; i++)
                {   
                  
                    // Ids of 0 or less are skipped. For ids [4, 0, 9] and quantities ['2', '5',
                    // '1'], rows are made for item 4 with 2 and item 9 with 1.
                    if (arritemid[i] > 0)
                    {
                        DataRow dr = dt.NewRow();
                        //add row
                        dr["itemid"] = arritemid[i];
                        dr["stockason"] = asondate;
                        dr["opstock"] = arrqty[i];
                        dr["insertedby"] = insertedby;
                        dr["insertedon"] = insertedon;
                        dt.Rows.Add(dr);   
                    }
                }

                CAPStoresDAL dal = new CAPStoresDAL();
                result = dal.SaveOpeningStock(dt);
            }
            else
            {
                result = "Invalid date parameter";
            }
           
        } 
        else
        {
            result = "SE";
        }
        return result;
    }

   
}
