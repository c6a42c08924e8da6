<%@ Page Title="Sub Categories" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="SubCategories.aspx.cs" Inherits="Stores_SubCategories" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
function _onBodyLoad()
{
    GetPermissions();
    Stores_SubCategories.getCategories(function (response) {
        $('#tdCategories').html(response.value);
        getSubCategories();
    });
}
function getSubCategories()
{
    Stores_SubCategories.getSubCategories($('#ddlCategories').val(), CanEdit, CanDelete, Cannew, function (response) {
        $('#divSubCategories').html(response.error ? response.error.Message : response.value);
    });
}
function _editor(id)
{
    return "<input type='text' id='txtSubCategory' style='width:60%'/> <input type='button' class='buttonStyle' value='Save' onclick='_saveSubCategory(" + id + ")'/>"
        + " <input type='button' class='buttonStyle' value='Cancel' onclick='getSubCategories()'/>";
}
function onNewSubCategoryClick()
{
    $('#tdnew').html(_editor(0));
    $('#txtSubCategory').focus();
}
function OnEditSubCategory(ctl)
{
    var row = $(ctl).closest('tr');
    var cell = row.children().eq(1);
    var name = cell.text();
    cell.html(_editor(row.attr('name')));
    $('#txtSubCategory').val(name).focus();
}
function _saveSubCategory(id)
{
    var name = $.trim($('#txtSubCategory').val());
    if (name == '') {
        alert('Please enter the sub category name');
        return;
    }
    Stores_SubCategories.SaveEditDeleteSubCategories(id, name, $('#ddlCategories').val(), id == 0 ? 'I' : 'U', _onSaved);
}
function onCancelSubCategoryClick(ctl)
{
    if (confirm('Do you want to delete this sub category?'))
        Stores_SubCategories.SaveEditDeleteSubCategories($(ctl).closest('tr').attr('name'), '', $('#ddlCategories').val(), 'D', _onSaved);
}
function _onSaved(response)
{
    var message = response.error ? response.error.Message : response.value;
    if (message != '')
        alert(message);
    getSubCategories();
}
</script>
<table width="100%" cellpadding="2" cellspacing="0">
    <tr><td style="width:15%">Category</td><td id="tdCategories"></td></tr>
    <tr><td colspan="2" align="center"><div id="divSubCategories"></div></td></tr>
</table>
</asp:Content>
