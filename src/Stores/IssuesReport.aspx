<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true"
    CodeBehind="IssuesReport.aspx.cs" Inherits="Stores_IssuesReport" Title="Untitled Page" %>

<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="server">

    <script language="javascript" type="text/javascript">
    $(document).ready(function () {
        Stores_IssuesReport.getDepartments(function (response) { $('#tdDepartments').html(response.value); });
        Stores_IssuesReport.getCategories(function (response) { $('#tdCategories').html(response.value); });
    });
    function getSubCategories()
    {
        Stores_IssuesReport.getSubCategories($('#ddlCategories').val(), function (response) { $('#tdSubCategories').html(response.value); getItems(); });
    }
    function getItems()
    {
        Stores_IssuesReport.getItems($('#ddlCategories').val(), $('#ddlSubCategories').val() || 0, function (response) { $('#tdItems').html(response.value); });
    }
    function GetResults()
    {
        Stores_IssuesReport.GetResults($('#ddlDepartments').val() || 0, $('#ddlCategories').val() || 0, $('#ddlSubCategories').val() || 0, $('#ddlItems').val() || 0,
            $('#txtFrom').val(), $('#txtTo').val(), $('#ddlType').val(), function (response) {
                $('#divResults').html(response.error ? response.error.Message : response.value);
            });
    }
    </script>
    <table width="70%" cellspacing="0" cellpadding="2">
        <tr><td style="width:20%">Department</td><td id="tdDepartments"></td></tr>
        <tr><td>Category</td><td id="tdCategories"></td></tr>
        <tr><td>Sub Category</td><td id="tdSubCategories"></td></tr>
        <tr><td>Item</td><td id="tdItems"></td></tr>
        <tr><td>Issued From</td><td><input type="text" id="txtFrom" readonly="readonly" /> <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtFrom);return false;">Select</a>
            To <input type="text" id="txtTo" readonly="readonly" /> <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtTo);return false;">Select</a></td></tr>
        <tr><td>Report By</td><td><select id="ddlType"><option value="Item">Item</option><option value="Dept">Department</option></select>
            <input type="button" class="buttonStyle" value="Show Report" onclick="GetResults()" /></td></tr>
    </table>

    <table width="100%" cellspacing="0" cellpadding="0">
        <tr style="height: 20px">
            <td width="30%" align="left">
                <div id="Div5">
                    &nbsp;</div>
            </td>
            <td width="40%" align="left">
                &nbsp;</td>
            <td width="30%" align="right">
                &nbsp;</td>
        </tr>
    </table>
    <table border="1" width="100%" cellspacing="0" cellpadding="2" class="reportData1">
        <tr class="reportHeading1">
            <td align="center">
                Issue Report</td>
        </tr>
        <tr style="background-color: White">
            <td valign="top">
                <div id="tbl" style="background-color: White">
                    <div id="divResults"></div>
                </div>
            </td>
        </tr>
    </table>
</asp:Content>
