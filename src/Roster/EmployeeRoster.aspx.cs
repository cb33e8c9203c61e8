/*
 * Shows and edits a one-week shift roster: one grid row per employee, with a whole-week shift
 * dropdown and seven day dropdowns filled from tblShiftMaster and preset to each day's current
 * shift. On first load the week runs from today to today plus six, the grid is bound through
 * btnGetData_Click and GetData, OnRowDataBound fills the header dates and the dropdowns, and
 * LoadShiftInHasTable fills a legend of shift codes and timings. A day dropdown set to OFF, when
 * the employee then has two or more OFF days, stores the row, paycode and day number in static
 * fields of clsFunction and emits a browser confirm that posts back to Page_Load; a refusal calls
 * CancelData, which reads those fields to put back the shift stored in tblTimeRegister. Saving
 * goes through clsRoster.UpdateShift for each of the seven days. With chkUpdateAllFutureShifts
 * checked, btnUpdate_Click also replaces the employee's seven weekday rows in tblShiftRoster.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Text;

public partial class Roster_EmployeeRoster : System.Web.UI.Page
{
    /// <summary>
    /// Maps each shift code to its "HH:mm - HH:mm" timing text; LoadShiftInHasTable replaces it
    /// with a new table each time it runs.
    /// </summary>
    Hashtable hashtable = new Hashtable();
    protected string isChangeShift = "N";
    private string IsConfirm = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        // The page object is rebuilt on every request, so the prompt flag and message are set here
        // on each request; the dropdown change handlers run later in the same request and read
        // both values when they build the confirm script.
        IsConfirmNeeded = true;
        ConfirmMessage = "More then one OFF found. Are you sure to continue ?";
        // Asking for a postback reference makes ASP.NET emit the client __doPostBack function,
        // which the confirm script calls even when no control on the page would otherwise need it.
        ClientScript.GetPostBackEventReference(this, string.Empty);
        // Every later step reads the signed-in user's session values, so a request without
        // UserPaycode is sent to the start page and goes no further.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        // On the first request only, the range is set to today through today plus six in
        // yyyy-MM-dd form, which is the exact seven-day span ValidateForm demands and the format
        // OnRowDataBound splits on '-'. The grid is bound before the legend labels are filled.
        if (IsPostBack == false)
        {
            txtFromDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            txtToDate.Text = DateTime.Now.AddDays(6).ToString("yyyy-MM-dd");
            
            btnGetData_Click(null, null);
            LoadShiftInHasTable();
            // For Employee logins the update button is enabled only for level heads; for other
            // login types it keeps the state set in the markup.
            if (Session["LoginType"].ToString() == "Employee")
            {
                if (Session["IsLevelHead"].ToString() == "Y")
                {
                    btnUpdate.Enabled = true;
                }
                else
                {
                    btnUpdate.Enabled = false;
                }
            }
        }
        // These constants name the __EVENTTARGET and __EVENTARGUMENT form fields that __doPostBack
        // fills; an empty string stands in when a field is absent, so the switch matches no case.
        string srcid = Request[postEventSourceID] ?? string.Empty;
        string value = Request[postEventArgumentID] ?? string.Empty;

        switch (srcid)
        {
            // The confirm script posts back with this target and the browser's confirm result,
            // sent as "true" or "false", which Convert.ToBoolean parses. On true the new OFF is
            // kept and nothing else is needed; on false CancelData puts back the stored shift for
            // the day that raised the prompt.
            case "UserConfirmationPostBack":
                bool confirm = Convert.ToBoolean(value);
                if (confirm)
                {
                    return;
                }
                else
                {
                    CancelData();
                }
                break;
        }
    }

    private DataSet GetData(string query, params SqlParameter[] parameters)
    {
        string conString =
            ConfigurationManager.ConnectionStrings
                ["CustomerDataConnectionString"].ConnectionString;

        SqlCommand cmd = new SqlCommand(query);
        cmd.Parameters.AddRange(parameters);
        using (SqlConnection con = new SqlConnection(conString))
        {
            using (SqlDataAdapter sda = new SqlDataAdapter())
            {
                cmd.Connection = con;
                sda.SelectCommand = cmd;
                using (DataSet ds = new DataSet())
                {
                    sda.Fill(ds);
                    return ds;
                }
            }
        }
    }

    protected void OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        // The header row takes its dates from the two text boxes, split on '-' into year, month
        // and day, so both must hold yyyy-MM-dd text. The first three columns keep their markup
        // headers.
        if (e.Row.RowType == DataControlRowType.Header)
        {
            DateTime fromDate = new DateTime(
                int.Parse(txtFromDate.Text.Split('-')[0].Trim()),
                int.Parse(txtFromDate.Text.Split('-')[1].Trim()),
                int.Parse(txtFromDate.Text.Split('-')[2].Trim()));

            DateTime toDate = new DateTime(
                int.Parse(txtToDate.Text.Split('-')[0].Trim()),
                int.Parse(txtToDate.Text.Split('-')[1].Trim()),
                int.Parse(txtToDate.Text.Split('-')[2].Trim()));

            int i = 3;
            // With To six days after From, which ValidateForm enforces, the loop runs seven times
            // and writes cells 3 through 9; for example a From day that is a Monday gives cell 3
            // the text "dd-MMM (Mon)" and cell 9 the following Sunday with "(Sun)".
            while (fromDate <= toDate)
            {
                e.Row.Cells[i].Text = fromDate.ToString("dd-MMM") + " (" + fromDate.DayOfWeek.ToString().Substring(0, 3) + ")";
                i += 1;
                fromDate = fromDate.AddDays(1);
            }
        }

        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            // The shift list is read once per data row and bound to all eight dropdowns in that
            // row, so each list holds the same codes in the same order.
            DataSet ds = GetData("SELECT Shift FROM tblShiftMaster");
            DropDownList ddl;

            // Index 0 finds the whole-week dropdown "ddlCountries" with no suffix; indexes 1 to 7
            // find "ddlCountries1" to "ddlCountries7", one per day. Every list gets "OFF" inserted
            // at position 0 after binding, ahead of the shift codes.
            for (int i = 0; i <= 7; i++)
            {
                ddl = e.Row.FindControl("ddlCountries" + (i == 0 ? "" : i.ToString())) as DropDownList;

                ddl.DataSource = ds;
                ddl.DataTextField = "Shift";
                ddl.DataValueField = "Shift";

                ddl.DataBind();
                ddl.Items.Insert(0, new ListItem("OFF"));

                DateTime dt = DateTime.Parse(txtFromDate.Text);

                // The employee's paycode is taken from the first cell, so the grid's first column
                // must render Paycode as plain text.
                string Paycode = e.Row.Cells[0].Text.Trim();

                if (i > 0)
                {
                    // Day dropdown i stands for From plus (i - 1) days; for example i = 3 asks for
                    // the shift on From plus 2. A blank result leaves the first item, OFF,
                    // selected.
                    string shift = clsRoster.GetShiftByPaycodeDate(Paycode, dt.AddDays(i - 1).ToString("yyyy-MM-dd"));

                    if (shift.Trim() != "")
                    {
                        // The returned code is looked up as returned, without trimming, so it must
                        // equal a tblShiftMaster code exactly to be found.
                        ddl.Items.FindByValue(shift).Selected = true;
                    }
                }
                else
                {
                    // The whole-week list gets "Select" ahead of "OFF", so it reads Select, OFF,
                    // then the shift codes, starts on Select and is shown in red; Selection_Change
                    // treats "Select" as no choice.
                    ddl.Items.Insert(0, new ListItem("Select"));
                    ddl.SelectedIndex = 0;
                    ddl.ForeColor = System.Drawing.Color.Red;
                }
            }

            Button AddButton = e.Row.FindControl("AddButton") as Button;
            // The variable is pointed back at the whole-week dropdown; for Employee logins it is
            // enabled only for level heads, and other login types keep the markup setting.
            ddl = e.Row.FindControl("ddlCountries") as DropDownList;

            if (Session["LoginType"].ToString() == "Employee")
            {
                if (Session["IsLevelHead"].ToString() == "Y")
                {
                    ddl.Enabled = true;
                }
                if (Session["IsLevelHead"].ToString() != "Y")
                {
                    ddl.Enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Saves one row: the command argument is an index into GridView1.Rows, and each of the seven
    /// day dropdowns is written for From plus (day - 1) with the future-shift flag as "Y" or "N".
    /// Unlike btnUpdate_Click, it leaves tblShiftRoster alone and always shows a success alert.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "UpdateShift")
        {
            int rowIndex = Convert.ToInt32(e.CommandArgument);

            GridViewRow selectedRow = GridView1.Rows[rowIndex];

            for (int i = 1; i <= 7; i++)
            {
                DropDownList ddlShift = (selectedRow.FindControl("ddlCountries" + i.ToString()) as DropDownList);

                clsRoster.UpdateShift(selectedRow.Cells[0].Text,
                            DateTime.Parse(txtFromDate.Text).AddDays(i - 1).ToString("yyyy-MM-dd"), ddlShift.Text, chkUpdateAllFutureShifts.Checked ? "Y" : "N");
            }

            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Shift Updated Successfully.');", true);
        }
    }

    /// <summary>
    /// Accepts only a To date exactly six days after From; for example From D and To D plus 7
    /// fails, shows an alert and returns false, so btnGetData_Click does not rebind the grid.
    /// </summary>
    private bool ValidateForm()
    {
        if (DateTime.Parse(txtToDate.Text) != DateTime.Parse(txtFromDate.Text).AddDays(6))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Wrong Date Selection for From and To Date. Date range should be 1 week.');", true);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Reads every tblShiftMaster row in the order returned. StartTime and EndTime are converted
    /// through clsFunction.StringToDateddMMyyyy and cut to HH:mm, and the code and timing go into
    /// the table and into the next legend slot.
    /// </summary>
    private void LoadShiftInHasTable()
    {
        string strShiftTiming = "";

        string str = "Select * from tblShiftMaster";

        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, str);
        // A new table is made on every call, because Hashtable.Add throws on a key already
        // present; a code repeated inside tblShiftMaster still throws during a single load.
        hashtable = new Hashtable();
        int i = 1;

        while (dr.Read())
        {
            strShiftTiming = clsFunction.StringToDateddMMyyyy(dr["StartTime"].ToString()).ToString("HH:mm")
                + " - "
                + clsFunction.StringToDateddMMyyyy(dr["EndTime"].ToString()).ToString("HH:mm");

            hashtable.Add(dr["Shift"].ToString(), strShiftTiming);

            // The counter is the 1-based legend slot. Slots 1 to 30 each have a code label, a time
            // label and the lblSep and lblDis labels, all made visible; rows past the thirtieth
            // match no case and reach only the table.
            switch (i)
            {
                case 1:
                    lblShiftCode1.Text = dr["Shift"].ToString();
                    lblShiftTime1.Text = strShiftTiming;

                    lblShiftTime1.Visible =
                        lblSep1.Visible =
                        lblDis1.Visible =
                        lblShiftCode1.Visible = true;
                    break;
                case 2:
                    lblShiftCode2.Text = dr["Shift"].ToString();
                    lblShiftTime2.Text = strShiftTiming;

                    lblShiftTime2.Visible =
                        lblSep2.Visible =
                        lblDis2.Visible =
                        lblShiftCode2.Visible = true;
                    break;
                case 3:
                    lblShiftCode3.Text = dr["Shift"].ToString();
                    lblShiftTime3.Text = strShiftTiming;

                    lblShiftTime3.Visible =
                        lblSep3.Visible =
                        lblDis3.Visible =
                        lblShiftCode3.Visible = true;
                    break;
                case 4:
                    lblShiftCode4.Text = dr["Shift"].ToString();
                    lblShiftTime4.Text = strShiftTiming;

                    lblShiftTime4.Visible =
                        lblSep4.Visible =
                        lblDis4.Visible =
                        lblShiftCode4.Visible = true;

                    break;
                case 5:
                    lblShiftCode5.Text = dr["Shift"].ToString();
                    lblShiftTime5.Text = strShiftTiming;

                    lblShiftTime5.Visible =
                        lblSep5.Visible =
                        lblDis5.Visible =
                        lblShiftCode5.Visible = true;
                    break;
                case 6:
                    lblShiftCode6.Text = dr["Shift"].ToString();
                    lblShiftTime6.Text = strShiftTiming;

                    lblShiftTime6.Visible =
                        lblSep6.Visible =
                        lblDis6.Visible =
                        lblShiftCode6.Visible = true;

                    break;
                case 7:
                    lblShiftCode7.Text = dr["Shift"].ToString();
                    lblShiftTime7.Text = strShiftTiming;

                    lblShiftTime7.Visible =
                        lblSep7.Visible =
                        lblDis7.Visible =
                        lblShiftCode7.Visible = true;
                    break;
                case 8:
                    lblShiftCode8.Text = dr["Shift"].ToString();
                    lblShiftTime8.Text = strShiftTiming;

                    lblShiftTime8.Visible =
                        lblSep8.Visible =
                        lblDis8.Visible =
                        lblShiftCode8.Visible = true;

                    break;
                case 9:
                    lblShiftCode9.Text = dr["Shift"].ToString();
                    lblShiftTime9.Text = strShiftTiming;

                    lblShiftTime9.Visible =
                        lblSep9.Visible =
                        lblDis9.Visible =
                        lblShiftCode9.Visible = true;
                    break;
                case 10:
                    lblShiftCode10.Text = dr["Shift"].ToString();
                    lblShiftTime10.Text = strShiftTiming;

                    lblShiftTime10.Visible =
                        lblSep10.Visible =
                        lblDis10.Visible =
                        lblShiftCode10.Visible = true;

                    break;
                case 11:
                    lblShiftCode11.Text = dr["Shift"].ToString();
                    lblShiftTime11.Text = strShiftTiming;

                    lblShiftTime11.Visible =
                        lblSep11.Visible =
                        lblDis11.Visible =
                        lblShiftCode11.Visible = true;
                    break;
                case 12:
                    lblShiftCode12.Text = dr["Shift"].ToString();
                    lblShiftTime12.Text = strShiftTiming;

                    lblShiftTime12.Visible =
                        lblSep12.Visible =
                        lblDis12.Visible =
                        lblShiftCode12.Visible = true;

                    break;
                case 13:
                    lblShiftCode13.Text = dr["Shift"].ToString();
                    lblShiftTime13.Text = strShiftTiming;

                    lblShiftTime13.Visible =
                        lblSep13.Visible =
                        lblDis13.Visible =
                        lblShiftCode13.Visible = true;
                    break;
                case 14:
                    lblShiftCode14.Text = dr["Shift"].ToString();
                    lblShiftTime14.Text = strShiftTiming;

                    lblShiftTime14.Visible =
                        lblSep14.Visible =
                        lblDis14.Visible =
                        lblShiftCode14.Visible = true;
                    break;
                case 15:
                    lblShiftCode15.Text = dr["Shift"].ToString();
                    lblShiftTime15.Text = strShiftTiming;

                    lblShiftTime15.Visible =
                        lblSep15.Visible =
                        lblDis15.Visible =
                        lblShiftCode15.Visible = true;

                    break;
                case 16:
                    lblShiftCode16.Text = dr["Shift"].ToString();
                    lblShiftTime16.Text = strShiftTiming;

                    lblShiftTime16.Visible =
                        lblSep16.Visible =
                        lblDis16.Visible =
                        lblShiftCode16.Visible = true;

                    break;
                case 17:
                    lblShiftCode17.Text = dr["Shift"].ToString();
                    lblShiftTime17.Text = strShiftTiming;

                    lblShiftTime17.Visible =
                        lblSep17.Visible =
                        lblDis17.Visible =
                        lblShiftCode17.Visible = true;
                    break;
                case 18:
                    lblShiftCode18.Text = dr["Shift"].ToString();
                    lblShiftTime18.Text = strShiftTiming;

                    lblShiftTime18.Visible =
                        lblSep18.Visible =
                        lblDis18.Visible =
                        lblShiftCode18.Visible = true;
                    break;
                case 19:
                    lblShiftCode19.Text = dr["Shift"].ToString();
                    lblShiftTime19.Text = strShiftTiming;

                    lblShiftTime19.Visible =
                        lblSep19.Visible =
                        lblDis19.Visible =
                        lblShiftCode19.Visible = true;

                    break;
                case 20:
                    lblShiftCode20.Text = dr["Shift"].ToString();
                    lblShiftTime20.Text = strShiftTiming;

                    lblShiftTime20.Visible =
                        lblSep20.Visible =
                        lblDis20.Visible =
                        lblShiftCode20.Visible = true;

                    break;
                case 21:
                    lblShiftCode21.Text = dr["Shift"].ToString();
                    lblShiftTime21.Text = strShiftTiming;

                    lblShiftTime21.Visible =
                        lblSep21.Visible =
                        lblDis21.Visible =
                        lblShiftCode21.Visible = true;
                    break;
                case 22:
                    lblShiftCode22.Text = dr["Shift"].ToString();
                    lblShiftTime22.Text = strShiftTiming;

                    lblShiftTime22.Visible =
                        lblSep22.Visible =
                        lblDis22.Visible =
                        lblShiftCode22.Visible = true;

                    break;
                case 23:
                    lblShiftCode23.Text = dr["Shift"].ToString();
                    lblShiftTime23.Text = strShiftTiming;

                    lblShiftTime23.Visible =
                        lblSep23.Visible =
                        lblDis23.Visible =
                        lblShiftCode23.Visible = true;
                    break;
                case 24:
                    lblShiftCode24.Text = dr["Shift"].ToString();
                    lblShiftTime24.Text = strShiftTiming;

                    lblShiftTime24.Visible =
                        lblSep24.Visible =
                        lblDis24.Visible =
                        lblShiftCode24.Visible = true;
                    break;
                case 25:
                    lblShiftCode25.Text = dr["Shift"].ToString();
                    lblShiftTime25.Text = strShiftTiming;

                    lblShiftTime25.Visible =
                        lblSep25.Visible =
                        lblDis25.Visible =
                        lblShiftCode25.Visible = true;

                    break;
                case 26:
                    lblShiftCode26.Text = dr["Shift"].ToString();
                    lblShiftTime26.Text = strShiftTiming;

                    lblShiftTime26.Visible =
                        lblSep26.Visible =
                        lblDis26.Visible =
                        lblShiftCode26.Visible = true;

                    break;
                case 27:
                    lblShiftCode27.Text = dr["Shift"].ToString();
                    lblShiftTime27.Text = strShiftTiming;

                    lblShiftTime27.Visible =
                        lblSep27.Visible =
                        lblDis27.Visible =
                        lblShiftCode27.Visible = true;
                    break;
                case 28:
                    lblShiftCode28.Text = dr["Shift"].ToString();
                    lblShiftTime28.Text = strShiftTiming;

                    lblShiftTime28.Visible =
                        lblSep28.Visible =
                        lblDis28.Visible =
                        lblShiftCode28.Visible = true;

                    break;
                case 29:
                    lblShiftCode29.Text = dr["Shift"].ToString();
                    lblShiftTime29.Text = strShiftTiming;

                    lblShiftTime29.Visible =
                        lblSep29.Visible =
                        lblDis29.Visible =
                        lblShiftCode29.Visible = true;
                    break;
                case 30:
                    lblShiftCode30.Text = dr["Shift"].ToString();
                    lblShiftTime30.Text = strShiftTiming;

                    lblShiftTime30.Visible =
                        lblSep30.Visible =
                        lblDis30.Visible =
                        lblShiftCode30.Visible = true;
                    break;
            }

            i += 1;
        }
        // The reader is closed once every row has been read.
        dr.Close();
    }

    /// <summary>
    /// Moves both dates forward seven days and rebinds; because both move by the same amount, the
    /// six-day gap ValidateForm checks is kept.
    /// </summary>
    protected void ChangeNextWeek(object sender, EventArgs e)
    {
        DateTime dtCurrentDate;

        dtCurrentDate = DateTime.Parse(txtFromDate.Text);
        dtCurrentDate = dtCurrentDate.AddDays(7);
        txtFromDate.Text = dtCurrentDate.ToString("yyyy-MM-dd");
        dtCurrentDate = DateTime.Parse(txtToDate.Text);
        dtCurrentDate = dtCurrentDate.AddDays(7);
        txtToDate.Text = dtCurrentDate.ToString("yyyy-MM-dd");
        btnGetData_Click(null, null);
    }

    /// <summary>
    /// Moves both dates back seven days and rebinds, keeping the six-day gap in the same way as
    /// ChangeNextWeek.
    /// </summary>
    protected void ChangePrivWeek(object sender, EventArgs e)
    {
        DateTime dtCurrentDate;

        dtCurrentDate = DateTime.Parse(txtFromDate.Text);
        dtCurrentDate = dtCurrentDate.AddDays(-7);
        txtFromDate.Text = dtCurrentDate.ToString("yyyy-MM-dd");
        dtCurrentDate = DateTime.Parse(txtToDate.Text);
        dtCurrentDate = dtCurrentDate.AddDays(-7);
        txtToDate.Text = dtCurrentDate.ToString("yyyy-MM-dd");
        btnGetData_Click(null, null);
    }

    /// <summary>
    /// Lists employees joined to their department, keeping anyone whose LeavingDate is null or on
    /// or after the From date, with an empty Shift column for the grid. Binding raises
    /// OnRowDataBound for the header and for each row, which fills the dates and dropdowns.
    /// </summary>
    protected void btnGetData_Click(object sender, EventArgs e)
    {
        string strQuery = "";

        if (ValidateForm())
        {
            strQuery = "SELECT Paycode, EmpName,'' as [Shift], DepartmentName FROM tblEmployee, tblDepartment where tblEmployee.DepartmentCode = tblDepartment.DepartmentCode and ( LeavingDate>=@FromDate or LeavingDate is null ) ";

            // For Employee logins a level head sees the paycodes in the session value
            // LevelHeadUnderPaycodeForRoster, which is joined into the SQL text as it stands and
            // so must already be a parenthesized list; any other employee sees only their own
            // paycode.
            if (Session["LoginType"].ToString() == "Employee")
            {
                if (Session["IsLevelHead"].ToString() == "Y")
                {
                    strQuery += " and tblEmployee.Paycode in " + Session["LevelHeadUnderPaycodeForRoster"];
                }
                else
                {
                    strQuery += " and tblEmployee.Paycode =  @UserPaycode";
                }
                
            }

            // The sort column comes from the radio buttons: Paycode when rbtnPaycode is checked,
            // otherwise DepartmentName.
            strQuery = strQuery + " Order By " + (rbtnPaycode.Checked ? "Paycode" : "DepartmentName");

            // @FromDate is passed as the text box string for SQL Server to convert; @UserPaycode
            // is passed every time, including when the query has no use for it.
            GridView1.DataSource = GetData(strQuery,
                new SqlParameter("@FromDate", txtFromDate.Text),
                new SqlParameter("@UserPaycode", Convert.ToString(Session["UserPaycode"])));
            GridView1.DataBind();
        }
    }

    /// <summary>
    /// Runs when day 1's dropdown changes. The sender's parent's parent is its grid row; the
    /// paycode and row index go into clsFunction so CancelData can find the row on the next
    /// postback.
    /// </summary>
    protected void ddlShift1_SelectedIndexChanged1(object sender, EventArgs e)
    {
        DropDownList ddlShift = (DropDownList)sender;
        GridViewRow gr = (GridViewRow)ddlShift.Parent.Parent;
        int intRow = gr.RowIndex;
        DropDownList ddlTemp = (DropDownList)(gr.Cells[0].FindControl("ddlCountries1"));
        clsFunction.g_EmpRoster_strPaycode = gr.Cells[0].Text.Trim();
        clsFunction.g_intcallingRow = intRow;
        int i = 0;
        // OFF days are counted across all seven days only when this day is OFF, so moving a day
        // away from OFF never prompts. For example, day 1 and day 5 both OFF gives 2 and raises
        // the prompt.
        if (ddlTemp.Text == "OFF")
        {
            for (int count = 1; count <= 7; count++)
            {
                DropDownList ddl = (DropDownList)gr.Cells[0].FindControl("ddlCountries" + count.ToString());
                if (ddl.Text == "OFF")
                {
                    i = i + 1;
                }
            }
        }

        if (i >= 2)
        {
            // The day number is recorded only when the prompt is raised, and CancelData uses it to
            // find the dropdown to revert and the date to look up.
            clsFunction.g_intcallingddl = 1;

            if (IsConfirmNeeded)
            {
                StringBuilder sb = new StringBuilder();
                string cstext1 = "ConfirmationScript";
                // The message is placed between single quotes in the script, so it must not hold a
                // single quote. The confirm result is posted back under the target that Page_Load
                // looks for.
                sb.AppendFormat("var userConfirmation = window.confirm('{0}');", ConfirmMessage);
                sb.Append("__doPostBack('UserConfirmationPostBack', userConfirmation);");
                ClientScript.RegisterStartupScript(GetType(),
                    cstext1, sb.ToString(), true);
            }
        }
    }

    /// <summary>
    /// Reverts a refused change: when a day number is recorded, it finds that row's day dropdown
    /// and selects the item whose value equals the stored shift. The paycode and day number are
    /// cleared afterward in every case.
    /// </summary>
    protected void CancelData()
    {
        if (clsFunction.g_intcallingddl > 0)
        {
            GridViewRow gr = GridView1.Rows[clsFunction.g_intcallingRow];
            DropDownList ddlDrop;
            ddlDrop = (DropDownList)(gr.Cells[0].FindControl("ddlCountries" + clsFunction.g_intcallingddl.ToString()));

            ddlDrop.SelectedIndex = ddlDrop.Items.IndexOf(ddlDrop.Items.FindByValue(GetOriginalShift()));
        }
        clsFunction.g_EmpRoster_strPaycode = "";
        clsFunction.g_intcallingddl = 0;
    }

    /// <summary>
    /// Reads the shift stored in tblTimeRegister for the recorded paycode on From plus (day - 1);
    /// for example day 3 looks up From plus 2. If several rows match, the last one read wins, and
    /// with none it returns an empty string.
    /// </summary>
    private string GetOriginalShift()
    {
        string strshift = "";

        string strQuery = "Select Shift from tblTimeRegister where Paycode = @Paycode and DateOffice = @DateOffice";
        using (SqlConnection con = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
        using (SqlCommand cmd = new SqlCommand(strQuery, con))
        {
            cmd.Parameters.AddWithValue("@Paycode", clsFunction.g_EmpRoster_strPaycode ?? "");
            cmd.Parameters.AddWithValue("@DateOffice", DateTime.Parse(txtFromDate.Text).AddDays(clsFunction.g_intcallingddl - 1).ToString("yyyy-MM-dd"));
            con.Open();
            SqlDataReader dr = cmd.ExecuteReader();

            while (dr.Read())
            {
                strshift = dr[0].ToString();
            }
        }

        return strshift;
    }

    /// <summary>
    /// Same check as day 1's handler, for day 2; it records day number 2 when two or more OFF days
    /// are found.
    /// </summary>
    protected void ddlShift2_SelectedIndexChanged1(object sender, EventArgs e)
    {
        DropDownList ddlShift = (DropDownList)sender;
        GridViewRow gr = (GridViewRow)ddlShift.Parent.Parent;
        int intRow = gr.RowIndex;
        DropDownList ddlTemp = (DropDownList)(gr.Cells[0].FindControl("ddlCountries2"));
        clsFunction.g_EmpRoster_strPaycode = gr.Cells[0].Text.Trim();
        clsFunction.g_intcallingRow = intRow;
        int i = 0;
        if (ddlTemp.Text == "OFF")
        {
            for (int count = 1; count <= 7; count++)
            {
                DropDownList ddl = (DropDownList)gr.Cells[0].FindControl("ddlCountries" + count.ToString());
                if (ddl.Text == "OFF")
                {
                    i = i + 1;
                }
            }
        }
        if (i >= 2)
        {
            clsFunction.g_intcallingddl = 2;

            if (IsConfirmNeeded)
            {
                StringBuilder sb = new StringBuilder();
                string cstext2 = "ConfirmationScript";
                sb.AppendFormat("var userConfirmation = window.confirm('{0}');", ConfirmMessage);
                sb.Append("__doPostBack('UserConfirmationPostBack', userConfirmation);");
                // The script key is the same in every day handler, so for one page type only one
                // confirmation script is registered per response.
                ClientScript.RegisterStartupScript(GetType(),
                    cstext2, sb.ToString(), true);
            }
        }

    }
    /// <summary>
    /// Same check as day 1's handler, for day 3; it records day number 3 when two or more OFF days
    /// are found.
    /// </summary>
    protected void ddlShift3_SelectedIndexChanged1(object sender, EventArgs e)
    {
        DropDownList ddlShift = (DropDownList)sender;
        GridViewRow gr = (GridViewRow)ddlShift.Parent.Parent;
        int intRow = gr.RowIndex;

        DropDownList ddlTemp = (DropDownList)(gr.Cells[0].FindControl("ddlCountries3"));
        clsFunction.g_EmpRoster_strPaycode = gr.Cells[0].Text.Trim();
        clsFunction.g_intcallingRow = intRow;
        int i = 0;
        if (ddlTemp.Text == "OFF")
        {
            for (int count = 1; count <= 7; count++)
            {
                DropDownList ddl = (DropDownList)gr.Cells[0].FindControl("ddlCountries" + count.ToString());
                if (ddl.Text == "OFF")
                {
                    i = i + 1;
                }
            }
        }

        if (i >= 2)
        {
            clsFunction.g_intcallingddl = 3;

            if (IsConfirmNeeded)
            {
                StringBuilder sb = new StringBuilder();

                string cstext3 = "ConfirmationScript";

                sb.AppendFormat("var userConfirmation = window.confirm('{0}');", ConfirmMessage);
                sb.Append("__doPostBack('UserConfirmationPostBack', userConfirmation);");
                ClientScript.RegisterStartupScript(GetType(),
                    cstext3, sb.ToString(), true);
            }
        }
    }

    /// <summary>
    /// Same check as day 1's handler, for day 4; it records day number 4, so CancelData would
    /// revert ddlCountries4 and look up From plus 3.
    /// </summary>
    protected void ddlShift4_SelectedIndexChanged1(object sender, EventArgs e)
    {
        DropDownList ddlShift = (DropDownList)sender;
        GridViewRow gr = (GridViewRow)ddlShift.Parent.Parent;
        int intRow = gr.RowIndex;
        DropDownList ddlTemp = (DropDownList)(gr.Cells[0].FindControl("ddlCountries4"));
        clsFunction.g_EmpRoster_strPaycode = gr.Cells[0].Text.Trim();
        clsFunction.g_intcallingRow = intRow;
        int i = 0;
        if (ddlTemp.Text == "OFF")
        {
            for (int count = 1; count <= 7; count++)
            {
                DropDownList ddl = (DropDownList)gr.Cells[0].FindControl("ddlCountries" + count.ToString());
                if (ddl.Text == "OFF")
                {
                    i = i + 1;
                }
            }
        }

        if (i >= 2)
        {
            clsFunction.g_intcallingddl = 4;

            if (IsConfirmNeeded)
            {
                StringBuilder sb = new StringBuilder();

                string cstext4 = "ConfirmationScript";

                sb.AppendFormat("var userConfirmation = window.confirm('{0}');", ConfirmMessage);
                sb.Append("__doPostBack('UserConfirmationPostBack', userConfirmation);");
                ClientScript.RegisterStartupScript(GetType(),
                    cstext4, sb.ToString(), true);
            }
        }
    }

    /// <summary>
    /// Same check as day 1's handler, for day 5; it records day number 5, so CancelData would
    /// revert ddlCountries5 and look up From plus 4.
    /// </summary>
    protected void ddlShift5_SelectedIndexChanged1(object sender, EventArgs e)
    {
        DropDownList ddlShift = (DropDownList)sender;
        GridViewRow gr = (GridViewRow)ddlShift.Parent.Parent;
        int intRow = gr.RowIndex;

        DropDownList ddlTemp = (DropDownList)(gr.Cells[0].FindControl("ddlCountries5"));
        clsFunction.g_EmpRoster_strPaycode = gr.Cells[0].Text.Trim();
        clsFunction.g_intcallingRow = intRow;
        int i = 0;
        if (ddlTemp.Text == "OFF")
        {
            for (int count = 1; count <= 7; count++)
            {
                DropDownList ddl = (DropDownList)gr.Cells[0].FindControl("ddlCountries" + count.ToString());
                if (ddl.Text == "OFF")
                {
                    i = i + 1;
                }
            }
        }
        if (i >= 2)
        {
            clsFunction.g_intcallingddl = 5;

            if (IsConfirmNeeded)
            {
                StringBuilder sb = new StringBuilder();

                string cstext5 = "ConfirmationScript";

                sb.AppendFormat("var userConfirmation = window.confirm('{0}');", ConfirmMessage);
                sb.Append("__doPostBack('UserConfirmationPostBack', userConfirmation);");
                ClientScript.RegisterStartupScript(GetType(),
                    cstext5, sb.ToString(), true);
            }
        }
    }

    /// <summary>
    /// Same check as day 1's handler, for day 6; it records day number 6, so CancelData would
    /// revert ddlCountries6 and look up From plus 5.
    /// </summary>
    protected void ddlShift6_SelectedIndexChanged1(object sender, EventArgs e)
    {
        DropDownList ddlShift = (DropDownList)sender;
        GridViewRow gr = (GridViewRow)ddlShift.Parent.Parent;
        int intRow = gr.RowIndex;

        DropDownList ddlTemp = (DropDownList)(gr.Cells[0].FindControl("ddlCountries6"));
        clsFunction.g_EmpRoster_strPaycode = gr.Cells[0].Text.Trim();
        clsFunction.g_intcallingRow = intRow;
        int i = 0;
        if (ddlTemp.Text == "OFF")
        {
            for (int count = 1; count <= 7; count++)
            {
                DropDownList ddl = (DropDownList)gr.Cells[0].FindControl("ddlCountries" + count.ToString());
                if (ddl.Text == "OFF")
                {
                    i = i + 1;
                }
            }
        }

        if (i >= 2)
        {
            clsFunction.g_intcallingddl = 6;

            if (IsConfirmNeeded)
            {
                StringBuilder sb = new StringBuilder();
                string cstext6 = "ConfirmationScript";
                sb.AppendFormat("var userConfirmation = window.confirm('{0}');", ConfirmMessage);
                sb.Append("__doPostBack('UserConfirmationPostBack', userConfirmation);");
                ClientScript.RegisterStartupScript(GetType(),
                    cstext6, sb.ToString(), true);
            }
        }
    }

    /// <summary>
    /// Same check as day 1's handler, for day 7; it records day number 7, so CancelData would
    /// revert ddlCountries7 and look up From plus 6.
    /// </summary>
    protected void ddlShift7_SelectedIndexChanged1(object sender, EventArgs e)
    {
        DropDownList ddlShift = (DropDownList)sender;
        GridViewRow gr = (GridViewRow)ddlShift.Parent.Parent;
        int intRow = gr.RowIndex;
        DropDownList ddlTemp = (DropDownList)(gr.Cells[0].FindControl("ddlCountries7"));
        clsFunction.g_EmpRoster_strPaycode = gr.Cells[0].Text.Trim();
        clsFunction.g_intcallingRow = intRow;
        int i = 0;
        if (ddlTemp.Text == "OFF")
        {
            for (int count = 1; count <= 7; count++)
            {
                DropDownList ddl = (DropDownList)gr.Cells[0].FindControl("ddlCountries" + count.ToString());
                if (ddl.Text == "OFF")
                {
                    i = i + 1;
                }
            }
        }
        if (i >= 2)
        {
            clsFunction.g_intcallingddl = 7;

            if (IsConfirmNeeded)
            {
                StringBuilder sb = new StringBuilder();

                string cstext7 = "ConfirmationScript";

                sb.AppendFormat("var userConfirmation = window.confirm('{0}');", ConfirmMessage);
                sb.Append("__doPostBack('UserConfirmationPostBack', userConfirmation);");
                ClientScript.RegisterStartupScript(GetType(),
                    cstext7, sb.ToString(), true);
            }
        }
    }

    /// <summary>
    /// When the whole-week dropdown is set to OFF, a startup call to the client function myFunction
    /// is added, so that function must exist on the rendered page.
    /// </summary>
    protected void ddlShift_SelectedIndexChanged1(object sender, EventArgs e)
    {
        DropDownList ddlShift = (DropDownList)sender;
        GridViewRow gr = (GridViewRow)ddlShift.Parent.Parent;
        int intRow = gr.RowIndex;
        DropDownList ddl = (DropDownList)(gr.Cells[0].FindControl("ddlCountries"));
        if (ddl.Text == "OFF")
        {
            showShiftTiming(ddl.Text);
        }
    }

    private void showShiftTiming(string shiftCode)
    {
        ClientScript.RegisterStartupScript(this.GetType(), "Confirmation", "myFunction();", true);
    }

    /// <summary>
    /// Copies the whole-week choice into all seven day dropdowns of the same row, unless the choice
    /// is blank or "Select". Every list was bound from the same tblShiftMaster query plus OFF, so
    /// any other value is present in each day list.
    /// </summary>
    protected void Selection_Change(object sender, EventArgs e)
    {

        DropDownList ddlShift = (DropDownList)sender;
        GridViewRow gr = (GridViewRow)ddlShift.Parent.Parent;
        int intRow = gr.RowIndex;

        DropDownList ddlTemp = (DropDownList)gr.Cells[0].FindControl("ddlCountries");

        DropDownList ddlCountries1 = new DropDownList();
        ddlCountries1 = (DropDownList)gr.Cells[0].FindControl("ddlCountries1");

        if (ddlTemp.Text.Trim() != "" && ddlTemp.Text.Trim() != "Select")
        {
            // ClearSelection runs first because a DropDownList throws when a second item is marked
            // selected while another still is.
            ddlCountries1.ClearSelection();
            ddlCountries1.Items.FindByValue(ddlTemp.Text.Trim()).Selected = true;
        }

        DropDownList ddlCountries2 = new DropDownList();
        ddlCountries2 = (DropDownList)gr.Cells[0].FindControl("ddlCountries2");

        if (ddlTemp.Text.Trim() != "" && ddlTemp.Text.Trim() != "Select")
        {
            ddlCountries2.ClearSelection();
            ddlCountries2.Items.FindByValue(ddlTemp.Text.Trim()).Selected = true;
        }

        DropDownList ddlCountries3 = new DropDownList();
        ddlCountries3 = (DropDownList)gr.Cells[0].FindControl("ddlCountries3");

        if (ddlTemp.Text.Trim() != "" && ddlTemp.Text.Trim() != "Select")
        {
            ddlCountries3.ClearSelection();
            ddlCountries3.Items.FindByValue(ddlTemp.Text.Trim()).Selected = true;
        }

        DropDownList ddlCountries4 = new DropDownList();
        ddlCountries4 = (DropDownList)gr.Cells[0].FindControl("ddlCountries4");

        if (ddlTemp.Text.Trim() != "" && ddlTemp.Text.Trim() != "Select")
        {
            ddlCountries4.ClearSelection();
            ddlCountries4.Items.FindByValue(ddlTemp.Text.Trim()).Selected = true;
        }

        DropDownList ddlCountries5 = new DropDownList();
        ddlCountries5 = (DropDownList)gr.Cells[0].FindControl("ddlCountries5");

        if (ddlTemp.Text.Trim() != "" && ddlTemp.Text.Trim() != "Select")
        {
            ddlCountries5.ClearSelection();
            ddlCountries5.Items.FindByValue(ddlTemp.Text.Trim()).Selected = true;
        }

        DropDownList ddlCountries6 = new DropDownList();
        ddlCountries6 = (DropDownList)gr.Cells[0].FindControl("ddlCountries6");

        if (ddlTemp.Text.Trim() != "" && ddlTemp.Text.Trim() != "Select")
        {
            ddlCountries6.ClearSelection();
            ddlCountries6.Items.FindByValue(ddlTemp.Text.Trim()).Selected = true;
        }

        DropDownList ddlCountries7 = new DropDownList();
        ddlCountries7 = (DropDownList)gr.Cells[0].FindControl("ddlCountries7");

        if (ddlTemp.Text.Trim() != "" && ddlTemp.Text.Trim() != "Select")
        {
            ddlCountries7.ClearSelection();
            ddlCountries7.Items.FindByValue(ddlTemp.Text.Trim()).Selected = true;
        }
    }

    protected void Validate_Change(object sender, EventArgs e)
    {
        DropDownList ddlShift = (DropDownList)sender;
        GridViewRow gr = (GridViewRow)ddlShift.Parent.Parent;
        int intRow = gr.RowIndex;

        DropDownList ddlTemp = (DropDownList)gr.Cells[0].FindControl("ddlCountries");

    }

    /// <summary>
    /// Saves every row for the shown week: each of the seven day dropdowns is written through
    /// clsRoster.UpdateShift for From plus (day - 1), with the future-shift flag as "Y" or "N".
    /// </summary>
    protected void btnUpdate_Click(object sender, EventArgs e)
    {
        DropDownList ddlShift;
        int val = 0;
        string conString = System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString;
        foreach (GridViewRow row in GridView1.Rows)
        {
            // The OFF count is reset for each employee so it counts only that row's seven days.
            val = 0;
            for (int i = 1; i <= 7; i++)
            {
                ddlShift = (row.FindControl("ddlCountries" + i.ToString()) as DropDownList);
                if (ddlShift.Text == "OFF")
                {
                    val++;
                }
            }
            if (val >= 2)
            {
                string strMessage = val.ToString() + " Weekly Off For Employee - " + row.Cells[0].Text.Trim() + " / " + row.Cells[1].Text;
            }

            for (int i = 1; i <= 7; i++)
            {
                ddlShift = (row.FindControl("ddlCountries" + i.ToString()) as DropDownList);
                clsRoster.UpdateShift(row.Cells[0].Text,
                DateTime.Parse(txtFromDate.Text).AddDays(i - 1).ToString("yyyy-MM-dd"), ddlShift.Text, chkUpdateAllFutureShifts.Checked ? "Y" : "N");
            }

            // When future shifts are to be updated, all of the employee's tblShiftRoster rows are
            // deleted before the seven inserts, so after a save the table holds exactly this
            // week's seven weekday rows for that paycode.
            string strQuery = "Delete from tblShiftRoster Where Paycode = @Paycode";
            if (chkUpdateAllFutureShifts.Checked)
            {
                using (SqlConnection con = new SqlConnection(conString))
                using (SqlCommand cmd = new SqlCommand(strQuery, con))
                {
                    cmd.Parameters.AddWithValue("@Paycode", row.Cells[0].Text);
                    con.Open();
                    cmd.ExecuteNonQuery();
                }
            }

            if (chkUpdateAllFutureShifts.Checked)
            {
                for (int i = 1; i <= 7; i++)
                {
                    ddlShift = (row.FindControl("ddlCountries" + i.ToString()) as DropDownList);

                    // The insert gives values by position, so tblShiftRoster must have exactly
                    // three columns, in the order paycode, day name, shift.
                    strQuery = " Insert into tblShiftRoster Values (@Paycode "
                        + " ,@DayName "
                        + " ,@Shift) ";
                    using (SqlConnection con = new SqlConnection(conString))
                    using (SqlCommand cmd = new SqlCommand(strQuery, con))
                    {
                        cmd.Parameters.AddWithValue("@Paycode", row.Cells[0].Text);
                        // DayOfWeek enum names are always the English "Sunday" through "Saturday",
                        // whatever the culture, so a weekday name is stored rather than a date.
                        cmd.Parameters.AddWithValue("@DayName", DateTime.Parse(txtFromDate.Text).AddDays(i - 1).DayOfWeek.ToString());
                        cmd.Parameters.AddWithValue("@Shift", ddlShift.Text);
                        con.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }
        // The checkbox and the confirm extender are reset after the save, so the next save
        // rewrites tblShiftRoster only if the box is checked again.
        chkUpdateAllFutureShifts.Checked = false;
        btnUpdate_ConfirmButtonExtender.Enabled = false;
    }

    /// <summary>
    /// Sets To to From plus six before rebinding, so the seven-day check in ValidateForm passes for
    /// any valid From date.
    /// </summary>
    protected void TxtFromDate_TextChanged(object sender, EventArgs e)
    {
        txtToDate.Text = DateTime.Parse(txtFromDate.Text).AddDays(6).ToString("yyyy-MM-dd");
        btnGetData_Click(null, null);
    }

    /// <summary>
    /// The confirm extender on the update button is on exactly when the future-shift box is
    /// checked, so the extra confirmation appears only for saves that also rewrite tblShiftRoster.
    /// </summary>
    protected void chkLinked_CheckedChanged(object sender, EventArgs e)
    {
        if (chkUpdateAllFutureShifts.Checked)
        {
            btnUpdate_ConfirmButtonExtender.Enabled = true;
        }
        else
        {
            btnUpdate_ConfirmButtonExtender.Enabled = false;
        }
    }

    protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Backing field for IsConfirmNeeded, true by default; the day handlers skip the confirm script
    /// when it is false.
    /// </summary>
    private bool _isConfirmNeeded = true;
    public bool IsConfirmNeeded
    {
        get
        {
            return _isConfirmNeeded;
        }
        set
        {
            _isConfirmNeeded = value;
        }
    }
    /// <summary>
    /// Backing field for ConfirmMessage, empty by default; Page_Load sets the text that the confirm
    /// script shows.
    /// </summary>
    private string _confirmMessage = string.Empty;
    public string ConfirmMessage
    {
        get
        {
            return _confirmMessage;
        }
        set
        {
            _confirmMessage = value;
        }
    }

    protected void btnYes_Click(object sender, ImageClickEventArgs e)
    {

    }

    protected void OnConfirm(object sender, EventArgs e)
    {

    }
}
