public partial class MasterForm_Division
{
    protected System.Web.UI.WebControls.TextBox txtSearch;
    protected System.Web.UI.WebControls.HiddenField hfSelectedRecord;
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
    protected System.Web.UI.WebControls.TextBox txtSectionCode;
    protected System.Web.UI.WebControls.TextBox txtSectionName;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnUpdate;
}
