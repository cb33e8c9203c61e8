/*
 * Maintains the grade master table (tblGrade) through a single page: a list view shows the grades,
 * and a pair of text boxes adds a grade or edits a grade's name. The first load binds every row,
 * and searches can filter the list by code or name. List-row commands either delete a grade or
 * load it into the form. The save and update handlers then write to the table and rebind the list.
 * Which of the save and update buttons is visible tells which mode the form is in, and the
 * selected code is kept in a hidden field.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data.SqlClient;
using DBUtility;

public partial class MasterForm_Grade : System.Web.UI.Page
{


    /// <summary>
    /// Runs before any button or list event, so an edit command that disables the code box
    /// overrides the re-enabling here for that response only.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //Chekc Session is null then redirect on login page

        txtGradeCode.Enabled = true;
        if (Session["UserPaycode"] == null)
        {
            // On a postback the redirect ends the response at once; on a first request it does
            // not, so the return is what stops the list from binding for a user with no session.
            Response.Redirect("~/Default.aspx", Page.IsPostBack);
            return;
        }
        if (!Page.IsPostBack)
        {
            bindEmployeeDetailsToListView();
        }
    }
    protected void btn_Search_Click(object sender, EventArgs e)
    {
        // An empty search box does nothing, and the list keeps whatever rows it showed before.
        if (txtSearch.Text != "")
        {
            SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            System.String sqlstr = "SELECT * FROM tblGrade WHERE GradeCode like @Search or GradeName like @Search";
            SqlCommand cmd = new SqlCommand(sqlstr, sqlConnection);
            // Wraps the text in wildcards, so "ab" becomes "%ab%" and matches any code or name
            // that contains ab.
            cmd.Parameters.AddWithValue("@Search", "%" + txtSearch.Text + "%");
            if (cmd.Connection.State == System.Data.ConnectionState.Closed)
            {
                cmd.Connection.Open();
            }
            lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
            lstViewEmployeeDetails.DataBind();
            // The connection is closed only after DataBind, because binding reads the rows from
            // the open reader.
            cmd.Connection.Close();
        }
    }
    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }
    #region "User Define Function"
   
    private void bindEmployeeDetailsToListView()
    {

        SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        System.String sqlstr = "SELECT * FROM tblGrade";
        SqlCommand cmd = new SqlCommand(sqlstr, sqlConnection);

        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        cmd.Connection.Close();
    }

    /// <summary>
    /// Returns the form to insert mode with empty fields, showing Save and hiding Update.
    /// </summary>
    private void clearInputControls()
    {
        txtGradeName.Text = string.Empty;
        txtGradeCode.Text = string.Empty;
           btnSave.Visible = true;
           btnUpdate.Visible = false;
    }
    private void deleteGrade(string GradeCode)
    {
        //check if employe is assign 
        if (clsProjectFunction.isEmployeeAssigned("Grade", GradeCode))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Grade can not be deleted beacuse some employee is assigned this Grade.');", true);
            return;

        }
        SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        System.String sqlstr = "DELETE FROM tblGrade WHERE GradeCode=@GradeCode";
        SqlCommand cmd = new SqlCommand(sqlstr, sqlConnection);
        cmd.Parameters.AddWithValue("@GradeCode", GradeCode);
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        // Rebinds the full list, which also drops any search filter that was in effect.
        bindEmployeeDetailsToListView();
    }
    public void bindGradeDetailToEdit(string GradeCode1)
    {
        SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        System.String sqlstr = "SELECT * FROM tblGrade WHERE GradeCode=@GradeCode";
        SqlCommand cmd = new SqlCommand(sqlstr, sqlConnection);
        cmd.Parameters.AddWithValue("@GradeCode", GradeCode1);
        if (cmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        SqlDataReader dr = cmd.ExecuteReader();
        // When no row matches, the fields and buttons are left as they were, so the form stays in
        // its current mode.
        if (dr.HasRows)
        {
            dr.Read();
            // Values are trimmed, so padding stored in the columns does not show in the boxes.
            txtGradeName.Text = dr["GradeName"].ToString().Trim();
            txtGradeCode.Text = dr["GradeCode"].ToString().Trim();
            btnUpdate.Visible = true;
            btnSave.Visible = false;

        }
        cmd.Connection.Close();
    }
    #endregion
    private bool ValidateForm()
    {
        // The checks run in order, and the first failure shows one alert, moves focus to the
        // offending box and returns false.
        if (txtGradeCode.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Grade Code');", true);
            txtGradeCode.Focus();
            return false;
        }
        
        if (txtGradeName.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Grade Name');", true);
            txtGradeName.Focus();
            return false;
        }

        //Check is this Code Already Exists
        {
            String sql = "Select * from tblGrade where GradeCode = @GradeCode";
            SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            SqlCommand cmd = new SqlCommand(sql, sqlConnection);
            cmd.Parameters.AddWithValue("@GradeCode", txtGradeCode.Text.Trim());
            sqlConnection.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            // HasRows is read before the connection closes, because it cannot be read from the
            // reader afterwards.
            bool codeExists = dr.HasRows;
            sqlConnection.Close();
            // Any existing row with this code blocks a save, so this form cannot create duplicate
            // codes.
            if (codeExists)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Code Already Exists.');", true);

                txtGradeCode.Focus();
                return false;
            }
        }

        return true;
    }
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            case "Del":
                // CommandArgument carries the grade code of the row that was clicked.
                String GradeCode = Convert.ToString(e.CommandArgument);
                deleteGrade(GradeCode);
                break;
            case "Edt":
                // The UPDATE finds its row by the code box text, so the box is locked to keep the
                // edited row's key from changing.
                txtGradeCode.Enabled = false;
                String GradeCode1 = Convert.ToString(e.CommandArgument);
                bindGradeDetailToEdit(GradeCode1);
                // Holds the code being edited, and it is cleared again once the update succeeds.
                hfSelectedRecord.Value = GradeCode1;
                break;
        }
    }
    protected void btnSave_Click1(object sender, EventArgs e)
    {
        // Saving runs only when both fields are filled and the code is not yet in the table.
        if (!ValidateForm())
        {
            return;
        }
            SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            System.String sqlstr = "INSERT INTO tblGrade (GradeCode,GradeName) VALUES (@GradeCode,@GradeName)";
            SqlCommand cmd = new SqlCommand(sqlstr, sqlConnection);
            cmd.Parameters.AddWithValue("@GradeCode", txtGradeCode.Text);
            cmd.Parameters.AddWithValue("@GradeName", txtGradeName.Text);
            if (sqlConnection.State == System.Data.ConnectionState.Closed)
            {
                sqlConnection.Open();
            }
            cmd.ExecuteNonQuery();
            sqlConnection.Close();
            clearInputControls();
            bindEmployeeDetailsToListView();
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Saved Successfully.');", true);
    }
    protected void btnUpdate_Click1(object sender, EventArgs e)
    {
        {
            SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            // Only the name changes, and the row is found by the code in the locked code box.
            System.String sqlstr = "UPDATE tblGrade SET GradeName=@GradeName WHERE GradeCode=@GradeCode";
            SqlCommand cmd = new SqlCommand(sqlstr, sqlConnection);
            cmd.Parameters.AddWithValue("@GradeCode", txtGradeCode.Text);
            cmd.Parameters.AddWithValue("@GradeName", txtGradeName.Text);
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
            hfSelectedRecord.Value = string.Empty;
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updated Successfully.');", true);
        }
    }
    /// <summary>
    /// Leaves edit mode without saving, but the code box and the hidden field keep their state
    /// until the next load or update.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        clearInputControls();
    }
}
