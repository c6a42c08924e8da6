<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="LabEquipment.aspx.cs" Inherits="LabEquipment" Title="Lab Equipment" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" Runat="Server">

    <script language="javascript" type="text/javascript">
        var _ddllab;
var _divdetails;
var equipid=0;
$(document).ready(function() {
    setDatePicker();
    GetPermissions();
    _ddllab = $('#<%= ddlLabs.ClientID %>');
});
    </script>
    <asp:DropDownList ID="ddlLabs" runat="server">
    </asp:DropDownList>
</asp:Content>
