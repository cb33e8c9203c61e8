/*
 * Runs processing from a chosen start date up to today, for all paycodes or for one. Page_Load
 * sends anyone without a session paycode to the default page. On first load it restores a paycode
 * picked on the employee search page, passed through static fields in clsFunction. btnSearch_Click
 * sets those fields before redirecting, so the hand-off depends on that order. btnProcess_Click
 * validates the inputs and then calls DataProcess.Process.
 */
using System;
using System.Web;
using System.Data.SqlClient;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class Processing_BackDateProcessing : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected ScriptManager ScriptManager1;
    protected Panel Panel12;
    protected RadioButton rbtnAllPaycode;
    protected RadioButton rbtnSelectivePaycode;
    protected TextBox txtPaycode;
    protected Button btnSearch;
    protected TextBox txtFromDate;
    protected AjaxControlToolkit.CalendarExtender txtFromDate_CalendarExtender;
    protected UpdateProgress updProgress;
    protected Label lblText;
    protected Button btnProcess;
    protected UpdatePanel UpdatePanel1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            if (clsFunction.g_SearchCallingForm == "BackDayProcess")
            {
                if (clsFunction.g_SearchPaycode != "")
                {
                    rbtnSelectivePaycode.Checked = true;
                    txtPaycode.Visible = btnSearch.Visible = true;
                }
                txtPaycode.Text = clsFunction.g_SearchPaycode;
                // Clearing the marker and paycode right after use keeps a later load of this page
                // from reusing a stale selection.
                clsFunction.g_SearchCallingForm = "";
                clsFunction.g_SearchPaycode = "";
            }

            // Both dates use yyyy-MM-dd, so an untouched start date limits the run to today alone.
            txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
        }
    }
    protected void btnProcess_Click(object sender, EventArgs e)
    {
        if (txtFromDate.Text == "")
        {
            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please Select from date properly.');", true);
            txtFromDate.Focus();
            return;
        }
        if (rbtnSelectivePaycode.Checked && txtPaycode.Text == "")
        {
            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please Select Paycode.');", true);
            txtPaycode.Focus();
            return;
        }

        // A "Y" flag marks all paycodes. The end date is always the current date.
        DataProcess.Process(rbtnAllPaycode.Checked ? "Y" : "N", txtPaycode.Text, txtFromDate.Text, DateTime.Now.ToString("yyyy-MM-dd"));
        // The message is only set once Process returns without throwing.
        lblText.Text = "Processing completed successfully";
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        clsFunction.g_SearchCallingForm = "BackDayProcess";
        clsFunction.g_SearchPaycode = "";

        // Passing false leaves the current response unended while the browser is redirected.
        Response.Redirect("~/ExtraForm/SearchEmployee.aspx", false);
    }
    protected void rbtnSelectivePaycode_CheckedChanged(object sender, EventArgs e)
    {
        rbtnCheckChange();
    }
    protected void rbtnAllPaycode_CheckedChanged(object sender, EventArgs e)
    {
        rbtnCheckChange();
    }
    /// <summary>
    /// Keeps the paycode box and search button visible only while selective mode is checked.
    /// </summary>
    private void rbtnCheckChange()
    {
        if (rbtnAllPaycode.Checked)
        {
            txtPaycode.Visible = btnSearch.Visible = false;
        }
        else
        {
            txtPaycode.Visible = btnSearch.Visible = true;
        }
    }
}
