<%@ Page Title="Department Consumption" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="DeptIssues.aspx.cs" Inherits="Stores_DeptIssues" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
function _onBodyLoad()
{
    GetPermissions();
    Stores_DeptIssues.getCategories(function (response) { $('#tdCategories').html(response.value); });
    Stores_DeptIssues.LoadEquipments(function (response) { $('#tdEquipment').html(response.value); });
}
function getSubCategories()
{
    $('#divItems').html('');
    Stores_DeptIssues.getSubCategories($('#ddlCategories').val(), function (response) { $('#tdSubCategories').html(response.value); });
}
function _loadItemsOrConsumables()
{
    Stores_DeptIssues.LoadItemsOrConsumables($('#ddlCategories').val() || 0, $('#ddlSubCategories').val() || 0, $('#ddlEquipment').val() || 0, CanEdit, CanDelete, function (response) {
        $('#divItems').html(response.error ? response.error.Message : response.value);
        $('#btnSaveConsumption').toggle($('#tblConsumablesList #chkSelect').length > 0);
    });
}
function _onSaveClick()
{
    var ids = '', qtys = '', remarks = '';
    $('#tblConsumablesList tr').each(function () {
        var chk = $(this).find('#chkSelect');
        if (chk.length == 0 || !chk.prop('checked'))
            return;
        var inputs = $(this).find('input[type=text]');
        ids += $(this).children().eq(1).text() + '|';
        qtys += inputs.eq(0).val() + '|';
        remarks += inputs.eq(1).val().replace(/\|/g, ' ') + '|';
    });
    if (ids == '') {
        alert('Please select the items used');
        return;
    }
    Stores_DeptIssues.SaveDeptConsumption(0, ids, qtys, remarks, function (response) {
        var message = response.error ? response.error.Message : response.value;
        alert(message == '' ? 'Consumption saved' : message);
        _loadItemsOrConsumables();
    });
}
</script>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Category</td><td id="tdCategories"></td></tr>
    <tr><td>Sub Category</td><td id="tdSubCategories"></td></tr>
    <tr><td>Or Equipment</td><td id="tdEquipment"></td></tr>
</table>
<div id="divItems"></div>
<input type="button" id="btnSaveConsumption" class="buttonStyle" value="Save" onclick="_onSaveClick()" style="display:none" />
</asp:Content>
