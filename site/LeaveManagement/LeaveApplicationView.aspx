<%@ Page Language="C#" AutoEventWireup="true" Inherits="LeaveManagement_LeaveApplicationView" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Leave Application View</title>
<script type="text/javascript">
function ConfirmSave() { return confirm("Accept this leave?"); }
function ConfirmCancel() { return confirm("Reject this leave?"); }
function Confirm() {
    var confirm_value = document.createElement("INPUT");
    confirm_value.type = "hidden";
    confirm_value.name = "confirm_value";
    confirm_value.value = confirm("Are you sure?") ? "Yes" : "No";
    document.forms[0].appendChild(confirm_value);
}
</script>
</head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:HiddenField ID="HiddenField1" runat="server" />
<asp:HiddenField ID="HiddenField2" runat="server" />
<p><a href="../MainPage/Main.aspx">Main</a> | <a href="ApproveLeave.aspx">Approve Leave</a></p>
<h3>Leave Application</h3>
<asp:UpdatePanel ID="UpdatePanel1" runat="server">
<ContentTemplate>
<table>
<tr><td>Paycode</td><td><asp:Label ID="lblPaycode" runat="server" /></td></tr>
<tr><td>Name</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:Label ID="lblDepartment" runat="server" /></td></tr>
<tr><td>Grade</td><td><asp:Label ID="lblGrade" runat="server" /></td></tr>
<tr><td>Date of Join</td><td><asp:Label ID="lblDOJ" runat="server" /></td></tr>
<tr><td>Voucher No</td><td><asp:Label ID="lblVoucherNo" runat="server" /></td></tr>
<tr><td>Level</td><td><asp:Label ID="lblLL" runat="server" /></td></tr>
<tr><td>From Date</td><td><asp:TextBox ID="txtFromDate" runat="server" />
<cc1:CalendarExtender ID="txtFromDate_CalendarExtender" runat="server" TargetControlID="txtFromDate" Format="yyyy-MM-dd" /></td></tr>
<tr><td>To Date</td><td><asp:TextBox ID="txtToDate" runat="server" />
<cc1:CalendarExtender ID="txtToDate_CalendarExtender" runat="server" TargetControlID="txtToDate" Format="yyyy-MM-dd" /></td></tr>
<tr><td>Duration</td><td><asp:DropDownList ID="ddlDuration" runat="server">
<asp:ListItem>Full Day</asp:ListItem>
<asp:ListItem>First Half</asp:ListItem>
<asp:ListItem>Second Half</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td>Leave</td><td><asp:Label ID="lblLeaveType" runat="server" /> (<asp:Label ID="lblLeaveField" runat="server" />)</td></tr>
<tr><td>Days</td><td><asp:Label ID="lblApplicationDays" runat="server" /></td></tr>
<tr><td>Accrued / Consumed / Balance</td><td><asp:Label ID="lblAccured" runat="server" /> / <asp:Label ID="lblConsumed" runat="server" /> / <asp:Label ID="lblBalance" runat="server" /></td></tr>
<tr><td>Reason</td><td><asp:DropDownList ID="ddlReason" runat="server" /></td></tr>
<tr><td>Remark</td><td><asp:TextBox ID="txtRemark" runat="server" /></td></tr>
<tr><td>Last Approver Remark</td><td><asp:TextBox ID="txtLastApRemark" runat="server" /></td></tr>
<tr><td>Your Remark</td><td><asp:TextBox ID="txtApRemark" runat="server" /></td></tr>
<tr><td></td><td>
<asp:Button ID="btnAccept" runat="server" Text="Accept" OnClick="btnAccept_Click" />
<asp:Button ID="btnReject" runat="server" Text="Reject" OnClick="btnProcess_Click" />
<asp:Button ID="btnHold" runat="server" Text="Hold" OnClientClick="Confirm()" OnClick="btnHold_Click" />
<asp:Button ID="btnUnHold" runat="server" Text="Un-Hold" OnClientClick="Confirm()" OnClick="btnUnHold_Click" />
<asp:Button ID="btnForward" runat="server" Text="Forward" OnClientClick="Confirm()" OnClick="btnForward_Click" />
<asp:Button ID="btnRefresh" runat="server" Text="Refresh" OnClientClick="Confirm()" OnClick="btnRefresh_Click" /></td></tr>
</table>
<asp:UpdateProgress ID="updProgress" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:Label ID="lblText" runat="server" />
</ContentTemplate>
</asp:UpdatePanel>
</form>
</body>
</html>
