public partial class Stores_EquipmentsReport {
    protected global::System.Web.UI.WebControls.DropDownList ddlStatus;
    protected global::System.Web.UI.WebControls.GridView grdEquip;
}
