<%@ Page Language="C#" AutoEventWireup="true" Inherits="MasterForm_Employee" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employee</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Employee</h3>
<p><asp:TextBox ID="txtSearch" runat="server" />
<asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
<asp:Button ID="btn_Search_All" runat="server" Text="Show All" OnClick="btn_Search_All_Click" /></p>
<asp:HiddenField ID="hfSelectedRecord" runat="server" />
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Sr</th><th>Active</th><th>Card No</th><th>Paycode</th><th>Name</th><th>Guardian</th><th>Joined</th><th>Company</th><th>Department</th><th></th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("Sr") %></td><td><%# Eval("Active") %></td><td><%# Eval("PresentCardNo") %></td><td><%# Eval("Paycode") %></td><td><%# Eval("EmpName") %></td>
<td><%# Eval("GuardianName") %></td><td><%# Eval("DateOfJoin") %></td><td><%# Eval("CompanyName") %></td><td><%# Eval("DepartmentName") %></td>
<td><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="Edt" CommandArgument='<%# Eval("Paycode") %>' /></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("Paycode") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
<cc1:TabContainer ID="TabContainer2" runat="server">
<cc1:TabPanel ID="TabPanel1" runat="server" HeaderText="Employee">
<ContentTemplate>
<table>
<tr><td>Active</td><td><asp:DropDownList ID="ddlActive" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlActive_SelectedIndexChanged" /></td></tr>
</table>
<asp:Panel ID="pnlLeaving" runat="server" Visible="false">
<table>
<tr><td>Resign Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtResignDate" runat="server" /></td></tr>
<tr><td>Last Working Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtLastWorkingDate" runat="server" /></td></tr>
<tr><td>Leaving Remark</td><td><asp:TextBox ID="txtLeavingRemark" runat="server" /></td></tr>
</table>
</asp:Panel>
<table>
<tr><td>Present Card No</td><td><asp:TextBox ID="txtPresentCardNo" runat="server" /></td></tr>
<tr><td>Paycode</td><td><asp:TextBox ID="txtPaycode" runat="server" /></td></tr>
<tr><td>Name</td><td><asp:TextBox ID="txtEmpName" runat="server" /></td></tr>
<tr><td>Guardian Name</td><td><asp:TextBox ID="txtGuardianName" runat="server" /></td></tr>
<tr><td>Company</td><td><asp:DropDownList ID="ddlCompany" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:DropDownList ID="ddlDepartment" runat="server" /></td></tr>
<tr><td>Section</td><td><asp:DropDownList ID="ddlSection" runat="server" /></td></tr>
<tr><td>Grade</td><td><asp:DropDownList ID="ddlGrade" runat="server" /></td></tr>
<tr><td>Category</td><td><asp:DropDownList ID="ddlCategory" runat="server" /></td></tr>
<tr><td>E-Mail</td><td><asp:TextBox ID="txtEmail" runat="server" /></td></tr>
<tr><td>Qualification</td><td><asp:TextBox ID="txtQualification" runat="server" OnTextChanged="txtQualification_TextChanged" /></td></tr>
<tr><td>Date of Join (yyyy-MM-dd)</td><td><asp:TextBox ID="txtDateofJoin" runat="server" /></td></tr>
<tr><td>Date of Birth (yyyy-MM-dd)</td><td><asp:TextBox ID="txtDateOfBirth" runat="server" /></td></tr>
<tr><td>Blood Group</td><td><asp:DropDownList ID="ddlBllodGroup" runat="server" /></td></tr>
<tr><td>Marital Status</td><td><asp:DropDownList ID="ddlMaritalStatus" runat="server" /></td></tr>
<tr><td>Sex</td><td><asp:DropDownList ID="ddlSex" runat="server" /></td></tr>
<tr><td>Bank Name</td><td><asp:TextBox ID="txtBankName" runat="server" /></td></tr>
<tr><td>Bank Account Number</td><td><asp:TextBox ID="txtBankAccountNumber" runat="server" /></td></tr>
<tr><td>Present Address</td><td><asp:TextBox ID="txtPresentAddress" runat="server" /></td></tr>
<tr><td>Present Phone</td><td><asp:TextBox ID="txtPresentPhoneNumber" runat="server" /></td></tr>
<tr><td>Permanent Address</td><td><asp:TextBox ID="txtPermanentAddress" runat="server" /></td></tr>
<tr><td>Permanent Phone</td><td><asp:TextBox ID="txtPermanentPhoneNumber" runat="server" /></td></tr>
<tr><td>Mobile</td><td><asp:TextBox ID="txtMobile" runat="server" /></td></tr>
<tr><td>Late Arrival (HH:mm)</td><td><asp:TextBox ID="txtLateArrival" runat="server" /></td></tr>
<tr><td>Early Departure (HH:mm)</td><td><asp:TextBox ID="txtEarlyDeparture" runat="server" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkTimeLoss" runat="server" Text="Time Loss Allowed" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkHalfDayMarking" runat="server" Text="Half Day Marking" /></td></tr>
<tr><td>Half Day Duration (HH:mm)</td><td><asp:TextBox ID="txtHalfDayDuration" runat="server" /></td></tr>
<tr><td>Punch Required in a Day</td><td><asp:DropDownList ID="ddlPunchRequiredinaDay" runat="server" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkOverTime" runat="server" Text="Over Time" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkRTC" runat="server" Text="Round the Clock" /></td></tr>
<tr><td>Shift Type</td><td><asp:DropDownList ID="ddlShiftType" runat="server" /></td></tr>
<tr><td>Shift</td><td><asp:DropDownList ID="ddlShift" runat="server" /></td></tr>
<tr><td>First Weekly Off</td><td><asp:DropDownList ID="ddlFirstWeeklyOff" runat="server" OnSelectedIndexChanged="ddlFirstWeeklyOff_SelectedIndexChanged" /></td></tr>
<tr><td>Second Weekly Off</td><td><asp:DropDownList ID="ddlSecondWeeklyOff" runat="server" /></td></tr>
<tr><td>Second Off Weeks</td><td><asp:CheckBox ID="chkSW1" runat="server" Text="1" /> <asp:CheckBox ID="chkSW2" runat="server" Text="2" />
<asp:CheckBox ID="chkSW3" runat="server" Text="3" /> <asp:CheckBox ID="chkSW4" runat="server" Text="4" /> <asp:CheckBox ID="chkSW5" runat="server" Text="5" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkEmployeeLogin" runat="server" Text="Employee Web Login" /></td></tr>
<tr><td>Web Password</td><td><asp:TextBox ID="txtWebPassword" runat="server" /></td></tr>
</table>
</ContentTemplate>
</cc1:TabPanel>
</cc1:TabContainer>
<p><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click1" />
<asp:Button ID="btnUpdate" runat="server" Text="Update" Visible="false" OnClick="btnUpdate_Click1" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></p>
</form>
</body>
</html>
