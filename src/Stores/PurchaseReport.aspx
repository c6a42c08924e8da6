<%@ Page Title="Purchases Report" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="PurchaseReport.aspx.cs" Inherits="Stores_purchaseReport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
$(document).ready(function () {
    Stores_purchaseReport.getSuppliers(function (response) { $('#tdSupplier').html(response.value); });
    Stores_purchaseReport.getCategories(function (response) { $('#tdCategories').html(response.value); });
    getItems();
});
function getSubCategories()
{
    Stores_purchaseReport.getSubCategories($('#ddlCategories').val(), function (response) { $('#tdSubCategories').html(response.value); });
}
function getItems()
{
    Stores_purchaseReport.getItems(function (response) { $('#tdItems').html(response.value); });
}
function GetResults()
{
    Stores_purchaseReport.GetResults($('#ddlType').val(), $('#ddlSupplier').val() || 0, $('#ddlItem').val() || 0, $('#txtFrom').val(), $('#txtTo').val(), function (response) {
        $('#divResults').html(response.error ? response.error.Message : response.value);
    });
}
</script>
<table width="70%" cellspacing="0" cellpadding="2">
    <tr><td style="width:20%">Report By</td><td><select id="ddlType"><option value="Item">Item</option><option value="PO">Purchase Order</option></select></td></tr>
    <tr><td>Supplier</td><td id="tdSupplier"></td></tr>
    <tr><td>Category</td><td id="tdCategories"></td></tr>
    <tr><td>Sub Category</td><td id="tdSubCategories"></td></tr>
    <tr><td>Item</td><td id="tdItems"></td></tr>
    <tr><td>Ordered From</td><td><input type="text" id="txtFrom" readonly="readonly" /> <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtFrom);return false;">Select</a>
        To <input type="text" id="txtTo" readonly="readonly" /> <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtTo);return false;">Select</a>
        <input type="button" class="buttonStyle" value="Show Report" onclick="GetResults()" /></td></tr>
</table>
<div id="divResults"></div>
</asp:Content>
