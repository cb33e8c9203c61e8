public partial class MasterForm_Department
{
    protected global::System.Web.UI.WebControls.Label Label1;
    protected global::System.Web.UI.WebControls.TextBox txtSearch;
    protected global::System.Web.UI.WebControls.Button btn_Search;
    protected global::System.Web.UI.WebControls.Button btn_Search_All;
    protected global::System.Web.UI.WebControls.HiddenField hfSelectedRecord;
    protected global::System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
    protected global::System.Web.UI.WebControls.Panel Panel12;
    protected global::System.Web.UI.WebControls.TextBox txtDEPARTMENTCODE;
    protected global::System.Web.UI.WebControls.TextBox txtDEPARTMENTNAME;
    protected global::System.Web.UI.WebControls.TextBox txtDEPARTMENTHEAD;
    protected global::System.Web.UI.WebControls.TextBox txtEMAIL_ID;
    protected global::System.Web.UI.WebControls.Button btnSave;
    protected global::System.Web.UI.WebControls.Button btnUpdate;
    protected global::System.Web.UI.WebControls.Button btnCancel;
    protected global::System.Web.UI.WebControls.Panel Panel13;
}
