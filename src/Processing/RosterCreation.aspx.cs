/*
 * Creates a roster for a signed-in user from a chosen start date to the end of that year, either
 * for all paycodes or for one. Page_Load checks the session, fills in today's date on the first
 * load, and takes a paycode handed back through clsFunction's shared fields after the search page.
 * The search button sets those fields before it redirects.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Processing_RosterCreation : System.Web.UI.Page
{
    private string strSelection;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A page with no signed-in session goes back to the start page before any fields are
        // filled, also on a postback.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            // The yyyy-MM-dd format matches the text that btnProcess parses and passes on as the
            // from date.
            txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
        }
        // This runs on every load, including postbacks, so a paycode picked on the search page is
        // restored here. The session's values are cleared afterwards so they are used only once.
        if (clsFunction.g_SearchCallingForm == "RosterCreation")
        {
            // An empty paycode leaves the radio buttons as they are, but the next line still
            // writes the empty value into the text box.
            if (clsFunction.g_SearchPaycode != "") { rbtnSelectivePaycode.Checked = true; txtPaycode.Visible = btnSearch.Visible = true; }
            txtPaycode.Text = clsFunction.g_SearchPaycode;
            clsFunction.g_SearchCallingForm = ""; clsFunction.g_SearchPaycode = "";
        }
    }
    protected void btnProcess_Click(object sender, EventArgs e)
    {
        if (txtFromDate.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select from date properly.');", true);
            txtFromDate.Focus();
            return;
        }
        // The flag is Y for all paycodes and N otherwise, and the paycode text is passed in both
        // cases. The end date keeps the from date's year, so 2024-03-15 gives 2024-12-31.
        DataProcess.CreateRegister(rbtnAllPaycode.Checked ? "Y" : "N", txtPaycode.Text, txtFromDate.Text, DateTime.Parse(txtFromDate.Text).ToString("yyyy-12-31"));
        lblText.Text = "Roster Creation completed successfully";
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Page_Load looks for this marker to restore the chosen paycode. Clearing the paycode here
        // keeps an earlier pick from carrying over.
        clsFunction.g_SearchCallingForm = "RosterCreation";
        clsFunction.g_SearchPaycode = "";
        // Passing false lets the current request finish instead of ending the response at once.
        Response.Redirect("~/ExtraForm/SearchEmployee.aspx", false);
    }
    protected void rbtnAllPaycode_CheckedChanged(object sender, EventArgs e)
    {
        SetSearchOption();
    }
    private void SetSearchOption()
    {
        if (rbtnAllPaycode.Checked) { txtPaycode.Visible = btnSearch.Visible = false; }
        else { txtPaycode.Visible = btnSearch.Visible = true; }
    }
    protected void rbtnAllPaycode_CheckedChanged1(object sender, EventArgs e)
    {
        rbtnCheckChange();
    }
    protected void rbtnSelectivePaycode_CheckedChanged(object sender, EventArgs e)
    {
        rbtnCheckChange();
    }
    private void rbtnCheckChange()
    {
        // The paycode box and search button are shown only while all paycodes is not checked.
        if (rbtnAllPaycode.Checked) { txtPaycode.Visible = btnSearch.Visible = false; }
        else { txtPaycode.Visible = btnSearch.Visible = true; }
    }
}
