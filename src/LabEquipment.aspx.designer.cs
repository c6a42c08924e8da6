public partial class LabEquipment {
    
    /// <summary>
    /// ddlLabs control.
    /// </summary>
    protected global::System.Web.UI.WebControls.DropDownList ddlLabs;
}
