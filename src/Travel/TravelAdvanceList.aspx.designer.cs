public partial class Travel_TravelAdvanceList
{
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.DropDownList ddlReason;
    protected System.Web.UI.WebControls.RadioButton rbtnPending;
    protected System.Web.UI.WebControls.RadioButton rbtnAccepted;
    protected System.Web.UI.WebControls.RadioButton rbtnRejected;
    protected System.Web.UI.WebControls.Button btnView;
    protected System.Web.UI.WebControls.Label lblStatus;
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
}
