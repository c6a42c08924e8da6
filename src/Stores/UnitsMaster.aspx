<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true"
    CodeBehind="UnitsMaster.aspx.cs" Inherits="Stores_UnitsMaster" %>

<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
    <script language="javascript" type="text/javascript">
    function _onBodyLoad()
    {
        GetPermissions();
    }
    function getUnits()
    {
        Stores_UnitsMaster.getUnits(CanEdit, CanDelete, function (response) {
            $('#divUnits').html(response.error ? response.error.Message : response.value);
        });
    }
    function OnNewItemClick()
    {
        document.getElementById('<%= txtName.ClientID %>').value = '';
        var code = document.getElementById('<%= txtCode.ClientID %>');
        code.value = '';
        code.focus();
    }
    function OnEditUnits(ctl)
    {
        var row = $(ctl).closest('tr');
        var cell = row.children().eq(1);
        var name = cell.text();
        cell.html("<input type='text' id='txtEditUnit'/> <input type='button' class='buttonStyle' value='Update' onclick='OnUpdateUnit(" + row.attr('name') + ")'/>"
            + " <input type='button' class='buttonStyle' value='Cancel' onclick='getUnits()'/>");
        $('#txtEditUnit').val(name).focus();
    }
    function OnUpdateUnit(id)
    {
        var name = $.trim($('#txtEditUnit').val());
        if (name == '') {
            alert('Please enter the unit name');
            return;
        }
        Stores_UnitsMaster.SaveEditDeleteUnits(id, name, 'U', onUnitSaved);
    }
    function OnDeleteUnits(id)
    {
        if (confirm('Do you want to delete this unit?'))
            Stores_UnitsMaster.SaveEditDeleteUnits(id, '', 'D', onUnitSaved);
    }
    function onUnitSaved(response)
    {
        var message = response.error ? response.error.Message : response.value;
        if (message != '')
            alert(message);
        getUnits();
    }
    function ValidateFormula()
			{	var blnValid;
				var strtxteqn=document.getElementById('txtfrmls').value;
				var array1 ;
				var array2 = new Array('(',')','+','-','*','/');
				if(strtxteqn.indexOf('+')==0 || strtxteqn.indexOf('-')==0 ||strtxteqn.indexOf('*')==0 ||strtxteqn.indexOf('/')==0 ) 
				{
				document.getElementById('chkFormula').checked=false;
				return;
				}
				array1 =strtxteqn.split('');
				for(var j=0;j<array1.length;j++)
				{
					blnValid=false;
					if(isNaN(array1[j]))
					{
						for(var i=0;i<array2.length;i++)
						{
							if(array1[j]==array2[i])
							{
							blnValid=true;
							break;
							
							}
						}
						if(blnValid==false )
						{
							if(isNaN(array1[j-1]))
							{
								document.getElementById('chkFormula').checked=false;
								break;
							}
						}
					}
				}
			}    
    </script>

    <table border="0" width="97%" class="border" cellpadding="3" cellspacing="0">
        <tr>
            <td width="15%">
                Unit Code
            </td>
            <td>
                <asp:TextBox ID="txtCode" runat="server" CssClass="textStyle"></asp:TextBox>
                <asp:RequiredFieldValidator ID="rfvCode" runat="server" ControlToValidate="txtCode"
                    CssClass="validationmessage">*</asp:RequiredFieldValidator>
            </td>
        </tr>
        <tr>
            <td>
                Unit Name
            </td>
            <td>
                <asp:TextBox ID="txtName" runat="server" CssClass="textStyle"></asp:TextBox>
                <asp:RequiredFieldValidator ID="rfvName" runat="server" ControlToValidate="txtName"
                    CssClass="validationmessage">*</asp:RequiredFieldValidator>
            </td>
        </tr>
        <tr>
            <td>
                Is Formula
            </td>
            <td>
                <asp:CheckBox ID="chkFormula" ClientIDMode="Static" runat="server" Text=" " AutoPostBack="True" OnCheckedChanged="chkFormula_CheckedChanged" />
            </td>
        </tr>
        <tr>
            <td colspan="2" align="center">
                <asp:Panel ID="panIsFormula" runat="server" Visible="False">
                    <table width="49%" border="0" class="frm_bgcolor" cellpadding="3" cellspacing="0">
                        <tr>
                            <td nowrap="nowrap">
                                Unit Measurement
                            </td>
                            <td>
                                <asp:TextBox ID="txtMeasurment" runat="server" CssClass="textStyle" TabIndex="100"></asp:TextBox>
                                <asp:RequiredFieldValidator ID="rfvmeasurment" runat="server" Display="Dynamic" ErrorMessage="*"
                                    ControlToValidate="txtMeasurment" CssClass="style21" Enabled="False" Width="1%"></asp:RequiredFieldValidator>
                            </td>
                        </tr>
                        <tr>
                            <td>
                                Usage Formula
                            </td>
                            <td>
                                <asp:TextBox ID="txtfrmls" ClientIDMode="Static" runat="server" CssClass="textStyle" Width="150px" TextMode="MultiLine"
                                    onkeyup="ValidateFormula()"></asp:TextBox>
                                <asp:RequiredFieldValidator ID="rfvFr" runat="server" Display="Dynamic" ErrorMessage="*"
                                    ControlToValidate="txtfrmls" CssClass="style21" Enabled="False" Width="1%"></asp:RequiredFieldValidator>
                            </td>
                        </tr>
                    </table>
                </asp:Panel>
            </td>
        </tr>
        <tr>
            <td colspan="2" align="center">
                <asp:Button ID="btnSave" CssClass="buttonStyle" runat="server" Text="Save" OnClick="btnSave_Click" />
                &nbsp;
                <asp:Button ID="btnDelete" CssClass="buttonStyle" runat="server" Text="Delete" OnClick="btnDelete_Click"
                    Enabled="False" />
            </td>
        </tr>
    </table>
    <div id="divUnits"></div>
</asp:Content>
