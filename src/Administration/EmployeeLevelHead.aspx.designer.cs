public partial class Administration_EmployeeLevelHead
{
    protected System.Web.UI.WebControls.RadioButton rbtnPaycode;
    protected System.Web.UI.WebControls.DropDownList ddlPaycode;
    protected System.Web.UI.WebControls.DropDownList ddlLH1;
    protected System.Web.UI.WebControls.DropDownList ddlLH2;
    protected System.Web.UI.WebControls.DropDownList ddlLH3;
    protected System.Web.UI.WebControls.DropDownList ddlLH4;
    protected System.Web.UI.WebControls.CheckBox chkLevelHead;
    protected System.Web.UI.WebControls.CheckBox chkReport;
    protected System.Web.UI.WebControls.CheckBox chkLeave;
    protected System.Web.UI.WebControls.CheckBox chkTravel;
    protected System.Web.UI.WebControls.Button btnAdd;
    protected System.Web.UI.WebControls.Button btnRefresh;
    protected System.Web.UI.WebControls.TextBox txtSearch;
    protected System.Web.UI.WebControls.HiddenField hfSelectedRecord;
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
}
