/*
 * Maintains the shift records in tblShiftMaster through one web form. A ListView shows all shifts
 * or those matching a search, and its Del and Edt row commands delete a shift or load it into the
 * input boxes. Save inserts a new shift after a duplicate-code check, and Update rewrites the
 * times of the shift whose code is held in hfSelectedRecord. The shift and lunch duration boxes
 * are derived from the start and end times through clsFunction helpers, and the shift duration has
 * the lunch duration subtracted from it. Save and Update swap visibility between insert mode and
 * edit mode.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Text;
using System;
using DBUtility;


public partial class MasterForm_Shift : System.Web.UI.Page
    {
    #region EventHandeler

    /// <summary>
    /// Runs on every request, before any button or row command handler. It re-enables the code box
    /// here, and the Edt command can disable it again later in the same request. A session without
    /// UserPaycode is sent to Default.aspx before anything is bound. The list is bound only on the
    /// first load; later requests rely on view state or on a handler calling the bind again.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        txtShiftCode.Enabled = true;
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!Page.IsPostBack)
        {
            bindEmployeeDetailsToListView();
        }
    }


    /// <summary>
    /// Substring search on the shift code: the parameter is wrapped in % on both sides, so "GEN"
    /// matches "GEN1" and "XGEN". An empty box leaves the current list unchanged.
    /// </summary>
    protected void btn_Search_Click(object sender, EventArgs e)
    {
        if (txtSearch.Text != "")
        {
            SqlConnection sqlConnection1 = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            string cmdText = "SELECT * FROM tblShiftMaster WHERE Shift like '%' + @Search + '%'";
            SqlCommand cmd = new SqlCommand(cmdText, sqlConnection1);
            cmd.Parameters.AddWithValue("@Search", txtSearch.Text);
            if (cmd.Connection.State == System.Data.ConnectionState.Closed)
            {
                cmd.Connection.Open();
            }
            // The reader is bound directly, so DataBind must consume all rows before the
            // connection is closed below.
            lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
            lstViewEmployeeDetails.DataBind();
            cmd.Connection.Close();
        }
    }


    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }

    /// <summary>
    /// Loads every shift row. It is called on first load, by Search All, and after each delete,
    /// save and update so the list shows the new state.
    /// </summary>
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection sqlConnection1 = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string cmdText = "SELECT * FROM tblShiftMaster";
        SqlCommand cmd = new SqlCommand(cmdText, sqlConnection1);
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        cmd.Connection.Close();
    }
    /// <summary>
    /// Returns the form to insert mode by emptying the time and duration boxes and showing Save
    /// instead of Update. It does not touch hfSelectedRecord or the code box's Enabled state.
    /// </summary>
    private void clearInputControls()
    {


        txtShiftCode.Text = string.Empty;
        txtStartTime.Text = string.Empty;
        txtEndTime.Text = string.Empty;
        txtShiftDuration.Text = string.Empty;
        txtLStartTime.Text = string.Empty;
        txtLEndTime.Text = string.Empty;
        txtLDuration.Text = string.Empty;
        btnSave.Visible = true;
        btnUpdate.Visible = false;

    }
    /// <summary>
    /// Before deleting, it asks clsProjectFunction.isEmployeeAssigned whether any employee uses
    /// this shift. If one does, an alert is shown and the row stays. Otherwise the row with this
    /// exact code is deleted and the list is reloaded.
    /// </summary>
    private void deleteShift(string Shift)
    {
        //check if Employee Assigned
        if (clsProjectFunction.isEmployeeAssigned("Shift", Shift))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Shift can not be deleted beacuse some employee is assigned this Shift.');", true);
            return;
        }

        SqlConnection sqlConnection1 = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string cmdText = "DELETE FROM tblShiftMaster WHERE Shift=@Shift";
        SqlCommand cmd = new SqlCommand(cmdText, sqlConnection1);
        cmd.Parameters.AddWithValue("@Shift", Shift);
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        bindEmployeeDetailsToListView();
    }
    /// <summary>
    /// Fills the edit boxes from the row with this exact code. The stored date-time values are
    /// parsed with StringToDateddMMyyyy and shown as HH:mm. If no row matches, the boxes and
    /// buttons keep their current state.
    /// </summary>
    public void bindShiftDetailToEdit(string Shift1)
    {
        SqlConnection sqlConnection1 = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string cmdText = "SELECT * FROM tblShiftMaster WHERE Shift=@Shift";
        SqlCommand cmd = new SqlCommand(cmdText, sqlConnection1);
        cmd.Parameters.AddWithValue("@Shift", Shift1);
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        SqlDataReader drd = cmd.ExecuteReader();
        if (drd.HasRows)
        {
            drd.Read();
            txtShiftCode.Text = drd["Shift"].ToString();
            txtStartTime.Text = clsFunction.StringToDateddMMyyyy(drd["StartTime"].ToString()).ToString("HH:mm");
            txtEndTime.Text = clsFunction.StringToDateddMMyyyy(drd["EndTime"].ToString()).ToString("HH:mm");
            txtLStartTime.Text = clsFunction.StringToDateddMMyyyy(drd["LunchTime"].ToString()).ToString("HH:mm");
            txtLEndTime.Text = clsFunction.StringToDateddMMyyyy(drd["LunchEndTime"].ToString()).ToString("HH:mm");
            // Lunch is calculated last because CalculateLunchDuration overwrites txtShiftDuration
            // with the start-to-end span minus the newly calculated lunch. The shift call before
            // it may have used the lunch value left over from earlier.
            CalculateShiftDuration(null, EventArgs.Empty);
            CalculateLunchDuration(null, EventArgs.Empty);
            btnUpdate.Visible = true;
            btnSave.Visible = false;
        }
        cmd.Connection.Close();
    }

    /// <summary>
    /// Used only by Save. A blank code stops the save, and blank times are set to 00:00 so the
    /// date-time strings built in Save stay well formed. Any existing row with the trimmed code
    /// then stops the save with an alert.
    /// </summary>
    private bool ValidateForm()
    {


        if (txtShiftCode.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Shift Code');", true);
            txtShiftCode.Focus();
            return false;
        }
        if (txtLStartTime.Text == "")
        {
            txtLStartTime.Text = "00:00";
        }
        if (txtLEndTime.Text == "")
        {
            txtLEndTime.Text = "00:00";
        }
        if (txtStartTime.Text == "")
        {
            txtStartTime.Text = "00:00";
        }
        if (txtEndTime.Text == "")
        {
            txtEndTime.Text = "00:00";
        }

        string str = "Select * from tblShiftMaster where Shift = @Shift";
        SqlConnection sqlConnection1 = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand cmd = new SqlCommand(str, sqlConnection1);
        cmd.Parameters.AddWithValue("@Shift", txtShiftCode.Text.Trim());
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        SqlDataReader drd = cmd.ExecuteReader();
        // HasRows is read before the connection is closed, because the reader cannot be used after
        // that.
        bool exists = drd.HasRows;
        cmd.Connection.Close();
        if (exists)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Code Already Exists.');", true);
            txtShiftCode.Focus();
            return false;
        }

        return true;
    }

    #endregion

    /// <summary>
    /// CommandArgument carries the row's shift code for both commands. Any other command name is
    /// ignored.
    /// </summary>
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        string name;
        string Shift;
        switch (e.CommandName)
        {
            case "Del":
                Shift = Convert.ToString(e.CommandArgument);
                deleteShift(Shift);
                break;
            case "Edt":
                // The code box is disabled during editing, and the code goes into
                // hfSelectedRecord, which is what Update uses as its key.
                txtShiftCode.Enabled = false;
                name = Convert.ToString(e.CommandArgument);
                bindShiftDetailToEdit(name);
                hfSelectedRecord.Value = name;
                break;
            default:
                break;
        }
    }

    protected void btnSave_Click1(object sender, EventArgs e)
    {
        if (!this.ValidateForm())
        {
            return;
        }
        // The trailing numbers pair each column with its value in the VALUES list. Keep the two
        // lists in the same order when adding a column.
        StringBuilder sb = new StringBuilder();
        sb.Append(" Insert into tblShiftMaster ( ");
        sb.Append(" Shift ");
        sb.Append(" ,STARTTIME ");//1
        sb.Append(" ,ENDTIME ");//2
        sb.Append(" ,LUNCHTIME ");//3
        sb.Append(" ,LUNCHDURATION ");//4
        sb.Append(" ,LUNCHENDTIME ");//5
        sb.Append(" ,OTSTARTAFTER ");//6
        sb.Append(" ,OTDEDUCTHRS ");//7
        sb.Append(" ,LUNCHDEDUCTION ");//8
        sb.Append(" ,SHIFTPOSITION ");//9
        sb.Append(" ,SHIFTDURATION ");//10
        sb.Append(" ,OTDEDUCTAFTER ");//11
        sb.Append(" ) Values ( ");
        sb.Append(" @Shift ");
        sb.Append(" ,@STARTTIME ");//1
        sb.Append(" ,@ENDTIME ");//2
        sb.Append(" ,@LUNCHTIME ");//3
        sb.Append(" ,@LUNCHDURATION ");//4
        sb.Append(" ,@LUNCHENDTIME ");//5
        // OTSTARTAFTER, OTDEDUCTHRS, SHIFTPOSITION and OTDEDUCTAFTER get the fixed literals shown
        // here instead of form input.
        sb.Append(" ,0 ");//6
        sb.Append(" ,0 ");//7
        sb.Append(" ,@LUNCHDEDUCTION ");//8
        sb.Append(" ,'DAY' ");//9
        sb.Append(" ,@SHIFTDURATION ");//10
        sb.Append(" ,1439 ");//11
        sb.Append(" ) ");
        SqlConnection sqlConnection1 = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand cmd = new SqlCommand(sb.ToString(), sqlConnection1);
        cmd.Parameters.AddWithValue("@Shift", txtShiftCode.Text);
        // Time-only input is stored on a fixed date prefix with seconds added, so "08:30" becomes
        // the prefix plus " 08:30:00".
        cmd.Parameters.AddWithValue("@STARTTIME", "1899-12-30 " + txtStartTime.Text + ":00");
        cmd.Parameters.AddWithValue("@ENDTIME", "1899-12-30 " + txtEndTime.Text + ":00");
        cmd.Parameters.AddWithValue("@LUNCHTIME", "1899-12-30 " + txtLStartTime.Text + ":00");
        cmd.Parameters.AddWithValue("@LUNCHDURATION", clsFunction.HourToMinute(txtLDuration.Text));
        cmd.Parameters.AddWithValue("@LUNCHENDTIME", "1899-12-30 " + txtLEndTime.Text + ":00");
        // The same lunch duration text, converted by HourToMinute, is written to both
        // LUNCHDURATION and LUNCHDEDUCTION.
        cmd.Parameters.AddWithValue("@LUNCHDEDUCTION", clsFunction.HourToMinute(txtLDuration.Text));
        cmd.Parameters.AddWithValue("@SHIFTDURATION", clsFunction.HourToMinute(txtShiftDuration.Text));
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();

        // After the insert, the form is cleared, the list is reloaded so the new row appears, and
        // a confirmation alert is shown.
        clearInputControls();
        bindEmployeeDetailsToListView();
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Saved Successfully.');", true);
    }
    protected void btnUpdate_Click1(object sender, EventArgs e)
    {
        // Blank times become "00:00" as on save, so the datetime strings stay well formed.
        if (txtLStartTime.Text == "")
        {
            txtLStartTime.Text = "00:00";
        }
        if (txtLEndTime.Text == "")
        {
            txtLEndTime.Text = "00:00";
        }
        if (txtStartTime.Text == "")
        {
            txtStartTime.Text = "00:00";
        }
        if (txtEndTime.Text == "")
        {
            txtEndTime.Text = "00:00";
        }
        SqlConnection sqlConnection1 = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // Only the start and end times and the durations change. Other columns, such as the fixed
        // overtime values set on insert, keep their stored values. There is no duplicate check
        // here because the code cannot be edited.
        string cmdText = "UPDATE tblShiftMaster SET STARTTIME=@STARTTIME,ENDTIME=@ENDTIME,ShiftDuration=@ShiftDuration,LUNCHTIME=@LUNCHTIME,LUNCHENDTIME=@LUNCHENDTIME,LUNCHDURATION=@LUNCHDURATION WHERE Shift=@Shift";
        SqlCommand cmd = new SqlCommand(cmdText, sqlConnection1);
        // The key comes from hfSelectedRecord, set by the Edt command, not from the disabled code
        // box.
        cmd.Parameters.AddWithValue("@Shift", hfSelectedRecord.Value);
        cmd.Parameters.AddWithValue("@STARTTIME", "1899-12-30 " + txtStartTime.Text + ":00");
        cmd.Parameters.AddWithValue("@ENDTIME", "1899-12-30 " + txtEndTime.Text + ":00");
        cmd.Parameters.AddWithValue("@ShiftDuration", clsFunction.HourToMinute(txtShiftDuration.Text));
        cmd.Parameters.AddWithValue("@LUNCHTIME", "1899-12-30 " + txtLStartTime.Text + ":00");
        cmd.Parameters.AddWithValue("@LUNCHENDTIME", "1899-12-30 " + txtLEndTime.Text + ":00");
        cmd.Parameters.AddWithValue("@LUNCHDURATION", clsFunction.HourToMinute(txtLDuration.Text));

        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        clearInputControls();
        bindEmployeeDetailsToListView();
        btnSave.Visible = true;
        btnUpdate.Visible = false;
        // Emptying the hidden field ends the edit, so the selected code is not carried into a
        // later request.
        hfSelectedRecord.Value = string.Empty;
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updated Successfully.');", true);

    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        clearInputControls();
    }



    /// <summary>
    /// Works only when both times pass IsValidTime. The first five characters of
    /// CalculateTimeDuration are kept, so a result of "09:00:00" becomes "09:00". Lunch is then
    /// subtracted only when both texts are non-empty and neither is "0".
    /// </summary>
    protected void CalculateShiftDuration(object sender, EventArgs e)
    {
        if (clsFunction.IsValidTime(txtStartTime.Text) && clsFunction.IsValidTime(txtEndTime.Text))
        {
            txtShiftDuration.Text = clsFunction.CalculateTimeDuration(txtStartTime.Text, txtEndTime.Text).Substring(0, 5);
            if (txtLDuration.Text != "" && txtShiftDuration.Text != ""&& txtLDuration.Text!="0"&& txtShiftDuration.Text!="0")
            {
                txtShiftDuration.Text = clsFunction.SubstractTimeDuration(txtShiftDuration.Text, txtLDuration.Text);
            }
        }
    }
    /// <summary>
    /// After setting the lunch duration, it also recomputes txtShiftDuration from the start and end
    /// boxes minus that lunch. Changing a lunch time therefore updates both duration boxes.
    /// </summary>
    protected void CalculateLunchDuration(object sender, EventArgs e)
    {
        if (clsFunction.IsValidTime(txtLStartTime.Text) && clsFunction.IsValidTime(txtLEndTime.Text))
        {
            txtLDuration.Text = clsFunction.CalculateTimeDuration(txtLStartTime.Text, txtLEndTime.Text).Substring(0, 5);
            if (txtLDuration.Text != "")
            {
                txtShiftDuration.Text = clsFunction.SubstractTimeDuration(clsFunction.CalculateTimeDuration(txtStartTime.Text, txtEndTime.Text).Substring(0, 5), txtLDuration.Text); 
            }
        }
    }


    /// <summary>
    /// Blank boxes are filled with 00:00 before calculating, so the helpers receive a time string
    /// instead of empty text.
    /// </summary>
    protected void btnGetShiftDuration_Click(object sender, EventArgs e)
    {
        if (txtLStartTime.Text == "")
        {
            txtLStartTime.Text = "00:00";
        }
        if (txtLEndTime.Text == "")
        {
            txtLEndTime.Text = "00:00";
        }
        if (txtStartTime.Text == "")
        {
            txtStartTime.Text = "00:00";
        }
        if (txtEndTime.Text == "")
        {
            txtEndTime.Text = "00:00";
        }
      
        CalculateShiftDuration(null, EventArgs.Empty);
    }

    /// <summary>
    /// Applies the same blank-to-00:00 defaults as the shift button before calculating lunch. The
    /// lunch calculation also rewrites the shift duration.
    /// </summary>
    protected void btnGetLunchDuration_Click(object sender, EventArgs e)
    {
        if (txtLStartTime.Text == "")
        {
            txtLStartTime.Text = "00:00";
        }
        if (txtLEndTime.Text == "")
        {
            txtLEndTime.Text = "00:00";
        }
        if (txtStartTime.Text == "")
        {
            txtStartTime.Text = "00:00";
        }
        if (txtEndTime.Text == "")
        {
            txtEndTime.Text = "00:00";
        }
       
        CalculateLunchDuration(null, EventArgs.Empty);
    }
}
