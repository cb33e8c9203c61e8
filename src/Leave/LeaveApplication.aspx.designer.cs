public partial class Leave_LeaveApplication
{
    protected System.Web.UI.WebControls.TextBox txtPaycode;
    protected System.Web.UI.WebControls.Button btnSearch;
    protected System.Web.UI.WebControls.Button btnGetEmployeeDetail;
    protected System.Web.UI.WebControls.Label lblName;
    protected System.Web.UI.WebControls.Label lblDeparment;
    protected System.Web.UI.WebControls.Label lblCardNo;
    protected System.Web.UI.WebControls.TextBox txtFromDate;
    protected System.Web.UI.WebControls.TextBox txtToDate;
    protected System.Web.UI.WebControls.Button btnGetLeave;
    protected System.Web.UI.WebControls.DropDownList ddlLeave;
    protected System.Web.UI.WebControls.DropDownList ddlDuration;
    protected System.Web.UI.WebControls.Button btnProcess;
    protected System.Web.UI.WebControls.Button btnDeleteLeave;
    protected System.Web.UI.WebControls.Label lblText;
}
