<%@ Page Language="C#" AutoEventWireup="true" Inherits="MasterForm_Holiday" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Holiday</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Holiday</h3>
<p><asp:TextBox ID="txtSearch" runat="server" />
<asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
<asp:Button ID="btn_Search_All" runat="server" Text="Show All" OnClick="btn_Search_All_Click" /></p>
<asp:HiddenField ID="hfSelectedRecord" runat="server" />
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Date</th><th>Holiday</th><th></th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("HDate", "{0:yyyy-MM-dd}") %></td><td><%# Eval("Holiday") %></td>
<td><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="Edt" CommandArgument='<%# Eval("HDate") %>' /></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("HDate") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
<table>
<tr><td>Holiday Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtHolidayDate" runat="server" /></td></tr>
<tr><td>Description</td><td><asp:TextBox ID="txtHolidayDescription" runat="server" /></td></tr>
<tr><td>Company</td><td><asp:CheckBox ID="chkCompanyALL" runat="server" Text="All" AutoPostBack="true" OnCheckedChanged="chkCompanyALL_CheckedChanged" />
<asp:CheckBoxList ID="chklCompany" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:CheckBox ID="chkDepartmentALL" runat="server" Text="All" AutoPostBack="true" OnCheckedChanged="chkDepartmentALL_CheckedChanged" />
<asp:CheckBoxList ID="chklDepartment" runat="server" /></td></tr>
<tr><td>Employee</td><td><asp:TextBox ID="txtSearch0" runat="server" />
<asp:Button ID="Button1" runat="server" Text="Show Employees" OnClick="Button1_Click" /><br />
<asp:CheckBox ID="chkEmployeeALL" runat="server" Text="All" Checked="true" AutoPostBack="true" OnCheckedChanged="chkEmployeeALL_CheckedChanged" />
<asp:Panel ID="Panel40" runat="server" Visible="false">
<asp:CheckBoxList ID="chklEmployee" runat="server" />
</asp:Panel></td></tr>
<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click1" />
<asp:Button ID="btnUpdate" runat="server" Text="Update" Visible="false" OnClick="btnUpdate_Click1" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></td></tr>
</table>
</form>
</body>
</html>
