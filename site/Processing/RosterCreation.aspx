<%@ Page Language="C#" AutoEventWireup="true" Inherits="Processing_RosterCreation" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Roster Creation</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Roster Creation</h3>
<table>
<tr><td>Employees</td><td>
<asp:RadioButton ID="rbtnAllPaycode" runat="server" GroupName="Paycode" Text="All" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnAllPaycode_CheckedChanged1" />
<asp:RadioButton ID="rbtnSelectivePaycode" runat="server" GroupName="Paycode" Text="Selective" AutoPostBack="true" OnCheckedChanged="rbtnSelectivePaycode_CheckedChanged" />
</td></tr>
<tr><td>Paycode</td><td><asp:TextBox ID="txtPaycode" runat="server" Visible="false" />
<asp:Button ID="btnSearch" runat="server" Text="Search" Visible="false" OnClick="btnSearch_Click" /></td></tr>
<tr><td>From Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtFromDate" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="btnProcess" runat="server" Text="Create" OnClick="btnProcess_Click" /></td></tr>
</table>
<asp:Label ID="lblText" runat="server" />
</form>
</body>
</html>
