<%@ Page Language="C#" AutoEventWireup="true" Inherits="MasterForm_Shift" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Shift</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Shift</h3>
<p><asp:TextBox ID="txtSearch" runat="server" />
<asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
<asp:Button ID="btn_Search_All" runat="server" Text="Show All" OnClick="btn_Search_All_Click" /></p>
<asp:HiddenField ID="hfSelectedRecord" runat="server" />
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Shift</th><th>Start</th><th>End</th><th>Duration (min)</th><th>Lunch Start</th><th>Lunch End</th><th>Lunch (min)</th><th></th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("Shift") %></td><td><%# Eval("StartTime", "{0:HH:mm}") %></td><td><%# Eval("EndTime", "{0:HH:mm}") %></td><td><%# Eval("ShiftDuration") %></td>
<td><%# Eval("LunchTime", "{0:HH:mm}") %></td><td><%# Eval("LunchEndTime", "{0:HH:mm}") %></td><td><%# Eval("LunchDuration") %></td>
<td><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="Edt" CommandArgument='<%# Eval("Shift") %>' /></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("Shift") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
<table>
<tr><td>Shift Code</td><td><asp:TextBox ID="txtShiftCode" runat="server" /></td></tr>
<tr><td>Start Time (HH:mm)</td><td><asp:TextBox ID="txtStartTime" runat="server" /></td></tr>
<tr><td>End Time (HH:mm)</td><td><asp:TextBox ID="txtEndTime" runat="server" /></td></tr>
<tr><td>Lunch Start (HH:mm)</td><td><asp:TextBox ID="txtLStartTime" runat="server" /></td></tr>
<tr><td>Lunch End (HH:mm)</td><td><asp:TextBox ID="txtLEndTime" runat="server" /></td></tr>
<tr><td>Lunch Duration</td><td><asp:TextBox ID="txtLDuration" runat="server" />
<asp:Button ID="btnGetLunchDuration" runat="server" Text="Get Lunch Duration" OnClick="btnGetLunchDuration_Click" /></td></tr>
<tr><td>Shift Duration</td><td><asp:TextBox ID="txtShiftDuration" runat="server" />
<asp:Button ID="btnGetShiftDuration" runat="server" Text="Get Shift Duration" OnClick="btnGetShiftDuration_Click" /></td></tr>
<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click1" />
<asp:Button ID="btnUpdate" runat="server" Text="Update" Visible="false" OnClick="btnUpdate_Click1" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></td></tr>
</table>
</form>
</body>
</html>
