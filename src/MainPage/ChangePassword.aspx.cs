/*
 * Lets a logged-in user change their own password. Page_Load sends anyone without a UserPaycode in
 * session back to the start page. btnProcess_Click then checks the three text boxes and reads the
 * stored password for the session's paycode. If that stored password matches the old one entered,
 * it writes the new one. The session's LoginType picks the table: ADMIN and DEPARTMENT HEAD users
 * live in tblUser, keyed by User_R, and everyone else lives in tblEmployee, keyed by Paycode.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class MainPage_ChangePassword : System.Web.UI.Page
{
    private string strSelection = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
    }

    protected void btnProcess_Click(object sender, EventArgs e)
    {
        if (txtOldPassword.Text == "")
        {
            lblText.Text = "Please enter old password.";
            txtOldPassword.Focus();
            return;
        }
        if (txtNewPassword.Text == "")
        {
            lblText.Text = "Please enter new password.";
            txtNewPassword.Focus();
            return;
        }
        if (txtConfirmNewPassword.Text == "")
        {
            lblText.Text = "Please enter Confirm password.";
            txtConfirmNewPassword.Focus();
            return;
        }
        // The checks run in a fixed order and stop at the first failure, so only one message shows
        // and focus lands on the box at fault.
        if (txtConfirmNewPassword.Text != txtNewPassword.Text)
        {
            lblText.Text = "new password and confirm password not same.";
            txtConfirmNewPassword.Focus();
            return;
        }
        string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString;
        string sql;
        // This needs LoginType in session as well as the UserPaycode that Page_Load checks; a null
        // LoginType throws here. The upper-casing makes the match ignore case, so "Admin" counts
        // as ADMIN.
        if (Session["LoginType"].ToString().ToUpper() == "ADMIN" || Session["LoginType"].ToString().ToUpper() == "DEPARTMENT HEAD")
        {
            sql = "Select Password from tblUser where User_R = @Paycode";
        }
        else
        {
            sql = "Select WebPassword from tblEmployee where Paycode = @Paycode";
        }
        using (SqlConnection con = new SqlConnection(connectionString))
        using (SqlCommand cmd = new SqlCommand(sql, con))
        {
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@Paycode", Session["UserPaycode"].ToString());
            con.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            // The comparison ignores case and surrounding spaces on both sides, so "Secret "
            // matches "SECRET". If no row exists for the paycode, the loop body never runs and the
            // update below still goes ahead.
            while (dr.Read())
            {
                if (dr[0].ToString().ToUpper().Trim() != txtOldPassword.Text.Trim().ToUpper())
                {
                    lblText.Text = "Old password does not match";
                    txtOldPassword.Focus();
                    dr.Close();
                    return;
                }
            }
            dr.Close();
            dr.Dispose();
        }
        // This is the same LoginType test as the read above, so the update writes to the table the
        // old password was checked against.
        if (Session["LoginType"].ToString().ToUpper() == "ADMIN" || Session["LoginType"].ToString().ToUpper() == "DEPARTMENT HEAD")
        {
            sql = "Update tblUser set Password = @Password where User_R = @Paycode";
        }
        else
        {
            sql = "Update tblEmployee set WebPassword  = @Password where Paycode = @Paycode";
        }
        using (SqlConnection con = new SqlConnection(connectionString))
        using (SqlCommand cmd = new SqlCommand(sql, con))
        {
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.AddWithValue("@Password", txtNewPassword.Text);
            cmd.Parameters.AddWithValue("@Paycode", Session["UserPaycode"].ToString());
            con.Open();
            cmd.ExecuteNonQuery();
        }
        lblText.Text = "Password Changed Successfully";
    }
}
