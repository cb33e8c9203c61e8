<%@ Page Language="C#" AutoEventWireup="true" Inherits="LeaveManagement_LeaveRequest" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Leave Request</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Leave Request</h3>
<table>
<tr><td>Paycode</td><td><asp:TextBox ID="lblPayode" runat="server" />
<asp:Button ID="btnGetEmployeeDetail" runat="server" Text="Get Detail" OnClick="btnGetEmployeeDetail_Click" /></td></tr>
<tr><td>Name</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:Label ID="lblDepartment" runat="server" /></td></tr>
<tr><td>Voucher No</td><td><asp:Label ID="lblVoucherNo" runat="server" /></td></tr>
<tr><td>From Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtFromDate" runat="server" /></td></tr>
<tr><td>To Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtToDate" runat="server" /></td></tr>
<tr><td>Leave</td><td><asp:DropDownList ID="ddlLeave" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlLeave_SelectedIndexChanged" />
<asp:Button ID="btnGetLeave" runat="server" Text="Get Leave" OnClick="btnGetLeave_Click" /></td></tr>
<tr><td>Accrued / Consumed / Balance</td><td><asp:Label ID="lblAccuredLeave" runat="server" /> / <asp:Label ID="lblConsumedLeave" runat="server" /> / <asp:Label ID="lblBalanceLeave" runat="server" /></td></tr>
<tr><td>Duration</td><td><asp:DropDownList ID="ddlDuration" runat="server">
<asp:ListItem>Full Day</asp:ListItem>
<asp:ListItem>First Half</asp:ListItem>
<asp:ListItem>Second Half</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>Reason</td><td><asp:DropDownList ID="ddlReason" runat="server" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkMedical" runat="server" Text="Medical Certificate Submitted" Visible="false" AutoPostBack="true" OnCheckedChanged="chkMedical_CheckedChanged" /></td></tr>
<tr><td><asp:Label ID="Label1" runat="server" Text="COM Off against Date (yyyy-MM-dd)" Visible="false" /></td><td><asp:TextBox ID="txtCOFDate" runat="server" Visible="false" />
<asp:Label ID="lblCom" runat="server" Visible="false" /></td></tr>
<tr><td>Remark</td><td><asp:TextBox ID="txtRemark" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="btnProcess" runat="server" Text="Apply" OnClick="btnProcess_Click" /></td></tr>
</table>
</form>
</body>
</html>
