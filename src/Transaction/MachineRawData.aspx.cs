/*
 * Shows raw punch records from attendance machines for a date range, optionally narrowed by card
 * number. Page_Load sends requests with no UserPaycode in session back to the start page and, on
 * first load, selects the ZK source and sets both dates to today. btnSelection calls
 * bindEmployeeDetailsToListView, which builds one of two queries depending on the checked source,
 * binds the ListView straight from a data reader and then closes the connection. Machine filters
 * come from serial-number lists held on clsFunction.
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

public class Transaction_MachineRawData : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Declarations

    protected ScriptManager ScriptManager1;
    protected TextBox txtFromDate;
    protected AjaxControlToolkit.CalendarExtender txtFromDate_CalendarExtender;
    protected TextBox txtToDate;
    protected AjaxControlToolkit.CalendarExtender txtToDate_CalendarExtender;
    protected RadioButton rbtnZK;
    protected RadioButton rbtnDTK;
    protected TextBox txtCardNumber;
    protected Button btnSelection;
    protected Panel Panel12;
    protected ListView lstViewEmployeeDetails;

    string strSelection;

    #endregion

    #region Properties

    /// <summary>
    /// Typed access to the request's profile and application object, obtained by casting the
    /// Context members.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    #endregion

    #region Events

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            rbtnZK.Checked = true;
            // Dates are kept as yyyy-MM-dd text, and the queries append a time of day to them, so
            // the To date covers its whole day.
            txtFromDate.Text = txtToDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        }
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Deletes every row of tblGeneralMessage, then goes to the main page; endResponse false
        // lets the current request finish instead of aborting. btnDelete_Click below does exactly
        // the same.
        string l_SQLCmd = "Delete from tblGeneralMessage; ";
        DBUtility.DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, l_SQLCmd);
        
        Response.Redirect("~/MainPage/Main.aspx", false);
    }

    protected void btnDelete_Click(object sender, EventArgs e)
    {
        string l_SQLCmd = "Delete from tblGeneralMessage; ";
        DBUtility.DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, l_SQLCmd);

        Response.Redirect("~/MainPage/Main.aspx", false);
    }


    protected void btnSelection_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }

    private void bindEmployeeDetailsToListView()
    {
        SqlConnection l_SqlConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        String l_SQLCmd = "";

        SqlCommand l_sqlCommand;

        // The ZK query is built only when g_ZKSerialNumber has text. If ZK is checked and that
        // list is empty, l_SQLCmd stays empty and the ListView keeps whatever it showed before.
        if (rbtnZK.Checked && clsFunction.g_ZKSerialNumber != "")
        {
            // substring(badgenumber,2,8) drops the first character and keeps up to eight more, so
            // badge 012345678 shows as 12345678. Sr numbers the rows by badge number.
            l_SQLCmd = "Select ROW_NUMBER() OVER(ORDER BY badgenumber) AS Sr,substring(badgenumber,2,8) as CardNo , CheckTime as PunchDate, wdms_db.dbo.checkinout.SN as MachineNo, wdms_db.dbo.checkinout.SN as SrNo    ";
            l_SQLCmd += " from wdms_db.dbo.checkinout, wdms_db.dbo.userinfo ";
            l_SQLCmd += " where wdms_db.dbo.userinfo.UserID =  wdms_db.dbo.checkinout.USerID ";
            l_SQLCmd = l_SQLCmd + " and  checkTime Between @FromDate and @ToDate + ' 23:59:59' ";
            // The serial-number text follows IN directly, so it has to be a complete parenthesised
            // SQL list already.
            l_SQLCmd = l_SQLCmd + " and  wdms_db.dbo.checkinout.SN in " + clsFunction.g_ZKSerialNumber + " ";
            if (txtCardNumber.Text != "")
            {
                l_SQLCmd = l_SQLCmd + " and  badgenumber Like '%' + @CardNumber + '%' ";
            }
        }
        // Tested after the ZK branch, so if both radios were checked the DTK query replaces the ZK
        // one.
        if (rbtnDTK.Checked)
        {
            l_SQLCmd = "Select ROW_NUMBER() OVER(ORDER BY ID_NO) AS Sr,OfficePunch as PunchDate, CardNo, ID_NO as MachineNo, SrNo   ";
            l_SQLCmd += " from TAWebData.dbo.tblData ";
            l_SQLCmd += " where 1 = 1 ";
            l_SQLCmd = l_SQLCmd + " and  OfficePunch Between @FromDate + ' 00:00:00' and @ToDate + '  23:59:59' ";
            if (clsFunction.g_DTK402SerialNumber != "")
            {
                // When the 402 list is set, rows from either list match, with the 404 list OR-ed
                // in when present. The next test covers the 404 list alone, and with both lists
                // empty no machine filter is added.
                l_SQLCmd = l_SQLCmd + " and  ( TAWebData.dbo.tblData.SrNo in " + clsFunction.g_DTK402SerialNumber + (clsFunction.g_DTK404SerialNumber != "" ? " or TAWebData.dbo.tblData.SrNo in " + clsFunction.g_DTK404SerialNumber : "") + ")  ";
            }
            if (clsFunction.g_DTK404SerialNumber != "" && clsFunction.g_DTK402SerialNumber == "")
            {
                l_SQLCmd = l_SQLCmd + " and  ( TAWebData.dbo.tblData.SrNo in " + clsFunction.g_DTK404SerialNumber + ")  ";
            }
            if (txtCardNumber.Text != "")
            {
                l_SQLCmd = l_SQLCmd + " and  CardNo Like '%' + @CardNumber + '%' ";
            }
        }

        if (l_SQLCmd != "")
        {
            l_sqlCommand = new SqlCommand(l_SQLCmd, l_SqlConnection);
            l_sqlCommand.Parameters.AddWithValue("@FromDate", txtFromDate.Text);
            l_sqlCommand.Parameters.AddWithValue("@ToDate", txtToDate.Text);
            // Added every time, even when the query has no @CardNumber. The LIKE with % on both
            // sides matches the entered text anywhere in the card number.
            l_sqlCommand.Parameters.AddWithValue("@CardNumber", txtCardNumber.Text);
            if (l_sqlCommand.Connection.State == System.Data.ConnectionState.Closed)
            {
                l_sqlCommand.Connection.Open();
            }
            // DataBind reads the whole reader before the connection is closed two lines later;
            // closing first would leave nothing to bind.
            lstViewEmployeeDetails.DataSource = l_sqlCommand.ExecuteReader();
            lstViewEmployeeDetails.DataBind();
            l_sqlCommand.Connection.Close();
        }
 
    }

    #endregion

    protected void ddlMachine_SelectedIndexChanged(object sender, EventArgs e)
    {
    }
}
