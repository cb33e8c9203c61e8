<%@ Page Language="C#" AutoEventWireup="true" Inherits="MasterForm_Department" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Department</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Department</h3>
<p><asp:TextBox ID="txtSearch" runat="server" />
<asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
<asp:Button ID="btn_Search_All" runat="server" Text="Show All" OnClick="btn_Search_All_Click" /></p>
<asp:HiddenField ID="hfSelectedRecord" runat="server" />
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Code</th><th>Name</th><th>Head</th><th>E-Mail</th><th></th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("DepartmentCode") %></td><td><%# Eval("DepartmentName") %></td><td><%# Eval("DepartmentHead") %></td><td><%# Eval("Email_ID") %></td>
<td><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="Edt" CommandArgument='<%# Eval("DepartmentCode") %>' /></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("DepartmentCode") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
<table>
<tr><td>Department Code</td><td><asp:TextBox ID="txtDEPARTMENTCODE" runat="server" /></td></tr>
<tr><td>Department Name</td><td><asp:TextBox ID="txtDEPARTMENTNAME" runat="server" /></td></tr>
<tr><td>Department Head</td><td><asp:TextBox ID="txtDEPARTMENTHEAD" runat="server" /></td></tr>
<tr><td>E-Mail</td><td><asp:TextBox ID="txtEMAIL_ID" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click1" />
<asp:Button ID="btnUpdate" runat="server" Text="Update" Visible="false" OnClick="btnUpdate_Click1" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></td></tr>
</table>
</form>
</body>
</html>
