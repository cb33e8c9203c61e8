/*
 * Shows the signed-in employee's leave applications, filtered by status, and deletes applications
 * that are not yet processed. On first load LoadEmployeeDetail fills the labels from the session
 * paycode, and the list is then bound. On later postbacks, listing and deleting read the paycode
 * back from lblPaycode rather than from the session. Delete commands arrive through the list's
 * ItemCommand, and the View button rebinds with the current radio choice.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class LeaveManagement_LeaveStatus : System.Web.UI.Page
{
    private string strSelection;
    /// <summary>
    /// Default status clause that keeps every status; the page object is rebuilt on each request,
    /// so this resets before each bind.
    /// </summary>
    string LS = " and 1 = 1";
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing paycode stops here, because every query on the page is keyed on it.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        // Only the first load queries details; on postbacks the labels keep their values through
        // view state.
        if (!IsPostBack)
        {
            LoadEmployeeDetail();
            bindEmployeeDetailsToListView();
        }
    }
    private void deleteApplication(string Argument)
    {
        // The argument has the form "VNO:Status", so "57:P" gives Vno "57" and Status "P"; an
        // argument with no colon makes index [1] throw.
        string Status = Argument.Split(':')[1].Trim();
        string Vno = Argument.Split(':')[0].Trim();
        // Statuses Y and N are blocked, while P and H applications can still be deleted.
        if (Status == "Y" || Status == "N")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('You can not delete this Leave because this leave is processed.');", true);
            return;
        }
        
        SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // All three deletes match both VNO and the label's paycode, so only this employee's rows
        // for that application are removed.
        string strcmd = "delete from tblLA where VNO = @VNO and Paycode = @Paycode; delete from tblAA where VNO = @VNO and Paycode = @Paycode; Delete from tblCOMDetail where VNO = @VNO and Paycode = @Paycode";
        SqlCommand cmd = new SqlCommand(strcmd, con);
        cmd.Parameters.AddWithValue("@VNO", Vno);
        cmd.Parameters.AddWithValue("@Paycode", lblPaycode.Text);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        bindEmployeeDetailsToListView();
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Leave deleted successfully.');", true);
    }
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // Each later matching check overwrites LS, so the last checked button in this order sets
        // the filter; with none checked the default clause stays.
        if (rbtnRejected.Checked)
        {
            LS = " and 1 = 1 and C.IsAllowed = 'P'";
        }
        if (rbtnPending.Checked)
        {
            LS = " and A.isAllowed = 'P' ";
        }
        if (rbtnAccepted.Checked)
        {
            LS = " and A.isAllowed = 'Y'";
        }
        if (rbtnRejected.Checked)
        {
            LS = " and A.isAllowed = 'N'";
        }
        if (rbtnHold.Checked)
        {
            LS = " and A.isAllowed = 'H'";
        }
        // The paycode condition is appended after the status choice, so every listing is limited
        // to this employee.
        LS = LS + " and A.Paycode = @Paycode";        
        string strcmd = "Select A.VNO,convert(varchar(10),A.ApplyDate,103) as ApplyDate,B.LeaveCode,convert(varchar(10),A.FromDate,103) as FromDate,convert(varchar(10),A.ToDate,103) as TODate,A.IsAllowed,A.LeaveValue,A.FSDay,A.Remark,A.LastAPRemark, A.Paycode, A.LeaveField,ApplyDate as [APShort] from tblLA A,TblLeaveMaster B where A.LeaveField = B.LeaveField ";
        strcmd += LS;
        // The sort uses the raw ApplyDate column, because the day-first text column would sort by
        // day rather than by date.
        strcmd += " Order By APShort Desc";
        SqlCommand cmd = new SqlCommand(strcmd, con);
        cmd.Parameters.AddWithValue("@Paycode", lblPaycode.Text);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        // DataBind reads the reader while the connection is open, so the close must come after it.
        lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        cmd.Connection.Close();
    }
    private void LoadEmployeeDetail()
    {
        string SQl = "Select A.Paycode,A.EmpName,B.DepartmentName from tblEmployee A,tblDepartment B where A.DepartmentCode = B.DepartmentCode and A.Paycode = @Paycode";
        SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand cmd = new SqlCommand(SQl, con);
        cmd.Parameters.AddWithValue("@Paycode", Session["UserPaycode"].ToString());
        con.Open();
        // CloseConnection makes reader.Close also close con; if several rows match, the last one
        // fills the labels.
        SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        while (reader.Read())
        {
            lblPaycode.Text = reader["Paycode"].ToString();
            lblName.Text = reader["EmpName"].ToString();
            lblDepartment.Text = reader["DepartmentName"].ToString();
        }
        reader.Close();
    }
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        string argument;
        switch (e.CommandName)
        {
            // Only "Del" is handled; other command names do nothing.
            case "Del":
                argument = Convert.ToString(e.CommandArgument);
                deleteApplication(argument);
                break;
        }
    }
    protected void btnView_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }
}
