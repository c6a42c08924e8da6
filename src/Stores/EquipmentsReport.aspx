<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="EquipmentsReport.aspx.cs" Inherits="Stores_EquipmentsReport" Title="Untitled Page" %>

<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" Runat="Server">
    <script language="javascript" type="text/javascript">
    function getResults()
    {
        Stores_EquipmentsReport.GetResults(0, 0, 0, '', '', '', function (response) {
            $('#divResults').html(response.error ? response.error.Message : response.value);
        });
    }
    </script>
    <div id="divResults"></div>
    <div id="Div1">
        <table class="style17">
            <tr>
                <td class="style18">
                    <strong>Equipment Report</strong>
                    <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" 
                        ControlToValidate="ddlStatus" ErrorMessage="*" InitialValue="0" 
                        Font-Size="XX-Small" ValidationGroup="1"></asp:RequiredFieldValidator>
                    <br />
                    <table class="style19">
                        <tr>
                            <td class="style20">
                                Filter By :
                            </td>
                            <td>
                                <asp:DropDownList ID="ddlStatus" runat="server" Width="220px">
                                <asp:ListItem Value="0">--Select--</asp:ListItem>
                                    <asp:ListItem Value="1">Available</asp:ListItem>
                                    <asp:ListItem Value="2">Installed</asp:ListItem>
                                    <asp:ListItem Value="3">UnderMaintenance</asp:ListItem>
                                    <asp:ListItem Value="4">Damaged</asp:ListItem>
                                    <asp:ListItem Value="5">WrittenOff</asp:ListItem>
                                </asp:DropDownList>
                                <asp:Button ID="btnGet" runat="server" Text="Get Report" 
                                    Font-Bold="True" CssClass="YellowBackground" Width="110px" 
                                    onclick="btnGet_Click" ValidationGroup="1" />
                                   &nbsp;<center><asp:Button ID="btnShowAll" runat="server" Text="Show All" 
                                    Font-Bold="True" CssClass="YellowBackground" Width="110px" 
                                    onclick="btnShowAll_Click" /></center>
                               
                            </td>
                        </tr>
                        <tr>
                        <td></td>
                        <td>
                        </td>
                        </tr>
                    </table>
                    </br>
                    <asp:GridView ID="grdEquip" runat="server" Width="100%">
                     
                    </asp:GridView>
                    <br />
                    <div ID="DivReport" runat="server" visible="false">
                     <center>
                     <table>
                     <tr><td rowspan="5"><strong>Project Name:<asp:Label ID="lblProjName" runat="server"></asp:Label><br />
                    District :<asp:Label ID="lblDistrict" runat="server"></asp:Label><br />
                    Block :<asp:Label ID="lblBlock" runat="server"></asp:Label><br />
                    Cluster :<asp:Label ID="lblCluster" runat="server"></asp:Label><br />
                    Site Type :<asp:Label ID="lblSiteType" runat="server"></asp:Label><br />
                    Site Code :<asp:Label ID="lblCode" runat="server"></asp:Label><br />
                    </strong></td></tr></table>
                     </center>
                      <table border="1" bordercolor="#FFCC66" class="style15">
                        <tr>
                            <td class="style26">
                                Equipment Id
                            </td>
                            
                            
                            <td class="style28">
                                Description
                            </td>
                            <td class="style26">
                                 Equipment Name
                            </td>
                            
            
                              <td class="style28">
                                Qty
                            </td>
                            
                            <td class="style27">
                                Serial Number
                            </td>
                      </tr>
                        <tr>
                            <td>
                                <asp:Label ID="lblEquipId" runat="server"></asp:Label>
                            </td>
                            <td>
                                <asp:Label ID="lblEquipDes" runat="server"></asp:Label>
                            </td>
                            <td>
                                <asp:Label ID="lblEquipName" runat="server"></asp:Label>
                            </td>
                            <td>
                                <asp:Label ID="lblEquipQty" runat="server"></asp:Label>
                            </td>

                            <td>
                                <asp:Label ID="lblSerialNumber" runat="server"></asp:Label>
                            </td>
                        </tr>
                        
                        <tr>
                            <td class="style29">
                                Issued By Department:</td>
                            <td class="style30">
                                <asp:Label ID="lblIssueDeptName" runat="server" Text="Label"></asp:Label>
                            </td>
                            <td>
                                Issued From Department:</td>
                            <td class="style30">
                                <asp:Label ID="lblIssueFromDeptName" runat="server" Text="Label"></asp:Label>
                            </td>
                            <td class="style29">
                                Issued On:</td>
                            <td>
                                <asp:Label ID="lblIssueDate" runat="server" Text="Label"></asp:Label>
                            </td>
                        </tr>
                        <tr>
                            <td class="style29">
                                Equipment status:</td>
                            <td>
                                <asp:Label ID="lblStatus" runat="server"></asp:Label>
                                <asp:Label ID="lblEquipStatus" runat="server"></asp:Label>
                            </td>
                            <td>
                                Received By Department:</td>
                            <td class="style30">
                                <asp:Label ID="lblRecDeptName" runat="server" Text="Label"></asp:Label>
                            </td>
                            <td class="style29">
                                Received On:</td>
                            <td>
                                <asp:Label ID="lblRecDate" runat="server" Text="Label"></asp:Label>
                            </td>
                        </tr>
                    
                    </table>
                    </div>
                    
                    <br />
                </td>
            </tr>
        </table>
    </div>
    <br />
    
</asp:Content>
