public partial class Stores_IndentDetails {
    
    /// <summary>
    /// ddlDepartment control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlDepartment;
}
