public partial class LeaveManagement_LeaveRequest
{
    protected System.Web.UI.WebControls.TextBox lblPayode;
    protected System.Web.UI.WebControls.Button btnGetEmployeeDetail;
    protected System.Web.UI.WebControls.Label lblName;
    protected System.Web.UI.WebControls.Label lblDepartment;
    protected System.Web.UI.WebControls.Label lblVoucherNo;
    protected System.Web.UI.WebControls.TextBox txtFromDate;
    protected System.Web.UI.WebControls.TextBox txtToDate;
    protected System.Web.UI.WebControls.Button btnGetLeave;
    protected System.Web.UI.WebControls.DropDownList ddlLeave;
    protected System.Web.UI.WebControls.Label lblAccuredLeave;
    protected System.Web.UI.WebControls.Label lblConsumedLeave;
    protected System.Web.UI.WebControls.Label lblBalanceLeave;
    protected System.Web.UI.WebControls.DropDownList ddlDuration;
    protected System.Web.UI.WebControls.DropDownList ddlReason;
    protected System.Web.UI.WebControls.CheckBox chkMedical;
    protected System.Web.UI.WebControls.Label Label1;
    protected System.Web.UI.WebControls.TextBox txtCOFDate;
    protected System.Web.UI.WebControls.Label lblCom;
    protected System.Web.UI.WebControls.TextBox txtRemark;
    protected System.Web.UI.WebControls.Button btnProcess;
}
