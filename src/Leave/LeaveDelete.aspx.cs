/*
 * Shows one employee's leave entries for a chosen date range and lets the user delete them one at
 * a time. On the first request, and again after each delete, bindEmployeeDetailsToListView joins
 * tblLeaveUpdate to tblEmployee using the paycode and dates held in clsFunction. It narrows the
 * rows by the session's department and company rights and binds the reader to the list view. A
 * "Del" command passes the row's voucher number to DeleteLeave, which calls
 * clsLeaveProcess.DeleteLeave and reports the result in a browser alert.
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

public partial class Leave_LeaveDelete : System.Web.UI.Page
{
    #region Page Load

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a logged-in paycode in session the user is sent back to the login page
        // before any query or handler runs.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        // The list is bound only on the first request; on postbacks it is rebuilt from view state
        // so ItemCommand can find the clicked row.
        if (!Page.IsPostBack)
        {
            bindEmployeeDetailsToListView();

        }
    }

    #region bindEmployeeDetailsToListView
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection sqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // The range test keeps an entry whose start or end falls in the chosen range, or that
        // starts before and ends after it.
        string selectQuery = "SELECT CONVERT(char(10), A.FromDate,126) as FromDate, CONVERT(char(10), A.ToDate,126) as ToDate, A.LeaveCode, A.LeaveValue, A.VoucherNo, B.EmpName, A.Paycode FROM tblLeaveUpdate A, tblEmployee B where A.paycode = B.Paycode and A.Paycode = @Paycode ";
        // Example: with a chosen range of day 10 to day 20, an entry from day 5 to day 25 has
        // neither end inside the range but still matches through the third test.
        selectQuery += " and ( A.FromDate between @FromDate and @ToDate ";
        selectQuery += " or A.ToDate between @FromDate and @ToDate or @FromDate between A.FromDate and A.ToDate ) ";

        // Convert.ToString turns a missing session value into an empty string, so an absent
        // AuthDept applies no department filter, the same as "ALL".
        string authDept = Convert.ToString(Session["AuthDept"]);
        if ((authDept != "ALL" && authDept != ""))
        {
            // The session value is placed directly into the IN list, so it must already be a
            // comma-separated list of codes in SQL form.
            selectQuery += " and DepartmentCode in (" + Session["AuthDept"] + ")";
        }

        string authComp = Convert.ToString(Session["AuthComp"]);
        if ((authComp != "ALL" && authComp != ""))
        {
            selectQuery += " and CompanyCode in (" + Session["AuthComp"] + ")";
        }

        SqlCommand sqlCmd = new SqlCommand(selectQuery, sqlCon);
        // Paycode and dates are the ones this user last chose on the leave application page, kept
        // in the session by clsFunction.
        sqlCmd.Parameters.AddWithValue("@Paycode", clsFunction.g_DLPaycode ?? string.Empty);
        sqlCmd.Parameters.AddWithValue("@FromDate", clsFunction.g_DLFromDate ?? string.Empty);
        sqlCmd.Parameters.AddWithValue("@ToDate", clsFunction.g_DLToDate ?? string.Empty);

        if (sqlCmd.Connection.State == System.Data.ConnectionState.Closed)
        {
            sqlCmd.Connection.Open();
        }

        // DataBind reads the whole reader, so the connection can be closed only after it.
        lstViewEmployeeDetails.DataSource = sqlCmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        sqlCon.Close();
    }
    #endregion

    #region lstViewEmployeeDetails_ItemCommand
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            //Check whether delete is clicked
            case "Del":
                string voucherNo = Convert.ToString(e.CommandArgument);

                // int.Parse throws if the command argument is not a whole number.
                DeleteLeave(int.Parse(voucherNo));
                break;
        }
    }

    private void DeleteLeave(int intVNo)
    {
        // The delete uses the paycode held in clsFunction, not the paycode column of the clicked
        // row.
        bool Ans = clsLeaveProcess.DeleteLeave(clsFunction.g_DLPaycode, intVNo);

        if (Ans)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Deleted Successfully.');", true);

        }
        else
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave Deletion Failed. Please try again.');", true);

        }
        // Rebinding removes the deleted row from the list; both alerts share the "myalert" key, so
        // only one is registered per response.
        bindEmployeeDetailsToListView();

    }
    #endregion

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Passing false lets the current request finish instead of ending it at the redirect.
        Response.Redirect("~/Leave/LeaveApplication.aspx", false);
    }
    #endregion
}
