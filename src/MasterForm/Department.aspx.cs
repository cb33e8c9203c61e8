/*
 * Maintains the department master table tblDepartment: listing, searching, adding, editing and
 * deleting. The ListView shows either every department the session may see or the search hits. Its
 * Edt command loads one row into the input boxes and swaps Save for Update; its Del command
 * removes a row unless employees still use it. Save goes through ValidateForm, which also rejects
 * a code that already exists. Update writes by code without that check, because the code box is
 * locked while editing. Every change rebinds the list afterwards so it matches the table.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;



public partial class MasterForm_Department : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // This is re-enabled on every request, before events run. The Edt handler runs later in
        // the same postback and disables the box again, so it stays locked only on the page
        // returned after a record is loaded.
        txtDEPARTMENTCODE.Enabled = true;
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }

        // Is this the first time the form is displayed?
        if (!this.Page.IsPostBack)
        {
            bindEmployeeDetailsToListView(); // Bind ListView with Employee Details
        }
    }
    protected void btn_Search_Click(object sender, EventArgs e)
    {
        // An empty search box does nothing and leaves the current list in place. The text is
        // wrapped in % so it matches anywhere in the code or the name; for example, "ACC" finds
        // "ACCT" and "FACC".
        if (txtSearch.Text != "")
        {
            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            string strSQL = "SELECT * FROM tblDepartment WHERE DEPARTMENTCODE like @SEARCH or DEPARTMENTName like @SEARCH";
            SqlCommand myCommand = new SqlCommand(strSQL, myConnection);
            myCommand.Parameters.AddWithValue("@SEARCH", "%" + txtSearch.Text + "%");

            if (myCommand.Connection.State == System.Data.ConnectionState.Closed)
            {
                myCommand.Connection.Open();
            }
            // DataBind reads the whole reader before the connection is closed on the next line, so
            // the order of these three calls matters.
            lstViewEmployeeDetails.DataSource = myCommand.ExecuteReader();
            lstViewEmployeeDetails.DataBind();
            myCommand.Connection.Close();
        }
    }
    protected void btn_Search_All_Click(object sender, EventArgs e)
    {

        bindEmployeeDetailsToListView();


    }

    private void bindEmployeeDetailsToListView()
    {
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // "where 1=1" lets the optional filter below always begin with "and".
        string StrQry = "SELECT * FROM tblDepartment where 1=1";

        // AuthDept holds ALL, an empty string, or a list that is placed as written inside IN
        // (...). Both ALL and empty show every department. For example, 'D01','D02' gives "and
        // DepartmentCode in ('D01','D02')", so the session value must already be in that SQL list
        // form.
        if ((Session["AuthDept"].ToString().Trim() != "ALL") && (Session["AuthDept"].ToString().Trim() != ""))
        {
            StrQry = StrQry + " and DepartmentCode in (" + Session["AuthDept"].ToString().Trim() + ")";
        }

        SqlCommand myCommand = new SqlCommand(StrQry, myConnection);

        if (myCommand.Connection.State == System.Data.ConnectionState.Closed)
        {
            myCommand.Connection.Open();
        }
        lstViewEmployeeDetails.DataSource = myCommand.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        myCommand.Connection.Close();
    }
    private void clearInputControls()
    {
        txtDEPARTMENTNAME.Text = string.Empty;
        txtDEPARTMENTCODE.Text = string.Empty;
        txtDEPARTMENTHEAD.Text = string.Empty;
        txtEMAIL_ID.Text = string.Empty;
        btnSave.Visible = true;
        btnUpdate.Visible = false;

    }

    private void deleteDepartment(string DEPARTMENTCODE)
    {
        // Deletion is refused while any employee still references the code; the table and the list
        // are then left untouched and only an alert is shown.
        if (clsProjectFunction.isEmployeeAssigned("Department", DEPARTMENTCODE) == true)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Department can not be deleted beacuse some employee is assigned this Department.');", true);
            return;
        }

        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string StrQry = "DELETE FROM tblDepartment WHERE DEPARTMENTCODE=@DEPARTMENTCODE";

        SqlCommand myCommand = new SqlCommand(StrQry, myConnection);
        myCommand.Parameters.AddWithValue("@DEPARTMENTCODE", DEPARTMENTCODE);


        if (myCommand.Connection.State == System.Data.ConnectionState.Closed)
        {
            myCommand.Connection.Open();
        }
        myCommand.ExecuteNonQuery();
        myCommand.Connection.Close();

        // Bind ListView Again
        bindEmployeeDetailsToListView();
    }

    /// <summary>
    /// Loads the row for the given code into the inputs and swaps Save for Update. If no row
    /// matches, the controls and buttons stay as they were.
    /// </summary>
    public void bindDepartmentDetailToEdit(string DEPARTMENTCODE1) // Bind Attendance Detail to edit in inputControls
    {
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string StrQry = "SELECT * FROM tblDepartment WHERE DEPARTMENTCODE=@DEPARTMENTCODE";

        SqlCommand myCommand = new SqlCommand(StrQry, myConnection);
        myCommand.Parameters.AddWithValue("@DEPARTMENTCODE", DEPARTMENTCODE1);


        if (myCommand.Connection.State == System.Data.ConnectionState.Closed)
        {
            myCommand.Connection.Open();
        }
        SqlDataReader myDataReader = myCommand.ExecuteReader();
        // Only the first row is read. Codes are expected to be unique, which ValidateForm's
        // duplicate check keeps true for rows added through this page.
        if (myDataReader.HasRows)
        {
            myDataReader.Read();
            txtDEPARTMENTNAME.Text = myDataReader["DEPARTMENTNAME"].ToString().Trim();
            txtDEPARTMENTCODE.Text = myDataReader["DEPARTMENTCODE"].ToString().Trim();
            txtDEPARTMENTHEAD.Text = myDataReader["DEPARTMENTHEAD"].ToString().Trim();
            txtEMAIL_ID.Text = myDataReader["EMAIL_id"].ToString().Trim();


            btnUpdate.Visible = true;
            btnSave.Visible = false;
        }
        myCommand.Connection.Close();
    }

    /// <summary>
    /// Used only by Save. It checks that code and name are filled, then asks the table whether the
    /// trimmed code already exists; any row counts as a duplicate and blocks the insert.
    /// </summary>
    private bool ValidateForm()
    {
        if (txtDEPARTMENTCODE.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Department Code');", true);
            txtDEPARTMENTCODE.Focus();
            return false;
        }
        if (txtDEPARTMENTNAME.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Department Name');", true);
            txtDEPARTMENTNAME.Focus();
            return false;
        }
        string StrQry = "Select * from tblDepartment where DepartmentCode = @DEPARTMENTCODE";
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand myCommand = new SqlCommand(StrQry, myConnection);
        myCommand.Parameters.AddWithValue("@DEPARTMENTCODE", txtDEPARTMENTCODE.Text.Trim());
        myConnection.Open();
        // With CloseConnection, closing the reader also closes the connection, so no separate
        // Close is needed after this.
        SqlDataReader myDataReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
        bool codeExists = myDataReader.HasRows;
        myDataReader.Close();
        if (codeExists)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Code Already Exists.');", true);
            txtDEPARTMENTCODE.Focus();
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// CommandArgument carries the department code of the clicked row. Edt locks the code box and
    /// keeps the code in hfSelectedRecord, which Update clears again.
    /// </summary>
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // Is this Event call for Selected Button
        if (e.CommandName == "Del")
        {
            string DEPARTMENTCODE = Convert.ToString(e.CommandArgument);
            deleteDepartment(DEPARTMENTCODE);
        }
        if (e.CommandName == "Edt")
        {

            txtDEPARTMENTCODE.Enabled = false;
            string DEPARTMENTCODE1 = Convert.ToString(e.CommandArgument);
            bindDepartmentDetailToEdit(DEPARTMENTCODE1);
            hfSelectedRecord.Value = DEPARTMENTCODE1;
        }
    }
    /// <summary>
    /// After the insert, the inputs are reset, the list is rebound, and the alert is registered
    /// last so it shows on the returned page.
    /// </summary>
    protected void btnSave_Click1(object sender, EventArgs e)
    {
        if (!ValidateForm())
        {
            return;
        }

        // Open a database connection
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string StrQry = "INSERT INTO tblDepartment (DEPARTMENTCODE,DEPARTMENTNAME,DEPARTMENTHEAD,EMAIL_ID)" +
                        " VALUES (@DEPARTMENTCODE,@DEPARTMENTNAME,@DEPARTMENTHEAD,@EMAIL_ID)";

        // Create Command Object
        SqlCommand myCommand = new SqlCommand(StrQry, myConnection);
        myCommand.Parameters.AddWithValue("@DEPARTMENTCODE", txtDEPARTMENTCODE.Text);
        myCommand.Parameters.AddWithValue("@DEPARTMENTNAME", txtDEPARTMENTNAME.Text);
        myCommand.Parameters.AddWithValue("@DEPARTMENTHEAD", txtDEPARTMENTHEAD.Text);
        myCommand.Parameters.AddWithValue("@EMAIL_ID", txtEMAIL_ID.Text);


        // Execute the command
        if (myConnection.State == System.Data.ConnectionState.Closed)
        {
            myConnection.Open();
        }
        myCommand.ExecuteNonQuery();
        myConnection.Close();

        // Reset input controls
        clearInputControls();

        // Bind ListView Again
        bindEmployeeDetailsToListView();
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Saved Successfully.');", true);
    }

    /// <summary>
    /// No ValidateForm runs here. The WHERE uses the code box that Edt filled and locked, so only
    /// name, head and email change. If no row matches, nothing is written but the success alert
    /// still appears.
    /// </summary>
    protected void btnUpdate_Click1(object sender, EventArgs e)
    {
        // Open a database connection
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string StrQry = "UPDATE tblDepartment SET DEPARTMENTNAME=@DEPARTMENTNAME,DEPARTMENTHEAD=@DEPARTMENTHEAD,EMAIL_ID=@EMAIL_ID" +
                        " WHERE DEPARTMENTCODE=@DEPARTMENTCODE";

        // Create Command Object
        SqlCommand myCommand = new SqlCommand(StrQry, myConnection);
        myCommand.Parameters.AddWithValue("@DEPARTMENTCODE", txtDEPARTMENTCODE.Text);
        myCommand.Parameters.AddWithValue("@DEPARTMENTNAME", txtDEPARTMENTNAME.Text);
        myCommand.Parameters.AddWithValue("@DEPARTMENTHEAD", txtDEPARTMENTHEAD.Text);
        myCommand.Parameters.AddWithValue("@EMAIL_ID", txtEMAIL_ID.Text);

        // Execute the command
        if (myCommand.Connection.State == System.Data.ConnectionState.Closed)
        {
            myCommand.Connection.Open();
        }
        myCommand.ExecuteNonQuery();
        myCommand.Connection.Close();

        // Reset input controls
        clearInputControls();

        // Bind ListView Again
        bindEmployeeDetailsToListView();
        // clearInputControls has already set these two buttons, so repeating the settings here
        // changes nothing.
        btnSave.Visible = true;
        btnUpdate.Visible = false;
        hfSelectedRecord.Value = string.Empty;
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updated Successfully.');", true);
    }


    /// <summary>
    /// Cancel only empties the inputs and restores Save. The code box is re-enabled by Page_Load on
    /// the same request.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        clearInputControls();
    }
}
