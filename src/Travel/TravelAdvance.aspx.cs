/*
 * Drives a travel-advance form in two modes: a new application for the logged-in employee, or
 * approval of an existing voucher chosen through the clsFunction values T_Paycode, T_VoucherNo and
 * T_Level. On first load Page_Load fills the drop-downs. It then either numbers a new voucher and
 * pre-fills the current date and time, or reloads the saved tblTA row and shows the approval
 * panel. Saving builds a parameterised insert into tblTA and then queues the first approval level,
 * while approving or rejecting passes the voucher's current level to clsTravel. The tblATA
 * approval trail is listed under the form, and T_IsEdit "N" turns the page into a read-only view
 * with a Back button.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DBUtility;
using System.Data.SqlClient;
using System.Text;

public partial class Travel_TravelAdvance : System.Web.UI.Page
{
    /// <summary>
    /// The session check runs on every request, but controls are filled only on the first GET so
    /// posted-back values are not overwritten; the T_IsEdit view switch at the end also runs on
    /// every request.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a paycode in session there is no user to apply or approve for, so the request
        // goes back to the start page and the return stops further processing.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            lblPaycode.Text = Session["UserPaycode"].ToString();
            //To check whether it is an employee login or admin
            if (Session["LoginType"].ToString() == "Employee" || Session["LoginType"].ToString() == "Admin")
            {
                LoadSection();
                LoadMode();
                Loadcurrency();
                // A non-empty T_Paycode means an existing voucher was chosen for approval; an
                // empty one means a fresh application by the session user.
                if (clsFunction.T_Paycode != "")
                {
                    lblVNo.Text = clsFunction.T_VoucherNo;
                    lblALevel.Text = clsFunction.T_Level;
                    LoadBasicDetail(clsFunction.T_Paycode);
                    pnlApplication.Visible = false;
                    pnlApprove.Visible = true;
                    LoadTravelApplication();
                    // Calling with null sender and args rebuilds the class lists for the modes
                    // just loaded; each mode offers one class, so that single item is what shows.
                    ddlMode1_SelectedIndexChanged(null, null);
                    ddlMode2_SelectedIndexChanged(null, null);
                    ddlMode3_SelectedIndexChanged(null, null);
                }
                else
                {
                    // The next voucher number is looked up for the paycode label set above, so the
                    // label must be filled before this call.
                    lblVNo.Text = GetVoucharNo(lblPaycode.Text).ToString();
                    lblPaycode.Text = Session["UserPaycode"].ToString();
                    LoadBasicDetail(lblPaycode.Text);
                    pnlApplication.Visible = true;
                    pnlApprove.Visible = false;
                    LoadBasicSetting();

                }
            }
            // Must run after lblPaycode and lblVNo are set, because the query filters on both
            // labels.
            bindEmployeeDetailsToListView();
        }
        // Hiding the approval panel and relabelling Save makes btnSave_Click navigate back instead
        // of saving.
        if (clsFunction.T_IsEdit == "N")
        {
            pnlApprove.Visible = false;
            pnlApplication.Visible = true;
            btnSave.Text = "Back";
        }

    }

    /// <summary>
    /// A null value becomes an empty string, so a parameter always has a value and a missing input
    /// is stored as empty text rather than NULL.
    /// </summary>
    private static SqlParameter Param(string name, string value)
    {
        return new SqlParameter(name, value ?? string.Empty);
    }

    /// <summary>
    /// Opens its own connection and returns the open reader; CloseConnection ties the connection to
    /// the reader, so each caller must close the reader to release it.
    /// </summary>
    private SqlDataReader ExecuteParameterizedReader(string strQuery, params SqlParameter[] parameters)
    {
        SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand cmd = new SqlCommand(strQuery, con);
        cmd.Parameters.AddRange(parameters);
        con.Open();
        return cmd.ExecuteReader(CommandBehavior.CloseConnection);
    }

    /// <summary>
    /// Opens, runs and disposes a connection for each statement, so separate calls never share a
    /// transaction.
    /// </summary>
    private void ExecuteParameterizedNonQuery(string strQuery, params SqlParameter[] parameters)
    {
        using (SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
        using (SqlCommand cmd = new SqlCommand(strQuery, con))
        {
            cmd.Parameters.AddRange(parameters);
            con.Open();
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// The chosen text is stored as-is in RecivedCashCurrency and selected again by text on reload,
    /// so these item texts must match stored values; Rs is the default.
    /// </summary>
    private void Loadcurrency()
    {
        ddlcurrency.Items.Clear();
        ddlcurrency.Items.Add("Rs");
        ddlcurrency.Items.Add("Euro");
        ddlcurrency.Items.Add("Dollar");
        ddlcurrency.SelectedIndex = 0;
    }

    /// <summary>
    /// Lists every approver row in tblATA for this paycode and voucher, joined to the approver's
    /// name and department, with the highest approval level first.
    /// </summary>
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);

        string strCmdText = "Select A.APPaycode, A.Alevel,A.IsAllowed, B.EmpName, C.DepartmentName, A.ActionDate from tblATA A, tblEmployee B, tblDepartment C where A.APPaycode = B.Paycode and B.DepartmentCode = C.DepartmentCode ";
        strCmdText = strCmdText + " and A.Paycode = @Paycode and VNO = @VNO";
        strCmdText = strCmdText + " Order By Alevel Desc";

        SqlCommand cmd = new SqlCommand(strCmdText, con);
        cmd.Parameters.Add(Param("@Paycode", lblPaycode.Text));
        cmd.Parameters.Add(Param("@VNO", lblVNo.Text));
        if (cmd.Connection.State == ConnectionState.Closed)
            cmd.Connection.Open();

        // DataBind reads the whole reader, so the connection can be closed straight afterwards.
        lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        cmd.Connection.Close();
    }

    /// <summary>
    /// Defaults for a new application: every date box gets today as yyyy-MM-dd and every time box
    /// the current HH:mm, the same formats btnSave_Click joins with a space before storing.
    /// </summary>
    private void LoadBasicSetting()
    {
        txtDocDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        txtTIDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        txtDepartureDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        txtDepartureTime.Text = System.DateTime.Now.ToString("HH:mm");
        txtArrivalDate.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        txtArrivalTime.Text = System.DateTime.Now.ToString("HH:mm");
        txtDate1.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        txtTime1.Text = System.DateTime.Now.ToString("HH:mm");
        txtDate2.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        txtTime2.Text = System.DateTime.Now.ToString("HH:mm");
        txtDate3.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        txtTime3.Text = System.DateTime.Now.ToString("HH:mm");
    }
    /// <summary>
    /// Fills the form from the tblTA row keyed by T_Paycode and T_VoucherNo. If several rows match,
    /// each pass overwrites the controls and the last row read wins; if none match, the controls
    /// keep their current values.
    /// </summary>
    private void LoadTravelApplication()
    {
        StringBuilder strQuery = new StringBuilder();

        strQuery.Append(" Select * from tblTA where Paycode  = @Paycode ");
        strQuery.Append(" and VNO = @VNO");

        SqlDataReader dr = ExecuteParameterizedReader(strQuery.ToString(), Param("@Paycode", clsFunction.T_Paycode), Param("@VNO", clsFunction.T_VoucherNo));

        if (dr.HasRows)
        {
            while (dr.Read())
            {
                // Rebuilds the "code : name" text that LoadSection uses for its items, so the
                // stored location code selects its matching item.
                ddlSection.Text = dr["Location"].ToString().Trim() + " : " + clsGetData.getName(dr["Location"].ToString(), "Section").Trim();
                txtCostCentre.Text = dr["CostCentre"].ToString().Trim();
                txtDocNo.Text = dr["DocNumber"].ToString().Trim();
                // A stored date that converts to 1900-01-01 is treated as unset and leaves the box
                // unchanged.
                if (clsFunction.StringToDateddMMyyyy(dr["DocDate"].ToString()).ToString("yyyy-MM-dd") != "1900-01-01")
                {
                    txtDocDate.Text = clsFunction.StringToDateddMMyyyy(dr["DocDate"].ToString()).ToString("yyyy-MM-dd");
                }
                
                txtTINo.Text = dr["TINo"].ToString().Trim();
                if (clsFunction.StringToDateddMMyyyy(dr["TIDate"].ToString()).ToString("yyyy-MM-dd") != "1900-01-01")
                {
                    txtTIDate.Text = clsFunction.StringToDateddMMyyyy(dr["TIDate"].ToString()).ToString("yyyy-MM-dd");
                }

                // The ES flags are stored as Y or N; any other value leaves the radio button
                // unchecked.
                rbtnY1.Checked = dr["ES1"].ToString() == "Y" ? true : false;
                rbtnY2.Checked = dr["ES2"].ToString() == "Y" ? true : false;
                rbtnY3.Checked = dr["ES3"].ToString() == "Y" ? true : false;
                rbtnY4.Checked = dr["ES4"].ToString() == "Y" ? true : false;
                // A stored date-time is split back into a yyyy-MM-dd date box and an HH:mm time
                // box; an empty column skips both.
                if (dr["DepDate"].ToString() != "")
                {
                    if (clsFunction.StringToDateddMMyyyy(dr["DepDate"].ToString()).ToString("yyyy-MM-dd") != "1900-01-01")
                    {
                        txtDepartureDate.Text = clsFunction.StringToDateddMMyyyy(dr["DepDate"].ToString()).ToString("yyyy-MM-dd");
                        txtDepartureTime.Text = clsFunction.StringToDateddMMyyyy(dr["DepDate"].ToString()).ToString("HH:mm");
                    }
                }
                if (dr["ArrDate"].ToString() != "")
                {
                    if (clsFunction.StringToDateddMMyyyy(dr["ArrDate"].ToString()).ToString("yyyy-MM-dd") != "1900-01-01")
                    {
                        txtArrivalDate.Text = clsFunction.StringToDateddMMyyyy(dr["ArrDate"].ToString()).ToString("yyyy-MM-dd");
                        txtArrivalTime.Text = clsFunction.StringToDateddMMyyyy(dr["ArrDate"].ToString()).ToString("HH:mm");
                    }
                }

                txtPlaceOfVisit.Text = dr["PlaceOfVisit"].ToString().Trim();
                txtPurpose.Text = dr["PurposeOfVisit"].ToString().Trim();
                txtAdvance.Text = dr["ReceivedCash"].ToString().Trim();
                ddlcurrency.Text = dr["RecivedCashCurrency"].ToString().Trim();
                rbtnCompanyCCYes.Checked = dr["CompanyCC"].ToString() == "Y" ? true : false;
                txtCostOfTicket.Text = dr["CostOfTicket"].ToString().Trim();
                txtStayExpense.Text = dr["StayExp"].ToString().Trim();
                txtOtherExpense.Text = dr["OtherExp"].ToString().Trim();
                txtTotalAdvance.Text = dr["TotalAdvRequired"].ToString().Trim();
                txtGLCode.Text = dr["GLCode"].ToString().Trim();
                txtSLCode.Text = dr["SLCode"].ToString().Trim();
                // Each leg's columns map to controls by suffix: M to ddlMode, F to txtFrom, D to
                // txtDate and txtTime, T to txtTo, R to txtFlightNo and C to ddlClass. Legs 2 and
                // 3 repeat the same pattern.
                ddlMode1.Text = dr["M1"].ToString().Trim();
                txtFrom1.Text = dr["F1"].ToString().Trim();
                if (dr["D1"].ToString() != "")
                {
                    if (clsFunction.StringToDateddMMyyyy(dr["D1"].ToString()).ToString("yyyy-MM-dd") != "1900-01-01")
                    {
                        txtDate1.Text = clsFunction.StringToDateddMMyyyy(dr["D1"].ToString()).ToString("yyyy-MM-dd");
                        txtTime1.Text = clsFunction.StringToDateddMMyyyy(dr["D1"].ToString()).ToString("HH:mm");
                    }
                }
                txtTo1.Text = dr["T1"].ToString().Trim();
                txtFlightNo1.Text = dr["R1"].ToString().Trim();
                ddlClass1.Text = dr["C1"].ToString().Trim();
                ddlMode2.Text = dr["M2"].ToString().Trim();
                txtFrom2.Text = dr["F2"].ToString().Trim();
                if (dr["D2"].ToString() != "")
                {
                    if (clsFunction.StringToDateddMMyyyy(dr["D2"].ToString()).ToString("yyyy-MM-dd") != "1900-01-01")
                    {
                        txtDate2.Text = clsFunction.StringToDateddMMyyyy(dr["D2"].ToString()).ToString("yyyy-MM-dd");
                        txtTime2.Text = clsFunction.StringToDateddMMyyyy(dr["D2"].ToString()).ToString("HH:mm");
                    }
                }
                txtTo2.Text = dr["T2"].ToString().Trim();
                txtFlightNo2.Text = dr["R2"].ToString().Trim();
                ddlClass2.Text = dr["C2"].ToString().Trim();
                ddlMode3.Text = dr["M3"].ToString().Trim();
                txtFrom3.Text = dr["F3"].ToString().Trim();
                if (dr["D3"].ToString() != "")
                {
                    if (clsFunction.StringToDateddMMyyyy(dr["D3"].ToString()).ToString("yyyy-MM-dd") != "1900-01-01")
                    {
                        txtDate3.Text = clsFunction.StringToDateddMMyyyy(dr["D3"].ToString()).ToString("yyyy-MM-dd");
                        txtTime3.Text = clsFunction.StringToDateddMMyyyy(dr["D3"].ToString()).ToString("HH:mm");
                    }
                }
                txtTo3.Text = dr["T3"].ToString().Trim();
                txtFlightNo3.Text = dr["R3"].ToString().Trim();
                ddlClass3.Text = dr["C3"].ToString().Trim();
            }

        }
        dr.Close();
    }

    /// <summary>
    /// Fills the name, department and age labels for the given paycode. lblPaycode is set only when
    /// an employee row with a matching department is found.
    /// </summary>
    private void LoadBasicDetail(string strPaycode)
    {
        //The LoadBasicDetail function is to load the basic employee details of an employee,
        //Like Employee name, Department and age from the Date of birth
        //Variable Declaration
        string strQuery;
        int Age;

        strQuery = "Select A.PresentcardNo,A.EmpName,B.DepartmentName,A.DateOfBirth from tblEmployee A,tblDepartment B where A.DepartmentCode = B.DepartmentCode and A.Paycode = @Paycode";

        SqlDataReader dr = ExecuteParameterizedReader(strQuery, Param("@Paycode", strPaycode));
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                lblPaycode.Text = strPaycode;
                lblName.Text = dr["EmpName"].ToString().Trim();
                lblDepartmentCode.Text = dr["DepartmentName"].ToString().Trim();
                // An empty date of birth shows an age of 0.
                if (dr["DateOfBirth"].ToString().Trim() != "")
                {
                    System.DateTime dt = new System.DateTime(01, 01, 01);
                    System.DateTime dtDOB = clsFunction.StringToDateddMMyyyy(dr["DateOfBirth"].ToString().Trim());
                    System.DateTime dtCurrent = System.DateTime.Now;
                    System.TimeSpan ts = dtCurrent - dtDOB ;
                    // Adds the time lived to year 1 and subtracts one to get whole years: a span
                    // of 30 years and a few months lands in year 31, so Age is 30.
                    Age = (dt + ts).Year - 1;

                }
                else
                {
                    Age = 0;
                }
                lblAge.Text = Age.ToString();
            }
        }
        dr.Close();
        dr.Dispose();
    }


    /// <summary>
    /// Each item reads "code : name" from the first two columns of tblDivision. Index 0 is a
    /// placeholder that ValidateForm rejects, and btnSave_Click splits on ':' so that only the code
    /// is stored.
    /// </summary>
    private void LoadSection()
    {
        //The LoadSection is to load the section of an employee's working

        string strQuery;

        strQuery = "Select * from tblDivision";
        SqlDataReader dr = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        ddlSection.Items.Clear();
        ddlSection.Items.Add("Select Section");
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                ddlSection.Items.Add(dr[0].ToString().Trim() + " : " + dr[1].ToString().Trim());
            }
        }
        dr.Close();

    }
    /// <summary>
    /// The mode texts must match the literals tested in the ddlMode handlers, which build each
    /// leg's class list; the placeholder yields an empty class list.
    /// </summary>
    private void LoadMode()
    {

        //The LoadMode is to load the mode of travel for an employee
        ddlMode1.Items.Clear();
        ddlMode2.Items.Clear();
        ddlMode3.Items.Clear();
        ddlMode1.Items.Add("Select Mode");
        ddlMode1.Items.Add("By Air");
        ddlMode1.Items.Add("By Train");
        ddlMode1.Items.Add("By Road");
        ddlMode2.Items.Add("Select Mode");
        ddlMode2.Items.Add("By Air");
        ddlMode2.Items.Add("By Train");
        ddlMode2.Items.Add("By Road");
        ddlMode3.Items.Add("Select Mode");
        ddlMode3.Items.Add("By Air");
        ddlMode3.Items.Add("By Train");
        ddlMode3.Items.Add("By Road");

    }
    /// <summary>
    /// Returns false with a browser alert when no location is chosen. Otherwise blank amount boxes
    /// become "0" and the total is recomputed, so a typed total is always replaced by the sum.
    /// </summary>
    private bool ValidateForm()
    {
       // Index 0 is the "Select Section" placeholder and -1 means nothing is selected; both are
       // rejected.
       if (ddlSection.SelectedIndex <= 0)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please select Location.');", true);
            return false;
        }
        // Zero-filling keeps double.Parse in UpdateTotal from failing on empty text and stores 0
        // instead of an empty amount.
        if (txtAdvance.Text == "")
        {
            txtAdvance.Text = "0";
        }
        if (txtCostOfTicket.Text == "")
        {
            txtCostOfTicket.Text = "0";
        }
        if (txtStayExpense.Text == "")
        {
            txtStayExpense.Text = "0";
        }
        if (txtOtherExpense.Text == "")
        {
            txtOtherExpense.Text = "0";
        }
        if (txtTotalAdvance.Text == "")
        {
            txtTotalAdvance.Text = "0";
        }

        UpdateTotal();
        return true;
    }
    /// <summary>
    /// The next voucher number for a paycode is one above its highest in tblTA: vouchers 1, 2 and 3
    /// give 4, and no vouchers give 1 through isnull.
    /// </summary>
    private int GetVoucharNo(string paycode)
    {
        int VNO;
        string strQuery;

        strQuery = "Select isnull(max(VNO),0) + 1 from tblTA where Paycode = @Paycode ";
        SqlDataReader dr = ExecuteParameterizedReader(strQuery, Param("@Paycode", paycode));
        // The aggregate always returns one row, so the loop returns on its first pass; the final
        // return of 1 covers only a reader with no rows.
        while (dr.Read())
        {
            VNO = int.Parse(dr[0].ToString());
            dr.Close();
            return VNO;
        }
        dr.Close();
        return 1;

    }
    /// <summary>
    /// Queues the first approval step for the voucher just saved. When GetIsTravelToHOD is not "Y",
    /// clsTravel records level 1 as an accept. Otherwise the employee's L1 from tblET is inserted
    /// into tblATA as a pending 'P' row at level 1.
    /// </summary>
    private void InsertForLevel1()
    {
        if (clsTravel.GetIsTravelToHOD() != "Y")
        {
            clsTravel.InsertandUpdateForNextLevelTravelAdvance(lblPaycode.Text, int.Parse(lblVNo.Text), 1, "Accept");
        }
        else
        {

            //To Insert the level 1 approver of the paycode in ATA table.
            string strQuery;
            strQuery = "Select L1 from tblET where Paycode = @Paycode";
            SqlDataReader dr = ExecuteParameterizedReader(strQuery, Param("@Paycode", lblPaycode.Text));
            // One pending row is inserted for each tblET row of the paycode, so if tblET has no
            // row, no approver is queued.
            while (dr.Read())
            {
                strQuery = "Insert into tblATA(Paycode,VNo,ALevel,IsAllowed,APPaycode, EntryDate) values(@Paycode,@VNo,1,'P',@APPaycode, @EntryDate)";
                // The insert uses a separate connection, so it can run while this reader still
                // holds its own.
                ExecuteParameterizedNonQuery(strQuery,
                    Param("@Paycode", lblPaycode.Text),
                    Param("@VNo", lblVNo.Text),
                    Param("@APPaycode", dr[0].ToString()),
                    Param("@EntryDate", System.DateTime.Now.ToString("yyyy-MM-dd")));

            }
            dr.Close();

        }
    }

    /// <summary>
    /// Sums ticket, stay and other expense into the total advance and skips blanks: 1200, 800 and
    /// an empty box give "2000". Cash received in txtAdvance is not part of the sum, and
    /// non-numeric text makes double.Parse throw a FormatException.
    /// </summary>
    private void UpdateTotal()
    {
        double Total=0;
        if (txtCostOfTicket.Text != "")
        {
            Total = Total + double.Parse(txtCostOfTicket.Text);
        }
        if (txtStayExpense.Text != "")
        {
            Total = Total + double.Parse(txtStayExpense.Text);
        }
        if (txtOtherExpense.Text != "")
        {
            Total = Total + double.Parse(txtOtherExpense.Text);
        }
        txtTotalAdvance.Text = Total.ToString();
    }
    
    /// <summary>
    /// Rebuilds leg 1's class list from the chosen mode, one class per mode; any other text,
    /// including the placeholder, leaves the list empty. The leg 2 and 3 handlers do the same with
    /// their own controls.
    /// </summary>
    protected void ddlMode1_SelectedIndexChanged(object sender, EventArgs e)
    {
        ddlClass1.Items.Clear();
        if (ddlMode1.Text == "By Air")
        {
            ddlClass1.Items.Add("Economy");
        }
        if (ddlMode1.Text == "By Train")
        {
            ddlClass1.Items.Add("Third AC");
        }
        if (ddlMode1.Text == "By Road")
        {
            ddlClass1.Items.Add("Bus / Taxi");
        }

    }
    protected void ddlMode2_SelectedIndexChanged(object sender, EventArgs e)
    {
        ddlClass2.Items.Clear();
        if (ddlMode2.Text == "By Air")
        {
            ddlClass2.Items.Add("Economy");
        }
        if (ddlMode2.Text == "By Train")
        {
            ddlClass2.Items.Add("Third AC");
        }
        if (ddlMode2.Text == "By Road")
        {
            ddlClass2.Items.Add("Bus / Taxi");
        }
    }
    protected void ddlMode3_SelectedIndexChanged(object sender, EventArgs e)
    {
        ddlClass3.Items.Clear();
        if (ddlMode3.Text == "By Air")
        {
            ddlClass3.Items.Add("Economy");
        }
        if (ddlMode3.Text == "By Train")
        {
            ddlClass3.Items.Add("Third AC");
        }
        if (ddlMode3.Text == "By Road")
        {
            ddlClass3.Items.Add("Bus / Taxi");
        }
    }
    /// <summary>
    /// In read-only view this only navigates back. Otherwise it validates the form, inserts a new
    /// tblTA row when no voucher was selected, queues level 1 and goes to the main page.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        // Response.Redirect with only a URL ends the response, so nothing below runs in this view.
        if (clsFunction.T_IsEdit == "N")
        {
            // An empty T_Level sends the viewer to the status page; a set level sends them to the
            // list.
            if (clsFunction.T_Level == "")
            {
                Response.Redirect("TravelAdvanceStatus.aspx");
            }
            else
            {
                Response.Redirect("TravelAdvanceList.aspx");
            }
        }

        if (ValidateForm())
        {
            StringBuilder strQuery = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // Only a new application is inserted; when a voucher is selected, saving writes
            // nothing and just clears the selection below.
            if (clsFunction.T_Paycode.ToString() == "")
            {

                strQuery.Append(" Insert into tblTA ( ");
                strQuery.Append(" Paycode ");
                strQuery.Append(" , VNO ");
                strQuery.Append(" , ApplyDate ");
                strQuery.Append(" , Location ");
                strQuery.Append(" , CostCentre ");
                strQuery.Append(" , DocNumber ");
                strQuery.Append(" , DocDate ");
                strQuery.Append(" , TINo ");
                strQuery.Append(" , TIDate ");
                strQuery.Append(" , ES1 ");
                strQuery.Append(" , ES2 ");
                strQuery.Append(" , ES3 ");
                strQuery.Append(" , ES4 ");
                strQuery.Append(" , DepDate ");
                strQuery.Append(" , ArrDate ");
                strQuery.Append(" , PlaceOfVisit ");
                strQuery.Append(" , PurposeOfVisit ");
                strQuery.Append(" , ReceivedCash ");
                strQuery.Append(" , RecivedCashCurrency ");
                strQuery.Append(" , CompanyCC ");
                strQuery.Append(" , CostOfTicket ");
                strQuery.Append(" , StayExp ");
                strQuery.Append(" , OtherExp ");
                strQuery.Append(" , TotalAdvRequired ");
                strQuery.Append(" , GLCode ");
                strQuery.Append(" , SLCode ");
                strQuery.Append(" , M1 ");
                strQuery.Append(" , F1 ");
                strQuery.Append(" , D1 ");
                strQuery.Append(" , T1 ");
                strQuery.Append(" , R1 ");
                strQuery.Append(" , C1 ");
                strQuery.Append(" , M2 ");
                strQuery.Append(" , F2 ");
                strQuery.Append(" , D2 ");
                strQuery.Append(" , T2 ");
                strQuery.Append(" , R2 ");
                strQuery.Append(" , C2 ");
                strQuery.Append(" , M3 ");
                strQuery.Append(" , F3 ");
                strQuery.Append(" , D3 ");
                strQuery.Append(" , T3 ");
                strQuery.Append(" , R3 ");
                strQuery.Append(" , C3 ");
                strQuery.Append(" , IsApprove ) ");
                strQuery.Append(" Values ( ");
                strQuery.Append(" @Paycode ");
                parameters.Add(Param("@Paycode", lblPaycode.Text));
                strQuery.Append(" ,@VNO ");
                parameters.Add(Param("@VNO", lblVNo.Text));
                strQuery.Append(" ,@ApplyDate ");
                parameters.Add(Param("@ApplyDate", System.DateTime.Now.ToString("yyyy-MM-dd")));
                strQuery.Append(" ,@Location ");
                // Keeps only the part before ':' of a "code : name" item, so an item "X : Y"
                // stores X.
                parameters.Add(Param("@Location", ddlSection.Text.Split(':')[0].Trim()));
                strQuery.Append(" ,@CostCentre ");
                parameters.Add(Param("@CostCentre", txtCostCentre.Text));
                strQuery.Append(" ,@DocNumber ");
                parameters.Add(Param("@DocNumber", txtDocNo.Text));
                strQuery.Append(" ,@DocDate ");
                parameters.Add(Param("@DocDate", txtDocDate.Text));
                strQuery.Append(" ,@TINo ");
                parameters.Add(Param("@TINo", txtTINo.Text));
                strQuery.Append(" ,@TIDate ");
                parameters.Add(Param("@TIDate", txtTIDate.Text));
                // The four ES flags can only be Y or N literals, so they are written straight into
                // the statement in column order.
                strQuery.Append(" ,'" +(rbtnY1.Checked?"Y":"N")+ "' ");
                strQuery.Append(" ,'" + (rbtnY2.Checked ? "Y" : "N") + "' ");
                strQuery.Append(" ,'" + (rbtnY3.Checked ? "Y" : "N") + "' ");
                strQuery.Append(" ,'" + (rbtnY4.Checked ? "Y" : "N") + "' ");
                // An empty date sends SQL null; otherwise date and time are joined as "yyyy-MM-dd
                // HH:mm" text.
                if (txtDepartureDate.Text != "")
                {
                    strQuery.Append(" ,@DepDate ");
                    parameters.Add(Param("@DepDate", txtDepartureDate.Text + " " + txtDepartureTime.Text));
                }
                else
                {
                    strQuery.Append(",null");
                }
                if (txtArrivalDate.Text != "")
                {
                    strQuery.Append(" ,@ArrDate ");
                    parameters.Add(Param("@ArrDate", txtArrivalDate.Text + " " + txtArrivalTime.Text));
                }
                else
                {
                    strQuery.Append(",null");
                }
                strQuery.Append(" ,@PlaceOfVisit ");
                parameters.Add(Param("@PlaceOfVisit", txtPlaceOfVisit.Text));
                strQuery.Append(" ,@PurposeOfVisit ");
                parameters.Add(Param("@PurposeOfVisit", txtPurpose.Text));
                strQuery.Append(" ,@ReceivedCash ");
                parameters.Add(Param("@ReceivedCash", txtAdvance.Text));
                strQuery.Append(" ,@RecivedCashCurrency ");
                parameters.Add(Param("@RecivedCashCurrency", ddlcurrency.Text));
                strQuery.Append(" ,'" + (rbtnCompanyCCYes.Checked?"Y":"N")+ "' ");
                strQuery.Append(" ,@CostOfTicket ");
                parameters.Add(Param("@CostOfTicket", txtCostOfTicket.Text));
                strQuery.Append(" ,@StayExp ");
                parameters.Add(Param("@StayExp", txtStayExpense.Text));
                strQuery.Append(" ,@OtherExp ");
                parameters.Add(Param("@OtherExp", txtOtherExpense.Text));
                strQuery.Append(" ,@TotalAdvRequired ");
                parameters.Add(Param("@TotalAdvRequired", txtTotalAdvance.Text));
                strQuery.Append(" ,@GLCode ");
                parameters.Add(Param("@GLCode", txtGLCode.Text));
                strQuery.Append(" ,@SLCode ");
                parameters.Add(Param("@SLCode", txtSLCode.Text));
                strQuery.Append(" ,@M1 ");
                parameters.Add(Param("@M1", ddlMode1.Text));
                strQuery.Append(" ,@F1 ");
                parameters.Add(Param("@F1", txtFrom1.Text));
                if (txtDate1.Text != "")
                {
                    strQuery.Append(" ,@D1 ");
                    parameters.Add(Param("@D1", txtDate1.Text + " " + txtTime1.Text));
                }
                else
                {
                    strQuery.Append(",null");
                }
                strQuery.Append(" ,@T1 ");
                parameters.Add(Param("@T1", txtTo1.Text));
                strQuery.Append(" ,@R1 ");
                parameters.Add(Param("@R1", txtFlightNo1.Text));
                strQuery.Append(" ,@C1 ");
                parameters.Add(Param("@C1", ddlClass1.Text));
                strQuery.Append(" ,@M2 ");
                parameters.Add(Param("@M2", ddlMode2.Text));
                strQuery.Append(" ,@F2 ");
                parameters.Add(Param("@F2", txtFrom2.Text));
                if (txtDate2.Text != "")
                {
                    strQuery.Append(" ,@D2 ");
                    parameters.Add(Param("@D2", txtDate2.Text + " " + txtTime2.Text));
                }
                else
                {
                    strQuery.Append(",null");
                }
                strQuery.Append(" ,@T2 ");
                parameters.Add(Param("@T2", txtTo2.Text));
                strQuery.Append(" ,@R2 ");
                parameters.Add(Param("@R2", txtFlightNo2.Text));
                strQuery.Append(" ,@C2 ");
                parameters.Add(Param("@C2", ddlClass2.Text));
                strQuery.Append(" ,@M3 ");
                parameters.Add(Param("@M3", ddlMode3.Text));
                strQuery.Append(" ,@F3 ");
                parameters.Add(Param("@F3", txtFrom3.Text));
                if (txtDate3.Text != "")
                {
                    strQuery.Append(" ,@D3 ");
                    parameters.Add(Param("@D3", txtDate3.Text + " " + txtTime3.Text));
                }
                else
                {
                    strQuery.Append(",null");
                }
                strQuery.Append(" ,@T3 ");
                parameters.Add(Param("@T3", txtTo3.Text));
                strQuery.Append(" ,@R3 ");
                parameters.Add(Param("@R3", txtFlightNo3.Text));
                strQuery.Append(" ,@C3 ");
                parameters.Add(Param("@C3", ddlClass3.Text));
                // Every new application starts with IsApprove set to 'P'.
                strQuery.Append(" ,'P' ");
                strQuery.Append(" ) ");

                // The tblTA row and the approval step run on separate connections, so a failure in
                // InsertForLevel1 leaves the application saved without an approver row.
                ExecuteParameterizedNonQuery(strQuery.ToString(), parameters.ToArray());
                InsertForLevel1();
                // Passing false keeps the response running, so the selection is still cleared
                // below.
                Response.Redirect("~/MainPage/Main.aspx", false);



            }
            // Clearing the selection after every validated save makes the next load a new
            // application.
            clsFunction.T_Paycode = "";
        }

    }
    /// <summary>
    /// Only the approver equal to T_PPaycode1 may rewrite the amounts, with the total recomputed
    /// first. Every approver then advances the voucher at its current level through clsTravel and
    /// returns to the list.
    /// </summary>
    protected void btnApprove_Click(object sender, EventArgs e)
    {
        if (clsFunction.T_PPaycode1 == Session["UserPaycode"].ToString())
        {
            UpdateTotal();
            StringBuilder strQuery = new StringBuilder();
            strQuery.Append("Update tblTA Set ReceivedCash = @ReceivedCash, CostOfTicket = @CostOfTicket,StayExp = @StayExp,OtherExp = @OtherExp,TotalAdvRequired = @TotalAdvRequired ");
            strQuery.Append(" where Paycode = @Paycode and VNO = @VNO ");
            ExecuteParameterizedNonQuery(strQuery.ToString(),
                Param("@ReceivedCash", txtAdvance.Text),
                Param("@CostOfTicket", txtCostOfTicket.Text),
                Param("@StayExp", txtStayExpense.Text),
                Param("@OtherExp", txtOtherExpense.Text),
                Param("@TotalAdvRequired", txtTotalAdvance.Text),
                Param("@Paycode", lblPaycode.Text),
                Param("@VNO", lblVNo.Text));
        }
        // lblALevel holds T_Level from Page_Load; a non-numeric level makes int.Parse throw.
        clsTravel.InsertandUpdateForNextLevelTravelAdvance(lblPaycode.Text, int.Parse(lblVNo.Text), int.Parse(lblALevel.Text), "Accept");
        clsFunction.T_Paycode = "";

        Response.Redirect("~/Travel/TravelAdvanceList.aspx", false);
    }
    /// <summary>
    /// Records a rejection at the current level through clsTravel, clears the selection and returns
    /// to the list without changing the stored amounts.
    /// </summary>
    protected void btnReject_Click(object sender, EventArgs e)
    {
        clsTravel.InsertandUpdateForNextLevelTravelAdvance(lblPaycode.Text, int.Parse(lblVNo.Text), int.Parse(lblALevel.Text), "Reject");
        clsFunction.T_Paycode = "";

        Response.Redirect("~/Travel/TravelAdvanceList.aspx", false);
    }
    /// <summary>
    /// Refreshes the total on demand without saving anything.
    /// </summary>
    protected void btnUpdateTotal_Click(object sender, EventArgs e)
    {
        UpdateTotal();
    }
    protected void ddlClass1_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
}
