public partial class Report_MasterReport
{
    protected System.Web.UI.WebControls.RadioButton rbtnEmployeeGeneralInformation;
    protected System.Web.UI.WebControls.Button btnSelection;
    protected System.Web.UI.WebControls.Button btnGenerate;
    protected System.Web.UI.WebControls.Panel pnlSelection;
    protected System.Web.UI.WebControls.CheckBox chkCompanyALL;
    protected System.Web.UI.WebControls.CheckBoxList chklCompany;
    protected System.Web.UI.WebControls.CheckBox chkDepartmentALL;
    protected System.Web.UI.WebControls.CheckBoxList chklDepartment;
    protected System.Web.UI.WebControls.CheckBox chkSectionALL;
    protected System.Web.UI.WebControls.CheckBoxList chklSection;
    protected System.Web.UI.WebControls.CheckBox chkGradeALL;
    protected System.Web.UI.WebControls.CheckBoxList chklGrade;
    protected System.Web.UI.WebControls.CheckBox chkCategoryALL;
    protected System.Web.UI.WebControls.CheckBoxList chklCategory;
    protected System.Web.UI.WebControls.CheckBox chkEmployeeALL;
    protected System.Web.UI.WebControls.TextBox txtSearch;
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.WebControls.CheckBoxList chklEmployee;
}
