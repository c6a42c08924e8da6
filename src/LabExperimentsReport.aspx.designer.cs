public partial class Stores_LabExperimentsReport {
    
    /// <summary>
    /// ddlLabs control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlLabs;
}
