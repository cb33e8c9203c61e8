/*
 * Lists leave applications for approval and lets a user open or reset one. On first load the page
 * fills the leave-type and reason drop-downs and binds the list, and the View button rebinds it
 * with the current filters. Each row command carries a colon-separated argument that is parsed
 * into clsFunction's L_ fields. The page then either redirects to the application view or, for an
 * admin, resets the approval chain. The report button instead stores a filter fragment and report
 * settings in Session and redirects to the report viewer.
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

public partial class LeaveManagement_ApproveLeave : System.Web.UI.Page
{

    string strSelection;
    string sSql;
    /// <summary>
    /// Status filter appended to the list query. The default is a condition that is always true, so
    /// with no status option checked all statuses show. As an instance field it starts from this
    /// default on every request.
    /// </summary>
    string LS = " and 1 = 1";

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a paycode in Session the visitor is sent to the start page; the rest of the page
        // relies on Session["UserPaycode"] being set.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }

        // Lists are filled only on the first request so that postbacks keep the user's filter
        // selections.
        if (!IsPostBack)
        {
            LoadLeave();
            LoadReason();
            bindEmployeeDetailsToListView();
        }

        // Cleared here because Page_Load runs before control event handlers, so a message set by a
        // handler later in the same request still shows.
        lblStatus.Text = "";
    }



    private void LoadLeave()
    {
        string SqlString;
        SqlDataReader DR;

        SqlString = "Select * from tblLeaveMaster order by LeaveField";

        DR = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, SqlString);

        ddlLeave.Items.Clear();
        // Index 0 is this catch-all entry; the list query adds a leave filter only when
        // SelectedIndex > 0.
        ddlLeave.Items.Add("ALL");

        while (DR.Read())
        {
            // Item text is "code / field / description"; the list query takes the middle part as
            // the LeaveField value.
            ddlLeave.Items.Add(DR["LeaveCode"].ToString() + " / " + DR["LeaveField"].ToString() + " / " + DR["LeaveDescription"].ToString());
        }
        DR.Close();

        ddlLeave.SelectedIndex = 0;
    }



    private void openLeaveApplication(string Argument)
    {
        // Argument fields by position are paycode, name, voucher number, leave field, status and
        // level. For "E001:EmpName:V12:L01:P:1" the status is "P" and the level is "1".
        string lastApproveStatus = Argument.Split(':')[4].Trim();

        // These are set before the status check, so they hold the clicked row even when editing is
        // refused.
        clsFunction.L_Paycode = Argument.Split(':')[0].Trim();
        clsFunction.L_EmpName = Argument.Split(':')[1].Trim();
        clsFunction.L_VoucherNo = Argument.Split(':')[2].Trim();
        clsFunction.L_Field = Argument.Split(':')[3].Trim();
        clsFunction.L_Level = Argument.Split(':')[5].Trim();

        // Approved (Y) and rejected (N) leaves stay on this page with an alert and status text;
        // any other status goes to the view page.
        if (lastApproveStatus == "Y" || lastApproveStatus == "N")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('You can\\'t edit this Leave because this leave is processed.');", true);
            lblStatus.Text = "You can't edit this Leave because this leave is processed.";
            return;
        }

        Response.Redirect("LeaveApplicationView.aspx");
    }


    private void RefreshLeave(string Argument)
    {
        string lastApproveStatus, newCnfm, SqlString;

        // Case-insensitive match on the logged-in paycode; any other user gets an alert and
        // nothing changes.
        if (Session["UserPaycode"].ToString().ToUpper() != "ADMIN")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Can be Refresh by Admin only.');", true);
            return;
        }

        lastApproveStatus = Argument.Split(':')[4].Trim();

        // Only pending leaves can be reset.
        if (lastApproveStatus == "P")
        {
            clsFunction.L_Paycode = Argument.Split(':')[0].Trim();
            clsFunction.L_EmpName = Argument.Split(':')[1].Trim();
            clsFunction.L_VoucherNo = Argument.Split(':')[2].Trim();
            clsFunction.L_Field = Argument.Split(':')[3].Trim();
            clsFunction.L_Level = Argument.Split(':')[5].Trim();

            // Hidden form value posted by the page's confirmation prompt; anything other than
            // "Yes" leaves the data unchanged.
            newCnfm = Request.Form["confirm_value"];

            if (newCnfm == "Yes")
            {
                //Delete tblAA Authrization Table ...
                SqlString = "Delete from tblAA where paycode = @Paycode and VNO = @VNo and LLevel > 1 ";
                // Removing the authorisation rows above level 1 first means that, after the update
                // below, only the first-level row remains, marked pending again.
                ExecuteLeaveCommand(SqlString, Argument.Split(':')[0].Trim(), Argument.Split(':')[2].Trim());

                //Update tblAA Authrization Table ...
                SqlString = "Update tblAA set EntryDate = '" + DateTime.Now.ToString("yyyy-MM-dd") + "'" +
                    ",APRemark = 'Leave Refresed by Admin',isAPMail = 'N', IsAllowed = 'P' where paycode = @Paycode and VNO = @VNo and LLevel = 1 ";
                // The date is written into the SQL text as yyyy-MM-dd; only paycode and voucher
                // are parameters.
                ExecuteLeaveCommand(SqlString, Argument.Split(':')[0].Trim(), Argument.Split(':')[2].Trim());

                //Update tblLA Leave Application Table ...
                SqlString = "Update tblLA set LastAPRemark = 'Leave Refresed by Admin' where paycode = @Paycode and VNO = @VNo ";
                ExecuteLeaveCommand(SqlString, Argument.Split(':')[0].Trim(), Argument.Split(':')[2].Trim());

                // Each of the three statements ran as its own command on a fresh connection. The
                // redirect reloads the page so the list shows the reset state.
                Response.Redirect("ApproveLeave.aspx");
            }

        }
        else
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Can be Refresh because it is already approved / rejected.');", true);
            return;
        }
    }


    private void ExecuteLeaveCommand(string SqlString, string Paycode, string VoucherNo)
    {
        using (SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
        using (SqlCommand sqlcmd = new SqlCommand(SqlString, sqlConnection))
        {
            sqlcmd.Parameters.AddWithValue("@Paycode", Paycode);
            sqlcmd.Parameters.AddWithValue("@VNo", VoucherNo);

            sqlConnection.Open();
            sqlcmd.ExecuteNonQuery();
        }
    }


    private void bindEmployeeDetailsToListView()
    {

        SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);

        // Joins application (A), employee (B), leave master (C) and authorisation (D) rows, so one
        // application appears once per distinct authorisation row. Dates use style 103
        // (dd/mm/yyyy), and APShort keeps the raw ApplyDate so ordering follows the real date
        // rather than day-first text. Days counts both ends: from the 3rd to the 5th DATEDIFF
        // gives 2, plus 1 makes 3.
        sSql = "Select distinct A.Paycode,B.EmpName,C.LeaveCode,ApplyDate as [APShort],convert(varchar(10),A.ApplyDate,103) as [ApplyDate],convert(varchar(10),A.FromDate,103) as [From],convert(varchar(10),A.ToDate,103) as [To],Datediff(day,A.FromDate,A.ToDate)+ 1 as Days,D.IsAllowed,A.VNO,A.LeaveValue,A.FSDay," +
              "A.Remark,A.LeaveField, D.APRemark,D.LLevel " +
              "From tblLA A,TblEmployee B,tblLeaveMaster C,tblAA D where A.Paycode = D.Paycode and A.VNO = D.VNo and  A.paycode = B.Paycode and A.LeaveField = C.LeaveField  ";

        // Non-admin users see only the rows where they are the approver.
        if (Session["LoginType"].ToString() != "Admin") { sSql = sSql + " and D.APPaycode = @APPaycode"; }
             
        if (ddlReason.Text != "Select Reason") { sSql = sSql + ""; }

        // Matches the typed text anywhere in the name or the paycode, through the %text% value
        // bound below.
        if (txtName.Text != "") { sSql = sSql + " and ( B.EmpName Like @Name or B.Paycode Like @Name) "; }

        if (rbtnRejected.Checked == true) { LS = " and 1 = 1 and D.IsAllowed = 'P'"; }
        if (rbtnPending.Checked == true) { LS = " and D.isAllowed = 'P'"; }
        if (rbtnAccepted.Checked == true) { LS = " and D.isAllowed = 'Y'"; }
        if (rbtnRejected.Checked == true) { LS = " and D.isAllowed = 'N'"; }
        if (rbtnHold.Checked == true) { LS = " and D.isAllowed = 'H'"; }

        // Appends the chosen status condition, or the always-true default.
        sSql = sSql + LS;


        if (ddlLeave.SelectedIndex > 0) { sSql = sSql + " and A.LeaveField = @LeaveField"; }

        // With only a from date the leave must start on that day, and with only a to date it must
        // end on it. With both, it must lie wholly inside the range.
        if (txtFromDate.Text != "" && txtToDate.Text == "") { sSql = sSql + " and A.FromDate = @FromDate"; }
        if (txtFromDate.Text == "" && txtToDate.Text != "") { sSql = sSql + " and A.ToDate = @ToDate"; }
        if (txtFromDate.Text != "" && txtToDate.Text != "") { sSql = sSql + " and A.FromDate >= @FromDate and  A.ToDate <= @ToDate"; }

        sSql = sSql + " Order By APShort Desc";

        SqlCommand sqlcmd = new SqlCommand(sSql, sqlConnection);

        if (Session["LoginType"].ToString() != "Admin") { sqlcmd.Parameters.AddWithValue("@APPaycode", Session["UserPaycode"].ToString()); }
        // @Name, @FromDate and @ToDate are bound even when the query text does not use them; SQL
        // Server accepts unused parameters.
        sqlcmd.Parameters.AddWithValue("@Name", "%" + txtName.Text.Trim() + "%");
        // For an item "CL / L01 / Casual Leave" this binds "L01".
        if (ddlLeave.SelectedIndex > 0) { sqlcmd.Parameters.AddWithValue("@LeaveField", ddlLeave.Text.Split('/')[1].Trim()); }
        // The dates go as the raw text box strings, leaving their conversion to SQL Server.
        sqlcmd.Parameters.AddWithValue("@FromDate", txtFromDate.Text);
        sqlcmd.Parameters.AddWithValue("@ToDate", txtToDate.Text);

        if (sqlcmd.Connection.State == ConnectionState.Closed) { sqlcmd.Connection.Open(); }

        // DataBind reads the reader through, so the connection is closed only after it.
        lstViewEmployeeDetails.DataSource = sqlcmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        sqlConnection.Close();
    }

    private void LoadReason()
    {
        string SqlString;
        SqlDataReader DR;

        SqlString = "Select * from tblRM";
        DR = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, SqlString);

        ddlReason.Items.Clear();
        // Fixed first entry; each tblRM row then adds its first column.
        ddlReason.Items.Add("NONE");

        while (DR.Read())
        {
            ddlReason.Items.Add(DR[0].ToString());
        }
        DR.Close();
    }


    /// <summary>
    /// Row buttons send EDT to open an application or RFS to reset its approvals; other command
    /// names do nothing.
    /// </summary>
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        string Argument;

        switch (e.CommandName)
        {
            case "EDT":
                {
                    Argument = System.Convert.ToString(e.CommandArgument);
                    openLeaveApplication(Argument);
                    break;
                }
        }
        

        switch (e.CommandName)
        {
            case "RFS":
                {
                    Argument = System.Convert.ToString(e.CommandArgument);
                    RefreshLeave(Argument);
                    break;
                }
        }
    }
    /// <summary>
    /// Rebinds with the current filter controls, since Page_Load skips binding on postbacks.
    /// </summary>
    protected void btnView_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }

    
    protected void btnReportView_Click(object sender, EventArgs e)
    {
        Session["Report"] = null;

        // Local variable, separate from the sSql field. It holds only extra WHERE conditions, not
        // a full query, and is stored in Session for the report viewer.
        string sSql="";
       
        // As in the list query, non-admins are limited to leaves they approve.
        if (Session["LoginType"].ToString() != "Admin") { sSql = sSql + " and D.APPaycode = '" + Session["UserPaycode"].ToString() + "'"; }
        if (ddlReason.Text != "Select Reason") { sSql = sSql + ""; }

        if (rbtnRejected.Checked == true) { LS = " and 1 = 1 and D.IsAllowed = 'P'"; }
        if (rbtnPending.Checked == true) { LS = " and D.isAllowed = 'P'"; }
        if (rbtnAccepted.Checked == true) { LS = " and D.isAllowed = 'Y'"; }
        if (rbtnRejected.Checked == true) { LS = " and D.isAllowed = 'N'"; }

        sSql = sSql + LS;

        Session["ReportSelection"] = sSql;
        Session["CallingForm"] = "LeaveManagementReport";
        Session["ReportName"] = "LeaveManage";
        // Today's date, already wrapped in single quotes.
        Session["DateRange"] = "'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
        // Passing false lets the page finish its lifecycle instead of ending the response here.
        Response.Redirect("~/Report/ReportViewer.aspx", false);

    }
}
