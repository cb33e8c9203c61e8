public partial class MainPage_Login
{
    protected System.Web.UI.WebControls.Label lblSoftwareName;
    protected System.Web.UI.WebControls.TextBox TextBox1;
    protected System.Web.UI.WebControls.TextBox txtUserName;
    protected System.Web.UI.WebControls.TextBox txtPassword;
    protected System.Web.UI.WebControls.Button Button1;
}
