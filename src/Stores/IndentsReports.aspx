<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true"
    Inherits="Stores_DeptIndentReport" culture="auto" uiculture="auto" Title="Untitled Page" Codebehind="IndentsReports.aspx.cs" %>

<asp:Content ContentPlaceHolderID="StoresPlaceHolder" runat="Server">
<script src="../Guru_Stores.js?q=6" language="javascript" type="text/javascript"></script>
<script language="javascript" type="text/javascript"> 
function getCategories()
{
  Stores_DeptIndentReport.getCategories(getCategories_CallBack);
}

function getCategories_CallBack(response)
{
    try
    {
        if(response.error != null)
	    {
            alert(response.error);
        }
	    else
	    {
            document.getElementById('tdCategories').innerHTML= response.value;
        }
    }
    catch(err)
	{
	}
}

function getSubCategories()
{
    var CatId=document.getElementById ('ddlCategories').value;        
    Stores_DeptIndentReport.getSubCategories(CatId,getSubCagetories_CallBack);
}

function getSubCagetories_CallBack(response)
{
    try
    {
        if(response.error != null)
	{
        alert(response.error);
    }
	else
	{
        document.getElementById('tdSubCategories').innerHTML= response.value;
       }
    }
    catch(err)
	{
	}
}

function getItems()
{
   var CatId= document.getElementById ('ddlCategories').value; 
   var SubCatId=document.getElementById('ddlSubCategories').value ;     
    Stores_DeptIndentReport.getItems(CatId,SubCatId,getItems_CallBack);
}

function getItems_CallBack(response)
{
    try
    {
        if(response.error != null)
	    {
            alert(response.error);
        }
	    else
	    {
            document.getElementById('tdItems').innerHTML= response.value;
        }
    }
    catch(err)
	{
	}
    
}
function _loadConsumables()
{
     var LabId= document.getElementById ('ddlEquipment').value;        
    Stores_DeptIndentReport.getConsumables(LabId,getConsumables_CallBack);
}
function _loadEquipments()
{
    Stores_DeptIndentReport.LoadEquipments(LoadEquipments_CallBack);
}
function LoadEquipments_CallBack(response)
{
    try
    {
        if(response.error != null)
	    {
            alert(response.error);
        }
	    else
	    {
            document.getElementById('tdEquipment').innerHTML= response.value;
        }
    }
    catch(err)
	{
	}
}
function getConsumables_CallBack(response)
{
    try
    {
        if(response.error != null)
	    {
            alert(response.error);
        }
	    else
	    {
            document.getElementById('tdConsumables').innerHTML= response.value;
        }
    }
    catch(err)
	{
	}
    
}
function _onBodyLoad()
{
    getCategories();
    _loadEquipments();
    document.getElementById('trNonStock').style.display="none";
    document.getElementById('trEquipment').style.display="none";
    document.getElementById('trConsumable').style.display="none";
    document.getElementById('trChemical').style.display="none";
    var nd=new Date();
    var fd=new Date();
    fd.setDate(nd.getDate()-7);
        
        document.getElementById('txtFrom').value = fd.getDate() + "/" + (fd.getMonth()+1) + "/" + fd.getFullYear();
        
        document.getElementById('txtTo').value = nd.getDate() + "/" + (nd.getMonth()+1) + "/" + nd.getFullYear();
}
function _hideRows()
{
    document.getElementById('trNonStock').style.display="none";
    document.getElementById('trEquipment').style.display="none";
    document.getElementById('trConsumable').style.display="none";
    document.getElementById('trChemical').style.display="none"; 
}
function validate()
{
        return true;
}
function _getReport()
{
    var item = $('#ddlItems').val() > 0 ? $('#ddlItems :selected').text() : 'All Items';
    Stores_DeptIndentReport.GetResults($('#ddlCategories').val() || 0, $('#ddlSubCategories').val() || 0, $('#ddlItems').val() || 0,
        $('#txtFrom').val(), $('#txtTo').val(), item, function (response) {
            $('#divReport').html(response.error ? response.error.Message : response.value);
        });
}
function createDownloadWindow()
{
    ExportReport();
}
function standardrowpre(e)
{  
    var el=event.srcElement;
    var row=document.getElementById ('rowpre_'+el.id).value;
    document.getElementById('divReport').innerHTML="";
    if(row==1)
    {
       document.getElementById('rd'+el.id).style.backgroundColor="rgba(199, 21, 133, 0.480392)";
       document.getElementById('rowpre_'+el.id).value=0;
       document.getElementById('divReport').innerHTML="";
    }
    else 
    {
        document.getElementById('rd'+el.id).style.backgroundColor="white";
        document.getElementById('rowpre_'+el.id).value=1; 
        return;
    }  
}
</script>
<table cellpadding="4" cellspacing="0" width="100%" >
        <tr>
            <td class="style24" colspan="2" align="center" >
                <b>Indent /Issues Status</b>
            </td>
        </tr>
    <tr>
        <td>
             <table style="width: 100%;" class="bluetable" cellpadding="5" cellspacing="0" rules="all"  border="1" >
                <tr class="rowstyle">
                     <td>
                         Category</td>
                     <td id="tdCategories">
                     </td>
                </tr>
                 <tr class="rowstyle">
                    <td>
                        Sub-Category</td>
                    <td id="tdSubCategories">
                    </td>
                 </tr>
                <tr class="rowstyle">
                    <td>
                        Items</td>
                    <td id="tdItems">
                    </td>
                </tr>
                <tr class="rowstyle" id="trNonStock"><td>Non Stock</td><td></td></tr>
                <tr class="rowstyle" id="trEquipment"><td>Equipment</td><td id="tdEquipment"></td></tr>
                <tr class="rowstyle" id="trConsumable"><td>Consumable</td><td id="tdConsumables"></td></tr>
                <tr class="rowstyle" id="trChemical"><td>Chemical</td><td></td></tr>
             </table>
        </td>
    </tr>
  <tr >
                <td style="height: 13px; white-space: nowrap;" align="center" valign="top" >
                   Date Between
                    <input type="text" id="txtFrom" class="iplog_time_hr"
                        name="txtFilteredFrom" maxlength="2" readonly>
                    <a href="javascript:void(0)" onclick="if(self.gfPop)gfPop.fPopCalendar(txtFrom);return false;">
                        <img class="PopcalTrigger" align="absmiddle" src="../Images/calendar.gif" width="22"
                            height="20" border="0" alt="Click Here to Pick up the date"></a>
                    And
                    <input type="text" id="txtTo" class="iplog_time_hr"
                        name="txtFilteredFrom" maxlength="2" readonly>
                    <a href="javascript:void(0)" onclick="if(self.gfPop)gfPop.fPopCalendar(txtTo);return false;">
                        <img class="PopcalTrigger" align="absmiddle" src="../Images/calendar.gif" width="22"
                            height="20" border="0" alt="Click Here to Pick up the date"></a>
                </td>
            </tr>
        <tr>
            <td align="center" style="width:25%" >
                <input type="button" id="btnGenReport" value="Show Report" class="buttonStyle" onclick="javascript:_getReport();return false;" /> &nbsp &nbsp &nbsp
                <input type="button" id="btnExportToExcel" value="Export To Excel" class="buttonStyle"
                onclick="javascript:createDownloadWindow();" />
            </td>
        </tr>
    </table> 
    <div id='divReport'  >
    </div>
     
</asp:Content>
