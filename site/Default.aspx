<%@ Page Language="C#" AutoEventWireup="true" Inherits="MainPage_Login" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Login</title></head>
<body>
<form id="form1" runat="server">
<h2><asp:Label ID="lblSoftwareName" runat="server" /></h2>
<p><asp:TextBox ID="TextBox1" runat="server" TextMode="MultiLine" ReadOnly="true" Rows="4" Columns="60" /></p>
<table>
<tr><td>User Name</td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
<tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td></td><td><asp:Button ID="Button1" runat="server" Text="Login" OnClick="Button1_Click" /></td></tr>
</table>
</form>
</body>
</html>
