<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true"
    CodeBehind="stockadjustmentsreport.aspx.cs" Inherits="Stores_stockadjustmentsreport" Title="Untitled Page" %>

<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="server">
<script language="javascript" type="text/javascript">
function GetResults()
{
    Stores_stockadjustmentsreport.GetResults(function (response) {
        $('#divResults').html(response.error ? response.error.Message : response.value);
    });
}
</script>
<div id="divResults"></div>
</asp:Content>
