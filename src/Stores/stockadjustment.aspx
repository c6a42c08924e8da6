<%@ Page Title="Stock Adjustment" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="stockadjustment.aspx.cs" Inherits="Stores_stockadjustment" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
function _onBodyLoad()
{
    GetPermissions();
    Stores_stockadjustment.getCategories(function (response) { $('#tdCategories').html(response.value); });
}
function getSubCategories()
{
    $('#tdItems, #divResults').html('');
    Stores_stockadjustment.getSubCategories($('#ddlCategories').val(), function (response) { $('#tdSubCategories').html(response.value); });
}
function getItems()
{
    Stores_stockadjustment.getItems($('#ddlCategories').val(), $('#ddlSubCategories').val(), function (response) {
        $('#tdItems').html(response.value);
        $('#ddlItems').change(GetResults);
    });
}
function GetResults()
{
    Stores_stockadjustment.GetResults($('#ddlItems').val(), Cannew, function (response) {
        $('#divResults').html(response.error ? response.error.Message : response.value);
    });
}
function On_btnSaveClick()
{
    var qty = $.trim($('#txtActQty').val());
    if (qty == '' || isNaN(qty)) {
        alert('Please enter the counted quantity');
        return;
    }
    Stores_stockadjustment.SaveStockAdjustments($('#ddlItems').val(), qty, function (response) {
        var message = response.error ? response.error.Message : response.value;
        alert(message == '' ? 'Stock adjusted' : message);
        GetResults();
    });
}
</script>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Category</td><td id="tdCategories"></td></tr>
    <tr><td>Sub Category</td><td id="tdSubCategories"></td></tr>
    <tr><td>Item</td><td id="tdItems"></td></tr>
</table>
<div id="divResults"></div>
</asp:Content>
