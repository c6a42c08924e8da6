<%@ Page Title="Stores Issue" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="StoresIssue.aspx.cs" Inherits="StoresIssue" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
$(document).ready(function () {
    StoresIssue.getCategories(function (response) { $('#tdCategories').html(response.value); });
});
function getSubCategories()
{
    StoresIssue.getSubCategories($('#ddlCategories').val(), function (response) {
        $('#tdSubCategories').html(response.value);
        $('#ddlSubCategories').change(GetIndentsForIssue);
        GetIndentsForIssue();
    });
}
function GetIndentsForIssue()
{
    $('#divDetails').html('');
    StoresIssue.GetIndents($('#<%= ddlDepartment.ClientID %>').val(), $('#ddlCategories').val() || 0, $('#ddlSubCategories').val() || 0, function (response) {
        $('#tdIndents').html(response.error ? response.error.Message : response.value);
    });
}
function GetIndentDetails(ddl)
{
    if (ddl.value == '0') {
        $('#divDetails').html('');
        return;
    }
    StoresIssue.GetIndentDetails(ddl.value, Cannew, function (response) {
        $('#divDetails').html(response.error ? response.error.Message : response.value);
    });
}
function OnIssueSaveClick()
{
    var lines = GetIssueLines();
    if (lines.ids == '') {
        alert('Please select the items to issue');
        return;
    }
    StoresIssue.SaveClick($('#ddlIndents').val(), lines.ids, lines.qtys, lines.remarks, function (response) {
        var message = response.error ? response.error.Message : response.value;
        alert(message == '' ? 'Items issued' : message);
        if (message == '')
            GetIndentsForIssue();
    });
}
function OnNewIssueClick()
{
    $('#ddlIndents').val('0');
    $('#divDetails').html('');
}
</script>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Department</td><td><asp:DropDownList ID="ddlDepartment" runat="server" Width="40%" /></td></tr>
    <tr><td>Category</td><td id="tdCategories"></td></tr>
    <tr><td>Sub Category</td><td id="tdSubCategories"></td></tr>
    <tr><td>Indent</td><td id="tdIndents"></td></tr>
</table>
<div id="divDetails"></div>
</asp:Content>
