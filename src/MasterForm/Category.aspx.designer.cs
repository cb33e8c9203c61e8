public partial class MasterForm_Category
{
    protected System.Web.UI.WebControls.TextBox txtSearch;
    protected System.Web.UI.WebControls.HiddenField hfSelectedRecord;
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
    protected System.Web.UI.WebControls.TextBox txtCategoryCode;
    protected System.Web.UI.WebControls.TextBox txtCategoryName;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnUpdate;
}
