/*
 * Builds the filter screen for leave reports and hands the user's choices to a report viewer page
 * through session state. On first load it fills the company, department, section, grade, category
 * and employee check lists from the database, and for department heads and employees it limits
 * what they can see. When the user clicks Generate, it turns the checked codes into a SQL
 * condition string. It also saves the leave code, year, register dates and report name in session
 * and in static fields on clsFunction, then redirects to the viewer. The "ALL" checkboxes, the
 * search button and the report-type radio buttons only reshape the lists and panels between
 * postbacks.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class Report_LeaveReport : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a logged-in paycode the page never runs its queries; it sends the user back to
        // the start page.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        // The lists are filled only on the first request. On postbacks their items come back from
        // view state. The Load methods other than LoadEmployee and LoadLeave never clear their
        // lists, so calling them again would add every row a second time.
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

            // The from-date box starts with whatever clsFunction.CheckLeaveForHindiYear returns
            // for today's date, formatted as yyyy-MM-dd.
            txtFromDate.Text = clsFunction.CheckLeaveForHindiYear(System.DateTime.Now.ToString("yyyy-MM-dd")).ToString();
            // Employees never see the selection toggle, so the panel filters in btnGenerate_Click
            // are never applied for them. LoadEmployee has already limited their list to their own
            // paycode.
            if (Session["LoginType"].ToString() == "Employee")
            {
                btnSelection.Visible = false;
            }
        }

    }

    /// <summary>
    /// Shows or hides the filter panel and flips the button caption. btnGenerate_Click checks that
    /// caption to decide whether to apply the filters.
    /// </summary>
    protected void btnSelection_Click(object sender, EventArgs e)
    {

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

    /// <summary>
    /// Fills the leave dropdown. "Leave" lists rows with LeaveType 'L', and any other argument
    /// lists the remaining rows. "ALL" always sits at index 0, so a selected index above 0 means
    /// one specific leave.
    /// </summary>
    private void LoadLeave(string strLeaveType)
    {
        string strSelect = "Select * from tblLeaveMaster ";
        if (strLeaveType == "Leave")
        {
            strSelect = strSelect + " where LeaveType = 'L'";
        }
        else
        {
            strSelect = strSelect + " where LeaveType <> 'L'";
        }
        strSelect = strSelect + " order by LeaveField";


        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSelect);
        ddlLeave.Items.Clear();
        ddlLeave.Items.Add("ALL");
        while (dr.Read())
        {
            // Each item is "LeaveCode / LeaveField / LeaveDescription". btnGenerate_Click splits
            // on '/' and takes the middle part.
            ddlLeave.Items.Add(dr["LeaveCode"].ToString() + " / " + dr["LeaveField"].ToString() + " / " + dr["LeaveDescription"].ToString());
        }
        dr.Close();
        ddlLeave.SelectedIndex = 0;

    }

    /// <summary>
    /// Each item text is the first two columns, read by position, joined as "code : name".
    /// btnGenerate_Click relies on this format when it splits on ':'. The same pattern is used by
    /// the department, section, grade, category and employee loaders.
    /// </summary>
    private void LoadCompany()
    {
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblCompany order by CompanyCode");
        while (dr.Read())
        {
            chklCompany.Items.Add(dr[0].ToString().Trim() + " : " + dr[1].ToString().Trim());
        }
        dr.Close();
        dr.Dispose();

    }

    private void LoadDepartment()
    {
        // "where 1=1" lets each optional restriction below be added with a leading "and".
        string strSelect = "Select * from tblDepartment where 1=1 ";
        if (Session["LoginType"].ToString() == "Department Head")
        {
            // AuthDept is placed inside the IN list exactly as stored. It must already be a
            // comma-separated list of SQL literals.
            strSelect = strSelect + " and DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
        }

        strSelect = strSelect + " order by DepartmentCode";
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSelect);
        while (dr.Read())
        {
            chklDepartment.Items.Add(dr[0].ToString().Trim() + " : " + dr[1].ToString().Trim());
        }
        dr.Close();
        dr.Dispose();

    }

    private void LoadSection()
    {
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblDivision order by DivisionCode");
        while (dr.Read())
        {
            chklSection.Items.Add(dr[0].ToString().Trim() + " : " + dr[1].ToString().Trim());
        }
        dr.Close();
        dr.Dispose();

    }

    private void LoadGrade()
    {
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblGrade order by GradeCode");
        while (dr.Read())
        {
            chklGrade.Items.Add(dr[0].ToString().Trim() + " : " + dr[1].ToString().Trim());
        }
        dr.Close();
        dr.Dispose();

    }

    private void LoadCategory()
    {
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblCatagory order by CAT");
        while (dr.Read())
        {
            chklCategory.Items.Add(dr[0].ToString().Trim() + " : " + dr[1].ToString().Trim());
        }
        dr.Close();
        dr.Dispose();
    }

    /// <summary>
    /// The list is cleared first because the search button calls this again. An empty search string
    /// skips the name and paycode filter.
    /// </summary>
    private void LoadEmployee(string strSearch)
    {
        chklEmployee.Items.Clear();
        string strSelect = "Select Paycode,EmpName from tblEmployee where 1=1 ";

        if (strSearch != "")
        {
            string safeSearch = txtSearch.Text.Replace("'", "''");
            strSelect = strSelect + " and ( Paycode like '%" + safeSearch + "%' or EmpName like '%" + safeSearch + "%') ";
        }
        // Department heads see only employees in their authorised departments, and employees see
        // only themselves. Other login types get every employee.
        if (Session["LoginType"].ToString() == "Department Head")
        {
            strSelect = strSelect + " and DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
        }
        if (Session["LoginType"].ToString() == "Employee")
        {
            strSelect = strSelect + " and Paycode = '" + Session["UserPaycode"].ToString() + "'";
        }

        strSelect = strSelect + "  order by Paycode";
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSelect);
        while (dr.Read())
        {
            chklEmployee.Items.Add(dr[0].ToString().Trim() + " : " + dr[1].ToString().Trim());
        }
        dr.Close();
        dr.Dispose();
    }
  
    /// <summary>
    /// Sets every item's Selected flag to the given value. The page uses this at load time, from
    /// the "ALL" checkbox handlers, and after a search reload.
    /// </summary>
    private void CheckCompanyALL(bool checkALL)
    {

        foreach (ListItem li in chklCompany.Items)
        {
            li.Selected = checkALL;
        }


    }

    private void CheckDepartmentALL(bool checkALL)
    {

        foreach (ListItem li in chklDepartment.Items)
        {
            li.Selected = checkALL;
        }


    }

    private void CheckSectionALL(bool checkALL)
    {

        foreach (ListItem li in chklSection.Items)
        {
            li.Selected = checkALL;
        }


    }

    private void CheckGradeALL(bool checkALL)
    {

        foreach (ListItem li in chklGrade.Items)
        {
            li.Selected = checkALL;
        }


    }

    private void CheckCategoryALL(bool checkALL)
    {

        foreach (ListItem li in chklCategory.Items)
        {
            li.Selected = checkALL;
        }


    }

    private void CheckEmployeeALL(bool checkALL)
    {

        foreach (ListItem li in chklEmployee.Items)
        {
            li.Selected = checkALL;
        }


    }


     
    /// <summary>
    /// Each "ALL" checkbox handler passes its new checked state to the matching Check...ALL method.
    /// Unchecking clears every item in that list.
    /// </summary>
    protected void chkCompanyALL_CheckedChanged(object sender, EventArgs e)
    {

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
        // In "Hindi" financial-year mode, the print year becomes the entered year plus the last
        // two digits of the next year. For example, 2015 gives "2015-16", because Substring(2, 2)
        // takes the third and fourth digits of 2016. int.Parse throws if the box does not hold a
        // plain integer.
        if (System.Configuration.ConfigurationManager.AppSettings["FinencialYear"] == "Hindi")
        {
            clsFunction.l_PrintYear = txtFromDate.Text + "-" + (int.Parse(txtFromDate.Text) + 1).ToString().Substring(2, 2);
        }
        else
        {
            clsFunction.l_PrintYear = txtFromDate.Text;
        }

        Session["Report"] = null;
        string condition = " 1 = 1 ";
        string filterCompany = "";
        string filterDepartment = "";
        string filterDivision = "";
        string filterGrade = "";
        string filterCategory = "";
        string filterEmployee = "";
        string strSecurity = "";

        // The list filters count only while the panel is open, which is judged by the button
        // caption. With the panel closed the condition stays " 1 = 1 " plus the security clause.
        if (btnSelection.Text == "Selection <<")
        {
            foreach (ListItem li in chklCompany.Items)
            {
                if (li.Selected)
                {
                    // The code is the text before ':', trimmed and with single quotes doubled,
                    // then wrapped in quotes and followed by a comma. For example, checking "01 :
                    // Head Office" and "03 : Branch" builds "'01','03',". The next block drops the
                    // last comma and produces "tblCompany.CompanyCode in ('01','03')".
                    filterCompany = filterCompany + "'" + li.Value.Split(':')[0].Trim().Replace("'", "''") + "',";

                }
            }
            if (filterCompany != "")
            {
                filterCompany = filterCompany.Substring(0, filterCompany.Length - 1);
                filterCompany = "(" + filterCompany + ")";
                filterCompany = "tblCompany.CompanyCode in " + filterCompany;
            }

            foreach (ListItem li in chklDepartment.Items)
            {
                if (li.Selected)
                {
                    filterDepartment = filterDepartment + "'" + li.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (filterDepartment != "")
            {
                filterDepartment = filterDepartment.Substring(0, filterDepartment.Length - 1);
                filterDepartment = "(" + filterDepartment + ")";
                filterDepartment = "tblDepartment.DepartmentCode in " + filterDepartment;
            }


            foreach (ListItem li in chklSection.Items)
            {
                if (li.Selected)
                {
                    filterDivision = filterDivision + "'" + li.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (filterDivision != "")
            {
                filterDivision = filterDivision.Substring(0, filterDivision.Length - 1);
                filterDivision = "(" + filterDivision + ")";
                filterDivision = "tblDivision.DivisionCode in " + filterDivision;
            }

            foreach (ListItem li in chklGrade.Items)
            {
                if (li.Selected)
                {
                    filterGrade = filterGrade + "'" + li.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (filterGrade != "")
            {
                filterGrade = filterGrade.Substring(0, filterGrade.Length - 1);
                filterGrade = "(" + filterGrade + ")";
                filterGrade = "tblGrade.GradeCode in " + filterGrade;
            }

            foreach (ListItem li in chklCategory.Items)
            {
                if (li.Selected)
                {
                    filterCategory = filterCategory + "'" + li.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (filterCategory != "")
            {
                filterCategory = filterCategory.Substring(0, filterCategory.Length - 1);
                filterCategory = "(" + filterCategory + ")";
                filterCategory = "tblCatagory.CAT in " + filterCategory;
            }

            foreach (ListItem li in chklEmployee.Items)
            {
                if (li.Selected)
                {
                    filterEmployee = filterEmployee + "'" + li.Value.Split(':')[0].Trim().Replace("'", "''") + "',";
                }
            }
            if (filterEmployee != "")
            {
                filterEmployee = filterEmployee.Substring(0, filterEmployee.Length - 1);
                filterEmployee = "(" + filterEmployee + ")";
                filterEmployee = "tblEmployee.Paycode in " + filterEmployee;
            }

            // An empty filter becomes " 1 = 1 ", so each " and " joins a valid term. A list with
            // nothing checked therefore applies no limit, rather than matching no rows.
            condition = condition + " and " + (filterCompany == "" ? " 1 = 1 " : filterCompany);
            condition = condition + " and " + (filterDepartment == "" ? " 1 = 1 " : filterDepartment);
            condition = condition + " and " + (filterDivision == "" ? " 1 = 1 " : filterDivision);
            condition = condition + " and " + (filterGrade == "" ? " 1 = 1 " : filterGrade);
            condition = condition + " and " + (filterCategory == "" ? " 1 = 1 " : filterCategory);
            condition = condition + " and " + (filterEmployee == "" ? " 1 = 1 " : filterEmployee);
        }

        // For a level head, the stored paycode list is placed directly after "in", so it must
        // already be a bracketed list. Session["IsLevelHead"] must be set, or ToString throws.
        if (Session["IsLevelHead"].ToString() == "Y" && Session["LevelHeadUnderPaycode"].ToString() != "")
        {
            strSecurity = "tblEmployee.Paycode in " + Session["LevelHeadUnderPaycode"];
        }

        condition = condition + " and " + (strSecurity == "" ? " 1 = 1 " : strSecurity);


        // This condition string, together with the other session keys set below, is what the page
        // carries over to the viewer it redirects to.
        Session["ReportSelection"] = condition;


        if (ddlLeave.Visible && ddlLeave.SelectedIndex > 0)
        {
            // The dropdown items were added as plain strings, so the selected text is "code /
            // field / description". Index 1 after the split is the LeaveField. Choosing "ALL", or
            // hiding the dropdown, stores an empty string.
            Session["ReportSelectionLeave"] = ddlLeave.Text.Split('/')[1].Trim();
        }
        else
        {
            Session["ReportSelectionLeave"] = "";
        }
        // Register dates are copied to clsFunction only for the two register reports. Other
        // reports leave those static fields as they were.
        if (rbtnLeaveRegister.Checked || rbtnLeaveRegisterOther.Checked)
        {
            clsFunction.l_FromDate = txtLRFromDate.Text;
            clsFunction.l_ToDate = txtLRToDate.Text;
        }


        Session["CallingForm"] = "LeaveReport";
        // The report name comes from the first checked radio button in this order.
        if (rbtnLeaveCard.Checked)
        {
            Session["ReportName"] = "Leave Card";
        }
        else if (rbtnLeaveRegister.Checked)
        {
            Session["ReportName"] = "Leave Register";
        }
        else if (rbtnOpeningLeave.Checked)
        {
            Session["ReportName"] = "Leave Opening";
        }
        else if (rbtnConsumedLeave.Checked)
        {
            Session["ReportName"] = "Leave Consumed";
        }
        else if (rbtnBalanceLeave.Checked)
        {
            Session["ReportName"] = "Leave Balance";
        }
        else if (rbtnLeaveRegisterOther.Checked)
        {
            Session["ReportName"] = "Leave Register Other";
        }

        // The from-date is stored as a quoted SQL literal, with any single quotes doubled.
        Session["DateRange"] = "'" + txtFromDate.Text.Replace("'", "''") + "'";
        Session["Sorting"] = "Paycode";
        // Passing false lets the current request finish instead of ending the response at once.
        Response.Redirect("~/Report/ReportViewer.aspx", false);

    }




    /// <summary>
    /// The handler reads both register radio buttons, whichever control raised the event. For
    /// either register it shows the date panel and the leave dropdown and reloads the leave list
    /// with the matching type. For every other report it hides all three, so btnGenerate_Click
    /// stores no leave code.
    /// </summary>
    protected void rbtnLeaveCard_CheckedChanged(object sender, EventArgs e)
    {
        if (rbtnLeaveRegister.Checked || rbtnLeaveRegisterOther.Checked)
        {
            pnlLeaveRegister.Visible = true;
            lblLeave.Visible = true;
            ddlLeave.Visible = true;
            if (rbtnLeaveRegister.Checked)
            {
                LoadLeave("Leave");
            }
            else
            {
                LoadLeave("Other");
            }

            
        }
        else
        {
            lblLeave.Visible = false;
            ddlLeave.Visible = false;
            pnlLeaveRegister.Visible = false;
        }


    }
    /// <summary>
    /// Reloads the employee list with the search text. Reloaded items start unselected, so the
    /// "ALL" checkbox state is applied again.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        LoadEmployee(txtSearch.Text);
        CheckEmployeeALL(chkEmployeeALL.Checked);
    }
}
