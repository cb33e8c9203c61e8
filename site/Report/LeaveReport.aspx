<%@ Page Language="C#" AutoEventWireup="true" Inherits="Report_LeaveReport" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Leave Report</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Leave Report</h3>
<table>
<tr><td>Leave Year</td><td><asp:TextBox ID="txtFromDate" runat="server" /></td></tr>
<tr><td>Report</td><td>
<asp:RadioButton ID="rbtnLeaveCard" runat="server" GroupName="Report" Text="Leave Card" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnLeaveCard_CheckedChanged" /><br />
<asp:RadioButton ID="rbtnLeaveRegister" runat="server" GroupName="Report" Text="Leave Register" AutoPostBack="true" OnCheckedChanged="rbtnLeaveCard_CheckedChanged" /><br />
<asp:RadioButton ID="rbtnLeaveRegisterOther" runat="server" GroupName="Report" Text="Leave Register (Other)" AutoPostBack="true" OnCheckedChanged="rbtnLeaveCard_CheckedChanged" /><br />
<asp:RadioButton ID="rbtnOpeningLeave" runat="server" GroupName="Report" Text="Opening Leave" AutoPostBack="true" OnCheckedChanged="rbtnLeaveCard_CheckedChanged" /><br />
<asp:RadioButton ID="rbtnConsumedLeave" runat="server" GroupName="Report" Text="Consumed Leave" AutoPostBack="true" OnCheckedChanged="rbtnLeaveCard_CheckedChanged" /><br />
<asp:RadioButton ID="rbtnBalanceLeave" runat="server" GroupName="Report" Text="Balance Leave" AutoPostBack="true" OnCheckedChanged="rbtnLeaveCard_CheckedChanged" /></td></tr>
<tr><td><asp:Label ID="lblLeave" runat="server" Text="Leave" Visible="false" /></td><td><asp:DropDownList ID="ddlLeave" runat="server" Visible="false" /></td></tr>
</table>
<asp:Panel ID="pnlLeaveRegister" runat="server" Visible="false">
<table>
<tr><td>From Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtLRFromDate" runat="server" /></td></tr>
<tr><td>To Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtLRToDate" runat="server" /></td></tr>
</table>
</asp:Panel>
<p><asp:Button ID="btnSelection" runat="server" Text="Selection >>" OnClick="btnSelection_Click" />
<asp:Button ID="btnGenerate" runat="server" Text="Generate" OnClick="btnGenerate_Click" /></p>
<asp:Panel ID="pnlSelection" runat="server" Visible="false">
<table>
<tr><td><asp:CheckBox ID="chkCompanyALL" runat="server" Text="Company ALL" AutoPostBack="true" OnCheckedChanged="chkCompanyALL_CheckedChanged" /><br />
<asp:CheckBoxList ID="chklCompany" runat="server" /></td>
<td><asp:CheckBox ID="chkDepartmentALL" runat="server" Text="Department ALL" AutoPostBack="true" OnCheckedChanged="chkDepartmentALL_CheckedChanged" /><br />
<asp:CheckBoxList ID="chklDepartment" runat="server" /></td>
<td><asp:CheckBox ID="chkSectionALL" runat="server" Text="Section ALL" AutoPostBack="true" OnCheckedChanged="chkSectionALL_CheckedChanged" /><br />
<asp:CheckBoxList ID="chklSection" runat="server" /></td></tr>
<tr><td><asp:CheckBox ID="chkGradeALL" runat="server" Text="Grade ALL" AutoPostBack="true" OnCheckedChanged="chkGradeALL_CheckedChanged" /><br />
<asp:CheckBoxList ID="chklGrade" runat="server" /></td>
<td><asp:CheckBox ID="chkCategoryALL" runat="server" Text="Category ALL" AutoPostBack="true" OnCheckedChanged="chkCategoryALL_CheckedChanged" /><br />
<asp:CheckBoxList ID="chklCategory" runat="server" /></td>
<td><asp:CheckBox ID="chkEmployeeALL" runat="server" Text="Employee ALL" AutoPostBack="true" OnCheckedChanged="chkEmployeeALL_CheckedChanged" /><br />
<asp:TextBox ID="txtSearch" runat="server" /> <asp:Button ID="Button1" runat="server" Text="Search" OnClick="Button1_Click" /><br />
<asp:CheckBoxList ID="chklEmployee" runat="server" /></td></tr>
</table>
</asp:Panel>
</form>
</body>
</html>
