<%@ Page Language="C#" AutoEventWireup="true" Inherits="Administration_EmployeeLevelHead" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employee Level Head</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Employee Level Head</h3>
<table>
<tr><td></td><td><asp:RadioButton ID="rbtnPaycode" runat="server" GroupName="Sort" Text="Paycode : Name" /></td></tr>
<tr><td>Employee</td><td><asp:DropDownList ID="ddlPaycode" runat="server" /></td></tr>
<tr><td>Level 1 Head</td><td><asp:DropDownList ID="ddlLH1" runat="server" /></td></tr>
<tr><td>Level 2 Head</td><td><asp:DropDownList ID="ddlLH2" runat="server" /></td></tr>
<tr><td>Level 3 Head</td><td><asp:DropDownList ID="ddlLH3" runat="server" /></td></tr>
<tr><td>Level 4 Head</td><td><asp:DropDownList ID="ddlLH4" runat="server" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkLevelHead" runat="server" Text="Is Level Head" />
<asp:CheckBox ID="chkReport" runat="server" Text="Report" />
<asp:CheckBox ID="chkLeave" runat="server" Text="Leave" />
<asp:CheckBox ID="chkTravel" runat="server" Text="Travel" /></td></tr>
<tr><td></td><td><asp:Button ID="btnAdd" runat="server" Text="Save" OnClick="btnAdd_Click" />
<asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
<asp:HiddenField ID="hfSelectedRecord" runat="server" /></td></tr>
</table>
<p>
<asp:TextBox ID="txtSearch" runat="server" />
<asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
<asp:Button ID="btn_Search_All" runat="server" Text="Show All" OnClick="btn_Search_All_Click" />
</p>
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Sr</th><th>Paycode</th><th>Name</th><th>Level 1</th><th>Level 2</th><th>Level 3</th><th>Level 4</th><th>Password</th><th>Level Head</th><th></th><th></th><th></th></tr>
<asp:PlaceHolder ID="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr>
<td><%# Eval("SR") %></td>
<td><%# Eval("Paycode") %></td>
<td><%# Eval("EmpName") %></td>
<td><%# Eval("L1") %></td>
<td><%# Eval("L2") %></td>
<td><%# Eval("L3") %></td>
<td><%# Eval("L4") %></td>
<td><%# Eval("Password") %></td>
<td><%# Eval("IsLevelHead") %></td>
<td><asp:Button ID="btnEdit" runat="server" Text="Edit" CommandName="Edt" CommandArgument='<%# Eval("Paycode") %>' /></td>
<td><asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("Paycode") %>' /></td>
<td><asp:Button ID="btnReset" runat="server" Text="Reset Password" CommandName="Res" CommandArgument='<%# Eval("Paycode") %>' /></td>
</tr>
</ItemTemplate>
</asp:ListView>
</form>
</body>
</html>
