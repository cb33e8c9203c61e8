<%@ Page Language="C#" AutoEventWireup="true" Inherits="Processing_BackDateProcessing" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Back Date Process</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Back Date Process</h3>
<asp:UpdatePanel ID="UpdatePanel1" runat="server">
<ContentTemplate>
<asp:Panel ID="Panel12" runat="server">
<table>
<tr><td>Employees</td><td>
<asp:RadioButton ID="rbtnAllPaycode" runat="server" GroupName="Paycode" Text="All" Checked="true" AutoPostBack="true" OnCheckedChanged="rbtnAllPaycode_CheckedChanged" />
<asp:RadioButton ID="rbtnSelectivePaycode" runat="server" GroupName="Paycode" Text="Selective" AutoPostBack="true" OnCheckedChanged="rbtnSelectivePaycode_CheckedChanged" />
</td></tr>
<tr><td>Paycode</td><td><asp:TextBox ID="txtPaycode" runat="server" Visible="false" />
<asp:Button ID="btnSearch" runat="server" Text="Search" Visible="false" OnClick="btnSearch_Click" /></td></tr>
<tr><td>From Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtFromDate" runat="server" />
<cc1:CalendarExtender ID="txtFromDate_CalendarExtender" runat="server" TargetControlID="txtFromDate" Format="yyyy-MM-dd" /></td></tr>
<tr><td></td><td><asp:Button ID="btnProcess" runat="server" Text="Process" OnClick="btnProcess_Click" /></td></tr>
</table>
<asp:UpdateProgress ID="updProgress" runat="server" AssociatedUpdatePanelID="UpdatePanel1"><ProgressTemplate>Please wait...</ProgressTemplate></asp:UpdateProgress>
<asp:Label ID="lblText" runat="server" />
</asp:Panel>
</ContentTemplate>
</asp:UpdatePanel>
</form>
</body>
</html>
