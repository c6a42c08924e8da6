<%@ Page Language="C#" MasterPageFile="~/Stores/StoresMaster.master" AutoEventWireup="true" CodeBehind="pendingindent.aspx.cs" Inherits="Stores_pendingindent" Title="Untitled Page" %>
<asp:Content ID="Content1" ContentPlaceHolderID="StoresPlaceHolder" Runat="Server">
    <script language="javascript" type="text/javascript">
    $(document).ready(function () {
        Stores_pendingindent.getPendingIndents(function (response) {
            $('#divResults').html(response.error ? response.error.Message : response.value);
        });
    });
    function DeptItemInBack()
    {
        history.back();
    }
    </script>
    <div id="IndentBody">
     <table width="50%" cellspacing="0" cellpadding="2" class="popupTable">
       
        <tr>
            <td align="left"  style="color: #FFFFFF; background:#A5A5A5;">
                S.No.
            </td>
            <td align="left" style="color: #FFFFFF;background:#A5A5A5; width:60%">
                Department Name
            </td>
            
            <td align="left" style="color: #FFFFFF;background:#A5A5A5">
                Count
            </td>
            <td align="left" style="color: #FFFFFF;background:#A5A5A5">
                &nbsp;
            </td>
        </tr>
      </table>
    </div>
    <div id="DivDeptDetails" style="padding-left: 193px;"></div>
    <div id="DivDepttItemsDetails" ></div>
    <div id="divResults"></div>
    <table>
      <tr>
          <td>
             <input type="button" id="btnback" value="Back" class="buttonStyle" style="width:60px" onclick="DeptItemInBack()"/>
          </td>
      </tr>
   </table> 
</asp:Content>
