<%@ Page Language="C#" AutoEventWireup="true" Inherits="LeaveManagement_ApproveLeave" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Approve Leave</title>
<script type="text/javascript">
function Confirm() {
    var confirm_value = document.createElement("INPUT");
    confirm_value.type = "hidden";
    confirm_value.name = "confirm_value";
    confirm_value.value = confirm("Are you sure?") ? "Yes" : "No";
    document.forms[0].appendChild(confirm_value);
}
</script>
</head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Approve Leave</h3>
<table>
<tr><td>Name / Paycode</td><td><asp:TextBox ID="txtName" runat="server" /></td></tr>
<tr><td>Leave</td><td><asp:DropDownList ID="ddlLeave" runat="server" /></td></tr>
<tr><td>Reason</td><td><asp:DropDownList ID="ddlReason" runat="server" /></td></tr>
<tr><td>From Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtFromDate" runat="server" /></td></tr>
<tr><td>To Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtToDate" runat="server" /></td></tr>
<tr><td>Status</td><td>
<asp:RadioButton ID="rbtnPending" runat="server" GroupName="Status" Text="Pending" Checked="true" />
<asp:RadioButton ID="rbtnAccepted" runat="server" GroupName="Status" Text="Accepted" />
<asp:RadioButton ID="rbtnRejected" runat="server" GroupName="Status" Text="Rejected" />
<asp:RadioButton ID="rbtnHold" runat="server" GroupName="Status" Text="Hold" /></td></tr>
<tr><td></td><td><asp:Button ID="btnView" runat="server" Text="View" OnClick="btnView_Click" />
<asp:Button ID="btnReportView" runat="server" Text="Report" OnClick="btnReportView_Click" /></td></tr>
</table>
<asp:Label ID="lblStatus" runat="server" />
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Paycode</th><th>Name</th><th>Leave</th><th>Field</th><th>Applied</th><th>From</th><th>To</th><th>Days</th><th>Value</th><th>Half</th><th>Voucher No</th><th>Level</th><th>Status</th><th>Remark</th><th>Approver Remark</th><th></th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("Paycode") %></td><td><%# Eval("EmpName") %></td><td><%# Eval("LeaveCode") %></td><td><%# Eval("LeaveField") %></td>
<td><%# Eval("ApplyDate") %></td><td><%# Eval("From") %></td><td><%# Eval("To") %></td><td><%# Eval("Days") %></td><td><%# Eval("LeaveValue") %></td><td><%# Eval("FSDay") %></td>
<td><%# Eval("VNO") %></td><td><%# Eval("LLevel") %></td><td><%# Eval("IsAllowed") %></td><td><%# Eval("Remark") %></td><td><%# Eval("APRemark") %></td>
<td><asp:LinkButton ID="lnkEdit" runat="server" Text="View" CommandName="EDT" CommandArgument='<%# Eval("Paycode") + ":" + Eval("EmpName") + ":" + Eval("VNO") + ":" + Eval("LeaveField") + ":" + Eval("IsAllowed") + ":" + Eval("LLevel") %>' /></td>
<td><asp:LinkButton ID="lnkRefresh" runat="server" Text="Refresh" CommandName="RFS" OnClientClick="Confirm()" CommandArgument='<%# Eval("Paycode") + ":" + Eval("EmpName") + ":" + Eval("VNO") + ":" + Eval("LeaveField") + ":" + Eval("IsAllowed") + ":" + Eval("LLevel") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
</form>
</body>
</html>
