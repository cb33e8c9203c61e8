/*
 * Shows one leave application, picked by the static paycode and voucher values on clsFunction, to
 * an approver and lets them accept, reject, hold, un-hold, forward or refresh it. On first load it
 * fills the reason list, then employee details, then the application, then the leave balance. That
 * order matters: each step reads controls that the step before it filled. The action handlers read
 * the paycode, voucher, level, dates and leave field back from those controls. They write status
 * and remarks into the tblLA row for the voucher and the tblAA level rows, then redirect to
 * ApproveLeave.aspx. Admin sessions get the Refresh button, and all other users get Hold and
 * Forward.
 */
using System;
using System.Web.UI;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data;
using System.Web.Configuration;

/// <summary>
/// Session state is required because every request reads Session["UserPaycode"]. Between postbacks
/// the application's identity lives only in the label and text box values set on first load, which
/// are kept in view state.
/// </summary>
public class LeaveManagement_LeaveApplicationView : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Controls
    protected HiddenField HiddenField1;
    protected HiddenField HiddenField2;
    protected ScriptManager ScriptManager1;
    protected Label lblPaycode;
    protected Label lblName;
    protected Label lblDepartment;
    protected Label lblGrade;
    protected Label lblDOJ;
    protected Label lblVoucherNo;
    protected Label lblLL;
    protected TextBox txtFromDate;
    protected AjaxControlToolkit.CalendarExtender txtFromDate_CalendarExtender;
    protected TextBox txtToDate;
    protected AjaxControlToolkit.CalendarExtender txtToDate_CalendarExtender;
    protected DropDownList ddlDuration;
    protected Label lblLeaveType;
    protected Label lblLeaveField;
    protected Label lblApplicationDays;
    protected Label lblAccured;
    protected Label lblConsumed;
    protected Label lblBalance;
    protected DropDownList ddlReason;
    protected TextBox txtRemark;
    protected TextBox txtLastApRemark;
    protected TextBox txtApRemark;
    protected Button btnAccept;
    protected Button btnReject;
    protected Button btnHold;
    protected Button btnUnHold;
    protected Button btnForward;
    protected Button btnRefresh;
    protected UpdateProgress updProgress;
    protected Label lblText;
    protected UpdatePanel UpdatePanel1;
    #endregion

    #region Private Variables
    string strCallingButton;
    #endregion

    #region Events
    protected void Page_Load(object sender, EventArgs e)
    {
        // The session is checked on every request, so a postback without one changes nothing.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (IsPostBack == false)
        {
            // The onclick returns the result of the script function. When that returns false, the
            // browser does not post back and no server handler runs.
            btnAccept.Attributes["onclick"] = "javascript:return ConfirmSave();";
            btnReject.Attributes["onclick"] = "javascript:return ConfirmCancel();";
            LoadReason();
            LoadBasicDetail();
            LoadLeaveDetails();
            LoadLeaveBalance();

            // These fields are for review only. The Accept path still passes their loaded values
            // to clsLeaveProcess.UpdateLeave.
            ddlDuration.Enabled = ddlReason.Enabled = false;
            txtFromDate.Enabled = txtToDate.Enabled = false;
            // This test ignores case. The admin branches in UpdateStatus match only the exact
            // lowercase value admin.
            if (Session["UserPaycode"].ToString().ToUpper() == "ADMIN")
            {
                btnHold.Visible = false;
                btnForward.Visible = false;
            }
            else
            {
                // Non-admin users never see Refresh, which deletes the higher approval levels for
                // the voucher.
                btnRefresh.Visible = false;
            }
        }
    }

    /// <summary>
    /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. a'b becomes
    /// a''b. Null is returned as null, and string concatenation then adds nothing for it.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? value : value.Replace("'", "''");
    }

    /// <summary>
    /// Wraps a column name in brackets and doubles any closing bracket, e.g. CL_Add becomes
    /// [CL_Add] and a]b becomes [a]]b]. A null value throws.
    /// </summary>
    private static string SqlName(string value)
    {
        return "[" + value.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Fills the employee header. It must run before LoadLeaveBalance, which reads lblPaycode.
    /// UpdateStatus also reads lblVoucherNo and lblLL on later postbacks.
    /// </summary>
    protected void LoadBasicDetail()
    {
        lblPaycode.Text = clsFunction.L_Paycode;
        lblName.Text = clsFunction.L_EmpName;

        // The joins are written in the where clause, so an employee without a matching department
        // or grade returns no row. In that case the three labels keep their markup text.
        string Source = "Select A.PresentcardNo,A.EmpName,B.DepartmentName, C.GradeName,A.DateofJoin " +
                        "from tblEmployee A,tblDepartment B, tblGrade C " +
                        "where A.DepartmentCode = B.DepartmentCode and A.GradeCode = C.GradeCode " +
                        "and A.Paycode = '" + SqlText(clsFunction.L_Paycode) + "'";
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
        if (dr.HasRows)
        {
            // If several rows match, the last one read decides the labels.
            while (dr.Read())
            {
                lblDepartment.Text = dr["DepartmentName"].ToString().Trim();
                lblGrade.Text = dr["GradeName"].ToString().Trim();
                // The query names the column DateofJoin. The reader lookup here uses DateOfJoin
                // and matches it because SqlDataReader falls back to a case-insensitive name
                // match.
                lblDOJ.Text = clsFunction.StringToDateddMMyyyy(dr["DateOfJoin"].ToString().Trim()).ToString("dd/MM/yyyy");
            }
        }
        dr.Close();
        dr.Dispose();

        lblVoucherNo.Text = clsFunction.L_VoucherNo;
        lblLL.Text = clsFunction.L_Level;

    }
    /// <summary>
    /// Loads the single application for the paycode and voucher number. The voucher text must parse
    /// as an integer, or int.Parse throws before any query runs.
    /// </summary>
    private void LoadLeaveDetails()
    {
        // The computed Days column counts both ends, e.g. from the 1st to the 3rd gives 3. The
        // label below takes its value from other sources instead.
        string Source = "Select A.Paycode,A.LeaveField,B.EmpName,A.FromDate,A.ToDate,DateDiff(day,A.FromDate,A.ToDate) + 1 as Days,C.LeaveCode,A.LeaveValue,A.FSDay," +
                        "B.DepartmentCode,B.CompanyCode,A.Remark,A.LastAPRemark,A.Reason, A.IsAllowed " +
                        "From tblLA A,TblEmployee B,TblLeaveMaster C  where A.Paycode = B.Paycode and A.LeaveField = C.LeaveField " +
                        "and A.Paycode = '" + SqlText(clsFunction.L_Paycode) + "' and A.VNO = " + int.Parse(clsFunction.L_VoucherNo);
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
        while (dr.Read())
        {
            // Dates are kept as yyyy-MM-dd text. LoadLeaveBalance and clsLeaveProcess.UpdateLeave
            // read them back from these boxes in that form.
            txtFromDate.Text = Convert.ToDateTime(dr["FromDate"].ToString()).ToString("yyyy-MM-dd");
            txtToDate.Text = Convert.ToDateTime(dr["ToDate"].ToString()).ToString("yyyy-MM-dd");
            // The formatted strings are compared, so a one-day application falls to the else
            // branch and shows the stored LeaveValue. Longer ranges are counted by
            // clsLeaveProcess.CheckLeaveDays.
            if (txtFromDate.Text != txtToDate.Text)
            {
                lblApplicationDays.Text = clsLeaveProcess.CheckLeaveDays(dr["Paycode"].ToString(), dr["LeaveField"].ToString(), dr["FromDate"].ToString(), dr["ToDate"].ToString()).ToString();
            }
            else
            {
                lblApplicationDays.Text = dr["LeaveValue"].ToString();
            }
            // Only the exact text 1 means Full Day. Any other value uses FSDay: F gives First Half
            // and anything else gives Second Half. For example, LeaveValue 0.5 with FSDay F shows
            // First Half. The chosen text must match an item value in ddlDuration.
            if (dr["LeaveValue"].ToString() != "1")
            {
                if (dr["FSDay"].ToString() == "F")
                {
                    ddlDuration.Text = "First Half";
                }
                else
                {
                    ddlDuration.Text = "Second Half";
                }
            }
            else
            {
                ddlDuration.Text = "Full Day";
            }
            // Setting Text on a DropDownList selects the item with that value and throws if none
            // exists. That is why LoadReason must fill the list before this method runs.
            ddlReason.Text = dr["Reason"].ToString();
            lblLeaveType.Text = dr["LeaveCode"].ToString();
            lblLeaveField.Text = dr["LeaveField"].ToString();
            txtRemark.Text = dr["Remark"].ToString();
            txtLastApRemark.Text = dr["LastAPRemark"].ToString();
            // Only one of Hold and Un-Hold stays visible, chosen by whether the application is
            // currently on hold (H). For admins, Page_Load then also hides Hold.
            if (dr["IsAllowed"].ToString() == "H")
            {
                btnHold.Visible = false;
            }
            else
            {
                btnUnHold.Visible = false;
            }
        }
        dr.Close();
        dr.Dispose();
    }
    /// <summary>
    /// Needs lblLeaveField and a parseable date in txtFromDate, both set by LoadLeaveDetails. An
    /// empty from-date makes Convert.ToDateTime throw.
    /// </summary>
    private void LoadLeaveBalance()
    {
        string Field = lblLeaveField.Text;
        // Column names are built from the leave field. For field CL the query reads [CL_Add] +
        // [CL_Cary] as Accurred, [CL] as Consumed and [CL_Cash] as Comsumed1, for the LYear that
        // clsFunction.CheckLeaveForHindiYear returns for the from-date.
        string Source = "Select " + SqlName(Field + "_Add") + " + " + SqlName(Field + "_Cary") + " as Accurred," + SqlName(Field) + " as Consumed," + SqlName(Field + "_Cash") + " as Comsumed1 " +
                        "from tblLeaveLedger where Paycode = '" + SqlText(lblPaycode.Text) + "' and LYear = " + clsFunction.CheckLeaveForHindiYear(Convert.ToDateTime(txtFromDate.Text).ToString("yyyy-MM-dd"));
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
        while (dr.Read())
        {
            double Balance = 0.0;
            lblAccured.Text = dr["Accurred"].ToString();
            // Consumed adds the Consumed and Comsumed1 columns. A null column reads as empty text,
            // which double.Parse rejects.
            lblConsumed.Text = (double.Parse(dr["Consumed"].ToString()) + double.Parse(dr["Comsumed1"].ToString())).ToString();
            // For example, Accurred 10, Consumed 3 and Comsumed1 1 give Consumed 4 and Balance 6.
            Balance = double.Parse(lblAccured.Text) - double.Parse(lblConsumed.Text);
            lblBalance.Text = Balance.ToString();
        }
        dr.Close();
        dr.Dispose();
    }
    /// <summary>
    /// Looks up the approver for the level after clsFunction.L_Level in tblET, e.g. level 2 reads
    /// column l3. It returns true after inserting a pending tblAA row for that approver. Only the
    /// first tblET row is considered.
    /// </summary>
    private bool CheckAndUpdateForNextLevel()
    {
        int NextLevel = int.Parse(clsFunction.L_Level) + 1;
        string Source;
        SqlDataReader dr;

        // The column name is built from the level number, so the level must parse as an integer.
        Source = "Select l" + NextLevel + " from tblET where Paycode = '" + SqlText(lblPaycode.Text) + "'";
        dr = DBUtility.DBLayer.ExecuteReader(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
        if (dr.HasRows == true)
        {
            while (dr.Read())
            {
                //Check for Level - Next Data whether Admin has given to send for Approval or Not
                if (dr[0].ToString().Trim() == "")
                {
                    // False here means the chain is finished and the caller should post the leave;
                    // the caller marks the application approved once the leave is posted.
                    dr.Close();
                    return false;
                }
                else
                {
                    // The new row starts at status P with IsAPMail N and today's date, under the
                    // same voucher and the next level number.
                    DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Insert into tblAA(Paycode,VNo,LLevel,IsAllowed,APPaycode,IsAPMail,EntryDate) " +
                                                                                        "values('" + SqlText(lblPaycode.Text) + "'," + int.Parse(lblVoucherNo.Text) + "," + NextLevel.ToString() + ",'P','" + SqlText(dr[0].ToString()) + "','N','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "')");
                    dr.Close();
                    return true;
                }
            }
        }
        else
        {
            // No tblET row for the employee is treated the same as a blank next level.
            dr.Close();
            return false;
        }
        dr.Close();
        return false;
    }
    /// <summary>
    /// Applies one action to the application. The action strings are Accept, Reject, Hold and
    /// Un-Hold, and any other string writes nothing and only shows the closing alert. Non-admin
    /// users change only the tblAA row whose APPaycode is their own. In most branches the admin
    /// changes every tblAA row of the voucher, while the admin's Accept with a finished chain
    /// targets the row at level lblLL.
    /// </summary>
    private void UpdateStatus(string i_CallingButton)
    {
        string Source;

        if (i_CallingButton == "Accept")
        {
            // If clsLeaveAutoApprove.IsFirstManualApproval returns true, this approval posts the
            // leave at once without looking for a next level. Otherwise the tblET chain decides
            // whether to forward or post.
            string IsAPOnly = clsLeaveAutoApprove.IsFirstManualApproval() ? "Y" : "N";

            if (IsAPOnly == "N")
            {
                if (CheckAndUpdateForNextLevel() == false)
                {
                    // UpdateLeave gets the loaded dates, leave field, leave code, duration text,
                    // voucher number and the applicant's remark. A return of 1 stops here before
                    // tblLA or tblAA change, and any other value counts as posted.
                    int ReturnValue = clsLeaveProcess.UpdateLeave(lblPaycode.Text, txtFromDate.Text, txtToDate.Text, lblLeaveField.Text, lblLeaveType.Text, ddlDuration.Text, int.Parse(lblVoucherNo.Text), txtRemark.Text);
                    if (ReturnValue == 1)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Already exist.');", true);
                        return;
                    }
                    // Both IsUpdate and IsAllowed change here, marking the application as approved
                    // after posting.
                    Source = "Update tblLA Set IsUpdate = 'N',IsAllowed = 'Y',LastAPRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "'";
                    DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);


                    // Only the admin's row update adds the Admin : prefix to the remark. The admin
                    // picks the row by the current level, while other users pick it by their own
                    // paycode.
                    if (Session["UserPaycode"].ToString() == "admin")
                    {
                        Source = "Update tblAA Set IsAllowed = 'Y',APRemark = 'Admin : " + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' and LLevel = '" + SqlText(lblLL.Text) + "'";
                    }
                    else
                    {
                        Source = "Update tblAA Set IsAllowed = 'Y',APRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' and APPaycode = '" + SqlText(Session["UserPaycode"].ToString()) + "'";
                    }
                    DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
                }
                else
                {
                    // Forwarded: this level's row is closed as accepted, and its remark becomes the
                    // latest remark on the application.
                    DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Update tblAA Set IsAllowed = 'Y',APRemark = @APRemark where paycode = @Paycode and VNO = @VNo and LLevel = @LLevel",
                        new SqlParameter("@APRemark", txtApRemark.Text), new SqlParameter("@Paycode", lblPaycode.Text), new SqlParameter("@VNo", int.Parse(lblVoucherNo.Text)), new SqlParameter("@LLevel", int.Parse(lblLL.Text)));
                    DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Update tblLA Set LastAPRemark = @APRemark where paycode = @Paycode and VNO = @VNo",
                        new SqlParameter("@APRemark", txtApRemark.Text), new SqlParameter("@Paycode", lblPaycode.Text), new SqlParameter("@VNo", int.Parse(lblVoucherNo.Text)));
                }
            }
            else
            {
                //Remaks for Admin or Approving Authority is added in tbLA and Also in tblAA.
                if (Session["UserPaycode"].ToString() == "admin")
                {
                    // Without a level or approver filter, the admin's acceptance closes every
                    // tblAA row of this voucher.
                    Source = "Update tblAA Set IsAllowed = 'Y',APRemark = 'Admin : " + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "'";
                }
                else
                {
                    Source = "Update tblAA Set IsAllowed = 'Y',APRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' and APPaycode = '" + SqlText(Session["UserPaycode"].ToString()) + "'";
                }
                DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);

                if (IsAPOnly == "Y")
                {
                    int ReturnValue = clsLeaveProcess.UpdateLeave(lblPaycode.Text, txtFromDate.Text, txtToDate.Text, lblLeaveField.Text, lblLeaveType.Text, ddlDuration.Text, int.Parse(lblVoucherNo.Text), txtRemark.Text);
                    // A leave already posted for these dates leaves the application pending.
                    if (ReturnValue == 1)
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Already exist.');", true);
                        return;
                    }
                    // IsUpdate is left as it is in this branch, unlike the finished-chain path
                    // above.
                    Source = "Update tblLA Set IsAllowed = 'Y',LastAPRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "'";
                    DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
                }
                Source = "Update tblLA Set LastAPRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "'";
                DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
                // This alert is registered under the same key as the closing alert, so it is the
                // one that takes effect.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Data Saved.');", true);
            }
        }
        if (i_CallingButton == "Reject")
        {
            // A rejection marks the application N with the approver's remark. The admin's remark
            // gets no prefix in this branch.
            Source = "Update tblLA Set IsUpdate = 'N',LastAPRemark = '" + SqlText(txtApRemark.Text) + "',IsAllowed = 'N' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "'";
            DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
            if (Session["UserPaycode"].ToString() == "admin")
            {
                Source = "Update tblAA Set IsAllowed = 'N',APRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' ";
            }
            else
            {
                Source = "Update tblAA Set IsAllowed = 'N',APRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' and APPaycode = '" + SqlText(Session["UserPaycode"].ToString()) + "'";
            }
            DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);

            //**** Deleting Comp-Off Data ***********//
            Source = "Delete from tblCOMDetail where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "'";
            DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
        }
        if (i_CallingButton == "Hold")
        {
            // A hold sets status H on the application and on the tblAA row or rows. On the next
            // load, LoadLeaveDetails then shows Un-Hold instead of Hold.
            Source = "Update tblLA Set IsUpdate = 'N',LastAPRemark = '" + SqlText(txtApRemark.Text) + "',IsAllowed = 'H' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "'";
            DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
            if (Session["UserPaycode"].ToString() == "admin")
            {
                Source = "Update tblAA Set IsAllowed = 'H',APRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' ";
            }
            else
            {
                Source = "Update tblAA Set IsAllowed = 'H',APRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' and APPaycode = '" + SqlText(Session["UserPaycode"].ToString()) + "'";
            }
            DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
        }
        if (i_CallingButton == "Un-Hold")
        {
            // Un-hold returns both tables to status P, the same status new level rows start with.
            Source = "Update tblLA Set IsUpdate = 'N',LastAPRemark = '" + SqlText(txtApRemark.Text) + "',IsAllowed = 'P' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "'";
            DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
            if (Session["UserPaycode"].ToString() == "admin")
            {
                Source = "Update tblAA Set IsAllowed = 'P',APRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' ";
            }
            else
            {
                Source = "Update tblAA Set IsAllowed = 'P',APRemark = '" + SqlText(txtApRemark.Text) + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' and APPaycode = '" + SqlText(Session["UserPaycode"].ToString()) + "'";
            }
            DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
        }
        // RegisterStartupScript ignores a second registration with the same type and key in one
        // request, so after the Accept branch's Data Saved. this alert is dropped.
        Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Status Updated.');", true);
    }

    /// <summary>
    /// The list always starts with NONE, followed by the first column of every tblRM row. A stored
    /// reason that is not among them makes LoadLeaveDetails throw when it selects it.
    /// </summary>
    private void LoadReason()
    {
        string Source = "Select * from tblRM";
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
        ddlReason.Items.Clear();
        ddlReason.Items.Add("NONE");
        while (dr.Read())
        {
            ddlReason.Items.Add(dr[0].ToString());
        }
        dr.Close();
        dr.Dispose();
    }
    /// <summary>
    /// Adds up the clsLeaveProcess.CheckLeaveDays values for every pending (P) tblLA row of the
    /// paycode whose Leavefield equals LeaveCode. For example, pending rows of 2 and 1.5 days give
    /// 3.5, and no rows give 0.
    /// </summary>
    private double CheckLeaveApplicationDays(string Paycode, string LeaveCode)
    {
        double LeaveValue = 0;
        string Source = "";
        SqlDataReader dr;

        Source = "Select * from tblLA where Leavefield = '" + SqlText(LeaveCode) + "' and Paycode = '" + SqlText(Paycode) + "' and (IsAllowed = 'P')";
        dr = DBUtility.DBLayer.ExecuteReader(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                LeaveValue = LeaveValue + clsLeaveProcess.CheckLeaveDays(Paycode, LeaveCode, dr["fromDate"].ToString(), dr["ToDate"].ToString());
            }
        }
        dr.Close();
        return LeaveValue;
    }
    #endregion

    #region Button Events

    /// <summary>
    /// The redirect runs even when UpdateStatus stopped early because the leave already existed.
    /// </summary>
    protected void btnAccept_Click(object sender, EventArgs e)
    {
        UpdateStatus("Accept");
        Response.Redirect("ApproveLeave.aspx");
    }

    private bool ReturnValue()
    {
        return false;
    }
    /// <summary>
    /// Runs the Reject action, then returns to the list page.
    /// </summary>
    protected void btnProcess_Click(object sender, EventArgs e)
    {
        UpdateStatus("Reject");
        Response.Redirect("ApproveLeave.aspx");

    }
    /// <summary>
    /// Proceeds only when the posted form field confirm_value is exactly Yes. Any other value, or
    /// no field, leaves the page unchanged and writes nothing.
    /// </summary>
    protected void btnHold_Click(object sender, EventArgs e)
    {
        string st = Request.Form["confirm_value"];
        if (st == "Yes")
        {
            UpdateStatus("Hold");
            Response.Redirect("ApproveLeave.aspx");
        }
    }
    protected void btnForward_Click(object sender, EventArgs e)
    {
        string st = Request.Form["confirm_value"];
        if (st == "Yes")
        {
            // This calls the clsLeaveAutoApprove method with the level taken from lblLL, not the
            // private method of the same name. Its integer result picks the outcome below.
            int RetValue = clsLeaveAutoApprove.CheckAndUpdateForNextLevel(lblPaycode.Text, int.Parse(lblLL.Text), int.Parse(lblVoucherNo.Text));
            switch (RetValue)
            {
                // 0 closes the current level's tblAA row with a fixed remark and copies that
                // remark to tblLA. It is the only case that leaves the page.
                case 0:
                    string Query = "Update tblAA Set IsAllowed = 'Y',APRemark = 'Forwarded to Special sanction' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' and LLevel = " + int.Parse(lblLL.Text) + "";
                    DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Query);
                    Query = "Update tblLA Set LastAPRemark = 'Forwarded to Special sanction' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "'";
                    DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Query);
                    Response.Redirect("ApproveLeave.aspx");
                    break;
                // Codes 1, 2 and 5 only show an alert and keep the page open. Any other code does
                // nothing visible.
                case 1:
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updation Not Completed Successfully.');", true);
                    break;
                case 2:
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('No Data Found For this Leavel.');", true);
                    break;
                case 5:
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave is on the Last Level.');", true);
                    break;
            }
        }
    }
    /// <summary>
    /// Deletes every tblAA row above level 1 for the voucher, clears IsAPMail back to N on the
    /// level 1 row, and sets ApplyDate to today. Approval then starts again from the first level.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        string st = Request.Form["confirm_value"];
        if (st == "Yes")
        {
            string Source = "Delete from tblAA where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' and LLevel > 1 ";
            DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
            Source = "Update tblAA set isAPMail = 'N' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' and LLevel = 1 ";
            DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
            Source = "Update tblLA set ApplyDate = '" + System.DateTime.Now.ToString("yyyy-MM-dd") + "' where paycode = '" + SqlText(lblPaycode.Text) + "' and VNO = '" + SqlText(lblVoucherNo.Text) + "' ";
            DBUtility.DBLayer.ExecuteNonQuery(WebConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, Source);
            Response.Redirect("ApproveLeave.aspx");
        }
    }
    /// <summary>
    /// Same confirmation rule as Hold, then runs the Un-Hold action and redirects.
    /// </summary>
    protected void btnUnHold_Click(object sender, EventArgs e)
    {
        string st = Request.Form["confirm_value"];
        if (st == "Yes")
        {
            UpdateStatus("Un-Hold");
            Response.Redirect("ApproveLeave.aspx");
        }
    }
    #endregion
}
