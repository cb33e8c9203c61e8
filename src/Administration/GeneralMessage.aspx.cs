/*
 * Edits a single site-wide message kept in tblGeneralMessage. The first load shows it, Save
 * replaces it and Delete removes it, and both of those then return to the main page. Every request
 * needs a UserPaycode session value.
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
public partial class Administration_GeneralMessage : System.Web.UI.Page
{
    string strSelection;
    protected ScriptManager ScriptManager1;
    protected Panel Panel12;
    protected TextBox txtMessage;
    protected Button btnSave;
    protected Button btnDelete;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            LoadMessage();
        }
    }
    /// <summary>
    /// Reads every row and keeps the first column of the last one read. Because Save replaces the
    /// whole table, it holds at most one row. An empty table leaves the box empty.
    /// </summary>
    private void LoadMessage()
    {
        string strSQL = "Select * from tblGeneralMessage";
        SqlDataReader DR = DBUtility.DBLayer.ExecuteReader( ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strSQL);
        if (DR.HasRows == true)
        {
            while (DR.Read())
            {
                txtMessage.Text = DR[0].ToString();
            }
        }
        DR.Close();
        DR.Dispose();
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (txtMessage.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please enter message.');", true);
            return;
        }
        // The delete and the insert run as one batch on one command, so the table ends up with
        // just this message.
        string strSQL = "Delete from tblGeneralMessage; ";
        strSQL = strSQL + " Insert into tblGeneralMessage(Content) values(@Content)";
        using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
        using (SqlCommand cmd = new SqlCommand(strSQL, con))
        {
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.Parameters.AddWithValue("@Content", txtMessage.Text);
            con.Open();
            cmd.ExecuteNonQuery();
        }

        // Passing false means the response is not ended at once, so the request finishes normally
        // instead of aborting the thread.
        Response.Redirect("~/MainPage/Main.aspx", false); 
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        // Removes every row, so the next load shows an empty box.
        string strSQL = "Delete from tblGeneralMessage; ";
        DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strSQL);
        Response.Redirect("~/MainPage/Main.aspx", false);
    }
}
