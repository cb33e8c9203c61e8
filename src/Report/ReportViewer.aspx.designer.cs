public partial class Report_ReportViewer
{
    protected CrystalDecisions.Web.CrystalReportViewer CrystalReportViewer1;
    protected System.Web.UI.WebControls.LinkButton lnkbtnBack;
}
