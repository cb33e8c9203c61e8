<%@ Page Language="C#" AutoEventWireup="true" Inherits="Administration_LeaveSetting" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Leave Setting</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Leave Setting</h3>
<asp:Panel ID="Panel12" runat="server">
<table>
<tr><td></td><td><asp:CheckBox ID="chkAutoApproval" runat="server" Text="Auto Approval" /></td></tr>
<tr><td>Level 1 Auto Approval Days</td><td><asp:TextBox ID="txtL1AA" runat="server" />
<cc1:MaskedEditExtender ID="txtL1AA_MaskedEditExtender" runat="server" TargetControlID="txtL1AA" Mask="999" MaskType="Number" /></td></tr>
<tr><td>Level 2 Auto Approval Days</td><td><asp:TextBox ID="txtL2AA" runat="server" />
<cc1:MaskedEditExtender ID="txtL2AA_MaskedEditExtender" runat="server" TargetControlID="txtL2AA" Mask="999" MaskType="Number" /></td></tr>
<tr><td>Level 3 Auto Approval Days</td><td><asp:TextBox ID="txtL3AA" runat="server" />
<cc1:MaskedEditExtender ID="MaskedEditExtender2" runat="server" TargetControlID="txtL3AA" Mask="999" MaskType="Number" /></td></tr>
<tr><td>Level 4 Auto Approval Days</td><td><asp:TextBox ID="txtL4AA" runat="server" />
<cc1:MaskedEditExtender ID="MaskedEditExtender3" runat="server" TargetControlID="txtL4AA" Mask="999" MaskType="Number" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkAutoReject" runat="server" Text="Auto Reject" /></td></tr>
<tr><td>Auto Reject Days</td><td><asp:TextBox ID="txtAutoRejectLeaveDays" runat="server" />
<cc1:MaskedEditExtender ID="MaskedEditExtender4" runat="server" TargetControlID="txtAutoRejectLeaveDays" Mask="999" MaskType="Number" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkFirstManualApproval" runat="server" Text="First Manual Approval" /></td></tr>
</table>
</asp:Panel>
<asp:Panel ID="Panel13" runat="server">
<table>
<tr><td></td><td><asp:CheckBox ID="chkTravelModule" runat="server" Text="Travel Module" /></td></tr>
<tr><td>Level 1 Travel Auto Reject Days</td><td><asp:TextBox ID="txtL1TAR" runat="server" />
<cc1:MaskedEditExtender ID="MaskedEditExtender5" runat="server" TargetControlID="txtL1TAR" Mask="999" MaskType="Number" /></td></tr>
<tr><td>Level 2 Travel Auto Reject Days</td><td><asp:TextBox ID="txtL2TAR" runat="server" />
<cc1:MaskedEditExtender ID="MaskedEditExtender6" runat="server" TargetControlID="txtL2TAR" Mask="999" MaskType="Number" /></td></tr>
<tr><td>Travel Approver 1 Paycode</td><td><asp:TextBox ID="txtPTPaycode1" runat="server" /></td></tr>
<tr><td>Travel Approver 2 Paycode</td><td><asp:TextBox ID="txtPTPaycode2" runat="server" /></td></tr>
<tr><td>Travel Approver 3 Paycode</td><td><asp:TextBox ID="txtPTPaycode3" runat="server" /></td></tr>
<tr><td>Travel Approver 4 Paycode</td><td><asp:TextBox ID="txtPTPaycode4" runat="server" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkTravelSendtoHOD" runat="server" Text="Send Travel to HOD first" /></td></tr>
</table>
</asp:Panel>
<asp:Button ID="btnApply" runat="server" Text="Apply" OnClick="btnApply_Click" />
</form>
</body>
</html>
