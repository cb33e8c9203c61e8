/*
 * Edits the one-row tblLeaveSetting table, which holds leave auto-approval and auto-reject
 * settings, travel-module settings and four PT paycodes. The first load copies the row into the
 * controls. Apply validates the form, empties the table and inserts one new row built from the
 * controls, then returns to the main page. Flags are stored as 'Y' or 'N', and day counts as the
 * text typed, with blanks turned into 0 where the code allows it. Every request needs a
 * UserPaycode session value.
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
public partial class Administration_LeaveSetting : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected CheckBox chkAutoApproval;
    protected CheckBox chkAutoReject;
    protected Button btnApply;
    protected TextBox txtL1AA;
    protected AjaxControlToolkit.MaskedEditExtender txtL1AA_MaskedEditExtender;
    protected TextBox txtL2AA;
    protected AjaxControlToolkit.MaskedEditExtender txtL2AA_MaskedEditExtender;
    protected TextBox txtL3AA;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender2;
    protected TextBox txtL4AA;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender3;
    protected TextBox txtAutoRejectLeaveDays;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender4;
    protected CheckBox chkFirstManualApproval;
    protected Panel Panel12;
    protected CheckBox chkTravelModule;
    protected TextBox txtL1TAR;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender5;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender6;
    protected TextBox txtL2TAR;
    protected TextBox txtPTPaycode1;
    protected TextBox txtPTPaycode2;
    protected TextBox txtPTPaycode3;
    protected TextBox txtPTPaycode4;
    protected CheckBox chkTravelSendtoHOD;
    protected Panel Panel13;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            loadData();
        }
    }
    /// <summary>
    /// Copies each row's columns into the controls. If several rows exist the last one wins, and an
    /// empty table leaves the controls as they were. A checkbox is on only for an exact 'Y'. The
    /// reader from DBLayer.ExecuteReader is closed and disposed after the loop.
    /// </summary>
    private void loadData()
    {
        string strSQL = "Select * from tblLeaveSetting";
        SqlDataReader DR = DBUtility.DBLayer.ExecuteReader( ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strSQL);
        while (DR.Read())
        {
            chkAutoApproval.Checked = DR["IsAutoApproval"].ToString() == "Y" ? true : false;
            txtL1AA.Text = DR["L1AA"].ToString();
            txtL2AA.Text = DR["L2AA"].ToString();
            txtL3AA.Text = DR["L3AA"].ToString();
            txtL4AA.Text = DR["L4AA"].ToString();
            chkFirstManualApproval.Checked = DR["IsFMA"].ToString() == "Y" ? true : false;
            chkTravelModule.Checked = DR["IsTravel"].ToString() == "Y" ? true : false;
            txtL1TAR.Text = DR["L1TRA"].ToString();
            txtL2TAR.Text = DR["L2TRA"].ToString();
            chkAutoReject.Checked = DR["IsAutoReject"].ToString() == "Y" ? true : false;
            txtAutoRejectLeaveDays.Text = DR["AutoRejectDays"].ToString();
            txtPTPaycode1.Text = DR["PTPaycode1"].ToString();
            txtPTPaycode2.Text = DR["PTPaycode2"].ToString();
            txtPTPaycode3.Text = DR["PTPaycode3"].ToString();
            txtPTPaycode4.Text = DR["PTPaycode4"].ToString();
            chkTravelSendtoHOD.Checked = DR["IsTravelToHOD"].ToString() == "Y" ? true : false;
        }
        DR.Close();
        DR.Dispose();
    }
    /// <summary>
    /// Registers an alert for the first rule broken and returns false, or returns true. On success
    /// it also writes 0 into three blank day boxes, which btnApply_Click then stores as they are.
    /// </summary>
    private bool ValidateForm()
    {
        // Auto approval and auto reject cannot both be on.
        if (chkAutoApproval.Checked == true && chkAutoReject.Checked == true)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Auto Approval and Auto Reject can not be selected same time. Please select one option ');", true);
            return false;
        }
       
        // Auto approval needs all four level day counts. When it is off, btnApply_Click stores 0
        // for those levels whatever the boxes hold.
        if (chkAutoApproval.Checked == true)
        {
            if (txtL1AA.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Level 1 Auto approval Days. ');", true);
                return false;
            }
            if (txtL2AA.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Level 2 Auto approval Days. ');", true);
                return false;
            }
            if (txtL3AA.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Level 3 Auto approval Days. ');", true);
                return false;
            }
            if (txtL4AA.Text == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Level 4 Auto approval Days. ');", true);
                return false;
            }
           

        }
        // The travel module needs both travel day counts and the auto-reject days. These three are
        // trimmed before the check, so a box holding only spaces fails it.
        if (chkTravelModule.Checked == true)
        {
            if (txtL1TAR.Text.Trim() == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Level 1 Auto Reject Days in travel. ');", true);
                return false;
            }
            if (txtL2TAR.Text.Trim() == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Level 2 Auto Reject Days in travel. ');", true);
                return false;
            }
            if (txtAutoRejectLeaveDays.Text.Trim() == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Auto Reject Days. ');", true);
                return false;
            }

        }

        // The comparison is on untrimmed text, so only a truly empty box becomes 0. The L1AA to
        // L4AA boxes get no default here.
        if (txtAutoRejectLeaveDays.Text == "")
        {
            txtAutoRejectLeaveDays.Text = "0";
        }
        if (txtL1TAR.Text == "")
        {
            txtL1TAR.Text = "0";
        }
        if (txtL2TAR.Text == "")
        {
            txtL2TAR.Text = "0";
        }
        return true;
    }
    /// <summary>
    /// Applies the form only when ValidateForm passes. The stored settings are always replaced as a
    /// whole row, never column by column.
    /// </summary>
    protected void btnApply_Click(object sender, EventArgs e)
    {
        if (ValidateForm())
        {
            // The delete runs on its own connection before the insert below, which leaves the
            // table holding only the single row written next.
            string strSQL = "Delete from tblLeaveSetting ; ";
            DBUtility.DBLayer.ExecuteNonQuery( ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strSQL);
            strSQL = "Insert into tblLeaveSetting(IsAutoApproval, L1AA, L2AA, L3AA, L4AA, IsFMA, IsTravel, L1TRA, L2TRA, IsAutoReject , AutoRejectDays  ";
            strSQL += " , PTPaycode1, PTPaycode2, PTPaycode3, PTPaycode4, IsTravelToHOD) ";
            strSQL += " Values(@IsAutoApproval, @L1AA, @L2AA, @L3AA, @L4AA ";
            strSQL += " , @IsFMA ";
            strSQL += " , @IsTravel ";
            strSQL += " , @L1TRA, @L2TRA   ";
            strSQL += " , @IsAutoReject ";
            strSQL += " , @AutoRejectDays   ";
            strSQL += " , @PTPaycode1   ";
            strSQL += " , @PTPaycode2   ";
            strSQL += " , @PTPaycode3   ";
            strSQL += " , @PTPaycode4   ";
            strSQL += " , @IsTravelToHOD ";
            strSQL += " ) ";
            using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
            using (SqlCommand cmd = new SqlCommand(strSQL, con))
            {
                cmd.CommandType = System.Data.CommandType.Text;
                // Each flag becomes 'Y' or 'N', and day counts and paycodes are passed as the
                // entered strings. For example, with auto approval off, @L1AA to @L4AA are all
                // sent as 0.
                cmd.Parameters.AddWithValue("@IsAutoApproval", chkAutoApproval.Checked == true ? "Y" : "N");
                cmd.Parameters.AddWithValue("@L1AA", (chkAutoApproval.Checked == true) ? txtL1AA.Text : "0");
                cmd.Parameters.AddWithValue("@L2AA", (chkAutoApproval.Checked == true) ? txtL2AA.Text : "0");
                cmd.Parameters.AddWithValue("@L3AA", chkAutoApproval.Checked == true ? txtL3AA.Text : "0");
                cmd.Parameters.AddWithValue("@L4AA", chkAutoApproval.Checked == true ? txtL4AA.Text : "0");
                cmd.Parameters.AddWithValue("@IsFMA", chkFirstManualApproval.Checked == true ? "Y" : "N");
                cmd.Parameters.AddWithValue("@IsTravel", chkTravelModule.Checked == true ? "Y" : "N");
                cmd.Parameters.AddWithValue("@L1TRA", txtL1TAR.Text);
                cmd.Parameters.AddWithValue("@L2TRA", txtL2TAR.Text);
                cmd.Parameters.AddWithValue("@IsAutoReject", chkAutoReject.Checked == true ? "Y" : "N");
                cmd.Parameters.AddWithValue("@AutoRejectDays", txtAutoRejectLeaveDays.Text);
                cmd.Parameters.AddWithValue("@PTPaycode1", txtPTPaycode1.Text);
                cmd.Parameters.AddWithValue("@PTPaycode2", txtPTPaycode2.Text);
                cmd.Parameters.AddWithValue("@PTPaycode3", txtPTPaycode3.Text);
                cmd.Parameters.AddWithValue("@PTPaycode4", txtPTPaycode4.Text);
                cmd.Parameters.AddWithValue("@IsTravelToHOD", chkTravelSendtoHOD.Checked == true ? "Y" : "N");
                con.Open();
                cmd.ExecuteNonQuery();
            }
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updated');", true);
            // Passing false lets the request finish instead of aborting the thread.
            Response.Redirect("~/MainPage/Main.aspx", false);
        }
    }
}
