using System;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;
using System.Web.UI.WebControls;
public partial class Processing_BackDateProcessing : System.Web.UI.Page
{
    string LS = " and 1 = 1";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Session["UserPaycode"] == null)
            {
                Response.Redirect("~/Default.aspx", false);
                return;
            }
            LoadEmployeeDetail();
            bindEmployeeDetailsToListView();
        }
    }
    private void deleteEmployee(string Argument)
    {
        string aArg = Argument.Split(':')[1].Trim();
        string ARG = Argument.Split(':')[0].Trim();
        if (aArg == "Y" || aArg == "N")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('You can not delete this Travel Application because this Application is processed.');", true);
            return;
        }
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string query = "delete from tblTA where VNO = @VNO and Paycode = @Paycode; delete from tblATA where VNO = @VNO and Paycode = @Paycode ; ";
        SqlCommand cmd = new SqlCommand(query, conn);
        cmd.Parameters.AddWithValue("@VNO", ARG);
        cmd.Parameters.AddWithValue("@Paycode", lblPaycode.Text);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        bindEmployeeDetailsToListView();

        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Travel Application deleted successfully.');", true);
    }
    private void ViewApplication(string Argument, string IsEdit)
    {

        clsFunction.T_Paycode = Argument.Split(':')[0].Trim();
        clsFunction.T_VoucherNo = Argument.Split(':')[1].Trim();
        clsFunction.T_IsEdit = IsEdit;
        clsFunction.T_Level = "";
        Response.Redirect("TravelAdvance.aspx");

    }
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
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
        string query = "Select A.VNO,convert(varchar(10),A.ApplyDate,103) as ApplyDate,convert(varchar(10),A.DepDate,103) as DepartureDate,convert(varchar(10),A.ArrDate,103) as ArrivalDate,PlaceOfVisit as [Place], IsApprove, A.Paycode  from tblTA A where 1 = 1 ";
        query = query + LS;
        SqlCommand cmd = new SqlCommand(query, conn);
        cmd.Parameters.AddWithValue("@Paycode", lblPaycode.Text);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();

    }
    private void LoadEmployeeDetail()
    {
        string selectText = "Select A.Paycode,A.EmpName,B.DepartmentName from tblEmployee A,tblDepartment B where A.DepartmentCode = B.DepartmentCode and A.Paycode = @Paycode";
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand cmd = new SqlCommand(selectText, conn);
        cmd.Parameters.AddWithValue("@Paycode", Session["UserPaycode"].ToString());
        conn.Open();
        SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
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
        switch (e.CommandName)
        {
            case "Del":
                string deleteArg = System.Convert.ToString(e.CommandArgument);
                deleteEmployee(deleteArg);
                break;
            case "View":
                string ViewArg = System.Convert.ToString(e.CommandArgument);
                ViewApplication(ViewArg, "N");
                break;
        }

    }

    protected void btnView_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }
}
