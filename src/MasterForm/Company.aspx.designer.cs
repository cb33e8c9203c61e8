public partial class MasterForm_Company
{
    protected System.Web.UI.WebControls.TextBox txtSearch;
    protected System.Web.UI.WebControls.HiddenField hfSelectedRecord;
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
    protected System.Web.UI.WebControls.TextBox txtCOMPANYCODE;
    protected System.Web.UI.WebControls.TextBox txtCOMPANYNAME;
    protected System.Web.UI.WebControls.TextBox txtCOMPANYADDRESS;
    protected System.Web.UI.WebControls.TextBox txtPANNUM;
    protected System.Web.UI.WebControls.TextBox txtTANNUMBER;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnUpdate;
}
