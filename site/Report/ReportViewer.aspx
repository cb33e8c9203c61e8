<%@ Page Language="C#" AutoEventWireup="true" Inherits="Report_ReportViewer" %>
<%@ Register Assembly="CrystalDecisions.Web" Namespace="CrystalDecisions.Web" TagPrefix="CR" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Report</title></head>
<body>
<form id="form1" runat="server">
<p><asp:LinkButton ID="lnkbtnBack" runat="server" Text="Back" OnClick="lnkbtnBack_Click" /></p>
<CR:CrystalReportViewer ID="CrystalReportViewer1" runat="server" OnInit="CrystalReportViewer1_Init" />
</form>
</body>
</html>
