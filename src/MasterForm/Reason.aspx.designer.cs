public partial class MasterForm_Reason
{
    protected global::System.Web.UI.WebControls.HiddenField hfSelectedRecord;

    protected global::System.Web.UI.WebControls.Panel Panel12;

    protected global::System.Web.UI.WebControls.TextBox txtReason;

    protected global::System.Web.UI.WebControls.Button btnSave;

    protected global::System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
}
