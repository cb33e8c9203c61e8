public partial class LeaveManagement_LeaveStatus
{
    protected System.Web.UI.WebControls.Label lblPaycode;
    protected System.Web.UI.WebControls.Label lblName;
    protected System.Web.UI.WebControls.Label lblDepartment;
    protected System.Web.UI.WebControls.RadioButton rbtnPending;
    protected System.Web.UI.WebControls.RadioButton rbtnAccepted;
    protected System.Web.UI.WebControls.RadioButton rbtnRejected;
    protected System.Web.UI.WebControls.RadioButton rbtnHold;
    protected System.Web.UI.WebControls.Button btnView;
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
}
