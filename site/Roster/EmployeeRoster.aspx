<%@ Page Language="C#" AutoEventWireup="true" Inherits="Roster_EmployeeRoster" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Employee Roster</title></head>
<body>
<form id="form1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<p><a href="../MainPage/Main.aspx">Main</a></p>
<h3>Employee Roster</h3>
<table>
<tr><td>From Date (yyyy-MM-dd)</td><td><asp:TextBox ID="txtFromDate" runat="server" AutoPostBack="true" OnTextChanged="TxtFromDate_TextChanged" /></td>
<td>To Date</td><td><asp:TextBox ID="txtToDate" runat="server" /></td></tr>
<tr><td>Order by</td><td colspan="3">
<asp:RadioButton ID="rbtnPaycode" runat="server" GroupName="Order" Text="Paycode" Checked="true" />
<asp:RadioButton ID="rbtnDepartment" runat="server" GroupName="Order" Text="Department" /></td></tr>
<tr><td></td><td colspan="3">
<asp:Button ID="btnPrevWeek" runat="server" Text="Previous Week" OnClick="ChangePrivWeek" />
<asp:Button ID="btnGetData" runat="server" Text="Show" OnClick="btnGetData_Click" />
<asp:Button ID="btnNextWeek" runat="server" Text="Next Week" OnClick="ChangeNextWeek" /></td></tr>
</table>
<asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" OnRowDataBound="OnRowDataBound" OnRowCommand="GridView1_RowCommand" OnSelectedIndexChanged="GridView1_SelectedIndexChanged">
<Columns>
<asp:BoundField DataField="Paycode" HeaderText="Paycode" />
<asp:BoundField DataField="EmpName" HeaderText="Name" />
<asp:TemplateField HeaderText="Shift"><ItemTemplate><asp:DropDownList ID="ddlCountries" runat="server" AutoPostBack="true" OnSelectedIndexChanged="Selection_Change" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Day 1"><ItemTemplate><asp:DropDownList ID="ddlCountries1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShift1_SelectedIndexChanged1" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Day 2"><ItemTemplate><asp:DropDownList ID="ddlCountries2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShift2_SelectedIndexChanged1" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Day 3"><ItemTemplate><asp:DropDownList ID="ddlCountries3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShift3_SelectedIndexChanged1" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Day 4"><ItemTemplate><asp:DropDownList ID="ddlCountries4" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShift4_SelectedIndexChanged1" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Day 5"><ItemTemplate><asp:DropDownList ID="ddlCountries5" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShift5_SelectedIndexChanged1" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Day 6"><ItemTemplate><asp:DropDownList ID="ddlCountries6" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShift6_SelectedIndexChanged1" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Day 7"><ItemTemplate><asp:DropDownList ID="ddlCountries7" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlShift7_SelectedIndexChanged1" /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="DepartmentName" HeaderText="Department" />
<asp:TemplateField><ItemTemplate><asp:Button ID="AddButton" runat="server" Text="Update" CommandName="UpdateShift" CommandArgument='<%# ((GridViewRow)Container).RowIndex %>' /></ItemTemplate></asp:TemplateField>
</Columns>
</asp:GridView>
<p><asp:CheckBox ID="chkUpdateAllFutureShifts" runat="server" Text="Update all future shifts" AutoPostBack="true" OnCheckedChanged="chkLinked_CheckedChanged" />
<asp:Button ID="btnUpdate" runat="server" Text="Update All" OnClick="btnUpdate_Click" />
<cc1:ConfirmButtonExtender ID="btnUpdate_ConfirmButtonExtender" runat="server" TargetControlID="btnUpdate" Enabled="false" ConfirmText="The shifts will be repeated on the same weekdays to the end of the year. Continue?" /></p>
<p>
<asp:Label ID="lblShiftCode1" runat="server" Visible="false" /><asp:Label ID="lblSep1" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime1" runat="server" Visible="false" /><asp:Label ID="lblDis1" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode2" runat="server" Visible="false" /><asp:Label ID="lblSep2" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime2" runat="server" Visible="false" /><asp:Label ID="lblDis2" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode3" runat="server" Visible="false" /><asp:Label ID="lblSep3" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime3" runat="server" Visible="false" /><asp:Label ID="lblDis3" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode4" runat="server" Visible="false" /><asp:Label ID="lblSep4" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime4" runat="server" Visible="false" /><asp:Label ID="lblDis4" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode5" runat="server" Visible="false" /><asp:Label ID="lblSep5" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime5" runat="server" Visible="false" /><asp:Label ID="lblDis5" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode6" runat="server" Visible="false" /><asp:Label ID="lblSep6" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime6" runat="server" Visible="false" /><asp:Label ID="lblDis6" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode7" runat="server" Visible="false" /><asp:Label ID="lblSep7" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime7" runat="server" Visible="false" /><asp:Label ID="lblDis7" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode8" runat="server" Visible="false" /><asp:Label ID="lblSep8" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime8" runat="server" Visible="false" /><asp:Label ID="lblDis8" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode9" runat="server" Visible="false" /><asp:Label ID="lblSep9" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime9" runat="server" Visible="false" /><asp:Label ID="lblDis9" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode10" runat="server" Visible="false" /><asp:Label ID="lblSep10" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime10" runat="server" Visible="false" /><asp:Label ID="lblDis10" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode11" runat="server" Visible="false" /><asp:Label ID="lblSep11" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime11" runat="server" Visible="false" /><asp:Label ID="lblDis11" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode12" runat="server" Visible="false" /><asp:Label ID="lblSep12" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime12" runat="server" Visible="false" /><asp:Label ID="lblDis12" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode13" runat="server" Visible="false" /><asp:Label ID="lblSep13" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime13" runat="server" Visible="false" /><asp:Label ID="lblDis13" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode14" runat="server" Visible="false" /><asp:Label ID="lblSep14" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime14" runat="server" Visible="false" /><asp:Label ID="lblDis14" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode15" runat="server" Visible="false" /><asp:Label ID="lblSep15" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime15" runat="server" Visible="false" /><asp:Label ID="lblDis15" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode16" runat="server" Visible="false" /><asp:Label ID="lblSep16" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime16" runat="server" Visible="false" /><asp:Label ID="lblDis16" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode17" runat="server" Visible="false" /><asp:Label ID="lblSep17" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime17" runat="server" Visible="false" /><asp:Label ID="lblDis17" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode18" runat="server" Visible="false" /><asp:Label ID="lblSep18" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime18" runat="server" Visible="false" /><asp:Label ID="lblDis18" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode19" runat="server" Visible="false" /><asp:Label ID="lblSep19" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime19" runat="server" Visible="false" /><asp:Label ID="lblDis19" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode20" runat="server" Visible="false" /><asp:Label ID="lblSep20" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime20" runat="server" Visible="false" /><asp:Label ID="lblDis20" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode21" runat="server" Visible="false" /><asp:Label ID="lblSep21" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime21" runat="server" Visible="false" /><asp:Label ID="lblDis21" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode22" runat="server" Visible="false" /><asp:Label ID="lblSep22" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime22" runat="server" Visible="false" /><asp:Label ID="lblDis22" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode23" runat="server" Visible="false" /><asp:Label ID="lblSep23" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime23" runat="server" Visible="false" /><asp:Label ID="lblDis23" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode24" runat="server" Visible="false" /><asp:Label ID="lblSep24" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime24" runat="server" Visible="false" /><asp:Label ID="lblDis24" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode25" runat="server" Visible="false" /><asp:Label ID="lblSep25" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime25" runat="server" Visible="false" /><asp:Label ID="lblDis25" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode26" runat="server" Visible="false" /><asp:Label ID="lblSep26" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime26" runat="server" Visible="false" /><asp:Label ID="lblDis26" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode27" runat="server" Visible="false" /><asp:Label ID="lblSep27" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime27" runat="server" Visible="false" /><asp:Label ID="lblDis27" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode28" runat="server" Visible="false" /><asp:Label ID="lblSep28" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime28" runat="server" Visible="false" /><asp:Label ID="lblDis28" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode29" runat="server" Visible="false" /><asp:Label ID="lblSep29" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime29" runat="server" Visible="false" /><asp:Label ID="lblDis29" runat="server" Text=" | " Visible="false" />
<asp:Label ID="lblShiftCode30" runat="server" Visible="false" /><asp:Label ID="lblSep30" runat="server" Text=" : " Visible="false" /><asp:Label ID="lblShiftTime30" runat="server" Visible="false" /><asp:Label ID="lblDis30" runat="server" Text=" | " Visible="false" />
</p>
</form>
</body>
</html>
