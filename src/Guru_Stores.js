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
