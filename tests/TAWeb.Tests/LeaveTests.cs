/*
 * Runs the leave pages end to end through WebFormsClient and checks what the server wrote by
 * reading the database directly. xUnit builds a new instance for each test, so the constructor's
 * wipe and reseed runs before every test: the three L000 users, a department, a grade, Emp's 2030
 * ledger row and a March register. Tests post forms and postback targets as a logged-in admin,
 * employee or head, and also as a fresh client with no session. They then read tblLeaveLedger,
 * tblTimeRegister, tblLA, tblAA and tblLeaveUpdate. Tests that change tblLeaveSetting read its
 * values first and write them back in a finally block.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static TAWeb.Tests.WebFormsClient;

namespace TAWeb.Tests
{
    /// <summary>
    /// Leave posting, the request and its approval levels, and auto-approval. Employee L0001 applies;
    /// L0002 and L0003 are its level heads. All leave dates lie in March 2030 (leave year 2030),
    /// whose register rows are made here with every Sunday a weekly off.
    /// </summary>
    public class LeaveTests
    {
        /// <summary>
        /// Emp is the employee who applies for leave. In setup only Emp's tblET row names Head1 in
        /// L1 and Head2 in L2, and both heads get empty levels.
        /// </summary>
        const string Emp = "L0001", Head1 = "L0002", Head2 = "L0003";
        readonly string el, cl;

        public LeaveTests()
        {
            // Clears every table the tests write, by the L000 paycode prefix, so counts such as
            // count(*) from tblLA start at zero. The department and grade are deleted before they
            // are inserted again, so the insert cannot collide with a row left from an earlier
            // run.
            Execute("delete from tblLeaveUpdate where Paycode like 'L000%'; delete from tblLA where Paycode like 'L000%'; delete from tblAA where Paycode like 'L000%';" +
                    "delete from tblCOMDetail where Paycode like 'L000%'; delete from tblTimeRegister where Paycode like 'L000%'; delete from tblLeaveLedger where Paycode like 'L000%';" +
                    "delete from tblEmployee where Paycode like 'L000%'; delete from tblET where Paycode like 'L000%'; delete from tblDepartment where DepartmentCode = 'LD1';" +
                    "delete from tblGrade where GradeCode = 'LG1'; insert into tblDepartment(DepartmentCode, DepartmentName) values('LD1', 'L Leave Dept');" +
                    "insert into tblGrade(GradeCode, GradeName) values('LG1', 'L Grade')");
            // All three users get the password 'pw' that LoginAs uses. Their join date of
            // 2020-01-01 lies before every leave date in these tests.
            foreach (string p in new[] { Emp, Head1, Head2 })
            {
                Execute("insert into tblEmployee(Paycode, PresentCardNo, EmpName, CompanyCode, DepartmentCode, GradeCode, Active, DateOfJoin, WebPassword) " +
                        "values(@P, @P, @N, 'LC1', 'LD1', 'LG1', 'Y', '2020-01-01', 'pw')", ("@P", p), ("@N", "L Employee " + p));
                // Only Emp gets level heads. Its L3 to L6 and both heads' levels stay empty
                // strings, and a later test shows that an empty level counts as no level head.
                Execute("insert into tblET(Paycode, L1, L2, L3, L4, L5, L6, Password, IsLevelHead, IsReport, IsLeave, IsTravel) values(@P, @L1, @L2, '', '', '', '', '', 'N', 'N', 'N', 'N')",
                        ("@P", p), ("@L1", p == Emp ? Head1 : ""), ("@L2", p == Emp ? Head2 : ""));
            }
            // The results are pasted into SQL text as column names, which is why every use wraps
            // them in brackets.
            el = LeaveField("LEL", "L", "N");
            cl = LeaveField("LCL", "L", "N");
            // Emp's 2030 ledger row has 10 added for LEL and 2 for LCL, with the plain columns at
            // 0. The pages show balances of 10 and 2. Consumed reads the plain column, which
            // posting raises: for example, it becomes 3 after three LEL days.
            Execute($"insert into tblLeaveLedger(Paycode, LYear, [{el}], [{el}_ADD], [{el}_CARY], [{el}_CASH], [{cl}], [{cl}_ADD], [{cl}_CARY], [{cl}_CASH]) values(@P, 2030, 0, 10, 0, 0, 0, 2, 0, 0)", ("@P", Emp));
            // Covers 1 to 31 March 2030 and stops once AddDays moves into April. April dates
            // therefore have no register rows, and some tests depend on that.
            for (var d = new DateTime(2030, 3, 1); d.Month == 3; d = d.AddDays(1))
            {
                // March 2030 begins on a Friday, so its Sundays are the 3rd, 10th, 17th, 24th and
                // 31st. For example, the 10th lies inside the 8th to 11th range and stays WO after
                // posting.
                bool wo = d.DayOfWeek == DayOfWeek.Sunday;
                // Sundays get status WO, shift OFF and WO_Value 1. Other days get status A on
                // shift LS1 with every value at zero, and a deleted leave returns a day to this
                // state.
                Execute("insert into tblTimeRegister(Paycode, DateOffice, Status, Shift, ShiftAttended, PresentValue, AbsentValue, Holiday_Value, WO_Value, LeaveValue, LeaveType, LeaveCode, LeaveAmount, Reason, Voucher_No) " +
                        "values(@P, @D, @S, @Shift, @Shift, 0, 0, 0, @WO, 0, '', '', 0, '', '')", ("@P", Emp), ("@D", d.ToString("yyyy-MM-dd")), ("@S", wo ? "WO" : "A"), ("@Shift", wo ? "OFF" : "LS1"), ("@WO", wo ? 1 : 0));
            }
        }

        /// <summary>The text of the drop-down's option that holds the given part, e.g. "/ LEL /".</summary>
        static string Option(WebPage page, string select, string part)
        {
            // Matches the first select with the given id, lazily up to its closing tag. Singleline
            // lets the pattern span line breaks. If no such select exists, the match is empty.
            string list = Regex.Match(page.Html, "<select[^>]*id=\"" + select + "\".*?</select>", RegexOptions.Singleline).Value;
            // Each option text is HTML-decoded so it can be posted back as the drop-down value.
            // First throws, failing the test, when no option contains the part.
            return System.Net.WebUtility.HtmlDecode(Regex.Matches(list, "<option[^>]*>([^<]*)</option>").Cast<Match>().Select(m => m.Groups[1].Value).First(t => t.Contains(part)));
        }

        static double Consumed(string field) => Convert.ToDouble(Scalar($"select [{field}] from tblLeaveLedger where Paycode = @P and LYear = 2030", ("@P", Emp)));

        /// <summary>
        /// Gives the Status of Emp's register row for a yyyy-MM-dd date. The values seen here are
        /// A, WO and the leave code LEL.
        /// </summary>
        static string Status(string date) => (string)Scalar("select Status from tblTimeRegister where Paycode = @P and DateOffice = @D", ("@P", Emp), ("@D", date));

        /// <summary>
        /// Writes a pending request straight to the database: a tblLA row with IsAllowed 'P' and
        /// LeaveValue 1, plus one level-1 tblAA row for Head1, both stamped with entryDate. The
        /// caller picks vno and must keep it unique within a test. No level-2 row is made, so tests
        /// that need one insert it themselves.
        /// </summary>
        void Request(int vno, string field, string from, string to, string entryDate)
        {
            Execute("insert into tblLA(VNO, Paycode, LeaveField, FromDate, ToDate, ApplyDate, LeaveValue, FSDay, IsAllowed, Remark, IsMail, Reason) values(@V, @P, @F, @From, @To, @E, 1, '', 'P', 'L remark', 'N', 'NONE');" +
                    "insert into tblAA(Paycode, VNo, LLevel, IsAllowed, APPaycode, IsAPMail, EntryDate) values(@P, @V, 1, 'P', @H, 'N', @E)",
                    ("@V", vno), ("@P", Emp), ("@F", field), ("@From", from), ("@To", to), ("@E", entryDate), ("@H", Head1));
        }

        /// <summary>
        /// Opens the admin posting page and posts btnGetLeave for Emp over the range. The page it
        /// returns lists each leave in ddlLeave with the balance at the end, for example ending in
        /// "/ 10".
        /// </summary>
        WebPage AdminLeavePage(WebFormsClient admin, string from, string to)
        {
            WebPage page = admin.Get("/Leave/LeaveApplication.aspx");
            return admin.Post(page, "btnGetLeave", WebFormsClient.Form("txtPaycode", Emp, "txtFromDate", from, "txtToDate", to));
        }

        [Fact]
        public void AdminPostsLeaveAndDeletesIt()
        {
            var admin = Admin();
            // The paycode picked in the search comes back to its user while another user opens the page.
            WebPage page = admin.Post(admin.Get("/Leave/LeaveApplication.aspx"), "btnSearch");
            Admin().Get("/Leave/LeaveApplication.aspx");
            // The angle brackets around Emp make the row match only a cell whose whole text is the
            // paycode. The selected paycode must come back in txtPaycode for this admin's own
            // session.
            Assert.Equal(Emp, admin.Post(page, eventTarget: page.InRow(">" + Emp + "<", "lnkSelect")).Value("txtPaycode"));

            page = AdminLeavePage(admin, "2030-03-08", "2030-03-11");
            string item = Option(page, "ddlLeave", "/ LEL /");
            // Before posting, the balance equals the 10 added in the ledger.
            Assert.EndsWith("/ 10", item);
            // Posted without a logged-in session, the save goes to the login and posts no leave.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", item, "ddlDuration", "Full Day")).Url.AbsolutePath);
            // The ledger still reads 0, so the post without a session wrote nothing.
            Assert.Equal(0.0, Consumed(el));

            page = admin.Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", item, "ddlDuration", "Full Day"));
            Assert.Contains("Data Saved.", page.Alerts);
            // 8 to 11 March is Friday to Monday, and Sunday the 10th is a weekly off. Three days
            // count, so the column becomes 3 and the listed balance falls from 10 to 7.
            Assert.Equal(3.0, Consumed(el));
            Assert.Equal("LEL", Status("2030-03-08"));
            Assert.Equal("WO", Status("2030-03-10"));
            Assert.EndsWith("/ 7", Option(AdminLeavePage(admin, "2030-03-08", "2030-03-11"), "ddlLeave", "/ LEL /"));

            // A leave that starts before the chosen dates and ends after them is listed too.
            Assert.Contains("2030-03-08", admin.Post(AdminLeavePage(admin, "2030-03-09", "2030-03-10"), "btnDeleteLeave").Text);
            // Lists the whole month and moves to the delete page, which keeps this admin's chosen
            // paycode.
            page = admin.Post(AdminLeavePage(admin, "2030-03-01", "2030-03-31"), "btnDeleteLeave");
            Assert.EndsWith("/Leave/LeaveDelete.aspx", page.Url.AbsolutePath);
            // Another user sending another paycode to the delete page leaves this user's list as it is.
            var other = Admin();
            other.Post(other.Get("/Leave/LeaveApplication.aspx"), "btnDeleteLeave", WebFormsClient.Form("txtPaycode", Head1));
            page = admin.Get("/Leave/LeaveDelete.aspx");
            Assert.Contains("2030-03-08", page.Text);
            // The delete posted without a logged-in session goes to the login and deletes nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, eventTarget: page.InRow("2030-03-08", "lnkDelete")).Url.AbsolutePath);
            // Still 3, because the post without a session deleted nothing.
            Assert.Equal(3.0, Consumed(el));
            page = admin.Post(page, eventTarget: page.InRow("2030-03-08", "lnkDelete"));
            Assert.Contains("Leave Deleted Successfully.", page.Alerts);
            Assert.DoesNotContain("2030-03-08", page.Text);
            // Deleting reverses the posting: the column goes back to 0, the 8th returns to A and
            // the balance returns to 10.
            Assert.Equal(0.0, Consumed(el));
            Assert.Equal("A", Status("2030-03-08"));
            Assert.EndsWith("/ 10", Option(AdminLeavePage(admin, "2030-03-08", "2030-03-11"), "ddlLeave", "/ LEL /"));
        }

        [Fact]
        public void AdminPostingRefusesMissingLeaveAndPostedDates()
        {
            var admin = Admin();
            WebPage page = AdminLeavePage(admin, "2030-03-12", "2030-03-13");
            // Posting without choosing ddlLeave gives this alert.
            Assert.Contains("Please Select Leave first", admin.Post(page, "btnProcess").Alerts);

            string item = Option(page, "ddlLeave", "/ LEL /");
            // 12 and 13 March are Tuesday and Wednesday, so they post as two days.
            Assert.Contains("Data Saved.", admin.Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", item, "ddlDuration", "Full Day")).Alerts);
            page = AdminLeavePage(admin, "2030-03-13", "2030-03-13");
            // The 13th is already posted, so even a half day on it is refused and the ledger stays
            // at 2.
            page = admin.Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", Option(page, "ddlLeave", "/ LEL /"), "ddlDuration", "First Half"));
            Assert.Contains("Some leave already applied for the same date rang and paycode", page.Alerts);
            Assert.Equal(2.0, Consumed(el));

            // Limits of 1 to 2 days: a holiday counts by the holiday setting, a day without register rows counts
            // as one, a half day as a half.
            Execute("update tblLeaveMaster set SMin = 1, SMax = 2, IsOffInclude = 'Y' where LeaveField = @F; update tblTimeRegister set Holiday_Value = 1 where Paycode = @P and DateOffice = '2030-03-05'",
                    ("@F", el), ("@P", Emp));
            // Each case is from date, to date, duration and expected alert. 4 to 6 March is three
            // days with the 5th a holiday, and it saves under SMax 2 only if the holiday is left
            // out. 2 April has no register row and counts as one day. A half day on the 7th is
            // 0.5, which is below SMin 1.
            foreach (var c in new[] { ("2030-03-04", "2030-03-06", "Full Day", "Data Saved."), ("2030-04-02", "2030-04-02", "Full Day", "Data Saved."),
                                      ("2030-03-07", "2030-03-07", "First Half", "Leave Days are Less than The Minimum Leave Limit. Please check in Leave Acrrual setting.") })
            {
                page = AdminLeavePage(admin, c.Item1, c.Item2);
                Assert.Contains(c.Item4, admin.Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", Option(page, "ddlLeave", "/ LEL /"), "ddlDuration", c.Item3)).Alerts);
            }
        }

        [Fact]
        public void RequestGoesThroughBothLevelsToPostedLeave()
        {
            var emp = LoginAs(Emp, "pw");
            WebPage page = emp.Get("/LeaveManagement/LeaveRequest.aspx");
            page = emp.Post(page, "btnGetLeave", WebFormsClient.Form("txtFromDate", "2030-03-19", "txtToDate", "2030-03-20"));
            // Changing ddlLeave is its own postback, and that postback fills lblBalanceLeave for
            // the chosen leave.
            page = emp.Post(page, eventTarget: "ddlLeave", changes: WebFormsClient.Form("ddlLeave", Option(page, "ddlLeave", "/ LEL /")));
            // The balance is the 10 added in the ledger, since no request is pending yet.
            Assert.Equal("10", Regex.Match(page.Html, "id=\"lblBalanceLeave\">([^<]*)<").Groups[1].Value);
            page = emp.Post(page, "btnProcess", WebFormsClient.Form("ddlDuration", "Full Day", "txtRemark", "L family"));
            // A saved request redirects to the main page instead of showing an alert.
            Assert.EndsWith("/MainPage/Main.aspx", page.Url.AbsolutePath);
            // This is Emp's only pending tblLA row, because setup emptied the table.
            int vno = Convert.ToInt32(Scalar("select VNO from tblLA where Paycode = @P and IsAllowed = 'P'", ("@P", Emp)));
            // Saving creates the level-1 tblAA row, addressed to the head named in Emp's L1.
            Assert.Equal(Head1, Scalar("select APPaycode from tblAA where Paycode = @P and LLevel = 1", ("@P", Emp)));

            // Head1 accepts first. Head2 then finds the request in its own list and accepts it
            // too.
            foreach (string head in new[] { Head1, Head2 })
            {
                var approver = LoginAs(head, "pw");
                page = approver.Get("/LeaveManagement/ApproveLeave.aspx");
                page = approver.Post(page, eventTarget: page.InRow("L Employee " + Emp, "lnkEdit"));
                Assert.EndsWith("/LeaveManagement/LeaveApplicationView.aspx", page.Url.AbsolutePath);
                // 19 and 20 March are Tuesday and Wednesday, both working days, so the application
                // shows 2.
                Assert.Equal("2", Regex.Match(page.Html, "id=\"lblApplicationDays\">([^<]*)<").Groups[1].Value);
                page = approver.Post(page, "btnAccept", WebFormsClient.Form("txtApRemark", "L ok " + head));
                Assert.EndsWith("/LeaveManagement/ApproveLeave.aspx", page.Url.AbsolutePath);
                // Each accept marks that head's tblAA row Y and copies the remark to LastAPRemark
                // on tblLA.
                Assert.Equal("Y", Scalar("select IsAllowed from tblAA where Paycode = @P and APPaycode = @H", ("@P", Emp), ("@H", head)));
                Assert.Equal("L ok " + head, Scalar("select LastAPRemark from tblLA where Paycode = @P", ("@P", Emp)));
            }

            // After the last level accepts, the request becomes Y and is posted. A tblLeaveUpdate
            // row carries its VNO as VoucherNo, the ledger rises by 2, and both days show LEL.
            Assert.Equal("Y", Scalar("select IsAllowed from tblLA where Paycode = @P", ("@P", Emp)));
            Assert.Equal(vno, Convert.ToInt32(Scalar("select VoucherNo from tblLeaveUpdate where Paycode = @P and FromDate = '2030-03-19' and ToDate = '2030-03-20'", ("@P", Emp))));
            Assert.Equal(2.0, Consumed(el));
            Assert.Equal("LEL", Status("2030-03-19"));
            Assert.Equal("LEL", Status("2030-03-20"));
        }

        [Fact]
        public void AdminRequestsLeaveForTypedPaycode()
        {
            var admin = Admin();
            // A paycode containing a quote is reported as missing rather than matched to Emp.
            Assert.Contains("Paycode does not exists.", admin.Post(admin.Get("/LeaveManagement/LeaveRequest.aspx"), "btnGetEmployeeDetail", WebFormsClient.Form("lblPayode", "L'0001")).Alerts);
            WebPage page = admin.Post(admin.Get("/LeaveManagement/LeaveRequest.aspx"), "btnGetEmployeeDetail", WebFormsClient.Form("lblPayode", Emp));
            page = admin.Post(page, "btnGetLeave", WebFormsClient.Form("txtFromDate", "2030-03-21", "txtToDate", "2030-03-21"));
            // The same second-half LEL form is used for the post without a session and for the
            // admin's post.
            var second = WebFormsClient.Form("ddlLeave", Option(page, "ddlLeave", "/ LEL /"), "ddlDuration", "Second Half");
            // Posted without a logged-in session, the request goes to the login and saves nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnProcess", second).Url.AbsolutePath);
            // No tblLA row exists, so the post without a session saved nothing.
            Assert.Null(Scalar("select VNO from tblLA where Paycode = @P", ("@P", Emp)));
            page = admin.Post(page, "btnProcess", second);
            Assert.EndsWith("/MainPage/Main.aspx", page.Url.AbsolutePath);
            // Second Half is stored as FSDay 'S'. The first saved request gets VNO 1 here.
            Assert.Equal("S", Scalar("select FSDay from tblLA where Paycode = @P and VNO = 1", ("@P", Emp)));
            Assert.Equal(Head1, Scalar("select APPaycode from tblAA where Paycode = @P and VNo = 1", ("@P", Emp)));

            // The other half of the day can be applied for, and a rejected request does not block a new one.
            foreach (string duration in new[] { "First Half", "Full Day" })
            {
                page = admin.Post(admin.Get("/LeaveManagement/LeaveRequest.aspx"), "btnGetEmployeeDetail", WebFormsClient.Form("lblPayode", Emp));
                page = admin.Post(page, "btnGetLeave", WebFormsClient.Form("txtFromDate", "2030-03-21", "txtToDate", "2030-03-21"));
                Assert.EndsWith("/MainPage/Main.aspx", admin.Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", Option(page, "ddlLeave", "/ LEL /"), "ddlDuration", duration)).Url.AbsolutePath);
                // Every request is rejected right after it is saved. The First Half passes while
                // the Second Half is still pending, and the Full Day passes only once both halves
                // are N.
                Execute("update tblLA set IsAllowed = 'N' where Paycode = @P", ("@P", Emp));
            }
            // Second half, first half and full day give three rows.
            Assert.Equal(3, Convert.ToInt32(Scalar("select count(*) from tblLA where Paycode = @P", ("@P", Emp))));
        }

        [Fact]
        public void RequestRefusedOverBalanceOnPostedDatesAndWithoutLeave()
        {
            var emp = LoginAs(Emp, "pw");
            WebPage page = emp.Post(emp.Get("/LeaveManagement/LeaveRequest.aspx"), "btnGetLeave", WebFormsClient.Form("txtFromDate", "2030-03-12", "txtToDate", "2030-03-14"));
            Assert.Contains("Please Select Leave first", emp.Post(page, "btnProcess").Alerts);
            // 12 to 14 March is three working days against an LCL balance of 2.
            Assert.Contains("Insufficient Balance for the selection date to apply. Please check Pending application and Leave Balance.",
                            emp.Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", Option(page, "ddlLeave", "/ LCL /"))).Alerts);

            // This processed posting for the 12th and 13th is inserted directly and overlaps the
            // requested range.
            Execute("insert into tblLeaveUpdate(Paycode, FromDate, ToDate, LeaveField, LeaveCode, LeaveValue, VoucherNo, FSLeave, IsProcess, EmpRemark) values(@P, '2030-03-12', '2030-03-13', @F, 'LEL', 2, 90, '', 'Y', '')",
                    ("@P", Emp), ("@F", el));
            Assert.Contains("Another Leave already applied within this date range.",
                            emp.Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", Option(page, "ddlLeave", "/ LEL /"))).Alerts);
            // None of the refused requests created a tblLA row.
            Assert.Null(Scalar("select VNO from tblLA where Paycode = @P", ("@P", Emp)));

            // A holiday counts as a leave day when the leave type includes holidays (3 days over a balance of 2).
            Execute($"update tblTimeRegister set Holiday_Value = 1 where Paycode = @P and DateOffice = '2030-03-27'; update tblLeaveMaster set IsHolidayInclude = 'Y' where LeaveField = '{cl}'", ("@P", Emp));
            // 26 to 28 March is Tuesday to Thursday. With the 27th a holiday and holidays included
            // for LCL, three days count against a balance of 2.
            page = emp.Post(emp.Get("/LeaveManagement/LeaveRequest.aspx"), "btnGetLeave", WebFormsClient.Form("txtFromDate", "2030-03-26", "txtToDate", "2030-03-28"));
            Assert.Contains("Insufficient Balance for the selection date to apply. Please check Pending application and Leave Balance.",
                            emp.Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", Option(page, "ddlLeave", "/ LCL /"))).Alerts);
            // Days without register rows count from the first to the last: a pending two-day request uses up the balance of 2.
            Request(1, cl, "2030-04-02", "2030-04-03", "2030-01-01");
            // 9 April asks for one day, but the pending 2 to 3 April request already holds both
            // LCL days.
            page = emp.Post(emp.Get("/LeaveManagement/LeaveRequest.aspx"), "btnGetLeave", WebFormsClient.Form("txtFromDate", "2030-04-09", "txtToDate", "2030-04-09"));
            Assert.Contains("Insufficient Balance for the selection date to apply. Please check Pending application and Leave Balance.",
                            emp.Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", Option(page, "ddlLeave", "/ LCL /"))).Alerts);
            // An empty level head is no level head.
            Execute("update tblET set L1 = '' where Paycode = @P", ("@P", Emp));
            page = emp.Post(emp.Get("/LeaveManagement/LeaveRequest.aspx"), "btnGetLeave", WebFormsClient.Form("txtFromDate", "2030-03-19", "txtToDate", "2030-03-20"));
            Assert.Contains("Level Head not defined for this paycode.", emp.Post(page, "btnProcess", WebFormsClient.Form("ddlLeave", Option(page, "ddlLeave", "/ LEL /"))).Alerts);
            // Only the directly inserted request remains, so the level-head refusal saved nothing.
            Assert.Equal(1, Convert.ToInt32(Scalar("select count(*) from tblLA where Paycode = @P", ("@P", Emp))));
        }

        [Fact]
        public void ApproverHoldsThenRejectsAndAdminRefreshes()
        {
            Request(1, el, "2030-03-26", "2030-03-27", "2030-01-01");
            var head = LoginAs(Head1, "pw");
            WebPage page = head.Get("/LeaveManagement/ApproveLeave.aspx");
            page = head.Post(page, eventTarget: page.InRow("L Employee " + Emp, "lnkEdit"));
            // confirm_value "Yes" answers the page's confirmation, and Hold sets the request to H.
            page = head.Post(page, "btnHold", WebFormsClient.Form("txtApRemark", "L wait", "confirm_value", "Yes"));
            Assert.Equal("H", Scalar("select IsAllowed from tblLA where Paycode = @P", ("@P", Emp)));

            // The held view lists the request, so it can be opened again for the reject.
            page = head.Post(page, "btnView", WebFormsClient.Form("Status", "rbtnHold"));
            page = head.Post(page, eventTarget: page.InRow("L Employee " + Emp, "lnkEdit"));
            // The same reject posted without a logged-in session goes to the login and changes nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnReject", WebFormsClient.Form("txtApRemark", "L no")).Url.AbsolutePath);
            Assert.Equal("H", Scalar("select IsAllowed from tblLA where Paycode = @P", ("@P", Emp)));
            head.Post(page, "btnReject", WebFormsClient.Form("txtApRemark", "L no"));
            // Reject marks both the tblLA row and its tblAA row N.
            Assert.Equal("N", Scalar("select IsAllowed from tblLA where Paycode = @P", ("@P", Emp)));
            Assert.Equal("N", Scalar("select IsAllowed from tblAA where Paycode = @P", ("@P", Emp)));
            page = head.Post(head.Get("/LeaveManagement/ApproveLeave.aspx"), "btnView", WebFormsClient.Form("Status", "rbtnRejected"));
            // A rejected request can no longer be opened. The alert text keeps the escaped quote
            // as it appears in the page output.
            Assert.Contains("You can\\'t edit this Leave because this leave is processed.", head.Post(page, eventTarget: page.InRow("L Employee " + Emp, "lnkEdit")).Alerts);

            // Request 2 is set up as if Head1 had accepted: its level-1 row becomes Y and a
            // pending level-2 row for Head2 is added.
            Request(2, el, "2030-03-28", "2030-03-28", "2030-01-01");
            Execute("update tblAA set IsAllowed = 'Y' where Paycode = @P and VNo = 2; insert into tblAA(Paycode, VNo, LLevel, IsAllowed, APPaycode, IsAPMail, EntryDate) values(@P, 2, 2, 'P', @H, 'N', '2030-01-01')",
                    ("@P", Emp), ("@H", Head2));
            var admin = Admin();
            page = admin.Get("/LeaveManagement/ApproveLeave.aspx");
            // The same refresh posted without a logged-in session goes to the login.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, eventTarget: page.InRow("L Employee " + Emp, "lnkRefresh"), changes: WebFormsClient.Form("confirm_value", "Yes")).Url.AbsolutePath);
            // After the refresh, the counts below show one tblAA row for VNo 2 and that row is
            // pending.
            admin.Post(page, eventTarget: page.InRow("L Employee " + Emp, "lnkRefresh"), changes: WebFormsClient.Form("confirm_value", "Yes"));
            Assert.Equal(1, Convert.ToInt32(Scalar("select count(*) from tblAA where Paycode = @P and VNo = 2", ("@P", Emp))));
            Assert.Equal("P", Scalar("select IsAllowed from tblAA where Paycode = @P and VNo = 2", ("@P", Emp)));

            // Accept on the last level, or with first manual approval, of a leave whose dates are already posted
            // leaves the request pending.
            Request(3, el, "2030-03-12", "2030-03-12", "2030-01-01");
            // Emptying L2 makes Head1 the last level. The processed posting on the 12th overlaps
            // request 3.
            Execute("update tblET set L2 = '' where Paycode = @P; insert into tblLeaveUpdate(Paycode, FromDate, ToDate, LeaveField, LeaveCode, LeaveValue, VoucherNo, FSLeave, IsProcess, EmpRemark) " +
                    "values(@P, '2030-03-12', '2030-03-12', @F, 'LEL', 1, 90, '', 'Y', '')", ("@P", Emp), ("@F", el));
            // IsFMA is a shared setting that is not reseeded, so its value is kept here and
            // written back in finally.
            object fma = Scalar("select IsFMA from tblLeaveSetting");
            try
            {
                // Under both IsFMA values, accepting request 3 on the posted date must leave it
                // pending as P.
                foreach (string f in new[] { "N", "Y" })
                {
                    Execute("update tblLeaveSetting set IsFMA = @F", ("@F", f));
                    page = head.Get("/LeaveManagement/ApproveLeave.aspx");
                    // The grid shows dates as dd/MM/yyyy, and the row is found by that text.
                    head.Post(head.Post(page, eventTarget: page.InRow("12/03/2030", "lnkEdit")), "btnAccept", WebFormsClient.Form("txtApRemark", "L ok"));
                    Assert.Equal("P", Scalar("select IsAllowed from tblLA where Paycode = @P and VNO = 3", ("@P", Emp)));
                }
            }
            finally
            {
                Execute("update tblLeaveSetting set IsFMA = @F", ("@F", fma));
            }
        }

        [Fact]
        public void EmployeeDeletesOnlyPendingRequest()
        {
            Request(1, el, "2030-03-26", "2030-03-26", "2030-01-01");
            Request(2, el, "2030-03-27", "2030-03-27", "2030-01-01");
            // Request 2 is marked accepted, so the default status view lists only request 1.
            Execute("update tblLA set IsAllowed = 'Y' where Paycode = @P and VNO = 2", ("@P", Emp));
            var emp = LoginAs(Emp, "pw");
            WebPage page = emp.Get("/LeaveManagement/LeaveStatus.aspx");
            Assert.Contains("26/03/2030", page.Text);
            Assert.DoesNotContain("27/03/2030", page.Text);
            // The delete posted without a logged-in session goes to the login and deletes nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, eventTarget: page.InRow("26/03/2030", "lnkDelete")).Url.AbsolutePath);
            // Request 1 still has its level-1 tblAA row after the post without a session.
            Assert.Equal(1, Convert.ToInt32(Scalar("select count(*) from tblAA where Paycode = @P and VNo = 1", ("@P", Emp))));
            page = emp.Post(page, eventTarget: page.InRow("26/03/2030", "lnkDelete"));
            Assert.Contains("Leave deleted successfully.", page.Alerts);
            // Deleting a pending request also removes its tblAA row.
            Assert.Equal(0, Convert.ToInt32(Scalar("select count(*) from tblAA where Paycode = @P and VNo = 1", ("@P", Emp))));

            // The accepted view lists request 2, and deleting it is refused.
            page = emp.Post(page, "btnView", WebFormsClient.Form("Status", "rbtnAccepted"));
            page = emp.Post(page, eventTarget: page.InRow("27/03/2030", "lnkDelete"));
            Assert.Contains("You can not delete this Leave because this leave is processed.", page.Alerts);
            // Only request 2 remains, so request 1's tblLA row was deleted as well.
            Assert.Equal(1, Convert.ToInt32(Scalar("select count(*) from tblLA where Paycode = @P", ("@P", Emp))));
        }

        [Fact]
        public void AutoApprovalForwardsThenPostsOldRequests()
        {
            // Five days ago is older than the limit of 3 set below in L1AA and L2AA. Request 2 is
            // entered today and stays inside the limit.
            string old = DateTime.Now.AddDays(-5).ToString("yyyy-MM-dd");
            Request(1, el, "2030-03-26", "2030-03-27", old);
            Request(2, el, "2030-03-29", "2030-03-29", DateTime.Now.ToString("yyyy-MM-dd"));
            // The four settings are read into an array in column order so that finally can write
            // them back as they were.
            object[] setting;
            using (var cn = OpenDatabase())
            using (var reader = new System.Data.SqlClient.SqlCommand("select IsAutoApproval, L1AA, L2AA, IsAutoReject from tblLeaveSetting", cn).ExecuteReader())
            {
                reader.Read();
                setting = new object[4];
                reader.GetValues(setting);
            }
            Execute("update tblLeaveSetting set IsAutoApproval = 'Y', L1AA = 3, L2AA = 3, IsAutoReject = 'N'");
            try
            {
                // The login alone is followed by the changes asserted below, so auto-approval runs
                // at login and no page is posted.
                LoginAs(Head1, "pw");
                // Request 1's old level-1 row is forwarded and a pending level-2 row is created,
                // while the recent request 2 stays P.
                Assert.Equal("Auto Forward", Scalar("select APRemark from tblAA where Paycode = @P and VNo = 1 and LLevel = 1", ("@P", Emp)));
                Assert.Equal("P", Scalar("select IsAllowed from tblAA where Paycode = @P and VNo = 1 and LLevel = 2", ("@P", Emp)));
                Assert.Equal("P", Scalar("select IsAllowed from tblAA where Paycode = @P and VNo = 2", ("@P", Emp)));

                // Backdating the new level-2 row makes it old enough for the next login.
                Execute("update tblAA set EntryDate = @E where Paycode = @P and VNo = 1 and LLevel = 2", ("@E", old), ("@P", Emp));
                LoginAs(Head1, "pw");
                // Both levels now carry Auto Approve. The request is then posted as voucher 1,
                // consuming two days, 26 and 27 March, and marking the 26th LEL.
                Assert.Equal(2, Convert.ToInt32(Scalar("select count(*) from tblAA where Paycode = @P and VNo = 1 and APRemark = 'Auto Approve'", ("@P", Emp))));
                Assert.Equal(1, Convert.ToInt32(Scalar("select VoucherNo from tblLeaveUpdate where Paycode = @P", ("@P", Emp))));
                Assert.Equal("Y", Scalar("select IsAllowed from tblLA where Paycode = @P and VNO = 1", ("@P", Emp)));
                Assert.Equal(2.0, Consumed(el));
                Assert.Equal("LEL", Status("2030-03-26"));
            }
            finally
            {
                // Writes back the four saved settings, even if an assert failed.
                Execute("update tblLeaveSetting set IsAutoApproval = @A, L1AA = @L1, L2AA = @L2, IsAutoReject = @R", ("@A", setting[0]), ("@L1", setting[1]), ("@L2", setting[2]), ("@R", setting[3]));
            }
        }
    }
}
