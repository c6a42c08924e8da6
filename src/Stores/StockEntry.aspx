<%@ Page Title="Opening Stock" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="StockEntry.aspx.cs" Inherits="Stores_stockentry" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
var stockAsOnToken = '';
function _options(rows, value, text)
{
    var html = "<option value='0'>--Select--</option>";
    $.each(rows, function (i, row) { html += "<option value='" + row[value] + "'>" + $('<div/>').text(row[text]).html() + "</option>"; });
    return html;
}
function _onBodyLoad()
{
    Stores_stockentry.getCategories(function (response) { $('#ddlCategories').html(_options(JSON.parse(response.value), 'CatId', 'CatName')); });
}
function getSubCategories()
{
    $('#divItems').html('');
    Stores_stockentry.getSubCategories($('#ddlCategories').val(), function (response) {
        $('#ddlSubCategories').html(_options(JSON.parse(response.value), 'SubCatId', 'SubCatName'));
    });
}
function getItems()
{
    if ($('#ddlSubCategories').val() == '0' || $('#txtStockAsOn').val() == '') {
        alert('Please select the sub category and the date');
        return;
    }
    Stores_stockentry.GetItems($('#ddlSubCategories').val(), $('#txtStockAsOn').val(), function (response) {
        if (response.value == 'error') {
            $('#divItems').html('Sorry, your session has expired');
            return;
        }
        var result = JSON.parse(response.value);
        stockAsOnToken = result.asondate[0].stockason;
        var html = "<table id='tblStockItems' width='70%' cellspacing='0' cellpadding='2' class='popupTable'><tr class='gvHeaderStyle'><td>Item Name</td><td>Units</td><td align='right'>Opening Stock</td></tr>";
        $.each(result.items, function (i, item) {
            html += "<tr name='" + item.ItemId + "'><td>" + $('<div/>').text(item.ItemName).html() + "</td><td>" + (item.UnitName || '') + "</td>"
                + "<td align='right'><input type='text' style='width:80px;text-align:right' value='" + item.OpStock + "' onfocus='selectContent(this)' onkeypress='validate(event);' onblur='validateEmpty(this)'/></td></tr>";
        });
        html += "</table><input type='button' class='buttonStyle' value='Save' onclick='_onSaveClick()'/>";
        $('#divItems').html(html);
    });
}
function _onSaveClick()
{
    var ids = [], qtys = [];
    $('#tblStockItems tr[name]').each(function () {
        ids.push($(this).attr('name'));
        qtys.push($(this).find('input').val());
    });
    Stores_stockentry.SaveStockItems(ids, qtys, stockAsOnToken, function (response) {
        var message = response.error ? response.error.Message : response.value;
        alert(message == '' ? 'Opening stock saved' : message == 'SE' ? 'Sorry, your session has expired' : message);
    });
}
</script>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Category</td><td><select id="ddlCategories" onchange="getSubCategories()"></select></td></tr>
    <tr><td>Sub Category</td><td><select id="ddlSubCategories" onchange="$('#divItems').html('')"></select></td></tr>
    <tr><td>Stock As On</td><td><input type="text" id="txtStockAsOn" readonly="readonly" />
        <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtStockAsOn);return false;">Select Date</a>
        <input type="button" class="buttonStyle" value="Get Items" onclick="getItems()" /></td></tr>
</table>
<div id="divItems"></div>
</asp:Content>
