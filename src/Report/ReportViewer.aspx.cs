/*
 * Builds a Crystal Reports attendance, leave, door-access or employee-master report from values
 * kept in the session, and shows it in the page's viewer. On the first request Page_Init reads
 * CallingForm, ReportName, Sorting and DateRange from the session. It calls GetPerfromance one or
 * more times; each call builds and runs a SQL query from those same session values. The rows are
 * merged into a ReportDataSet, the matching .rpt file is loaded and some of its text objects are
 * filled. The dataset is then bound and the document is cached in Session["Report"]. Every request
 * rebinds the viewer to that cached document, and the back link returns to the form named in
 * CallingForm.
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
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

public partial class Report_ReportViewer : System.Web.UI.Page
{
    /// <summary>
    /// The Crystal document built on this request. Once filled and bound, it is stored in
    /// Session["Report"], and later requests display that session copy instead of rebuilding.
    /// </summary>
    ReportDocument rptDoc = new ReportDocument();
    /// <summary>
    /// Receives every result set through Merge. Its tables are addressed both by index (0, 1, 2, 4,
    /// 5) and by name (InOutHeader, Employee, InOut, InOutSummary, AccessReport). SetDataSource
    /// later hands the whole set to the report in one call.
    /// </summary>
    ReportDataSet ds = new ReportDataSet();
    /// <summary>
    /// Scratch table shared by all steps of Page_Init. Each GetPerfromance call replaces the
    /// reference, so rows only reach the report through the Merge into ds that follows each call.
    /// </summary>
    DataTable dt = new DataTable();

    /// <summary>
    /// Runs on every request, postbacks included. The build happens only when the session holds no
    /// report. The last two lines always run, rebinding the viewer to whatever document the session
    /// holds.
    /// </summary>
    protected void Page_Init(object sender, EventArgs e)
    {
        // Once a document is cached, every later request in the session shows it, whatever
        // CallingForm and ReportName now contain, until Session["Report"] is removed. Nothing in
        // this page removes it. Session["CallingForm"] must be set, because ToString on a missing
        // key throws.
        if (Session["Report"] == null)
        {
            // Each report family is a separate if, tested in order against an exact string. At
            // most one family matches because CallingForm holds a single value.
            if (Session["CallingForm"].ToString() == "DailyReport")
            {
                // These four names share one query shape. GetPerfromance's default daily case adds
                // the extra filter for Present, Absent or Late Arrival, and adds none for Daily
                // Performance.
                if (Session["ReportName"].ToString() == "Daily Performance" || Session["ReportName"].ToString() == "Present" || Session["ReportName"].ToString() == "Absent" || Session["ReportName"].ToString() == "Late Arrival")
                {
                    #region "DAILY PERFORMANCE"
                    
                    dt.TableName = "Perfromance";
                    // ReportName is passed as the query key, so these four names reach the default
                    // branch of the daily switch in GetPerfromance.
                    dt = GetPerfromance(Session["ReportName"].ToString());
                    // Merge appends the query rows to the first table of the dataset, which the
                    // daily, monthly and yearly performance reports all read.
                    ds.Tables[0].Merge( dt);
                    
                    // The .rpt file is loaded only when Sorting is Paycode, and the text-object
                    // lookups below read from whatever document was loaded here.
                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/CRDailyPerformance.rpt"));     

                    // Section1 of the loaded report must hold a text object named txtReportName.
                    // The cast assumes it is a TextObject.
                    TextObject txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section1"].ReportObjects["txtReportName"];

                    // The title is the report kind plus DateRange with every single quote removed.
                    // A DateRange stored as a quoted SQL literal such as 'D' is therefore shown as
                    // plain D.
                    if (Session["ReportName"].ToString() == "Daily Performance")
                        txtobj.Text = "DAILY PERFORMANCE REPORT - " + Session["DateRange"].ToString().Replace("'", "");

                    if (Session["ReportName"].ToString() == "Present")
                        txtobj.Text = "PRESENT REPORT - " + Session["DateRange"].ToString().Replace("'", "");

                    if (Session["ReportName"].ToString() == "Absent")
                        txtobj.Text = "ABSENT REPORT - " + Session["DateRange"].ToString().Replace("'", "");

                    if (Session["ReportName"].ToString() == "Late Arrival")
                        txtobj.Text = "LATE ARRIVAL REPORT - " + Session["DateRange"].ToString().Replace("'", "");
                    #endregion
                }
                // Daily In Out is assembled from four tables: column headers, the employee list,
                // raw punches of the day and a per-employee summary.
                if (Session["ReportName"].ToString() == "In Out")
                {
                    #region "IN OUT"
                    // This header table is built in code, not queried. It holds one column,
                    // PHeader, that the report can use as column captions.
                    dt.TableName = "InOutHeader";
                    dt.Columns.Add("PHeader");
                    DataRow dr;
                    // Each pass adds two rows, so the table ends with 40 rows in the order In1,
                    // Out1, In2, Out2 … In20, Out20. For example, i = 1 adds In1 then Out1, and i
                    // = 20 adds In20 then Out20.
                    for (int i = 1;i<=20;i++)
                    {
                        dr = dt.NewRow();
                        dr[0] = "In" + i.ToString();
                        dt.Rows.Add(dr);

                        dr = dt.NewRow();
                        dr[0] = "Out" + i.ToString();
                        dt.Rows.Add(dr);
                    }
                    // Merged by name, so the dataset must contain a table called InOutHeader.
                    ds.Tables["InOutHeader"].Merge(dt);
                    
                    dt.TableName = "Employee";
                    // Loads the employee header rows using the "In Out" query key, which selects
                    // employee details and applies the user's selection filter and login
                    // restrictions.
                    dt = GetPerfromance(Session["ReportName"].ToString());
                    ds.Tables["Employee"].Merge(dt);
                    
                    dt.TableName = "InOut";
                    // The key becomes "In OutSub", which returns every raw punch on the selected
                    // day, with DateOffice set to the punch time truncated to midnight.
                    dt = GetPerfromance(Session["ReportName"].ToString() + "Sub");
                    ds.Tables["InOut"].Merge(dt);

                    dt.TableName = "InOutSummary";
                    // The key becomes "In OutSummary", which returns one row per employee with
                    // DateOffice and both durations set to the placeholder '00:00'.
                    dt = GetPerfromance(Session["ReportName"].ToString() + "Summary");
                    ds.Tables["InOutSummary"].Merge(dt);

                    // Replaces the '00:00' placeholders row by row. clsGetData computes the in and
                    // out durations from the row's Paycode and DateOffice, both passed as strings.
                    for (int i = 0; i < ds.Tables["InOutSummary"].Rows.Count;i++)
                    {
                        ds.Tables["InOutSummary"].Rows[i]["InDuration"] = clsGetData.GetInDuration(ds.Tables["InOutSummary"].Rows[i]["Paycode"].ToString(), ds.Tables["InOutSummary"].Rows[i]["DateOffice"].ToString());
                        ds.Tables["InOutSummary"].Rows[i]["OutDuration"] = clsGetData.GetOutDuration(ds.Tables["InOutSummary"].Rows[i]["Paycode"].ToString(), ds.Tables["InOutSummary"].Rows[i]["DateOffice"].ToString());
                    }
                    // The In Out report file is loaded only for Paycode sorting. It reads the four
                    // tables merged above.
                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/Daily/InOut/CRDailyInOut.rpt"));
                    #endregion
                }
            }

            // All monthly report names share one query, which filters only Present Register and
            // Absent Register. The branches below differ only in which .rpt file they load.
            if (Session["CallingForm"].ToString() == "MonthlyReport")
            {
                #region "MONTHLY REPORT"

                dt.TableName = "Perfromance";
                dt = GetPerfromance(Session["ReportName"].ToString());
                // Monthly rows go to the same first table as the daily performance rows, so the
                // monthly .rpt files read the same table layout.
                ds.Tables[0].Merge(dt);

                // Each report name is paired with an inner Sorting check, so a non-Paycode sort
                // loads no file for that name.
                if (Session["ReportName"].ToString() == "Monthly Performance" || Session["ReportName"].ToString() == "Present Register" || Session["ReportName"].ToString() == "Absent Register")
                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/CRMonthlyPerformance.rpt"));
                
                if (Session["ReportName"].ToString() == "Muster Roll")
                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/Monthly/MusterRoll/CRMonthlyMusterRoll.rpt"));

                if (Session["ReportName"].ToString() == "Swipe Detail")
                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/Monthly/SwipeDetail/CRSwipe.rpt"));

                if (Session["ReportName"].ToString() == "OT Register")
                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/Monthly/OTRegister/CRSwipe.rpt"));

                #endregion

            }

            // Leave reports use several tables: 1 for per-leave-type cards and registers, 2 for
            // ledger totals, and 5 for register detail lines.
            if (Session["CallingForm"].ToString() == "LeaveReport")
            {
                #region "LEAVE REPORT"

                // A leave card has one row per employee and leave type. The query returns zero
                // placeholders that the loop below overwrites.
                if (Session["ReportName"].ToString() == "Leave Card")
                {
                    dt.TableName = "LeaveCard";
                    dt = GetPerfromance(Session["ReportName"].ToString());
                    ds.Tables[1].Merge(dt);

                    // Each row makes four calls to clsLeaveProcess.GetLeaveBalanceFromDB for
                    // Accured, Consumed, Encash and Balance. Each call passes the row's trimmed
                    // Paycode and LeaveField and the year from DateRange with quotes removed. The
                    // returned value is turned into a string and parsed as a decimal, so a
                    // non-numeric return throws a FormatException. A DateRange that is not an
                    // integer throws in int.Parse.
                    for (int i = 0; i < ds.Tables[1].Rows.Count; i++)
                    {
                        ds.Tables[1].Rows[i]["Accured"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Accured").ToString());
                        ds.Tables[1].Rows[i]["Consumed"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Consumed").ToString());
                        ds.Tables[1].Rows[i]["Encash"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Encash").ToString());
                        ds.Tables[1].Rows[i]["Balance"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Balance").ToString());
                    }

                    // The leave card file is loaded only for Paycode sorting. The header lookup
                    // that follows reads the document loaded here.
                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/CRLeaveCard.rpt"));

                    // Section2 must contain a text object named txtLeaveYear. It receives the year
                    // text held in clsFunction.l_PrintYear.
                    TextObject txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["txtLeaveYear"];
                    txtobj.Text = clsFunction.l_PrintYear;
                }

                // Same per-row fill as the leave card, plus last year's balance, an encashment
                // remark, and a detail sub-table of leave transactions.
                if (Session["ReportName"].ToString() == "Leave Register")
                {
                    dt.TableName = "LeaveCard";
                    dt = GetPerfromance(Session["ReportName"].ToString());
                    ds.Tables[1].Merge(dt);

                    for (int i = 0; i < ds.Tables[1].Rows.Count; i++)
                    {
                        ds.Tables[1].Rows[i]["Accured"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Accured").ToString());
                        ds.Tables[1].Rows[i]["Consumed"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Consumed").ToString());
                        ds.Tables[1].Rows[i]["Encash"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Encash").ToString());
                        ds.Tables[1].Rows[i]["Balance"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Balance").ToString());
                        // LYBalance is the Balance figure for the year before the selected one,
                        // obtained by passing year minus one to the same lookup.
                        ds.Tables[1].Rows[i]["LYBalance"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")) - 1, "Balance").ToString());
                        // The encashment remark takes its arguments in a different order from the
                        // balance lookups: paycode, year, then leave field.
                        ds.Tables[1].Rows[i]["EncashRemark"] = clsLeaveProcess.GetEncashRemark(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim());
                    
                        // Caps the carried figure at this year's accrual. For example, LYBalance
                        // 12 with Accured 8 becomes 8, while LYBalance 5 with Accured 8 stays 5.
                        // Both values are parsed from their string form as doubles.
                        if (double.Parse(ds.Tables[1].Rows[i]["LYBalance"].ToString()) > double.Parse(ds.Tables[1].Rows[i]["Accured"].ToString()))
                            ds.Tables[1].Rows[i]["LYBalance"] = ds.Tables[1].Rows[i]["Accured"];

                        // A leave type for which isLeaveFixed returns "Y" always shows zero
                        // last-year balance. This check runs after the cap, so it overrides it.
                        if (clsLeaveProcess.isLeaveFixed(ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim()) == "Y")
                            ds.Tables[1].Rows[i]["LYBalance"] = 0;
                    }

                    dt.TableName = "SubLeaveRegister";
                    // The key becomes "Leave Register Sub", which lists tblLeaveUpdate rows in the
                    // leave-year window. Session["ReportSelection"] was already cleared by the
                    // main query, so this list is not narrowed by it.
                    dt = GetPerfromance(Session["ReportName"].ToString() + " Sub");
                    // Detail lines go to the sixth table, which the register report uses alongside
                    // table 1.
                    ds.Tables[5].Merge(dt);

                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/CRLeaveRegister.rpt"));

                    TextObject txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["txtLeaveYear"];
                    txtobj.Text = clsFunction.l_PrintYear;

                    // Section2 must also hold txtOldLeaveYear, which shows the previous and
                    // current years as a span.
                    TextObject txtobj1 = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["txtOldLeaveYear"];
                    // The text is the year minus one, a dash, then characters three and four of
                    // the year. A year whose last two digits are 25 thus shows the prior full year
                    // followed by -25. A year shorter than four digits makes Substring throw.
                    txtobj1.Text = (int.Parse(Session["DateRange"].ToString().Replace("'", "")) - 1).ToString() + "-" + int.Parse(Session["DateRange"].ToString().Replace("'", "")).ToString().Substring(2,2);

                }

                // Works like Leave Register but covers leave types other than 'L'. It skips the
                // encashment remark and the old-year caption, and loads the same
                // CRLeaveRegister.rpt file.
                if (Session["ReportName"].ToString() == "Leave Register Other")
                {
                    dt.TableName = "LeaveCard";
                    dt = GetPerfromance(Session["ReportName"].ToString());
                    ds.Tables[1].Merge(dt);

                    for (int i = 0; i < ds.Tables[1].Rows.Count; i++)
                    {
                        ds.Tables[1].Rows[i]["Accured"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Accured").ToString());
                        ds.Tables[1].Rows[i]["Consumed"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Consumed").ToString());
                        ds.Tables[1].Rows[i]["Encash"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Encash").ToString());
                        ds.Tables[1].Rows[i]["Balance"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")), "Balance").ToString());
                        ds.Tables[1].Rows[i]["LYBalance"] = decimal.Parse(clsLeaveProcess.GetLeaveBalanceFromDB(ds.Tables[1].Rows[i]["Paycode"].ToString().Trim(), ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim(), int.Parse(Session["DateRange"].ToString().Replace("'", "")) - 1, "Balance").ToString());

                        // The same cap applies as in Leave Register: last year's balance can never
                        // exceed this year's accrual, and fixed leave types are then forced to
                        // zero.
                        if (double.Parse(ds.Tables[1].Rows[i]["LYBalance"].ToString()) > double.Parse(ds.Tables[1].Rows[i]["Accured"].ToString()))
                            ds.Tables[1].Rows[i]["LYBalance"] = ds.Tables[1].Rows[i]["Accured"];

                        if (clsLeaveProcess.isLeaveFixed(ds.Tables[1].Rows[i]["LeaveField"].ToString().Trim()) == "Y")
                            ds.Tables[1].Rows[i]["LYBalance"] = 0;
                    }

                    dt.TableName = "SubLeaveRegister";
                    // The key becomes "Leave Register Other Sub". GetPerfromance treats it the
                    // same way as "Leave Register Sub".
                    dt = GetPerfromance(Session["ReportName"].ToString() + " Sub");
                    ds.Tables[5].Merge(dt);

                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/CRLeaveRegister.rpt"));

                    TextObject txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["txtLeaveYear"];
                    txtobj.Text = clsFunction.l_PrintYear;
                }

                // The three ledger reports (opening, consumed and balance) share table 2 and
                // CRLeaveBalanceDetail.rpt. They differ only in their query columns and title
                // text.
                if (Session["ReportName"].ToString() == "Leave Opening")
                {
                    dt.TableName = "LeaveBalance";
                    dt = GetPerfromance(Session["ReportName"].ToString());
                    ds.Tables[2].Merge(dt);

                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/CRLeaveBalanceDetail.rpt"));

                    TextObject txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section1"].ReportObjects["txtReportName"];
                    // Sets the caption that tells the three ledger views apart in the shared
                    // layout.
                    txtobj.Text = "Opening Leave";

                    TextObject txtobj1 = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["txtLeaveYear"];
                    txtobj1.Text = clsFunction.l_PrintYear;
                }

                if (Session["ReportName"].ToString() == "Leave Consumed")
                {
                    dt.TableName = "LeaveBalance";
                    dt = GetPerfromance(Session["ReportName"].ToString());
                    ds.Tables[2].Merge(dt);

                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/CRLeaveBalanceDetail.rpt"));

                    TextObject txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section1"].ReportObjects["txtReportName"];
                    txtobj.Text = "Consumed Leave";

                    TextObject txtobj1 = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["txtLeaveYear"];
                    txtobj1.Text = clsFunction.l_PrintYear;
                }

                if (Session["ReportName"].ToString() == "Leave Balance")
                {
                    dt.TableName = "LeaveBalance";
                    dt = GetPerfromance(Session["ReportName"].ToString());
                    ds.Tables[2].Merge(dt);

                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/CRLeaveBalanceDetail.rpt"));

                    TextObject txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section1"].ReportObjects["txtReportName"];
                    txtobj.Text = "Balance Leave";

                    TextObject txtobj1 = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["txtLeaveYear"];
                    txtobj1.Text = clsFunction.l_PrintYear;
                }
            
                // Runs after one of the three ledger branches has loaded the shared report. It
                // labels the twenty leave columns L01 to L20 with their leave details.
                if (Session["ReportName"].ToString() == "Leave Opening" || Session["ReportName"].ToString() == "Leave Consumed" || Session["ReportName"].ToString() == "Leave Balance")
                {
                    TextObject txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text3"];
                    // Each text object TextN receives the detail of leave slot L(N−2): Text3 gets
                    // L01, Text4 gets L02, and so on up to Text22 with L20. This matches the L01
                    // to L20 columns returned by the ledger queries.
                    txtobj.Text = clsGetData.GetLeaveDetail("L01", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text4"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L02", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text5"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L03", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text6"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L04", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text7"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L05", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text8"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L06", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text9"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L07", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text10"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L08", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text11"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L09", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text12"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L10", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text13"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L11", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text14"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L12", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text15"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L13", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text16"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L14", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text17"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L15", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text18"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L16", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text19"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L17", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text20"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L18", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text21"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L19", "LeaveCode");

                    txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section2"].ReportObjects["Text22"];
                    txtobj.Text = clsGetData.GetLeaveDetail("L20", "LeaveCode");
                }

                #endregion
            }

            // The yearly performance query covers the whole leave or financial year derived from
            // DateRange and joins each employee's shift master. It uses the first dataset table.
            if (Session["CallingForm"].ToString() == "YearlyReport")
            {
                #region "YEARLY REPORT"

                dt.TableName = "Perfromance";
                dt = GetPerfromance(Session["ReportName"].ToString());
                ds.Tables[0].Merge(dt);

                if (Session["ReportName"].ToString() == "Yearly Performance")
                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/Yearly/Performance/CRYearlyPerformane.rpt"));

                #endregion

            }

            // Door access reports are built mostly in code. Entry and exit punches per door are
            // queried directly and paired up in memory.
            if (Session["CallingForm"].ToString() == "AccessReport")
            {
                // The key here is "InOut" with no space, which GetPerfromance routes to its
                // AccessReport switch, unlike the daily "In Out".
                if (Session["ReportName"].ToString() == "InOut") // Access InOut Report
                {
                    #region " Access INOUT Report into Crystal Report"
                    // The same 40-row In1/Out1 … In20/Out20 header table as the daily In Out
                    // report.
                    dt.TableName = "InOutHeader";
                    dt.Columns.Add("PHeader");
                    DataRow dr;
                    for (int i = 1; i <= 20; i++)
                    {
                        dr = dt.NewRow();
                        dr[0] = "In" + i.ToString();
                        dt.Rows.Add(dr);

                        dr = dt.NewRow();
                        dr[0] = "Out" + i.ToString();
                        dt.Rows.Add(dr);
                    }
                    ds.Tables["InOutHeader"].Merge(dt);

                    dt.TableName = "Employee";
                    // Loads the employees whose punches are scanned below. The loops iterate over
                    // the rows of this Employee table.
                    dt = GetPerfromance(Session["ReportName"].ToString());
                    ds.Tables["Employee"].Merge(dt);

                    // The from-date is the text before the first 'a' in DateRange, trimmed and
                    // with quotes removed. Substring reads the year at 0–3, the month at 5–6 and
                    // the day at 8–9. The date must therefore be a digit date shaped like
                    // yyyy-MM-dd, and must contain no letter 'a'.
                    string strDate = Session["DateRange"].ToString().Split('a')[0].Trim().Replace("'", "");
                    DateTime fd = new DateTime(int.Parse(strDate.Substring(0, 4)), int.Parse(strDate.Substring(5, 2)), int.Parse(strDate.Substring(8, 2)));
                    // The to-date is the text after the first 'd'. This works only when nothing
                    // before the joining word contains a 'd', as with a digit-only from-date
                    // followed by a word such as and.
                    strDate = Session["DateRange"].ToString().Split('d')[1].Trim().Replace("'", "");
                    DateTime td = new DateTime(int.Parse(strDate.Substring(0, 4)), int.Parse(strDate.Substring(5, 2)), int.Parse(strDate.Substring(8, 2)));

                    // A fresh table is needed because dt now references the Employee results just
                    // merged.
                    dt = new DataTable();
                    dt.TableName = "Access";
                    dt.Columns.Add("Paycode");
                    dt.Columns.Add("DateOffice");
                    dt.Columns.Add("MachineName");
                    dt.Columns.Add("In");
                    dt.Columns.Add("Out");
                    dt.Columns.Add("MachineID");
                    // The DateOffice column is made DateTime before any row exists, because a
                    // column's type can only be changed while the table holds no data.
                    dt.Columns[1].DataType = typeof(DateTime);

                    // Scans every day from fd to td inclusive, for every employee and for doors 1
                    // to 10, with two queries each time. Seven days and 50 employees therefore
                    // issue 7 × 50 × 10 × 2 = 7000 queries.
                    for (DateTime cd = fd; cd <= td; cd = cd.AddDays(1))
                    {
                        for (int i = 0; i < ds.Tables["Employee"].Rows.Count; i++)
                        {
                            for (int k = 1; k <= 10; k++)
                            {
                                int intIn = 1;
                                int intOut = 2;
                                string strSQL = "";

                                // Maps door k to an entry machine 2k−1 and an exit machine 2k. For
                                // example, k = 3 gives machines 5 and 6, which format with "00" as
                                // '05' and '06' for the MC_NO comparison.
                                switch (k)
                                {
                                    case 1:
                                        intIn = 1;
                                        intOut = 2;
                                        break;
                                    case 2:
                                        intIn = 3;
                                        intOut = 4;
                                        break;
                                    case 3:
                                        intIn = 5;
                                        intOut = 6;
                                        break;
                                    case 4:
                                        intIn = 7;
                                        intOut = 8;
                                        break;
                                    case 5:
                                        intIn = 9;
                                        intOut = 10;
                                        break;
                                    case 6:
                                        intIn = 11;
                                        intOut = 12;
                                        break;
                                    case 7:
                                        intIn = 13;
                                        intOut = 14;
                                        break;
                                    case 8:
                                        intIn = 15;
                                        intOut = 16;
                                        break;
                                    case 9:
                                        intIn = 17;
                                        intOut = 18;
                                        break;
                                    case 10:
                                        intIn = 19;
                                        intOut = 20;
                                        break;
                                }
                                // Selects the entry-machine punches for this employee from
                                // 00:00:00 to 23:59:59 of the current day, in time order.
                                strSQL = "Select * from Machinerawpunch where paycode = '" + ds.Tables["Employee"].Rows[i]["Paycode"].ToString().Trim() + "' and officepunch between '" + cd.ToString("yyyy-MM-dd") + " 00:00:00' and '" + cd.ToString("yyyy-MM-dd") + " 23:59:59'  and MC_NO = '" + intIn.ToString("00") + "'";
                                strSQL += " Order By officepunch";
                                // The reader is closed and disposed after its loop, before the
                                // next query for the exit machine opens another one.
                                SqlDataReader dr1 = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ToString(),
                                                                                CommandType.Text, strSQL);
                                // Each entry punch becomes its own row, labelled "Door k" with
                                // MachineID k as text. The row stores the punch's date as
                                // yyyy-MM-dd and its time as HH:mm. Out starts empty and may be
                                // filled from the exit punches below.
                                while (dr1.Read())
                                {
                                    dr = dt.NewRow();
                                    dr[0] = dr1["Paycode"].ToString();
                                    dr[1] = clsFunction.StringToDateddMMyyyy(dr1["OfficePunch"].ToString()).ToString("yyyy-MM-dd");
                                    dr[2] = "Door " + k.ToString();
                                    dr[3] = clsFunction.StringToDateddMMyyyy(dr1["OfficePunch"].ToString()).ToString("HH:mm");
                                    dr[4] = "";
                                    dr[5] = k.ToString();
                                    dt.Rows.Add(dr);
                                }
                                dr1.Close();
                                dr1.Dispose();
                                
                                // Selects the same employee and day on the exit machine of the
                                // pair, again in time order.
                                strSQL = "Select * from Machinerawpunch where paycode = '" + ds.Tables["Employee"].Rows[i]["Paycode"].ToString().Trim() + "' and officepunch between '" + cd.ToString("yyyy-MM-dd") + " 00:00:00' and '" + cd.ToString("yyyy-MM-dd") + " 23:59:59'  and MC_NO = '" + intOut.ToString("00") + "'";
                                strSQL += " Order By officepunch";
                                dr1 = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ToString(),
                                                                                CommandType.Text, strSQL);
                                
                                while (dr1.Read())
                                {
                                    // Finds this employee's entry rows for the same day and door.
                                    // MachineID is compared as text, so door 3 matches '3'.
                                    DataRow[] dr2 = dt.Select("Paycode = '" + ds.Tables["Employee"].Rows[i]["Paycode"].ToString().Trim() + "' AND DateOffice = '" + cd.ToString("yyyy-MM-dd") + "' AND MachineID = '" + k.ToString() + "'");
                                    foreach (DataRow dr3 in dr2)
                                    {
                                        // Rebuilds each entry time as the day plus the stored
                                        // HH:mm plus ":00" and compares it with the exit punch. An
                                        // exit punch is written into Out for every entry row that
                                        // started earlier than it. Because exit punches arrive in
                                        // time order, a row keeps the latest exit punch that is
                                        // later than its entry time.
                                        if (DateTime.Parse(cd.ToString("yyyy-MM-dd ") + dr3["In"].ToString() + ":00") < clsFunction.StringToDateddMMyyyy(dr1["OfficePunch"].ToString()))
                                        {
                                            dr3["Out"] = clsFunction.StringToDateddMMyyyy(dr1["OfficePunch"].ToString()).ToString("HH:mm");
                                        }
                                    }
                                    
                                }
                                dr1.Close();
                                dr1.Dispose();
                            }
                        }
                    }
                    // All paired rows go to the AccessReport table in one merge, after every day,
                    // employee and door has been processed.
                    ds.Tables["AccessReport"].Merge(dt);
                    
                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/Access/InOut/CRAccessInOut.rpt"));
                    #endregion
                }
            }

            // The employee master listing uses one query, keyed by EmployeeGeneral, and merges it
            // into the Employee table.
            if (Session["CallingForm"].ToString() == "MasterReport")
            {
                if (Session["ReportName"].ToString() == "EmployeeGeneral")  // Employee General
                {
                    dt.TableName = "Employee";
                    dt = GetPerfromance(Session["ReportName"].ToString());
                    ds.Tables["Employee"].Merge(dt);

                    if (Session["Sorting"].ToString() == "Paycode")
                        rptDoc.Load(Server.MapPath(@"../Crystal Report/Master/CRMasterEmployee.rpt"));
                }
            }

            // Leave management has no Sorting check: the report file is always loaded. The query
            // result goes to the fifth table.
            if (Session["CallingForm"].ToString() == "LeaveManagementReport")
            {

                dt.TableName = "rptLeaveReport";
                // GetPerfromance builds its query only in the block keyed by ReportName
                // "LeaveManage", since no CallingForm branch handles this form.
                dt = GetPerfromance(Session["ReportName"].ToString());
                ds.Tables[4].Merge(dt);

                rptDoc.Load(Server.MapPath(@"../Crystal Report/CRLeaveManage.rpt"));
                TextObject txtobj = (TextObject)rptDoc.ReportDefinition.Sections["Section1"].ReportObjects["txtReportName"];
                txtobj.Text = "Leave Management Report";

                // Unlike the leave reports, the year caption here sits in Section1 rather than
                // Section2.
                TextObject txtobj1 = (TextObject)rptDoc.ReportDefinition.Sections["Section1"].ReportObjects["txtLeaveYear"];
                txtobj1.Text = clsFunction.l_PrintYear;

            }
            
            // Binding happens only after every merge, so all tables are filled before the report
            // reads them.
            rptDoc.SetDataSource(ds);
            CrystalReportViewer1.HasCrystalLogo = false;
            // The filled document is cached here, and the rebinding below uses this cached copy on
            // this and later requests.
            Session.Add("Report", rptDoc);
        }
        // Runs on every request. When a report was cached earlier, the document built in this
        // request's fields stays empty and unused.
        CrystalReportViewer1.ReportSource = Session["Report"];
        CrystalReportViewer1.RefreshReport();
    }

    protected void Page_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Builds one SELECT statement from the session and the given key, runs it, and returns the
    /// first result table. Later blocks assign the command text by replacing it, so the last
    /// matching block decides the query. Most blocks append Session["ReportSelection"] and then
    /// clear it. Most also narrow the results by LoginType. Placeholders for the user's paycode and
    /// a leave field are bound as parameters just before execution.
    /// </summary>
    public DataTable GetPerfromance(string CallingMathod)
    {
        // The connection is opened inside try and closed in finally, so it is released even when
        // the query fails.
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand myCommand = new SqlCommand();
        DataSet myDs = null;
        try
        {
            myConnection.Open();

            string myCmdText = "";

            // Each calling form has its own block. Blocks are separate ifs, so only the one whose
            // name matches contributes text, apart from the final LeaveManage block.
            if (Session["CallingForm"].ToString() == "DailyReport")
            {
                #region DAILY REPORT

                switch (CallingMathod)
                {
                    #region IN OUT
                    // Employees are kept if they left on or after the selected day or have no
                    // leaving date. DateRange is inserted as an already quoted literal.
                    case "In Out":
                        {
                            myCmdText = " Select tblEmployee.Paycode, tblEmployee.PresentCardNo,  tblEmployee.EmpName, tblEmployee.Designation, tblEmployee.DateOfJoin ";
                            myCmdText += " ,tblCatagory.CatagoryName, tblDepartment.DepartmentName, tblGrade.GradeName";
                            myCmdText += " from tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                            myCmdText += " where tblEmployee.CompanyCode = tblCompany.CompanyCode";
                            myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                            myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                            myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                            myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                            myCmdText += " And (tblEmployee.LeavingDate>=" + Session["DateRange"].ToString() + " or tblEmployee.LeavingDate is null) ";
                            // The user's extra condition is appended after " and " and then
                            // cleared. Only the first query built after it is set uses it; the In
                            // OutSub and In OutSummary queries that follow run without it.
                            if (Session["ReportSelection"].ToString() != string.Empty)
                            {
                                myCmdText += " and " + Session["ReportSelection"].ToString();
                                Session["ReportSelection"] = "";
                            }

                            // A department head sees only employees whose department code is in
                            // Session["AuthDept"], which is inserted inside IN ( ).
                            if (Session["LoginType"].ToString() == "Department Head")
                            {
                                myCmdText += " and tblEmployee.DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
                            }
                            // An employee who is not a level head sees only their own rows. The
                            // @UserPaycode placeholder is bound from Session["UserPaycode"] near
                            // the end of this method.
                            if (Session["LoginType"].ToString() == "Employee" && (Session["IsLevelHead"].ToString() != "Y"))
                            {
                                myCmdText += " and tblEmployee.Paycode = @UserPaycode";
                            }
                            myCmdText += "  order by tblEmployee.Paycode";

                            break;
                        }

                    case "In OutSub":
                        {
                            // Cuts the closing quote from the quoted day and appends a time and a
                            // new quote. For example, 'D' becomes 'D 00:00:00' and 'D 23:59:59',
                            // bounding all punches of that day.
                            string fd = Session["DateRange"].ToString().Substring(0,Session["DateRange"].ToString().Length-1) + " 00:00:00'";
                            string td = Session["DateRange"].ToString().Substring(0, Session["DateRange"].ToString().Length - 1) + " 23:59:59'";

                            // DATEADD(dd, 0, DATEDIFF(dd, 0, x)) drops the time part of the punch,
                            // giving midnight of the punch day as DateOffice.
                            myCmdText = " Select MachineRawPunch.Paycode, MachineRawPunch.OfficePunch, DATEADD(dd, 0, DATEDIFF(dd, 0, MachineRawPunch.OfficePunch)) as DateOffice ";
                            myCmdText += " from MachineRawPunch, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                            myCmdText += " where tblEmployee.CompanyCode = tblCompany.CompanyCode";
                            myCmdText += " and MachineRawPunch.Paycode = tblEmployee.Paycode";
                            myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                            myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                            myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                            myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                            myCmdText += " And (tblEmployee.LeavingDate>=" + Session["DateRange"].ToString() + " or tblEmployee.LeavingDate is null) ";
                            myCmdText += " and MachineRawPunch.OfficePunch between " + fd + " and " + td + "  ";
                            break;
                        }

                    case "In OutSummary":
                        {
                            // The selected day is cast to datetime as DateOffice, and both
                            // durations start as '00:00'. Page_Init replaces them per row
                            // afterwards.
                            myCmdText = " Select tblEmployee.Paycode, Cast(" + Session["DateRange"].ToString() + " as datetime)  as DateOffice, '00:00' as InDuration , '00:00' as OutDuration ";
                            myCmdText += " from tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                            myCmdText += " where tblEmployee.CompanyCode = tblCompany.CompanyCode";
                            myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                            myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                            myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                            myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                            myCmdText += " And (tblEmployee.LeavingDate>=" + Session["DateRange"].ToString() + " or tblEmployee.LeavingDate is null) ";
                            break;
                        }
                    #endregion

                    default:
                        {
                            // Shared query for the four daily names: one time-register row per
                            // employee for the selected DateOffice. IsManual is 'Y' when any of
                            // In1Mannual, Out1Mannual, In2Mannual or Out2Mannual is 'Y', and empty
                            // otherwise.
                            myCmdText = "Select tblTimeRegister.Paycode,tblEmployee.EmpName,tblTimeRegister.ShiftAttended,tblTimeRegister.ShiftStartTime,tblTimeRegister.In1,tblTimeRegister.Out2,tblTimeRegister.HoursWorked";
                            myCmdText += " ,tblTimeRegister.status,tblTimeRegister.EarlyArrival,tblTimeRegister.LateArrival,tblTimeRegister.EarlyDeparture,tblTimeRegister.OtDuration,tblTimeRegister.DateOffice";
                            myCmdText += " ,tblTimeRegister.PresentValue,tblTimeRegister.AbsentValue,tblTimeRegister.Holiday_Value,tblTimeRegister.WO_Value, tblTimeRegister.LeaveValue, CASE WHEN tbltimeRegister.In1Mannual = 'Y' or tbltimeRegister.Out1Mannual = 'Y' or tbltimeRegister.In2Mannual  = 'Y' or tbltimeRegister.Out2Mannual = 'Y' THEN 'Y' ELSE '' END as IsManual";
                            myCmdText += " ,tblEmployee.DepartmentCode, tblDepartment.DepartmentName";
                            myCmdText += " from tblTimeRegister, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                            myCmdText += " where tblEmployee.Paycode = tblTimeRegister.Paycode  ";
                            myCmdText += " and tblEmployee.CompanyCode = tblCompany.CompanyCode";
                            myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                            myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                            myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                            myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                            myCmdText += " and tblTimeRegister.DateOffice = " + Session["DateRange"].ToString() + " ";
                            myCmdText += " And (tblEmployee.LeavingDate>=" + Session["DateRange"].ToString() + " or tblEmployee.LeavingDate is null) ";
                            // Present counts any row with PresentValue above zero, and also rows
                            // whose Status is POH or POW even when PresentValue is zero.
                            if (CallingMathod == "Present")
                            {
                                myCmdText += " and ( tblTimeRegister.PresentValue > 0 or tblTimeRegister.Status = 'POH' or tblTimeRegister.Status = 'POW' ) ";
                            }
                            if (CallingMathod == "Absent")
                            {
                                myCmdText += " and tblTimeRegister.AbsentValue > 0 ";
                            }
                            if (CallingMathod == "Late Arrival")
                            {
                                myCmdText += " and tblTimeRegister.LateArrival > 0 ";
                            }

                            if (Session["ReportSelection"].ToString() != string.Empty)
                            {
                                myCmdText += " and " + Session["ReportSelection"].ToString();
                                Session["ReportSelection"] = "";
                            }

                            if (Session["LoginType"].ToString() == "Department Head")
                            {
                                myCmdText += " and tblEmployee.DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
                            }
                            if (Session["LoginType"].ToString() == "Employee" && (Session["IsLevelHead"].ToString() != "Y"))
                            {
                                myCmdText += " and tblEmployee.Paycode = @UserPaycode";
                            }
                            myCmdText += "  order by tblEmployee.Paycode";
                            break;
                        }
                }
                #endregion
            }

            if (Session["CallingForm"].ToString() == "MonthlyReport")
            {
                #region " MONTHLY REPORT"

                // The monthly query returns the daily time-register columns plus Reason, card
                // number, designation and the division name aliased as SectionName.
                myCmdText = "Select tblTimeRegister.Paycode,tblEmployee.EmpName,tblTimeRegister.ShiftAttended,tblTimeRegister.ShiftStartTime,tblTimeRegister.In1,tblTimeRegister.Out2,tblTimeRegister.HoursWorked";
                myCmdText += " ,tblTimeRegister.status,tblTimeRegister.EarlyArrival,tblTimeRegister.LateArrival,tblTimeRegister.EarlyDeparture,tblTimeRegister.OtDuration,tblTimeRegister.DateOffice";
                myCmdText += " ,tblTimeRegister.PresentValue,tblTimeRegister.AbsentValue,tblTimeRegister.Holiday_Value,tblTimeRegister.WO_Value, tblTimeRegister.LeaveValue";
                myCmdText += " ,tblEmployee.DepartmentCode, tblDepartment.DepartmentName, CASE WHEN tbltimeRegister.In1Mannual = 'Y' or tbltimeRegister.Out1Mannual = 'Y' or tbltimeRegister.In2Mannual  = 'Y' or tbltimeRegister.Out2Mannual = 'Y' THEN 'Y' ELSE '' END as IsManual";
                myCmdText += " ,tblTimeRegister.Reason, tblEmployee.PresentCardNo, tblEmployee.Designation, tblDivision.DivisionName as SectionName ";
                myCmdText += " from tblTimeRegister, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                myCmdText += " where tblEmployee.Paycode = tblTimeRegister.Paycode  ";
                myCmdText += " and tblEmployee.CompanyCode = tblCompany.CompanyCode";
                myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                // DateRange is written directly after between, so for monthly reports it must hold
                // both ends of the range, already quoted.
                myCmdText += " and tblTimeRegister.DateOffice between " + Session["DateRange"].ToString() + " ";
                // The first space-separated token of DateRange is the quoted from-date. Employees
                // who left on or after it are kept.
                myCmdText += " And (tblEmployee.LeavingDate>=" + Session["DateRange"].ToString().Split(' ')[0].Trim() + " or tblEmployee.LeavingDate is null) ";

                // Only the two register names add a filter. Monthly Performance, Muster Roll,
                // Swipe Detail and OT Register get every row in the range.
                if (CallingMathod == "Present Register")
                {
                    myCmdText += " and tblTimeRegister.PresentValue > 0 ";
                }
                if (CallingMathod == "Absent Register")
                {
                    myCmdText += " and tblTimeRegister.AbsentValue > 0 ";
                }

                if (Session["ReportSelection"].ToString() != string.Empty)
                {
                    myCmdText += " and " + Session["ReportSelection"].ToString();
                    Session["ReportSelection"] = "";
                }

                if (Session["LoginType"].ToString() == "Department Head")
                {
                    myCmdText += " and tblEmployee.DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
                }
                if (Session["LoginType"].ToString() == "Employee" && (Session["IsLevelHead"].ToString() != "Y"))
                {
                    myCmdText += " and tblEmployee.Paycode = @UserPaycode";
                }
                myCmdText += "  order by tblEmployee.Paycode";

                #endregion
            }

            if (Session["CallingForm"].ToString() == "LeaveReport")
            {
                #region "LEAVE REPORT"
                // These start values are always replaced by one of the two branches below.
                DateTime fd = DateTime.Now;
                DateTime td = DateTime.Now;
                
                // For leave reports DateRange holds a year, optionally quoted. Quotes are removed
                // before int.Parse, and non-numeric text throws.
                int intYear = int.Parse(Session["DateRange"].ToString().Replace("'", ""));

                // With the English setting the window runs from 1 January to 31 December of the
                // year. Otherwise it runs from 1 April to 31 March of the next year, computed as
                // one year after the start minus one day. Both the AppSettings key and the value
                // compared are exact strings.
                if (ConfigurationManager.AppSettings["FinencialYear"] == "English")
                {
                    fd = new DateTime(intYear, 01, 01);

                    td = fd.AddYears(1);
                    td = td.AddDays(-1);
                }
                else
                {
                    fd = new DateTime(intYear, 04, 01);

                    td = fd.AddYears(1);
                    td = td.AddDays(-1);
                }

                // tblLeaveMaster has no join condition with tblEmployee, so every employee
                // receives one row per leave type of type 'L'. The four amounts are 0.0
                // placeholders, and the year is written in as a constant column.
                if (CallingMathod == "Leave Card")
                {
                    myCmdText = "Select tblEmployee.Paycode, tblEmployee.EmpName, tblEmployee.DepartmentCode, tblDepartment.DepartmentName, ";
                    myCmdText += " tblLeaveMaster.LeaveCode, tblLeaveMaster.LeaveDescription , 0.0 as Accured, 0.0 as Consumed, 0.0 as Encash, 0.0 as Balance, " + Session["DateRange"].ToString().Replace("'", "") + " as LeaveYear,tblLeaveMaster.LeaveField ";
                    myCmdText += " ,tblGrade.GradeName, tblEmployee.DateOfJoin";
                    myCmdText += " from tblLeaveMaster, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                    myCmdText += " where tblLeaveMaster.LeaveType = 'L'";
                    myCmdText += " and tblEmployee.CompanyCode = tblCompany.CompanyCode";
                    myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                    myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                    myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                    myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                    // Keeps employees who left on or after the start of the leave year, or who
                    // have no leaving date.
                    myCmdText += " And (tblEmployee.LeavingDate>='" + fd.ToString("yyyy-MM-dd") + "' or tblEmployee.LeavingDate is null) ";
                }

                if (CallingMathod == "Leave Register")
                {
                    myCmdText = "Select tblEmployee.Paycode, tblEmployee.EmpName, tblEmployee.DepartmentCode, tblDepartment.DepartmentName, ";
                    myCmdText += " tblLeaveMaster.LeaveCode, tblLeaveMaster.LeaveDescription , 0.0 as Accured, 0.0 as Consumed, 0.0 as Encash, 0.0 as Balance , 0.0 as LYBalance , " + Session["DateRange"].ToString().Replace("'", "") + " as LeaveYear,tblLeaveMaster.LeaveField ";
                    myCmdText += " ,tblGrade.GradeName, tblEmployee.DateOfJoin,'' as EncashRemark";
                    myCmdText += " from tblLeaveMaster, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                    myCmdText += " where tblLeaveMaster.LeaveType = 'L'";
                    myCmdText += " and tblEmployee.CompanyCode = tblCompany.CompanyCode";
                    myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                    myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                    myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                    myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                    myCmdText += " And (tblEmployee.LeavingDate>='" + fd.ToString("yyyy-MM-dd") + "' or tblEmployee.LeavingDate is null) ";
                    // When Session["ReportSelectionLeave"] is non-empty, the register shows only
                    // that leave field. The value is bound as the @LeaveField parameter near the
                    // end of this method.
                    if (Session["ReportSelectionLeave"].ToString() != "")
                        myCmdText += " and tblLeaveMaster.LeaveField = @LeaveField ";
                }

                if (CallingMathod == "Leave Register Other")
                {
                    myCmdText = "Select tblEmployee.Paycode, tblEmployee.EmpName, tblEmployee.DepartmentCode, tblDepartment.DepartmentName, ";
                    myCmdText += " tblLeaveMaster.LeaveCode, tblLeaveMaster.LeaveDescription , 0.0 as Accured, 0.0 as Consumed, 0.0 as Encash, 0.0 as Balance , 0.0 as LYBalance, " + Session["DateRange"].ToString().Replace("'", "") + " as LeaveYear,tblLeaveMaster.LeaveField ";
                    myCmdText += " ,tblGrade.GradeName, tblEmployee.DateOfJoin,'' as EncashRemark";
                    myCmdText += " from tblLeaveMaster, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                    // The same columns as Leave Register, but for leave types other than 'L'.
                    myCmdText += " where tblLeaveMaster.LeaveType <> 'L'";
                    myCmdText += " and tblEmployee.CompanyCode = tblCompany.CompanyCode";
                    myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                    myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                    myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                    myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                    myCmdText += " And (tblEmployee.LeavingDate>='" + fd.ToString("yyyy-MM-dd") + "' or tblEmployee.LeavingDate is null) ";
                    if (Session["ReportSelectionLeave"].ToString() != "")
                        myCmdText += " and tblLeaveMaster.LeaveField = @LeaveField ";
                }

                if (CallingMathod == "Leave Register Sub" || CallingMathod == "Leave Register Other Sub")
                {
                    // Lists individual leave updates whose FromDate falls inside the leave-year
                    // window. LeaveValue is cast to DECIMAL(18,2) and VoucherNo to int.
                    myCmdText = "Select tblEmployee.Paycode, FromDate, ToDate, LeaveField, LeaveCode, cast(LeaveValue as DECIMAL(18,2)) as LeaveValue, cast(VoucherNo as int) as VoucherNo, FSLeave, IsProcess, EmpRemark   ";
                    myCmdText += " from tblLeaveUpdate, tblEmployee  ";
                    myCmdText += " where FromDate between '" + fd.ToString("yyyy-MM-dd") + "' and '" + td.ToString("yyyy-MM-dd") + "'";
                    myCmdText += " and tblLeaveUpdate.Paycode = tblEmployee.Paycode ";
                    myCmdText += " And (tblEmployee.LeavingDate>='" + fd.ToString("yyyy-MM-dd") + "' or tblEmployee.LeavingDate is null) ";
                    // Optional extra bounds come from clsFunction.l_FromDate and l_ToDate. Each is
                    // applied only when it is neither null nor empty, and is inserted between
                    // quotes as given.
                    if (clsFunction.l_FromDate != "" && clsFunction.l_FromDate != null)
                        myCmdText += " And tblLeaveUpdate.FromDate >= '" + clsFunction.l_FromDate + "' ";
                    if (clsFunction.l_ToDate != "" && clsFunction.l_ToDate != null)
                        myCmdText += " And tblLeaveUpdate.ToDate <= '" + clsFunction.l_ToDate + "' ";
                }

                if (CallingMathod == "Leave Opening")
                {
                    // Opening leave for each slot L01 to L20 is its _ADD amount plus its _Cary
                    // amount, converted to decimal(10,2), from the ledger row for the selected
                    // year.
                    myCmdText = "Select tblEmployee.Paycode, tblEmployee.EmpName, convert(decimal(10,2),tblLeaveLedger.[L01_ADD] + tblLeaveLedger.[L01_Cary]) as L01 ,convert(decimal(10,2),tblLeaveLedger.[L02_ADD] + tblLeaveLedger.[L02_Cary]) as L02 ,convert(decimal(10,2),tblLeaveLedger.[L03_ADD] + tblLeaveLedger.[L03_Cary])  as L03 ,convert(decimal(10,2),tblLeaveLedger.[L04_ADD] + tblLeaveLedger.[L04_Cary])  as L04 ,convert(decimal(10,2),tblLeaveLedger.[L05_ADD] + tblLeaveLedger.[L05_Cary])  as L05 ,convert(decimal(10,2),tblLeaveLedger.[L06_ADD] + tblLeaveLedger.[L06_Cary])  as L06,convert(decimal(10,2),tblLeaveLedger.[L07_ADD] + tblLeaveLedger.[L07_Cary])  as L07 ,convert(decimal(10,2),tblLeaveLedger.[L08_ADD] + tblLeaveLedger.[L08_Cary])  as L08 ,convert(decimal(10,2),tblLeaveLedger.[L09_ADD] + tblLeaveLedger.[L09_Cary])  as L09 ,convert(decimal(10,2),tblLeaveLedger.[L10_ADD] + tblLeaveLedger.[L10_Cary]) as L10 ,convert(decimal(10,2),tblLeaveLedger.[L11_ADD] + tblLeaveLedger.[L11_Cary]) as L11 ,convert(decimal(10,2),tblLeaveLedger.[L12_ADD] + tblLeaveLedger.[L12_Cary])  as L12 ,convert(decimal(10,2),tblLeaveLedger.[L13_ADD] + tblLeaveLedger.[L13_Cary])  as L13 ,convert(decimal(10,2),tblLeaveLedger.[L14_ADD] + tblLeaveLedger.[L14_Cary])  as L14 ,convert(decimal(10,2),tblLeaveLedger.[L15_ADD] + tblLeaveLedger.[L15_Cary])  as L15 ,convert(decimal(10,2),tblLeaveLedger.[L16_ADD] + tblLeaveLedger.[L16_Cary])  as L16 ,convert(decimal(10,2),tblLeaveLedger.[L17_ADD] + tblLeaveLedger.[L17_Cary])  as L17 ,convert(decimal(10,2),tblLeaveLedger.[L18_ADD] + tblLeaveLedger.[L18_Cary])  as L18 ,convert(decimal(10,2),tblLeaveLedger.[L19_ADD] + tblLeaveLedger.[L19_Cary])  as L19 ,convert(decimal(10,2),tblLeaveLedger.[L20_ADD] + tblLeaveLedger.[L20_Cary])  as L20 ";
                    myCmdText += " from tblLeaveLedger, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                    myCmdText += " where tblEmployee.CompanyCode = tblCompany.CompanyCode";
                    myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                    myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                    myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                    myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                    myCmdText += " and tblLeaveLedger.Paycode = tblEmployee.Paycode";
                    myCmdText += " and tblLeaveLedger.LYear = " + Session["DateRange"].ToString().Replace("'", "");
                    myCmdText += " And (tblEmployee.LeavingDate>='" + fd.ToString("yyyy-MM-dd") + "' or tblEmployee.LeavingDate is null) ";
                }

                if (CallingMathod == "Leave Consumed")
                {
                    // Consumed leave is each slot's raw L01 to L20 value from the ledger,
                    // converted to decimal(10,2).
                    myCmdText = "Select tblEmployee.Paycode, tblEmployee.EmpName, convert(decimal(10,2),tblLeaveLedger.[L01]) as L01 ,convert(decimal(10,2),tblLeaveLedger.[L02]) as L02 ,convert(decimal(10,2),tblLeaveLedger.[L03])  as L03 ,convert(decimal(10,2),tblLeaveLedger.[L04])  as L04 ,convert(decimal(10,2),tblLeaveLedger.[L05])  as L05 ,convert(decimal(10,2),tblLeaveLedger.[L06])  as L06,convert(decimal(10,2),tblLeaveLedger.[L07])  as L07 ,convert(decimal(10,2),tblLeaveLedger.[L08])  as L08 ,convert(decimal(10,2),tblLeaveLedger.[L09])  as L09 ,convert(decimal(10,2),tblLeaveLedger.[L10]) as L10 ,convert(decimal(10,2),tblLeaveLedger.[L11]) as L11 ,convert(decimal(10,2),tblLeaveLedger.[L12])  as L12 ,convert(decimal(10,2),tblLeaveLedger.[L13])  as L13 ,convert(decimal(10,2),tblLeaveLedger.[L14])  as L14 ,convert(decimal(10,2),tblLeaveLedger.[L15])  as L15 ,convert(decimal(10,2),tblLeaveLedger.[L16])  as L16 ,convert(decimal(10,2),tblLeaveLedger.[L17])  as L17 ,convert(decimal(10,2),tblLeaveLedger.[L18])  as L18 ,convert(decimal(10,2),tblLeaveLedger.[L19])  as L19 ,convert(decimal(10,2),tblLeaveLedger.[L20])  as L20 ";
                    myCmdText += " from tblLeaveLedger, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                    myCmdText += " where tblEmployee.CompanyCode = tblCompany.CompanyCode";
                    myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                    myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                    myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                    myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                    myCmdText += " and tblLeaveLedger.Paycode = tblEmployee.Paycode";
                    myCmdText += " and tblLeaveLedger.LYear = " + Session["DateRange"].ToString().Replace("'", "");
                    myCmdText += " And (tblEmployee.LeavingDate>='" + fd.ToString("yyyy-MM-dd") + "' or tblEmployee.LeavingDate is null) ";
                }

                if (CallingMathod == "Leave Balance")
                {
                    myCmdText = "Select tblEmployee.Paycode, tblEmployee.EmpName";
                    // Balance per slot is added plus carried, minus consumed, minus encashed. For
                    // example, ADD 12, Cary 3, consumed 5 and Cash 2 give 8.00.
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L01_ADD] + tblLeaveLedger.[L01_Cary] - tblLeaveLedger.[L01] - tblLeaveLedger.[L01_Cash]) as L01";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L02_ADD] + tblLeaveLedger.[L02_Cary] - tblLeaveLedger.[L02] - tblLeaveLedger.[L02_Cash]) as L02";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L03_ADD] + tblLeaveLedger.[L03_Cary] - tblLeaveLedger.[L03] - tblLeaveLedger.[L03_Cash]) as L03";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L04_ADD] + tblLeaveLedger.[L04_Cary] - tblLeaveLedger.[L04] - tblLeaveLedger.[L04_Cash]) as L04";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L05_ADD] + tblLeaveLedger.[L05_Cary] - tblLeaveLedger.[L05] - tblLeaveLedger.[L05_Cash]) as L05";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L06_ADD] + tblLeaveLedger.[L06_Cary] - tblLeaveLedger.[L06] - tblLeaveLedger.[L06_Cash]) as L06";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L07_ADD] + tblLeaveLedger.[L07_Cary] - tblLeaveLedger.[L07] - tblLeaveLedger.[L07_Cash]) as L07";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L08_ADD] + tblLeaveLedger.[L08_Cary] - tblLeaveLedger.[L08] - tblLeaveLedger.[L08_Cash]) as L08";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L09_ADD] + tblLeaveLedger.[L09_Cary] - tblLeaveLedger.[L09] - tblLeaveLedger.[L09_Cash]) as L09";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L10_ADD] + tblLeaveLedger.[L10_Cary] - tblLeaveLedger.[L10] - tblLeaveLedger.[L10_Cash]) as L10";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L11_ADD] + tblLeaveLedger.[L11_Cary] - tblLeaveLedger.[L11] - tblLeaveLedger.[L11_Cash]) as L11";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L12_ADD] + tblLeaveLedger.[L12_Cary] - tblLeaveLedger.[L12] - tblLeaveLedger.[L12_Cash]) as L12";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L13_ADD] + tblLeaveLedger.[L13_Cary] - tblLeaveLedger.[L13] - tblLeaveLedger.[L13_Cash]) as L13";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L14_ADD] + tblLeaveLedger.[L14_Cary] - tblLeaveLedger.[L14] - tblLeaveLedger.[L14_Cash]) as L14";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L15_ADD] + tblLeaveLedger.[L15_Cary] - tblLeaveLedger.[L15] - tblLeaveLedger.[L15_Cash]) as L15";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L16_ADD] + tblLeaveLedger.[L16_Cary] - tblLeaveLedger.[L16] - tblLeaveLedger.[L16_Cash]) as L16";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L17_ADD] + tblLeaveLedger.[L17_Cary] - tblLeaveLedger.[L17] - tblLeaveLedger.[L17_Cash]) as L17";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L18_ADD] + tblLeaveLedger.[L18_Cary] - tblLeaveLedger.[L18] - tblLeaveLedger.[L18_Cash]) as L18";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L19_ADD] + tblLeaveLedger.[L19_Cary] - tblLeaveLedger.[L19] - tblLeaveLedger.[L19_Cash]) as L19";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L20_ADD] + tblLeaveLedger.[L20_Cary] - tblLeaveLedger.[L20] - tblLeaveLedger.[L20_Cash]) as L20";
                    myCmdText += " from tblLeaveLedger, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                    myCmdText += " where tblEmployee.CompanyCode = tblCompany.CompanyCode";
                    myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                    myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                    myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                    myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                    myCmdText += " and tblLeaveLedger.Paycode = tblEmployee.Paycode";
                    myCmdText += " and tblLeaveLedger.LYear = " + Session["DateRange"].ToString().Replace("'", "");
                    myCmdText += " And (tblEmployee.LeavingDate>='" + fd.ToString("yyyy-MM-dd") + "' or tblEmployee.LeavingDate is null) ";
                }

                // The same balance formula as Leave Balance, but read from the ledger row of the
                // year before the selected one.
                if (CallingMathod == "Leave Balance Old Year")
                {
                    myCmdText = "Select tblEmployee.Paycode, tblEmployee.EmpName";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L01_ADD] + tblLeaveLedger.[L01_Cary] - tblLeaveLedger.[L01] - tblLeaveLedger.[L01_Cash]) as L01";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L02_ADD] + tblLeaveLedger.[L02_Cary] - tblLeaveLedger.[L02] - tblLeaveLedger.[L02_Cash]) as L02";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L03_ADD] + tblLeaveLedger.[L03_Cary] - tblLeaveLedger.[L03] - tblLeaveLedger.[L03_Cash]) as L03";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L04_ADD] + tblLeaveLedger.[L04_Cary] - tblLeaveLedger.[L04] - tblLeaveLedger.[L04_Cash]) as L04";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L05_ADD] + tblLeaveLedger.[L05_Cary] - tblLeaveLedger.[L05] - tblLeaveLedger.[L05_Cash]) as L05";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L06_ADD] + tblLeaveLedger.[L06_Cary] - tblLeaveLedger.[L06] - tblLeaveLedger.[L06_Cash]) as L06";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L07_ADD] + tblLeaveLedger.[L07_Cary] - tblLeaveLedger.[L07] - tblLeaveLedger.[L07_Cash]) as L07";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L08_ADD] + tblLeaveLedger.[L08_Cary] - tblLeaveLedger.[L08] - tblLeaveLedger.[L08_Cash]) as L08";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L09_ADD] + tblLeaveLedger.[L09_Cary] - tblLeaveLedger.[L09] - tblLeaveLedger.[L09_Cash]) as L09";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L10_ADD] + tblLeaveLedger.[L10_Cary] - tblLeaveLedger.[L10] - tblLeaveLedger.[L10_Cash]) as L10";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L11_ADD] + tblLeaveLedger.[L11_Cary] - tblLeaveLedger.[L11] - tblLeaveLedger.[L11_Cash]) as L11";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L12_ADD] + tblLeaveLedger.[L12_Cary] - tblLeaveLedger.[L12] - tblLeaveLedger.[L12_Cash]) as L12";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L13_ADD] + tblLeaveLedger.[L13_Cary] - tblLeaveLedger.[L13] - tblLeaveLedger.[L13_Cash]) as L13";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L14_ADD] + tblLeaveLedger.[L14_Cary] - tblLeaveLedger.[L14] - tblLeaveLedger.[L14_Cash]) as L14";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L15_ADD] + tblLeaveLedger.[L15_Cary] - tblLeaveLedger.[L15] - tblLeaveLedger.[L15_Cash]) as L15";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L16_ADD] + tblLeaveLedger.[L16_Cary] - tblLeaveLedger.[L16] - tblLeaveLedger.[L16_Cash]) as L16";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L17_ADD] + tblLeaveLedger.[L17_Cary] - tblLeaveLedger.[L17] - tblLeaveLedger.[L17_Cash]) as L17";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L18_ADD] + tblLeaveLedger.[L18_Cary] - tblLeaveLedger.[L18] - tblLeaveLedger.[L18_Cash]) as L18";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L19_ADD] + tblLeaveLedger.[L19_Cary] - tblLeaveLedger.[L19] - tblLeaveLedger.[L19_Cash]) as L19";
                    myCmdText += ", convert(decimal(10,2),tblLeaveLedger.[L20_ADD] + tblLeaveLedger.[L20_Cary] - tblLeaveLedger.[L20] - tblLeaveLedger.[L20_Cash]) as L20";
                    myCmdText += " from tblLeaveLedger, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                    myCmdText += " where tblEmployee.CompanyCode = tblCompany.CompanyCode";
                    myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                    myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                    myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                    myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                    myCmdText += " and tblLeaveLedger.Paycode = tblEmployee.Paycode";
                    // The ledger year is the parsed year minus one, while the leaving-date filter
                    // still uses the start of the selected year's window.
                    myCmdText += " and tblLeaveLedger.LYear = " + (int.Parse(Session["DateRange"].ToString().Replace("'", "")) - 1).ToString();
                    myCmdText += " And (tblEmployee.LeavingDate>='" + fd.ToString("yyyy-MM-dd") + "' or tblEmployee.LeavingDate is null) ";
                }

                // These selection and login filters are appended to whichever leave query was
                // chosen above, including the Sub queries.
                if (Session["ReportSelection"].ToString() != string.Empty)
                {
                    myCmdText += " and " + Session["ReportSelection"].ToString();
                    Session["ReportSelection"] = "";
                }

                if (Session["LoginType"].ToString() == "Department Head")
                {
                    myCmdText += " and tblEmployee.DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
                }
                if (Session["LoginType"].ToString() == "Employee" && (Session["IsLevelHead"].ToString() != "Y"))
                {
                    myCmdText += " and tblEmployee.Paycode = @UserPaycode";
                }
                // Detail lines are ordered by paycode and then FromDate, so each employee's leave
                // updates appear in date order. All other leave queries sort by paycode only.
                if (CallingMathod == "Leave Register Sub" || CallingMathod == "Leave Register Other Sub")
                {
                    myCmdText += "  order by tblEmployee.Paycode, FromDate";
                }
                else
                {
                    myCmdText += "  order by tblEmployee.Paycode";
                }
                #endregion
            }

            if (Session["CallingForm"].ToString() == "YearlyReport")
            {
                #region "YEARLY REPORT"
                DateTime fd = DateTime.Now;
                DateTime td = DateTime.Now;

                // Same year handling as the leave block: quotes are removed, the text is parsed as
                // a year, and the English or April-to-March window is derived from it.
                int intYear = int.Parse(Session["DateRange"].ToString().Replace("'", ""));

                if (ConfigurationManager.AppSettings["FinencialYear"] == "English")
                {
                    fd = new DateTime(intYear, 01, 01);
                    
                    td = fd.AddYears(1);
                    td = td.AddDays(-1);
                }
                else
                {
                    fd = new DateTime(intYear, 04, 01);
                                   
                    td = fd.AddYears(1);
                    td = td.AddDays(-1);
                }

                // Returns the monthly columns plus the employee's master shift, for every
                // DateOffice inside the yearly window.
                myCmdText = "Select tblTimeRegister.Paycode,tblEmployee.EmpName,tblTimeRegister.ShiftAttended,tblTimeRegister.ShiftStartTime,tblTimeRegister.In1,tblTimeRegister.Out2,tblTimeRegister.HoursWorked";
                myCmdText += " ,tblTimeRegister.status,tblTimeRegister.EarlyArrival,tblTimeRegister.LateArrival,tblTimeRegister.EarlyDeparture,tblTimeRegister.OtDuration,tblTimeRegister.DateOffice";
                myCmdText += " ,tblTimeRegister.PresentValue,tblTimeRegister.AbsentValue,tblTimeRegister.Holiday_Value,tblTimeRegister.WO_Value, tblTimeRegister.LeaveValue";
                myCmdText += " ,tblEmployee.DepartmentCode, tblDepartment.DepartmentName, CASE WHEN tbltimeRegister.In1Mannual = 'Y' or tbltimeRegister.Out1Mannual = 'Y' or tbltimeRegister.In2Mannual  = 'Y' or tbltimeRegister.Out2Mannual = 'Y' THEN 'Y' ELSE '' END as IsManual";
                myCmdText += " ,tblTimeRegister.Reason, tblEmployee.PresentCardNo, tblEmployee.Designation, tblDivision.DivisionName as SectionName, tblEmployeeShiftMaster.Shift as MasterShift ";
                myCmdText += " from tblTimeRegister, tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory, tblEmployeeShiftMaster ";
                myCmdText += " where tblEmployee.Paycode = tblTimeRegister.Paycode  ";
                myCmdText += " and tblEmployee.CompanyCode = tblCompany.CompanyCode";
                myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                // Joining tblEmployeeShiftMaster keeps only employees that have a row in that
                // table.
                myCmdText += " and tblEmployee.Paycode = tblEmployeeShiftMaster.Paycode";
                myCmdText += " and tblTimeRegister.DateOffice between '" + fd.ToString("yyyy-MM-dd") + "' and '" + td.ToString("yyyy-MM-dd") + "' ";

                if (Session["ReportSelection"].ToString() != string.Empty)
                {
                    myCmdText += " and " + Session["ReportSelection"].ToString();
                    Session["ReportSelection"] = "";
                }

                if (Session["LoginType"].ToString() == "Department Head")
                {
                    myCmdText += " and tblEmployee.DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
                }
                if (Session["LoginType"].ToString() == "Employee" && (Session["IsLevelHead"].ToString() != "Y"))
                {
                    myCmdText += " and tblEmployee.Paycode = @UserPaycode";
                }
                myCmdText += "  order by tblEmployee.Paycode";
                #endregion

            }
            
            if (Session["CallingForm"].ToString() == "AccessReport")
            {
                #region "ACCESS REPORT"
                // Only the InOut key builds a query here. Any other access report name leaves the
                // text set by earlier blocks.
                switch (CallingMathod)
	            {
                    case "InOut":
                        #region "InOut"
                        {
                            myCmdText = " Select tblEmployee.Paycode, tblEmployee.PresentCardNo,  tblEmployee.EmpName, tblEmployee.Designation, tblEmployee.DateOfJoin ";
                            myCmdText += " ,tblCatagory.CatagoryName, tblDepartment.DepartmentName, tblGrade.GradeName";
                            myCmdText += " from tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory ";
                            myCmdText += " where tblEmployee.CompanyCode = tblCompany.CompanyCode";
                            myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                            myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                            myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                            myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";
                            // The leaving-date cutoff is the text before the first 'a' in
                            // DateRange, still quoted, which Page_Init also treats as the
                            // from-date.
                            myCmdText += " And (tblEmployee.LeavingDate >= " + Session["DateRange"].ToString().Split('a')[0].Trim() + " or tblEmployee.LeavingDate is null) ";
                            if (Session["ReportSelection"].ToString() != string.Empty)
                            {
                                myCmdText += " and " + Session["ReportSelection"].ToString();
                                Session["ReportSelection"] = "";
                            }

                            if (Session["LoginType"].ToString() == "Department Head")
                            {
                                myCmdText += " and tblEmployee.DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
                            }
                            if (Session["LoginType"].ToString() == "Employee" && (Session["IsLevelHead"].ToString() != "Y"))
                            {
                                myCmdText += " and tblEmployee.Paycode = @UserPaycode";
                            }
                            myCmdText += "  order by tblEmployee.Paycode";
                            break;
                        }
                        #endregion

	            }
                              
                #endregion

            }

            if (Session["CallingForm"].ToString() == "MasterReport")
            {
                #region "MASTER REPORT"
                switch (CallingMathod)
                {
                    case "EmployeeGeneral":
                        {
                            #region "EMPLOYEE GENERAL"
                            // The master listing combines identity, organisation, contact and
                            // shift-master fields. Each address is built from its address text
                            // plus its pin code, with a missing pin code replaced by empty text.
                            myCmdText = " Select tblEmployee.Paycode,  tblEmployee.EmpName , tblDepartment.DepartmentName , tblEmployee.Designation ";
                            myCmdText += " , tblEmployee.DateOfJoin ,tblCatagory.CatagoryName, tblGrade.GradeName , tblEmployee.PresentCardNo";
                            myCmdText += " , tblEmployee.Active , tblEmployee.ResignDate, tblEmployee.LeavingDate as LastWorking, tblDivision.DivisionName as SectionName   ";
                            myCmdText += " , tblEmployee.E_Mail1 as Email, tblEmployee.DateOfBirth as BirthDate, tblEmployee.Sex as Gender, tblEmployee.GuardianName    ";
                            myCmdText += " , (tblEmployee.Address1 + ' ' + isnull(tblEmployee.PinCode1,'') ) as PermanentAddress   ";
                            myCmdText += " , (tblEmployee.Address2 + ' ' + isnull(tblEmployee.PinCode2,'') ) as LocalAddress   ";
                            myCmdText += " , tblEmployee.Qualification , tblEmployee.Experience   ";
                            myCmdText += " , tblEmployeeShiftMaster.Shift , tblEmployeeShiftMaster.ShiftType, tblEmployeeShiftMaster.IsOT as OverTime   ";
                            myCmdText += " , tblEmployeeShiftMaster.FirstOffDay as FWO , tblEmployeeShiftMaster.SecondOffday as SWO, tblEmployeeShiftMaster.IsRoundTheClockWork as RTC   ";
                            myCmdText += " from tblEmployee, tblCompany, tblDepartment, tblDivision, tblGrade, tblCatagory, tblEmployeeShiftMaster ";
                            myCmdText += " where tblEmployee.Paycode = tblEmployeeShiftMaster.Paycode";
                            myCmdText += " and tblEmployee.CompanyCode = tblCompany.CompanyCode";
                            myCmdText += " and tblEmployee.DepartmentCode = tblDepartment.DepartmentCode";
                            myCmdText += " and tblEmployee.DivisionCode = tblDivision.DivisionCode";
                            myCmdText += " and tblEmployee.GradeCode = tblGrade.GradeCode";
                            myCmdText += " and tblEmployee.CAT = tblCatagory.CAT";

                            if (Session["ReportSelection"].ToString() != string.Empty)
                            {
                                myCmdText += " and " + Session["ReportSelection"].ToString();
                                Session["ReportSelection"] = "";
                            }

                            if (Session["LoginType"].ToString() == "Department Head")
                            {
                                myCmdText += " and tblEmployee.DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
                            }
                            if (Session["LoginType"].ToString() == "Employee" && (Session["IsLevelHead"].ToString() != "Y"))
                            {
                                myCmdText += " and tblEmployee.Paycode = @UserPaycode";
                            }
                            myCmdText += "  order by tblEmployee.Paycode";
                            #endregion

                            break;
                        }
                }


                #endregion

            }

            // This block is keyed by ReportName, not CallingForm, and assigns a new text. When the
            // name is LeaveManage, it replaces whatever an earlier block built.
            if (Session["ReportName"].ToString() == "LeaveManage")
            {
                // Joins leave applications (tblLA) to approval rows (tblAA) on paycode and voucher
                // number. Days counts both ends: a leave running from day 10 to day 12 gives
                // DATEDIFF 2 plus 1, that is 3.
                myCmdText = "Select A.Paycode,TblEmployee.EmpName,C.LeaveCode,A.ApplyDate as Date1,A.FromDate as From1,A.ToDate as To1,Datediff(day,A.FromDate,A.ToDate)+ 1 as Days,D.IsAllowed,A.VNO,A.LeaveValue,A.FSDay,A.Remark,A.LeaveField,A.LastAPRemark,D.LLevel From tblLA A,TblEmployee,tblLeaveMaster C,tblAA D where A.Paycode = D.Paycode and A.VNO = D.VNo and  A.paycode = tblEmployee.Paycode and A.LeaveField = C.LeaveField  ";
                myCmdText += " And (tblEmployee.LeavingDate>="+Session["DateRange"].ToString()+" or tblEmployee.LeavingDate is null) ";

                if (Session["ReportSelection"].ToString() != string.Empty)
                {
                    // Unlike the other blocks, the selection is appended without a leading " and
                    // ", so the stored text must begin with its own connector.
                    myCmdText += Session["ReportSelection"].ToString();
                    Session["ReportSelection"] = "";
                }
                
                if (Session["LoginType"].ToString() == "Department Head")
                {
                    myCmdText += " and tblEmployee.DepartmentCode in (" + Session["AuthDept"].ToString() + ")";
                }
                if (Session["LoginType"].ToString() == "Employee" && (Session["IsLevelHead"].ToString() != "Y"))
                {
                    myCmdText += " and tblEmployee.Paycode = @UserPaycode";
                }
            }

            // Parameters are added only when their placeholder appears in the final text. Both
            // values are passed as strings, and AddWithValue infers the SQL type from them.
            myCommand.CommandText = myCmdText;
            if (myCmdText.Contains("@UserPaycode"))
                myCommand.Parameters.AddWithValue("@UserPaycode", Session["UserPaycode"].ToString());
            if (myCmdText.Contains("@LeaveField"))
                myCommand.Parameters.AddWithValue("@LeaveField", Convert.ToString(Session["ReportSelectionLeave"]));

            myCommand.CommandType = CommandType.Text;
            myCommand.Connection = myConnection;

            // The adapter fills a table named Users, and the first table of that set is returned.
            myDs = new DataSet();
            SqlDataAdapter myDa = new SqlDataAdapter(myCommand);
            myDa.Fill(myDs, "Users");


        }
        catch (Exception ex)
        {
            // Callers receive a plain Exception carrying only the original message text.
            throw new Exception(ex.Message);
        }
        finally
        {
            // The command is disposed, and the connection is closed unless it is already closed,
            // whether or not the query succeeded.
            myCommand.Dispose();
            if (myConnection.State != ConnectionState.Closed)
                myConnection.Close();
        }
        GC.Collect();
        return myDs.Tables[0];
    }

    /// <summary>
    /// Returns to the page that launched the report, chosen by the same CallingForm value Page_Init
    /// used.
    /// </summary>
    protected void lnkbtnBack_Click(object sender, EventArgs e)
    {
        if (Session["CallingForm"].ToString() == "DailyReport")
        {
            // Passing false lets this method keep running after the redirect, so the later checks
            // and the Close and Dispose calls still execute.
            Response.Redirect("~/Report/DailyReport.aspx", false);
        }
        if (Session["CallingForm"].ToString() == "MonthlyReport")
        {
            Response.Redirect("~/Report/MonthlyReport.aspx", false);
        }
        if (Session["CallingForm"].ToString() == "LeaveReport")
        {
            Response.Redirect("~/Report/LeaveReport.aspx",false);
        }
        if (Session["CallingForm"].ToString() == "YearlyReport")
        {
            Response.Redirect("~/Report/YearlyReport.aspx", false);
        }
        if (Session["CallingForm"].ToString() == "AccessReport")
        {
            Response.Redirect("~/Report/AccessReport.aspx", false);
        }
        if (Session["CallingForm"].ToString() == "LeaveManagementReport")
        {
            Response.Redirect("~/LeaveManagement/ApproveLeave.aspx", false);
        }
        if (Session["CallingForm"].ToString() == "MasterReport")
        {
            Response.Redirect("~/Report/MasterReport.aspx", false);
        }

        // Closes and disposes the document held in this page instance's field. On a postback this
        // is the fresh, unbound instance, since the cached report lives in Session["Report"].
        rptDoc.Close();
        rptDoc.Dispose();
        GC.Collect();
       
    }
    protected void CrystalReportViewer1_Init(object sender, EventArgs e)
    {
        
    }
}
