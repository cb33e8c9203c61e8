public partial class Leave_LeaveDelete
{
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
    protected System.Web.UI.WebControls.Button Button1;
}
