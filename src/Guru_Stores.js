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
    $('#' + tableId + ' tr').each(function () {
        var chk = $(this).find('input[type=checkbox]').get(0);
        if (chk && chk != header && !chk.disabled && chk.checked != header.checked) {
            chk.checked = header.checked;
            if (chk.onclick) chk.onclick();
        }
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
