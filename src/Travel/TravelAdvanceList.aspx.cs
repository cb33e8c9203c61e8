/*
 * Lists the travel advance applications the signed-in user may act on, and opens one for viewing
 * or editing. Page_Load checks the session, and on first load fills the reason list and binds the
 * list; btnView rebinds it with the current name and status filters. A row command passes a
 * colon-separated argument to openApplication. That method copies the argument's parts into
 * clsFunction's T_ members and redirects to TravelAdvance.aspx, unless an edit is requested on an
 * application already marked Y or N.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Configuration;

using DBUtility;


public partial class Travel_TravelAdvanceList : System.Web.UI.Page
{
    String strSelection;
    /// <summary>
    /// The default status filter, which filters nothing; it applies when none of the three status
    /// radio buttons is checked. Fields are re-created on every request.
    /// </summary>
    String LS = " and 1 = 1";
    String sSql;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            LoadReason();
            bindEmployeeDetailsToListView();
          

        }
        // Cleared on every request. Page_Load runs before control events, so a message that
        // openApplication sets later in the same postback is still shown.
        lblStatus.Text = "";

    }
    private void openApplication(string Argument, string IsEdit)
    {
        string strIsAllowed;
        // The argument layout is Paycode:EmpName:VoucherNo:IsAllowed:Level. For E1:Name:7:P:2 the
        // status is P, so the application opens whether it is being edited or viewed.
        strIsAllowed = Argument.Split(':')[3].Trim();
        clsFunction.T_Paycode = Argument.Split(':')[0].Trim();
        clsFunction.T_EmpName = Argument.Split(':')[1].Trim();
        clsFunction.T_VoucherNo = Argument.Split(':')[2].Trim();
        clsFunction.T_Level = Argument.Split(':')[4].Trim();
        clsFunction.T_IsEdit = IsEdit;
        // Only an edit of an accepted (Y) or rejected (N) application is refused; a view always
        // redirects.
        if (strIsAllowed == "Y" || strIsAllowed == "N")
        {
            if (IsEdit == "Y")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('You can not edit this Application because this Application is processed.');", true);
                lblStatus.Text = "You can't edit this Application because this Application is processed.";
                return;
            }
        }
        Response.Redirect("TravelAdvance.aspx");
    }
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection MyConnection;
        MyConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        sSql = "Select A.Paycode, B.Empname,A.ApplyDate as [APShort], A.VNO,convert(varchar(10),A.ApplyDate,103) as ApplyDate,convert(varchar(10),A.DepDate,103) as DepartureDate,convert(varchar(10),A.ArrDate,103) as ArrivalDate,PlaceOfVisit as [Place], IsAllowed, C.ALevel  from tblTA A, tblEmployee B, tblATA C where A.Paycode = B.paycode ";
        sSql += " and A.Paycode = C.paycode and A.VNO = C.VNO ";

        // Admins see every application. Other users held in T_PPaycode3 or T_PPaycode4 see
        // accepted rows at approval level 3 or above, and everyone else sees only rows where they
        // are the approver.
        if (Session["LoginType"].ToString() != "Admin")
        {
            if (clsFunction.T_PPaycode3 == Session["UserPaycode"].ToString() || clsFunction.T_PPaycode4 == Session["UserPaycode"].ToString())
            {
                sSql += " and C.ALevel >= 3 and IsAllowed = 'Y'";
            }
            else
            {
                sSql += " and C.APPaycode = @UserPaycode";
            }
        }
        // An empty name box gives LIKE '%%', which matches every non-null name.
        sSql += " and B.EmpName Like '%' + @EmpName + '%'";
        if (rbtnPending.Checked == true)
        {
            LS = " and IsAllowed = 'P'";
        }
        // The radios are tested in order, so if several were checked, the last one that sets LS
        // wins.
        if (rbtnAccepted.Checked == true)
        {
            LS = " and IsAllowed = 'Y'";
        }
        if (rbtnRejected.Checked == true)
        {
            LS = " and IsAllowed = 'N'";
        }
        sSql = sSql + LS;
        // Sorts on APShort, the raw ApplyDate, because the displayed ApplyDate is dd/mm/yyyy text
        // (style 103) that would sort by day rather than by date.
        sSql = sSql + " Order By APShort Desc";
        SqlCommand myCommand = new SqlCommand(sSql, MyConnection);
        myCommand.Parameters.AddWithValue("@UserPaycode", Convert.ToString(Session["UserPaycode"]));
        myCommand.Parameters.AddWithValue("@EmpName", txtName.Text.Trim());
        if (myCommand.Connection.State == System.Data.ConnectionState.Closed)
        {
            myCommand.Connection.Open();
        }
        lstViewEmployeeDetails.DataSource = myCommand.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        myCommand.Connection.Close();
    }
    private void LoadReason()
    {
        string strSelection;
        // Fills ddlReason from the first column of tblRM, after a leading NONE entry.
        strSelection = "Select * from tblRM";
        SqlDataReader objreader = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSelection);
        ddlReason.Items.Clear();
        ddlReason.Items.Add("NONE");
        while (objreader.Read())
        {
            ddlReason.Items.Add(objreader[0].ToString());
        }
        objreader.Close();

    }
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        string argument = "";
        switch (e.CommandName)
        {
            case "EDT":
                argument = Convert.ToString(e.CommandArgument);
                openApplication(argument, "Y");
                break;
            case "VIEW":
                argument = Convert.ToString(e.CommandArgument);
                openApplication(argument, "N");
                break;
            default:
                break;
        }
    }
    protected void btnView_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }
}
