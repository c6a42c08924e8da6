public partial class Stores_UnitsMaster {
    protected global::System.Web.UI.WebControls.TextBox txtCode;
    protected global::System.Web.UI.WebControls.TextBox txtName;
    protected global::System.Web.UI.WebControls.CheckBox chkFormula;
    protected global::System.Web.UI.WebControls.Panel panIsFormula;
    protected global::System.Web.UI.WebControls.TextBox txtMeasurment;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvmeasurment;
    protected global::System.Web.UI.WebControls.TextBox txtfrmls;
    protected global::System.Web.UI.WebControls.RequiredFieldValidator rfvFr;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button btnDelete;

    /// <summary>
    /// The signed-in user's profile.
    /// </summary>
    protected global::ProfileCommon Profile {
        get { return new global::ProfileCommon(); }
    }
}
