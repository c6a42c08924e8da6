<%@ Page Title="Stock Register" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="stockregister.aspx.cs" Inherits="Stores_stockregister" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
function getCategories()
{
    Stores_stockregister.getCategories(function (response) { $('#tdCategories').html(response.value); });
}
function getSubCategories()
{
    Stores_stockregister.getSubCategories($('#ddlCategories').val(), function (response) { $('#tdSubCategories').html(response.value); });
}
function GetResults()
{
    if ($('#ddlCategories').val() == '0') {
        alert('Please select the category');
        return;
    }
    Stores_stockregister.GetResults($('#ddlCategories').val(), $('#ddlSubCategories').val() || 0, function (response) {
        $('#divResults').html(response.error ? response.error.Message : response.value);
    });
}
</script>
<table width="60%" cellpadding="2" cellspacing="0">
    <tr><td style="width:25%">Category</td><td id="tdCategories"></td></tr>
    <tr><td>Sub Category</td><td id="tdSubCategories"></td></tr>
    <tr><td colspan="2" align="center"><input type="button" class="buttonStyle" value="Show" onclick="GetResults()" /></td></tr>
</table>
<div id="divResults"></div>
</asp:Content>
