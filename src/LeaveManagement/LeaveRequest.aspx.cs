/*
 * Takes one employee's leave request, checks it against the leave ledger, the time register and
 * the earlier tblLA applications, and then records it with its first-level approval rows.
 * Page_Load sets up the form, and for an Employee login it calls the detail and leave-list
 * handlers directly, so the paycode, name, leave list and voucher number are filled before the
 * first postback. Every leave rule reads the ddlLeave text, which btnGetLeave_Click builds as
 * "LeaveField / LeaveCode / Description / LeaveType / Balance", so Split('/') positions 0, 1, 3
 * and 4 mean the same thing in every method. btnProcess_Click calls ValidateForm and writes to
 * tblLA, tblAA and tblCOMDetail only when every check passes.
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
using DBUtility;
public partial class LeaveManagement_LeaveRequest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request. Without a UserPaycode in session the request is sent to
        // Default.aspx and nothing below runs.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            // Both dates start as today in yyyy-MM-dd, which Convert.ToDateTime and DateTime.Parse
            // read back in the checks below. Because this happens only on the first load, later
            // postbacks keep the dates the user chose.
            txtFromDate.Text = txtToDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
            LoadReason();
            // For an Employee login the paycode comes from session rather than from the user. The
            // detail handler must run before the leave-list handler, because btnGetLeave_Click
            // stops when the paycode is empty. Both handlers are called directly with null
            // EventArgs. The paycode control and the detail button are then disabled, so the
            // employee stays on their own paycode.
            if(Session["LoginType"].ToString()=="Employee")
            {
                lblPayode.Text = Session["UserPaycode"].ToString();
                btnGetEmployeeDetail_Click(btnGetEmployeeDetail, null);
                lblPayode.Enabled = btnGetEmployeeDetail.Enabled = false;
                btnGetLeave_Click(btnGetLeave, null);
                LoadVoucherNo();
            }
        }
    }
    private bool ReturnValue()
    {
        return false;
    }
    /// <summary>
    /// Saves the application, but only after ValidateForm returns true. Any failed rule has already
    /// queued its own alert, so this method just returns. The order of the writes matters: the
    /// tblLA row is inserted first, then the tblAA approval rows with the same voucher number, then
    /// the tblCOMDetail row for a COM leave.
    /// </summary>
    protected void btnProcess_Click(object sender, EventArgs e)
    {
        if (!ValidateForm())
        {
            return;
        }
        string strSQL;
        // For a COM leave, each time-register Status found on the COF date is added to the remark,
        // followed by that date in dd/MM/yyyy. For example, a remark "Visit" and a register status
        // "POW" give "Visit - POW - " plus the COF date.
        if (ddlLeave.Text.Split('/')[1].Trim() == "COM")
        {
            strSQL = "Select Status from tblTimeRegister where Paycode = @Paycode and dateOffice = '" + System.DateTime.Parse(txtCOFDate.Text).ToString("yyyy-MM-dd") + "' ";
            SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL, new SqlParameter("@Paycode", lblPayode.Text));
            while (dr.Read())
            {
                txtRemark.Text = txtRemark.Text + " - " + dr["Status"].ToString() + " - " + System.DateTime.Parse(txtCOFDate.Text).ToString("dd/MM/yyyy");
            }
            dr.Close(); dr.Dispose(); System.GC.Collect();
        }
        double value = 0;
        string strDuration = "";
        // Maps the duration to the stored values. Full Day gives LeaveValue 1 and an empty FSDay.
        // First Half gives 0.5 and "F". Second Half gives 0.5 and "S". Any other text leaves 0 and
        // an empty FSDay. checkLeaveApplication relies on these FSDay values to tell the two
        // halves apart, and it treats an empty FSDay with a positive value as a whole-day row.
        if (ddlDuration.Text == "Full Day")
        {
            value = 1;
        }
        if (ddlDuration.Text == "First Half")
        {
            value = 0.5;
            strDuration = "F";
        }
        if (ddlDuration.Text == "Second Half")
        {
            strDuration = "S";
            value = 0.5;
        }
        // The voucher number comes from lblVoucherNo, which LoadVoucherNo filled. LeaveField is
        // part 0 of the ddlLeave text, dates are normalised to yyyy-MM-dd, and ApplyDate is today.
        // Single quotes in the remark and the reason are doubled so they stay inside the SQL
        // literals. New rows get IsAllowed 'P', the value that CheckLeaveApplicationDays sums and
        // that checkLeaveApplication matches.
        strSQL = "Insert Into tblLA(VNO,Paycode,LeaveField,FromDate,ToDate,ApplyDate,LeaveValue,FSDay,IsAllowed,Remark,IsMail,Reason) values("
                + lblVoucherNo.Text + ",@Paycode,'"
                + ddlLeave.Text.Split('/')[0].Trim() + "','"
                + Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd") + "','"
                + Convert.ToDateTime(txtToDate.Text).ToString("yyyy-MM-dd") + "','"
                + System.DateTime.Now.ToString("yyyy-MM-dd") + "',"
                + value + ",'"
                + strDuration + "','P','"
                + txtRemark.Text.Replace("'", "''") + "','N','"
                + ddlReason.Text.Replace("'", "''") + "')";

        DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL, new SqlParameter("@Paycode", lblPayode.Text));
        // Runs after the tblLA insert and reuses lblVoucherNo, so the approval rows carry the same
        // VNo as the application they belong to.
        InsertForLevel1();
        if (ddlLeave.Text.Split('/')[1].Trim() == "COM")
        {
            // Records the COF date as ComDate with the leave FromDate as ApplyDate. ValidateForm
            // rejects any COM whose COF date already has a tblCOMDetail row, so each COF date can
            // be claimed once.
            strSQL = "Insert Into tblCOMDetail(Paycode,Vno,ComDate, ApplyDate) Values(@Paycode, " + lblVoucherNo.Text + " , '" + System.DateTime.Parse(txtCOFDate.Text).ToString("yyyy-MM-dd") + "', '" + System.DateTime.Parse(txtFromDate.Text).ToString("yyyy-MM-dd") + "')";
            DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL, new SqlParameter("@Paycode", lblPayode.Text));
        }
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Applied successully.');", true);
        // Passing false as endResponse lets the current request finish normally instead of ending
        // the response at this point.
        Response.Redirect("~/MainPage/Main.aspx", false);
    }
    /// <summary>
    /// Looks up the card number, name and department for the entered paycode and then refreshes the
    /// voucher number. Page_Load also calls it directly for Employee logins.
    /// </summary>
    protected void btnGetEmployeeDetail_Click(object sender, EventArgs e)
    {
        if (lblPayode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select paycode.');", true);
            lblPayode.Focus();
            return;
        }
        string strsql;
        // This is an inner join on DepartmentCode, so a paycode whose department has no
        // tblDepartment row is reported as not existing. If several rows match, the last row read
        // sets the labels.
        strsql = "Select A.PresentcardNo,A.EmpName,B.DepartmentName from tblEmployee A,tblDepartment B where A.DepartmentCode = B.DepartmentCode and A.Paycode = @Paycode";
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strsql, new SqlParameter("@Paycode", lblPayode.Text));
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                this.lblName.Text = dr["EmpName"].ToString().Trim();
                this.lblDepartment.Text = dr["DepartmentName"].ToString().Trim();
            }
            dr.Close();
            // The voucher number is refreshed only for a known paycode, because LoadVoucherNo keys
            // its lookups on lblPayode.
            LoadVoucherNo();
        }
        else
        {
            dr.Close();
            // Only the name label is cleared on a miss. The department label keeps whatever value
            // it had before.
            lblName.Text = "";
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Paycode does not exists.');", true);
            lblPayode.Focus();
        }
    }
    /// <summary>
    /// Sets lblVoucherNo to the next voucher number for the paycode. It takes whichever is larger:
    /// the local max(VNO)+1 from TblLA (1 when the paycode has no rows, through isnull), or the
    /// number from clsLeaveProcess.GetLeaveVoucherNumberPaycodeWise.
    /// </summary>
    protected void LoadVoucherNo()
    {
        int oldVNo = 1, newVNo = 1;
        string strSQL = "Select isnull(max(VNO),0) + 1 from TblLA where paycode = @Paycode";
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL, new SqlParameter("@Paycode", lblPayode.Text));
        while (dr.Read())
        {
            oldVNo = int.Parse(dr[0].ToString());
        }
        dr.Close(); dr.Dispose();
        newVNo = clsLeaveProcess.GetLeaveVoucherNumberPaycodeWise(lblPayode.Text.Trim());
        // For example, a local value of 8 against 5 gives 8, and 5 against 8 gives 8. On a tie the
        // clsLeaveProcess value is shown, which is the same number.
        if (oldVNo > newVNo)
        {
            lblVoucherNo.Text = oldVNo.ToString();
        }
        else
        {
            lblVoucherNo.Text = newVNo.ToString();
        }
    }
    /// <summary>
    /// Inserts one tblAA row for each tblET row of the paycode, with APPaycode set to that row's
    /// L1, LLevel 1, IsAllowed 'P', IsAPMail 'N' and today as EntryDate. It must run after
    /// lblVoucherNo holds the voucher that was just inserted.
    /// </summary>
    private void InsertForLevel1()
    {
        string strSQL = "Select L1 from tblET where Paycode = @Paycode";
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL, new SqlParameter("@Paycode", lblPayode.Text));
        while (dr.Read())
        {
            strSQL = "Insert into tblAA(Paycode,VNo,LLevel,IsAllowed,APPaycode,IsAPMail, EntryDate) values(@Paycode," + lblVoucherNo.Text + ",1,'P','" + dr[0].ToString() + "','N', '" + System.DateTime.Now.ToString("yyyy-MM-dd") + "')";
            DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL, new SqlParameter("@Paycode", lblPayode.Text));
        }
        dr.Close();
    }
    /// <summary>
    /// Returns true when tblLeaveLedger holds at least one row for the paycode in the given LYear;
    /// the rows themselves are not read.
    /// </summary>
    private bool isLeaveLedgerDataExist(string Paycode, string LYear)
    {
        string strsql;
        strsql = "Select * from tblLeaveLedger where Paycode = @Paycode and LYear = '" + LYear + "'";
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strsql, new SqlParameter("@Paycode", Paycode));
        if (dr.HasRows)
        {
            dr.Close();
            return true;
        }
        dr.Close();
        return false;
    }
    /// <summary>
    /// Resets the paycode and name, empties the leave list and puts both dates back to today.
    /// </summary>
    private void ClearForm()
    {
        lblPayode.Text = "";
        lblName.Text = "";
        ddlLeave.Items.Clear();
        txtFromDate.Text = txtToDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
    }
    /// <summary>
    /// Runs every rule in a fixed order and returns false at the first failure, after queuing that
    /// rule's alert. The cheap form checks come first. Next come the overlap and adjacency rules
    /// against tblLA, then the time-register rules, the balance, the tblLeaveMaster limits, and
    /// last the check that a level head exists. A true result is the only way btnProcess_Click
    /// writes anything.
    /// </summary>
    private bool ValidateForm()
    {
        //Check if paycode empty or not
        if (lblPayode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select paycode.');", true);
            lblPayode.Focus();
            return false;
        }

        //check if date is not selected
        if (txtFromDate.Text == "" || txtToDate.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Leave Date.');", true);
            return false;
        }
        //Check both data in same hindi year or not
        if (clsFunction.CheckLeaveForHindiYear(Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd")) != clsFunction.CheckLeaveForHindiYear(Convert.ToDateTime(txtToDate.Text).ToString("yyyy-MM-dd")))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Application must be for the same Year.');", true);
            return false;
        }

        //Check if leave not selected
        if (ddlLeave.SelectedIndex <= 0)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Leave first');", true);
            return false;
        }
        // This is true only when no item is selected (SelectedIndex -1).
        if (ddlDuration.SelectedIndex <= -1)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Leave Duration');", true);
            return false;
        }
        // Equal dates pass, so a single-day request has FromDate equal to ToDate.
        if (System.DateTime.Parse(txtFromDate.Text) > System.DateTime.Parse(txtToDate.Text))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('From Date Can not be greater then to Date');", true);
            txtFromDate.Focus();
            return false;
        }
        // Only durations at index 2 or higher count as half days here, so this rule depends on the
        // item order of ddlDuration. A Full Day over several dates passes.
        if (System.DateTime.Parse(txtFromDate.Text) != System.DateTime.Parse(txtToDate.Text) && ddlDuration.SelectedIndex > 1)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Half day leave can be applied for one day only.');", true);
            return false;
        }
        // checkLeaveApplication returns false when an existing application or leave update clashes
        // with the requested dates and duration.
        if (!checkLeaveApplication(ddlDuration.Text))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Another Leave already applied within this date range.');", true);
            return false;
        }
        // An SL is allowed only after chkMedical is ticked. Ticking it also fills the remark
        // through chkMedical_CheckedChanged.
        if (ddlLeave.Text.Split('/')[1].Trim() == "SL" && !chkMedical.Checked)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Medical Certificate Submitted first to apply Sick Leave.');", true);
            return false;
        }
        //Check for CL
        String strSql = "";
        string strLeaveField = clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL");
        int iResult = 0;
        // The CL rules compare existing tblLA rows with the requested FromDate, called D here.
        // tblLA stores leave fields, not codes, so each code is turned into its field with
        // clsLeaveProcess.GetLeaveFieldFromLeaveCOde before it is compared.
        if (ddlLeave.Text.Split('/')[1].Trim() == "CL")
        {
            strSql = "Select * from tblLA Where Paycode = @Paycode ";
            // Rejects the CL when an EL, PL or ML row has its ToDate on D-1 or on D+1.
            strSql = strSql + " and (( ToDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(-1).ToString("yyyy-MM-dd") + "' and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("EL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("PL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("ML") + "' ) ) or ( ToDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(1).ToString("yyyy-MM-dd") + "' and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("EL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("PL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("ML") + "' ))) ";
            SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
            if (dr.HasRows)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('CL can not be merged with EL / PL / ML.');", true);
                dr.Close();
                return false;
            }
            else
            {
                dr.Close(); dr.Dispose();
                // Counts the CL rows that end on D-1 or D-2. A count of 2 rejects the request. For
                // example, CL rows ending on D-1 and on D-2 give a count of 2, while a single row
                // ending on D-1 is allowed.
                strSql = "Select * from tblLA Where Paycode = @Paycode ";
                strSql = strSql + " and ( ToDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(-1).ToString("yyyy-MM-dd") + "' or ToDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(-2).ToString("yyyy-MM-dd") + "')";
                strSql = strSql + " and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "' ) ";
                dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        iResult = iResult + 1;
                    }
                    if (iResult == 2)
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('2 Continue CL found in Past Days');", true);
                        dr.Close();
                        return false;
                    }
                }
                dr.Close();
                // The counter is reset so the forward count does not include the rows from the
                // backward count.
                iResult = 0;
                strSql = "Select * from tblLA Where Paycode = @Paycode ";
                // The forward version of the same rule: it counts CL rows that start on D+1 or
                // D+2, and a count of 2 rejects the request.
                strSql = strSql + " and ( FromDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(1).ToString("yyyy-MM-dd") + "' or FromDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(2).ToString("yyyy-MM-dd") + "') ";
                strSql = strSql + " and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "' ) ";
                dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        iResult = iResult + 1;
                    }
                    if (iResult == 2)
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('2 Continue CL found in Future Days');", true);
                        dr.Close();
                        return false;
                    }
                }
                dr.Close();
                strSql = "Select * from tblLA Where Paycode = @Paycode ";
                // For every SL or COM row that covers D-1, looks for a CL ending the day before
                // that row's FromDate. For example, an SL from D-2 to D-1 leads to a search for a
                // CL ending on D-3. The FromDate read from the reader is converted with
                // clsFunction.StringToDateddMMyyyy.
                strSql = strSql + "  and ('" + System.DateTime.Parse(txtFromDate.Text).AddDays(-1).ToString("yyyy-MM-dd") + "' Between FromDate and ToDate)";
                strSql = strSql + " and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("SL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("COM") + "' ) ";
                dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        strSql = "Select * from tblLA Where Paycode = @Paycode ";
                        strSql = strSql + " and ToDate = '" + clsFunction.StringToDateddMMyyyy(dr["FromDate"].ToString()).AddDays(-1).ToString("yyyy-MM-dd") + "' ";
                        strSql = strSql + " and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "')   ";
                        SqlDataReader dr1 = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                        if (dr1.HasRows)
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('CL can not be suffix with SL and COM Leave');", true);
                            dr1.Close();
                            dr.Close();
                            return false;
                        }
                        dr1.Close();
                    }
                }
                dr.Close();
                strSql = "Select * from tblLA Where Paycode = @Paycode ";
                // The mirror case: for every SL or COM row covering D+1, a CL starting the day
                // after that row's ToDate rejects the request.
                strSql = strSql + "  and ('" + System.DateTime.Parse(txtFromDate.Text).AddDays(1).ToString("yyyy-MM-dd") + "' Between FromDate and ToDate)";
                strSql = strSql + " and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("SL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("COM") + "' ) ";
                dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                if (dr.HasRows)
                {
                    while (dr.Read())
                    {
                        strSql = "Select * from tblLA Where Paycode = @Paycode ";
                        strSql = strSql + " and FromDate = '" + clsFunction.StringToDateddMMyyyy(dr["ToDate"].ToString()).AddDays(1).ToString("yyyy-MM-dd") + "' ";
                        strSql = strSql + " and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "')   ";
                        SqlDataReader dr1 = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                        if (dr1.HasRows)
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('CL can not be Prefix with SL and COM Leave');", true);
                            dr1.Close();
                            dr.Close();
                            return false;
                        }
                        dr1.Close();
                    }
                }
                dr.Close();
            }
        }



        // An EL, PL or ML is rejected when a CL ends on D-1 or starts on D+1.
        if (ddlLeave.Text.Split('/')[1].Trim() == "EL" || ddlLeave.Text.Split('/')[1].Trim() == "PL" || ddlLeave.Text.Split('/')[1].Trim() == "ML")
        {
            strSql = "Select * from tblLA Where Paycode = @Paycode ";
            strSql = strSql + " and (( ToDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(-1).ToString("yyyy-MM-dd") + "' and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "'  ) ) or ( FromDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(1).ToString("yyyy-MM-dd") + "' and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "' ))) ";
            SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
            if (dr.HasRows)
            {
                dr.Close();
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('EL / PL / ML can not be merged with CL.');", true);
                return false;
            }
            else
            {
                dr.Close();
            }
        }

        // An SL is rejected only when both of these hold: an ML, COM, CL, EL or PL row ends on D-1
        // or starts on D+1, and another SL ends on D-2 or starts on D+2. Either condition alone
        // lets the request pass.
        if (ddlLeave.Text.Split('/')[1].Trim() == "SL")
        {
            strSql = "Select * from tblLA Where Paycode = @Paycode ";
            strSql = strSql + " and ( ToDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(-1).ToString("yyyy-MM-dd") + "' or FromDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(1).ToString("yyyy-MM-dd") + "') and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("ML") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("COM") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("EL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("PL") + "' ) ";
            SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
            if (dr.HasRows)
            {
                dr.Close();
                strSql = "Select * from tblLA Where Paycode = @Paycode ";
                strSql = strSql + " and ( ToDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(-2).ToString("yyyy-MM-dd") + "' or FromDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(2).ToString("yyyy-MM-dd") + "') and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("SL") + "' ) ";
                dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                if (dr.HasRows)
                {
                    dr.Close();
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('CL can not be Prefix or suffix with SL and COM Leave');", true);
                    return false;
                }
            }
            dr.Close();
        }
        // A COM is checked on each side on its own. On the left it is rejected when a leave ends
        // on D-1 and a COM ends on D-2. On the right it is rejected when a leave starts on D+1 and
        // a COM starts on D+2.
        if (ddlLeave.Text.Split('/')[1].Trim() == "COM")
        {
            strSql = "Select * from tblLA Where Paycode = @Paycode ";
            strSql = strSql + " and ( ToDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(-1).ToString("yyyy-MM-dd") + "') and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("ML") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("SL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("EL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("PL") + "' ) ";
            SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
            if (dr.HasRows)
            {
                dr.Close();
                strSql = "Select * from tblLA Where Paycode = @Paycode ";
                strSql = strSql + " and ( ToDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(-2).ToString("yyyy-MM-dd") + "') and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("COM") + "' ) ";
                dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                if (dr.HasRows)
                {
                    dr.Close();
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('CL can not be Prefix or suffix with SL and COM Leave');", true);
                    return false;
                }
            }
            dr.Close();
            strSql = "Select * from tblLA Where Paycode = @Paycode ";
            strSql = strSql + " and ( FromDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(1).ToString("yyyy-MM-dd") + "') and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("ML") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("SL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("CL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("EL") + "' or LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("PL") + "' ) ";
            dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
            if (dr.HasRows)
            {
                dr.Close();
                strSql = "Select * from tblLA Where Paycode = @Paycode ";
                strSql = strSql + " and ( FromDate = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(2).ToString("yyyy-MM-dd") + "') and (LeaveField = '" + clsLeaveProcess.GetLeaveFieldFromLeaveCOde("COM") + "' ) ";
                dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                if (dr.HasRows)
                {
                    dr.Close();
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('CL can not be Prefix or suffix with SL and COM Leave');", true);
                    return false;
                }
            }
            dr.Close();
        }
        // For EL, PL, ML, CL and SL, a "Y" from clsLeaveProcess.IsOFFCOFForCL for the range and
        // leave field rejects the request.
        if (ddlLeave.Text.Split('/')[1].Trim() == "EL" || ddlLeave.Text.Split('/')[1].Trim() == "PL" || ddlLeave.Text.Split('/')[1].Trim() == "ML" || ddlLeave.Text.Split('/')[1].Trim() == "CL" || ddlLeave.Text.Split('/')[1].Trim() == "SL")
        {
            if (clsLeaveProcess.IsOFFCOFForCL(lblPayode.Text, txtFromDate.Text, txtToDate.Text, ddlLeave.Text.Split('/')[0].Trim()) == "Y")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Prefixed / Suffix of Leave with Holiday / Weekly Off found.');", true);
                return false;
            }
        }

        if (ddlLeave.Text.Split('/')[1].Trim() == "COM")
        {
            // A COM must name the COF date it is claimed against.
            if (txtCOFDate.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select COM off Leave against Date.');", true);
                return false;
            }
            // The COF date must be later than FromDate minus 61 days. With FromDate as day D, a
            // COF date of D-60 passes and D-61 fails.
            if (System.DateTime.Parse(txtFromDate.Text).AddDays(-61) >= System.DateTime.Parse(txtCOFDate.Text))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('COM off Leave can be applied only for 60 days.');", true);
                return false;
            }
            // A COM covers exactly one date.
            if (System.DateTime.Parse(txtFromDate.Text) != System.DateTime.Parse(txtToDate.Text))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('COM off Leave can be applied For Same Date Only.');", true);
                return false;
            }
            // The COF date must have a time-register row for this paycode with one of the statuses
            // POH, POW or PWH. ComDays lists the same statuses when COM is selected.
            strSql = "Select * from tblTimeRegister where Paycode = @Paycode and Dateoffice = '" + System.DateTime.Parse(txtCOFDate.Text).ToString("yyyy-MM-dd") + "' and (Status = 'POH' or Status = 'POW' or Status = 'PWH')  ";
            SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
            if (!dr.HasRows)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Present Data not found for COM against Date.');", true);
                dr.Close();
                return false;
            }
            dr.Close(); dr.Dispose();
            // A COF date that already has a tblCOMDetail row, which btnProcess_Click writes,
            // cannot be claimed again.
            strSql = "Select * from tblCOMDetail where ComDate = '" + System.DateTime.Parse(txtCOFDate.Text).ToString("yyyy-MM-dd") + "' and Paycode = @Paycode ";
            dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
            if (dr.HasRows)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Some leave already applied / Approved for the mentioned COM Off against date.');", true);
                dr.Close();
                return false;
            }
            dr.Close(); dr.Dispose();
        }

        // For these leave codes, the request is rejected when both the day before FromDate and the
        // day after ToDate are marked in the register with Shift OFF or Status WO. An off day on
        // only one side is allowed.
        if (ddlLeave.Text.Split('/')[1].Trim() == "CL" || ddlLeave.Text.Split('/')[1].Trim() == "EL" || ddlLeave.Text.Split('/')[1].Trim() == "SL" || ddlLeave.Text.Split('/')[1].Trim() == "PL" || ddlLeave.Text.Split('/')[1].Trim() == "ML" || ddlLeave.Text.Split('/')[1].Trim() == "COM")
        {
            SqlDataReader dr;
            strSql = "Select * from tblTimeRegister Where Paycode = @Paycode and  ( DateOffice = '" + System.DateTime.Parse(txtFromDate.Text).AddDays(-1).ToString("yyyy-MM-dd") + "' and (Shift = 'OFF' or Status = 'WO') )  ";
            dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
            if (dr.HasRows)
            {
                dr.Close();
                strSql = "Select * from tblTimeRegister Where Paycode = @Paycode and  ( DateOffice = '" + System.DateTime.Parse(txtToDate.Text).AddDays(1).ToString("yyyy-MM-dd") + "' and (Shift = 'OFF' or Status = 'WO') )  ";
                dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                if (dr.HasRows)
                {
                    dr.Close();
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('WO + CL/EL/SL/PL/ML/COM + WO Not Allowed');", true);
                    return false;
                }
                dr.Close();
            }
            dr.Close();
        }

        // A COM always goes through checkLeaveBalance. Other leaves are balance-checked only when
        // their LeaveType (part 3) is "L"; any other type skips the balance rules.
        if (ddlLeave.Text.Split('/')[1].Trim() == "COM")
        {
            if (!checkLeaveBalance(ddlLeave.Text.Split('/')[0].Trim()))
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('No Leave Balance for the selection to apply.');", true);
                return false;
            }
        }
        else
        {
            if (ddlLeave.Text.Split('/')[3].Trim() == "L")
            {
                // Part 4 is the balance text built by btnGetLeave_Click. A zero there rejects the
                // request before the ledger is queried.
                if (double.Parse(ddlLeave.Text.Split('/')[4].Trim()) == 0)
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('No Leave Balance for the selection to apply.');", true);
                    return false;
                }
                if (!checkLeaveBalance(ddlLeave.Text.Split('/')[0].Trim()))
                {
                    ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Insufficient Balance for the selection date to apply. Please check Pending application and Leave Balance.');", true);
                    return false;
                }
            }
        }
        // Applies the per-leave limits from every tblLeaveMaster row with this LeaveField. This
        // query passes no paycode parameter because the master is shared by all employees.
        strSql = "Select * from tblLeaveMaster Where LeaveField= '" + ddlLeave.Text.Split('/')[0].Trim() + "'";
        string strLeaveCode = "";
        SqlDataReader drLeave = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        if (drLeave.HasRows)
        {
            while (drLeave.Read())
            {
                // A single-day request is rejected when the register row for that date has
                // HoliDay_Value 1 while the master's IsHolidayInclude is "N", or WO_Value 1 while
                // IsOFFInclude is "N".
                if (System.DateTime.Parse(txtFromDate.Text) == System.DateTime.Parse(txtToDate.Text))
                {
                    strSql = "Select * from tblTimeRegister Where Paycode = @Paycode and Dateoffice = '" + System.DateTime.Parse(txtFromDate.Text).ToString("yyyy-MM-dd") + "'";
                    SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
                    while (dr.Read())
                    {
                        if (dr["HoliDay_Value"].ToString() == "1" && drLeave["IsHolidayInclude"].ToString() == "N")
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('You can not apply leave for this date beacuse Holiday found on this date.');", true);
                            dr.Close();
                            drLeave.Close();
                            return false;
                        }
                        if (dr["WO_Value"].ToString() == "1" && drLeave["IsOFFInclude"].ToString() == "N")
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('You can not apply leave for this date beacuse Weekly Off found on this date.');", true);
                            dr.Close();
                            drLeave.Close();
                            return false;
                        }
                    }
                    dr.Close(); dr.Dispose();
                }
                // An sMax of "0" switches off both the maximum and the minimum checks, and both
                // apply only to LeaveType "L". The day count comes from CheckLeaveDays, so off
                // days and holidays count only when the master includes them.
                if (drLeave["sMax"].ToString() != "0")
                {
                    if (ddlLeave.Text.Split('/')[3].Trim() == "L")
                    {
                        if (CheckLeaveDays(lblPayode.Text, ddlLeave.Text.Split('/')[0].Trim(), txtFromDate.Text, txtToDate.Text) > double.Parse(drLeave["sMax"].ToString()))
                        {
                            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Days are Greater than The Maximum Leave Limit.');", true);
                            drLeave.Close();
                            return false;
                        }
                        if (CheckLeaveDays(lblPayode.Text, ddlLeave.Text.Split('/')[0].Trim(), txtFromDate.Text, txtToDate.Text) < double.Parse(drLeave["sMin"].ToString()))
                        {
                            // An EL with a balance under 7 is exempt from the minimum. For
                            // example, with sMin 3 and a 1-day request, a balance of 5 passes and
                            // a balance of 10 is rejected.
                            if (ddlLeave.Text.Split('/')[1].Trim() == "EL" && double.Parse(ddlLeave.Text.Split('/')[4].Trim()) < 7)
                            {
                            }
                            else
                            {
                                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Days are Less than The Minimum Leave Limit.');", true);
                                drLeave.Close();
                                return false;
                            }
                        }
                    }
                }


                // PastLDays 0 switches off this rule. The gap is DateTime.Now minus FromDate in
                // whole days (TimeSpan.Days truncates). With PastLDays 7, a FromDate 10 days back
                // fails and one 7 days back passes.
                if (int.Parse(drLeave["PastLDays"].ToString()) > 0)
                {
                    TimeSpan dateDiff = System.DateTime.Now - Convert.ToDateTime(txtFromDate.Text);
                    if (dateDiff.Days > int.Parse(drLeave["PastLDays"].ToString()))
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Past Leave Date are more than the Limit days.');", true);
                        drLeave.Close();
                        return false;
                    }
                }
                // The same rule for future dates. Because DateTime.Now includes the time of day, a
                // FromDate 5 days ahead requested at noon gives 4 whole days.
                if (int.Parse(drLeave["FutureLDays"].ToString()) > 0)
                {
                    TimeSpan dateDiff = Convert.ToDateTime(txtFromDate.Text) - System.DateTime.Now;
                    if (dateDiff.Days > int.Parse(drLeave["FutureLDays"].ToString()))
                    {
                        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Future Leave date are more than the Limit days ');", true);
                        drLeave.Close();
                        return false;
                    }
                }
            }
        }
        drLeave.Close();
        // The paycode needs at least one tblET row with a non-empty L1, because InsertForLevel1
        // makes the approval rows from L1.
        strSql = "Select L1 from tblET where Paycode = @Paycode and (L1 <> '' and L1 is not null)";
        drLeave = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
        if (!drLeave.HasRows)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Level Head not defined for this paycode.');", true);
            drLeave.Close();
            return false;
        }
        drLeave.Close();
        return true;
    }
    /// <summary>
    /// Returns false when the requested dates clash with existing work. It runs three queries:
    /// tblLA rows with IsAllowed 'P' or 'Y' that cover the From or To date, tblLeaveUpdate rows
    /// that lie inside the range, and tblLA rows that start or end inside the range. Any clash ends
    /// the method at once.
    /// </summary>
    private bool checkLeaveApplication(string strLeaveDuration)
    {
        String strSql = "";

        if (strLeaveDuration == "Full Day")
        {
            strSql = "Select * from tblLA where ('" + Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd") + "' between FromDate  and ToDate or '" + Convert.ToDateTime(txtToDate.Text).ToString("yyyy-MM-dd") + "' between FromDate  and ToDate) and Paycode = @Paycode And  (IsAllowed = 'P' or IsAllowed = 'Y'  )  ";
        }
        else
        {
            // For a half day, only existing rows with LeaveValue of at least 0.5 are read, which
            // the loop then compares half by half.
            strSql = "Select * from tblLA where ('" + Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd") + "' between FromDate  and ToDate or '" + Convert.ToDateTime(txtToDate.Text).ToString("yyyy-MM-dd") + "' between FromDate  and ToDate) and Paycode = @Paycode And LeaveValue >= 0.5  and (IsAllowed = 'P' or IsAllowed = 'Y'  )  ";
        }
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                // The halves are compared through FSDay. A Second Half clashes with an existing
                // "S" and a First Half with an existing "F", so the two opposite halves of one day
                // can both be booked. A Full Day request clashes with any row found. An existing
                // row with a positive value and an empty FSDay is a whole day and blocks either
                // half.
                if (dr["FSDay"].ToString().Trim() == "S" && strLeaveDuration == "Second Half")
                {
                    dr.Close();
                    return false;
                }
                if (dr["FSDay"].ToString().Trim() == "F" && strLeaveDuration == "First Half")
                {
                    dr.Close();
                    return false;
                }
                if (strLeaveDuration == "Full Day")
                {
                    dr.Close();
                    return false;
                }
                if (double.Parse(dr["LeaveValue"].ToString()) > 0 && dr["FSDay"].ToString().Trim() == "")
                {
                    dr.Close();
                    return false;
                }
            }
        }
        dr.Close(); dr.Dispose();
        // Any tblLeaveUpdate row with LeaveValue of at least 0.5 whose FromDate and ToDate both
        // fall inside the requested range is a clash, whatever the duration.
        strSql = "Select * from tblLeaveUpdate where (FromDate >= '" + Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd") + "' and ToDate <= '" + Convert.ToDateTime(txtToDate.Text).ToString("yyyy-MM-dd") + "') and Paycode = @Paycode And LeaveValue >= 0.5   ";
        dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
        if (dr.HasRows)
        {
            dr.Close();
            return false;
        }
        dr.Close(); dr.Dispose();
        //Check if local date overlap
        strSql = "Select * from tblLA where (FromDate between '" + Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd") + "' and '" + Convert.ToDateTime(txtToDate.Text).ToString("yyyy-MM-dd") + "' or ToDate between '" + Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd") + "' and '" + Convert.ToDateTime(txtToDate.Text).ToString("yyyy-MM-dd") + "') and Paycode = @Paycode And (IsAllowed = 'P' or IsAllowed = 'Y'  )  ";
        // This third query catches existing leaves that start or end inside a Full Day range, such
        // as an existing D+1 to D+2 against a request for D to D+3. Half-day requests ignore it.
        dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
        if (dr.HasRows && strLeaveDuration == "Full Day")
        {
            dr.Close();
            return false;
        }

        dr.Close();
        return true;
    }
    /// <summary>
    /// Checks whether the paycode has enough balance for the request. It returns false when the
    /// ledger has no row for the year, when the balance is empty, or when the balance is not above
    /// 0.
    /// </summary>
    private bool checkLeaveBalance(string LeaveCode)
    {
        double leaveDays;
        double leaveBalance;
        string strSqlBalance;
        // The ledger balance is (field_add + field_Cary) - (field_Cash + field), with the column
        // names built from the LeaveField passed in. LYear comes from
        // clsFunction.CheckLeaveForHindiYear for FromDate.
        strSqlBalance = "Select (" + LeaveCode + "_add + " + LeaveCode + "_Cary) - (" + LeaveCode + "_Cash + " + LeaveCode + ") from tblLeaveLedger where Paycode = @Paycode and Lyear = " + clsFunction.CheckLeaveForHindiYear(Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd"));
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSqlBalance, new SqlParameter("@Paycode", lblPayode.Text));
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                if (dr[0].ToString() != "" && double.Parse(dr[0].ToString()) > 0)
                {
                    // For a single date, the balance is the figure shown in the dropdown (part 4)
                    // minus the days of all pending 'P' applications for this field. For example,
                    // a balance of 2 with 1.5 pending leaves 0.5: a half day passes and a full day
                    // fails.
                    if (Convert.ToDateTime(txtFromDate.Text) == Convert.ToDateTime(txtToDate.Text))
                    {
                        if (ddlDuration.Text == "First Half" || ddlDuration.Text == "Second Half")
                        {
                            leaveDays = 0.5;

                        }
                        else
                        {
                            leaveDays = 1;
                        }
                        leaveBalance = double.Parse(ddlLeave.Text.Split('/')[4].Trim());
                        leaveBalance = leaveBalance - CheckLeaveApplicationDays(lblPayode.Text, LeaveCode);
                        if (leaveBalance >= leaveDays)
                        {
                            dr.Close();
                            return true;
                        }
                        dr.Close();
                        return false;
                    }
                    else
                    {
                        // For a range, the requested days plus the pending days must not exceed
                        // the ledger balance. For example, 3 requested and 2 pending pass against
                        // 5 and fail against 4.5.
                        leaveDays = CheckLeaveDays(lblPayode.Text, LeaveCode, txtFromDate.Text, txtToDate.Text);
                        leaveDays += CheckLeaveApplicationDays(lblPayode.Text, LeaveCode);
                        if (leaveDays <= double.Parse(dr[0].ToString()))
                        {
                            dr.Close();
                            return true;
                        }
                        dr.Close();
                        return false;
                    }
                }
            }
        }
        dr.Close();
        return false;
    }
    /// <summary>
    /// Returns the ledger balance for the year, or 0 when there is no row, the value is empty or it
    /// is not positive. ddlLeave_SelectedIndexChanged shows it next to the accrued and consumed
    /// figures.
    /// </summary>
    private double GetLeaveBalance(string LeaveCode)
    {
        double returnValue = 0;
        string strSqlBalance;
        strSqlBalance = "Select (" + LeaveCode + "_add + " + LeaveCode + "_Cary) - (" + LeaveCode + "_Cash + " + LeaveCode + ") from tblLeaveLedger where Paycode = @Paycode and Lyear = " + clsFunction.CheckLeaveForHindiYear(Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd"));
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSqlBalance, new SqlParameter("@Paycode", lblPayode.Text));
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                if (dr[0].ToString() != "" && double.Parse(dr[0].ToString()) > 0)
                {
                    returnValue = double.Parse(dr[0].ToString());
                }
            }
        }
        dr.Close();
        return returnValue;
    }
    /// <summary>
    /// Returns field_add + field_Cary for the FromDate year, with the same fallback to 0 as
    /// GetLeaveBalance.
    /// </summary>
    private double GetLeaveAccured(string LeaveCode)
    {
        double returnValue = 0;
        string strSqlBalance;
        strSqlBalance = "Select (" + LeaveCode + "_add + " + LeaveCode + "_Cary) from tblLeaveLedger where Paycode = @Paycode and Lyear = " + clsFunction.CheckLeaveForHindiYear(Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd"));
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSqlBalance, new SqlParameter("@Paycode", lblPayode.Text));
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                if (dr[0].ToString() != "" && double.Parse(dr[0].ToString()) > 0)
                {
                    returnValue = double.Parse(dr[0].ToString());
                }
            }
        }
        dr.Close();
        return returnValue;
    }
    /// <summary>
    /// Returns field_Cash + field for the FromDate year. A value that is 0 or negative is shown as
    /// 0.
    /// </summary>
    private double GetLeaveConsumed(string LeaveCode)
    {
        double returnValue = 0;
        string strSqlBalance;
        strSqlBalance = "Select (" + LeaveCode + "_Cash + " + LeaveCode + ") from tblLeaveLedger where Paycode = @Paycode and Lyear = " + clsFunction.CheckLeaveForHindiYear(Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd"));
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSqlBalance, new SqlParameter("@Paycode", lblPayode.Text));
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                if (dr[0].ToString() != "" && double.Parse(dr[0].ToString()) > 0)
                {
                    returnValue = double.Parse(dr[0].ToString());
                }
            }
        }
        dr.Close();
        return returnValue;
    }
    /// <summary>
    /// Fills ddlReason with "NONE" followed by the first column of every tblRM row. The chosen text
    /// is stored in tblLA.Reason.
    /// </summary>
    private void LoadReason()
    {
        string strsql = "Select * from tblRM";
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strsql);
        ddlReason.Items.Clear();
        ddlReason.Items.Add("NONE");
        while (dr.Read())
        {
            ddlReason.Items.Add(dr[0].ToString());
        }
        dr.Close();
    }
    /// <summary>
    /// Adds up CheckLeaveDays over every tblLA row with IsAllowed 'P' for this paycode and field.
    /// The balance check treats these days as already used.
    /// </summary>
    private double CheckLeaveApplicationDays(String Paycode, String LeaveCode)
    {
        double returnValue = 0;
        string strSql = "";
        strSql = "Select * from tblLA where Leavefield = '" + LeaveCode + "' and Paycode = @Paycode and (IsAllowed = 'P')";
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", Paycode));
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                returnValue += CheckLeaveDays(Paycode, LeaveCode, dr["fromDate"].ToString(), dr["ToDate"].ToString());
            }
        }
        dr.Close();
        return returnValue;
    }
    /// <summary>
    /// Counts the chargeable days in a range using the master row for the field. It counts each
    /// register day that is neither a holiday nor an off day, plus an off day when IsOffInclude is
    /// "Y" and a holiday when IsHolidayInclude is "Y". With no master row it returns 0.
    /// </summary>
    private double CheckLeaveDays(string Paycode, string LeaveCode, string LStartdate, string LEndDate)
    {
        int returnValue = 0;
        string strSql;
        strSql = "Select * from tblLeaveMaster where Leavefield = '" + LeaveCode + "'";
        SqlDataReader drLeave = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        strSql = "Select * from tblTimeRegister where Paycode = @Paycode and DateOffice between '" + Convert.ToDateTime(LStartdate).ToString("yyyy-MM-dd") + "' and '" + Convert.ToDateTime(LEndDate).ToString("yyyy-MM-dd") + "'";
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", Paycode));

        while (drLeave.Read())
        {
            if (dr.HasRows)
            {
                // For example, three register days with one WO_Value 1 and IsOffInclude "N" give
                // 2. A day with both flags set and both includes "Y" adds 2.
                while (dr.Read())
                {
                    if (dr["WO_Value"].ToString().Trim() == "1" && drLeave["IsOffInclude"].ToString() == "Y")
                    {
                        returnValue++;
                    }
                    if (dr["Holiday_Value"].ToString().Trim() == "1" && drLeave["IsHolidayInclude"].ToString() == "Y")
                    {
                        returnValue++;
                    }
                    if (dr["Holiday_Value"].ToString().Trim() == "0" && dr["WO_Value"].ToString().Trim() == "0")
                    {
                        returnValue++;
                    }
                }
            }
            else
            {
                // With no register rows the plain calendar count is used, with both ends included:
                // a range from D to D+2 gives 3.
                TimeSpan dateDiff = Convert.ToDateTime(LEndDate) - Convert.ToDateTime(LStartdate);
                returnValue = dateDiff.Days + 1;
            }
        }
        drLeave.Close();
        dr.Close();
        return returnValue;
    }
    /// <summary>
    /// Collects the register days from FromDate minus 60 days up to FromDate whose status is POH,
    /// POW or PWH. Each is written as "date ( status ) , " with the date in dd/MM/yyyy, and the
    /// list is shown in lblCom when it is not empty.
    /// </summary>
    private string ComDays()
    {
        string returnValue = "";
        string strSql = "";
        strSql = "Select * from tblTimeRegister where Paycode = @Paycode and dateOffice between '" + System.DateTime.Parse(txtFromDate.Text).AddDays(-60).ToString("yyyy-MM-dd") + "' and '" + System.DateTime.Parse(txtFromDate.Text).ToString("yyyy-MM-dd") + "' and (Status = 'POH' or Status = 'POW' or Status = 'PWH')";
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", lblPayode.Text));
        while (dr.Read())
        {
            returnValue = returnValue + clsFunction.StringToDateddMMyyyy(dr["DateOffice"].ToString()).ToString("dd/MM/yyyy") + " ( " + dr["Status"].ToString() + " ) , ";
        }
        dr.Close();dr.Dispose();
        System.GC.Collect();
        if (returnValue != "")
        {
            lblCom.Visible = true;
            lblCom.Text = returnValue;
        }
        return returnValue;
    }
    /// <summary>
    /// Rebuilds ddlLeave for the paycode and the FromDate year. It needs both dates and a paycode,
    /// and the year must already have ledger data (checked through
    /// clsLeaveProcess.isLeaveLedgerDataExist).
    /// </summary>
    protected void btnGetLeave_Click(object sender, EventArgs e)
    {
        if (txtFromDate.Text == "" || txtToDate.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Leave Date.');", true);
            return;
        }
        if (lblPayode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select paycode.');", true);
            return;
        }
        if (clsLeaveProcess.isLeaveLedgerDataExist(lblPayode.Text, clsFunction.CheckLeaveForHindiYear(txtFromDate.Text).ToString()))
        {
            string strSql;
            strSql = "Select * from tblLeaveMaster ";
            SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
            if (!dr.HasRows)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave not found in leave Master.');", true);
                dr.Close();
                return;
            }
            // The list is cleared before the placeholder goes in, so "Select Leave" is always
            // index 0, which ValidateForm relies on.
            ddlLeave.Items.Clear();
            ddlLeave.Items.Add("Select Leave");
            while (dr.Read())
            {
                // Builds every item as field / code / description / type / balance. For example,
                // "F1 / CL / desc / L / 4.5" splits into F1 at position 0, CL at 1, L at 3 and 4.5
                // at 4. The balance comes from clsLeaveProcess.GetBalanceLeave for the FromDate
                // year.
                ddlLeave.Items.Add(dr["LeaveField"].ToString() + " / " + dr["LeaveCode"].ToString() + " / " + dr["LeaveDescription"].ToString() + " / " + dr["LeaveType"].ToString() + " / " + clsLeaveProcess.GetBalanceLeave(lblPayode.Text, dr["LeaveField"].ToString(), clsFunction.CheckLeaveForHindiYear(txtFromDate.Text)));
            }
            dr.Close();
        }
        else
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please enter leave in Opening Leave.');", true);
        }
    }
    /// <summary>
    /// Shows the extra inputs for the chosen code. SL shows chkMedical. COM shows the COF date,
    /// lists the qualifying days through ComDays and locks the remark, because btnProcess_Click
    /// writes COM details into it. The placeholder is tested first, because splitting it would fail
    /// at part 1.
    /// </summary>
    protected void ddlLeave_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (ddlLeave.Text != "Select Leave")
        {
            if (ddlLeave.Text.Split('/')[1].Trim() == "SL")
            {
                chkMedical.Visible = true;
                Label1.Visible = txtCOFDate.Visible = lblCom.Visible = false;
            }
            else if (ddlLeave.Text.Split('/')[1].Trim() == "COM")
            {
                Label1.Visible = txtCOFDate.Visible = true;
                chkMedical.Visible = false;
                ComDays();
                txtRemark.Enabled = false;
            }
            else
            {
                chkMedical.Visible = false;
                Label1.Visible = txtCOFDate.Visible = lblCom.Visible = false;
                txtRemark.Enabled = true;
            }
            // The accrued, consumed and balance labels use the field (part 0) and the FromDate
            // year, so changing the dates after choosing a leave does not refresh them.
            lblAccuredLeave.Text = GetLeaveAccured(ddlLeave.Text.Split('/')[0].Trim()).ToString();
            lblConsumedLeave.Text = GetLeaveConsumed(ddlLeave.Text.Split('/')[0].Trim()).ToString();
            lblBalanceLeave.Text = GetLeaveBalance(ddlLeave.Text.Split('/')[0].Trim()).ToString();
        }
        else
        {
            lblBalanceLeave.Text = "0";
        }
    }
    /// <summary>
    /// Ticking fills and locks the remark with the certificate text. Unticking clears it and
    /// unlocks it.
    /// </summary>
    protected void chkMedical_CheckedChanged(object sender, EventArgs e)
    {
        if (chkMedical.Checked)
        {
            txtRemark.Text = "Medical Certificate Submitted.";
            txtRemark.Enabled = false;
        }
        else
        {
            txtRemark.Text = "";
            txtRemark.Enabled = true;
        }
    }
}
