// Script of the indent details page: an indent's lines, and issuing the ticked ones.
var indentId = 0;
function GetIndentDetails(id)
{
    indentId = id;
    Stores_IndentDetails.GetIndentDetails(id, Cannew, function (response) {
        document.getElementById('tdDetails').innerHTML = response.error ? response.error.Message : response.value;
    });
}
function OnIssueSaveClick()
{
    var lines = GetIssueLines();
    if (lines.ids == '') {
        alert('Please select the items to issue');
        return;
    }
    Stores_IndentDetails.SaveClick(indentId, lines.ids, lines.qtys, lines.remarks, function (response) {
        var message = response.error ? response.error.Message : response.value;
        alert(message == '' ? 'Items issued' : message);
        GetIndentsForIssue();
    });
}
