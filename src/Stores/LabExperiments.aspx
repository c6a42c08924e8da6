<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true"
    CodeBehind="LabExperiments.aspx.cs" Inherits="LabExperiments" Title="Expriments" %>

<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" runat="Server">

    <script language="javascript" type="text/javascript">
var ctllab
var expid=0;
$(document).ready(function() {
    GetPermissions();
    ctllab = $('#<%=ddlLabs.ClientID %>');
    $('#combogrid').hide();
    ResizeIFrame();         
});

        
        function OnExpDeleteClick(Id)
        {         
            if(confirm('Do you want to delete this pharma group ?')) 
                {                 
                     var objAc=new AjaxObject("LabExperiments.aspx",OnWSResponseDeleteExperimemt,true);
                     ctlspn=document.getElementById("spnMessage");
                     ctlspn.innerHTML="Please wait... Deleting your selection";
                     objAc.CallServerMethodAsync("DeleteExperiment",{Page:this,ExpId:Id});
                }
            else
            {
                return false;
            }            
        }
function OnWSResponseDeleteExperimemt(response)
        {
            ctlspn=document.getElementById("spnMessage");
            ctlspn.innerHTML="Deleted Sucessfully";
            ctlspn.style.color="red"
            GetExperiments();
        }
function GetExperiments()
{   
    $('#tblExperiments').hide();   
    var tmp=$(ctllab).val();
    if(tmp!=-1){
        var ctldiv=document.getElementById("divResults");
        ctldiv.innerHTML="<div align='center' style='background-color:White'><img src='../Images/loading_small.gif' align='middle' />Please Wait...</div>";
      var objAc=new AjaxObject("LabExperiments.aspx",OnWSResponse);
        objAc.CallServerMethodAsync("GetExperiments",{Page:this,LabId:tmp,AllowEdit:CanEdit,AllowDelete:CanDelete,Allownew:Cannew});
        ctldiv.style.display="block";
    }
    else
    {
        $("#divResults").html("");
        ResizeIFrame();
    }
}
function getEquipments() {
    var cmd = $(ctllab);
    if (cmd.val() != -1)
    {        
        var objAc=new AjaxObject("LabExperiments.aspx",OnWSResponse2);
        objAc.CallServerMethodAsync("getEquipments",{Page:this,labid:$(ctllab).val()});
    }
    }
