<%@ Page Language="C#" AutoEventWireup="true" Inherits="Transaction_Manual_Entry" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Manual Entry</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Manual Entry</h3>
<asp:UpdatePanel ID="UpdatePanel1" runat="server">
<ContentTemplate>
<table>
<tr><td>Paycode</td><td><asp:TextBox ID="txtPaycode" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
<asp:Button ID="btnGetEmployeeDetail" runat="server" Text="Get Employee" OnClick="btnGetEmployeeDetail_Click" /></td></tr>
<tr><td>Name</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:Label ID="lblDeparment" runat="server" /></td></tr>
<tr><td>Card No</td><td><asp:Label ID="lblCardNo" runat="server" /></td></tr>
<tr><td>Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtFromDate" runat="server" />
<cc1:CalendarExtender ID="txtFromDate_CalendarExtender" runat="server" TargetControlID="txtFromDate" Format="yyyy-MM-dd" />
<asp:Button ID="btnGetPunch" runat="server" Text="Get Punches" OnClick="btnGetPunch_Click" /></td></tr>
<tr><td>Punch Time (HH:mm)</td><td><asp:TextBox ID="txtPunchTime" runat="server" />
<cc1:MaskedEditExtender ID="txtPunchTime_MaskedEditExtender" runat="server" TargetControlID="txtPunchTime" Mask="99:99" MaskType="Time" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkRTC" runat="server" Text="Round the clock" /></td></tr>
<tr><td></td><td><asp:Button ID="btnProcess1" runat="server" Text="Add Punch and Process" OnClick="btnProcess_Click" /></td></tr>
</table>
<asp:UpdateProgress ID="updProgress" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:Label ID="lblText" runat="server" />
<asp:HiddenField ID="hfSelectedRecord" runat="server" />
<h4>Attendance register</h4>
<asp:ListView ID="lstViewEmployeeDetails" runat="server">
<LayoutTemplate>
<table border="1">
<tr><th>Date</th><th>Status</th><th>Shift</th><th>In1</th><th>Out1</th><th>In2</th><th>Out2</th></tr>
<tr runat="server" id="itemPlaceholder" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("DateOffice", "{0:yyyy-MM-dd}") %></td><td><%# Eval("Status") %></td><td><%# Eval("ShiftAttended") %></td>
<td><%# Eval("In1", "{0:HH:mm}") %></td><td><%# Eval("Out1", "{0:HH:mm}") %></td><td><%# Eval("In2", "{0:HH:mm}") %></td><td><%# Eval("Out2", "{0:HH:mm}") %></td></tr>
</ItemTemplate>
</asp:ListView>
<h4>Punches</h4>
<asp:ListView ID="lsMachineRawPunchDetails" runat="server" OnItemCommand="lstViewMachineRawPunch_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Punch</th><th>P_Day</th><th>Manual</th><th></th></tr>
<tr runat="server" id="itemPlaceholder" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("OfficePunch") %></td><td><%# Eval("P_Day") %></td><td><%# Eval("IsManual") %></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("OfficePunch") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
</ContentTemplate>
</asp:UpdatePanel>
</form>
</body>
</html>
