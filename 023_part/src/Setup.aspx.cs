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
using System.Text;

public class _Default : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Declarations

    protected ScriptManager ScriptManager1;
    protected Panel Panel12;
    protected RadioButton rbtnOTOutMinusShift;
    protected RadioButton rbtnOTWorkMinusShiftHours;
    protected CheckBox chkOtRound;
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

    #endregion

    #region Properties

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
        if (!IsPostBack)
        {
            if (Session["UserPaycode"] == null)
            {
                Response.Redirect("~/Default.aspx", false);
                return;
            }
            LoadData();
        }
    }

    #endregion

    private bool ValidateForm()
    {
      
       
        if (rbtnOTOutMinusShift.Checked == false && rbtnOTWorkMinusShiftHours.Checked == false)
        {
            ClientScript.RegisterStartupScript(GetType(),
                                "myalert", "alert('Select One Option for Over Time.');",
                                true);
            return false;
        }
        return true;
    }

    private int GetMaxSetupID()
    {
        int l_SetupID = 1;
        string l_SQLStoredProcedure = "Select Top 1 SetupID from tblSetup ORDER BY CAST(SetupID AS int) Desc" ;

        SqlDataReader myReader;
        myReader = DBUtility.DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, l_SQLStoredProcedure);

        while (myReader.Read())
        {
            l_SetupID = int.Parse ( myReader[0].ToString() );
        }

        myReader.Close();
        myReader.Dispose();

        return l_SetupID;

    }

    private void LoadData()
    {
        string l_SQLStoredProcedure = "Select * from tblSetup where SetupID = '" + GetMaxSetupID()  + "'";

        SqlDataReader myReader;
        myReader = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, l_SQLStoredProcedure);

        while (myReader.Read())
        {
            if (myReader["ISOTOUTMINUSSHIFTENDTIME"].ToString() == "Y")
            {
                rbtnOTOutMinusShift.Checked = true;
            }
            if (myReader["ISOTWRKGHRSMINUSSHIFTHRS"].ToString() == "Y")
            {
                rbtnOTWorkMinusShiftHours.Checked = true;
            }
            txtLateArrival.Text = clsFunction.MinuteToHour(int.Parse(myReader["PERMISLATEARR"].ToString()));
            txtEarlyDeparture.Text = clsFunction.MinuteToHour(int.Parse(myReader["PERMISEARLYDEP"].ToString()));
            chkOTApplicable.Checked = myReader["ISOTALL"].ToString() == "Y" ? true : false;
            chkHalfDayMarking.Checked = myReader["ISHALFDAY"].ToString() == "Y" ? true : false;
            chkTimeLossAllowed.Checked = myReader["IsOutWork"].ToString() == "Y" ? true : false;
            txtHalfDayDuration.Text = clsFunction.MinuteToHour(int.Parse(myReader["HALF"].ToString()));
            txtPresentMarkingDuration.Text = clsFunction.MinuteToHour(int.Parse(myReader["Time"].ToString()));
            chkOtRound.Checked = myReader["OTROUND"].ToString() == "Y" ? true : false;
            chkisAWA.Checked = myReader["IsAWA"].ToString() == "Y" ? true : false;
            chkIsAHA.Checked = myReader["IsAHA"].ToString() == "Y" ? true : false;
        }
    }

    protected void btnSaveSetting_Click(object sender, EventArgs e)
    {
        
        if (ValidateForm())
        {

            StringBuilder l_StringBuilder = new StringBuilder();

            l_StringBuilder.Append(" Update tblSetup Set  ");
            l_StringBuilder.Append(" ISOTOUTMINUSSHIFTENDTIME = '" + (rbtnOTOutMinusShift.Checked ? "Y" : "N") + "' ");
            l_StringBuilder.Append(" ,ISOTWRKGHRSMINUSSHIFTHRS = '" + (rbtnOTWorkMinusShiftHours.Checked ? "Y" : "N") + "' ");            
            l_StringBuilder.Append(" ,PERMISLATEARR = " +  clsFunction.HourToMinute (txtLateArrival.Text) + " ");
            l_StringBuilder.Append(" ,PERMISEARLYDEP = " + clsFunction.HourToMinute(txtEarlyDeparture.Text) + " ");
           
            l_StringBuilder.Append(" ,ISOTALL = '" + (chkOTApplicable.Checked ? "Y" : "N") + "'  ");
            l_StringBuilder.Append(" ,ISHALFDAY = '" + (chkHalfDayMarking.Checked ? "Y" : "N") + "'  ");
            l_StringBuilder.Append(" ,IsOutWork = '" + (chkTimeLossAllowed.Checked ? "Y" : "N") + "'  ");
            l_StringBuilder.Append(" ,HALF = " + clsFunction.HourToMinute(txtHalfDayDuration.Text) + " ");
            l_StringBuilder.Append(" ,OTROUND= '" + (chkOtRound.Checked ? "Y" : "N") + "' ");
            l_StringBuilder.Append(" ,Time = " + clsFunction.HourToMinute(txtPresentMarkingDuration.Text) + " ");
            l_StringBuilder.Append(" ,IsAWA = '" + (chkisAWA.Checked ? "Y" : "N") + "' ");
            l_StringBuilder.Append(" ,IsAHA = '" + (chkIsAHA.Checked ? "Y" : "N") + "' ");

            l_StringBuilder.Append(" where SetupID = '" + GetMaxSetupID() + "'  ");

            DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, l_StringBuilder.ToString());

            if (chkApplySetupToAllEmployee.Checked == true)
            {
                l_StringBuilder = new StringBuilder();
                l_StringBuilder.Append("Update tblEmployeeShiftMaster Set ");
                l_StringBuilder.Append("PERMISLATEARRIVAL ='" + clsFunction.HourToMinute(txtLateArrival.Text) + "' ");
                l_StringBuilder.Append(", PERMISEARLYDEPRT ='" + clsFunction.HourToMinute(txtEarlyDeparture.Text) + "' ");
                l_StringBuilder.Append(", ISHALFDAY ='" + (chkHalfDayMarking.Checked ? "Y" : "N") + "' ");
                l_StringBuilder.Append(", IsTimeLossAllowed ='" + (chkTimeLossAllowed.Checked ? "Y" : "N") + "' ");
                l_StringBuilder.Append(", HALF ='" + clsFunction.HourToMinute(txtHalfDayDuration.Text) + "' ");
                l_StringBuilder.Append(", ISOT ='" + (chkOTApplicable.Checked ? "Y" : "N") + "' ");
                l_StringBuilder.Append(", Time ='" + clsFunction.HourToMinute(txtPresentMarkingDuration.Text) + "' ");

                DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, l_StringBuilder.ToString());
            }

            ClientScript.RegisterStartupScript(GetType(),
                               "myalert", "alert('Record Updated');",
                               true);

        }
    }
}
