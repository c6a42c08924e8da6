<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="DeptStocks.aspx.cs" Inherits="Stores_DeptStocks" Title="Untitled Page" %>
 <asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" Runat="Server">
 <script  language="javascript" type="text/javascript">
 var _ddlCategories;
 var _ddlSubCategories;
 var _ddlMainMenu;
var _ddlSubMenu;

function _onBodyLoad(){
getCategories();
if('<%= Session["EquipType"] %>' == "3")
    Stores_DeptStocks.LoadEquipments(_onGetOfEquipments);
} 
function getCategories(){
    $('#divDeptStocks').html('');
    Stores_DeptStocks.getCategories(onGetOfCats);

}
function  getSubCategories()
{
 $('#tdSubcategories').html('');
 $('#divDeptStocks').html('');
    
    var catId = $('#ddlCategories').val();
    if(catId == 0)
    {
        alert("Please Select the Main Item");
        _ddlCategories.focus();
        return false;
    }
     $("#divDeptStocks").html('<table><tr><td><img src="../Images/progressbar.gif" style="height: 15px" alt="" /></td></tr></table>');


    Stores_DeptStocks.getSubCategories(catId, onGetOfSubcats);
}

function _onGetOfEquipments(response){
   var result = response.value;
    var tdLab = document.getElementById('tdLab');
    if(tdLab)
        tdLab.innerHTML=result;
    $('#divDeptStocks').html('');

}
function _onEquipmentChange()
{
    _loadItemsOrConsumables();
}
function _loadItemsOrConsumables(){

    $('#divDeptStocks').html('');
    var catId = 0;
    var subCatId = 0;
    var equipId = 0;
    var equipType = '<%= Session["EquipType"] %>';
    if(equipType=="2")
    {
       catId = $('#ddlCategories').val();
       subCatId = $('#ddlSubCategories').val();
       equipId = 0;
    }
    else if(equipType == "3")
    {
        catId = 0;
        subCatId = 0;
        equipId = $('#ddlEquipment').val();
        if(equipId == 0)
        {
            alert("Please Select the Equipment.");
            return false;
        }
    }
    Stores_DeptStocks.LoadItemsOrConsumables(catId,subCatId,equipId,onGetOfItemDetails);
    $("#divDeptStocks").html('<table><tr><td><img src="../Images/progressbar.gif" style="height: 15px" alt="" /></td></tr></table>');


}
function  onGetOfCats(response)
{
   $('#divDeptStocks').html('');
    var resposseValue = response.value;
    var tdCategories = document.getElementById('tdCategories');
    tdCategories.innerHTML = resposseValue;
    _ddlCategories = document.getElementById('ddlCategories');

}
function   onGetOfSubcats(response)
{
 $('#divDeptStocks').html('');
    var resposseValue = response.value;
    var tdSubcategories = document.getElementById('tdSubcategories');
    tdSubcategories.innerHTML = resposseValue;
    _ddlSubCategories = document.getElementById('ddlSubCategories');

}

function _onGetOfEquipMents(response)
{
    var tdEquipment = document.getElementById('tdEquipment');
    tdEquipment.innerHTML = response.value;

 }
 function onGetOfItemDetails(response){
    var RespValue = response.value;
    var divItems = document.getElementById('divDeptStocks');
    if(divItems)
        divItems.innerHTML =RespValue;
        
    $('.sortable').tablesorter();
}

 </script>
 <table id="tblMain" width="100%" cellpadding="2" cellspacing="0">
 <tr><td><div style="height:10px;"></div></td></tr>
 <tr>
 <td>
 <span style="font-size:18px;font-weight:bold;border-bottom:2px solid #778899;font-family:Times New Roman,Arial, Tahoma,Sans-Serif;">Department Consumables / Items Stocks</span>
 </td>
 </tr>
 <tr><td align="center" valign="middle">
  <table id="tblSearch" width="100%" cellpadding="2" cellspacing="0">
 <tr>

 <td style="height:5px;">
 </td>
 
 </tr>
 
 <tr>
    <td>
     <table width="100%" cellpadding="2" cellspacing="0">
     <tr>
     <td id="tdCategories" style="width:30%;white-space:nowrap;">
     
     </td>
     <td id="tdSubcategories" style="width:30%">
     
     </td>
     <td id="tdEquipment" align="right" style="display:none;">
     </td>
     <td id="tdLab">
     </td>
     </tr>
     </table>
    </td>
 </tr>
  
<tr>
    <td valign="top" align="center"><div id="divDeptStocks" style="width:100%;" ></div></td>
 </tr>
 </table>
 </td></tr>
 </table>
 </asp:Content>
