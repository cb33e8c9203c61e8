<%@ Page Language="C#" AutoEventWireup="true" Inherits="MasterForm_Division" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Section</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Section</h3>
<p><asp:TextBox ID="txtSearch" runat="server" />
<asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
<asp:Button ID="btn_Search_All" runat="server" Text="Show All" OnClick="btn_Search_All_Click" /></p>
<asp:HiddenField ID="hfSelectedRecord" runat="server" />
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Code</th><th>Name</th><th></th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("DivisionCode") %></td><td><%# Eval("DivisionName") %></td>
<td><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="Edt" CommandArgument='<%# Eval("DivisionCode") %>' /></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("DivisionCode") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
<table>
<tr><td>Section Code</td><td><asp:TextBox ID="txtSectionCode" runat="server" /></td></tr>
<tr><td>Section Name</td><td><asp:TextBox ID="txtSectionName" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click1" />
<asp:Button ID="btnUpdate" runat="server" Text="Update" Visible="false" OnClick="btnUpdate_Click1" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></td></tr>
</table>
</form>
</body>
</html>
