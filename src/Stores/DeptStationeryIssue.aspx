<%@ page language="C#" masterpagefile="StoresMaster.master" autoeventwireup="true" CodeBehind="DeptStationeryIssue.aspx.cs" inherits="DeptStationeryIssue" title="Untitled Page" %>

<asp:content ID="Content1" runat="server" contentplaceholderid="StoresPlaceHolder">

    <script language="javascript" type="text/javascript">
function SIRowCheckBoxClick(rowno,e)
{
    OnClickRowCheckBox('<%= gvItems.ClientID %>',0);
    var el=document.getElementById('<%= gvItems.ClientID %>').id;
        var ctldt=document.getElementById('<%= dtpSI.ClientID %>');
        var blnChecked=false;
        var sendBoolean;
        if(ctldt.value.trim()!="" ){
        var e=(e.target) ? e.target : e.srcElement;
        var ctl=document.getElementById(el).getElementsByTagName('input');
        ControlMemory(e)
        for(i=1;i<ctl.length;i++)
        {
            if(ctl[i].checked==true)
            {
                blnChecked=true;
                break;
            }
        }
        if(e.checked ==true)
        {
            ctl[(rowno*3)+2].disabled=false;
            ctl[(rowno*3)+3].disabled=false;
            EnableDisableControl('<%= btnSave.ClientID %>',0);
        }
        else
        {
            ctl[(rowno*3)+2].disabled=true;
            ctl[(rowno*3)+3].disabled=true;
            if(!blnChecked)
            EnableDisableControl('<%= btnSave.ClientID %>',1);
        }
        }
        else{
        if(e.checked==true)
        e.checked=false;
        else
        e.checked=true;
        }
   
}
function SISaveClick()
{
    return GridSaveClick('<%= gvItems.ClientID %>', '<%= dtpSI.ClientID %>');
}
   
    </script>

    <table cellspacing="0" cellpadding="3" width="97%" align="center" style="height: 150px" class="border">
        <tr>
            <td colspan="2">
                <asp:Label ID="lblError" runat="server" CssClass="style24"></asp:Label></td>
        </tr>
        <tr>
            <td style="width: 15%">
                Date</td>
            <td>
                <input id="dtpSI" runat="server" readonly="readonly" style="width: 50%" type="text"
                    tabindex="-1" />
                <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(<%= dtpSI.ClientID %>);return false;">Select Date</a>
            </td>
        </tr>
        <tr>
            <td colspan="2">
                <asp:GridView ID="gvItems" runat="server" AutoGenerateColumns="False" CssClass="gvStyle"
                    Width="100%" DataKeyNames="StationeryId" OnRowDataBound="gvItems_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderStyle-HorizontalAlign="Left" HeaderStyle-Width="6%">
                            <HeaderTemplate>
                                <asp:CheckBox ID="chkAll" runat="server" Text="All" />
                            </HeaderTemplate>
                            <ItemTemplate>
                                <asp:CheckBox ID="chkSelect" runat="server"></asp:CheckBox>
                            </ItemTemplate>
                            <HeaderStyle HorizontalAlign="Left" Width="6%"></HeaderStyle>
                        </asp:TemplateField>
                        <asp:BoundField DataField="StationeryType" HeaderText="Stationery Type" HeaderStyle-HorizontalAlign="Left" ItemStyle-HorizontalAlign="Left" HeaderStyle-Width="40%">
                            <HeaderStyle HorizontalAlign="Left" Width="40%"></HeaderStyle>

                            <ItemStyle HorizontalAlign="Left"></ItemStyle>
                        </asp:BoundField>
                        <asp:BoundField HeaderText="Avail.Qty" DataField="BalanceQuantity" HeaderStyle-Width="10%"
                            HeaderStyle-HorizontalAlign="Right" ItemStyle-HorizontalAlign="Right">
                            <HeaderStyle HorizontalAlign="Right" Width="10%"></HeaderStyle>

                            <ItemStyle HorizontalAlign="Right"></ItemStyle>
                        </asp:BoundField>
                        <asp:TemplateField HeaderText="Issue.Qty" HeaderStyle-Width="10%" HeaderStyle-HorizontalAlign="Right"
                            ItemStyle-HorizontalAlign="Right">
                            <ItemTemplate>
                                <asp:TextBox ID="txtQty" runat="server" Width="90%"></asp:TextBox>
                            </ItemTemplate>
                            <HeaderStyle HorizontalAlign="Right" Width="10%"></HeaderStyle>

                            <ItemStyle HorizontalAlign="Right"></ItemStyle>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Purpose" HeaderStyle-HorizontalAlign="Left">
                            <ItemTemplate>
                                <asp:TextBox ID="txtRemarks" runat="server" Width="98%"></asp:TextBox>
                            </ItemTemplate>
                            <HeaderStyle HorizontalAlign="Left" />
                        </asp:TemplateField>
                    </Columns>
                    <HeaderStyle CssClass="gvHeaderStyle"></HeaderStyle>
                </asp:GridView>
            </td>
        </tr>
        <tr>
            <td colspan="2" align="center">
                <asp:Button ID="btnSave" CssClass="buttonStyle" runat="server" Text="Save" OnClick="btnSave_Click" />
            </td>
        </tr>
    </table>
</asp:content>
