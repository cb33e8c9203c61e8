/*
 * Lists rows from tblEmployee and lets the user pick an employee for another page. The list is
 * limited to the department and company code lists held in session, unless a list is "ALL" or
 * empty. Page_Load binds the full list on the first request, Button1 narrows it by paycode or
 * name, and Button2 restores it. A "PSelect" row command stores the chosen paycode in
 * clsFunction.g_SearchPaycode and the hidden field, then redirects to the page named by
 * clsFunction.g_SearchCallingForm. Session keys UserPaycode, AuthDept and AuthComp must be set
 * before this page runs.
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

public partial class ExtraForm_SearchEmployee : System.Web.UI.Page
{
    protected Panel Panel12;
    protected HiddenField hfSelectedRecord;
    protected TextBox txtSearch;
    protected Button Button1;
    protected Button Button2;
    protected ListView lstViewEmployeeDetails;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a UserPaycode in session, the user is sent to the start page on every request,
        // so no search or row command runs.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!Page.IsPostBack)
        {
            // Binding only on the first request keeps a search result from being replaced by the
            // full list on later postbacks.
            bindEmployeeDetailsToListView();
        }
    }


    private void bindEmployeeDetailsToListView()
    {

        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // The constant "1=1" lets each optional filter be appended as " and ..." without tracking
        // whether a WHERE clause already exists.
        string SSQL = "SELECT * FROM tblEmployee where 1=1 ";
        if (Session["AuthDept"].ToString() != "ALL" && Session["AuthDept"].ToString() != "")
        {
            // The session value is pasted into the IN list unchanged, so it must already be a
            // comma-separated list in SQL literal form.
            SSQL = SSQL + " and DepartmentCode in (" + Session["AuthDept"] + ")";
        }
        if (Session["AuthComp"].ToString() != "ALL" && Session["AuthComp"].ToString() != "")
        {
            SSQL = SSQL + " and CompanyCode in (" + Session["AuthComp"] + ")";
        }
        SqlCommand cmd = new SqlCommand(SSQL, conn);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        // DataBind reads the open reader to its end, so the connection is closed only after
        // binding.
        lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        cmd.Connection.Close();
    }
    protected void lstViewEmployeeDetails_SelectedIndexChanging(object sender, ListViewSelectEventArgs e)
    {
        lstViewEmployeeDetails.SelectedIndex = e.NewSelectedIndex;
    }
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            case "PSelect":
                // The command argument is the row's paycode and is stored in two places: the
                // shared clsFunction field and the hidden field.
                string strPaycode = Convert.ToString(e.CommandArgument);
                clsFunction.g_SearchPaycode = strPaycode;
                hfSelectedRecord.Value = strPaycode;
                break;
            default:
                break;
        }
        // This reads the shared field rather than the command name, so any command redirects
        // whenever a paycode is already stored.
        if (clsFunction.g_SearchPaycode != "")
        {
            switch (clsFunction.g_SearchCallingForm)
            {
                case "BackDayProcess":
                    Response.Redirect("~/Processing/BackDateProcess.aspx", false);
                    break;
                case "RosterCreation":
                    // Passing true ends the response at once, while the other cases pass false and
                    // let the page finish before the redirect is sent.
                    Response.Redirect("~/Processing/RosterCreation.aspx", true);
                    break;
                case "RosterUpdation":
                    Response.Redirect("~/Processing/RosterUpdation.aspx", false);
                    break;
                case "LeaveAccural":
                    Response.Redirect("~/Leave/LeaveAccural.aspx", false);
                    break;
                case "LeaveApplication":
                    Response.Redirect("~/Leave/LeaveApplication.aspx", false);
                    break;
                case "OpeningLeave":
                    Response.Redirect("~/Leave/OpeningLeave.aspx", false);
                    break;
                case "ManualPunch":
                    Response.Redirect("~/Transaction/Manual Entry.aspx", false);
                    break;
                case "Verification":
                    Response.Redirect("~/Administration/Verification.aspx", false);
                    break;
                // For an unknown caller there is no redirect, and the page re-renders with the
                // hidden field set.
                default:
                    break;
            }
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // With empty search text, nothing runs and the current list stays as it is.
        if (txtSearch.Text != "")
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            string SSQL = "SELECT * FROM tblEmployee";
            SSQL = SSQL + " WHERE (PAYCODE like @Search";
            // The parentheses group the OR so that the department and company filters apply to
            // both matches.
            SSQL = SSQL + " or EmpName Like @Search)";
            if (Session["AuthDept"].ToString() != "ALL" && Session["AuthDept"].ToString() != "")
            {
                SSQL = SSQL + " and DepartmentCode in (" + Session["AuthDept"] + ")";
            }
            if (Session["AuthComp"].ToString() != "ALL" && Session["AuthComp"].ToString() != "")
            {
                SSQL = SSQL + " and CompanyCode in (" + Session["AuthComp"] + ")";
            }

            SqlCommand cmd = new SqlCommand(SSQL, conn);
            // Wrapping the text in "%" makes it a substring match. For example, "12" matches
            // paycode "0012" or any name containing "12".
            cmd.Parameters.AddWithValue("@Search", "%" + txtSearch.Text + "%");
            if (cmd.Connection.State == ConnectionState.Closed)
            {
                cmd.Connection.Open();
            }
            lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
            lstViewEmployeeDetails.DataBind();
            cmd.Connection.Close();
        }
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        // This rebuilds the unfiltered list, undoing a search made with Button1.
        bindEmployeeDetailsToListView();
    }
}
