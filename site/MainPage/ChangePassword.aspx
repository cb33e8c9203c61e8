<%@ Page Language="C#" AutoEventWireup="true" Inherits="MainPage_ChangePassword" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Change Password</title></head>
<body>
<form id="form1" runat="server">
<p><a href="Main.aspx">Main</a></p>
<h3>Change Password</h3>
<table>
<tr><td>Old Password</td><td><asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>New Password</td><td><asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td>Confirm New Password</td><td><asp:TextBox ID="txtConfirmNewPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td></td><td><asp:Button ID="btnProcess" runat="server" Text="Change" OnClick="btnProcess_Click" /></td></tr>
</table>
<asp:Label ID="lblText" runat="server" />
</form>
</body>
</html>
