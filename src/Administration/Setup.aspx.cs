/*
 * Loads and saves the attendance rules held in the highest-numbered row of tblSetup. On first
 * display, the page reads that row into check boxes, radio buttons and hour text boxes. On save,
 * it writes them back as 'Y'/'N' flags and minute counts. It can also copy the shift-related
 * values onto every row of tblEmployeeShiftMaster. GetMaxSetupID picks the row for both reading
 * and writing, so both act on whichever row has the largest id at that moment.
 */
using System;
using System.Data;
using System.Text;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class Administration_Setup : System.Web.UI.Page
{
    /// <summary>
    /// These controls are bound to the markup by ID. Each duration text box has a
    /// MaskedEditExtender partner that limits what the browser accepts.
    /// </summary>
    protected ScriptManager ScriptManager1;
    protected Panel Panel12;
    protected RadioButton rbtnOTOutMinusShift;
    protected RadioButton rbtnOTWorkMinusShiftHours;
    protected CheckBox chkOtRound;
    /// <summary>
    /// This check box is never set from the database, so it starts unchecked on every load and is
    /// read only when saving.
    /// </summary>
    protected CheckBox chkApplySetupToAllEmployee;
    protected CheckBox chkisAWA;
    protected TextBox txtPresentMarkingDuration;
    protected AjaxControlToolkit.MaskedEditExtender txtPresentMarkingDuration_MaskedEditExtender;
    protected CheckBox chkIsAHA;
    protected TextBox txtLateArrival;
    protected AjaxControlToolkit.MaskedEditExtender txtLateArrival_MaskedEditExtender;
    protected TextBox txtEarlyDeparture;
    protected AjaxControlToolkit.MaskedEditExtender txtEarlyDeparture_MaskedEditExtender;
    protected CheckBox chkHalfDayMarking;
    protected TextBox txtHalfDayDuration;
    protected AjaxControlToolkit.MaskedEditExtender txtHalfDayDuration_MaskedEditExtender;
    protected CheckBox chkOTApplicable;
    protected CheckBox chkTimeLossAllowed;
    protected Button btnSaveSetting;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a user paycode in session, the page sends the visitor to the start page and does
        // nothing else.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        // Data is loaded only on the first request, so posted edits are not overwritten by
        // database values before btnSaveSetting_Click reads them.
        if (!IsPostBack)
        {
            LoadData();
        }
    }
    private bool ValidateForm()
    {
        // Both radios can arrive unchecked when the stored row has neither over-time flag set to
        // 'Y'. The save is then refused with a browser alert.
        if (rbtnOTOutMinusShift.Checked == false && rbtnOTWorkMinusShiftHours.Checked == false)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Select One Option for Over Time.');", true);
            return false;
        }
        return true;
    }
    private int GetMaxSetupID()
    {
        // If tblSetup is empty, the reader yields no row and 1 is returned.
        int intMaxSetupID = 1;
        // Casting to int orders ids numerically. As text, '9' would sort above '10'. With the
        // cast, 10 comes first.
        string strSQL = "Select Top 1 SetupID from tblSetup ORDER BY CAST(SetupID AS int) Desc";
        SqlDataReader DR = DBUtility.DBLayer.ExecuteReader( ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strSQL);
        while (DR.Read())
        {
            intMaxSetupID = int.Parse(DR[0].ToString());
        }
        DR.Close();
        DR.Dispose();
        return intMaxSetupID;
    }
    private void LoadData()
    {
        // If no row matches, the loop body never runs and every control keeps its markup default.
        string strSQL = "Select * from tblSetup where SetupID = '" + GetMaxSetupID() + "'";
        SqlDataReader DR = DBUtility.DBLayer.ExecuteReader( ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strSQL);
        while (DR.Read())
        {
            // Each radio is set only on 'Y' and never cleared, so it keeps its markup default when
            // the flag is anything else.
            if (DR["ISOTOUTMINUSSHIFTENDTIME"].ToString() == "Y")
            {
                rbtnOTOutMinusShift.Checked = true;
            }
            if (DR["ISOTWRKGHRSMINUSSHIFTHRS"].ToString() == "Y")
            {
                rbtnOTWorkMinusShiftHours.Checked = true;
            }
            // Duration columns hold whole minutes and are shown through MinuteToHour. A NULL or
            // non-numeric value makes int.Parse throw.
            txtLateArrival.Text = clsFunction.MinuteToHour(int.Parse(DR["PERMISLATEARR"].ToString()));
            txtEarlyDeparture.Text = clsFunction.MinuteToHour(int.Parse(DR["PERMISEARLYDEP"].ToString()));
            chkOTApplicable.Checked = DR["ISOTALL"].ToString() == "Y" ? true : false;
            chkHalfDayMarking.Checked = DR["ISHALFDAY"].ToString() == "Y" ? true : false;
            chkTimeLossAllowed.Checked = DR["IsOutWork"].ToString() == "Y" ? true : false;
            txtHalfDayDuration.Text = clsFunction.MinuteToHour(int.Parse(DR["HALF"].ToString()));
            txtPresentMarkingDuration.Text = clsFunction.MinuteToHour(int.Parse(DR["Time"].ToString()));
            chkOtRound.Checked = DR["OTROUND"].ToString() == "Y" ? true : false;
            chkisAWA.Checked = DR["IsAWA"].ToString() == "Y" ? true : false;
            chkIsAHA.Checked = DR["IsAHA"].ToString() == "Y" ? true : false;
        }
        DR.Close();
        DR.Dispose();
    }
    protected void btnSaveSetting_Click(object sender, EventArgs e)
    {
        if (ValidateForm())
        {
            // Flags are written as 'Y' or 'N', and durations pass through HourToMinute as the
            // reverse of the load step, so a reload shows the saved values.
            StringBuilder sb = new StringBuilder();
            sb.Append(" Update tblSetup Set  ");
            sb.Append(" ISOTOUTMINUSSHIFTENDTIME = '" + (rbtnOTOutMinusShift.Checked == true ? "Y" : "N") + "' ");
            sb.Append(" ,ISOTWRKGHRSMINUSSHIFTHRS = '" + (rbtnOTWorkMinusShiftHours.Checked == true ? "Y" : "N") + "' ");
            sb.Append(" ,PERMISLATEARR = " + clsFunction.HourToMinute(txtLateArrival.Text) + " ");
            sb.Append(" ,PERMISEARLYDEP = " + clsFunction.HourToMinute(txtEarlyDeparture.Text) + " ");
            sb.Append(" ,ISOTALL = '" + (chkOTApplicable.Checked == true ? "Y" : "N") + "'  ");
            sb.Append(" ,ISHALFDAY = '" + (chkHalfDayMarking.Checked == true ? "Y" : "N") + "'  ");
            sb.Append(" ,IsOutWork = '" + (chkTimeLossAllowed.Checked == true ? "Y" : "N") + "'  ");
            sb.Append(" ,HALF = " + clsFunction.HourToMinute(txtHalfDayDuration.Text) + " ");
            sb.Append(" ,OTROUND= '" + (chkOtRound.Checked == true ? "Y" : "N") + "' ");
            sb.Append(" ,Time = " + clsFunction.HourToMinute(txtPresentMarkingDuration.Text) + " ");
            sb.Append(" ,IsAWA = '" + (chkisAWA.Checked == true ? "Y" : "N") + "' ");
            sb.Append(" ,IsAHA = '" + (chkIsAHA.Checked == true ? "Y" : "N") + "' ");
            // The target row is looked up again at save time rather than remembered from the load.
            sb.Append(" where SetupID = '" + GetMaxSetupID() + "'  ");
            DBUtility.DBLayer.ExecuteNonQuery( ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, sb.ToString());
            // The two updates are separate calls, so the tblSetup change is already applied when
            // the employee update runs.
            if (chkApplySetupToAllEmployee.Checked == true)
            {
                sb = new StringBuilder();
                // With no where clause, this statement overwrites these columns on every employee
                // shift row. Numbers are sent as quoted strings here, unlike the tblSetup update.
                sb.Append("Update tblEmployeeShiftMaster Set ");
                sb.Append("PERMISLATEARRIVAL ='" + clsFunction.HourToMinute(txtLateArrival.Text) + "' ");
                sb.Append(", PERMISEARLYDEPRT ='" + clsFunction.HourToMinute(txtEarlyDeparture.Text) + "' ");
                sb.Append(", ISHALFDAY ='" + (chkHalfDayMarking.Checked == true ? "Y" : "N") + "' ");
                sb.Append(", IsTimeLossAllowed ='" + (chkTimeLossAllowed.Checked == true ? "Y" : "N") + "' ");
                sb.Append(", HALF ='" + clsFunction.HourToMinute(txtHalfDayDuration.Text) + "' ");
                sb.Append(", ISOT ='" + (chkOTApplicable.Checked == true ? "Y" : "N") + "' ");
                sb.Append(", Time ='" + clsFunction.HourToMinute(txtPresentMarkingDuration.Text) + "' ");
                DBUtility.DBLayer.ExecuteNonQuery( ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, sb.ToString());
            }
            // This uses the same script key as the validation alert, but only one of the two can
            // be registered in a single request.
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updated');", true);
        }
    }
}
