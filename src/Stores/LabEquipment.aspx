<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="LabEquipment.aspx.cs" Inherits="LabEquipment" Title="Lab Equipment" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" Runat="Server">

    <script language="javascript" type="text/javascript">
        var _ddllab;
var _divdetails;
var equipid=0;
$(document).ready(function() {
    setDatePicker();
    GetPermissions();
    _ddllab = $('#<%= ddlLabs.ClientID %>');
    _divdetails = $('#divEquipDetails');
});
// The date boxes are read-only and take their value from the calendar.
function setDatePicker()
{
    $('.datepicker').attr('readonly', 'readonly').click(function () { Pop.PopCalendar(this); });
}
function _loadEquipments()
{
    _divdetails.hide();
    if (_ddllab.val() == '0') {
        $('#divEquipments').html('');
        return;
    }
    LabEquipment.LoadEquipTypes(_ddllab.val(), CanEdit, CanDelete, Cannew, function (response) {
        $('#divEquipments').html(response.error ? response.error.Message : response.value);
    });
}
function _onNewClick()
{
    equipid = 0;
    _divdetails.find('input[type=text], textarea').val('');
    _divdetails.show();
    $('#txtEquipType').focus();
}
function _onEditClick(id)
{
    LabEquipment.ShowEquipmentDetails(id, function (response) {
        var equip = response.value[0];
        equipid = id;
        $('#txtEquipType').val(equip.EquipmentType);
        $('#txtInstallDate').val(equip.InstallDate);
        $('#txtContactName').val(equip.ContactName);
        $('#txtPhone').val(equip.Phone);
        $('#txtMobile').val(equip.Mobile);
        $('#txtLastService').val(equip.LastService);
        $('#txtNextService').val(equip.NextService);
        $('#txtRemarks').val(equip.Remarks);
        _divdetails.show();
    });
}
function _onDeleteClick(id)
{
    if (confirm('Do you want to delete this equipment?'))
        LabEquipment.DeleteEquipType(id, _onSaved);
}
function _onSaveClick()
{
    var type = $.trim($('#txtEquipType').val());
    if (type == '') {
        alert('Please enter the equipment type');
        return;
    }
    LabEquipment.SaveEquipment(equipid, type, $('#txtInstallDate').val(), $('#txtContactName').val(), $('#txtPhone').val(), $('#txtMobile').val(),
        $('#txtLastService').val(), $('#txtNextService').val(), $('#txtRemarks').val(), _ddllab.val(), _onSaved);
}
function _onSaved(response)
{
    var message = response.error ? response.error.Message : response.value;
    if (message != '')
        alert(message);
    _loadEquipments();
}
    </script>
    Lab <asp:DropDownList ID="ddlLabs" runat="server">
    </asp:DropDownList>
    <div id="divEquipDetails" style="display:none">
    <table width="60%" cellpadding="2" cellspacing="0" class="popupTable">
        <tr><td style="width:30%">Equipment Type</td><td><input type="text" id="txtEquipType" style="width:90%" /></td></tr>
        <tr><td>Install Date</td><td><input type="text" id="txtInstallDate" class="datepicker" /></td></tr>
        <tr><td>Service Contact</td><td><input type="text" id="txtContactName" style="width:90%" /></td></tr>
        <tr><td>Phone</td><td><input type="text" id="txtPhone" /></td></tr>
        <tr><td>Mobile</td><td><input type="text" id="txtMobile" /></td></tr>
        <tr><td>Last Service</td><td><input type="text" id="txtLastService" class="datepicker" /></td></tr>
        <tr><td>Next Service</td><td><input type="text" id="txtNextService" class="datepicker" /></td></tr>
        <tr><td>Remarks</td><td><textarea id="txtRemarks" rows="2" style="width:90%"></textarea></td></tr>
        <tr><td colspan="2" align="center"><input type="button" class="buttonStyle" value="Save" onclick="_onSaveClick()" />
            <input type="button" class="buttonStyle" value="Cancel" onclick="_divdetails.hide()" /></td></tr>
    </table>
    </div>
    <div id="divEquipments"></div>
</asp:Content>
