<%@ Page Language="C#" AutoEventWireup="true" Inherits="MainPage_UserGuide" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>User Guide</title></head>
<body>
<form id="form1" runat="server">
<p><a href="Main.aspx">Main</a></p>
<h3>User Guide</h3>
<asp:Button ID="btnLogOutandClose" runat="server" Text="Open User Guide" OnClick="btnLogOutandClose_Click" />
</form>
</body>
</html>
