<%@ Page Title="Receipts Report" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="ReceiptsReport.aspx.cs" Inherits="Stores_ReceiptsReport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
$(document).ready(function () {
    Stores_ReceiptsReport.getSuppliers(function (response) { $('#tdSupplier').html(response.value); $('#ddlSupplier').change(getPos); });
    Stores_ReceiptsReport.getCategories(function (response) { $('#tdCategories').html(response.value); });
    getItems();
});
function getSubCategories()
{
    Stores_ReceiptsReport.getSubCategories($('#ddlCategories').val(), function (response) { $('#tdSubCategories').html(response.value); });
}
function getItems()
{
    Stores_ReceiptsReport.getItems(function (response) { $('#tdItems').html(response.value); getPos(); });
}
function _itemId()
{
    return $('#tdItems #ddlItem').val() || 0;
}
function getPos()
{
    $('#tdGrns').html('');
    Stores_ReceiptsReport.getPos($('#ddlSupplier').val() || 0, _itemId(), function (response) {
        $('#tdPos').html(response.value);
        $('#ddlPos').change(getGrnNo);
    });
}
function getGrnNo()
{
    Stores_ReceiptsReport.getGrnNo($('#ddlPos').val(), function (response) { $('#tdGrns').html(response.value); });
}
function GetResults()
{
    $('#divGrns').html('');
    Stores_ReceiptsReport.GetResults($('#ddlSupplier').val() || 0, _itemId(), $('#ddlPos').val() || 0, $('#txtFrom').val(), $('#txtTo').val(), '', function (response) {
        $('#divResults').html(response.error ? response.error.Message : response.value);
    });
}
function OnPOSpanClick(poId)
{
    Stores_ReceiptsReport.GetGrnDetails(poId, function (response) {
        $('#divGrns').html(response.error ? response.error.Message : response.value);
    });
}
</script>
<table width="70%" cellspacing="0" cellpadding="2">
    <tr><td style="width:20%">Supplier</td><td id="tdSupplier"></td></tr>
    <tr><td>Category</td><td id="tdCategories"></td></tr>
    <tr><td>Sub Category</td><td id="tdSubCategories"></td></tr>
    <tr><td>Item</td><td id="tdItems"></td></tr>
    <tr><td>Purchase Order</td><td id="tdPos"></td></tr>
    <tr><td>GRN Numbers</td><td id="tdGrns"></td></tr>
    <tr><td>Received From</td><td><input type="text" id="txtFrom" readonly="readonly" /> <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtFrom);return false;">Select</a>
        To <input type="text" id="txtTo" readonly="readonly" /> <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtTo);return false;">Select</a>
        <input type="button" class="buttonStyle" value="Show Report" onclick="GetResults()" /></td></tr>
</table>
<div id="divResults"></div>
<div id="divGrns"></div>
</asp:Content>
