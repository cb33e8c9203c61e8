<%@ Page Language="C#" AutoEventWireup="true" Inherits="Travel_TravelAdvanceList" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Travel Advance List</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Travel Advance List</h3>
<table>
<tr><td>Name</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
<tr><td>Reason</td><td><asp:DropDownList ID="ddlReason" runat="server" /></td></tr>
<tr><td>Status</td><td>
<asp:RadioButton ID="rbtnPending" runat="server" GroupName="Status" Text="Pending" Checked="true" />
<asp:RadioButton ID="rbtnAccepted" runat="server" GroupName="Status" Text="Accepted" />
<asp:RadioButton ID="rbtnRejected" runat="server" GroupName="Status" Text="Rejected" />
<asp:Button ID="btnView" runat="server" Text="View" OnClick="btnView_Click" /></td></tr>
</table>
<asp:Label ID="lblStatus" runat="server" />
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Paycode</th><th>Name</th><th>Voucher No</th><th>Applied</th><th>Departure</th><th>Arrival</th><th>Place</th><th>Level</th><th>Status</th><th></th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("Paycode") %></td><td><%# Eval("Empname") %></td><td><%# Eval("VNO") %></td><td><%# Eval("ApplyDate") %></td>
<td><%# Eval("DepartureDate") %></td><td><%# Eval("ArrivalDate") %></td><td><%# Eval("Place") %></td><td><%# Eval("ALevel") %></td><td><%# Eval("IsAllowed") %></td>
<td><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="EDT" CommandArgument='<%# Eval("Paycode") + ":" + Eval("Empname") + ":" + Eval("VNO") + ":" + Eval("IsAllowed") + ":" + Eval("ALevel") %>' /></td>
<td><asp:LinkButton ID="lnkView" runat="server" Text="View" CommandName="VIEW" CommandArgument='<%# Eval("Paycode") + ":" + Eval("Empname") + ":" + Eval("VNO") + ":" + Eval("IsAllowed") + ":" + Eval("ALevel") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
</form>
</body>
</html>