function OnWSResponse2(response)
        {
             var ctlname=document.getElementById("divequiplist")
             ctlname.innerHTML=response.value;
             ctlname.style.display="block";
             ResizeIFrame();
        }
        function SaveExperiment()
        {
            
            var valid=true;
            var strEquipIds="";
            if(expid==""){expid=0;}
            var mode=document.getElementById("btnSave");            
            if(mode!=null && mode.value=="Update"){
                expid=document.getElementById("btnUpdateHidden").value;
            }
            var userCntl=ctllab[0];
            if(userCntl.value=='-1')
            {
                alert("Please select lab");
                userCntl.focus();
                  return;
            }
            var cntNamedd = $("#ddlExperiment").val();
            var strEname=cntNamedd;
            if(strEname=="")
            { 
                alert("Please Enter Experiment name ");
                return;
            }
            var selValues= $('#lstEquipment :selected');
            for (var i = 0; i < selValues.length; i++) {
                strEquipIds = strEquipIds+selValues[i].value +",";
            }
            if(strEquipIds==""){
                alert("Please select atlease one Equipment");
                return;
            }
            var cntDesc = $('#spnSAddress');
            var strDesc=cntDesc.val();
            if(strDesc=="")
            { 
                alert("Please Enter Description");
                return;
            }
           
           var objAc=new AjaxObject("LabExperiments.aspx",OnWSResponseSave);
            var ctlspn=document.getElementById("spnMessage");
            ctlspn.innerHTML="Saving your details. Please wait ....";

            objAc.CallServerMethodAsync("SaveExperiment",{Page:this,expId:expid,labId:$(userCntl).val(),Experiment:strEname,Description:strDesc,EquipIds:strEquipIds});
                $('#spnMessage').css('color','Red');
        }
        function OnWSResponseSave(response)
        {
            ctlspn=document.getElementById("spnMessage");
            ctlspn.innerHTML="Saved Successfully";                        
            ClearFields();                        
            GetExperiments();
           
        }
        function OnWSResponse(response)
        {
            var ctldiv=document.getElementById("divResults");
            if(response.value==-1)
            {
                ctldiv.innerHTML="<div align='center' style='background-color:White'> <font color='navy'>No records found!</font></div>";
            }
            else
            {
                ctldiv.innerHTML=response.value;
            }
            $('#tblExperiments').show();
            ResizeIFrame();
        }
        function OnExpEditClick(ctl)
        { 
            object=ctl.parentNode.parentNode;
            var userCntl=ctllab[0];
            expid = ctl;
            expid = ctl.parentNode.parentNode.getAttribute('name');
            document.getElementById("btnUpdateHidden").value = expid;
            $("#ddlExperiment").val(object.cells[1].innerText),
            $("#spnSAddress").val(object.cells[2].innerHTML);
            
            var objEquips=object.cells[3].innerHTML;
            var EquipAr=objEquips.split(',');
            var selValues= $('#lstEquipment option');
            for (var i = 0; i < selValues.length; i++) {
                for(var l=0;l<EquipAr.length;l++)
                    {
                        if($('#lstEquipment option').eq(i).text()== EquipAr[l])
                            $('#lstEquipment option').eq(i).prop("selected",true);
                    }
            }
            document.getElementById("divFormContainer").style.display="block";
            MakeEditable();
            ResizeIFrame();
            
        }

        function MakeEditable()
        {
            var ctlmode=document.getElementById("btnSave");
            if(ctlmode.value=="Update"){
                ctlmode.value="Save";
            }
            else
            {
                ctlmode.value="Update";
            }          
            
        }

        function ClearFields()
        {
            expid=0;
            var ctl=document.getElementById("spnMessage");
            var strMsg=ctl.innerHTML;
            $("#divFormContainer input").removeAttr("disabled");
            $(ctl).text("");
            var BtnCancel=document.getElementById("btnCancel1");
            if (document.getElementById("spnHidden") != null) {
                BtnCancel = document.getElementById("spnHidden");
                if (BtnCancel.innerText == "1") {
                    CloseWindow();
                    return;
                }             
            }
           
            var btnSave=document.getElementById("btnSave");
            if(btnSave!=null){btnSave.value="Save";}
            var btnUpdate=document.getElementById("spnUpdatess");
            if(btnUpdate!=null){ctl.innerHTML="Updated Successfully";}
            else
            {
                ctl.innerHTML=strMsg;
            }
            document.getElementById("divFormContainer").style.display="none";
            $("#ddlExperiment").val("");
            $("#spnSAddress").val("");
            $("#lstEquipment").val("");
            ResizeIFrame();
            
        }
                  
        function OnNewExpClick()
        {   
            document.getElementById("divFormContainer").style.display="block";
            document.getElementById("btnSave").value="Save";
            ctllab[0].focus();
            document.getElementById("spnMessage").innerHTML="";
            ResizeIFrame();
        }       
        
        function ShowUsers()
        {
            document.getElementById("divResults").style.display="none";
            document.getElementById("divFormContainer").style.display="block";
            document.getElementById("divAuditTrail").style.display="none";           
            ResizeIFrame();
        }
    
    </script>

    <div style="width: 100%" align="center">
        <table width="98%" cellpadding="2" align="center" cellspacing="2">
            <tr>
                <td align="center" >
                    <asp:Label ID="lblError" runat="server" CssClass="subMainHead"></asp:Label></td>
            </tr>
            <tr>
                <td>
                    &nbsp;</td>
            </tr>
            <tr>
                <td align="Center">
                    Lab :&nbsp;<asp:DropDownList ID="ddlLabs" runat="server" Width="30%">
                    </asp:DropDownList>
                </td>
            </tr>
            <tr>
                <td align="center">
                    <span style="color: Red" id="spnMessage"></span>
                </td>
            </tr>
            <tr>
                <td align="center">
                    <div id="divFormContainer" class="mainDiv" style="width: 90%">
                        <table cellpadding="3" cellspacing="3">
                            <tr>
                                <td class="LabelStyle">
                                    Experiment &nbsp;<span class='spnRequiredField'>*</span> :
                                </td>
                                <td class="TDValue" >
                                    <input type="text" id="ddlExperiment" style="width:35%" />
                                </td>
                                <td class="LabelStyle">
                                    Equipments <span class='spnRequiredField'>*</span> :
                                </td>
                                <td class="TDValue" valign="top" rowspan="3">
                                    <div id="divequiplist">
                                    </div>
                                </td>
                            </tr>
                            <tr>
                                <td class="LabelStyle">
                                    Description :
                                </td>
                                <td class="TDValue">
                                    <textarea rows="2" cols="20" id="spnSAddress" style="width:35%;cssClass:reavTextBoxMultilineStyle;"></textarea>
                                </td>
                            </tr>
                            <tr>
                                <td align="center" colspan="3">
                                    <input type="hidden" id="spnHidden" value="0" />
                                    <input type="button" id="btnCancel1" value="Cancel" class="cancelbuttonStyle" onclick="return ClearFields();" />&nbsp;
                                    <input type="button" id="btnSave" value="Save" onclick="return SaveExperiment();" class="savebuttonStyle" />&nbsp;
                                </td>
                            </tr>
                            <tr>
                                <td align="center">
                                    <input type="hidden" id="btnUpdateHidden" value="0" />
                                </td>
                            </tr>
                        </table>
                    </div>
                </td>
            </tr>
            <tr>
                <td align="center">
                    <div id="divResults">
                    </div>
                </td>
            </tr>
        </table>
    </div>
</asp:Content>
