/*
 * Replaces one paycode with another across stored records, and only for a visitor whose session
 * holds a UserPaycode; others are sent back to the start page. The button handler checks that both
 * text boxes are filled, then runs seven UPDATE statements: one for each of columns L1 to L6 of
 * tblET and one for APPaycode of tblAA. Each statement goes through ExecutePaycodeUpdate, which
 * binds the two box values, and then ExecuteParameterized, which opens its own connection for that
 * one statement.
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
public partial class Administration_ChangePaycode : System.Web.UI.Page
{
    protected TextBox txtOldPaycode;
    protected TextBox txtNewPaycode;
    protected Button btnChange;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
    }
    private void ExecuteParameterized(string strSQL, params SqlParameter[] parameters)
    {
        using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
        using (SqlCommand cmd = new SqlCommand(strSQL, con))
        {
            cmd.CommandType = System.Data.CommandType.Text;
            // The values are bound as parameters and are not put into the SQL text, so a paycode
            // that contains quotes is matched literally.
            cmd.Parameters.AddRange(parameters);
            con.Open();
            cmd.ExecuteNonQuery();
        }
    }
    private void ExecutePaycodeUpdate(string strSQL)
    {
        // The statement must use exactly these two placeholder names. Both values are read from
        // the boxes at call time and are not trimmed.
        ExecuteParameterized(strSQL, new SqlParameter("@NewPaycode", txtNewPaycode.Text), new SqlParameter("@OldPaycode", txtOldPaycode.Text));
    }
    protected void btnChange_Click(object sender, EventArgs e)
    {
        // Only an exact empty string is rejected, so input made of spaces passes.
        if (txtOldPaycode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Old Paycode');", true);
            return;
        }
        if (txtNewPaycode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter New Paycode');", true);
            return;
        }
        string strSQL;
        // Each column gets its own statement, so a row holding the old code in several columns has
        // every match replaced. Each statement commits on its own connection before the next one
        // runs.
        strSQL = "Update tblET Set L1 = @NewPaycode where L1 = @OldPaycode ";
        ExecutePaycodeUpdate(strSQL);

        strSQL = "Update tblET Set L2 = @NewPaycode where L2 = @OldPaycode ";
        ExecutePaycodeUpdate(strSQL);

        strSQL = "Update tblET Set L3 = @NewPaycode where L3 = @OldPaycode ";
        ExecutePaycodeUpdate(strSQL);

        strSQL = "Update tblET Set L4 = @NewPaycode where L4 = @OldPaycode ";
        ExecutePaycodeUpdate(strSQL);

        strSQL = "Update tblET Set L5 = @NewPaycode where L5 = @OldPaycode ";
        ExecutePaycodeUpdate(strSQL);

        strSQL = "Update tblET Set L6 = @NewPaycode where L6 = @OldPaycode ";
        ExecutePaycodeUpdate(strSQL);

        strSQL = "Update tblAA Set APPaycode = @NewPaycode where ApPaycode = @OldPaycode ";
        ExecutePaycodeUpdate(strSQL);


        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updated');", true);
        // With both boxes cleared, a repeat click shows the empty-field alert instead of running
        // the updates again.
        txtNewPaycode.Text = txtOldPaycode.Text = "";
    }
}
