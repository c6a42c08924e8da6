namespace ASP {
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public partial class stores_deptissues_aspx : global::Stores_DeptIssues, global::System.Web.IHttpHandler {
    }
}
