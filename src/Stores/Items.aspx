<%@ Page Title="Items" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="Items.aspx.cs" Inherits="Stores_Items" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
var itemId = 0;
function _onBodyLoad()
{
    GetPermissions();
    Stores_Items.getUnits(function (response) { $('#tdUnits').html(response.value); });
    Stores_Items.getCategories(function (response) {
        $('#tdCategories').html(response.value);
        getSubCategories();
        getItems();
    });
}
function getSubCategories()
{
    $('#tdSubCategories').html(Stores_Items.getSubCategories($('#ddlCategories').val()).value);
}
function getItems()
{
    $('#tblItemForm').hide();
    if (!document.getElementById('ddlSubCategories'))
        return;
    Stores_Items.getItems($('#ddlCategories').val(), $('#ddlSubCategories').val(), CanEdit, CanDelete, Cannew, function (response) {
        $('#divItems').html(response.error ? response.error.Message : response.value);
    });
}
function OnNewItemClick()
{
    itemId = 0;
    $('#txtItemName').val('');
    $('#ddlUnits').val('0');
    $('#txtEstPrice').val('0');
    $('#tblItemForm').show();
    $('#txtItemName').focus();
}
function OnEditItem(ctl)
{
    var row = $(ctl).closest('tr');
    var cells = row.children();
    itemId = row.attr('name');
    $('#txtItemName').val(cells.eq(1).text());
    var unit = cells.eq(2).text();
    $('#ddlUnits option').filter(function () { return $(this).text() == unit; }).prop('selected', true);
    $('#txtEstPrice').val(cells.eq(3).text());
    $('#tblItemForm').show();
}
function OnDeleteItem(id)
{
    if (confirm('Do you want to delete this item?'))
        Stores_Items.SaveEditDeleteItems(id, $('#ddlCategories').val(), $('#ddlSubCategories').val(), '', 0, 'D', '0', _onSaved);
}
function _saveItem()
{
    var name = $.trim($('#txtItemName').val());
    var price = $.trim($('#txtEstPrice').val());
    if (name == '' || $('#ddlSubCategories').val() == '0' || $('#ddlUnits').val() == '0' || price == '' || isNaN(price)) {
        alert('Please enter the item name, sub category, unit and estimated price');
        return;
    }
    Stores_Items.SaveEditDeleteItems(itemId, $('#ddlCategories').val(), $('#ddlSubCategories').val(), name, $('#ddlUnits').val(), itemId == 0 ? 'I' : 'U', price, _onSaved);
}
function _onSaved(response)
{
    var message = response.error ? response.error.Message : response.value;
    if (message != '')
        alert(message);
    getItems();
}
</script>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Category</td><td id="tdCategories"></td></tr>
    <tr><td>Sub Category</td><td id="tdSubCategories"></td></tr>
</table>
<table id="tblItemForm" width="60%" cellpadding="2" cellspacing="0" class="popupTable" style="display:none">
    <tr><td style="width:25%">Item Name</td><td><input type="text" id="txtItemName" style="width:90%" /></td></tr>
    <tr><td>Unit</td><td id="tdUnits"></td></tr>
    <tr><td>Est. Price</td><td><input type="text" id="txtEstPrice" style="text-align:right" onkeypress="validate(event);" /></td></tr>
    <tr><td colspan="2" align="center"><input type="button" class="buttonStyle" value="Save" onclick="_saveItem()" />
        <input type="button" class="buttonStyle" value="Cancel" onclick="$('#tblItemForm').hide()" /></td></tr>
</table>
<div id="divItems"></div>
</asp:Content>
