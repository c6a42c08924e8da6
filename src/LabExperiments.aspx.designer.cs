public partial class LabExperiments {
    
    /// <summary>
    /// ddlLabs control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlLabs;
}
