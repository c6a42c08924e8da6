<%@ Page Title="Suppliers" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="Suppliers.aspx.cs" Inherits="Suppliers" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
var supplierId = 0;
$(document).ready(function () {
    GetPermissions();
    Suppliers.getCategories(function (response) { $('#tdCategories').html(response.value); });
});
function LoadSuppliers()
{
    $('#tblSupplierForm').hide();
    Suppliers.GetSuppliers($('#ddlCategories').val(), 0, 0, Cannew, CanEdit, CanDelete, function (response) {
        $('#divSuppliers').html(response.error ? response.error.Message : response.value);
    });
}
function OnNewSupplierClick()
{
    supplierId = 0;
    $('#tblSupplierForm input[type=text], #tblSupplierForm textarea').val('');
    $('#tblSupplierForm').show();
    $('#txtSupName').focus();
}
function OnSupplierEditClick(rowno)
{
    var row = $(document.getElementById('tblSuppliers').rows[rowno]);
    var cells = row.children();
    supplierId = row.attr('name');
    $('#txtAddress').val(row.attr('title'));
    $('#txtEmail').val(cells.eq(0).attr('name'));
    $('#txtWebsite').val(cells.eq(1).attr('name'));
    $('#txtSupName').val(cells.eq(1).text());
    $('#txtLocation').val(cells.eq(2).text());
    $('#txtContactPerson').val(cells.eq(3).text());
    $('#txtPhone').val(cells.eq(4).text());
    $('#tblSupplierForm').show();
}
function OnSupplierDeleteClick(id)
{
    if (confirm('Do you want to delete this supplier?'))
        Suppliers.DeleteSupplier(id, _onSaved);
}
function _saveSupplier()
{
    var name = $.trim($('#txtSupName').val());
    if (name == '' || $('#ddlCategories').val() == '0') {
        alert('Please select the category and enter the supplier name');
        return;
    }
    Suppliers.InsertUpdateSupplier(supplierId, name, $('#txtLocation').val(), $('#txtAddress').val(), $('#txtContactPerson').val(), $('#txtPhone').val(),
        $('#txtEmail').val(), $('#txtWebsite').val(), $('#ddlCategories').val(), 0, 0, _onSaved);
}
function _onSaved(response)
{
    var message = response.error ? response.error.Message : response.value;
    if (message != '')
        alert(message);
    LoadSuppliers();
}
</script>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Category</td><td id="tdCategories"></td></tr>
</table>
<table id="tblSupplierForm" width="60%" cellpadding="2" cellspacing="0" class="popupTable" style="display:none">
    <tr><td style="width:25%">Supplier Name</td><td><input type="text" id="txtSupName" style="width:90%" /></td></tr>
    <tr><td>Location</td><td><input type="text" id="txtLocation" style="width:90%" /></td></tr>
    <tr><td>Address</td><td><textarea id="txtAddress" rows="3" style="width:90%"></textarea></td></tr>
    <tr><td>Contact Person</td><td><input type="text" id="txtContactPerson" style="width:90%" /></td></tr>
    <tr><td>Phone</td><td><input type="text" id="txtPhone" style="width:90%" /></td></tr>
    <tr><td>E-mail</td><td><input type="text" id="txtEmail" style="width:90%" /></td></tr>
    <tr><td>Web Site</td><td><input type="text" id="txtWebsite" style="width:90%" /></td></tr>
    <tr><td colspan="2" align="center"><input type="button" class="buttonStyle" value="Save" onclick="_saveSupplier()" />
        <input type="button" class="buttonStyle" value="Cancel" onclick="$('#tblSupplierForm').hide()" /></td></tr>
</table>
<div id="divSuppliers"></div>
</asp:Content>
