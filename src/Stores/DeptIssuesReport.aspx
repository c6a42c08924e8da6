<%@ Page Title="Department Issues Report" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="DeptIssuesReport.aspx.cs" Inherits="Stores_DeptIssuesReport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
function _onBodyLoad()
{
    Stores_DeptIssuesReport.getCategories(function (response) { $('#tdCategories').html(response.value); });
    Stores_DeptIssuesReport.LoadEquipments(function (response) { $('#tdEquipment').html(response.value); });
}
function getSubCategories()
{
    Stores_DeptIssuesReport.getSubCategories($('#ddlCategories').val(), function (response) { $('#tdSubCategories').html(response.value); getItems(); });
}
function getItems()
{
    Stores_DeptIssuesReport.getItems($('#ddlCategories').val(), $('#ddlSubCategories').val() || 0, function (response) { $('#tdItems').html(response.value); });
}
function _loadConsumables()
{
    Stores_DeptIssuesReport.getConsumables($('#ddlEquipment').val(), function (response) { $('#tdConsumables').html(response.value); });
}
function GetResults()
{
    // A consumable of the chosen equipment stands for the item.
    var item = $('#ddlConsumable').val() > 0 ? $('#ddlConsumable') : $('#ddlItems');
    var itemId = item.val() || 0;
    Stores_DeptIssuesReport.GetResults($('#ddlCategories').val() || 0, $('#ddlSubCategories').val() || 0, itemId,
        $('#<%= txtFrom.ClientID %>').val(), $('#<%= txtTo.ClientID %>').val(), itemId > 0 ? item.find(':selected').text() : 'All Items', function (response) {
            $('#divResults').html(response.error ? response.error.Message : response.value);
        });
}
</script>
<table width="70%" cellspacing="0" cellpadding="2">
    <tr><td style="width:20%">Category</td><td id="tdCategories"></td></tr>
    <tr><td>Sub Category</td><td id="tdSubCategories"></td></tr>
    <tr><td>Item</td><td id="tdItems"></td></tr>
    <tr><td>Or Equipment</td><td id="tdEquipment"></td></tr>
    <tr><td>Consumable</td><td id="tdConsumables"></td></tr>
    <tr><td>Issued From</td><td><input type="text" id="txtFrom" runat="server" readonly="readonly" />
        <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(<%= txtFrom.ClientID %>);return false;">Select</a>
        To <input type="text" id="txtTo" runat="server" readonly="readonly" />
        <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(<%= txtTo.ClientID %>);return false;">Select</a>
        <input type="button" class="buttonStyle" value="Show Report" onclick="GetResults()" /></td></tr>
</table>
<div id="divResults"></div>
</asp:Content>
