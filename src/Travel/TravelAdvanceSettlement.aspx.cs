/*
 * Lets an employee settle an approved travel advance voucher, and lets approvers accept or reject
 * it. On first load, an employee gets name and department labels and a list of their approved
 * vouchers. Picking a voucher loads the application from tblTA and the two saved settlement sets
 * from tblTAS and tblTASConv into text boxes. Button1 saves both sets by deleting and reinserting
 * the rows for the paycode and voucher, while the approve and reject buttons pass the decision to
 * clsTravel and return to TravelAdvanceList.aspx. Loads are keyed on the session paycode and saves
 * on lblPaycode, which Page_Load fills from that same session value.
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
using System.Text;
using System.Collections.Generic;

public partial class Travel_TravelAdvanceSettlement : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            // lblPaycode is filled for every login type, but basic details and vouchers load only
            // for the Employee login type, so other users get an empty voucher list.
            lblPaycode.Text = Session["UserPaycode"].ToString();
            if (Session["LoginType"].ToString() == "Employee")
            {
                LoadBasicDetail(Session["UserPaycode"].ToString());
                LoadVoucher();
            }
        }
    }

    private SqlParameter[] GetVoucherParams()
    {
        SqlParameter[] objParam = new SqlParameter[2];
        objParam[0] = new SqlParameter("@Paycode", Session["UserPaycode"].ToString());
        objParam[1] = new SqlParameter("@VNO", ddlVoucherNo.Text);
        return objParam;
    }

    private void LoadSetData()
    {
        // tblTAS columns D1 to D27 map to the boxes in the same order Button1_Click saves them,
        // with D4 to D6 going to the arrival-time boxes. If several rows matched, the last row
        // read would fill the boxes.
        string strCmd1 = "Select * from tblTAS where Paycode = @Paycode and VNO = @VNO  ";
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd1, GetVoucherParams());
        while (dr.Read())
        {

            txt1.Text = dr["D1"].ToString();
            txt2.Text = dr["D2"].ToString();
            txt3.Text = dr["D3"].ToString();
            txtArrivalTime1.Text = dr["D4"].ToString();
            txtArrivalTime2.Text = dr["D5"].ToString();
            txtArrivalTime3.Text = dr["D6"].ToString();
            txt7.Text = dr["D7"].ToString();
            txt8.Text = dr["D8"].ToString();
            txt9.Text = dr["D9"].ToString();
            txt10.Text = dr["D10"].ToString();
            txt11.Text = dr["D11"].ToString();
            txt12.Text = dr["D12"].ToString();
            txt13.Text = dr["D13"].ToString();
            txt14.Text = dr["D14"].ToString();
            txt15.Text = dr["D15"].ToString();
            txt16.Text = dr["D16"].ToString();
            txt17.Text = dr["D17"].ToString();
            txt18.Text = dr["D18"].ToString();
            txt19.Text = dr["D19"].ToString();
            txt20.Text = dr["D20"].ToString();
            txt21.Text = dr["D21"].ToString();
            txt22.Text = dr["D22"].ToString();
            txt23.Text = dr["D23"].ToString();
            txt24.Text = dr["D24"].ToString();
            txt25.Text = dr["D25"].ToString();
            txt26.Text = dr["D26"].ToString();
            txt27.Text = dr["D27"].ToString();
            
        }
        dr.Close();
    }
 private void LoadSetData2()
    {
        // Same pattern for the second set: tblTASConv columns D1 to D25 go into txtD1 to txtD25.
        string strCmd1 = "Select * from tblTASConv where Paycode = @Paycode and VNO = @VNO  ";
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd1, GetVoucherParams());
        while (dr.Read())
        {
            txtD1.Text = dr["D1"].ToString();
            txtD2.Text = dr["D2"].ToString();
            txtD3.Text = dr["D3"].ToString();
            txtD4.Text = dr["D4"].ToString();
            txtD5.Text = dr["D5"].ToString();
            txtD6.Text = dr["D6"].ToString();
            txtD7.Text = dr["D7"].ToString();
            txtD8.Text = dr["D8"].ToString();
            txtD9.Text = dr["D9"].ToString();
            txtD10.Text = dr["D10"].ToString();
            txtD11.Text = dr["D11"].ToString();
            txtD12.Text = dr["D12"].ToString();
            txtD13.Text = dr["D13"].ToString();
            txtD14.Text = dr["D14"].ToString();
            txtD15.Text = dr["D15"].ToString();
            txtD16.Text = dr["D16"].ToString();
            txtD17.Text = dr["D17"].ToString();
            txtD18.Text = dr["D18"].ToString();
            txtD19.Text = dr["D19"].ToString();
            txtD20.Text = dr["D20"].ToString();
            txtD21.Text = dr["D21"].ToString();
            txtD22.Text = dr["D22"].ToString();
            txtD23.Text = dr["D23"].ToString();
            txtD24.Text = dr["D24"].ToString();
            txtD25.Text = dr["D25"].ToString();
        }
        dr.Close();
    }
    private void LoadApplicationDetail()
    {
        string strCmd1 = "Select * from tblTA where Paycode = @Paycode and VNO = @VNO  ";
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd1, GetVoucherParams());
        while (dr.Read())
        {
            txtDocNo.Text = dr["DocNumber"].ToString();
            // Each stored value is parsed by clsFunction.StringToDateddMMyyyy and then
            // reformatted. D1 to D3 are each shown twice, once as a yyyy-MM-dd date and once as an
            // HH:mm time.
            txtDocDate.Text = clsFunction.StringToDateddMMyyyy(dr["DocDate"].ToString()).ToString("yyyy-MM-dd");
            txtCostCenter.Text = dr["CostCentre"].ToString();
            txtTINo.Text = dr["TINo"].ToString();
            txtPurposeOfVisit.Text = dr["PurposeOfVisit"].ToString();

            txtDate1.Text = clsFunction.StringToDateddMMyyyy(dr["D1"].ToString()).ToString("yyyy-MM-dd");
            txtTime1.Text = clsFunction.StringToDateddMMyyyy(dr["D1"].ToString()).ToString("HH:mm");
            txtFrom1.Text = dr["F1"].ToString();
            txtTo1.Text = dr["T1"].ToString();
            txtDate2.Text = clsFunction.StringToDateddMMyyyy(dr["D2"].ToString()).ToString("yyyy-MM-dd");
            txtTime2.Text = clsFunction.StringToDateddMMyyyy(dr["D2"].ToString()).ToString("HH:mm");
            txtFrom2.Text = dr["F2"].ToString();
            txtTo2.Text = dr["T2"].ToString();
            txtDate3.Text = clsFunction.StringToDateddMMyyyy(dr["D3"].ToString()).ToString("yyyy-MM-dd");
            txtTime3.Text = clsFunction.StringToDateddMMyyyy(dr["D3"].ToString()).ToString("HH:mm");
            txtFrom3.Text = dr["F3"].ToString();
            txtTo3.Text = dr["T3"].ToString();
            txtAdvance.Text = dr["TotalAdvRequired"].ToString();
        }
        dr.Close();
    }
    private void LoadVoucher()
    {
        // Only vouchers with IsApprove = 'Y' are offered. The placeholder added first sits at
        // index 0, which Button1_Click treats as no selection. Items are never cleared here; this
        // method runs only on first load.
        string strCmd1 = "Select VNo from tblTA where Paycode = @Paycode and IsApprove = 'Y'  ";
        SqlParameter[] objParam = new SqlParameter[1];
        objParam[0] = new SqlParameter("@Paycode", Session["UserPaycode"].ToString());
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd1, objParam);
        ddlVoucherNo.Items.Add("Select Voucher");
        while (dr.Read())
        {
            ddlVoucherNo.Items.Add(dr[0].ToString());
        }
        dr.Close();
    }

    private void LoadBasicSetting()
    {
        // Sets the document date box to today's date as yyyy-MM-dd text.
        txtDocDate.Text = DateTime.Now.ToString("yyyy-MM-dd");

    }

    private void LoadBasicDetail(string strPaycode)
    {
        //Load Card No, Name, and Department of Employee
        string strCmd = "Select A.PresentcardNo,A.EmpName,B.DepartmentName,A.DateOfBirth from tblEmployee A,tblDepartment B where A.DepartmentCode = B.DepartmentCode and A.Paycode = @Paycode";
        // Inner join on department: an employee whose DepartmentCode has no tblDepartment row
        // returns no rows, and the labels keep their previous text.
        SqlParameter[] objParam = new SqlParameter[1];
        objParam[0] = new SqlParameter("@Paycode", strPaycode);
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd, objParam);
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                lblPaycode.Text = strPaycode;
                lblName.Text = dr["EmpName"].ToString().Trim();
                lblDepartmentCode.Text = dr["DepartmentName"].ToString().Trim();
                lblName0.Text = dr["EmpName"].ToString().Trim();
            }
        }
        dr.Close();
        dr.Dispose();

    }

    /// <summary>
    /// UpdateTotal has an empty body, so this returns true in every case and saving always goes
    /// ahead.
    /// </summary>
    private bool ValidateForm()
    {
        UpdateTotal();
        return true;
    }

    private int GetVoucharNo(string paycode)
    {
        // Next voucher number for one employee: if the highest existing voucher is 4, the result
        // is 5, and isnull turns an employee with none into 1. An aggregate query always yields
        // one row, so the first Read returns from inside the loop.
        string strCmd = "Select isnull(max(VNO),0) + 1 from tblTA where Paycode = @Paycode ";
        SqlParameter[] objParam = new SqlParameter[1];
        objParam[0] = new SqlParameter("@Paycode", paycode);
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd, objParam);

        while (dr.Read())
        {
            int intVNo = int.Parse(dr[0].ToString());
            dr.Close();
            return intVNo;
        }
        dr.Close();
        return 1;
    }

    private void InsertForLevel1()
    {
        // Adds one tblATA row for each approver listed under L1 in tblET for this employee, using
        // the voucher in lblVNo, level 1, status P and today's date as yyyy-MM-dd text. If there
        // is no L1 row, no approval row is added.
        string strCmd = "Select L1 from tblET where Paycode = @Paycode";
        SqlParameter[] objParam = new SqlParameter[1];
        objParam[0] = new SqlParameter("@Paycode", lblPaycode.Text);
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd, objParam);
        while (dr.Read())
        {
            strCmd = "Insert into tblATA(Paycode,VNo,ALevel,IsAllowed,APPaycode, EntryDate) values(@Paycode,@VNo,1,'P',@APPaycode, @EntryDate)";
            SqlParameter[] insertParam = new SqlParameter[4];
            insertParam[0] = new SqlParameter("@Paycode", lblPaycode.Text);
            insertParam[1] = new SqlParameter("@VNo", lblVNo.Text);
            insertParam[2] = new SqlParameter("@APPaycode", dr[0].ToString());
            insertParam[3] = new SqlParameter("@EntryDate", DateTime.Now.ToString("yyyy-MM-dd"));
            DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd, insertParam);
        }
        dr.Close();

    }

    private void UpdateTotal()
    {
    }
   
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // View-only access: Response.Redirect with one argument ends the response, so nothing
        // below it runs.
        if (clsFunction.T_IsEdit == "N")
        {
            Response.Redirect("TravelAdvanceList.aspx");
        }
        if (ValidateForm() == true)
        {
            StringBuilder strCmd2 = new StringBuilder();
            // strCmd2 runs and level-1 approval rows are added only when no application was passed
            // in through clsFunction.T_Paycode. The redirect uses endResponse false, so the line
            // that clears T_Paycode still executes.
            if (clsFunction.T_Paycode.ToString() == "")
            {
                DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd2.ToString());
                InsertForLevel1();

                Response.Redirect("~/MainPage/Main.aspx", false);

            }

            clsFunction.T_Paycode = "";
        }
    }
    protected void btnApprove_Click(object sender, EventArgs e)
    {

        // Only the approver held in T_PPaycode1 runs the total update and the command. Every
        // approver then passes Accept to clsTravel, with the paycode, voucher and level taken from
        // the labels.
        if (clsFunction.T_PPaycode1 == Session["UserPaycode"].ToString())
        {
            UpdateTotal();
            StringBuilder strCmd2 = new StringBuilder();
            DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd2.ToString());
        }
        clsTravel.InsertandUpdateForNextLevelTravelAdvance(lblPaycode.Text, int.Parse(lblVNo.Text), int.Parse(lblALevel.Text), "Accept");
        clsFunction.T_Paycode = "";

        Response.Redirect("~/Travel/TravelAdvanceList.aspx", false);

    }
    protected void btnReject_Click(object sender, EventArgs e)
    {

        // Same hand-off as approval but with Reject; no local update runs first.
        clsTravel.InsertandUpdateForNextLevelTravelAdvance(lblPaycode.Text, int.Parse(lblVNo.Text), int.Parse(lblALevel.Text), "Reject");
        clsFunction.T_Paycode = "";
        Response.Redirect("~/Travel/TravelAdvanceList.aspx", false);


    }


    protected void btnUpdateTotal_Click(object sender, EventArgs e)
    {
        UpdateTotal();
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Index 0 is the Select Voucher placeholder, and -1 means the list is empty, so saving
        // needs a real voucher.
        if (ddlVoucherNo.SelectedIndex <= 0)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Voucher');", true);
            return;
        }
        StringBuilder strCmd = new StringBuilder();
        //Save To Travel advance set 1
        strCmd.Append("Delete from tblTAS where Paycode = @Paycode and VNO = @VNO");
        // Each set is deleted, then inserted, which replaces any earlier save for this paycode and
        // voucher; saving twice leaves one row.
        DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd.ToString(), GetSaveKeyParams().ToArray());

        strCmd = new StringBuilder();
        // The insert names no columns, so values go in by position: tblTAS must have Paycode, VNO,
        // then D1 to D27, in that order.
        strCmd.Append("Insert into tblTAS values(@Paycode,@VNO ");
        strCmd.Append(",@D1 ");
        strCmd.Append(",@D2 ");
        strCmd.Append(",@D3 ");

        strCmd.Append(",@D4 ");
        strCmd.Append(",@D5 ");
        strCmd.Append(",@D6 ");

        strCmd.Append(",@D7 ");
        strCmd.Append(",@D8 ");
        strCmd.Append(",@D9 ");
        strCmd.Append(",@D10 ");
        strCmd.Append(",@D11 ");
        strCmd.Append(",@D12 ");
        strCmd.Append(",@D13 ");
        strCmd.Append(",@D14 ");
        strCmd.Append(",@D15 ");
        strCmd.Append(",@D16 ");
        strCmd.Append(",@D17 ");
        strCmd.Append(",@D18 ");
        strCmd.Append(",@D19 ");
        strCmd.Append(",@D20 ");
        strCmd.Append(",@D21 ");
        strCmd.Append(",@D22 ");
        strCmd.Append(",@D23 ");
        strCmd.Append(",@D24 ");
        strCmd.Append(",@D25 ");
        strCmd.Append(",@D26 ");
        strCmd.Append(",@D27 ");
        strCmd.Append(" ) ");
        // GetSaveKeyParams is called anew for each command, so no SqlParameter object is shared
        // between two commands.
        List<SqlParameter> setParams = GetSaveKeyParams();
        // Box order fixes the parameter names: i = 0 gives @D1 for txt1, i = 3 gives @D4 for
        // txtArrivalTime1, and i = 26 gives @D27 for txt27. This matches the 27 placeholders above
        // and the order in which LoadSetData reads the columns.
        TextBox[] setBoxes = new TextBox[] { txt1, txt2, txt3, txtArrivalTime1, txtArrivalTime2, txtArrivalTime3, txt7, txt8, txt9, txt10, txt11, txt12, txt13, txt14, txt15, txt16, txt17, txt18, txt19, txt20, txt21, txt22, txt23, txt24, txt25, txt26, txt27 };
        for (int i = 0; i < setBoxes.Length; i++)
        {
            setParams.Add(new SqlParameter("@D" + (i + 1), setBoxes[i].Text));
        }
        DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd.ToString(), setParams.ToArray());

        //Save To Travel advance set 2
        strCmd = new StringBuilder();
        strCmd.Append("Delete from tblTASConv where Paycode = @Paycode and VNO = @VNO");
        DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd.ToString(), GetSaveKeyParams().ToArray());

        strCmd = new StringBuilder();
        strCmd.Append("Insert into tblTASConv values(@Paycode,@VNO ");
        strCmd.Append(",@D1 ");
        strCmd.Append(",@D2 ");
        strCmd.Append(",@D3 ");
        strCmd.Append(",@D4 ");
        strCmd.Append(",@D5 ");
        strCmd.Append(",@D6 ");
        strCmd.Append(",@D7 ");
        strCmd.Append(",@D8 ");
        strCmd.Append(",@D9 ");
        strCmd.Append(",@D10 ");
        strCmd.Append(",@D11 ");
        strCmd.Append(",@D12 ");
        strCmd.Append(",@D13 ");
        strCmd.Append(",@D14 ");
        strCmd.Append(",@D15 ");
        strCmd.Append(",@D16 ");
        strCmd.Append(",@D17 ");
        strCmd.Append(",@D18 ");
        strCmd.Append(",@D19 ");
        strCmd.Append(",@D20 ");
        strCmd.Append(",@D21 ");
        strCmd.Append(",@D22 ");
        strCmd.Append(",@D23 ");
        strCmd.Append(",@D24 ");
        strCmd.Append(",@D25 ");
        strCmd.Append(" ) ");
        List<SqlParameter> convParams = GetSaveKeyParams();
        // The 25 boxes give @D1 to @D25 for tblTASConv, matching its 25 placeholders and the order
        // LoadSetData2 reads.
        TextBox[] convBoxes = new TextBox[] { txtD1, txtD2, txtD3, txtD4, txtD5, txtD6, txtD7, txtD8, txtD9, txtD10, txtD11, txtD12, txtD13, txtD14, txtD15, txtD16, txtD17, txtD18, txtD19, txtD20, txtD21, txtD22, txtD23, txtD24, txtD25 };
        for (int i = 0; i < convBoxes.Length; i++)
        {
            convParams.Add(new SqlParameter("@D" + (i + 1), convBoxes[i].Text));
        }

       
        DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, System.Data.CommandType.Text, strCmd.ToString(), convParams.ToArray());
        // Shown only after both sets are written. The two deletes and two inserts run as four
        // separate commands.
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Saved Successfully.');", true);
    }

    /// <summary>
    /// Key parameters for saving. Unlike GetVoucherParams, the paycode comes from lblPaycode, and a
    /// List is returned so callers can append the D parameters.
    /// </summary>
    private List<SqlParameter> GetSaveKeyParams()
    {
        List<SqlParameter> keyParams = new List<SqlParameter>();
        keyParams.Add(new SqlParameter("@Paycode", lblPaycode.Text));
        keyParams.Add(new SqlParameter("@VNO", ddlVoucherNo.Text));
        return keyParams;
    }

    protected void ddlVoucherNo_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Refills the application fields and both settlement sets for the newly chosen voucher.
        LoadApplicationDetail();
        LoadSetData();
        LoadSetData2();
    }
}
