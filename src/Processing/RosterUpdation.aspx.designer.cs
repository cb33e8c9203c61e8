public partial class Processing_RosterUpdation
{
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected System.Web.UI.WebControls.Panel Panel12;
    protected System.Web.UI.WebControls.RadioButton rbtnAllPaycode;
    protected System.Web.UI.WebControls.RadioButton rbtnSelectivePaycode;
    protected System.Web.UI.WebControls.TextBox txtPaycode;
    protected System.Web.UI.WebControls.Button btnSearch;
    protected System.Web.UI.WebControls.TextBox txtFromDate;
    protected AjaxControlToolkit.CalendarExtender txtFromDate_CalendarExtender;
    protected System.Web.UI.UpdateProgress updProgress;
    protected System.Web.UI.WebControls.Label lblText;
    protected System.Web.UI.WebControls.Button btnProcess;
    protected System.Web.UI.UpdatePanel UpdatePanel1;
}
