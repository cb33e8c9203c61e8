public partial class MasterForm_Shift
{
    protected System.Web.UI.WebControls.TextBox txtSearch;
    protected System.Web.UI.WebControls.HiddenField hfSelectedRecord;
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
    protected System.Web.UI.WebControls.TextBox txtShiftCode;
    protected System.Web.UI.WebControls.TextBox txtStartTime;
    protected System.Web.UI.WebControls.TextBox txtEndTime;
    protected System.Web.UI.WebControls.TextBox txtLStartTime;
    protected System.Web.UI.WebControls.TextBox txtLEndTime;
    protected System.Web.UI.WebControls.TextBox txtLDuration;
    protected System.Web.UI.WebControls.TextBox txtShiftDuration;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnUpdate;
}
