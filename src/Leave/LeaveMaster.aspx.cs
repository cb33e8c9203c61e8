/*
 * Maintains tblLeaveMaster, the table of leave kinds. The list view shows every row on the first
 * request or after "search all", or only the rows whose field, code or description contains the
 * search text. A "Del" command deletes a row by leaveField. An "Edt" command loads the row into
 * the form, locks the code box and swaps Save for Update. Save validates the form, numbers a new
 * leaveField and inserts it, while Update writes the form back to the row named in the leaveField
 * box; both clear the form and rebind the list.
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
using System.Text;


public partial class Leave_LeaveMaster : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // This runs before any event handler, so the lock set by "Edt" holds only for the response
        // that handles that command; the next postback starts with the box enabled again.
        txtLeaveCode.Enabled = true;
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!Page.IsPostBack)
        {
            bindEmployeeDetailsToListView();
            LoadLeaveType();

        }
    }



    #region Form Events
    #region btn_Search_Click
    // Button Click Event
    protected void btn_Search_Click(object sender, EventArgs e)
    {
        // An empty search box does nothing, and the list keeps the rows it already shows.
        if (txtSearch.Text != "")
        {

            SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            // Each of the three columns is tested for the text anywhere inside it; for example, a
            // search for "SL" matches a code "SL" and any description containing "SL".
            string selectQuery = "SELECT * FROM tblLeaveMaster WHERE (leaveField like '%' + @Search + '%' or LeaveCode like '%' + @Search + '%' or LeaveDescription like '%' + @Search + '%') ";
            SqlCommand sqlCmd = new SqlCommand(selectQuery, sqlCon);
            sqlCmd.Parameters.AddWithValue("@Search", txtSearch.Text);

            if (sqlCmd.Connection.State == System.Data.ConnectionState.Closed)
            {
                sqlCmd.Connection.Open();
            }

            lstViewEmployeeDetails.DataSource = sqlCmd.ExecuteReader();
            lstViewEmployeeDetails.DataBind();
            sqlCon.Close();
        }
    }
    #endregion



    #region btn_Search_All_Click
    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }
    #endregion

    #region Load Leave Type

    /// <summary>
    /// The first letters of these items, L, P and A, are the LeaveType codes that save and update
    /// store and that bindLeaveDetailToEdit maps back.
    /// </summary>
    private void LoadLeaveType()
    {
        ddlLeaveType.Items.Clear();

        ddlLeaveType.Items.Add("Leave");
        ddlLeaveType.Items.Add("Present");
        ddlLeaveType.Items.Add("Absent");

    }

    #endregion

    #region bindEmployeeDetailsToListView
    private void bindEmployeeDetailsToListView()

    {
        SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string selectQuery = "SELECT * FROM tblLeaveMaster";
        SqlCommand sqlCmd = new SqlCommand(selectQuery, sqlCon);

        if (sqlCmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            sqlCmd.Connection.Open();
        }

        lstViewEmployeeDetails.DataSource = sqlCmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        sqlCon.Close();

    }
    #endregion

    #region clearInputControls
    /// <summary>
    /// Returns the form to add mode: the number boxes are set to "000.00", the accrual panel is
    /// hidden, Save is shown and Update is hidden.
    /// </summary>
    private void clearInputControls()
    {
        txtDescription.Text = String.Empty;
        txtLeaveCode.Text = String.Empty;
        txtDescription.Text = String.Empty;
        ddlLeaveType.SelectedIndex = 0;
        chkIsOffInclude.Checked = false;
        chkIsHolidayInclude.Checked = false;
        chkIsAccural.Checked = false;
        pnlAccural.Visible = false;
        txtLeaveField.Text = String.Empty;
        txtLeaveCode.Text = String.Empty;
        txtDescription.Text = String.Empty;
        txtMinimumLeave.Text = "000.00";
        txtMaximumLeave.Text = "000.00";
        txtPresent.Text = "000.00";
        txtLeaveValue.Text = "000.00";
        txtLeaveLimit.Text = "000.00";

        rbtnFixed.Checked = true;
        btnSave.Visible = true;
        btnUpdate.Visible = false;

    }
    #endregion

    #region deleteLeave
    /// <summary>
    /// The row is removed at once without any confirmation, and the list is then rebound so it no
    /// longer appears.
    /// </summary>
    private void deleteLeave(string leaveField)
    {
        SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string deleteQuery = "DELETE FROM tblLeaveMaster WHERE leaveField=@leaveField";
        SqlCommand sqlCmd = new SqlCommand(deleteQuery, sqlCon);
        sqlCmd.Parameters.AddWithValue("@leaveField", leaveField);

        if (sqlCmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            sqlCmd.Connection.Open();
        }

        sqlCmd.ExecuteNonQuery();
        sqlCmd.Connection.Close();

        bindEmployeeDetailsToListView();


    }
    #endregion

    #region GetNewLeaveField
    /// <summary>
    /// The query reads characters 2 and 3 of every LeaveField as a number in ascending order, so
    /// the last value read is the largest. One is added and the result is formatted to two digits.
    /// For example, fields L01, L02 and L05 give 5, then 6, then "06", and the insert writes "L06".
    /// An empty table gives "01", and a largest value of 99 gives "100", which has three digits.
    /// </summary>
    private string GetNewLeaveField()
    {
        int iCde = 0;
        string SqlStr = "Select cast(SUBSTRING(LeaveField,2,2) as int) as LCode from tblLeaveMaster order By LCode";

        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, SqlStr);
        while (dr.Read())
        {
            iCde = int.Parse(dr[0].ToString());
        }
        iCde = iCde + 1;
        dr.Close();
        dr.Dispose();
        return iCde.ToString("00");
    }
    #endregion

    #region btnCancel_Click
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        clearInputControls();

    }
    #endregion

    #region bindLeaveDetailToEdit
    // Function which binds the leave to be edited to the textbox and other controls
    public void bindLeaveDetailToEdit(string leaveField1)
    {
        // Only the first matching row is read; if there is none, the form is left unchanged and
        // Save stays visible.
        SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string selectQuery = "SELECT * FROM tblLeaveMaster WHERE leaveField=@leaveField";
        SqlCommand sqlCmd = new SqlCommand(selectQuery, sqlCon);
        sqlCmd.Parameters.AddWithValue("@leaveField", leaveField1);

        if (sqlCmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            sqlCmd.Connection.Open();
        }

        SqlDataReader sqlDBReader = sqlCmd.ExecuteReader();

        if (sqlDBReader.HasRows)
        {
            sqlDBReader.Read();
            txtLeaveField.Text = sqlDBReader["leaveField"].ToString();
            txtLeaveCode.Text = sqlDBReader["leaveCode"].ToString().Trim();
            txtDescription.Text = sqlDBReader["LeaveDescription"].ToString().Trim();

            // A LeaveType other than L, P or A leaves the drop-down on its current item.
            if (sqlDBReader["LeaveType"].ToString() == "L")
            {
                ddlLeaveType.Text = "Leave";
            }
            if (sqlDBReader["LeaveType"].ToString() == "P")
            {
                ddlLeaveType.Text = "Present";
            }

            if (sqlDBReader["LeaveType"].ToString() == "A")
            {
                ddlLeaveType.Text = "Absent";
            }

            chkIsOffInclude.Checked = sqlDBReader["IsOffInclude"].ToString() == "Y" ? true : false;
            chkIsHolidayInclude.Checked = sqlDBReader["IsHolidayInclude"].ToString() == "Y" ? true : false;
            chkIsAccural.Checked = sqlDBReader["IsLeaveAccrual"].ToString() == "Y" ? true : false;
            pnlAccural.Visible = sqlDBReader["IsLeaveAccrual"].ToString() == "Y" ? true : false;

            // A stored value of 1.5 shows as "001.50"; double.Parse throws if the column is NULL,
            // because ToString then gives an empty string.
            txtMinimumLeave.Text = double.Parse(sqlDBReader["SMin"].ToString()).ToString("000.00");
            txtMaximumLeave.Text = double.Parse(sqlDBReader["SMax"].ToString()).ToString("000.00");
            txtPresent.Text = double.Parse(sqlDBReader["Present"].ToString()).ToString("000.00");
            txtLeaveValue.Text = double.Parse(sqlDBReader["Leave"].ToString()).ToString("000.00");
            txtLeaveLimit.Text = double.Parse(sqlDBReader["LeaveLimit"].ToString()).ToString("000.00");
            rbtnFixed.Checked = sqlDBReader["FIXED"].ToString() == "Y" ? true : false;


            btnUpdate.Visible = true;
            btnSave.Visible = false;

        }
        sqlCon.Close();

    }
    #endregion



    #region ValidateForm
    /// <summary>
    /// Requires a code and a description, then rejects any code already in the table. Only Save
    /// calls this check, because during an edit the row's own code would always be found.
    /// </summary>
    private bool ValidateForm()
    {
        if (txtLeaveCode.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Leave Code');", true);
            txtLeaveCode.Focus();
            return false;
        }

        if (txtDescription.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Leave Name');", true);
            txtDescription.Focus();
            return false;
        }

        // The code is trimmed for the lookup, but the insert stores the untrimmed text, so a value
        // with trailing spaces passes this check on its trimmed form.
        string strSql = "Select * from tblLeaveMaster where LeaveCode = @LeaveCode";
        SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand sqlCmd = new SqlCommand(strSql, sqlCon);
        sqlCmd.Parameters.AddWithValue("@LeaveCode", txtLeaveCode.Text.Trim());
        sqlCmd.Connection.Open();
        SqlDataReader SqlRd = sqlCmd.ExecuteReader();
        bool exists = SqlRd.HasRows;
        SqlRd.Close();
        sqlCmd.Connection.Close();
        if (exists == true)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Code Already Exists.');", true);
            return false;
        }
        return true;
    }
    #endregion

    #endregion

    #region Events

    #region lstViewEmployeeDetails_ItemCommand
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            //Check whether delete is clicked
            case "Del":
                // The command argument carries the row's leaveField key, which identifies the row
                // to delete or edit.
                string leavefield = Convert.ToString(e.CommandArgument);

                deleteLeave(leavefield);
                break;
            case "Edt":

                //The leave code is not editable while a record is being edited
                txtLeaveCode.Enabled = false;
                String leaveField = Convert.ToString(e.CommandArgument);
                bindLeaveDetailToEdit(leaveField);
                // The hidden field keeps the selected key, but Update reads the key from
                // txtLeaveField instead; the hidden field is cleared again at the end of Update.
                hfSelectedRecord.Value = leaveField;


                break;
        }
    }
    #endregion

    #region btnSave_Click1
    protected void btnSave_Click1(object sender, EventArgs e)
    {
        if (ValidateForm() == false)
        {
            return;
        }

        StringBuilder sql = new StringBuilder();

        sql.Append("Insert into tblLeaveMaster (");
        sql.Append(" LeaveField, ");
        sql.Append(" LeaveCode, ");
        sql.Append(" LeaveDescription, ");
        sql.Append(" IsOffInclude, ");
        sql.Append(" isHolidayInclude, ");
        sql.Append(" IsLeaveAccrual, ");
        sql.Append(" LeaveType, ");
        sql.Append(" SMIN, ");
        sql.Append(" SMAX, ");
        sql.Append(" Present, ");
        sql.Append(" Leave, ");
        sql.Append(" LeaveLimit, ");
        sql.Append(" Fixed, ");

        sql.Append(" PastLDays, ");
        sql.Append(" FutureLDays ");
        sql.Append(" ) ");

        sql.Append(" Values ( ");
        // The new key is the letter "L" followed by the number from GetNewLeaveField, for example
        // "L06".
        sql.Append(" 'L" + GetNewLeaveField() + "'");
        sql.Append(",@LeaveCode");
        sql.Append(",@LeaveDescription");
        sql.Append(",'" + (chkIsOffInclude.Checked == true ? "Y" : "N") + "'");
        sql.Append(",'" + (chkIsHolidayInclude.Checked == true ? "Y" : "N") + "'");
        sql.Append(",'" + (chkIsAccural.Checked == true ? "Y" : "N") + "'");
        // The stored type is the first letter of the chosen item, L, P or A.
        sql.Append(",'" + (ddlLeaveType.Text.Substring(0, 1)) + "'");

        // Each number box must hold a parsable number, or double.Parse throws before anything is
        // written; the parsed value is written into the SQL text as its string form.
        sql.Append("," + double.Parse(txtMinimumLeave.Text));
        sql.Append("," + double.Parse(txtMaximumLeave.Text));
        sql.Append("," + double.Parse(txtPresent.Text));
        sql.Append("," + double.Parse(txtLeaveValue.Text));
        sql.Append("," + double.Parse(txtLeaveLimit.Text));
        sql.Append(",'" + (rbtnFixed.Checked == true ? "Y" : "N") + "'");
        // Every new row starts with PastLDays and FutureLDays both set to 10.
        sql.Append(",10");
        sql.Append(",10");
        sql.Append(" ) ");

        SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand sqlCmd = new SqlCommand(sql.ToString(), sqlCon);
        sqlCmd.Parameters.AddWithValue("@LeaveCode", txtLeaveCode.Text);
        sqlCmd.Parameters.AddWithValue("@LeaveDescription", txtDescription.Text);

        if (sqlCmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            sqlCmd.Connection.Open();
        }

        sqlCmd.ExecuteNonQuery();
        sqlCmd.Connection.Close();

        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Saved');", true);


        // Clearing the form first puts it back in add mode before the list is rebound with the new
        // row.
        clearInputControls();
        bindEmployeeDetailsToListView();
    }
    #endregion

    #region btnUpdate_Click1
    // Update Button click event
    protected void btnUpdate_Click1(object sender, EventArgs e)
    {
        SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string updateQuery = "UPDATE tblLeaveMaster SET LeaveCode=@LeaveCode,LeaveDescription=@LeaveDescription,IsOffInclude=@IsOffInclude,isHolidayInclude=@isHolidayInclude,IsLeaveAccrual=@IsLeaveAccrual,LeaveType=@LeaveType,SMIN=@SMIN,SMAX=@SMAX,Present=@Present,Leave=@Leave,LeaveLimit=@LeaveLimit,Fixed=@Fixed WHERE leaveField=@leaveField";

        SqlCommand sqlCmd = new SqlCommand(updateQuery, sqlCon);
        // The row is found by the contents of txtLeaveField as loaded by an edit; if that box is
        // empty, no row matches and nothing changes, although the "Record Updated" alert still
        // appears.
        sqlCmd.Parameters.AddWithValue("@leaveField", txtLeaveField.Text);
        sqlCmd.Parameters.AddWithValue("@LeaveCode", txtLeaveCode.Text);
        sqlCmd.Parameters.AddWithValue("@LeaveDescription", txtDescription.Text);
        sqlCmd.Parameters.AddWithValue("@IsOffInclude", chkIsOffInclude.Checked == true ? "Y" : "N");
        sqlCmd.Parameters.AddWithValue("@isHolidayInclude", chkIsHolidayInclude.Checked == true ? "Y" : "N");
        sqlCmd.Parameters.AddWithValue("@IsLeaveAccrual", chkIsAccural.Checked == true ? "Y" : "N");
        sqlCmd.Parameters.AddWithValue("@LeaveType", (ddlLeaveType.Text.Substring(0, 1)));
        // Unlike Save, Update does not run ValidateForm, so an empty code or description is
        // written as it stands.
        sqlCmd.Parameters.AddWithValue("@SMIN", double.Parse(txtMinimumLeave.Text));
        sqlCmd.Parameters.AddWithValue("@SMAX", double.Parse(txtMaximumLeave.Text));
        sqlCmd.Parameters.AddWithValue("@Present", double.Parse(txtPresent.Text));
        sqlCmd.Parameters.AddWithValue("@Leave", double.Parse(txtLeaveValue.Text));
        sqlCmd.Parameters.AddWithValue("@LeaveLimit", double.Parse(txtLeaveLimit.Text));
        sqlCmd.Parameters.AddWithValue("@Fixed", rbtnFixed.Checked == true ? "Y" : "N");

        if (sqlCmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            sqlCmd.Connection.Open();
        }

        sqlCmd.ExecuteNonQuery();
        sqlCmd.Connection.Close();

        clearInputControls();

        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updated');", true);

        bindEmployeeDetailsToListView();

        btnSave.Visible = true;
        btnUpdate.Visible = false;

        hfSelectedRecord.Value = string.Empty;
    }
    #endregion

    #region btnIsAccural_Click
    /// <summary>
    /// The button flips the checkbox and the panel together, so the two stay in step.
    /// </summary>
    protected void btnIsAccural_Click(object sender, EventArgs e)
    {
        if (chkIsAccural.Checked == false)
        {
            chkIsAccural.Checked = true;
            pnlAccural.Visible = true;
        }
        else
        {
            chkIsAccural.Checked = false;
            pnlAccural.Visible = false;
        }

    }
    #endregion

    #region chkIsAccural_CheckedChanged
    /// <summary>
    /// Keeps the panel visibility matching the checkbox when the box itself is clicked.
    /// </summary>
    protected void chkIsAccural_CheckedChanged(object sender, EventArgs e)
    {
        if (chkIsAccural.Checked == true)
        {
            pnlAccural.Visible = true;
        }
        else
        {
            pnlAccural.Visible = false;
        }
    }
    #endregion
    #endregion

}
