<%@ Page Title="Department Receipts" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="DeptReceipts.aspx.cs" Inherits="DeptReceipts" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
function _onbodyLoad()
{
    DeptReceipts.getIndents(function (response) { $('#tdIndents').html(response.value); });
}
function GetIndentDetails()
{
    $('#btnSaveReceipts').hide();
    var indentId = $('#ddlIndents').val();
    if (indentId == '0') {
        $('#divItems').html('');
        return;
    }
    DeptReceipts.GetIndentDetails(indentId, function (response) {
        $('#divItems').html(response.error ? response.error.Message : response.value);
        // Each line takes the quantity received, at first what was issued.
        $('#tblPOItems tr').each(function (i) {
            if (i == 0)
                $(this).append("<td align='right' style='width:15%'>Qty Received</td>");
            else
                $(this).append("<td align='right'><input type='text' class='recqty' style='width:60px;text-align:right' onkeypress='validate(event);' onblur='validateEmpty(this)' value='"
                    + $(this).children().eq(4).text() + "'/></td>");
        });
        $('#btnSaveReceipts').toggle($('#tblPOItems').length > 0);
    });
}
function _onSaveClick()
{
    var ids = '', qtys = '';
    $('#tblPOItems tr[name]').each(function () {
        var qty = $(this).find('.recqty').val();
        if (parseFloat(qty) > 0) {
            ids += $(this).attr('name') + '|';
            qtys += qty + '|';
        }
    });
    if (ids == '') {
        alert('Please enter the quantities received');
        return;
    }
    DeptReceipts.SaveReceipts(0, $('#ddlIndents').val(), '', 0, $('#txtReceiptDate').val(), '', ids, qtys, 'D', 0, 0, function (response) {
        var message = response.error ? response.error.Message : response.value;
        $('#<%= lblError.ClientID %>').text(message == '' ? 'Receipt saved' : message);
        if (message == '')
            GetIndentDetails();
    });
}
</script>
<asp:Label ID="lblError" runat="server" CssClass="style24"></asp:Label>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Indent</td><td id="tdIndents"></td></tr>
    <tr><td>Received On</td><td><input type="text" id="txtReceiptDate" readonly="readonly" />
        <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(txtReceiptDate);return false;">Select Date</a></td></tr>
</table>
<div id="divItems"></div>
<input type="button" id="btnSaveReceipts" class="buttonStyle" value="Save" onclick="_onSaveClick()" style="display:none" />
</asp:Content>
