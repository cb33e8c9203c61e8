/*
 * Lists, adds and deletes the reason rows of table tblRM for signed-in users. Each request first
 * checks the session for a paycode and redirects if there is none. The first load binds the list
 * sorted by reason. Save validates the text box, inserts a row, clears the input and rebinds. A
 * "Del" command from a list item deletes by reason text and rebinds. Each database call opens and
 * closes its own connection from the configured connection string.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

public partial class MasterForm_Reason : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            // On postbacks the request ends here so that no event handler runs.
            Response.Redirect("~/Default.aspx", Page.IsPostBack);
            return;
        }

        // Bind only on the first load; handlers that change data rebind themselves afterwards.
        if (!Page.IsPostBack)
        {
            bindEmployeeDetailsToListView();
        }
    }

    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }

    private void bindEmployeeDetailsToListView()
    {
        SqlConnection sqlConn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        String sqlStrSelect = "SELECT * FROM tblRM order by reason";

        SqlCommand sqlCmdSelect = new SqlCommand(sqlStrSelect, sqlConn);
        if (sqlCmdSelect.Connection.State == ConnectionState.Closed)
        {
            sqlCmdSelect.Connection.Open();
        }

        // DataBind reads the open reader to the end, so the connection can only be closed after
        // binding.
        lstViewEmployeeDetails.DataSource = sqlCmdSelect.ExecuteReader();

        lstViewEmployeeDetails.DataBind();

        sqlCmdSelect.Connection.Close();
    }

   

    private void clearInputControls()
    {
        txtReason.Text = string.Empty;
      
        btnSave.Visible = true;
    }

    private void deleteReason(string Reason)
    {
        SqlConnection sqlConn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        String sqlStrDelete = "DELETE FROM tblRM WHERE Reason=@Reason";

        SqlCommand sqlCmdDelete = new SqlCommand(sqlStrDelete, sqlConn);
        // The match is on the reason text, so every row with the same text is deleted together.
        sqlCmdDelete.Parameters.AddWithValue("@Reason", Reason);

        if (sqlCmdDelete.Connection.State == ConnectionState.Closed)
        {
            sqlCmdDelete.Connection.Open();
        }

        sqlCmdDelete.ExecuteNonQuery();

        sqlCmdDelete.Connection.Close();
     
        bindEmployeeDetailsToListView();
    }
    private bool ValidateForm()
    {
        // Whitespace-only input counts as empty; the alert script runs when the page renders and
        // no insert happens.
        if (txtReason.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Grade Name');", true);
            txtReason.Focus();
            return false;
        }
        return true;
    }

  
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            case "Del":
                // Commands other than "Del" fall through and do nothing.
                string Reason = Convert.ToString(e.CommandArgument);

                deleteReason(Reason);
                break;
        }
    }

    

    protected void btnSave_Click1(object sender, EventArgs e)
    {

        if (!ValidateForm())
        {
            return;
        }

        SqlConnection sqlConn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string sqlStrInsert = "INSERT INTO tblRM (Reason) VALUES (@Reason)";
        SqlCommand sqlCmdInsert = new SqlCommand(sqlStrInsert, sqlConn);
        // The untrimmed text is stored, so leading and trailing spaces are kept.
        sqlCmdInsert.Parameters.AddWithValue("@Reason", txtReason.Text);

        

        if (sqlConn.State == ConnectionState.Closed)
        {
            sqlConn.Open();
        }

        sqlCmdInsert.ExecuteNonQuery();

        sqlConn.Close();

        // Clear the box before rebinding so the new row shows with an empty input.
        clearInputControls();
        bindEmployeeDetailsToListView();
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        clearInputControls();
    }
}
