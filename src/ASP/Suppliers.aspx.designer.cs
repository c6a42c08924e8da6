namespace ASP {
    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public partial class stores_suppliers_aspx : global::Suppliers, global::System.Web.IHttpHandler {
    }
}
