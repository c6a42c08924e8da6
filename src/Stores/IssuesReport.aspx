<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true"
    CodeBehind="IssuesReport.aspx.cs" Inherits="Stores_IssuesReport" Title="Untitled Page" %>

<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="server">

    <script language="javascript" type="text/javascript">
        
        
    </script>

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
                </div>
            </td>
        </tr>
    </table>
</asp:Content>
