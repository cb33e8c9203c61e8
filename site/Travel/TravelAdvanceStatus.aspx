<%@ Page Language="C#" AutoEventWireup="true" Inherits="Travel_TravelAdvanceStatus" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Travel Advance Status</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Travel Advance Status</h3>
<table>
<tr><td>Paycode</td><td><asp:Label ID="lblPaycode" runat="server" /></td></tr>
<tr><td>Name</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:Label ID="lblDepartment" runat="server" /></td></tr>
<tr><td>Status</td><td>
<asp:RadioButton ID="rbtnPending" runat="server" GroupName="Status" Text="Pending" Checked="true" />
<asp:RadioButton ID="rbtnAccepted" runat="server" GroupName="Status" Text="Accepted" />
<asp:RadioButton ID="rbtnRejected" runat="server" GroupName="Status" Text="Rejected" />
<asp:Button ID="btnView" runat="server" Text="View" OnClick="btnView_Click" /></td></tr>
</table>
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Voucher No</th><th>Applied</th><th>Departure</th><th>Arrival</th><th>Place</th><th>Status</th><th></th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("VNO") %></td><td><%# Eval("ApplyDate") %></td><td><%# Eval("DepartureDate") %></td><td><%# Eval("ArrivalDate") %></td>
<td><%# Eval("Place") %></td><td><%# Eval("IsApprove") %></td>
<td><asp:LinkButton ID="lnkView" runat="server" Text="View" CommandName="View" CommandArgument='<%# Eval("Paycode") + ":" + Eval("VNO") %>' /></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("VNO") + ":" + Eval("IsApprove") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
</form>
</body>
</html>
