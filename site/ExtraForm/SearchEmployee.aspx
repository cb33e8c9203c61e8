<%@ Page Language="C#" AutoEventWireup="true" Inherits="ExtraForm_SearchEmployee" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Search Employee</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Search Employee</h3>
<asp:Panel ID="Panel12" runat="server">
<asp:TextBox ID="txtSearch" runat="server" />
<asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="Show All" OnClick="Button2_Click" />
<asp:HiddenField ID="hfSelectedRecord" runat="server" />
</asp:Panel>
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand" OnSelectedIndexChanging="lstViewEmployeeDetails_SelectedIndexChanging">
<LayoutTemplate>
<table border="1">
<tr><th></th><th>Paycode</th><th>Name</th><th>Card No</th><th>Department</th></tr>
<tr runat="server" id="itemPlaceholder" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><asp:LinkButton ID="lnkSelect" runat="server" Text="Select" CommandName="PSelect" CommandArgument='<%# Eval("Paycode") %>' /></td>
<td><%# Eval("Paycode") %></td><td><%# Eval("EmpName") %></td><td><%# Eval("PresentCardNo") %></td><td><%# Eval("DepartmentCode") %></td></tr>
</ItemTemplate>
</asp:ListView>
</form>
</body>
</html>
