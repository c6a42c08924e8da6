<%@ Page Title="Furniture and Other Items" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="ItemsMaster.aspx.cs" Inherits="ItemsMaster" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
var furnitureId = 0;
function ItemsOnLoad()
{
    GetPermissions();
    $('#btnNewItem').toggle(Cannew);
    GetFurnitureTypes();
}
function GetFurnitureTypes()
{
    $('#tblItemForm').hide();
    ItemsMaster.GetFurnitureTypes($('#ddlItemType').val(), CanEdit, CanDelete, function (response) {
        $('#divItems').html(response.error ? response.error.Message : response.value);
    });
}
function _rowCells(rowno)
{
    return $(document.getElementById('tblItems').rows[rowno]).children();
}
function OnNewFurnitureClick()
{
    furnitureId = 0;
    $('#txtItemName').val('');
    $('#tblItemForm').show();
    $('#txtItemName').focus();
}
function OnFurnitureEditClick(rowno)
{
    var cells = _rowCells(rowno);
    furnitureId = cells.eq(0).text();
    $('#txtItemName').val(cells.eq(1).text());
    $('#tblItemForm').show();
}
function OnFurnitureDeleteClick(rowno)
{
    if (confirm('Do you want to delete this item?'))
        ItemsMaster.DeleteFurnitureType(_rowCells(rowno).eq(0).text(), $('#ddlItemType').val(), _onSaved);
}
function _saveFurniture()
{
    var name = $.trim($('#txtItemName').val());
    if (name == '') {
        alert('Please enter the item name');
        return;
    }
    ItemsMaster.InsertUpdateFurnitureType(furnitureId, name, $('#ddlItemType').val(), _onSaved);
}
function _onSaved(response)
{
    var message = response.error ? response.error.Message : response.value;
    if (message != '')
        alert(message);
    GetFurnitureTypes();
}
</script>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Item Type</td>
        <td><select id="ddlItemType" onchange="GetFurnitureTypes()"><option value="F">Furniture</option><option value="O">Other Items</option></select>
            <input type="button" id="btnNewItem" class="newbuttonStyle" value="New Item" onclick="OnNewFurnitureClick()" /></td></tr>
</table>
<table id="tblItemForm" width="50%" cellpadding="2" cellspacing="0" class="popupTable" style="display:none">
    <tr><td style="width:25%">Item Name</td><td><input type="text" id="txtItemName" style="width:90%" /></td></tr>
    <tr><td colspan="2" align="center"><input type="button" class="buttonStyle" value="Save" onclick="_saveFurniture()" />
        <input type="button" class="buttonStyle" value="Cancel" onclick="$('#tblItemForm').hide()" /></td></tr>
</table>
<div id="divItems"></div>
</asp:Content>
