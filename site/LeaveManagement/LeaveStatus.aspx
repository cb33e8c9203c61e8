<%@ Page Language="C#" AutoEventWireup="true" Inherits="LeaveManagement_LeaveStatus" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Leave Status</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Leave Status</h3>
<table>
<tr><td>Paycode</td><td><asp:Label ID="lblPaycode" runat="server" /></td></tr>
<tr><td>Name</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:Label ID="lblDepartment" runat="server" /></td></tr>
<tr><td>Status</td><td>
<asp:RadioButton ID="rbtnPending" runat="server" GroupName="Status" Text="Pending" Checked="true" />
<asp:RadioButton ID="rbtnAccepted" runat="server" GroupName="Status" Text="Accepted" />
<asp:RadioButton ID="rbtnRejected" runat="server" GroupName="Status" Text="Rejected" />
<asp:RadioButton ID="rbtnHold" runat="server" GroupName="Status" Text="Hold" />
<asp:Button ID="btnView" runat="server" Text="View" OnClick="btnView_Click" /></td></tr>
</table>
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Voucher No</th><th>Applied</th><th>Leave</th><th>Field</th><th>From</th><th>To</th><th>Value</th><th>Half</th><th>Status</th><th>Remark</th><th>Approver Remark</th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("VNO") %></td><td><%# Eval("ApplyDate") %></td><td><%# Eval("LeaveCode") %></td><td><%# Eval("LeaveField") %></td>
<td><%# Eval("FromDate") %></td><td><%# Eval("TODate") %></td><td><%# Eval("LeaveValue") %></td><td><%# Eval("FSDay") %></td>
<td><%# Eval("IsAllowed") %></td><td><%# Eval("Remark") %></td><td><%# Eval("LastAPRemark") %></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("VNO") + ":" + Eval("IsAllowed") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
</form>
</body>
</html>
