// Stand-in for the application's sign-in and role service (the administration module is not part
// of this project). GET /SignIn.ashx shows a plain form; POST sets the session values the Stores
// pages read (UserId, DepartmentId as a boxed int, LevelId, EquipType) and links to every page.
// Its client half, GetPermissions(), is in stubs/signin.js. Stub scripts are served by ScriptHandler.
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using NsCAPDAL;

namespace Stubs
{
    public class SignInHandler : IHttpHandler, IRequiresSessionState
    {
        static readonly string[] Pages = {
            "UnitsMaster", "SubCategories", "Items", "ItemsMaster", "Suppliers", "LabEquipment", "LabExperiments",
            "LabExperimentsReport", "EquipmentsReport", "DeptIndent", "DeptStocks", "DeptIssues", "DeptReceipts",
            "StoresIssue", "IndentDetails", "pendingindent", "PurchaseOrder", "Receipts", "StockEntry",
            "stockadjustment", "Stocks", "stockregister", "stockadjustmentsreport", "DeptStationeryIssue",
            "DeptMiscIssue", "IssuesReport", "IndentsReports", "DeptIndentReport", "DeptIssuesReport",
            "ReceiptsReport", "PurchaseReport" };

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            var session = context.Session;
            var request = context.Request;
            if (request.HttpMethod == "POST")
            {
                session["UserId"] = request.Form["UserId"];
                session["DepartmentId"] = int.Parse(request.Form["DepartmentId"]);
                session["LevelId"] = request.Form["LevelId"];
                session["EquipType"] = request.Form["EquipType"];
            }
            var html = new StringBuilder("<html><head><title>Sign in</title></head><body><h3>Sign in (stand-in)</h3>");
            html.Append("<form method='post'>User id <input name='UserId' value='1'/> Department <select name='DepartmentId'>");
            foreach (DataRow dr in new CAPAdminDAL().GetDepartments(0).Rows)
                html.AppendFormat("<option value='{0}'>{1}</option>", dr["DepartmentId"], HttpUtility.HtmlEncode(dr["DepartmentName"].ToString()));
            html.Append("</select> Level <select name='LevelId'><option value='2'>Department</option><option value='1'>Administrator</option></select>");
            html.Append(" Stock of <select name='EquipType'><option value='2'>Items</option><option value='3'>Equipment consumables</option></select>");
            html.Append(" <input type='submit' value='Sign in'/></form>");
            if (session["UserId"] != null)
            {
                html.AppendFormat("<p>Signed in as user {0}, department {1}, level {2}.</p><ul>", HttpUtility.HtmlEncode(session["UserId"]),
                    session["DepartmentId"], HttpUtility.HtmlEncode(session["LevelId"]));
                foreach (string page in Pages)
                    html.AppendFormat("<li><a href='Stores/{0}.aspx'>{0}</a></li>", page);
                html.Append("</ul>");
            }
            context.Response.ContentType = "text/html";
            context.Response.Write(html.Append("</body></html>").ToString());
        }
    }

    // Serves the stand-ins' scripts (stubs/*.js, embedded in the assembly) at /stubs/NAME.js.
    public class ScriptHandler : IHttpHandler
    {
        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            Stream script = typeof(ScriptHandler).Assembly.GetManifestResourceStream(Path.GetFileName(context.Request.Path));
            if (script == null)
                throw new HttpException(404, "Not found");
            context.Response.ContentType = "application/javascript";
            using (script)
                script.CopyTo(context.Response.OutputStream);
        }
    }
}
