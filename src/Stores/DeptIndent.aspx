<%@ Page Title="Department Indent" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="DeptIndent.aspx.cs" Inherits="DeptIndent" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
$(document).ready(function () {
    GetPermissions();
    _onCancelClick();
    DeptIndent.getCategories(function (response) { $('#tdCategories').html(response.value); });
    DeptIndent.LoadEquipments(function (response) { $('#tdEquipment').html(response.value); });
});
function getSubCategories()
{
    $('#divItems').html('');
    DeptIndent.getSubCategories($('#ddlCategories').val(), function (response) { $('#tdSubCategories').html(response.value); });
}
function _loadItemsOrConsumables()
{
    var equipId = $('#ddlEquipment').val() || 0;
    DeptIndent.LoadItemsOrConsumables($('#ddlCategories').val() || 0, $('#ddlSubCategories').val() || 0, equipId, CanEdit, CanDelete, function (response) {
        $('#divItems').html(response.error ? response.error.Message : response.value);
    });
}
function _IndentSaveClick()
{
    var ids = [], qtys = [], purposes = [], prices = [];
    $('#tblConsumablesList tr').each(function () {
        var chk = $(this).find('#chkSelect');
        if (chk.length == 0 || !chk.prop('checked'))
            return;
        var inputs = $(this).find('input[type=text]');
        ids.push(chk.val());
        qtys.push(inputs.eq(0).val());
        purposes.push(inputs.eq(1).val());
        prices.push(inputs.eq(2).val());
    });
    if (ids.length == 0) {
        alert('Please select the items to indent');
        return;
    }
    if ($.grep(qtys, function (q) { return !(parseFloat(q) > 0); }).length > 0) {
        alert('Please enter the quantity of each selected item');
        return;
    }
    DeptIndent.SaveIndent(0, $('#ddlCategories').val() || 0, $('#ddlSubCategories').val() || 0, $('#txtIndentDate').val(), ids, qtys, purposes, prices, function (response) {
        var message = response.error ? response.error.Message : response.value;
        alert(message == '' ? 'Indent saved' : message);
        if (message == '')
            _loadItemsOrConsumables();
    });
}
function _onCancelClick()
{
    var today = new Date();
    $('#txtIndentDate').val(('0' + today.getDate()).slice(-2) + '/' + ('0' + (today.getMonth() + 1)).slice(-2) + '/' + today.getFullYear());
    $('#divItems').html('');
    $('#ddlSubCategories, #ddlEquipment').val('0');
}
</script>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Indent Date</td>
        <td><input type="text" id="txtIndentDate" readonly="readonly" />
            <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtIndentDate);return false;">Select Date</a></td></tr>
    <tr><td>Category</td><td id="tdCategories"></td></tr>
    <tr><td>Sub Category</td><td id="tdSubCategories"></td></tr>
    <tr><td>Or Equipment</td><td id="tdEquipment"></td></tr>
</table>
<div id="divItems"></div>
</asp:Content>
