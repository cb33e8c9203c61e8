<%@ Page Language="C#" AutoEventWireup="true" Inherits="Administration_Setup" EnableEventValidation="false" %>
<%-- Mono validates the overtime radio group even when neither is ticked and fails the postback; the page refuses that case itself. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Setup</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Setup</h3>
<asp:Panel ID="Panel12" runat="server">
<table>
<tr><td>Over Time</td><td>
<asp:RadioButton ID="rbtnOTOutMinusShift" runat="server" GroupName="OT" Text="Out Time - Shift End Time" /><br />
<asp:RadioButton ID="rbtnOTWorkMinusShiftHours" runat="server" GroupName="OT" Text="Working Hours - Shift Hours" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkOtRound" runat="server" Text="OT Round" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkOTApplicable" runat="server" Text="OT Applicable" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkisAWA" runat="server" Text="Absent-WeeklyOff-Absent as Absent" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkIsAHA" runat="server" Text="Absent-Holiday-Absent as Absent" /></td></tr>
<tr><td>Present Marking Duration (HH:mm)</td><td><asp:TextBox ID="txtPresentMarkingDuration" runat="server" />
<cc1:MaskedEditExtender ID="txtPresentMarkingDuration_MaskedEditExtender" runat="server" TargetControlID="txtPresentMarkingDuration" Mask="99:99" MaskType="Time" /></td></tr>
<tr><td>Permissible Late Arrival (HH:mm)</td><td><asp:TextBox ID="txtLateArrival" runat="server" />
<cc1:MaskedEditExtender ID="txtLateArrival_MaskedEditExtender" runat="server" TargetControlID="txtLateArrival" Mask="99:99" MaskType="Time" /></td></tr>
<tr><td>Permissible Early Departure (HH:mm)</td><td><asp:TextBox ID="txtEarlyDeparture" runat="server" />
<cc1:MaskedEditExtender ID="txtEarlyDeparture_MaskedEditExtender" runat="server" TargetControlID="txtEarlyDeparture" Mask="99:99" MaskType="Time" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkHalfDayMarking" runat="server" Text="Half Day Marking" /></td></tr>
<tr><td>Half Day Duration (HH:mm)</td><td><asp:TextBox ID="txtHalfDayDuration" runat="server" />
<cc1:MaskedEditExtender ID="txtHalfDayDuration_MaskedEditExtender" runat="server" TargetControlID="txtHalfDayDuration" Mask="99:99" MaskType="Time" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkTimeLossAllowed" runat="server" Text="Time Loss Allowed" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkApplySetupToAllEmployee" runat="server" Text="Apply Setup to All Employees" /></td></tr>
<tr><td></td><td><asp:Button ID="btnSaveSetting" runat="server" Text="Save" OnClick="btnSaveSetting_Click" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
