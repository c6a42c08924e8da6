<%@ Page Title="Purchase Orders" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="PurchaseOrder.aspx.cs" Inherits="PurchaseOrder" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
var poId = 0;
function GetQueryString()
{
    GetPermissions();
    FillPOs();
    PurchaseOrder.getSuppliers(function (response) { $('#tdSupplier').html(response.value); });
}
function FillPOs()
{
    PurchaseOrder.FillPOs(function (response) { $('#divPOs').html(response.error ? response.error.Message : response.value); });
}
function OnNewPOClick()
{
    poId = 0;
    $('#tblPOForm input[type=text]').val('');
    $('#txtDiscount, #txtVat').val('0');
    $('#ddlSupplier').val('0');
    $('#tdItems').html('');
    $('#tblLines tr:gt(0)').remove();
    _total();
    $('#tblPOForm').show();
}
function LoadItems(done)
{
    PurchaseOrder.GetPurchaseOrderItems($('#ddlSupplier').val(), function (response) {
        $('#tdItems').html(response.value);
        if (done) done();
    });
}
function onItemChange(ddl)
{
    var option = $(ddl).find(':selected');
    $('#txtRate').val(option.attr('name') || '');
    $('#spnUnit').text(option.attr('title') || '');
}
function _addLine(id, name, qty, rate)
{
    $('#tblLines').append("<tr name='" + id + "'><td>" + name + "</td><td align='right'>" + qty + "</td><td align='right'>" + rate + "</td><td align='right'>"
        + (qty * rate).toFixed(2) + "</td><td><span class='spanLink' onclick='$(this).closest(\"tr\").remove();_total()'>Remove</span></td></tr>");
    _total();
}
function _onAddLineClick()
{
    var qty = parseFloat($('#txtQty').val()), rate = parseFloat($('#txtRate').val());
    if (!($('#ddlItems').val() > 0) || !(qty > 0) || isNaN(rate)) {
        alert('Please select the item and enter its quantity and rate');
        return;
    }
    _addLine($('#ddlItems').val(), $('#ddlItems :selected').text(), qty, rate);
    $('#txtQty').val('');
}
function _total()
{
    var total = 0;
    $('#tblLines tr[name]').each(function () { total += parseFloat($(this).children().eq(3).text()); });
    $('#spnTotal').text(total.toFixed(2));
    return total;
}
function _onSaveClick()
{
    var ids = [], qtys = [], rates = [];
    $('#tblLines tr[name]').each(function () {
        ids.push($(this).attr('name'));
        qtys.push($(this).children().eq(1).text());
        rates.push($(this).children().eq(2).text());
    });
    if ($.trim($('#txtPONo').val()) == '' || $('#txtPODate').val() == '' || $('#ddlSupplier').val() == '0' || ids.length == 0) {
        alert('Please enter the number, date, supplier and the items of the order');
        return;
    }
    PurchaseOrder.SavePurchaseOrder(poId, $.trim($('#txtPONo').val()), $('#ddlSupplier').val(), $('#txtPODate').val(), ids, qtys, rates,
        String(_total()), $('#txtDiscount').val() || '0', $('#txtVat').val() || '0', function (response) {
            var message = response.error ? response.error.Message : response.value;
            alert(message == '' ? 'Purchase order saved' : message);
            if (message == '') {
                $('#tblPOForm').hide();
                FillPOs();
            }
        });
}
function _onEditClick(ctl, id)
{
    OnNewPOClick();
    poId = id;
    var cells = $(ctl).closest('tr').children();
    var terms = cells.eq(3).attr('title').split(',');
    $('#txtPONo').val(cells.eq(1).text());
    $('#txtPODate').val(cells.eq(2).text());
    $('#txtDiscount').val(terms[0]);
    $('#txtVat').val(terms[1]);
    $('#ddlSupplier').val(cells.eq(1).attr('title'));
    LoadItems();
    PurchaseOrder.GetPoDetails(id, function (response) {
        $.each(response.value, function (i, line) { _addLine(line.ItemID, line.ItemName, line.Quantity, line.UnitRate); });
    });
}
function _onDeleteClick(id)
{
    if (confirm('Do you want to delete this purchase order?'))
        PurchaseOrder.DeletePurchaseOrder(id, function (response) {
            var message = response.error ? response.error.Message : response.value;
            if (message != '')
                alert(message);
            FillPOs();
        });
}
</script>
<div id="divPOs"></div>
<table id="tblPOForm" width="90%" cellpadding="2" cellspacing="0" class="popupTable" style="display:none">
    <tr><td style="width:20%">PO Number</td><td><input type="text" id="txtPONo" /></td>
        <td>PO Date</td><td><input type="text" id="txtPODate" readonly="readonly" />
            <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtPODate);return false;">Select Date</a></td></tr>
    <tr><td>Supplier</td><td colspan="3" id="tdSupplier"></td></tr>
    <tr><td>Item</td><td id="tdItems"></td>
        <td>Quantity <input type="text" id="txtQty" style="width:60px" onkeypress="validate(event);" /> <span id="spnUnit"></span></td>
        <td>Rate <input type="text" id="txtRate" style="width:80px" onkeypress="validate(event);" />
            <input type="button" class="buttonStyle" value="Add" onclick="_onAddLineClick()" /></td></tr>
    <tr><td colspan="4">
        <table id="tblLines" width="100%" cellpadding="2" cellspacing="0">
            <tr class="gvHeaderStyle"><td>Item</td><td align="right">Quantity</td><td align="right">Rate</td><td align="right">Amount</td><td></td></tr>
        </table></td></tr>
    <tr><td>Total</td><td><span id="spnTotal">0.00</span></td>
        <td>Discount <input type="text" id="txtDiscount" style="width:80px" onkeypress="validate(event);" /></td>
        <td>VAT % <input type="text" id="txtVat" style="width:60px" onkeypress="validate(event);" /></td></tr>
    <tr><td colspan="4" align="center"><input type="button" class="buttonStyle" value="Save" onclick="_onSaveClick()" />
        <input type="button" class="buttonStyle" value="Cancel" onclick="$('#tblPOForm').hide()" /></td></tr>
</table>
</asp:Content>
