public partial class Leave_LeaveMaster
{
    protected System.Web.UI.WebControls.TextBox txtSearch;
    protected System.Web.UI.WebControls.HiddenField hfSelectedRecord;
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
    protected System.Web.UI.WebControls.TextBox txtLeaveField;
    protected System.Web.UI.WebControls.TextBox txtLeaveCode;
    protected System.Web.UI.WebControls.TextBox txtDescription;
    protected System.Web.UI.WebControls.DropDownList ddlLeaveType;
    protected System.Web.UI.WebControls.CheckBox chkIsOffInclude;
    protected System.Web.UI.WebControls.CheckBox chkIsHolidayInclude;
    protected System.Web.UI.WebControls.TextBox txtMinimumLeave;
    protected System.Web.UI.WebControls.TextBox txtMaximumLeave;
    protected System.Web.UI.WebControls.CheckBox chkIsAccural;
    protected System.Web.UI.WebControls.Panel pnlAccural;
    protected System.Web.UI.WebControls.TextBox txtPresent;
    protected System.Web.UI.WebControls.TextBox txtLeaveValue;
    protected System.Web.UI.WebControls.TextBox txtLeaveLimit;
    protected System.Web.UI.WebControls.RadioButton rbtnFixed;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnUpdate;
}
