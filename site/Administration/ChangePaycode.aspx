<%@ Page Language="C#" AutoEventWireup="true" Inherits="Administration_ChangePaycode" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Change Paycode</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Change Approver Paycode</h3>
<table>
<tr><td>Old Paycode</td><td><asp:TextBox ID="txtOldPaycode" runat="server" /></td></tr>
<tr><td>New Paycode</td><td><asp:TextBox ID="txtNewPaycode" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="btnChange" runat="server" Text="Change" OnClick="btnChange_Click" /></td></tr>
</table>
</form>
</body>
</html>
