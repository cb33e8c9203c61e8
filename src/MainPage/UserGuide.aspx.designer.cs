public partial class MainPage_UserGuide
{
    protected System.Web.UI.WebControls.Button btnLogOutandClose;
}
