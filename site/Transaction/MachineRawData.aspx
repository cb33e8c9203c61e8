<%@ Page Language="C#" AutoEventWireup="true" Inherits="Transaction_MachineRawData" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Machine Raw Data</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Machine Raw Data</h3>
<asp:Panel ID="Panel12" runat="server">
<table>
<tr><td>From Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtFromDate" runat="server" />
<cc1:CalendarExtender ID="txtFromDate_CalendarExtender" runat="server" TargetControlID="txtFromDate" Format="yyyy-MM-dd" /></td></tr>
<tr><td>To Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtToDate" runat="server" />
<cc1:CalendarExtender ID="txtToDate_CalendarExtender" runat="server" TargetControlID="txtToDate" Format="yyyy-MM-dd" /></td></tr>
<tr><td>Device</td><td>
<asp:RadioButton ID="rbtnZK" runat="server" GroupName="Machine" Text="ZK" />
<asp:RadioButton ID="rbtnDTK" runat="server" GroupName="Machine" Text="DTK" /></td></tr>
<tr><td>Card Number</td><td><asp:TextBox ID="txtCardNumber" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="btnSelection" runat="server" Text="Show" OnClick="btnSelection_Click" /></td></tr>
</table>
</asp:Panel>
<asp:ListView ID="lstViewEmployeeDetails" runat="server">
<LayoutTemplate>
<table border="1">
<tr><th>Sr</th><th>Card No</th><th>Punch</th><th>Machine</th><th>Serial No</th></tr>
<tr runat="server" id="itemPlaceholder" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("Sr") %></td><td><%# Eval("CardNo") %></td><td><%# Eval("PunchDate") %></td><td><%# Eval("MachineNo") %></td><td><%# Eval("SrNo") %></td></tr>
</ItemTemplate>
</asp:ListView>
</form>
</body>
</html>
