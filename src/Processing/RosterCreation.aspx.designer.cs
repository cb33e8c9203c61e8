public partial class Processing_RosterCreation
{
    protected System.Web.UI.WebControls.RadioButton rbtnAllPaycode;
    protected System.Web.UI.WebControls.RadioButton rbtnSelectivePaycode;
    protected System.Web.UI.WebControls.TextBox txtPaycode;
    protected System.Web.UI.WebControls.Button btnSearch;
    protected System.Web.UI.WebControls.TextBox txtFromDate;
    protected System.Web.UI.WebControls.Label lblText;
    protected System.Web.UI.WebControls.Button btnProcess;
}
