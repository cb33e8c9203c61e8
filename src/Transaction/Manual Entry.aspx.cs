/*
 * Adds or deletes manual attendance punches for one employee and then reprocesses that employee's
 * attendance. Adding refreshes the employee labels and validates the form. It then inserts a
 * MachineRawPunch row and calls DataProcess.Process from the from date. Deleting removes the raw
 * punch, and also matching device-database rows when the clsFunction server flags allow it, then
 * reprocesses the punch's own day. Both paths finish by rebinding the time register and raw punch
 * lists for the from date through today. A paycode picked on the employee search page comes back
 * through shared clsFunction fields.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using DBUtility;
using System.Collections.Generic;

using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlTypes;

/// <summary>
/// Implementing IRequiresSessionState gives the page read-write session access, which Page_Load
/// needs for the UserPaycode check.
/// </summary>
public class Transaction_Manual_Entry : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {

    protected ScriptManager ScriptManager1;
    protected TextBox txtPaycode;
    protected Button btnSearch;
    protected Button btnGetEmployeeDetail;
    protected Label lblName;
    protected Label lblDeparment;
    protected Label lblCardNo;
    protected TextBox txtFromDate;
    protected AjaxControlToolkit.CalendarExtender txtFromDate_CalendarExtender;
    protected Button btnGetPunch;
    protected TextBox txtPunchTime;
    protected AjaxControlToolkit.MaskedEditExtender txtPunchTime_MaskedEditExtender;
    protected Button btnProcess1;
    protected CheckBox chkRTC;
    protected UpdateProgress updProgress;
    protected Label lblText;
    protected UpdatePanel UpdatePanel1;
    protected HiddenField hfSelectedRecord;
    protected ListView lstViewEmployeeDetails;
    protected ListView lsMachineRawPunchDetails;

    new protected System.Web.Profile.DefaultProfile Profile {
        get { return ((System.Web.Profile.DefaultProfile)(this.Context.Profile)); }
    }
    protected global::ASP.global_asax ApplicationInstance {
        get { return ((global::ASP.global_asax)(this.Context.ApplicationInstance)); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // A request without a UserPaycode in session is sent to the default page before any
        // control is filled.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx"); return;
        }
        if (!IsPostBack)
        {
            // The search page returns a paycode through the user's session (clsFunction). It is
            // cleared after use so a later visit does not pick up a stale paycode.
            if (clsFunction.g_SearchCallingForm == "ManualPunch")
            {
                txtPaycode.Text = clsFunction.g_SearchPaycode;
                clsFunction.g_SearchCallingForm = "";
                clsFunction.g_SearchPaycode = "";
            }
            // The date is kept as yyyy-MM-dd, the text form the punch strings and the list queries
            // build on.
            txtFromDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        }

    }


    protected void btnProcess_Click(object sender, EventArgs e)
    {
        // The lookup runs first so lblCardNo matches the paycode now typed, even if the user never
        // pressed the lookup button; the insert reads the card number from that label.
        btnGetEmployeeDetail_Click(null, null);
        if (!ValidateForm()) { return; }

        StringBuilder sSql = new StringBuilder();
        sSql.Append("Insert into MachineRawPunch(CardNo,OfficePunch,P_Day,IsManual,MC_NO,Paycode) " + "values(@CardNo,@OfficePunch,'N','Y','00',@Paycode)");

        // OfficePunch is the date text joined to the masked time plus seconds, so a time of 09:30
        // is stored as "<date> 09:30:00". It must be built exactly as in ValidateForm, or the
        // duplicate check will miss the row.
        ExecuteSqlNonQuery(sSql.ToString(),
            new SqlParameter("@CardNo", lblCardNo.Text),
            new SqlParameter("@OfficePunch", txtFromDate.Text + " " + txtPunchTime.Text + ":00"),
            new SqlParameter("@Paycode", txtPaycode.Text));

        // The from date is passed both as the start and as strDate, so processing covers the day
        // of the new punch.
        ProcessData(txtFromDate.Text);

        bindTimeRegisterDetailsToListView();
        bindMachinerawpunchDetailsToListView();


        lblText.Text = "Processing completed successfully";
    }

    /// <summary>
    /// strDate is the fourth argument to DataProcess.Process, after the "N" flag, the paycode and
    /// the from date. Adding passes the from date; deleting passes the deleted punch's date.
    /// </summary>
    private void ProcessData(string strDate)
    {
        if (chkRTC.Checked)
        {
            DataProcess.Process("N", txtPaycode.Text, txtFromDate.Text, strDate);
        }
        else
        {
            DataProcess.Process("N", txtPaycode.Text, txtFromDate.Text, strDate);
        }

    }


    protected void lstViewMachineRawPunch_ItemCommand(object sender, ListViewCommandEventArgs e)
    {

        // Only the "Del" command is handled; its argument carries the punch time text from the
        // list row, and any other command name is ignored.
        switch (e.CommandName)
        {
            case "Del":
                String OfficePunch;
                OfficePunch = Convert.ToString(e.CommandArgument);
                deleteMachineRawPunch(OfficePunch);
                break;
        }
    }

    protected void btnGetEmployeeDetail_Click(object sender, EventArgs e)
    {
        String strSql = "Select A.PresentcardNo,A.EmpName,B.DepartmentName from tblEmployee A,tblDepartment B where A.DepartmentCode = B.DepartmentCode and A.Paycode = @Paycode";
        SqlDataReader oSql = null;
        oSql = ExecuteSqlReader(strSql, new SqlParameter("@Paycode", txtPaycode.Text));
        // The labels are cleared first, so a paycode that matches no employee keeps none of the
        // values shown before.
        lblName.Text = "";
        lblDeparment.Text = "";
        lblCardNo.Text = "";
        // If the join returns several rows, each one overwrites the labels, so the last row read
        // is the one shown.
        while (oSql.Read())
        {
            lblName.Text = oSql["EmpName"].ToString();
            lblDeparment.Text = oSql["DepartmentName"].ToString();
            lblCardNo.Text = oSql["PresentcardNo"].ToString();
        }
        oSql.Close();
    }

    protected void btnGetPunch_Click(object sender, EventArgs e)
    {
        btnGetEmployeeDetail_Click(null, null);
        bindTimeRegisterDetailsToListView();
        bindMachinerawpunchDetailsToListView();
    }

    private void deleteMachineRawPunch(string OfficePunch)
    {
        String strSql, strSql1;

        // A new parameter array is built for each query because a SqlParameter can belong to only
        // one command's parameter collection at a time. Reusing one array across the commands
        // would throw. Each query uses only the parameters it names.
        Func<SqlParameter[]> punchParameters = () => new SqlParameter[] {
            new SqlParameter("@Paycode", txtPaycode.Text),
            new SqlParameter("@OfficePunch", clsFunction.StringToDateddMMyyyy(OfficePunch).ToString("yyyy-MM-dd HH:mm:ss")),
            new SqlParameter("@CardNo", lblCardNo.Text),
            new SqlParameter("@FromPunch", clsFunction.StringToDateddMMyyyy(OfficePunch).ToString("yyyy-MM-dd HH:mm:00")),
            new SqlParameter("@ToPunch", clsFunction.StringToDateddMMyyyy(OfficePunch).ToString("yyyy-MM-dd HH:mm:59"))
        };

        // This delete needs the exact second, while the device deletes below match the whole
        // minute. For a punch at 09:30:15, the window runs from 09:30:00 to 09:30:59.
        strSql = "Delete from MachineRawpunch where Paycode = @Paycode and OfficePunch = @OfficePunch";
        ExecuteSqlNonQuery(strSql, punchParameters());




        // Device rows in TaWebData are removed only when validation comes from the server, a
        // DTK402 or DTK404 flag is "Y", and a serial number is set.
        if (clsFunction.g_ValidationFrom == "Server")
        {
            if (clsFunction.g_isDTK402 == "Y" || clsFunction.g_isDTK404 == "Y")
            {
                if (clsFunction.g_DTK402SerialNumber != "")
                {
                    // The match is by card number rather than paycode, so an empty lblCardNo
                    // matches no rows with that card number.
                    strSql = "Delete from TaWebData.dbo.tblData where CardNo = @CardNo and OfficePunch between @FromPunch and @ToPunch";
                    ExecuteSqlNonQuery(strSql, punchParameters());
                }
            }
        }

        if (clsFunction.g_ValidationFrom == "Server" && clsFunction.g_isZK == "Y" && clsFunction.g_ZKSerialNumber != "")
        {

            // The ZK cleanup deletes checkinout rows in the same minute window, limited to user
            // IDs whose badge number maps to this card.
            strSql1 = "  Delete from wdms_db.dbo.checkinout where checkTime between @FromPunch and @ToPunch  ";

            // SUBSTRING is 1-based, so this compares eight characters starting at the second. A
            // badge number "012345678" is compared as "12345678".
            strSql1 = strSql1 + "  and wdms_db.dbo.checkinout.UserID in ( Select wdms_db.dbo.checkinout.UserID from wdms_db.dbo.checkinout, wdms_db.dbo.userinfo " +
                        " where wdms_db.dbo.userinfo.UserID =  wdms_db.dbo.checkinout.USerID " +
                        " and substring(wdms_db.dbo.userinfo.badgenumber,2,8) =  @CardNo) ";

            ExecuteSqlNonQuery(strSql1, punchParameters());
        }

        // Reprocessing uses the date of the deleted punch, which can differ from the from date
        // shown on the form.
        ProcessData(clsFunction.StringToDateddMMyyyy(OfficePunch).ToString("yyyy-MM-dd"));

        bindTimeRegisterDetailsToListView();
        bindMachinerawpunchDetailsToListView();
    }


    private void bindTimeRegisterDetailsToListView()
    {

        SqlConnection Conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string sSql;

        sSql = "SELECT DateOffice,Status,ShiftAttended,In1,In2,Out1,Out2 FROM tblTimeRegister where Paycode = @Paycode";
        // The upper bound is today's date written into the SQL text, so a from date later than
        // today returns no rows.
        sSql = sSql + " and DateOffice between @FromDate and '" + System.DateTime.Now.ToString("yyyy-MM-dd") + "'";

        SqlCommand mySqlCommand;
        mySqlCommand = new SqlCommand(sSql, Conn);
        mySqlCommand.Parameters.AddWithValue("@Paycode", txtPaycode.Text);
        mySqlCommand.Parameters.AddWithValue("@FromDate", txtFromDate.Text);

        if (mySqlCommand.Connection.State == ConnectionState.Closed)
        {
            mySqlCommand.Connection.Open();
        }
        // The reader is bound before the connection closes, because DataBind reads every row while
        // the connection is still open.
        lstViewEmployeeDetails.DataSource = mySqlCommand.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        mySqlCommand.Connection.Close();
    }

    private void bindMachinerawpunchDetailsToListView()
    {

        SqlConnection Conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string sSql;

        sSql = "SELECT OfficePunch,P_Day,IsManual FROM MachineRawPunch where Paycode = @Paycode";
        // The window runs from midnight of the from date to 23:59:59 today, so punches later today
        // are included.
        sSql = sSql + " and OfficePunch between @FromPunch and '" + System.DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59'";

        SqlCommand mySqlCommand;
        mySqlCommand = new SqlCommand(sSql, Conn);
        mySqlCommand.Parameters.AddWithValue("@Paycode", txtPaycode.Text);
        mySqlCommand.Parameters.AddWithValue("@FromPunch", txtFromDate.Text + " 00:00:00");

        if (mySqlCommand.Connection.State == ConnectionState.Closed)
        {
            mySqlCommand.Connection.Open();
        }
        lsMachineRawPunchDetails.DataSource = mySqlCommand.ExecuteReader();
        lsMachineRawPunchDetails.DataBind();
        mySqlCommand.Connection.Close();
    }

    #region Validate

    private bool ValidateForm()
    {
        // The checks run in a fixed order, and each failure registers the same "myalert" key and
        // returns. Only the first problem found is shown to the user.
        if (txtFromDate.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select from date properly.');", true);
            txtFromDate.Focus();
            return false;
        }
        if (txtPaycode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select paycode properly.');", true);
            txtPaycode.Focus();
            return false;
        }
        if (txtPunchTime.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Punch time Properly');", true);
            txtPunchTime.Focus();
            return false;
        }

        String strSql;
        SqlDataReader myData1;

        // The duplicate test builds OfficePunch exactly as the insert does, so the same paycode
        // with the same minute is rejected.
        strSql = "Select * from MachineRawPunch where Paycode = @Paycode and OfficePunch = @OfficePunch ";

        myData1 = ExecuteSqlReader(strSql,
            new SqlParameter("@Paycode", txtPaycode.Text),
            new SqlParameter("@OfficePunch", txtFromDate.Text + " " + txtPunchTime.Text + ":00"));

        if (myData1.HasRows == true)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Punch Datetime already exists.');", true);

            txtPunchTime.Focus();
            myData1.Close();
            return false;
        }
        myData1.Close();

        return true;

    }
    #endregion

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Setting the calling form tells Page_Load, when the user returns from the search page, to
        // copy g_SearchPaycode into the paycode box.
        clsFunction.g_SearchCallingForm = "ManualPunch";
        clsFunction.g_SearchPaycode = "";
        // Passing false lets the current request finish normally instead of ending the response at
        // this call.
        Response.Redirect("~/ExtraForm/SearchEmployee.aspx", false);

    }

    private static void ExecuteSqlNonQuery(string sql, params SqlParameter[] parameters)
    {
        // Each call opens its own connection, and the using blocks close it even when
        // ExecuteNonQuery throws.
        using (SqlConnection Conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
        using (SqlCommand mySqlCommand = new SqlCommand(sql, Conn))
        {
            mySqlCommand.Parameters.AddRange(parameters);
            Conn.Open();
            mySqlCommand.ExecuteNonQuery();
        }
    }

    private static SqlDataReader ExecuteSqlReader(string sql, params SqlParameter[] parameters)
    {
        SqlConnection Conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand mySqlCommand = new SqlCommand(sql, Conn);
        mySqlCommand.Parameters.AddRange(parameters);
        Conn.Open();
        // With CloseConnection, closing the returned reader also closes its connection. Callers
        // therefore close the reader once they have read it.
        return mySqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
    }
}
