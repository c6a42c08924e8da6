<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true"
    CodeBehind="IndentDetails.aspx.cs" Inherits="Stores_IndentDetails" %>

<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
    <script language="javascript" src="IndentAjaxScripts.js" type="text/javascript">
    </script>
    <script language="javascript" type="text/javascript">

        function GetIndentsForIssue()
        {
            var ddldept=document.getElementById('<%=ddlDepartment.ClientID %>').value;
            var secs=new Date().getMilliseconds();     
            var StoresDetails = Stores_IndentDetails.GetIndents(ddldept,secs);
            document.getElementById('tdDetails').innerHTML="";
            document.getElementById('tdIndents').innerHTML=StoresDetails.value;
        }
    </script>

    <table width="100%" cellspacing="0" cellpadding="3">
        <tr>
            <td width="10%" style="padding-left: 1px">
                Department
            </td>
            <td width="35%" align="left" style="padding-left: 0px">
                <asp:DropDownList ID="ddlDepartment" runat="server" Width="60%" />
            </td>
        </tr>
        <tr>
            <td id="tdIndents">
            </td>
            <td id="tdDetails"  colspan="2">
            </td>
        </tr>
    </table>
</asp:Content>
