/*
 * Builds the employee filter for the general-information master report and passes it to
 * ReportViewer.aspx through Session. First load fills the company, department, division, grade,
 * category and employee lists, applies role rules to departments and employees, and lets each ALL
 * box set its list. Generate turns ticked codes into IN clauses only while the selection panel is
 * open. It then adds the level-head paycode limit and stores the result with the report name and
 * sort column. No date range is stored.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web.ApplicationServices;
using DBUtility;

public partial class Report_MasterReport : System.Web.UI.Page
{
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a UserPaycode in Session there is no login, so the request goes to Default.aspx
        // and the return stops the handler.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        // The loaders run once, because all but LoadEmployee only append. Each Check call must
        // come after its Load, since it only touches items already present.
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

            LoadEmployee("");
            CheckEmployeeALL(chkEmployeeALL.Checked);

            // Employee logins cannot toggle the filter panel.
            if (Session["LoginType"].ToString() == "Employee")
            {
                btnSelection.Visible = false;
            }
        }
    }

    protected void btnSelection_Click(object sender, EventArgs e)
    {
        // The caption mirrors the panel state, and btnGenerate_Click checks for the exact open
        // caption "Selection <<".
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
        SqlDataReader reader;
        // Columns 0 and 1 of Select * become "code : name" items, so the table's first two columns
        // must be code and name; the code is split back out on ':'.
        reader = (SqlDataReader)DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblCompany order by CompanyCode");
        while (reader.Read())
        {
            chklCompany.Items.Add(reader[0].ToString().Trim() + " : " + reader[1].ToString().Trim());
        }

        reader.Close();
        reader.Dispose();
    }

    private void LoadDepartment()
    {
        string strQry;

        // The 1=1 seed lets the optional role clause begin with " and".
        strQry = "Select * from tblDepartment where 1=1 ";
        if (Session["LoginType"].ToString() == "Department Head")
        {
            // AuthDept is inserted verbatim inside the parentheses, so it must already be a
            // comma-separated list of SQL literals.
            strQry += " and DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
        }
        strQry += " order by DepartmentCode";

        SqlDataReader reader;
        reader = (SqlDataReader)DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQry);
        while (reader.Read())
        {
            chklDepartment.Items.Add(reader[0].ToString().Trim() + " : " + reader[1].ToString().Trim());
        }

        reader.Close();
        reader.Dispose();
    }

    private void LoadSection()
    {
        SqlDataReader reader;
        reader = (SqlDataReader)DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblDivision order by DivisionCode");
        while (reader.Read())
        {
            chklSection.Items.Add(reader[0].ToString().Trim() + " : " + reader[1].ToString().Trim());
        }

        reader.Close();
        reader.Dispose();
    }

    private void LoadGrade()
    {
        SqlDataReader reader;
        reader = (SqlDataReader)DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblGrade order by GradeCode");
        while (reader.Read())
        {
            chklGrade.Items.Add(reader[0].ToString().Trim() + " : " + reader[1].ToString().Trim());
        }

        reader.Close();
        reader.Dispose();
    }

    private void LoadCategory()
    {
        SqlDataReader reader;
        reader = (SqlDataReader)DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblCatagory order by CAT");
        while (reader.Read())
        {
            chklCategory.Items.Add(reader[0].ToString().Trim() + " : " + reader[1].ToString().Trim());
        }

        reader.Close();
        reader.Dispose();
    }

    private void LoadEmployee(String strSearch)
    {
        chklEmployee.Items.Clear();

        string  strQry = "Select Paycode,EmpName from tblEmployee where 1=1 ";

        // The parameter only gates the filter; the text matched comes from txtSearch with quotes
        // doubled, as a substring of either the paycode or the name.
        if (strSearch != "")
        {
            string search = txtSearch.Text.Replace("'", "''");
            strQry += " and ( Paycode like '%" + search + "%' or EmpName like '%" + search + "%') ";
        }

        if (Session["LoginType"].ToString() == "Department Head")
        {
            strQry += " and DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
        }

        if (Session["LoginType"].ToString() == "Employee")
        {
            // An employee login sees only its own paycode.
            strQry = strQry + " and Paycode = '" + Session["UserPaycode"].ToString().Replace("'", "''") + "'";
        }

        strQry += "  order by Paycode";

        SqlDataReader reader;
        reader = (SqlDataReader)DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQry);
        while (reader.Read()) 
        {
            chklEmployee.Items.Add(reader[0].ToString().Trim() + " : " + reader[1].ToString().Trim());
        }

        reader.Close();
        reader.Dispose();
    }

    private void CheckCompanyALL(bool checkALL)
    {
        // Forces every item to one state, overwriting individual ticks.
        foreach(ListItem item in chklCompany.Items)
        {
            item.Selected = checkALL;
        }
    }

    private void CheckDepartmentALL(bool checkALL)
    {
        foreach(ListItem item in chklDepartment.Items)
        {
            item.Selected = checkALL;
        }
    }

    private void CheckSectionALL(bool checkALL)
    {
        foreach (ListItem item in chklSection.Items)
        {
            item.Selected = checkALL;
        }
    }

    private void CheckGradeALL(bool checkALL)
    {
        foreach (ListItem item in chklGrade.Items)
        {
            item.Selected = checkALL;
        }
    }

    private void CheckCategoryALL(bool checkALL)
    {
        foreach (ListItem item in chklCategory.Items)
        {
            item.Selected = checkALL;
        }
    }

    private void CheckEmployeeALL(bool checkALL)
    {
        foreach (ListItem item in chklEmployee.Items)
        {
            item.Selected = checkALL;
        }
    }

    protected void chkCompanyALL_CheckedChanged(object sender, EventArgs e)
    {
        // Each ALL handler copies its box's state onto every item of its list.
        if (chkCompanyALL.Checked)
            CheckCompanyALL(true);
        else
            CheckCompanyALL(false);
    }

    protected void chkDepartmentALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkDepartmentALL.Checked)
            CheckDepartmentALL(true);
        else
            CheckDepartmentALL(false);
    }

    protected void chkSectionALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkSectionALL.Checked)
            CheckSectionALL(true);
        else
            CheckSectionALL(false);
    }

    protected void chkGradeALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkGradeALL.Checked)
            CheckGradeALL(true);
        else
            CheckGradeALL(false);
    }

    protected void chkCategoryALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkCategoryALL.Checked)
            CheckCategoryALL(true);
        else
            CheckCategoryALL(false);
    }

    protected void chkEmployeeALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkEmployeeALL.Checked)
            CheckEmployeeALL(true);
        else
            CheckEmployeeALL(false);
    }

    protected void btnGenerate_Click(object sender, EventArgs e)
    {
        Session["Report"] = null;

        string strSelection;

        strSelection = " 1 = 1 ";

        //Code for selection string
        string company, department, section, grade, category, employee, other;

        company = department = section = grade = category = employee = other = "";

        // Checkbox filters count only while the panel is open; with it closed, every list is
        // ignored.
        if (btnSelection.Text == "Selection <<")
        {
            foreach (ListItem item in chklCompany.Items)
            {
                if (item.Selected)
                {
                    // Value is the shown "code : name" text, so the code is the trimmed part
                    // before the first ':', with quotes doubled and a trailing comma.
                    company += "'" + item.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (company != "")
            {
                // For example, grades "G1" and "G2" ticked give "'G1','G2',", then
                // "tblGrade.GradeCode in ('G1','G2')" once the last comma is dropped.
                company = company.Substring(0, company.Length - 1);
                company = "(" + company + ")";
                company = "tblCompany.CompanyCode in " + company;
            }

            foreach (ListItem item in chklDepartment.Items)
            {
                if (item.Selected)
                {
                    department += "'" + item.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (department != "")
            {
                department = department.Substring(0, department.Length - 1);
                department = "(" + department + ")";
                department = "tblDepartment.DepartmentCode in " + department;
            }

            foreach (ListItem item in chklSection.Items)
            {
                if (item.Selected)
                {
                    section += "'" + item.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (section != "")
            {
                section = section.Substring(0, section.Length - 1);
                section = "(" + section + ")";
                section = "tblDivision.DivisionCode in " + section;
            }

            foreach (ListItem item in chklGrade.Items)
            {
                if (item.Selected)
                {
                    grade += "'" + item.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (grade != "")
            {
                grade = grade.Substring(0, grade.Length - 1);
                grade = "(" + grade + ")";
                grade = "tblGrade.GradeCode in " + grade;
            }

            foreach (ListItem item in chklCategory.Items)
            {
                if (item.Selected)
                {
                    category += "'" + item.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (category != "")
            {
                category = category.Substring(0, category.Length - 1);
                category = "(" + category + ")";
                category = "tblCatagory.CAT in " + category;
            }

            foreach (ListItem item in chklEmployee.Items)
            {
                if (item.Selected)
                {
                    employee += "'" + item.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (employee != "")
            {
                employee = employee.Substring(0, employee.Length - 1);
                employee = "(" + employee + ")";
                employee = "tblEmployee.Paycode in " + employee;
            }

            // Each empty filter stands in as " 1 = 1 ", so the chain of " and " terms is always
            // well formed.
            strSelection = strSelection + " and " + (company == "" ? " 1 = 1 " : company);
            strSelection = strSelection + " and " + (department == "" ? " 1 = 1 " : department);
            strSelection = strSelection + " and " + (section == "" ? " 1 = 1 " : section);
            strSelection = strSelection + " and " + (grade == "" ? " 1 = 1 " : grade);
            strSelection = strSelection + " and " + (category == "" ? " 1 = 1 " : category);
            strSelection = strSelection + " and " + (employee == "" ? " 1 = 1 " : employee);
        }

        // Level heads are restricted to LevelHeadUnderPaycode even with the panel closed. The
        // value follows "in" directly, so it must include its own parentheses.
        if (Session["IsLevelHead"].ToString() == "Y" && Session["LevelHeadUnderPaycode"].ToString() != "")
        {
            other = "tblEmployee.Paycode in " + Session["LevelHeadUnderPaycode"];
        }
        strSelection = strSelection + " and " + (other == "" ? " 1 = 1 " : other);

        // ReportSelection and CallingForm tell ReportViewer.aspx which rows to show and which page
        // sent them.
        Session["ReportSelection"] = strSelection;
        Session["CallingForm"] = "MasterReport";

        // If this radio is not checked, ReportName keeps its earlier Session value.
        if (rbtnEmployeeGeneralInformation.Checked)
        {
            Session["ReportName"] = "EmployeeGeneral";
        }
        
        Session["Sorting"] = "Paycode";

        // With false, the response is not ended at once, so the page lifecycle finishes before the
        // redirect.
        Response.Redirect("~/Report/ReportViewer.aspx", false);
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Searching reloads and clears the employee list, so the ALL box state is applied again
        // afterwards.
        LoadEmployee(txtSearch.Text);
        CheckEmployeeALL(chkEmployeeALL.Checked);
    }
}
