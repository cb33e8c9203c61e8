<%@ Page Language="C#" AutoEventWireup="true" Inherits="Administration_UserPrivilege" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>User Privilege</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>User Privilege</h3>
<table>
<tr><td>User Name</td><td><asp:TextBox ID="txtUser_R" runat="server" /></td></tr>
<tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" /></td></tr>
<tr><td>Role</td><td><asp:DropDownList ID="ddlUserRole" runat="server" OnSelectedIndexChanged="ddlUserRole_SelectedIndexChanged" /></td></tr>
<tr><td></td><td><asp:Button ID="btnSelection" runat="server" Text="Show Selection" OnClick="btnSelection_Click" /></td></tr>
</table>
<asp:Panel ID="Panel25" runat="server" Visible="false">
<asp:Panel ID="pnlDepartment" runat="server" Visible="false">
<b>Departments</b> <asp:CheckBox ID="chkDepartmentALL" runat="server" Text="All" AutoPostBack="true" OnCheckedChanged="chkDepartmentALL_CheckedChanged" />
<asp:CheckBoxList ID="chklistDepartment" runat="server" />
</asp:Panel>
</asp:Panel>
<asp:Panel ID="Panel27" runat="server" Visible="false">
<asp:Panel ID="pnlCompany" runat="server" Visible="false">
<b>Companies</b> <asp:CheckBox ID="chkCompanyALL" runat="server" Text="All" AutoPostBack="true" OnCheckedChanged="chkCompanyALL_CheckedChanged" />
<asp:CheckBoxList ID="chklCompany" runat="server" />
</asp:Panel>
</asp:Panel>
<h4>Rights</h4>
<p>
<asp:CheckBox ID="chkMaster" runat="server" Text="Master" />
<asp:CheckBox ID="chkCompany" runat="server" Text="Company" />
<asp:CheckBox ID="chkDepartment" runat="server" Text="Department" OnCheckedChanged="chkDepartment_CheckedChanged" />
<asp:CheckBox ID="chkSection" runat="server" Text="Section" />
<asp:CheckBox ID="chkGrade" runat="server" Text="Grade" />
<asp:CheckBox ID="chkCategory" runat="server" Text="Category" />
<asp:CheckBox ID="chkShift" runat="server" Text="Shift" />
<asp:CheckBox ID="chkEmployee" runat="server" Text="Employee" />
</p>
<p>
<asp:CheckBox ID="chkDataProcess" runat="server" Text="Data Process" />
<asp:CheckBox ID="chkRosterCreation" runat="server" Text="Roster Creation" />
<asp:CheckBox ID="chkRosterUpdation" runat="server" Text="Roster Updation" />
<asp:CheckBox ID="chkBackDay" runat="server" Text="Back Date Process" />
<asp:CheckBox ID="chkReport" runat="server" Text="Reports" />
</p>
<p>
<asp:CheckBox ID="chkAdministration" runat="server" Text="Administration" />
<asp:CheckBox ID="chkUserRigh" runat="server" Text="User Rights" />
<asp:CheckBox ID="chkVerification" runat="server" Text="Verification" />
<asp:CheckBox ID="chkDataTransaction" runat="server" Text="Data Transaction" />
<asp:CheckBox ID="chkHolidayEntry" runat="server" Text="Holiday Entry" />
<asp:CheckBox ID="chkManualEntry" runat="server" Text="Manual Entry" />
</p>
<p>
<asp:CheckBox ID="chkLeave" runat="server" Text="Leave" />
<asp:CheckBox ID="chkLeaveMaster" runat="server" Text="Leave Master" />
<asp:CheckBox ID="chkOpeningLeave" runat="server" Text="Opening Leave" />
<asp:CheckBox ID="chkLeaveApplication" runat="server" Text="Leave Application" />
<asp:CheckBox ID="chkCarryForward" runat="server" Text="Carry Forward" />
<asp:CheckBox ID="chkSystemPolicy" runat="server" Text="System Policy" />
</p>
<p>
<asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click1" />
<asp:Button ID="btnUpdate" runat="server" Text="Update" Visible="false" OnClick="btnUpdate_Click1" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
<asp:HiddenField ID="hfSelectedRecord" runat="server" />
</p>
<p>
<asp:TextBox ID="txtSearch" runat="server" />
<asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
<asp:Button ID="btn_Search_All" runat="server" Text="Show All" OnClick="btn_Search_All_Click" />
</p>
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>User</th><th>Type</th><th>Departments</th><th>Companies</th><th></th><th></th></tr>
<asp:PlaceHolder ID="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr>
<td><%# Eval("User_R") %></td>
<td><%# Eval("UserType") %></td>
<td><%# Eval("Auth_Dept") %></td>
<td><%# Eval("Auth_Comp") %></td>
<td><asp:Button ID="btnEdit" runat="server" Text="Edit" CommandName="Edt" CommandArgument='<%# Eval("User_R") %>' /></td>
<td><asp:Button ID="btnDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("User_R") %>' /></td>
</tr>
</ItemTemplate>
</asp:ListView>
</form>
</body>
</html>
