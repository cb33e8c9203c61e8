<%@ Page Language="C#" AutoEventWireup="true" Inherits="Travel_TravelAdvance" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Travel Advance</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Travel Advance</h3>
<table>
<tr><td>Paycode</td><td><asp:Label ID="lblPaycode" runat="server" /></td><td>Name</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:Label ID="lblDepartmentCode" runat="server" /></td><td>Age</td><td><asp:Label ID="lblAge" runat="server" /></td></tr>
<tr><td>Voucher No</td><td><asp:Label ID="lblVNo" runat="server" /></td><td>Approval Level</td><td><asp:Label ID="lblALevel" runat="server" /></td></tr>
<tr><td>Location</td><td><asp:DropDownList ID="ddlSection" runat="server" /></td><td>Cost Centre</td><td><asp:TextBox ID="txtCostCentre" runat="server" /></td></tr>
<tr><td>Doc No</td><td><asp:TextBox ID="txtDocNo" runat="server" /></td><td>Doc Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtDocDate" runat="server" /></td></tr>
<tr><td>TI No</td><td><asp:TextBox ID="txtTINo" runat="server" /></td><td>TI Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtTIDate" runat="server" /></td></tr>
<tr><td></td><td colspan="3">ES1 <asp:RadioButton ID="rbtnN1" runat="server" GroupName="ES1" Text="No" Checked="true" /><asp:RadioButton ID="rbtnY1" runat="server" GroupName="ES1" Text="Yes" />
ES2 <asp:RadioButton ID="rbtnN2" runat="server" GroupName="ES2" Text="No" Checked="true" /><asp:RadioButton ID="rbtnY2" runat="server" GroupName="ES2" Text="Yes" />
ES3 <asp:RadioButton ID="rbtnN3" runat="server" GroupName="ES3" Text="No" Checked="true" /><asp:RadioButton ID="rbtnY3" runat="server" GroupName="ES3" Text="Yes" />
ES4 <asp:RadioButton ID="rbtnN4" runat="server" GroupName="ES4" Text="No" Checked="true" /><asp:RadioButton ID="rbtnY4" runat="server" GroupName="ES4" Text="Yes" /></td></tr>
<tr><td>Departure (yyyy-MM-dd HH:mm)</td><td><asp:TextBox ID="txtDepartureDate" runat="server" /> <asp:TextBox ID="txtDepartureTime" runat="server" /></td>
<td>Arrival (yyyy-MM-dd HH:mm)</td><td><asp:TextBox ID="txtArrivalDate" runat="server" /> <asp:TextBox ID="txtArrivalTime" runat="server" /></td></tr>
<tr><td>Place of Visit</td><td><asp:TextBox ID="txtPlaceOfVisit" runat="server" /></td><td>Purpose</td><td><asp:TextBox ID="txtPurpose" runat="server" /></td></tr>
<tr><td>Cash Received</td><td><asp:TextBox ID="txtAdvance" runat="server" /> <asp:DropDownList ID="ddlcurrency" runat="server" /></td>
<td>Company Credit Card</td><td><asp:RadioButton ID="rbtnCompanyCCNo" runat="server" GroupName="CompanyCC" Text="No" Checked="true" /><asp:RadioButton ID="rbtnCompanyCCYes" runat="server" GroupName="CompanyCC" Text="Yes" /></td></tr>
<tr><td>Cost of Ticket</td><td><asp:TextBox ID="txtCostOfTicket" runat="server" /></td><td>Stay Expense</td><td><asp:TextBox ID="txtStayExpense" runat="server" /></td></tr>
<tr><td>Other Expense</td><td><asp:TextBox ID="txtOtherExpense" runat="server" /></td><td>Total Advance Required</td><td><asp:TextBox ID="txtTotalAdvance" runat="server" />
<asp:Button ID="btnUpdateTotal" runat="server" Text="Total" OnClick="btnUpdateTotal_Click" /></td></tr>
<tr><td>GL Code</td><td><asp:TextBox ID="txtGLCode" runat="server" /></td><td>SL Code</td><td><asp:TextBox ID="txtSLCode" runat="server" /></td></tr>
</table>
<table>
<tr><th></th><th>Mode</th><th>Class</th><th>From</th><th>To</th><th>Date (yyyy-MM-dd HH:mm)</th><th>Flight / Train No</th></tr>
<tr><td>1</td><td><asp:DropDownList ID="ddlMode1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMode1_SelectedIndexChanged" /></td>
<td><asp:DropDownList ID="ddlClass1" runat="server" OnSelectedIndexChanged="ddlClass1_SelectedIndexChanged" /></td>
<td><asp:TextBox ID="txtFrom1" runat="server" /></td><td><asp:TextBox ID="txtTo1" runat="server" /></td>
<td><asp:TextBox ID="txtDate1" runat="server" /> <asp:TextBox ID="txtTime1" runat="server" /></td><td><asp:TextBox ID="txtFlightNo1" runat="server" /></td></tr>
<tr><td>2</td><td><asp:DropDownList ID="ddlMode2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMode2_SelectedIndexChanged" /></td>
<td><asp:DropDownList ID="ddlClass2" runat="server" /></td>
<td><asp:TextBox ID="txtFrom2" runat="server" /></td><td><asp:TextBox ID="txtTo2" runat="server" /></td>
<td><asp:TextBox ID="txtDate2" runat="server" /> <asp:TextBox ID="txtTime2" runat="server" /></td><td><asp:TextBox ID="txtFlightNo2" runat="server" /></td></tr>
<tr><td>3</td><td><asp:DropDownList ID="ddlMode3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlMode3_SelectedIndexChanged" /></td>
<td><asp:DropDownList ID="ddlClass3" runat="server" /></td>
<td><asp:TextBox ID="txtFrom3" runat="server" /></td><td><asp:TextBox ID="txtTo3" runat="server" /></td>
<td><asp:TextBox ID="txtDate3" runat="server" /> <asp:TextBox ID="txtTime3" runat="server" /></td><td><asp:TextBox ID="txtFlightNo3" runat="server" /></td></tr>
</table>
<asp:Panel ID="pnlApplication" runat="server"><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" /></asp:Panel>
<asp:Panel ID="pnlApprove" runat="server"><asp:Button ID="btnApprove" runat="server" Text="Approve" OnClick="btnApprove_Click" />
<asp:Button ID="btnReject" runat="server" Text="Reject" OnClick="btnReject_Click" /></asp:Panel>
<asp:ListView ID="lstViewEmployeeDetails" runat="server">
<LayoutTemplate>
<table border="1">
<tr><th>Level</th><th>Approver</th><th>Name</th><th>Department</th><th>Status</th><th>Action Date</th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("Alevel") %></td><td><%# Eval("APPaycode") %></td><td><%# Eval("EmpName") %></td><td><%# Eval("DepartmentName") %></td>
<td><%# Eval("IsAllowed") %></td><td><%# Eval("ActionDate") %></td></tr>
</ItemTemplate>
</asp:ListView>
</form>
</body>
</html>
