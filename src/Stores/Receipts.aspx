<%@ Page Title="Receipts" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="Receipts.aspx.cs" Inherits="Stores_Receipts" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
$(document).ready(function () {
    GetPermissions();
    _newReceipt();
});
function _newReceipt()
{
    $('#divItems').html('');
    $('#txtBillNo, #txtDCNo').val('');
    Stores_Receipts.FillPendingPOs(function (response) { $('#tdPOs').html(response.error ? response.error.Message : response.value); });
    Stores_Receipts.getNewGrnNo(function (response) { $('#txtGrnNo').val(response.value); });
}
function GetPODetails()
{
    if ($('#ddlpo').val() == '0') {
        $('#divItems').html('');
        return;
    }
    Stores_Receipts.GetPODetails($('#ddlpo').val(), Cannew, function (response) {
        $('#divItems').html(response.error ? response.error.Message : response.value);
    });
}
function onItemRowCheckboxClick(chk)
{
    RowCheckBoxClick(null, chk);
}
function onHeadCheckBoxClick(header)
{
    OnClickHeaderCheckBox('tblPOItems', 0, header);
}
function ReceiptsSaveClick()
{
    var ids = [], qtys = [], total = 0;
    $('#tblPOItems tr[name]').each(function () {
        var chk = $(this).find('input[type=checkbox]');
        if (!chk.prop('checked'))
            return;
        var qty = $(this).find('input[type=text]').val();
        ids.push($(this).attr('name'));
        qtys.push(qty);
        total += qty * parseFloat(chk.attr('name'));
    });
    if (ids.length == 0 || $('#txtGrnDate').val() == '') {
        alert('Please select the items received and the GRN date');
        return;
    }
    Stores_Receipts.SaveReceipts(0, $('#ddlpo').val(), $('#txtBillNo').val(), $('#txtGrnNo').val(), $('#txtGrnDate').val(), $('#txtDCNo').val(),
        ids, qtys, 'C', Math.round(total), 0, function (response) {
            var message = response.error ? response.error.Message : response.value;
            alert(message == '' ? 'Receipt saved' : message);
            if (message == '')
                _newReceipt();
        });
}
</script>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Purchase Order</td><td id="tdPOs"></td></tr>
    <tr><td>GRN No</td><td><input type="text" id="txtGrnNo" readonly="readonly" /></td></tr>
    <tr><td>GRN Date</td><td><input type="text" id="txtGrnDate" readonly="readonly" />
        <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtGrnDate);return false;">Select Date</a></td></tr>
    <tr><td>Bill No</td><td><input type="text" id="txtBillNo" /></td></tr>
    <tr><td>DC No</td><td><input type="text" id="txtDCNo" /></td></tr>
</table>
<div id="divItems"></div>
</asp:Content>
