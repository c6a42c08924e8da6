<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="Stocks.aspx.cs" Inherits="Stores_Stocks" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" Runat="Server">
<script language="javascript" type="text/javascript">
function GetQueryString()
{
    Stores_Stocks.getCategories(function (response) {
        $('#divCat').html(response.value);
        getSubCategories();
    });
}
function getSubCategories()
{
    Stores_Stocks.getSubCategories($('#ddlCategories').val(), function (response) {
        $('#divSubCat').html(response.value);
        getItems();
    });
}
function getItems()
{
    Stores_Stocks.getItems($('#ddlCategories').val(), $('#ddlSubCategories').val() || 0, function (response) { $('#divItems').html(response.value); });
}
function btnShowClick()
{
    Stores_Stocks.GetItemStocks($('#ddlCategories').val(), $('#ddlSubCategories').val() || 0, $('#ddlItems').val() || 0, function (response) {
        $('#divItemsStock').html(response.error ? response.error.Message : response.value);
    });
    return false;
}
</script>

  <!--Current Stocks Details --> 
    <div id="Div1" class="section">
      <table  width="75%" cellspacing="1" cellpadding="3" align="center" border="0">
       <tr>
           <td style="width:15%">Categories :</td>
           <td align="left" style="width:25%"><div id="divCat"></div></td>
           <td style="width:15%">Sub Categories :</td>
           <td align="left" style="width:25%"><div id="divSubCat"></div></td>
           
       </tr>
       <tr>
           <td>Items :</td>
           <td><div id="divItems"></div></td>
       </tr>
        <tr><td colspan="4" align="center"><input type="button" class="buttonStyle"  value="Show" id="btnShow" onclick="return btnShowClick()" /></td></tr>	
       </table>
    </div>
   <br />
   <div id="divItemsStock"></div>
</asp:Content>
