<%@ Page Language="C#" AutoEventWireup="true" Inherits="MasterForm_Company" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Company</title></head>
<body>
<form id="form1" runat="server">
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Company</h3>
<p><asp:TextBox ID="txtSearch" runat="server" />
<asp:Button ID="btn_Search" runat="server" Text="Search" OnClick="btn_Search_Click" />
<asp:Button ID="btn_Search_All" runat="server" Text="Show All" OnClick="btn_Search_All_Click" /></p>
<asp:HiddenField ID="hfSelectedRecord" runat="server" />
<asp:ListView ID="lstViewEmployeeDetails" runat="server" OnItemCommand="lstViewEmployeeDetails_ItemCommand">
<LayoutTemplate>
<table border="1">
<tr><th>Code</th><th>Name</th><th>Address</th><th>PAN</th><th>TAN</th><th></th><th></th></tr>
<tr id="itemPlaceholder" runat="server" />
</table>
</LayoutTemplate>
<ItemTemplate>
<tr><td><%# Eval("CompanyCode") %></td><td><%# Eval("CompanyName") %></td><td><%# Eval("CompanyAddress") %></td><td><%# Eval("PANNUM") %></td><td><%# Eval("TANNUMBER") %></td>
<td><asp:LinkButton ID="lnkEdit" runat="server" Text="Edit" CommandName="Edt" CommandArgument='<%# Eval("CompanyCode") %>' /></td>
<td><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Del" CommandArgument='<%# Eval("CompanyCode") %>' /></td></tr>
</ItemTemplate>
</asp:ListView>
<table>
<tr><td>Company Code</td><td><asp:TextBox ID="txtCOMPANYCODE" runat="server" /></td></tr>
<tr><td>Company Name</td><td><asp:TextBox ID="txtCOMPANYNAME" runat="server" /></td></tr>
<tr><td>Address</td><td><asp:TextBox ID="txtCOMPANYADDRESS" runat="server" /></td></tr>
<tr><td>PAN</td><td><asp:TextBox ID="txtPANNUM" runat="server" /></td></tr>
<tr><td>TAN</td><td><asp:TextBox ID="txtTANNUMBER" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click1" />
<asp:Button ID="btnUpdate" runat="server" Text="Update" Visible="false" OnClick="btnUpdate_Click1" />
<asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" /></td></tr>
</table>
</form>
</body>
</html>
