<%@ Page Language="C#" AutoEventWireup="true" Inherits="Leave_LeaveMaster" EnableEventValidation="false" %>
<%-- Mono validates the Fixed radio group even when neither is ticked (a leave saved not fixed) and fails the postback. --%>
<!DOCTYPE html>
<html>
<head runat="server"><title>Leave Master</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Leave Master</h3>
<p><asp:TextBox ID="txtSearch" runat="server" />
<asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
<asp:Button ID="btn_Search_All" runat="server" Text="Show All" OnClick="btn_Search_All_Click" /></p>
<asp:HiddenField ID="hfSelectedRecord" runat="server" />
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Field</th><th>Code</th><th>Description</th><th>Type</th><th>Off Incl.</th><th>Holiday Incl.</th><th>Accrual</th><th>Min</th><th>Max</th><th>Present</th><th>Leave</th><th>Limit</th><th>Fixed</th><th></th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("LeaveField") %></td><td><%# Eval("LeaveCode") %></td><td><%# Eval("LeaveDescription") %></td><td><%# Eval("LeaveType") %></td>
<td><%# Eval("IsOffInclude") %></td><td><%# Eval("IsHolidayInclude") %></td><td><%# Eval("IsLeaveAccrual") %></td>
<td><%# Eval("SMin") %></td><td><%# Eval("SMax") %></td><td><%# Eval("Present") %></td><td><%# Eval("Leave") %></td><td><%# Eval("LeaveLimit") %></td><td><%# Eval("Fixed") %></td>
<td><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="Edt" CommandArgument='<%# Eval("LeaveField") %>' /></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("LeaveField") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
<table>
<tr><td>Leave Field</td><td><asp:TextBox ID="txtLeaveField" runat="server" ReadOnly="true" /></td></tr>
<tr><td>Leave Code</td><td><asp:TextBox ID="txtLeaveCode" runat="server" /></td></tr>
<tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" /></td></tr>
<tr><td>Leave Type</td><td><asp:DropDownList ID="ddlLeaveType" runat="server" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkIsOffInclude" runat="server" Text="Off Include" />
<asp:CheckBox ID="chkIsHolidayInclude" runat="server" Text="Holiday Include" /></td></tr>
<tr><td>Minimum Leave</td><td><asp:TextBox ID="txtMinimumLeave" runat="server" Text="000.00" /></td></tr>
<tr><td>Maximum Leave</td><td><asp:TextBox ID="txtMaximumLeave" runat="server" Text="000.00" /></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkIsAccural" runat="server" Text="Accrual" AutoPostBack="true" OnCheckedChanged="chkIsAccural_CheckedChanged" />
<asp:Button ID="btnIsAccural" runat="server" Text="Accrual" OnClick="btnIsAccural_Click" /></td></tr>
</table>
<asp:Panel ID="pnlAccural" runat="server" Visible="false">
<table>
<tr><td>Present Days</td><td><asp:TextBox ID="txtPresent" runat="server" Text="000.00" /></td></tr>
<tr><td>Leave Value</td><td><asp:TextBox ID="txtLeaveValue" runat="server" Text="000.00" /></td></tr>
<tr><td>Leave Limit</td><td><asp:TextBox ID="txtLeaveLimit" runat="server" Text="000.00" /></td></tr>
<tr><td></td><td><asp:RadioButton ID="rbtnNotFixed" runat="server" GroupName="Fixed" Text="Not Fixed" /> <asp:RadioButton ID="rbtnFixed" runat="server" GroupName="Fixed" Text="Fixed" Checked="true" /></td></tr>
</table>
</asp:Panel>
<p><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click1" />
<asp:Button ID="btnUpdate" runat="server" Text="Update" Visible="false" OnClick="btnUpdate_Click1" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></p>
</form>
</body>
</html>
