<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" Inherits="DeptMiscIssue" Title="Issues" culture="auto" uiculture="auto" Codebehind="DeptMiscIssue.aspx.cs" %>
<asp:Content ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script language="javascript" type="text/javascript">
function OTRowCheckBoxClick(rowno,e)
{
    OnClickRowCheckBox('<%=gvItems.ClientID %>',0);
}
function OTSaveClick()
{
    return GridSaveClick('<%=gvItems.ClientID %>', '<%=dtpOT.ClientID %>');
}
</script>
<table cellpadding="4" cellspacing="0" width="100%">
        <tr><td colspan="2">
<asp:Label id="lblError" runat="server" CssClass="style24"></asp:Label></td></tr>
        <tr>
            <td style="width:15%">Date</td>
            <td>
            <input type="text" id="dtpOT" runat="server" style="width: 20%" tabindex="-1" readonly />
                        <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(<%=dtpOT.ClientID %>);return false;">
                        <img class="PopcalTrigger" align="absmiddle" src="../Images/calendar.gif" width="22"
                            height="20" border="0" alt="Click Here to Pick up the date"></a>
            </td>
        </tr>
        <tr><td colspan="2">
    <asp:GridView ID="gvItems" runat="server" AutoGenerateColumns="False" Width="100%" CssClass="gvStyle" DataKeyNames="OthersId" 
        onrowdatabound="gvItems_RowDataBound">
        <HeaderStyle CssClass="gvHeaderStyle"  />
        <Columns>
            <asp:TemplateField HeaderStyle-HorizontalAlign="Left" HeaderStyle-Width="6%" >
                <HeaderTemplate>
                    <asp:CheckBox ID="chkAll" runat="server" Text="All" />
                </HeaderTemplate>
                <ItemTemplate>
                    <asp:CheckBox ID="chkSelect" runat="server" />
                </ItemTemplate>
                
            </asp:TemplateField>
            <asp:BoundField HeaderStyle-HorizontalAlign="Left"  DataField="OthersType" HeaderText="Item Type" 
                    ItemStyle-HorizontalAlign="Left" HeaderStyle-Width="40%" />
            <asp:BoundField HeaderText="Avail.Qty" DataField="BalanceQty" ItemStyle-HorizontalAlign="Right"  HeaderStyle-Width="10%" HeaderStyle-HorizontalAlign="Right" />
            <asp:TemplateField HeaderText="Issue.Qty" HeaderStyle-Width="10%" HeaderStyle-HorizontalAlign="Right" ItemStyle-HorizontalAlign="Right" >
                <ItemTemplate>
                    <asp:TextBox ID="txtQty" runat="server" Width ="90%" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField  HeaderStyle-HorizontalAlign="Left" HeaderText="Purpose">
                <ItemTemplate>
                    <asp:TextBox ID="txtRemarks" runat="server" Width ="98%"/>
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
        </td></tr>
        <tr><td colspan="2" align="center">
    <asp:Button ID="btnSave" runat="server" Text="Save" CssClass="buttonStyle" 
        onclick="btnSave_Click" />
        </td></tr>
</table>
</asp:Content>
