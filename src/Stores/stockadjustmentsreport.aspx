<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true"
    CodeBehind="StocksAdjustmentReport.Aspx.cs" Inherits="Stores_stockadjustmentsreport" Title="Untitled Page" %>

<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="server">
</asp:Content>
