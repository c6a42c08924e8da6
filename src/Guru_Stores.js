// Functions the Stores pages and the HTML their page methods return share.

// The pages once lived in a frame that had to fit its content; a page of its own has nothing to resize.
function ResizeIFrame() {
}

// The buttons General.AppendUtilityButtons puts under a report.
function PrintReport() {
    var report = document.getElementById('tblReport');
    var w = window.open('', '_blank');
    w.document.write('<html><head><title>Report</title></head><body>' + (report ? report.innerHTML : '') + '</body></html>');
    w.document.close();
    w.print();
}

function ExportReport() {
    var report = document.getElementById('tblReport');
    var link = document.createElement('a');
    link.href = 'data:application/vnd.ms-excel;charset=utf-8,' + encodeURIComponent('<html><body>' + (report ? report.innerHTML : '') + '</body></html>');
    link.download = 'Report.xls';
    document.body.appendChild(link);
    link.click();
    document.body.removeChild(link);
}

// Quantity and price boxes take digits and one decimal point only.
function validate(e) {
    var key = e.which || e.keyCode;
    var ctl = e.target || e.srcElement;
    if (key < 32 || (key >= 48 && key <= 57) || (key == 46 && ctl.value.indexOf('.') < 0))
        return true;
    if (e.preventDefault) e.preventDefault();
    return false;
}

// A quantity box left empty goes back to 0.
function validateEmpty(ctl) {
    if (ctl.value.replace(/\s/g, '') == '')
        ctl.value = '0';
}

function selectContent(ctl) {
    ctl.select();
}

// The header check box of a list ticks or clears every row that can be ticked, as a click on each would.
function OnClickHeaderCheckBox(tableId, headerRows, header) {
    var checked = header.checked;
    $('#' + tableId + ' tr').each(function () {
        var chk = $(this).find('input[type=checkbox]').get(0);
        if (chk && chk != header && !chk.disabled && chk.checked != checked)
            chk.click();
    });
}

// A ticked row's quantity and remarks boxes can be filled; RowCheckBoxClick(tableId, rowno, chk) or (rowno, chk).
function RowCheckBoxClick(tableId, rowno, chk) {
    chk = chk || rowno;
    $(chk).closest('tr').find('input[type=text][id^=txt]').prop('disabled', !chk.checked);
}

// The ticked lines of an indent's issue list (tblItems): item ids, quantities and remarks, each followed by '|'.
function GetIssueLines() {
    var lines = { ids: '', qtys: '', remarks: '' };
    $('#tblItems input[id^=txtqty_]').each(function () {
        if (!$(this).closest('tr').find('#chkSelect').prop('checked'))
            return;
        var id = this.id.substring(7);
        lines.ids += id + '|';
        lines.qtys += this.value + '|';
        lines.remarks += $('#txtremarks_' + id).val().replace(/\|/g, ' ') + '|';
    });
    return lines;
}

// Issue grids (a check box, then quantity and remarks boxes, in each row): a ticked row's boxes can be
// filled, and the header box shows whether every row is ticked.
function OnClickRowCheckBox(gridId, column) {
    var rows = $('#' + gridId + ' tr').slice(1);
    rows.each(function () {
        var chk = $(this).find('input[type=checkbox]');
        $(this).find('input[type=text]').prop('disabled', !chk.prop('checked'));
    });
    $('#' + gridId + ' tr:first input[type=checkbox]').prop('checked', rows.length > 0 && rows.find('input[type=checkbox]:not(:checked)').length == 0);
}

// The control last clicked.
var LastControl = null;
function ControlMemory(ctl) {
    LastControl = ctl;
}

// disable 0 enables the control, 1 disables it.
function EnableDisableControl(id, disable) {
    document.getElementById(id).disabled = disable == 1;
}

// An issue grid's quantity may not be above the quantity available in its row's third cell.
function CheckQuantity(rowIndex, ctl) {
    var available = parseFloat($(ctl).closest('tr').children().eq(2).text());
    if (parseFloat(ctl.value) > available) {
        alert('The quantity cannot be more than the available quantity ' + available);
        ctl.value = '';
        ctl.focus();
    }
}

// Before an issue grid posts back: a date, and a quantity in every ticked row.
function GridSaveClick(gridId, dateId) {
    var ticked = $('#' + gridId + ' tr').slice(1).filter(function () { return $(this).find('input[type=checkbox]').prop('checked'); });
    if (document.getElementById(dateId).value == '' || ticked.length == 0) {
        alert('Please select the date and the items to issue');
        return false;
    }
    if (ticked.filter(function () { return !(parseFloat($(this).find('input[type=text]').eq(0).val()) > 0); }).length > 0) {
        alert('Please enter the quantity of each selected item');
        return false;
    }
    return true;
}
