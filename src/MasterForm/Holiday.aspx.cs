/*
 * Keeps holidays in tblHolidayEmp as one row per date and employee paycode, and lets the user add,
 * list, search, edit and delete them by date. The first load fills the company and department
 * check lists and binds the holiday list. Button1 then fills the employee check list from those
 * selections, and btnSave turns the chosen employees into one insert per paycode. Save and delete
 * both end by calling DataProcess.Process for the affected date and rebinding the list. Edit mode
 * is marked by btnUpdate being visible and btnSave hidden; clearInputControls returns the form to
 * insert mode.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Text;
using DBUtility;

public partial class MasterForm_Holiday : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs on every request, before any event handler, so the lock that the Edt command
        // puts on the date box lasts only until the next postback.
        txtHolidayDate.Enabled = true;

        // Without a UserPaycode in session the request goes to Default.aspx, and the return keeps
        // the rest of the load from running.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!Page.IsPostBack)
        {
            // The lists are filled before CheckCompanyALL and CheckDepartmentALL run, because
            // those only set Selected on items that already exist.
            LoadCompany();
            CheckCompanyALL(chkCompanyALL.Checked);
            LoadDepartment();
            CheckDepartmentALL(chkDepartmentALL.Checked);
            bindEmployeeDetailsToListView();
        }
    }
    protected void btn_Search_Click(object sender, EventArgs e)
    {
        // An empty search box leaves the current list as it is; btn_Search_All_Click is the way
        // back to the full list.
        if (txtSearch.Text != "")
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            // SELECT * returns one row per employee, so a holiday shows once for each paycode
            // here, unlike the DISTINCT default binding.
            string sql = "SELECT * FROM tblHolidayEmp WHERE Holiday like @Search";
            SqlCommand cmd = new SqlCommand(sql, conn);
            // The text is wrapped in wildcards, so "Diw" becomes "%Diw%" and matches it anywhere
            // in the Holiday column.
            cmd.Parameters.AddWithValue("@Search", "%" + txtSearch.Text + "%");
            if (cmd.Connection.State == ConnectionState.Closed)
            {
                cmd.Connection.Open();
            }

            lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
            lstViewEmployeeDetails.DataBind();
            cmd.Connection.Close();
        }
    }
    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }
    void LoadCompany()
    {
        SqlDataReader dr_Type;
        dr_Type = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblCompany order by CompanyCode");
        while (dr_Type.Read())
        {
            // Items are added as a plain string, so each item's Text and Value are both "code :
            // name", built from the first two columns. Later code gets the code back with
            // Split(':')[0].Trim().
            chklCompany.Items.Add(dr_Type[0].ToString().Trim() + " : " + dr_Type[1].ToString().Trim());
        }
        dr_Type.Close();
        dr_Type.Dispose();
    }

    void LoadDepartment()
    {
        string strSql;
        strSql = "Select * from tblDepartment where 1=1 ";
        // Session["LoginType"] must be set, or ToString throws. A Department Head sees only the
        // codes in Session["AuthDept"], whose text becomes the contents of the IN list.
        if (Session["LoginType"].ToString() == "Department Head")
        {
            strSql = strSql + " and DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
        }
        strSql = strSql + " order by DepartmentCode";
        SqlDataReader dr_Type;
        dr_Type = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        while (dr_Type.Read())
        {
            chklDepartment.Items.Add(dr_Type[0].ToString().Trim() + " : " + dr_Type[1].ToString().Trim());
        }
        dr_Type.Close();
        dr_Type.Dispose();
    }

    void CheckCompanyALL(bool checkALL)
    {
        foreach (ListItem drp in chklCompany.Items)
        {
            drp.Selected = checkALL;
        }
    }

    void CheckDepartmentALL(bool checkALL)
    {
        foreach (ListItem drp in chklDepartment.Items)
        {
            drp.Selected = checkALL;
        }
    }

    void CheckEmployeeALL(bool checkALL)
    {
        foreach (ListItem drp in chklEmployee.Items)
        {
            drp.Selected = checkALL;
        }
    }

    private static void AddListParameters(SqlCommand cmd, string prefix, List<string> values)
    {
        for (int i = 0; i < values.Count; i++)
        {
            cmd.Parameters.AddWithValue(prefix + i, values[i]);
        }
    }

    void bindEmployeeDetailsToListView()
    {
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // DISTINCT collapses the per-employee rows into one row per date and description. "where
        // 1=1" applies no filter.
        string sql = "SELECT Distinct Hdate, Holiday FROM tblHolidayEmp where 1=1";
        SqlCommand cmd = new SqlCommand(sql, conn);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }

        lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        cmd.Connection.Close();
    }

    void clearInputControls()
    {
        txtHolidayDescription.Text = string.Empty;
		txtHolidayDate.Text = string.Empty;
        // Showing Save and hiding Update puts the form back in insert mode after a save, an update
        // or a cancel.
        btnSave.Visible = true;
        btnUpdate.Visible = false;
    }

    private void deleteHoliday(string HDate)
    {
        StringBuilder sb = new StringBuilder();
        // The date from the list is parsed by clsFunction.StringToDateddMMyyyy and written as
        // yyyy-MM-dd. This deletes that date's rows for every employee at once.
        sb.Append("Delete from tblHolidayEmp where HDate = '" + clsFunction.StringToDateddMMyyyy(HDate).ToString("yyyy-MM-dd") + "' ");
        DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sb.ToString());
        // DataProcess.Process gets the same formatted date as both of its last two arguments,
        // after the rows are gone.
        DataProcess.Process("Y", "", clsFunction.StringToDateddMMyyyy(HDate).ToString("yyyy-MM-dd"), clsFunction.StringToDateddMMyyyy(HDate).ToString("yyyy-MM-dd"));
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Holiday Deleted.');", true);
        bindEmployeeDetailsToListView();
    }

    /// <summary>
    /// Only the first matching row is read, because every employee row for a date is expected to
    /// share one description. If no row matches, the form and buttons stay unchanged.
    /// </summary>
    public void bindHolidayDetailToEdit(string HDate1)
    {
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string sql = "SELECT * FROM tblHolidayEmp WHERE HDate=@DEPARTMENTCODE";
        SqlCommand cmd = new SqlCommand(sql, conn);
        cmd.Parameters.AddWithValue("@DEPARTMENTCODE", clsFunction.StringToDateddMMyyyy(HDate1).ToString("yyyy-MM-dd"));
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }

        SqlDataReader reader = cmd.ExecuteReader();
        if (reader.HasRows)
        {
            reader.Read();
            txtHolidayDescription.Text = reader["Holiday"].ToString();
            // The stored HDate is parsed again and shown as yyyy-MM-dd. That is the text the
            // update later sends as its key.
            txtHolidayDate.Text = clsFunction.StringToDateddMMyyyy(reader["HDate"].ToString()).ToString("yyyy-MM-dd");
            btnUpdate.Visible = true;
            btnSave.Visible = false;
        }
        cmd.Connection.Close();
    }

    /// <summary>
    /// The checks run in order and stop at the first failure, so the user sees one alert at a time.
    /// Date, description, at least one company and at least one department are always required.
    /// </summary>
    private bool ValidateForm()
    {
        if (txtHolidayDate.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Holiday Date');", true);
            txtHolidayDate.Focus();
            return false;
        }

        if (txtHolidayDescription.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Holiday Description');", true);
            txtHolidayDescription.Focus();
            return false;
        }
        bool blnSelect = false;
        foreach (ListItem drp in chklCompany.Items)
        {
            if (drp.Selected == true)
            {
                blnSelect = true;
            }
        }
        
        if (!blnSelect)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select atleast One Company');", true);
            return false;
        }

        
        blnSelect = false;
        foreach (ListItem drp in chklDepartment.Items)
        {
            if (drp.Selected == true)
            {
                blnSelect = true;
            }
        }

        if (!blnSelect)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select atleast One Department');", true);
            return false;
        }
       
        // Individual employees are required only when chkEmployeeALL is unchecked; otherwise the
        // save path finds employees from the companies and departments.
        if (!chkEmployeeALL.Checked)
        {
            blnSelect = false;
            foreach (ListItem drp in chklEmployee.Items)
            {
                if (drp.Selected == true)
                {
                    blnSelect = true;
                }
            }


            if (!blnSelect)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select atleast One Employee');", true);
                return false;
            }
            
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("Select Hdate from tblHolidayEmp where HDate = @HDate ");
        SqlConnection connCheck = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand cmdCheck = new SqlCommand(sb.ToString(), connCheck);
        // The raw date text is sent as the parameter. Any existing row for that date blocks the
        // save, whichever employees it belongs to.
        cmdCheck.Parameters.AddWithValue("@HDate", txtHolidayDate.Text);
        connCheck.Open();
        SqlDataReader dr_Type;
        // CloseConnection makes closing the reader also close connCheck, on both return paths.
        dr_Type = cmdCheck.ExecuteReader(CommandBehavior.CloseConnection);
        if (dr_Type.HasRows)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Holiday already Exists for the Date.');", true);
            dr_Type.Close();
            return false;
        }
        dr_Type.Close();
        return true;
    }

    /// <summary>
    /// Checking or clearing the box selects or clears every company item.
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

    /// <summary>
    /// CommandArgument holds the row's date string, which is the only key used for both commands.
    /// </summary>
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            case "Del":
                string HDate = Convert.ToString(e.CommandArgument);
                deleteHoliday(HDate);
                break;

            case "Edt":
                // The date box is disabled while editing because the update matches rows by that
                // same date text.
                this.txtHolidayDate.Enabled = false;
                string HDate1 = Convert.ToString(e.CommandArgument);
                bindHolidayDetailToEdit(HDate1);
                // The edited date is kept in hfSelectedRecord across the postback;
                // btnUpdate_Click1 clears it.
                hfSelectedRecord.Value = HDate1;
                break;
        }
    }

    protected void btnSave_Click1(object sender, EventArgs e)
    {
        if (!ValidateForm())
        {
            return;
        }

        StringBuilder sb;
        // With every employee chosen, paycodes are queried from the checked companies and
        // departments, not read from chklEmployee. Otherwise the checked chklEmployee items are
        // inserted directly.
        if (chkEmployeeALL.Checked)
        {
            string strCompany = "";
            List<string> lstCompany = new List<string>();
            foreach (ListItem drp in chklCompany.Items)
            {
                if (drp.Selected == true)
                {
                    // Placeholders are built alongside the values. Checking "01 : A" and "03 : C"
                    // gives "@Company0,@Company1,", and the next lines trim the last comma and
                    // wrap it as "tblCompany.CompanyCode in (@Company0,@Company1)".
                    strCompany = strCompany + "@Company" + lstCompany.Count + ",";
                    lstCompany.Add(drp.Value.Split(':')[0].Trim());
                }
            }
            if (strCompany == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select atleast One Company');", true);
                return;

            }
            strCompany = strCompany.Substring(0, strCompany.Length - 1);
            strCompany = "(" + strCompany + ")";
            
            strCompany = "tblCompany.CompanyCode in " + strCompany;

            string strDepartment = "";
            List<string> lstDepartment = new List<string>();
            foreach (ListItem drp in chklDepartment.Items)
            {
                if (drp.Selected == true)
                {
                    strDepartment = strDepartment + "@Department" + lstDepartment.Count + ",";
                    lstDepartment.Add(drp.Value.Split(':')[0].Trim());
                }
            }
            if (strDepartment == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select atleast One Department');", true);
                return;

            }
            strDepartment = strDepartment.Substring(0, strDepartment.Length - 1);
            strDepartment = "(" + strDepartment + ")";

            strDepartment = "tblDepartment.DepartmentCode in " + strDepartment;

            sb = new StringBuilder();
            // This joins employees to their company and department, so the IN filters can use
            // codes from either table.
            sb.Append("Select Paycode from tblEmployee, TblCompany, TblDepartment ");
            sb.Append(" where tblEmployee.CompanyCode = tblCompany.CompanyCode and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode ");
            if (strCompany != "")
            {
                sb.Append(" and " + strCompany);
            }
            if (strDepartment != "")
            {
                sb.Append(" and " + strDepartment);
            }

            SqlConnection connEmployee = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            SqlCommand cmdEmployee = new SqlCommand(sb.ToString(), connEmployee);
            // The parameters are added after the SQL text is built, using the same prefixes and
            // order as the placeholders.
            AddListParameters(cmdEmployee, "@Company", lstCompany);
            AddListParameters(cmdEmployee, "@Department", lstDepartment);
            connEmployee.Open();
            SqlDataReader dr_Type;
            dr_Type = cmdEmployee.ExecuteReader(CommandBehavior.CloseConnection);
            while (dr_Type.Read())
            {
                sb = new StringBuilder();
                sb.Append(" Insert into tblHolidayEmp (HDate, Holiday, Paycode ) Values ( ");
                sb.Append(" @HDate");
                sb.Append(" ,@Holiday");
                sb.Append(" ,@Paycode");
                sb.Append(" ) ");
                // Each insert opens its own connection because the employee reader keeps
                // connEmployee busy until it is closed. A second command on that connection would
                // fail unless multiple active result sets were enabled.
                using (SqlConnection connInsert = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
                using (SqlCommand cmdInsert = new SqlCommand(sb.ToString(), connInsert))
                {
                    cmdInsert.Parameters.AddWithValue("@HDate", txtHolidayDate.Text);
                    cmdInsert.Parameters.AddWithValue("@Holiday", txtHolidayDescription.Text);
                    cmdInsert.Parameters.AddWithValue("@Paycode", dr_Type[0].ToString());
                    connInsert.Open();
                    cmdInsert.ExecuteNonQuery();
                }
                
            }
            dr_Type.Close();

        }
        else
        {
            // The paycode is the part of each checked item's value before the colon.
            foreach (ListItem drp in chklEmployee.Items)
            {
                if (drp.Selected == true)
                {
                    sb = new StringBuilder();
                    sb.Append(" Insert into tblHolidayEmp (HDate, Holiday, Paycode ) Values ( ");
                    sb.Append(" @HDate");
                    sb.Append(" ,@Holiday");
                    sb.Append(" ,@Paycode");
                    sb.Append(" ) ");
                    using (SqlConnection connInsert = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
                    using (SqlCommand cmdInsert = new SqlCommand(sb.ToString(), connInsert))
                    {
                        cmdInsert.Parameters.AddWithValue("@HDate", txtHolidayDate.Text);
                        cmdInsert.Parameters.AddWithValue("@Holiday", txtHolidayDescription.Text);
                        cmdInsert.Parameters.AddWithValue("@Paycode", drp.Value.Split(':')[0].Trim());
                        connInsert.Open();
                        cmdInsert.ExecuteNonQuery();
                    }
                }
            }

        }
        
        // DataProcess.Process runs once, after all inserts, with the raw date text as both of its
        // last two arguments.
        DataProcess.Process("Y", "", txtHolidayDate.Text, txtHolidayDate.Text);
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Holiday Saved Successfully.');", true);
        // Clearing comes before rebinding, so the new holiday shows in the list while the form is
        // back in insert mode.
        clearInputControls();
        bindEmployeeDetailsToListView();
        
    }

    /// <summary>
    /// The date is both the value set and the match key, so only the description changes, for every
    /// employee row on that date. This handler does not call ValidateForm.
    /// </summary>
    protected void btnUpdate_Click1(object sender, EventArgs e)
    {
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string sql = "UPDATE tblHolidayEmp SET HDate=@DEPARTMENTCODE,HOLIDAY=@DEPARTMENTNAME WHERE HDate=@DEPARTMENTCODE";
        SqlCommand cmd = new SqlCommand(sql, conn);
        cmd.Parameters.AddWithValue("@DEPARTMENTCODE", txtHolidayDate.Text);
        cmd.Parameters.AddWithValue("@DEPARTMENTNAME", txtHolidayDescription.Text);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();

        clearInputControls();
        bindEmployeeDetailsToListView();
        btnSave.Visible = true;
        btnUpdate.Visible = false;
        hfSelectedRecord.Value = string.Empty;

    }

    protected void btnCancel_Click(object sender, EventArgs e)
    {
        clearInputControls();
    }
    /// <summary>
    /// Rebuilds the employee check list from scratch. A company or department filter applies only
    /// when its ALL box is unchecked; with ALL checked, employees from every company or department
    /// are listed.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        chklEmployee.Items.Clear();
        string strCompany = "";
        string strDepartment = "";
        List<string> lstCompany = new List<string>();
        List<string> lstDepartment = new List<string>();

       // When only some companies are wanted, at least one must be checked, or an alert is shown
       // and the list stays empty.
       if (!chkCompanyALL.Checked)
        {
            foreach (ListItem drp in chklCompany.Items)
            {
                if (drp.Selected == true)
                {
                    strCompany = strCompany + "@Company" + lstCompany.Count + ",";
                    lstCompany.Add(drp.Value.Split(':')[0].Trim());
                }
            }
            if (strCompany == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select atleast One Company');", true);
                return;

            }
            strCompany = strCompany.Substring(0, strCompany.Length - 1);
            strCompany = "(" + strCompany + ")";

            strCompany = "tblCompany.CompanyCode in " + strCompany;
        }
        if (!chkDepartmentALL.Checked)
        {
            foreach (ListItem drp in chklDepartment.Items)
            {
                if (drp.Selected == true)
                {
                    strDepartment = strDepartment + "@Department" + lstDepartment.Count + ",";
                    lstDepartment.Add(drp.Value.Split(':')[0].Trim());
                }
            }
            if (strDepartment == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select atleast One Department');", true);
                return;

            }
            strDepartment = strDepartment.Substring(0, strDepartment.Length - 1);
            strDepartment = "(" + strDepartment + ")";

            strDepartment = "tblDepartment.DepartmentCode in " + strDepartment;
        }

        StringBuilder sb;


        sb = new StringBuilder();
        sb.Append("Select Paycode , EmpName from tblEmployee, TblCompany, TblDepartment ");
        sb.Append(" where tblEmployee.CompanyCode = tblCompany.CompanyCode and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode ");
        if (txtSearch0.Text != "")
        {
            // One @Search parameter serves both LIKE tests, matching paycode or name.
            sb.Append(" and ( Paycode like @Search or EmpName like @Search) ");
        }
        
        if (!chkCompanyALL.Checked && strCompany != "")
        {
            sb.Append(" and " + strCompany);
        }
        if (!chkDepartmentALL.Checked && strDepartment != "")
        {
            sb.Append(" and " + strDepartment);
        }

        SqlConnection connEmployee = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand cmdEmployee = new SqlCommand(sb.ToString(), connEmployee);
        if (txtSearch0.Text != "")
        {
            cmdEmployee.Parameters.AddWithValue("@Search", "%" + txtSearch0.Text + "%");
        }
        AddListParameters(cmdEmployee, "@Company", lstCompany);
        AddListParameters(cmdEmployee, "@Department", lstDepartment);
        connEmployee.Open();
        SqlDataReader dr_Type;
        dr_Type = cmdEmployee.ExecuteReader(CommandBehavior.CloseConnection);
        // HasRows is read before any row is consumed, so Panel40 is shown only when at least one
        // employee matched.
        if (dr_Type.HasRows)
        {
            Panel40.Visible = true;
        }
        else
        {
            Panel40.Visible = false;
        }
        while (dr_Type.Read())
        {
            // Items take the same "code : name" form as the company and department lists, so the
            // save path can split out the paycode.
            chklEmployee.Items.Add(dr_Type[0].ToString().Trim() + " : " + dr_Type[1].ToString().Trim());
        }
        dr_Type.Close();

        // Afterwards every employee is checked and chkEmployeeALL is set. A save right away takes
        // the branch that queries paycodes from the checked companies and departments, not from
        // this list.
        chkEmployeeALL.Checked = true;
        CheckEmployeeALL(true);
    }
    protected void chkEmployeeALL_CheckedChanged(object sender, EventArgs e)
    {
        // Panel40 stays hidden while every employee is chosen. Clearing the box shows it, with
        // every item cleared, so employees can be picked one by one.
        if (chkEmployeeALL.Checked)
        {
            Panel40.Visible = false;
            CheckEmployeeALL(true);
        }
        else
        {
            Panel40.Visible = true;
            CheckEmployeeALL(false);
        }
    }
}
