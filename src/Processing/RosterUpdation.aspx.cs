/*
 * Runs a roster update from a chosen start date to the end of the current year, for either every
 * employee or one paycode. Page_Load sends users without a session paycode back to the start page.
 * On first load it restores a paycode returned from the employee search page through clsFunction's
 * shared fields and defaults the date to today. The radio buttons toggle the paycode entry.
 */
using System;

public partial class Processing_RosterUpdation : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if(Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            // Only a return from the search started by btnSearch_Click matches here. Both fields
            // are cleared after use so that a later load does not reuse them.
            if (clsFunction.g_SearchCallingForm == "RosterUpdation")
            {
                if (clsFunction.g_SearchPaycode != "")
                {
                    rbtnSelectivePaycode.Checked=
                    txtPaycode.Visible = 
                    btnSearch.Visible = true;
                }
                txtPaycode.Text = clsFunction.g_SearchPaycode;
                clsFunction.g_SearchCallingForm = "";
                clsFunction.g_SearchPaycode = "";
            }

            txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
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

        // "Y" means all paycodes; otherwise the typed paycode is used. The end date is always 31
        // December of the current year.
        DataProcess.UpdateRegister(rbtnAllPaycode.Checked ? "Y" : "N", txtPaycode.Text, txtFromDate.Text, DateTime.Now.ToString("yyyy-12-31"));

        lblText.Text = "Roster Updation completed successfully";
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        clsFunction.g_SearchCallingForm = "RosterUpdation";
        clsFunction.g_SearchPaycode = "";
        // Passing false keeps the response from being ended inside this handler.
        Response.Redirect("~/ExtraForm/SearchEmployee.aspx", false);
    }
    protected void rbtnAllPaycode_CheckedChanged(object sender, EventArgs e)
    {
        rbtnCheckChange();
    }
    protected void rbtnSelectivePaycode_CheckedChanged(object sender, EventArgs e)
    {
        rbtnCheckChange();
    }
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
