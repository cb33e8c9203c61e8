<%@ Page Language="C#" AutoEventWireup="true" Inherits="Travel_TravelAdvanceSettlement" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Travel Advance Settlement</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Travel Advance Settlement</h3>
<table>
<tr><td>Paycode</td><td><asp:Label ID="lblPaycode" runat="server" /></td><td>Name</td><td><asp:Label ID="lblName" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:Label ID="lblDepartmentCode" runat="server" /></td><td>Voucher</td><td><asp:DropDownList ID="ddlVoucherNo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlVoucherNo_SelectedIndexChanged" /></td></tr>
<tr><td>Doc No</td><td><asp:TextBox ID="txtDocNo" runat="server" /></td><td>Doc Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtDocDate" runat="server" /></td></tr>
<tr><td>Cost Centre</td><td><asp:TextBox ID="txtCostCenter" runat="server" /></td><td>TI No</td><td><asp:TextBox ID="txtTINo" runat="server" /></td></tr>
<tr><td>Purpose of Visit</td><td><asp:TextBox ID="txtPurposeOfVisit" runat="server" /></td><td>Total Advance</td><td><asp:TextBox ID="txtAdvance" runat="server" /></td></tr>
</table>
<table>
<tr><th>Date (yyyy-MM-dd HH:mm)</th><th>From</th><th>To</th></tr>
<tr><td><asp:TextBox ID="txtDate1" runat="server" /> <asp:TextBox ID="txtTime1" runat="server" /></td><td><asp:TextBox ID="txtFrom1" runat="server" /></td><td><asp:TextBox ID="txtTo1" runat="server" /></td></tr>
<tr><td><asp:TextBox ID="txtDate2" runat="server" /> <asp:TextBox ID="txtTime2" runat="server" /></td><td><asp:TextBox ID="txtFrom2" runat="server" /></td><td><asp:TextBox ID="txtTo2" runat="server" /></td></tr>
<tr><td><asp:TextBox ID="txtDate3" runat="server" /> <asp:TextBox ID="txtTime3" runat="server" /></td><td><asp:TextBox ID="txtFrom3" runat="server" /></td><td><asp:TextBox ID="txtTo3" runat="server" /></td></tr>
</table>
<p>Settlement</p>
<table>
<tr><td><asp:TextBox ID="txt1" runat="server" /></td><td><asp:TextBox ID="txt2" runat="server" /></td><td><asp:TextBox ID="txt3" runat="server" /></td><td><asp:TextBox ID="txtArrivalTime1" runat="server" /></td><td><asp:TextBox ID="txtArrivalTime2" runat="server" /></td><td><asp:TextBox ID="txtArrivalTime3" runat="server" /></td><td><asp:TextBox ID="txt7" runat="server" /></td><td><asp:TextBox ID="txt8" runat="server" /></td><td><asp:TextBox ID="txt9" runat="server" /></td></tr>
<tr><td><asp:TextBox ID="txt10" runat="server" /></td><td><asp:TextBox ID="txt11" runat="server" /></td><td><asp:TextBox ID="txt12" runat="server" /></td><td><asp:TextBox ID="txt13" runat="server" /></td><td><asp:TextBox ID="txt14" runat="server" /></td><td><asp:TextBox ID="txt15" runat="server" /></td><td><asp:TextBox ID="txt16" runat="server" /></td><td><asp:TextBox ID="txt17" runat="server" /></td><td><asp:TextBox ID="txt18" runat="server" /></td></tr>
<tr><td><asp:TextBox ID="txt19" runat="server" /></td><td><asp:TextBox ID="txt20" runat="server" /></td><td><asp:TextBox ID="txt21" runat="server" /></td><td><asp:TextBox ID="txt22" runat="server" /></td><td><asp:TextBox ID="txt23" runat="server" /></td><td><asp:TextBox ID="txt24" runat="server" /></td><td><asp:TextBox ID="txt25" runat="server" /></td><td><asp:TextBox ID="txt26" runat="server" /></td><td><asp:TextBox ID="txt27" runat="server" /></td></tr>
</table>
<p>Conveyance</p>
<table>
<tr><td><asp:TextBox ID="txtD1" runat="server" /></td><td><asp:TextBox ID="txtD2" runat="server" /></td><td><asp:TextBox ID="txtD3" runat="server" /></td><td><asp:TextBox ID="txtD4" runat="server" /></td><td><asp:TextBox ID="txtD5" runat="server" /></td></tr>
<tr><td><asp:TextBox ID="txtD6" runat="server" /></td><td><asp:TextBox ID="txtD7" runat="server" /></td><td><asp:TextBox ID="txtD8" runat="server" /></td><td><asp:TextBox ID="txtD9" runat="server" /></td><td><asp:TextBox ID="txtD10" runat="server" /></td></tr>
<tr><td><asp:TextBox ID="txtD11" runat="server" /></td><td><asp:TextBox ID="txtD12" runat="server" /></td><td><asp:TextBox ID="txtD13" runat="server" /></td><td><asp:TextBox ID="txtD14" runat="server" /></td><td><asp:TextBox ID="txtD15" runat="server" /></td></tr>
<tr><td><asp:TextBox ID="txtD16" runat="server" /></td><td><asp:TextBox ID="txtD17" runat="server" /></td><td><asp:TextBox ID="txtD18" runat="server" /></td><td><asp:TextBox ID="txtD19" runat="server" /></td><td><asp:TextBox ID="txtD20" runat="server" /></td></tr>
<tr><td><asp:TextBox ID="txtD21" runat="server" /></td><td><asp:TextBox ID="txtD22" runat="server" /></td><td><asp:TextBox ID="txtD23" runat="server" /></td><td><asp:TextBox ID="txtD24" runat="server" /></td><td><asp:TextBox ID="txtD25" runat="server" /></td></tr>
</table>
<p>Employee: <asp:Label ID="lblName0" runat="server" /></p>
<asp:Button ID="Button1" runat="server" Text="Save" OnClick="Button1_Click" />
<p><asp:Label ID="lblVNo" runat="server" /><asp:Label ID="lblALevel" runat="server" />
<asp:Button ID="btnUpdateTotal" runat="server" Text="Total" OnClick="btnUpdateTotal_Click" Visible="false" />
<asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" Visible="false" />
<asp:Button ID="btnApprove" runat="server" Text="Approve" OnClick="btnApprove_Click" Visible="false" />
<asp:Button ID="btnReject" runat="server" Text="Reject" OnClick="btnReject_Click" Visible="false" /></p>
</form>
</body>
</html>
