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

public partial class MasterForm_Company : System.Web.UI.Page
{
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            // The session check runs only on the first request; postbacks are not rechecked.
            if (Session["UserPaycode"] == null)
            {
                Response.Redirect("~/Default.aspx", false);
                return;
            }
            bindEmployeeDetailsToListView();
        }
       
    }
    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }

    /// <summary>
    /// Lists every reason, ordered by text.
    /// </summary>
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string sSql = "SELECT * FROM tblRM order by reason";

        SqlCommand sqlcmd = new SqlCommand(sSql, sqlConnection);

        if (sqlcmd.Connection.State == ConnectionState.Closed) { sqlcmd.Connection.Open(); }

        lstViewEmployeeDetails.DataSource = sqlcmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
    }

    private void clearInputControls()
    {
        txtReason.Text = string.Empty;
        btnSave.Visible = true;
    }

    /// <summary>
    /// Deletes every row whose Reason matches, so duplicates are all removed together.
    /// </summary>
    private void deleteEmployee(string Reason)
    {

        SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string sSql = "DELETE FROM tblRM WHERE Reason=@Reason";

        SqlCommand sqlcmd = new SqlCommand(sSql, sqlConnection);

        sqlcmd.Parameters.AddWithValue("@Reason", Reason);

        if (sqlcmd.Connection.State == ConnectionState.Closed) { sqlcmd.Connection.Open(); }

        sqlcmd.ExecuteNonQuery();
        // The connection is closed only when the command succeeds; an exception leaves it open.
        sqlcmd.Connection.Close();

        bindEmployeeDetailsToListView();
    }

    private bool ValidateForm()
    {
        if
            (txtReason.Text.Trim() == "")
        {
            // The message says Grade Name, though the field holds a reason.
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Grade Name');", true);
            txtReason.Focus();
            return false;
        }
        return true;
    }

    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        string Argument;
        switch (e.CommandName)
        {
            case "Del":
                {
                    Argument = System.Convert.ToString(e.CommandArgument);
                    deleteEmployee(Argument);
                    break;
                }
        }
    }

    protected void btnSave_Click1(object sender, EventArgs e)
    {

        // Only empty or blank input is rejected; duplicate reasons are inserted again.
        if (!ValidateForm()) return;


        SqlConnection sqlConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string sSql = "INSERT INTO tblRM (Reason) VALUES (@Reason)";

        SqlCommand sqlcmd = new SqlCommand(sSql, sqlConnection);

        // The untrimmed text is stored, so leading or trailing spaces are kept and count as a
        // different reason on delete.
        sqlcmd.Parameters.AddWithValue("@Reason", txtReason.Text);

        if (sqlConnection.State == ConnectionState.Closed) { sqlConnection.Open(); }

        sqlcmd.ExecuteNonQuery();
        sqlConnection.Close();

        clearInputControls();
        bindEmployeeDetailsToListView();

    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        clearInputControls();
    }
}
