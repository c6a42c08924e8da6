<%@ Page Title="Lab Experiments Report" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="LabExperimentsReport.aspx.cs" Inherits="Stores_LabExperimentsReport" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
function getResult()
{
    var labId = $('#<%= ddlLabs.ClientID %>').val();
    if (labId == '-1') {
        $('#divResults').html('');
        return;
    }
    Stores_LabExperimentsReport.getResults(labId, function (response) {
        $('#divResults').html(response.error ? response.error.Message : response.value);
    });
}
</script>
Lab <asp:DropDownList ID="ddlLabs" runat="server"></asp:DropDownList>
<div id="divResults"></div>
</asp:Content>
