<%@ Page Language="C#" AutoEventWireup="true" Inherits="MasterForm_Reason" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Reason</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Reason</h3>
<p><asp:Button ID="btn_Search_All" runat="server" Text="Show All" OnClick="btn_Search_All_Click" /></p>
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Reason</th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("Reason") %></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("Reason") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
<table>
<tr><td>Reason</td><td><asp:TextBox ID="txtReason" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click1" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></td></tr>
</table>
</form>
</body>
</html>
