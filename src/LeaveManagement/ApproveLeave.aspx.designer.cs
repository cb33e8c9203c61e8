public partial class LeaveManagement_ApproveLeave
{
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.DropDownList ddlLeave;
    protected System.Web.UI.WebControls.DropDownList ddlReason;
    protected System.Web.UI.WebControls.TextBox txtFromDate;
    protected System.Web.UI.WebControls.TextBox txtToDate;
    protected System.Web.UI.WebControls.RadioButton rbtnPending;
    protected System.Web.UI.WebControls.RadioButton rbtnAccepted;
    protected System.Web.UI.WebControls.RadioButton rbtnRejected;
    protected System.Web.UI.WebControls.RadioButton rbtnHold;
    protected System.Web.UI.WebControls.Button btnView;
    protected System.Web.UI.WebControls.Button btnReportView;
    protected System.Web.UI.WebControls.Label lblStatus;
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
}
