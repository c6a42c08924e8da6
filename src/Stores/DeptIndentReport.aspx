<%@ Page Title="Untitled Page" Language="C#" MasterPageFile="~/Stores/StoresMaster.master"
    AutoEventWireup="true" CodeBehind="DeptIndentReport.aspx.cs" Inherits="Stores_IndentsReports" %>

<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">

    <script language="javascript" type="text/javascript">
    
    function getDepartmentIndents()
    {         
        $('#divReport').html("");
        $('#spnServerMsg').html("<img src='../images/loading.gif' align='center'/>&nbsp;Please Wait, Loading .....");
        var _ctlfrom=document.getElementById('<%=txtFrom.ClientID %>');
        var _ctlto=document.getElementById('<%=txtTo.ClientID %>');
        
        var _from;
        var _to;
        var _type;
        if(_ctlfrom==null || _ctlfrom.value=="")
        {
            alert("Please Enter From Date");
            return;
        }        
        if(_ctlto==null ||_ctlto.value=="")
        {
            alert("Please Enter To Date");
            return;
        }
        else
        {
             var txtFromValue = _ctlfrom.value;
             var txtToValue = _ctlto.value;
             var txtdept=$('#hdnDepartment').val();
             
             
            var dfrom = new Date(txtFromValue.split('/').reverse().join('/'));
            var dto = new Date(txtToValue.split('/').reverse().join('/'));
            
           if (Date.parse(dfrom) > Date.parse(dto))
            {
                alert("From Date Should be with in To Date");
                return ;
            }
            _from=_ctlfrom.value;
            _to=_ctlto.value;
            var _typeMatch=/[?&]Type=([^&]*)/i.exec(window.location.search);
            _type=_typeMatch?decodeURIComponent(_typeMatch[1]):"";
            var objkit=new AjaxObject("DeptIndentReport.aspx",OnWSResponse);
            objkit.CallServerMethodAsync("getIndentDetails",{Page:this,DeptId:txtdept||0,CatId:0,SubCatId:0,ItemId:0,FromDate:_from,ToDate:_to,_Type:_type,DeptName:''});
        }
    }
    function BackToPage()
    {
        history.back();
    }
    function OnWSResponse(response)
    {
        $('#spnServerMsg').html('');
        $('#divReport').html("");
        var result = response.value;
        $('#divReport').html(result); 
    }    
    </script>

    <input type="hidden" id="hdnDepartment" />
    <div style="width: 100%" align="center" id="divTransferMain">
        <table width="65%" cellpadding="2" align="center" cellspacing="2">
            <tr>
                <td align="center">
                    <span class="subMainHead">Department Indent Report</span>
                </td>
            </tr>
            <tr>
                <td align="left">
                    <table id="tblFormTransData" align="center" style="width: 65%;" cellpadding="3" cellspacing="3">
                        <tr>
                            <td class="LabelStyle">
                                From :
                            </td>
                            <td>
                                <input runat="server" id="txtFrom" style="width: 25%" type="text" />
                                <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(<%=txtFrom.ClientID %>);return false">
                                    <img class="PopcalendarImg" src="../Images/calendar.jpg" title="Click here to Choose date"
                                        border="0" alt="Popup" />
                                </a>&nbsp;&nbsp; To :
                                <input runat="server" id="txtTo" style="width: 25%" type="text" />
                                <a href="javascript:void(0)" onclick="if(self.Pop)Pop.PopCalendar(<%=txtTo.ClientID %>);return false">
                                    <img class="PopcalendarImg" src="../Images/calendar.jpg" title="Click here to Choose date"
                                        border="0" alt="Popup" />
                                </a>
                            </td>
                        </tr>
                        <tr>
                            <td height="30" align="center" colspan="2">
                                <input type="button" class="backbuttonStyle" value="Back" style="width: 90px" onclick="BackToPage()" />
                                <input type="button" value="Get Indents" class="PurchaseSaveButton" id="btnGetIndents"
                                    style="width: 120px; height: 26px" onclick="getDepartmentIndents();return false;" />
                            </td>
                        </tr>
                    </table>
                </td>
            </tr>
            <tr>
                <td align="center">
                    <span style="color: Maroon" id="spnMessage"></span><span align="center" id="spnServerMsg"
                        style="color: Maroon"></span>
                </td>
            </tr>
        </table>
    </div>
    <br />
    
    <div id="divReport" style="width: 100%;">
    </div>
</asp:Content>
