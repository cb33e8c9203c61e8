public partial class MasterForm_Holiday
{
    protected System.Web.UI.WebControls.TextBox txtSearch;
    protected System.Web.UI.WebControls.HiddenField hfSelectedRecord;
    protected System.Web.UI.WebControls.ListView lstViewEmployeeDetails;
    protected System.Web.UI.WebControls.TextBox txtHolidayDate;
    protected System.Web.UI.WebControls.TextBox txtHolidayDescription;
    protected System.Web.UI.WebControls.CheckBox chkCompanyALL;
    protected System.Web.UI.WebControls.CheckBoxList chklCompany;
    protected System.Web.UI.WebControls.CheckBox chkDepartmentALL;
    protected System.Web.UI.WebControls.CheckBoxList chklDepartment;
    protected System.Web.UI.WebControls.TextBox txtSearch0;
    protected System.Web.UI.WebControls.CheckBox chkEmployeeALL;
    protected System.Web.UI.WebControls.Panel Panel40;
    protected System.Web.UI.WebControls.CheckBoxList chklEmployee;
    protected System.Web.UI.WebControls.Button btnSave;
    protected System.Web.UI.WebControls.Button btnUpdate;
}
