/*
 * Leave entry page for one paycode and date range. After the session check, the user loads the
 * employee's details and then the leave list for the from-date's year. Each list item is text of
 * the form "LeaveField / LeaveCode / LeaveDescription / LeaveType / balance", which later steps
 * split on '/' by position. Saving runs ValidateForm, which checks the form and the leave master's
 * holiday, weekly-off and minimum/maximum rules with help from CheckLeaveDays. It then calls
 * clsLeaveProcess.UpdateLeave and, on result 0, DataProcess.Process for the same range. The search
 * and delete buttons pass values through static fields on clsFunction before redirecting.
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


public partial class Leave_LeaveApplication : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // UserPaycode is written by the login page, so its absence sends the user back to log in.
        if (Session["UserPaycode"] == null)
        {
            // The return stops the rest of Page_Load from running for this request.
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            // btnSearch_Click set this marker before leaving. The chosen paycode is copied and
            // both fields are cleared so a later visit does not pick them up again.
            if (clsFunction.g_SearchCallingForm == "LeaveApplication")
            {
                txtPaycode.Text = clsFunction.g_SearchPaycode;
                clsFunction.g_SearchCallingForm = "";
                clsFunction.g_SearchPaycode = "";
            }

            // Index 1 is the default duration. ValidateForm rejects index 0 and treats any index
            // above 1 as a half day.
            ddlDuration.SelectedIndex = 1;
            // The yyyy-MM-dd text is what the later DateTime.Parse and Convert.ToDateTime calls
            // read back.
            txtFromDate.Text = txtToDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
        }
    }

    private static string SqlText(string value)
    {
        // Doubles single quotes so the value can sit inside a '...' literal in the concatenated
        // SQL, so O'Neil becomes O''Neil. Null passes through, and concatenation then treats it as
        // empty.
        return value == null ? null : value.Replace("'", "''");
    }

    protected void btnProcess_Click(object sender, EventArgs e)
    {
        if (ValidateForm() == false)
        {
            return;
        }

        string Paycode = txtPaycode.Text;
        string LFromDate = txtFromDate.Text;
        string ToDate = txtToDate.Text;
        // The list item splits on '/'. For example, "X1 / X / Desc / L / 4" gives LeaveField "X1"
        // and LeaveCode "X". The "Select Leave" placeholder has no '/', but ValidateForm has
        // already rejected index 0.
        string LeaveField = ddlLeave.Text.Split('/')[0].Trim();
        string LeaveCode = ddlLeave.Text.Split('/')[1].Trim();
        int getResult = clsLeaveProcess.UpdateLeave(Paycode, LFromDate, ToDate, LeaveField, LeaveCode, ddlDuration.Text, clsLeaveProcess.GetLeaveVoucherNumberPaycodeWise(txtPaycode.Text.Trim()), "");
        // Only results 0 and 1 are handled, so any other value gives the user no message.
        switch (getResult)
        {
            case 0:
                // Process reads the text boxes directly, so it must run before ClearForm empties
                // them.
                DataProcess.Process("N", txtPaycode.Text, txtFromDate.Text, txtToDate.Text);

                lblText.Text = "Data Saved successfully";
                ClearForm();
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Data Saved.');", true);
                break;
            case 1:
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Some leave already applied for the same date rang and paycode');", true);
                break;
        }
    }

    protected void btnGetEmployeeDetail_Click(object sender, EventArgs e)
    {
        if (txtPaycode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select paycode.');", true);
            txtPaycode.Focus();
            return;
        }

        // The join to tblDepartment means a paycode with no matching department row is reported as
        // not existing.
        string sqlSt = "Select A.PresentcardNo,A.EmpName,B.DepartmentName from tblEmployee A,tblDepartment B where A.DepartmentCode = B.DepartmentCode and A.Paycode = '" + SqlText(txtPaycode.Text) + "'";
        SqlDataReader sdr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sqlSt);
        if (sdr.HasRows == true)
        {
            // If several rows match, the labels keep the last row's values.
            while (sdr.Read())
            {
                lblName.Text = sdr["EmpName"].ToString();
                lblDeparment.Text = sdr["DepartmentName"].ToString();
                lblCardNo.Text = sdr["PresentcardNo"].ToString();
            }
        }
        else
        {
            lblName.Text = "";
            lblDeparment.Text = "";
            lblCardNo.Text = "";
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Paycode does not exists.');", true);
            txtPaycode.Focus();
            // The reader is closed before the early return so its connection is released.
            sdr.Close();
            return;
        }
        sdr.Close();
    }

    private bool isLeaveLedgerDataExist(string Paycode, string LYear)
    {

        string sqlSt = "Select * from tblLeaveLedger where Paycode = '" + SqlText(Paycode) + "' and LYear = '" + SqlText(LYear) + "'";
        SqlDataReader sdr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sqlSt);
        if (sdr.HasRows == true)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void ClearForm()
    {
        txtPaycode.Text = "";
        lblName.Text = "";
        lblDeparment.Text = "";
        lblCardNo.Text = "";
        ddlLeave.Items.Clear();
        txtFromDate.Text = txtToDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Shows the alert for the first failing check and returns false. The order is: paycode, both
    /// dates, leave chosen, duration chosen, date order, half day on a single date, then the leave
    /// master rules.
    /// </summary>
    private bool ValidateForm()
    {
        if (txtPaycode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select paycode.');", true);
            txtPaycode.Focus();
            return false;
        }

        if (txtFromDate.Text == "" || txtToDate.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Leave Date.');", true);
            return false;
        }

        // Index 0 is the placeholder added by btnGetLeave_Click, and an empty list gives -1, so
        // both are rejected.
        if (ddlLeave.SelectedIndex <= 0)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Leave first');", true);
            return false;
        }

        if (ddlDuration.SelectedIndex <= 0)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Leave Duration');", true);
            ddlDuration.Focus();
            return false;
        }

        // DateTime.Parse throws on text it cannot read, so unparseable dates end the request with
        // an exception rather than an alert.
        if (DateTime.Parse(txtFromDate.Text) > DateTime.Parse(txtToDate.Text))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('From Date Can not be greater then to Date');", true);
            txtFromDate.Focus();
            return false;
        }
        // Durations above index 1 are half days and are allowed only when the from-date equals the
        // to-date.
        if (DateTime.Parse(txtFromDate.Text) != DateTime.Parse(txtToDate.Text) && ddlDuration.SelectedIndex > 1)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Half day leave can be applied for one day only.');", true);
            return false;
        }

        ////Start Minimum and Maximum Leave Applicability

        string sqlSt = "Select * from tblLeaveMaster Where LeaveField= '" + SqlText(ddlLeave.Text.Split('/')[0].Trim()) + "'";
        SqlDataReader sdr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sqlSt);
        if (sdr.HasRows == true)
        {
            while (sdr.Read())
            {
                // The holiday and weekly-off block applies only to a single-day leave. Multi-day
                // ranges handle those days through the counting in CheckLeaveDays instead.
                if (DateTime.Parse(txtFromDate.Text) == DateTime.Parse(txtToDate.Text))
                {
                    string sqlHW = "Select * from tblTimeRegister Where Paycode = '" + SqlText(txtPaycode.Text) + "' and Dateoffice = '" + (DateTime.Parse(txtFromDate.Text)).ToString("yyyy-MM-dd") + "'";
                    SqlDataReader sdrHW = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sqlHW);
                    while (sdrHW.Read())
                    {
                        // Rejects when the time register marks the day as a holiday with "1" and
                        // the leave type's IsHolidayInclude is "N". Both are string comparisons.
                        if (sdrHW["HoliDay_Value"].ToString() == "1" && sdr["IsHolidayInclude"].ToString() == "N")
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('You can not apply leave for this date beacuse Holiday found on this date.');", true);
                            // Both readers are closed before returning, because each holds its own
                            // open connection.
                            sdrHW.Close();
                            sdr.Close();
                            return false;
                        }
                        if (sdrHW["WO_Value"].ToString() == "1" && sdr["IsOFFInclude"].ToString() == "N")
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('You can not apply leave for this date beacuse Weekly Off found on this date.');", true);
                            sdrHW.Close();
                            sdr.Close();
                            return false;
                        }
                    }
                    sdrHW.Close();
                    sdrHW.Dispose();
                }

                // A text value of "0" in sMax turns off the minimum and maximum check for this
                // leave type.
                if (sdr["sMax"].ToString() != "0")
                {
                    // Only items whose fourth part is "L" are checked against the limits.
                    if (ddlLeave.Text.Split('/')[3].Trim() == "L")
                    {
                        // CheckLeaveDays runs its queries again for each comparison. For example,
                        // with sMax 3, sMin 1 and 4 counted days, this first test fails.
                        if (CheckLeaveDays(txtPaycode.Text, ddlLeave.Text.Split('/')[0].Trim(), txtFromDate.Text, txtToDate.Text) > double.Parse(sdr["sMax"].ToString()))
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Days are Greater than The Maximum Leave Limit. Please check in Leave Acrrual setting.');", true);
                            sdr.Close();
                            return false;
                        }
                        if (CheckLeaveDays(txtPaycode.Text, ddlLeave.Text.Split('/')[0].Trim(), txtFromDate.Text, txtToDate.Text) < double.Parse(sdr["sMin"].ToString()))
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Days are Less than The Minimum Leave Limit. Please check in Leave Acrrual setting.');", true);
                            sdr.Close();
                            return false;
                        }
                    }
                }
            }
        }
        // This line is also reached when the leave field has no master row, and then no rule is
        // checked and validation goes on.
        sdr.Close();
        sdr.Dispose();
        ////End Minimum and Maximum Leave Applicability

        string sqlSt1 = "Select * from tblLeaveMaster Where LeaveField= '" + SqlText(ddlLeave.Text.Split('/')[0].Trim()) + "'";

        SqlDataReader sdr1 = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sqlSt1);
        while (sdr1.Read())
        {

        }
        sdr1.Close();
        sdr1.Dispose();

        return true;
    }

    /// <summary>
    /// Counts the days the leave would take: time register rows are weighed by the leave master's
    /// include flags, with calendar days as the fallback.
    /// </summary>
    private double CheckLeaveDays(string Paycode, string LeaveField, string LStartdate, string LEndDate)
    {
        double leaveDays = 0.0;
        string sqlSt = "";

        sqlSt = "Select * from tblLeaveMaster where Leavefield = '" + SqlText(LeaveField) + "'";
        // Both readers stay open together, each on its own connection, until both are closed
        // below.
        SqlDataReader sdr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sqlSt);

        sqlSt = "Select * from tblTimeRegister where Paycode = '" + SqlText(Paycode) + "' and DateOffice between '" + Convert.ToDateTime(LStartdate).ToString("yyyy-MM-dd") + "' and '" + Convert.ToDateTime(LEndDate).ToString("yyyy-MM-dd") + "'";
        SqlDataReader sdr1 = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sqlSt);

        // sdr1 can be read only once, so when time register rows exist only the first master row
        // adds to the count.
        while (sdr.Read())
        {
            if (sdr1.HasRows == true)
            {
                while (sdr1.Read())
                {
                    // A weekly off counts when IsOffInclude is "Y", a holiday counts when
                    // IsHolidayInclude is "Y", and a day with both values "0" always counts. For
                    // example, 7 rows with one weekly off and IsOffInclude "N" give 6.
                    if (sdr1["WO_Value"].ToString().Trim() == "1" && sdr["IsOffInclude"].ToString() == "Y")
                        leaveDays++;

                    if (sdr1["Holiday_Value"].ToString().Trim() == "1" && sdr["IsHolidayInclude"].ToString() == "Y")
                        leaveDays++;

                    if (sdr1["Holiday_Value"].ToString().Trim() == "0" && sdr1["WO_Value"].ToString().Trim() == "0")
                        leaveDays++;
                }
            }
            else
            {
                // With no time register rows, the inclusive calendar span is used, so from the 3rd
                // to the 5th gives 2 + 1 = 3. This assigns rather than adds.
                TimeSpan totalDays = Convert.ToDateTime(LEndDate) - Convert.ToDateTime(LStartdate);
                leaveDays = totalDays.Days + 1;
            }
        }
        sdr.Close();
        sdr1.Close();

        // A half-day duration replaces whatever was counted with 0.5.
        if (ddlDuration.SelectedIndex > 1)
        {
            leaveDays = 0.5;
        }

        return leaveDays;
    }

    protected void btnGetLeave_Click(object sender, EventArgs e)
    {
        if (txtFromDate.Text == "" || txtToDate.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Leave Date.');", true);
            return;
        }
        if (txtPaycode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select paycode.');", true);
            return;
        }

        // The list loads only when clsLeaveProcess finds ledger data for the paycode and the year
        // value that clsFunction.CheckLeaveForHindiYear returns for the from-date.
        if (clsLeaveProcess.isLeaveLedgerDataExist(txtPaycode.Text, clsFunction.CheckLeaveForHindiYear(txtFromDate.Text).ToString()) == true)
        {
            string sqlSt = "Select * from tblLeaveMaster ";
            SqlDataReader sdr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sqlSt);
            if (sdr.HasRows == false)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave not found in leave Master.');", true);
                sdr.Close();
                return;
            }
            else
            {
                ddlLeave.Items.Clear();
                // The placeholder takes index 0, which ValidateForm rejects as no leave chosen.
                ddlLeave.Items.Add("Select Leave");
                while (sdr.Read())
                {
                    // Parts 0, 1 and 3 are read back by btnProcess_Click and ValidateForm, so
                    // their order must not change. The balance comes from the from-date's year and
                    // refreshes only when this button is pressed again.
                    ddlLeave.Items.Add(sdr["LeaveField"].ToString() + " / " + sdr["LeaveCode"].ToString() + " / " + sdr["LeaveDescription"].ToString() + " / " + sdr["LeaveType"].ToString() + " / " + clsLeaveProcess.GetBalanceLeave(txtPaycode.Text, sdr["LeaveField"].ToString(), clsFunction.CheckLeaveForHindiYear(txtFromDate.Text)));
                }
                sdr.Close();
            }
        }
        else
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please enter leave in Opening Leave.');", true);
        }
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // This marker tells Page_Load on return to take the paycode chosen on the search page.
        clsFunction.g_SearchCallingForm = "LeaveApplication";
        clsFunction.g_SearchPaycode = "";
        Response.Redirect("~/ExtraForm/SearchEmployee.aspx", false);
    }
    protected void btnGetEmployeeDetail_Click1(object sender, EventArgs e)
    {

    }
    protected void btnDeleteLeave_Click(object sender, EventArgs e)
    {
        if (txtPaycode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Paycode First.');", true);
            return;
        }
        if (txtFromDate.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select From Date.');", true);
            return;
        }
        if (txtToDate.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select To Date.');", true);
            return;
        }

        // The delete page receives the paycode and range through these static fields rather than
        // the URL.
        clsFunction.g_DLPaycode = txtPaycode.Text;
        clsFunction.g_DLFromDate = txtFromDate.Text;
        clsFunction.g_DLToDate = txtToDate.Text;
        // Passing false lets the request finish instead of ending it with a thread abort.
        Response.Redirect("~/Leave/LeaveDelete.aspx", false);
    }
}
