/*
 * Employee master page: lists employees and adds, edits or deletes one employee together with the
 * shift rules stored in tblEmployeeShiftMaster. Page_Load fills every drop-down once, either from
 * a table as "code : name" text or from a fixed list. Save and update later split that text at ':'
 * to get the code back, and edit rebuilds it to find the item. Saving writes tblEmployee, then the
 * shift row, then the punch flags, alternate off days and login row, and finally calls
 * DataProcess.CreateRegister for a date range. GetReader and RunCommand carry every parameterised
 * statement.
 */
using System;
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

public partial class MasterForm_Employee : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // This is set on every request, so the card number box is editable both when adding and
        // when editing.
        txtPresentCardNo.Enabled = true;
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx"); return;
        }
        // The order matters. clearInputControls selects fixed indexes such as 1 in the company,
        // department, section, grade, category and shift lists, so it must run after those lists
        // are filled. Each of those source tables needs at least one row for index 1 to exist.
        if (!Page.IsPostBack)
        {
            this.bindEmployeeDetailsToListView();
            this.LoadActive();
            this.LoadCompany();
            this.LoadDepartment();
            this.LoadSection();
            this.LoadGrade();
            this.LoadCategory();
            this.LoadSex();
            this.LoadBloodGroup();
            this.LoadMaritalStatus();
            this.LoadPunchRequired();
            this.LoadShiftType();
            this.LoadShift();
            this.LoadWeeklyOff();
            // The page opens on the first tab after a fresh load.
            this.clearInputControls(); TabContainer2.ActiveTab = TabPanel1;
        }
    }

    protected void btn_Search_Click(object sender, EventArgs e)
    {
        // Empty search text does nothing. Matches on paycode or name anywhere in the text. Sr
        // numbers rows in whatever order the server produces, and the final ORDER BY Active DESC
        // puts 'Y' before 'N', so active employees come first.
        if (txtSearch.Text != "")
        {
            SqlConnection MyConn1 = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            // Style 103 in Convert formats DateOfJoin as dd/mm/yyyy text for display.
            string st = "SELECT ROW_NUMBER() OVER(ORDER BY (SELECT 1)) AS Sr,Active,PresentCardNo, Paycode, EmpName, GuardianName, Convert(varchar(10),DateOfJoin,103) as DateOfJoin, CompanyName, DepartmentName";
            st += " FROM tblEmployee, tblCompany, tblDepartment";
            // The tables are joined through the WHERE clause, so employees whose company or
            // department code has no master row are left out of the list.
            st += " where tblEmployee.CompanyCode = tblCompany.CompanyCode and tblEmployee.departmentCode = tblDepartment.DepartmentCode ";
            st = st + " and (PAYCODE like @Search or EmpName Like @Search) ";
            // AuthDept and AuthComp each hold ALL, an empty string, or a list placed as written
            // inside IN (...); ALL or empty means no filter. For example, 'C01','C02' adds "and
            // tblEmployee.CompanyCode in ('C01','C02')".
            if (Session["AuthDept"].ToString() != "ALL" & Session["AuthDept"].ToString() != "")
            {
                st = st + " and tblEmployee.DepartmentCode in (" + Session["AuthDept"] + ")";
            }
            if (Session["AuthComp"].ToString() != "ALL" & Session["AuthComp"].ToString() != "")
            {
                st = st + " and tblEmployee.CompanyCode in (" + Session["AuthComp"] + ")";
            }
            st = st + " Order by Active DESC";
            SqlCommand MyCmd1 = new SqlCommand(st, MyConn1);
            MyCmd1.Parameters.AddWithValue("@Search", "%" + txtSearch.Text + "%");
            if (MyCmd1.Connection.State == ConnectionState.Closed)
            {
                MyCmd1.Connection.Open();
            }
            // The list reads the reader during DataBind, which is why the connection is closed
            // only afterwards.
            lstViewEmployeeDetails.DataSource = MyCmd1.ExecuteReader();
            lstViewEmployeeDetails.DataBind();
            MyCmd1.Connection.Close();
        }
    }

    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        this.bindEmployeeDetailsToListView();
    }

    /// <summary>
    /// Items are plain "code : name" text with no separate value. The first two columns of
    /// tblCompany are read by position, so they must be code and name in that order. Index 0 is the
    /// placeholder that ValidateForm and update reject.
    /// </summary>
    private void LoadCompany()
    {
        this.ddlCompany.Items.Clear();
        ddlCompany.Items.Add("Select Company");
        string st = "SELECT * FROM tblCompany where 1 = 1 ";
        // The company choices are limited by AuthComp in the same way as the employee list.
        if (Session["AuthComp"].ToString() != "ALL" & Session["AuthComp"].ToString() != "")
        {
            st = st + " and CompanyCode in (" + Session["AuthComp"] + ")";
        }
        var PreObj = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, st);
        while (PreObj.Read())
        {
            this.ddlCompany.Items.Add(PreObj[0].ToString().Trim() + " : " + PreObj[1].ToString().Trim());
        }
        PreObj.Close();
        this.ddlCompany.SelectedIndex = 0;
    }

    /// <summary>
    /// Same pattern as LoadCompany, but no AuthDept filter is applied here, so every department is
    /// offered.
    /// </summary>
    private void LoadDepartment()
    {
        this.ddlDepartment.Items.Clear();
        ddlDepartment.Items.Add("Select Department");
        var PreObj = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblDepartment");
        while (PreObj.Read())
        {
            this.ddlDepartment.Items.Add(PreObj[0].ToString().Trim() + " : " + PreObj[1].ToString().Trim());
        }
        PreObj.Close();
        this.ddlDepartment.SelectedIndex = 0;
    }

    /// <summary>
    /// The section list is filled from tblDivision, and the chosen code is saved as DivisionCode.
    /// </summary>
    private void LoadSection()
    {
        this.ddlSection.Items.Clear();
        ddlSection.Items.Add("Select Section");
        var PreObj = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblDivision");
        while (PreObj.Read())
        {
            this.ddlSection.Items.Add(PreObj[0].ToString().Trim() + " : " + PreObj[1].ToString().Trim());
        }
        PreObj.Close();
        this.ddlSection.SelectedIndex = 0;
    }

    private void LoadGrade()
    {
        this.ddlGrade.Items.Clear();
        ddlGrade.Items.Add("Select Grade");
        var PreObj = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblGrade");
        while (PreObj.Read())
        {
            this.ddlGrade.Items.Add(PreObj[0].ToString().Trim() + " : " + PreObj[1].ToString().Trim());
        }
        PreObj.Close();
        this.ddlGrade.SelectedIndex = 0;
    }

    /// <summary>
    /// Category codes are saved to the CAT column and read back from it on edit.
    /// </summary>
    private void LoadCategory()
    {
        this.ddlCategory.Items.Clear();
        ddlCategory.Items.Add("Select Category");
        var PreObj = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblCatagory");
        while (PreObj.Read())
        {
            this.ddlCategory.Items.Add(PreObj[0].ToString().Trim() + " : " + PreObj[1].ToString().Trim());
        }
        PreObj.Close();
        this.ddlCategory.SelectedIndex = 0;
    }

    /// <summary>
    /// The first letter of the chosen text, Y or N, is what gets stored as ACTIVE.
    /// </summary>
    private void LoadActive()
    {
        this.ddlActive.Items.Clear();
        ddlActive.Items.Add("YES");
        ddlActive.Items.Add("NO");
        this.ddlActive.SelectedIndex = 0;
    }

    private void LoadMaritalStatus()
    {
        this.ddlMaritalStatus.Items.Clear();
        ddlMaritalStatus.Items.Add("Single");
        ddlMaritalStatus.Items.Add("Married");
        this.ddlMaritalStatus.SelectedIndex = 0;
    }

    /// <summary>
    /// The text is stored as shown. Both "N/A" and "NA" are offered, so a stored value in either
    /// form can be selected on edit.
    /// </summary>
    private void LoadBloodGroup()
    {
        this.ddlBllodGroup.Items.Clear();
        ddlBllodGroup.Items.Add("N/A");
        ddlBllodGroup.Items.Add("NA");
        ddlBllodGroup.Items.Add("A+");
        ddlBllodGroup.Items.Add("A-");
        ddlBllodGroup.Items.Add("B+");
        ddlBllodGroup.Items.Add("B-");
        ddlBllodGroup.Items.Add("AB+");
        ddlBllodGroup.Items.Add("AB-");
        ddlBllodGroup.Items.Add("O+");
        ddlBllodGroup.Items.Add("O-");
        this.ddlBllodGroup.SelectedIndex = 0;
    }

    /// <summary>
    /// Sex is stored as the first letter of the text: N, M, F or O. bindEmployeeDetailToEdit maps
    /// these back. The default, index 1, is Male.
    /// </summary>
    private void LoadSex()
    {
        this.ddlSex.Items.Clear();
        ddlSex.Items.Add("N/A");
        ddlSex.Items.Add("Male");
        ddlSex.Items.Add("Fe-Male");
        ddlSex.Items.Add("Other");
        this.ddlSex.SelectedIndex = 1;
    }

    /// <summary>
    /// The default, index 2, is Multiple Punch. UpdatePunchRequiredinaDay turns the choice into
    /// four Y/N flags.
    /// </summary>
    private void LoadPunchRequired()
    {
        this.ddlPunchRequiredinaDay.Items.Clear();
        ddlPunchRequiredinaDay.Items.Add("Single Punch");
        ddlPunchRequiredinaDay.Items.Add("Two Punch");
        ddlPunchRequiredinaDay.Items.Add("Multiple Punch");
        ddlPunchRequiredinaDay.Items.Add("Ignore");
        this.ddlPunchRequiredinaDay.SelectedIndex = 2;
    }

    /// <summary>
    /// The first letter is stored as SHIFTTYPE, so Fixed gives F and Ignore gives I. Index 0 is the
    /// placeholder that is rejected, and the default is Fixed.
    /// </summary>
    private void LoadShiftType()
    {
        this.ddlShiftType.Items.Clear();
        ddlShiftType.Items.Add("Select Shift Type");
        ddlShiftType.Items.Add("Fixed");
        ddlShiftType.Items.Add("Ignore");
        this.ddlShiftType.SelectedIndex =1;
    }

    /// <summary>
    /// Only column 0 is used, so the item text is the shift code, which is saved unchanged. The
    /// default, index 1, is the first shift in the table.
    /// </summary>
    private void LoadShift()
    {
        this.ddlShift.Items.Clear();
        ddlShift.Items.Add("Select Shift");
        var PreObj = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblShiftMaster");
        while (PreObj.Read())
        {
            this.ddlShift.Items.Add(PreObj[0].ToString().Trim());
        }
        PreObj.Close();
        this.ddlShift.SelectedIndex = 1;
    }

    /// <summary>
    /// Only the first three letters are stored: Sunday gives Sun, NON stays NON, and N/A stays N/A.
    /// The first list defaults to Sunday and the second to NON.
    /// </summary>
    private void LoadWeeklyOff()
    {
        this.ddlFirstWeeklyOff.Items.Clear();
        ddlFirstWeeklyOff.Items.Add("NON");
        ddlFirstWeeklyOff.Items.Add("Sunday");
        ddlFirstWeeklyOff.Items.Add("Monday");
        ddlFirstWeeklyOff.Items.Add("Tuesday");
        ddlFirstWeeklyOff.Items.Add("Wednesday");
        ddlFirstWeeklyOff.Items.Add("Thursday");
        ddlFirstWeeklyOff.Items.Add("Friday");
        ddlFirstWeeklyOff.Items.Add("Saturday");
        ddlFirstWeeklyOff.Items.Add("N/A");
        this.ddlFirstWeeklyOff.SelectedIndex = 1;


        this.ddlSecondWeeklyOff.Items.Clear();
        ddlSecondWeeklyOff.Items.Add("NON");
        ddlSecondWeeklyOff.Items.Add("Sunday");
        ddlSecondWeeklyOff.Items.Add("Monday");
        ddlSecondWeeklyOff.Items.Add("Tuesday");
        ddlSecondWeeklyOff.Items.Add("Wednesday");
        ddlSecondWeeklyOff.Items.Add("Thursday");
        ddlSecondWeeklyOff.Items.Add("Friday");
        ddlSecondWeeklyOff.Items.Add("Saturday");
        ddlSecondWeeklyOff.Items.Add("N/A");
        this.ddlSecondWeeklyOff.SelectedIndex = 0;
    }

    /// <summary>
    /// Builds the alternate-off-day string from the five checkboxes in order. For example, ticking
    /// the second and fourth gives "24", and ticking none gives an empty string.
    /// bindEmployeeDetailToEdit reads the string back one character at a time.
    /// </summary>
    private String GetSecondOffDaysString()
    {
        String strData = "";
        if (this.chkSW1.Checked == true)
        {
            strData = strData + "1";
        }
        if (this.chkSW2.Checked == true)
        {
            strData = strData + "2";
        }
        if (this.chkSW3.Checked == true)
        {
            strData = strData + "3";
        }
        if (this.chkSW4.Checked == true)
        {
            strData = strData + "4";
        }
        if (this.chkSW5.Checked == true)
        {
            strData = strData + "5";
        }
        return strData;
    }

    /// <summary>
    /// Checks used only when adding; update has its own shorter set. Each failure registers an
    /// alert under the key myalert, focuses the field and returns false at the first problem found.
    /// The order is: leaving fields for an inactive employee, required text, non-zero numeric
    /// codes, drop-down choices, unique card number and paycode, and finally the employee count
    /// limit.
    /// </summary>
    private Boolean ValidateForm()
    {
        // For an employee marked NO, resign date, leaving remark and last working date are all
        // required.
        if (ddlActive.Text == "NO")
        {
            if (txtResignDate.Text == "")
            {
                String csname1 = "myalert";
                Type cstype = this.GetType();

                ClientScriptManager cs = Page.ClientScript;

                // IsStartupScriptRegistered stops a second script with the same key in one
                // request. Because each branch returns at once, only one alert is ever registered
                // here.
                if (!cs.IsStartupScriptRegistered(cstype, csname1))
                {
                    String cstext1 = "alert('Present enter resign Date.');";
                    cs.RegisterStartupScript(cstype, csname1, cstext1, true);
                }
                this.txtResignDate.Focus();
                return false;
            }

            if (txtLeavingRemark.Text == "")
            {
                String csname1 = "myalert";
                Type cstype = this.GetType();

                ClientScriptManager cs = Page.ClientScript;

                if (!cs.IsStartupScriptRegistered(cstype, csname1))
                {
                    String cstext1 = "alert('Present enter Leaving Remark.');";
                    cs.RegisterStartupScript(cstype, csname1, cstext1, true);
                }
                this.txtLeavingRemark.Focus();
                return false;
            }

            if (txtLastWorkingDate.Text == "")
            {
                String csname1 = "myalert";
                Type cstype = this.GetType();

                ClientScriptManager cs = Page.ClientScript;

                if (!cs.IsStartupScriptRegistered(cstype, csname1))
                {
                    String cstext1 = "alert('Present enter Last Working Date.');";
                    cs.RegisterStartupScript(cstype, csname1, cstext1, true);
                }
                this.txtLastWorkingDate.Focus();
                return false;
            }
        }

        if (txtPresentCardNo.Text.Trim() == "")
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Present Card No can not be empty.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.txtPresentCardNo.Focus();
            return false;
        }
        if (txtPaycode.Text.Trim() == "")
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Paycode can not be empty.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.txtPaycode.Focus();
            return false;
        }
        // Zero is refused only when the text parses as a number, so "0000" fails while "A0" passes
        // this step. Text that does not parse skips the check entirely.
        String st = txtPresentCardNo.Text.Trim();
        long n;
        if (long.TryParse(st, out n))
        {
            if (long.Parse(st) == 0)
            {
                String csname1 = "myalert";
                Type cstype = this.GetType();

                ClientScriptManager cs = Page.ClientScript;

                if (!cs.IsStartupScriptRegistered(cstype, csname1))
                {
                    String cstext1 = "alert('Present Card No can not be 0.');";
                    cs.RegisterStartupScript(cstype, csname1, cstext1, true);
                }
                this.txtPresentCardNo.Focus();
                return false;
            }
        }

        // The paycode gets the same zero rule as the card number.
        st = txtPaycode.Text.Trim();
        if (long.TryParse(st, out n))
        {
            if (long.Parse(txtPaycode.Text.Trim()) == 0)
            {
                String csname1 = "myalert";
                Type cstype = this.GetType();

                ClientScriptManager cs = Page.ClientScript;

                if (!cs.IsStartupScriptRegistered(cstype, csname1))
                {
                    String cstext1 = "alert('Paycode can not be 0.');";
                    cs.RegisterStartupScript(cstype, csname1, cstext1, true);
                }
                this.txtPaycode.Focus();
                return false;
            }
        }

        if (txtEmpName.Text.Trim() == "")
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Employee Name can not be empty.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.txtEmpName.Focus();
            return false;
        }

        // Every table-filled list must have a real entry chosen; index 0 is the placeholder added
        // first.
        if (ddlCompany.SelectedIndex == 0)
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Please Select Company.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.ddlCompany.Focus();
            return false;
        }
        if (ddlDepartment.SelectedIndex == 0)
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Please Select Department.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.ddlDepartment.Focus();
            return false;
        }
        if (ddlSection.SelectedIndex == 0)
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Please Select Section.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.ddlSection.Focus();
            return false;
        }
        if (ddlGrade.SelectedIndex == 0)
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Please Select Grade.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.ddlGrade.Focus();
            return false;
        }
        if (ddlCategory.SelectedIndex == 0)
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Please Select Category.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.ddlCategory.Focus();
            return false;
        }
        // Index 0 of the shift type list is "Select Shift Type", so only Fixed or Ignore pass.
        if (ddlShiftType.SelectedIndex == 0)
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Please Select Shift Type.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.ddlShiftType.Focus();
            return false;
        }
        if (ddlShift.SelectedIndex == 0)
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Please Select Shift.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.ddlShift.Focus();
            return false;
        }
        // Card numbers are stored left-padded with zeros to 8 characters, so the lookup pads the
        // same way; 123 is searched as 00000123.
        var PreObj = GetReader("Select * from tblEmployee where PresentCardNo = @PresentCardNo", new SqlParameter("@PresentCardNo", this.txtPresentCardNo.Text.PadLeft(8, '0')));
        if (PreObj.HasRows)
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Present Card Number Already Exists.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.txtPresentCardNo.Focus();
            PreObj.Close();
            return false;
        }
        PreObj.Close();
        // The paycode is compared as typed, without trimming, which matches what save writes.
        PreObj = GetReader("Select * from tblEmployee where Paycode = @Paycode", new SqlParameter("@Paycode", this.txtPaycode.Text));
        if (PreObj.HasRows)
        {
            String csname1 = "myalert";
            Type cstype = this.GetType();

            ClientScriptManager cs = Page.ClientScript;

            if (!cs.IsStartupScriptRegistered(cstype, csname1))
            {
                String cstext1 = "alert('Paycode already exists.');";
                cs.RegisterStartupScript(cstype, csname1, cstext1, true);
            }
            this.txtPresentCardNo.Focus();
            PreObj.Close();
            return false;
        }
        PreObj.Close();

        // This counts every employee row, active or not, against clsFunction.lngEmployeeNumber.
        // Once the count reaches that number, for example 500 rows against a limit of 500, no more
        // employees can be added.
        PreObj = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select Count(*) from tblEmployee");
        while (PreObj.Read())
        {
            if (long.Parse(PreObj[0].ToString()) >= clsFunction.lngEmployeeNumber)
            {
                String csname1 = "myalert";
                Type cstype = this.GetType();

                ClientScriptManager cs = Page.ClientScript;

                if (!cs.IsStartupScriptRegistered(cstype, csname1))
                {
                    String cstext1 = "alert('You can not add more than " + clsFunction.lngEmployeeNumber + " Employee in Employee Master. Please contact to Vendor. ' );";
                    cs.RegisterStartupScript(cstype, csname1, cstext1, true);
                }
                return false;
            }
        }
        PreObj.Close();



        return true;
    }

    /// <summary>
    /// Sets the four punch-mode flags on the employee's shift row so that exactly one is Y. For
    /// example, Two Punch gives isPunchAll N, InOnly N, TWO Y and isOutWork N. It only updates, so
    /// the shift row must already exist; that is why save calls it after inserting into
    /// tblEmployeeShiftMaster.
    /// </summary>
    private void UpdatePunchRequiredinaDay()
    {
        string st = "";
        if (ddlPunchRequiredinaDay.Text == "Ignore")
        {
            st = "Update tblEMployeeShiftMaster Set isPunchAll = 'Y' where Paycode = @Paycode";
        }
        else
        {
            st = "Update tblEMployeeShiftMaster Set isPunchAll = 'N' where Paycode = @Paycode";
        }
        // Each flag is written by its own statement on its own connection.
        RunCommand(st, new SqlParameter("@Paycode", txtPaycode.Text));

        if (ddlPunchRequiredinaDay.Text == "Single Punch")
        {
            st = "Update tblEMployeeShiftMaster Set InOnly = 'Y' where Paycode = @Paycode";
        }
        else
        {
            st = "Update tblEMployeeShiftMaster Set InOnly = 'N' where Paycode = @Paycode";
        }
        RunCommand(st, new SqlParameter("@Paycode", txtPaycode.Text));


        if (ddlPunchRequiredinaDay.Text == "Two Punch")
        {
            st = "Update tblEMployeeShiftMaster Set TWO = 'Y' where Paycode = @Paycode";
        }
        else
        {
            st = "Update tblEMployeeShiftMaster Set TWO = 'N' where Paycode = @Paycode";
        }
        RunCommand(st, new SqlParameter("@Paycode", txtPaycode.Text));

        if (ddlPunchRequiredinaDay.Text == "Multiple Punch")
        {
            st = "Update tblEMployeeShiftMaster Set isOutWork = 'Y' where Paycode = @Paycode";
        }
        else
        {
            st = "Update tblEMployeeShiftMaster Set isOutWork = 'N' where Paycode = @Paycode";
        }

        RunCommand(st, new SqlParameter("@Paycode", txtPaycode.Text));
    }

    /// <summary>
    /// Full list. Sr numbers rows by card number, and the result is sorted the same way. The
    /// AuthDept and AuthComp filters work as in the search.
    /// </summary>
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection MyConn1 = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string st = "SELECT ROW_NUMBER() OVER(ORDER BY PresentCardNo) AS Sr,Active,PresentCardNo, Paycode, EmpName, GuardianName, Convert(varchar(10),DateOfJoin,103) as DateOfJoin, CompanyName, DepartmentName";
        st += " FROM tblEmployee, tblCompany, tblDepartment";
        st += " where tblEmployee.CompanyCode = tblCompany.CompanyCode and tblEmployee.departmentCode = tblDepartment.DepartmentCode ";
        if (Session["AuthDept"].ToString() != "ALL" & Session["AuthDept"].ToString() != "")
        {
            st = st + " and tblEmployee.DepartmentCode in (" + Session["AuthDept"] + ")";
        }
        if (Session["AuthComp"].ToString() != "ALL" & Session["AuthComp"].ToString() != "")
        {
            st = st + " and tblEmployee.CompanyCode in (" + Session["AuthComp"] + ")";
        }

        st = st + " Order by PresentCardNo";
        SqlCommand MyCmd1 = new SqlCommand(st, MyConn1);
        if (MyCmd1.Connection.State == ConnectionState.Closed)
        {
            MyCmd1.Connection.Open();
        }
        lstViewEmployeeDetails.DataSource = MyCmd1.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        MyCmd1.Connection.Close();
    }

    /// <summary>
    /// Resets to defaults rather than blanks. Table-filled lists jump to index 1, the first real
    /// entry, so a new record starts with valid choices, and the time fields start at 00:00. It
    /// also re-enables the paycode box that Edt disables and shows Save instead of Update.
    /// </summary>
    private void clearInputControls()
    {
        this.txtPaycode.Text = string.Empty;
        this.txtWebPassword.Text = string.Empty;
        this.txtPresentCardNo.Text = String.Empty;
        this.ddlActive.SelectedIndex = 0;
        this.pnlLeaving.Visible = false;

        this.txtEmpName.Text = "";
        this.txtGuardianName.Text = "";
        this.ddlCompany.SelectedIndex = 1;
        this.ddlDepartment.SelectedIndex = 1;
        this.ddlSection.SelectedIndex = 1;
        this.ddlGrade.SelectedIndex = 1;
        this.ddlCategory.SelectedIndex = 1;
        this.txtEmail.Text = "";
        this.txtQualification.Text = "";
        this.txtDateofJoin.Text = "";
        this.txtDateOfBirth.Text = "";
        this.ddlBllodGroup.SelectedIndex = 0;
        this.ddlMaritalStatus.SelectedIndex = 0;
        this.ddlSex.SelectedIndex = 0;
        this.txtBankName.Text = "";
        this.txtBankAccountNumber.Text = "";
        this.txtPermanentAddress.Text = "";
        this.txtPermanentPhoneNumber.Text = "";
        this.txtPresentAddress.Text = "";
        this.txtPresentPhoneNumber.Text = "";
        this.txtMobile.Text = "";
        this.txtLateArrival.Text = "00:00";
        this.txtEarlyDeparture.Text = "00:00";
        this.chkTimeLoss.Checked = false;
        this.chkHalfDayMarking.Checked = false;
        this.txtHalfDayDuration.Text = "00:00";
        this.ddlPunchRequiredinaDay.SelectedIndex = 2;
        this.chkOverTime.Checked = false;
        this.chkRTC.Checked = false;
        this.ddlShiftType.SelectedIndex = 1;
        this.ddlShift.SelectedIndex = 1; 
        this.ddlFirstWeeklyOff.SelectedIndex = 1;
        this.ddlSecondWeeklyOff.SelectedIndex = 0;
        this.chkSW1.Checked = false;
        this.chkSW2.Checked = false;
        this.chkSW3.Checked = false;
        this.chkSW4.Checked = false;
        this.chkSW5.Checked = false;
        // The paycode box is disabled only while editing, because update uses it as the key.
        this.txtPaycode.Enabled = true;
        this.chkEmployeeLogin.Checked = false;
        this.btnSave.Visible = true;
        this.btnUpdate.Visible = false;

    }

    private void deleteEmployee(string PAYCODE)
    {
        PAYCODE = PAYCODE.Trim();
        string sqlString = "Delete from tblEmployee Where Paycode = @Paycode;";
        sqlString = sqlString + " Delete from tblEmployeeShiftMaster Where Paycode = @Paycode;";
        sqlString = sqlString + " Delete from tblTimeRegister Where Paycode = @Paycode;";
        sqlString = sqlString + " Delete from MachineRawPunch Where Paycode = @Paycode;";
        RunCommand(sqlString, new SqlParameter("@Paycode", PAYCODE));
        this.bindEmployeeDetailsToListView();
    }
    /// <summary>
    /// Fills every control from the employee row and then from the shift row, then shows Update.
    /// Missing rows leave the controls untouched, except the login checkbox, which is set either
    /// way.
    /// </summary>
    public void bindEmployeeDetailToEdit(string PAYCODE1)
    {
        var PreObj1 = GetReader("Select * from tblEmployee where Paycode = @Paycode", new SqlParameter("@Paycode", PAYCODE1));
        if (PreObj1.HasRows)
        {
            PreObj1.Read();
            // Any Active value other than Y shows as NO, but the leaving panel opens only for N.
            this.ddlActive.Text = PreObj1["Active"].ToString() == "Y" ? "YES" : "NO";
            if (PreObj1["Active"].ToString() == "N")
            {
                this.pnlLeaving.Visible = true;
                if (PreObj1["LeavingDate"].ToString() != "")
                {
                    // Stored dates are read as text, passed to clsFunction.StringToDateddMMyyyy
                    // and written as yyyy-MM-dd. Save and update send the dates back in that same
                    // form.
                    txtLastWorkingDate.Text = clsFunction.StringToDateddMMyyyy(PreObj1["LeavingDate"].ToString()).ToString("yyyy-MM-dd");
                }
                txtLeavingRemark.Text = PreObj1["LeavingReason"].ToString();
                if (PreObj1["ResignDate"].ToString() != "")
                {
                    txtResignDate.Text = clsFunction.StringToDateddMMyyyy(PreObj1["ResignDate"].ToString()).ToString("yyyy-MM-dd");
                }
            }
            this.txtPresentCardNo.Text = PreObj1["PRESENTCARDNO"].ToString().Trim();
            this.txtPaycode.Text = PreObj1["Paycode"].ToString().Trim();
            this.txtEmpName.Text = PreObj1["EmpName"].ToString().Trim();
            this.txtGuardianName.Text = PreObj1["GuardianName"].ToString().Trim();
            // The item is found by rebuilding the "code : name" text from the stored code and the
            // name that clsGetData.getName returns. If no item has that text, IndexOf gives -1,
            // which clears the selection.
            this.ddlCompany.SelectedIndex = this.ddlCompany.Items.IndexOf(this.ddlCompany.Items.FindByText(PreObj1["CompanyCode"].ToString().Trim() + " : " + clsGetData.getName(PreObj1["CompanyCode"].ToString().Trim(), "Company").Trim()));
            this.ddlDepartment.SelectedIndex = this.ddlDepartment.Items.IndexOf(this.ddlDepartment.Items.FindByText(PreObj1["DepartmentCode"].ToString().Trim() + " : " + clsGetData.getName(PreObj1["DepartmentCode"].ToString().Trim(), "Department").Trim()));
            this.ddlSection.SelectedIndex = this.ddlSection.Items.IndexOf(this.ddlSection.Items.FindByText(PreObj1["DivisionCode"].ToString().Trim() + " : " + clsGetData.getName(PreObj1["DivisionCode"].ToString().Trim(), "Section").Trim()));
            this.ddlGrade.SelectedIndex = this.ddlGrade.Items.IndexOf(this.ddlGrade.Items.FindByText(PreObj1["GradeCode"].ToString().Trim() + " : " + clsGetData.getName(PreObj1["GradeCode"].ToString().Trim(), "Grade").Trim()));
            this.ddlCategory.SelectedIndex = this.ddlCategory.Items.IndexOf(this.ddlCategory.Items.FindByText(PreObj1["CAT"].ToString().Trim() + " : " + clsGetData.getName(PreObj1["CAT"].ToString().Trim(), "Category").Trim()));
            this.txtEmail.Text = PreObj1["E_MAIL1"].ToString().Trim();
            this.txtQualification.Text = PreObj1["QUALIFICATION"].ToString().Trim();

            this.txtDateofJoin.Text = clsFunction.StringToDateddMMyyyy(PreObj1["DateOfJoin"].ToString()).ToString("yyyy-MM-dd");
            // An empty DateOfBirth leaves the box as it was.
            if (PreObj1["DateOfBirth"].ToString() != "")
            {
                this.txtDateOfBirth.Text = clsFunction.StringToDateddMMyyyy(PreObj1["DateOfBirth"].ToString()).ToString("yyyy-MM-dd");
            }

            // Setting Text selects the item whose value equals the stored blood group text.
            this.ddlBllodGroup.Text = PreObj1["BLOODGROUP"].ToString().Trim();
            // ISMARRIED holds S or M; any other value leaves the list on its previous choice.
            if (PreObj1["ISMARRIED"].ToString().Trim() == "S")
            {
                this.ddlMaritalStatus.Text = "Single";
            }
            if (PreObj1["ISMARRIED"].ToString().Trim() == "M")
            {
                this.ddlMaritalStatus.Text = "Married";
            }

            // These are the single letters that save takes from the Sex list text, mapped back to
            // the full items.
            if (PreObj1["Sex"].ToString().Trim() == "N")
            {
                this.ddlSex.Text = "N/A";
            }
            if (PreObj1["Sex"].ToString().Trim() == "M")
            {
                this.ddlSex.Text = "Male";
            }
            if (PreObj1["Sex"].ToString().Trim() == "F")
            {
                this.ddlSex.Text = "Fe-Male";
            }
            if (PreObj1["Sex"].ToString().Trim() == "O")
            {
                this.ddlSex.Text = "Other";
            }
            this.txtBankAccountNumber.Text = PreObj1["BANKACC"].ToString().Trim();
            this.txtPresentAddress.Text = PreObj1["ADDRESS1"].ToString().Trim();
            this.txtPresentPhoneNumber.Text = PreObj1["TelePHONE1"].ToString().Trim();
            this.txtPermanentAddress.Text = PreObj1["ADDRESS2"].ToString().Trim();
            this.txtPermanentPhoneNumber.Text = PreObj1["TELEPHONE2"].ToString().Trim();
            // The stored web password is shown in the input.
            txtWebPassword.Text = PreObj1["WebPassword"].ToString().Trim();
        }
        PreObj1.Close();

        // The same reader variable is reused for the shift row.
        PreObj1 = GetReader("Select * from tblEmployeeShiftMaster where Paycode = @Paycode", new SqlParameter("@Paycode", PAYCODE1));
        if (PreObj1.HasRows)
        {
            PreObj1.Read();
            // The minute values are parsed as whole numbers and shown through
            // clsFunction.MinuteToHour. A null or non-numeric value makes int.Parse throw.
            this.txtLateArrival.Text = clsFunction.MinuteToHour(int.Parse(PreObj1["PERMISLATEARRIVAL"].ToString()));
            this.txtEarlyDeparture.Text = clsFunction.MinuteToHour(int.Parse(PreObj1["PERMISEARLYDEPRT"].ToString()));
            if (PreObj1["ISTIMELOSSALLOWED"].ToString() == "Y")
            {
                this.chkTimeLoss.Checked = true;
            }
            else
            {
                this.chkTimeLoss.Checked = false;
            }
            if (PreObj1["ISHALFDAY"].ToString() == "Y")
            {
                this.chkHalfDayMarking.Checked = true;
            }
            else
            {
                this.chkHalfDayMarking.Checked = false;
            }
            this.txtHalfDayDuration.Text = clsFunction.MinuteToHour(int.Parse(PreObj1["HALF"].ToString()));
            if (PreObj1["ISOT"].ToString() == "Y")
            {
                this.chkOverTime.Checked = true;
            }
            else
            {
                this.chkOverTime.Checked = false;
            }

            if (PreObj1["SHIFTTYPE"].ToString().Trim() == "F")
            {
                this.ddlShiftType.Text = "Fixed";
            }

            if (PreObj1["SHIFTTYPE"].ToString().Trim() != "F")
            {
                this.ddlShiftType.Text = "Ignore";
            }

            // Setting Text selects the shift whose code matches the stored one.
            this.ddlShift.Text = PreObj1["SHIFT"].ToString().Trim();

            // Stored three-letter codes map back to full day names. An unknown code leaves the
            // default selection.
            switch (PreObj1["FIRSTOFFDAY"].ToString().Trim())
            {
                // In the first list NON is shown as N/A, while in the second list NON stays NON.
                case "NON":
                    this.ddlFirstWeeklyOff.Text = "N/A";
                    break;
                case "N/A":
                    this.ddlFirstWeeklyOff.Text = "N/A";
                    break;
                case "Sun":
                    this.ddlFirstWeeklyOff.Text = "Sunday";
                    break;
                case "Mon":
                    this.ddlFirstWeeklyOff.Text = "Monday";
                    break;
                case "Tue":
                    this.ddlFirstWeeklyOff.Text = "Tuesday";
                    break;
                case "Wed":
                    this.ddlFirstWeeklyOff.Text = "Wednesday";
                    break;
                case "Thu":
                    this.ddlFirstWeeklyOff.Text = "Thursday";
                    break;
                case "Fri":
                    this.ddlFirstWeeklyOff.Text = "Friday";
                    break;
                case "Sat":
                    this.ddlFirstWeeklyOff.Text = "Saturday";
                    break;
                default:
                    break;
            }
            switch (PreObj1["SECONDOFFDAY"].ToString().Trim())
            {
                case "NON":
                    this.ddlSecondWeeklyOff.Text = "NON";
                    break;
                case "N/A":
                    this.ddlSecondWeeklyOff.Text = "N/A";
                    break;
                case "Sun":
                    this.ddlSecondWeeklyOff.Text = "Sunday";
                    break;
                case "Mon":
                    this.ddlSecondWeeklyOff.Text = "Monday";
                    break;
                case "Tue":
                    this.ddlSecondWeeklyOff.Text = "Tuesday";
                    break;
                case "Wed":
                    this.ddlSecondWeeklyOff.Text = "Wednesday";
                    break;
                case "Thu":
                    this.ddlSecondWeeklyOff.Text = "Thursday";
                    break;
                case "Fri":
                    this.ddlSecondWeeklyOff.Text = "Friday";
                    break;
                case "Sat":
                    this.ddlSecondWeeklyOff.Text = "Saturday";
                    break;
                default:
                    break;
            }
            // All five boxes are cleared first so that only the digits present in
            // Alternate_Off_Days end up ticked. For example, "24" ticks boxes 2 and 4, and any
            // other character is skipped.
            this.chkSW1.Checked = false;
            this.chkSW2.Checked = false;
            this.chkSW3.Checked = false;
            this.chkSW4.Checked = false;
            this.chkSW5.Checked = false;
            // continue inside the switch moves straight to the next character.
            for (int j = 0; j < PreObj1["Alternate_Off_Days"].ToString().Length; j++)
            {
                switch (PreObj1["Alternate_Off_Days"].ToString().Substring(j, 1))
                {
                    case "1":
                        this.chkSW1.Checked = true;
                        continue;
                    case "2":
                        this.chkSW2.Checked = true;
                        continue;
                    case "3":
                        this.chkSW3.Checked = true;
                        continue;
                    case "4":
                        this.chkSW4.Checked = true;
                        continue;
                    case "5":
                        this.chkSW5.Checked = true;
                        continue;
                }
                continue;
            }
            // The flags are tested in the order InOnly, TWO, isOutWork, IsPunchALL, and the first
            // Y wins. If none is Y, the list keeps its previous choice.
            if (PreObj1["InOnly"].ToString() == "Y")
            {
                ddlPunchRequiredinaDay.Text = "Single Punch";
            }
            else
            {
                if (PreObj1["TWO"].ToString() == "Y")
                {
                    ddlPunchRequiredinaDay.Text = "Two Punch";
                }
                else
                {
                    if (PreObj1["isOutWork"].ToString() == "Y")
                    {
                        ddlPunchRequiredinaDay.Text = "Multiple Punch";
                    }
                    else
                    {
                        if(PreObj1["IsPunchALL"].ToString() == "Y")
                        {
                            ddlPunchRequiredinaDay.Text = "Ignore";
                        }
                    }
                }
            }

            // Update replaces Save only when a shift row was found.
            this.btnUpdate.Visible = true;
            this.btnSave.Visible = false;
        }

        // Login status is read even when no rows were found above.
        chkEmployeeLogin.Checked = GetEmployeeLoginStatus(PAYCODE1);
        PreObj1.Close();
        PreObj1.Dispose();
    }

    /// <summary>
    /// When the box is ticked, a tblET row is added only if none exists, using the paycode as both
    /// login and password. The same value is also set as WebPassword, and an existing row is left
    /// as it is. When the box is unticked, any tblET row for the paycode is deleted.
    /// </summary>
    private void UpdateEmployeeLoginModule()
    {
        string st;
        if (chkEmployeeLogin.Checked == true)
        {
            st = "Select * from tblET where Paycode = @Paycode";
            var PreObj12 = GetReader(st, new SqlParameter("@Paycode", txtPaycode.Text));
            if (!PreObj12.HasRows)
            {
                PreObj12.Close();
                PreObj12.Dispose();
                // The single @Paycode parameter fills both the Paycode and Password columns.
                st = " Insert into tblET (Paycode, Password, IsReport) values (@Paycode,@Paycode,'Y')";
                RunCommand(st, new SqlParameter("@Paycode", txtPaycode.Text));

                st = " Update tblEmployee Set WebPassword = @Paycode where Paycode = @Paycode ";
                RunCommand(st, new SqlParameter("@Paycode", txtPaycode.Text));
            }
            else
            {
                PreObj12.Close();
            }
        }
        else
        {
            st = " Delete from tblET where Paycode = @Paycode";
            RunCommand(st, new SqlParameter("@Paycode", txtPaycode.Text));
        }
    }

    /// <summary>
    /// Returns true when tblET has any row for the paycode.
    /// </summary>
    private bool GetEmployeeLoginStatus(String strPaycode)
    {
        bool flgLogin = false;

        string Query = "Select * from tblET Where Paycode = @Paycode";
      var  PreObj123 = GetReader(Query, new SqlParameter("@Paycode", strPaycode));

        if (!PreObj123.HasRows)
        { flgLogin = false; }
        else { flgLogin = true; }

        PreObj123.Close();
        PreObj123.Dispose();


        return flgLogin;
    }

    /// <summary>
    /// Returns an open reader. CloseConnection ties the connection's lifetime to the reader, so
    /// every caller must Close the reader to release the connection.
    /// </summary>
    private SqlDataReader GetReader(string st, params SqlParameter[] parameters)
    {
        SqlConnection MyConn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand MyCmd = new SqlCommand(st, MyConn);
        MyCmd.Parameters.AddRange(parameters);
        MyConn.Open();
        return MyCmd.ExecuteReader(CommandBehavior.CloseConnection);
    }

    /// <summary>
    /// Runs one statement on its own connection, opened and disposed in this call. Each call
    /// therefore takes effect on its own: if a later statement in save or update fails, the earlier
    /// ones stay applied.
    /// </summary>
    private void RunCommand(string st, params SqlParameter[] parameters)
    {
        using (SqlConnection MyConn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
        using (SqlCommand MyCmd = new SqlCommand(st, MyConn))
        {
            MyCmd.Parameters.AddRange(parameters);
            MyConn.Open();
            MyCmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// CommandArgument holds the paycode of the clicked row. Edt locks the paycode box, because
    /// update uses it as the key, and keeps the paycode in hfSelectedRecord.
    /// </summary>
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            case "Del":
                {
                    string id = Convert.ToString(e.CommandArgument);
                    this.deleteEmployee(id);
                }
                break;

            case "Edt":
                {
                    this.txtPaycode.Enabled = false;
                    string id = Convert.ToString(e.CommandArgument);
                    this.bindEmployeeDetailToEdit(id);
                    hfSelectedRecord.Value = id;
                }
                break;
        }
    }

    /// <summary>
    /// Saves in a fixed order: employee row, shift row, punch flags, alternate off days, login row,
    /// and then the register. The shift-row updates must come after the shift-row insert.
    /// </summary>
    protected void btnSave_Click1(object sender, EventArgs e)
    {
        if (!this.ValidateForm()) { return; }

        SqlConnection MyConn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string acsCardNo = this.txtPresentCardNo.Text;
        // Pads the card number with leading zeros to 8 characters, so 4521 becomes 00004521;
        // longer numbers are kept as typed.
        if (acsCardNo.Length < 8)
        {
            for (int i = acsCardNo.Length; i < 8; i++)
            { acsCardNo = "0" + acsCardNo; }
        }
        string st = "INSERT INTO tblEmployee(ACTIVE,PRESENTCARDNO,PAYCODE,EMPNAME,GUARDIANNAME,COMPANYCODE";
        st += ",DEPARTMENTCODE,DivisionCode,GRADECODE,CAT,E_MAIL1,QUALIFICATION,DateOFJOIN,DateOFBIRTH";
        st += ",BLOODGROUP,ISMARRIED,SEX,BANKACC,Address1,Telephone1,Address2,Telephone2";
        st += ",Leavingdate,LeavingReason) values(";
        st += "@Active ";
        st += ",@PresentCardNo ";
        st += ",@Paycode ";
        st += ",@EmpName ";
        st += ",@GuardianName ";
        st += ",@CompanyCode ";
        st += ",@DepartmentCode ";
        st += ",@DivisionCode ";
        st += ",@GradeCode ";
        st += ",@Cat ";
        st += ",@Email ";
        st += ",@Qualification ";
        st += ",@DateOfJoin ";
        st += ",@DateOfBirth ";
        st += ",@BloodGroup ";
        st += ",@IsMarried ";
        st += ",@Sex ";
        st += ",@BankAcc ";
        st += ",@Address1 ";
        st += ",@Telephone1 ";
        st += ",@Address2 ";
        st += ",@Telephone2 ";
        st += ",null ";
        st += ",null ";
        st += ")";
        // Codes are the text before ':' in each drop-down, so "C01 : Head Office" gives C01. An
        // empty join date is stored as the first of the current month, and an empty birth date as
        // NULL. Leaving date and reason start out NULL.
        RunCommand(st,
            new SqlParameter("@Active", this.ddlActive.Text.Substring(0, 1)),
            new SqlParameter("@PresentCardNo", acsCardNo),
            new SqlParameter("@Paycode", this.txtPaycode.Text),
            new SqlParameter("@EmpName", this.txtEmpName.Text),
            new SqlParameter("@GuardianName", this.txtGuardianName.Text),
            new SqlParameter("@CompanyCode", this.ddlCompany.Text.Split(':')[0].Trim()),
            new SqlParameter("@DepartmentCode", this.ddlDepartment.Text.Split(':')[0].Trim()),
            new SqlParameter("@DivisionCode", this.ddlSection.Text.Split(':')[0].Trim()),
            new SqlParameter("@GradeCode", this.ddlGrade.Text.Split(':')[0].Trim()),
            new SqlParameter("@Cat", this.ddlCategory.Text.Split(':')[0].Trim()),
            new SqlParameter("@Email", this.txtEmail.Text),
            new SqlParameter("@Qualification", this.txtQualification.Text),
            new SqlParameter("@DateOfJoin", this.txtDateofJoin.Text.Trim() == "" ? DateTime.Now.ToString("yyyy-MM-01") : this.txtDateofJoin.Text.Trim()),
            new SqlParameter("@DateOfBirth", this.txtDateOfBirth.Text.Trim() == "" ? (object)DBNull.Value : this.txtDateOfBirth.Text.Trim()),
            new SqlParameter("@BloodGroup", this.ddlBllodGroup.Text),
            new SqlParameter("@IsMarried", this.ddlMaritalStatus.Text.Substring(0, 1)),
            new SqlParameter("@Sex", this.ddlSex.Text.Substring(0, 1)),
            new SqlParameter("@BankAcc", this.txtBankAccountNumber.Text),
            new SqlParameter("@Address1", this.txtPresentAddress.Text),
            new SqlParameter("@Telephone1", this.txtPresentPhoneNumber.Text),
            new SqlParameter("@Address2", this.txtPermanentAddress.Text),
            new SqlParameter("@Telephone2", this.txtPermanentPhoneNumber.Text));
        string fromDate, toDate;
        st = "INSERT INTO tblEmployeeShiftMaster (Paycode,CARDNO,PERMISLATEARRIVAL,PERMISEARLYDEPRT";
        st += ",ISTIMELOSSALLOWED,ISHALFDAY,HALF,ISOT,SHIFTTYPE,SHIFT,FIRSTOFFDAY,SECONDOFFDay,IsRoundTheClockWork,OTRate) values(";
        st += "@Paycode ";
        st += ",@CardNo ";
        st += ",@LateArrival ";
        st += ",@EarlyDeparture ";
        // These three Y/N flags are built into the SQL text from checkbox state, so they can only
        // be Y or N.
        st = st + ",'" + (chkTimeLoss.Checked == true ? "Y" : "N") + "' ";
        st = st + ",'" + (chkHalfDayMarking.Checked == true ? "Y" : "N") + "' ";
        st += ",@Half ";
        st = st + ",'" + (chkOverTime.Checked == true ? "Y" : "N") + "' ";
        st += ",@ShiftType ";
        st += ",@Shift ";
        st += ",@FirstOffDay ";
        st += ",@SecondOffDay ";
        // On insert, IsRoundTheClockWork is always Y and OTRate is always 0.
        st += ",'Y' ";
        st += ",000.00 ";
        st += ")";
        // Tolerances are sent as whatever clsFunction.HourToMinute returns for the hh:mm text.
        RunCommand(st,
            new SqlParameter("@Paycode", this.txtPaycode.Text),
            new SqlParameter("@CardNo", acsCardNo),
            new SqlParameter("@LateArrival", clsFunction.HourToMinute(this.txtLateArrival.Text)),
            new SqlParameter("@EarlyDeparture", clsFunction.HourToMinute(this.txtEarlyDeparture.Text)),
            new SqlParameter("@Half", clsFunction.HourToMinute(this.txtHalfDayDuration.Text)),
            new SqlParameter("@ShiftType", this.ddlShiftType.Text.Substring(0, 1)),
            new SqlParameter("@Shift", this.ddlShift.Text),
            new SqlParameter("@FirstOffDay", this.ddlFirstWeeklyOff.Text.Substring(0, 3)),
            new SqlParameter("@SecondOffDay", this.ddlSecondWeeklyOff.Text.Substring(0, 3)));
        this.UpdatePunchRequiredinaDay();
        // On save, SecondOffType is always set to F.
        st = " Update tblEmployeeShiftMaster Set SecondOffType = 'F', AlterNate_Off_Days = @AlternateOffDays where Paycode = @Paycode";
        RunCommand(st,
            new SqlParameter("@AlternateOffDays", GetSecondOffDaysString()),
            new SqlParameter("@Paycode", txtPaycode.Text));
        this.UpdateEmployeeLoginModule();

        fromDate = "";
        toDate = "";

        // Register range: with no join date, it runs from the first of last month to 31 December
        // of this year. A join date in an earlier year starts the range on 1 January of this year.
        // A join date in this year, say the 10th of March, starts it on that day.
        if (this.txtDateofJoin.Text.Trim() == "")
        {
            fromDate = DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01");
            toDate = DateTime.Now.ToString("yyyy-12-31");
        }
        else
        {
            // The year is the text before the first '-', which assumes the join date is in
            // yyyy-MM-dd form.
            if (this.txtDateofJoin.Text.Split('-')[0].Trim() != DateTime.Now.ToString("yyyy"))
            {
                fromDate = DateTime.Now.ToString("yyyy-01-01");
                toDate = DateTime.Now.ToString("yyyy-12-31");
            }
            else
            {
                fromDate = this.txtDateofJoin.Text;
                toDate = DateTime.Now.ToString("yyyy-12-31");
            }
        }

        // The register is created only after all employee and shift rows exist.
        DataProcess.CreateRegister("N", this.txtPaycode.Text, fromDate, toDate);
        String csname1 = "myalert";
        Type cstype = this.GetType();

        ClientScriptManager cs = Page.ClientScript;

        if (!cs.IsStartupScriptRegistered(cstype, csname1))
        {
            String cstext1 = "alert('Data Saved Successfully');";
            cs.RegisterStartupScript(cstype, csname1, cstext1, true);
        }


        // The inputs are reset and the list rebound, so the new employee appears in it.
        this.clearInputControls();
        this.bindEmployeeDetailsToListView();
    }

    /// <summary>
    /// Update has its own checks: there is no paycode or zero check and no count limit. The card
    /// number only has to be unique among other paycodes. Both tables are updated by paycode, and
    /// the leaving fields are cleared and then set again only for an inactive employee.
    /// </summary>
    protected void btnUpdate_Click1(object sender, EventArgs e)
    {
        if (txtPresentCardNo.Text.Trim() == "")
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Present Card No can not be empty.');", true);
            this.txtPresentCardNo.Focus();
            return;
        }
        if (ddlCompany.SelectedIndex == 0)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Company.');", true);
            this.ddlCompany.Focus();
            return;
        }
        if (ddlDepartment.SelectedIndex == 0)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Department.');", true);
            this.ddlDepartment.Focus();
            return;
        }
        if (ddlSection.SelectedIndex == 0)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Section.');", true);
            this.ddlSection.Focus();
            return;
        }
        if (ddlGrade.SelectedIndex == 0)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Grade.');", true);
            this.ddlGrade.Focus();
            return;
        }
        if (ddlCategory.SelectedIndex == 0)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Category.');", true);
            this.ddlCategory.Focus();
            return;
        }
        if (ddlShiftType.SelectedIndex == 0)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Shift Type.');", true);
            this.ddlShiftType.Focus();
            return;
        }
        if (ddlShift.SelectedIndex == 0)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Shift.');", true);
            this.ddlShift.Focus();
            return;
        }
        // "Paycode <> @Paycode" excludes the employee's own row, so keeping the same card number
        // is allowed.
        var PreObj = GetReader("Select * from tblEmployee where PresentCardNo = @PresentCardNo and Paycode <> @Paycode", new SqlParameter("@PresentCardNo", this.txtPresentCardNo.Text.PadLeft(8, '0')), new SqlParameter("@Paycode", this.txtPaycode.Text));
        if (PreObj.HasRows)
        {
            PreObj.Close();
            Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Present Card Number Already Exists.');", true);
            this.txtPresentCardNo.Focus();
            return;
        }
        PreObj.Close();
        string sql = "Update tblEmployee Set ";
        sql = sql + "ACTIVE = @Active ";
        sql = sql + ",PRESENTCARDNO = @PresentCardNo ";
        sql = sql + ",EMPNAME  =@EmpName ";
        sql = sql + ", GUARDIANNAME =@GuardianName ";
        sql = sql + ",COMPANYCODE  =@CompanyCode ";
        sql = sql + ", DEPARTMENTCODE =@DepartmentCode ";
        sql = sql + ", DivisionCode =@DivisionCode ";
        sql = sql + ", GRADECODE =@GradeCode ";
        sql = sql + ", CAT =@Cat ";
        sql = sql + ", E_MAIL1 =@Email ";
        sql = sql + ", QUALIFICATION =@Qualification ";
        sql = sql + ", DateOFJOIN =@DateOfJoin ";
        sql = sql + ", DateOFBIRTH =@DateOfBirth ";
        sql = sql + ", BLOODGROUP =@BloodGroup ";
        sql = sql + ", ISMARRIED =@IsMarried ";
        sql = sql + ", SEX =@Sex ";
        sql = sql + ", BANKACC =@BankAcc ";
        sql = sql + ", Address1 =@Address1 ";
        sql = sql + ", Telephone1 =@Telephone1 ";
        sql = sql + ", ADDRESS2 =@Address2 ";
        sql = sql + ", Telephone2 =@Telephone2 ";
        // Leaving date and reason are set to NULL on every update and filled again below only for
        // NO, so reactivating an employee clears them. ResignDate is not cleared here.
        sql += ", Leavingdate =null ";
        sql += ", LeavingReason =null ";
        sql = sql + " where Paycode = @Paycode";
        RunCommand(sql,
            new SqlParameter("@Active", this.ddlActive.Text.Substring(0, 1)),
            new SqlParameter("@PresentCardNo", this.txtPresentCardNo.Text.PadLeft(8, '0')),
            new SqlParameter("@EmpName", this.txtEmpName.Text),
            new SqlParameter("@GuardianName", this.txtGuardianName.Text),
            new SqlParameter("@CompanyCode", this.ddlCompany.Text.Split(':')[0].Trim()),
            new SqlParameter("@DepartmentCode", this.ddlDepartment.Text.Split(':')[0].Trim()),
            new SqlParameter("@DivisionCode", this.ddlSection.Text.Split(':')[0].Trim()),
            new SqlParameter("@GradeCode", this.ddlGrade.Text.Split(':')[0].Trim()),
            new SqlParameter("@Cat", this.ddlCategory.Text.Split(':')[0].Trim()),
            new SqlParameter("@Email", this.txtEmail.Text),
            new SqlParameter("@Qualification", this.txtQualification.Text),
            new SqlParameter("@DateOfJoin", this.txtDateofJoin.Text.Trim() == "" ? DateTime.Now.ToString("yyyy-MM-01") : this.txtDateofJoin.Text.Trim()),
            new SqlParameter("@DateOfBirth", this.txtDateOfBirth.Text.Trim() == "" ? (object)DBNull.Value : this.txtDateOfBirth.Text.Trim()),
            new SqlParameter("@BloodGroup", this.ddlBllodGroup.Text),
            new SqlParameter("@IsMarried", this.ddlMaritalStatus.Text.Substring(0, 1)),
            new SqlParameter("@Sex", this.ddlSex.Text.Substring(0, 1)),
            new SqlParameter("@BankAcc", this.txtBankAccountNumber.Text),
            new SqlParameter("@Address1", this.txtPresentAddress.Text),
            new SqlParameter("@Telephone1", this.txtPresentPhoneNumber.Text),
            new SqlParameter("@Address2", this.txtPermanentAddress.Text),
            new SqlParameter("@Telephone2", this.txtPermanentPhoneNumber.Text),
            new SqlParameter("@Paycode", this.txtPaycode.Text));

        sql = "Update tblEmployeeShiftMaster Set ";
        sql = sql + " PERMISLATEARRIVAL =@LateArrival ";
        sql = sql + ", PERMISEARLYDEPRT =@EarlyDeparture ";
        sql = sql + ", ISTIMELOSSALLOWED ='" + (chkTimeLoss.Checked == true ? "Y" : "N") + "' ";
        sql = sql + ", ISHALFDAY ='" + (chkHalfDayMarking.Checked == true ? "Y" : "N") + "' ";
        sql = sql + ", HALF =@Half ";
        sql = sql + ", ISOT ='" + (chkOverTime.Checked == true ? "Y" : "N") + "' ";
        sql = sql + ", SHIFTTYPE =@ShiftType ";
        sql = sql + ", SHIFT =@Shift ";
        sql = sql + ", FIRSTOFFDAY =@FirstOffDay ";
        sql = sql + ", SECONDOFFDAY =@SecondOffDay ";
        // Unlike save, the alternate off days are written in the main shift update, and
        // SecondOffType is left unchanged.
        sql = sql + ", AlterNate_Off_Days =@AlternateOffDays ";
        sql = sql + " where Paycode = @Paycode";
        RunCommand(sql,
            new SqlParameter("@LateArrival", clsFunction.HourToMinute(txtLateArrival.Text)),
            new SqlParameter("@EarlyDeparture", clsFunction.HourToMinute(txtEarlyDeparture.Text)),
            new SqlParameter("@Half", clsFunction.HourToMinute(txtHalfDayDuration.Text)),
            new SqlParameter("@ShiftType", this.ddlShiftType.Text.Substring(0, 1)),
            new SqlParameter("@Shift", this.ddlShift.Text),
            new SqlParameter("@FirstOffDay", this.ddlFirstWeeklyOff.Text.Substring(0, 3)),
            new SqlParameter("@SecondOffDay", this.ddlSecondWeeklyOff.Text.Substring(0, 3)),
            new SqlParameter("@AlternateOffDays", GetSecondOffDaysString()),
            new SqlParameter("@Paycode", this.txtPaycode.Text));
        if (this.ddlActive.Text == "NO")
        {
            sql = "Update tblEmployee Set leavingDate = @LeavingDate ";
            sql = sql + " , LeavingReason = @LeavingReason";
            sql = sql + " , ResignDate = @ResignDate";
            sql = sql + " where Paycode = @Paycode";
            RunCommand(sql,
                new SqlParameter("@LeavingDate", this.txtLastWorkingDate.Text),
                new SqlParameter("@LeavingReason", this.txtLeavingRemark.Text),
                new SqlParameter("@ResignDate", this.txtResignDate.Text),
                new SqlParameter("@Paycode", this.txtPaycode.Text));

            // For an inactive employee, time register rows after the last working day are removed;
            // rows on that day are kept.
            sql = "Delete from tblTimeRegister Where Paycode = @Paycode and DateOffice > @LeavingDate";
            RunCommand(sql,
                new SqlParameter("@Paycode", this.txtPaycode.Text),
                new SqlParameter("@LeavingDate", this.txtLastWorkingDate.Text));
        }
        // The punch flags and login row are rewritten after the main updates, as in save.
        this.UpdatePunchRequiredinaDay();
        this.UpdateEmployeeLoginModule();
        String csname1 = "myalert";
        Type cstype = this.GetType();

        ClientScriptManager cs = Page.ClientScript;

        if (!cs.IsStartupScriptRegistered(cstype, csname1))
        {
            String cstext1 = "alert('Data Update successfully.');";
            cs.RegisterStartupScript(cstype, csname1, cstext1, true);
        }

        this.clearInputControls();
        this.bindEmployeeDetailsToListView();
        this.btnSave.Visible = true;
        this.btnUpdate.Visible = false;
        this.hfSelectedRecord.Value = string.Empty;
    }

    protected void btnCancel_Click(object sender, EventArgs e)
    { this.clearInputControls(); }



    /// <summary>
    /// Shows the leaving panel only for NO, matching ValidateForm's rule that its fields are then
    /// required.
    /// </summary>
    protected void ddlActive_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlActive.Text == "NO")
        {
            this.pnlLeaving.Visible = true;
        }
        else
        {
            this.pnlLeaving.Visible = false;
        }
    }


    protected void txtQualification_TextChanged(object sender, EventArgs e)
    {

    }
    protected void ddlFirstWeeklyOff_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
