public partial class MainPage_ChangePassword
{
    protected System.Web.UI.WebControls.TextBox txtOldPassword;
    protected System.Web.UI.WebControls.TextBox txtNewPassword;
    protected System.Web.UI.WebControls.TextBox txtConfirmNewPassword;
    protected System.Web.UI.WebControls.Label lblText;
    protected System.Web.UI.WebControls.Button btnProcess;
}
