<%@ Page Language="C#" AutoEventWireup="true" Inherits="Leave_LeaveApplication" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Leave Application</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Leave Application</h3>
<table>
<tr><td>Paycode</td><td><asp:TextBox ID="txtPaycode" runat="server" />
<asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
<asp:Button ID="btnGetEmployeeDetail" runat="server" Text="Get Detail" OnClick="btnGetEmployeeDetail_Click" /></td></tr>
<tr><td>Name</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:Label ID="lblDeparment" runat="server" /></td></tr>
<tr><td>Card No</td><td><asp:Label ID="lblCardNo" runat="server" /></td></tr>
<tr><td>From Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtFromDate" runat="server" /></td></tr>
<tr><td>To Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtToDate" runat="server" /></td></tr>
<tr><td>Leave</td><td><asp:DropDownList ID="ddlLeave" runat="server" />
<asp:Button ID="btnGetLeave" runat="server" Text="Get Leave" OnClick="btnGetLeave_Click" /></td></tr>
<tr><td>Duration</td><td><asp:DropDownList ID="ddlDuration" runat="server">
<asp:ListItem>Select Duration</asp:ListItem>
<asp:ListItem>Full Day</asp:ListItem>
<asp:ListItem>First Half</asp:ListItem>
<asp:ListItem>Second Half</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td></td><td><asp:Button ID="btnProcess" runat="server" Text="Save" OnClick="btnProcess_Click" />
<asp:Button ID="btnDeleteLeave" runat="server" Text="Delete Leave" OnClick="btnDeleteLeave_Click" /></td></tr>
</table>
<asp:Label ID="lblText" runat="server" />
</form>
</body>
</html>
