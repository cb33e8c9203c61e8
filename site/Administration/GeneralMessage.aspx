<%@ Page Language="C#" AutoEventWireup="true" Inherits="Administration_GeneralMessage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>General Message</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>General Message</h3>
<asp:Panel ID="Panel12" runat="server">
<asp:TextBox ID="txtMessage" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /><br />
<asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
<asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" />
</asp:Panel>
</form>
</body>
</html>
