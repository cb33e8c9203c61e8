/*
 * Lists the signed-in employee's travel advance applications from tblTA under a status filter, and
 * lets the employee open one for viewing or delete one that is not yet processed. Page_Load sends
 * any request without UserPaycode in the session back to the start page. On first load it fills
 * the employee labels before it binds the list, and that order matters because the list query and
 * the delete read the paycode from lblPaycode, not from the session. The View button rebinds the
 * list with the chosen filter, and row commands arrive through lstViewEmployeeDetails_ItemCommand.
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

public partial class Travel_TravelAdvanceStatus : System.Web.UI.Page
{
    /// <summary>
    /// Filter tail for the list query; it starts as a no-op condition, so a bind with no radio
    /// button checked shows every status.
    /// </summary>
    string LS = " and 1 = 1";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        // Labels keep their text in view state across postbacks, so the employee lookup runs only
        // on the first load.
        if (!IsPostBack)
        {
            LoadEmployeeDetail();
            bindEmployeeDetailsToListView();
        }
    }
    private void deleteApplication(string Argument)
    {
        // The delete argument is "voucher:status", so "15:P" deletes voucher 15; an argument
        // without a colon throws here.
        string strStatus = Argument.Split(':')[1].Trim();
        string strVoucherNo = Argument.Split(':')[0].Trim();
        // Accepted (Y) and rejected (N) applications are refused; any other status, such as P,
        // goes on to the delete.
        if (strStatus == "Y" || strStatus == "N")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('You can not delete this Travel Application because this Application is processed.');", true);
            return;
        }
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // One batch removes the voucher from both tblTA and tblATA, and only for the paycode on
        // lblPaycode, so another employee's voucher with the same number is left untouched.
        string strCmd = "delete from tblTA where VNO = @VNO and Paycode = @Paycode; delete from tblATA where VNO = @VNO and Paycode = @Paycode ; ";
        SqlCommand cmd = new SqlCommand(strCmd, conn);
        cmd.Parameters.AddWithValue("@VNO", strVoucherNo);
        cmd.Parameters.AddWithValue("@Paycode", lblPaycode.Text);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        // The list is rebound before the alert, so the deleted row is already gone when the
        // message shows.
        bindEmployeeDetailsToListView();
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Travel Application deleted successfully.');", true);
    }
    private void ViewApplication(string Argument, string IsEdit)
    {
        // Unlike the delete argument, this one is "paycode:voucher". The values reach
        // TravelAdvance.aspx through static fields of clsFunction, and T_Level is cleared on the
        // way.
        clsFunction.T_Paycode = Argument.Split(':')[0].Trim();
        clsFunction.T_VoucherNo = Argument.Split(':')[1].Trim();
        clsFunction.T_IsEdit = IsEdit;
        clsFunction.T_Level = "";
        Response.Redirect("TravelAdvance.aspx");
    }
	
	
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // When more than one button is checked, the later check wins: Rejected over Accepted over
        // Pending.
        if (rbtnPending.Checked == true)
        {
            LS = " and A.isApprove = 'P' ";
        }
        if (rbtnAccepted.Checked == true)
        {
            LS = " and A.isApprove = 'Y'";
        }
        if (rbtnRejected.Checked == true)
        {
            LS = " and A.isApprove = 'N'";
        }
        LS = LS + " and A.Paycode = @Paycode";
        // Style 103 turns the dates into dd/mm/yyyy text.
        string strCmd = "Select A.VNO,convert(varchar(10),A.ApplyDate,103) as ApplyDate,convert(varchar(10),A.DepDate,103) as DepartureDate,convert(varchar(10),A.ArrDate,103) as ArrivalDate,PlaceOfVisit as [Place], IsApprove, A.Paycode  from tblTA A where 1 = 1 ";
        strCmd = strCmd + LS;
        SqlCommand cmd = new SqlCommand(strCmd, conn);
        cmd.Parameters.AddWithValue("@Paycode", lblPaycode.Text);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        // DataBind reads the open reader to its end, so the connection can only be closed after
        // it.
        lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        cmd.Connection.Close();
    }
    private void LoadEmployeeDetail()
    {
        // This is an inner join: an employee whose department code has no tblDepartment row gives
        // no row at all, which leaves the labels empty, including the paycode the list filters on.
        string strCmd1 = "Select A.Paycode,A.EmpName,B.DepartmentName from tblEmployee A,tblDepartment B where A.DepartmentCode = B.DepartmentCode and A.Paycode = @Paycode";
        SqlParameter[] objParam = new SqlParameter[1];
        objParam[0] = new SqlParameter("@Paycode", Session["UserPaycode"].ToString());
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd1, objParam);
        while (dr.Read())
        {
            lblPaycode.Text = dr["Paycode"].ToString();
            lblName.Text = dr["EmpName"].ToString();
            lblDepartment.Text = dr["DepartmentName"].ToString();
        }
        dr.Close();
    }
	
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // Command names other than Del and View are ignored.
        switch (e.CommandName)
        {
            case "Del":
                string DelArgument = Convert.ToString(e.CommandArgument);
                deleteApplication(DelArgument);
                break;
            case "View":
                string ViewArgument = Convert.ToString(e.CommandArgument);
                ViewApplication(ViewArgument,"N");
                break;
        }
    }
    protected void btnView_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }
}
