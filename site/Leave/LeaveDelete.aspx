<%@ Page Language="C#" AutoEventWireup="true" Inherits="Leave_LeaveDelete" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Leave Delete</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Leave Delete</h3>
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Paycode</th><th>Name</th><th>Voucher No</th><th>Leave</th><th>From</th><th>To</th><th>Value</th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("Paycode") %></td><td><%# Eval("EmpName") %></td><td><%# Eval("VoucherNo") %></td><td><%# Eval("LeaveCode") %></td>
<td><%# Eval("FromDate") %></td><td><%# Eval("ToDate") %></td><td><%# Eval("LeaveValue") %></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("VoucherNo") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
<asp:Button ID="Button1" runat="server" Text="Back" OnClick="Button1_Click" />
</form>
</body>
</html>
