/*
 * Builds the filter for an in/out access report and hands it to ReportViewer.aspx through Session.
 * On first load it fills six check-box lists (company, department, division, grade, category,
 * employee) from the customer database, narrows departments and employees by the login's role, and
 * applies each ALL box to its list. The Selection button shows or hides the filter panel. Its
 * caption is also the flag btnGenerate_Click reads to decide whether ticked items become SQL IN
 * clauses. The generate handler then joins those clauses, a level-head restriction and the date
 * range into Session keys and redirects.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using DBUtility;

public partial class Report_AccessReport : System.Web.UI.Page
{
#pragma warning disable CS0169
    /// <summary>
    /// The page framework binds these fields to the markup controls with the same IDs; CS0169 is
    /// muted because code here never assigns them.
    /// </summary>
    protected ScriptManager ScriptManager1;
    protected Panel Panel43;
    protected TextBox txtFromDate;
    protected AjaxControlToolkit.CalendarExtender txtFromDate_CalendarExtender;
    protected TextBox txtToDate;
    protected AjaxControlToolkit.CalendarExtender txtToDate_CalendarExtender;
    protected Button btnSelection;
    protected Button btnGenerate;
    protected Panel Panel44;
    protected RadioButton rbtnInOutReport;
    protected Image Image2;
    protected CheckBox chkCompanyALL;
    protected Panel Panel15;
    protected Image Image3;
    protected CheckBox chkDepartmentALL;
    protected Panel Panel25;
    protected Image Image4;
    protected CheckBox chkSectionALL;
    protected Panel Panel27;
    protected Image Image5;
    protected CheckBox chkGradeALL;
    protected Panel Panel29;
    protected CheckBoxList chklCompany;
    protected Panel Panel16;
    protected CheckBoxList chklDepartment;
    protected Panel Panel26;
    protected CheckBoxList chklSection;
    protected Panel Panel28;
    protected CheckBoxList chklGrade;
    protected Panel Panel30;
    protected Image Image9;
    protected CheckBox chkCategoryALL;
    protected Panel Panel41;
    protected Image Image8;
    protected CheckBox chkEmployeeALL;
    protected Panel Panel39;
    protected TextBox txtSearch;
    protected Button Button1;
    protected CheckBoxList chklCategory;
    protected Panel Panel42;
    protected CheckBoxList chklEmployee;
    protected Panel Panel40;
    protected Panel pnlSelection;
#pragma warning restore CS0169
    /// <summary>
    /// Gives typed access to the request's profile by casting Context.Profile to the default
    /// profile class.
    /// </summary>
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// Gives typed access to the running application object by casting it to the class generated
    /// from Global.asax.
    /// </summary>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a UserPaycode in Session there is no login, so the request is sent to
        // Default.aspx; the return keeps the rest of the handler from running.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        // The lists are filled only on the first request. Apart from LoadEmployee, the loaders
        // only append, so a second call would duplicate items. Each Check call must follow its
        // Load call, because it only walks items already in the list.
        if (!IsPostBack)
        {
            LoadCompany();
            CheckCompanyALL(chkCompanyALL.Checked);

            LoadDepartment();
            CheckDepartmentALL(chkDepartmentALL.Checked);

            LoadSection();
            CheckSectionALL(chkSectionALL.Checked);

            LoadGrade();
            CheckGradeALL(chkGradeALL.Checked);

            LoadCategory();
            CheckCategoryALL(chkCategoryALL.Checked);

            // An empty search string loads every employee the role allows.
            LoadEmployee("");
            CheckEmployeeALL(chkEmployeeALL.Checked);

            txtToDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            // The default range is one month ending today, both ends included: if it ends on the
            // 15th, it starts on the 16th of the previous month. Both dates use yyyy-MM-dd, the
            // form later quoted into the date range.
            txtFromDate.Text = DateTime.Now.AddMonths(-1).AddDays(1.0).ToString("yyyy-MM-dd");

            // Hiding the button keeps employee logins from toggling the filter panel.
            if (Session["LoginType"].ToString() == "Employee")
            {
                btnSelection.Visible = false;
            }
        }

    }
    protected void btnSelection_Click(object sender, EventArgs e)
    {
        // The caption tracks the panel: "Selection <<" while it is open and "Selection >>" while
        // it is closed. btnGenerate_Click compares against the open caption exactly, so the two
        // strings must change together.
        if (pnlSelection.Visible)
        {
            pnlSelection.Visible = false;
            btnSelection.Text = "Selection >>";
        }
        else
        {
            pnlSelection.Visible = true;
            btnSelection.Text = "Selection <<";
        }
    }
    private void LoadCompany()
    {
        // Each loader reads columns 0 and 1 of Select *, so it relies on the table's first two
        // columns being code and name. Items show as "code : name", and the code is later
        // recovered by splitting on ':'.
        SqlDataReader rdrCommon = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblCompany order by CompanyCode");
        while (rdrCommon.Read())
        {
            chklCompany.Items.Add(rdrCommon[0].ToString().Trim() + " : " + rdrCommon[1].ToString().Trim());
        }
        rdrCommon.Close();
    }
    private void LoadDepartment()
    {
        // Seeding with 1=1 lets every optional clause start with " and".
        string strsql = "Select * from tblDepartment where 1=1 ";

        if (Session["LoginType"].ToString() == "Department Head")
        {
            // A department head sees only the departments in AuthDept. That value is pasted inside
            // the parentheses as it stands, so it must already be a comma-separated list of SQL
            // literals, such as 'D01','D02'.
            strsql = strsql + " and DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
        }

        strsql = strsql + " order by DepartmentCode";

        SqlDataReader rdrCommon = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strsql);
        while (rdrCommon.Read())
        {
            chklDepartment.Items.Add(rdrCommon[0].ToString().Trim() + " : " + rdrCommon[1].ToString().Trim());
        }
        rdrCommon.Close();
    }
    private void LoadSection()
    {
        SqlDataReader rdrCommon = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblDivision order by DivisionCode");
        while (rdrCommon.Read())
        {
            chklSection.Items.Add(rdrCommon[0].ToString().Trim() + " : " + rdrCommon[1].ToString().Trim());
        }
        rdrCommon.Close();
    }
    private void LoadGrade()
    {
        SqlDataReader rdrCommon = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblGrade order by GradeCode");
        while (rdrCommon.Read())
        {
            chklGrade.Items.Add(rdrCommon[0].ToString().Trim() + " : " + rdrCommon[1].ToString().Trim());
        }
        rdrCommon.Close();
    }
    private void LoadCategory()
    {
        SqlDataReader rdrCommon = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblCatagory order by CAT");
        while (rdrCommon.Read())
        {
            chklCategory.Items.Add(rdrCommon[0].ToString().Trim() + " : " + rdrCommon[1].ToString().Trim());
        }
        rdrCommon.Close();
    }
    private void LoadEmployee(string strSearch)
    {
        // Clearing first means a search replaces the earlier items, and any ticks on them are
        // lost.
        chklEmployee.Items.Clear();
        string strSqlComd = "Select Paycode,EmpName from tblEmployee where 1=1 ";

        // strSearch only decides whether a filter is added. The text matched is read from
        // txtSearch with quotes doubled, and it is matched as a substring of either the paycode or
        // the name.
        if (strSearch != "")
        {
            string strSafeSearch = txtSearch.Text.Replace("'", "''");
            strSqlComd = strSqlComd + " and ( Paycode like '%" + strSafeSearch + "%' or EmpName like '%" + strSafeSearch + "%') ";
        }
        if (Session["LoginType"].ToString() == "Department Head")
        {
            strSqlComd = strSqlComd + " and DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
        }
        if (Session["LoginType"].ToString() == "Employee")
        {
            // An employee login gets a list holding only its own paycode.
            strSqlComd = strSqlComd + " and Paycode = '" + Session["UserPaycode"].ToString().Replace("'", "''") + "'";
        }

        strSqlComd = strSqlComd + "  order by Paycode";

        SqlDataReader rdrCommon = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSqlComd);
        while (rdrCommon.Read())
        {
            chklEmployee.Items.Add(rdrCommon[0].ToString().Trim() + " : " + rdrCommon[1].ToString().Trim());
        }
        rdrCommon.Close();
        rdrCommon.Dispose();
    }
    private void CheckCompanyALL(bool checkALL)
    {
        // Every item gets the same state, which overwrites individual ticks; this runs both after
        // loading and from the ALL box handler.
        foreach (ListItem lstItem in chklCompany.Items)
        {
            lstItem.Selected = checkALL;
        }
    }
    private void CheckDepartmentALL(bool checkALL)
    {
        foreach (ListItem lstItem in chklDepartment.Items)
        {
            lstItem.Selected = checkALL;
        }
    }
    private void CheckSectionALL(bool checkALL)
    {
        foreach (ListItem lstItem in chklSection.Items)
        {
            lstItem.Selected = checkALL;
        }
    }
    private void CheckGradeALL(bool checkALL)
    {
        foreach (ListItem lstItem in chklGrade.Items)
        {
            lstItem.Selected = checkALL;
        }
    }
    private void CheckCategoryALL(bool checkALL)
    {
        foreach (ListItem lstItem in chklCategory.Items)
        {
            lstItem.Selected = checkALL;
        }
    }
    private void CheckEmployeeALL(bool checkALL)
    {
        foreach (ListItem lstItem in chklEmployee.Items)
        {
            lstItem.Selected = checkALL;
        }
    }
    protected void chkCompanyALL_CheckedChanged(object sender, EventArgs e)
    {
        // Copies the ALL box onto every company item; the five handlers below do the same for
        // their own lists.
        if (chkCompanyALL.Checked)
        {
            CheckCompanyALL(true);
        }
        else
        {
            CheckCompanyALL(false);
        }
    }
    protected void chkDepartmentALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkDepartmentALL.Checked)
        {
            CheckDepartmentALL(true);
        }
        else
        {
            CheckDepartmentALL(false);
        }
    }
    protected void chkSectionALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkSectionALL.Checked)
        {
            CheckSectionALL(true);
        }
        else
        {
            CheckSectionALL(false);
        }
    }
    protected void chkGradeALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkGradeALL.Checked)
        {
            CheckGradeALL(true);
        }
        else
        {
            CheckGradeALL(false);
        }
    }
    protected void chkCategoryALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkCategoryALL.Checked)
        {
            CheckCategoryALL(true);
        }
        else
        {
            CheckCategoryALL(false);
        }
    }
    protected void chkEmployeeALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkEmployeeALL.Checked)
        {
            CheckEmployeeALL(true);
        }
        else
        {
            CheckEmployeeALL(false);
        }
    }
    protected void btnGenerate_Click(object sender, EventArgs e)
    {
        // Clears Session["Report"] before new selection keys are built. The WHERE text starts as "
        // 1 = 1 " and gains one " and " term per filter.
        Session["Report"] = null;
        string strWhere = " 1 = 1 ";
        string strWhereCompany = "";
        string strWhereDepartment = "";
        string strWhereSection = "";
        string strWhereGrade = "";
        string strWhereCategory = "";
        string strWhereEmp = "";
        string strWhereLoginType = "";


        // Checkbox filters apply only while the panel is open, which is recognised by the caption;
        // with the panel closed, all six lists are ignored.
        if (btnSelection.Text == "Selection <<")
        {
            //for Company
            foreach (ListItem lstItem in chklCompany.Items)
            {
                if (lstItem.Selected == true)
                {
                    // A ListItem added as a string has its Value equal to the shown "code : name"
                    // text, so the part before the first ':' is the code. The code is trimmed, its
                    // quotes are doubled, and it is wrapped as a literal followed by a comma. A
                    // code that contains ':' is cut at that point.
                    strWhereCompany = strWhereCompany + "'" + lstItem.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (strWhereCompany != "")
            {
                // For example, ticks on "C01 : Alpha" and "C02 : Beta" give "'C01','C02',". The
                // last comma is dropped and the result is "tblCompany.CompanyCode in
                // ('C01','C02')". With nothing ticked the string stays empty.
                strWhereCompany = strWhereCompany.Substring(0, strWhereCompany.Length - 1);
                strWhereCompany = "(" + strWhereCompany + ")";

                strWhereCompany = "tblCompany.CompanyCode in " + strWhereCompany;
            }

            //for Department
            foreach (ListItem lstItem in chklDepartment.Items)
            {
                if (lstItem.Selected == true)
                {
                    strWhereDepartment = strWhereDepartment + "'" + lstItem.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (strWhereDepartment != "")
            {
                strWhereDepartment = strWhereDepartment.Substring(0, strWhereDepartment.Length - 1);
                strWhereDepartment = "(" + strWhereDepartment + ")";

                strWhereDepartment = "tblDepartment.DepartmentCode in " + strWhereDepartment;
            }

            //for Section
            foreach (ListItem lstItem in chklSection.Items)
            {
                if (lstItem.Selected == true)
                {
                    strWhereSection = strWhereSection + "'" + lstItem.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (strWhereSection != "")
            {
                strWhereSection = strWhereSection.Substring(0, strWhereSection.Length - 1);
                strWhereSection = "(" + strWhereSection + ")";

                strWhereSection = "tblDivision.DivisionCode in " + strWhereSection;
            }

            //for Grade
            foreach (ListItem lstItem in chklGrade.Items)
            {
                if (lstItem.Selected == true)
                {
                    strWhereGrade = strWhereGrade + "'" + lstItem.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (strWhereGrade != "")
            {
                strWhereGrade = strWhereGrade.Substring(0, strWhereGrade.Length - 1);
                strWhereGrade = "(" + strWhereGrade + ")";

                strWhereGrade = "tblGrade.GradeCode in " + strWhereGrade;
            }

            //for Category
            foreach (ListItem lstItem in chklCategory.Items)
            {
                if (lstItem.Selected == true)
                {
                    strWhereCategory = strWhereCategory + "'" + lstItem.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (strWhereCategory != "")
            {
                strWhereCategory = strWhereCategory.Substring(0, strWhereCategory.Length - 1);
                strWhereCategory = "(" + strWhereCategory + ")";

                strWhereCategory = "tblCatagory.CAT in " + strWhereCategory;
            }

            //for Employee
            foreach (ListItem lstItem in chklEmployee.Items)
            {
                if (lstItem.Selected == true)
                {
                    strWhereEmp = strWhereEmp + "'" + lstItem.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (strWhereEmp != "")
            {
                strWhereEmp = strWhereEmp.Substring(0, strWhereEmp.Length - 1);
                strWhereEmp = "(" + strWhereEmp + ")";

                strWhereEmp = "tblEmployee.Paycode in " + strWhereEmp;
            }

            // An empty filter becomes " 1 = 1 ", so the and-chain stays valid. With only the
            // company filter above, strWhere reads " 1 = 1  and tblCompany.CompanyCode in
            // ('C01','C02') and  1 = 1 ..." with one term per list.
            strWhere = strWhere + " and " + ((strWhereCompany == "") ? " 1 = 1 " : strWhereCompany);
            strWhere = strWhere + " and " + ((strWhereDepartment == "") ? " 1 = 1 " : strWhereDepartment);
            strWhere = strWhere + " and " + ((strWhereSection == "") ? " 1 = 1 " : strWhereSection);
            strWhere = strWhere + " and " + ((strWhereGrade == "") ? " 1 = 1 " : strWhereGrade);
            strWhere = strWhere + " and " + ((strWhereCategory == "") ? " 1 = 1 " : strWhereCategory);
            strWhere = strWhere + " and " + ((strWhereEmp == "") ? " 1 = 1 " : strWhereEmp);
        }

        // A level head with a non-empty LevelHeadUnderPaycode is limited to those paycodes whether
        // or not the panel is open. The value follows "in" directly, so it must already carry its
        // parentheses, such as ('E1','E2').
        if (Session["IsLevelHead"].ToString() == "Y" && Session["LevelHeadUnderPaycode"].ToString() != "")
        {
            strWhereLoginType = "tblEmployee.Paycode in " + Session["LevelHeadUnderPaycode"];
        }

        strWhere = strWhere + " and " + ((strWhereLoginType == "") ? " 1 = 1 " : strWhereLoginType);

        // These keys are the handoff to ReportViewer.aspx: the WHERE text, the calling form, the
        // report name, the date ranges and the sort column.
        Session["ReportSelection"] = strWhere;
        Session["CallingForm"] = "AccessReport";
        // If the radio is not checked, ReportName keeps whatever value Session already held.
        if (rbtnInOutReport.Checked)
        {
            Session["ReportName"] = "InOut";
        }
        string strFromDate = txtFromDate.Text.Replace("'", "''");
        string strToDate = txtToDate.Text.Replace("'", "''");
        Session["DateRange"] = "'" + strFromDate + "' and '" + strToDate + "'";
        // DateRange compares whole dates. DateRangeAccess spans the same days with times, from
        // 00:00:00 on the first day to 23:59:59 on the last, so timestamps inside the final day
        // are included.
        Session["DateRangeAccess"] = "'" + strFromDate + " 00:00:00' and '" + strToDate + " 23:59:59'";
        Session["Sorting"] = "Paycode";

        // Passing false does not end the response at once, so the rest of the page lifecycle still
        // runs before the redirect is sent.
        Response.Redirect("~/Report/ReportViewer.aspx", false);
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Reloading clears earlier ticks, so the ALL box state is applied again to the new
        // employee list.
        LoadEmployee(txtSearch.Text);
        CheckEmployeeALL(chkEmployeeALL.Checked);
    }
}
