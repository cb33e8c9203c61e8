/*
 * End-to-end checks of the report criteria pages and the report viewer, run against a seeded
 * database. The constructor seeds companies, departments, employees, door punches, a leave ledger,
 * posted leaves and leave requests, and the static fields make this happen once per test run. Each
 * test drives a criteria page through WebFormsClient postbacks until it reaches ReportViewer.aspx.
 * It then reads the report tables out of the HTML with Rows or Mine, and single labelled values
 * with TextObject. The expected strings are the seed values after the viewer's formatting, such as
 * dates as dd/MM/yyyy and amounts to two decimals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using static TAWeb.Tests.WebFormsClient;

namespace TAWeb.Tests
{
    /// <summary>
    /// Report criteria pages and the report viewer. Employees R0001, R0002 (company R1) and R0003 (company R2);
    /// departments R1 (R0001) and R2 (R0002, R0003); door punches in May 2031; leave year 2031 with the leave
    /// types RCL (leave) and ROD (other, fixed).
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Leave-field column names returned by LeaveField, used both as ledger column prefixes and
        /// in expected rows; a non-null rcl also marks the seed as done.
        /// </summary>
        static string rcl, rod;

        /// <summary>
        /// xUnit builds a new instance for every test, but the static guard means the seed runs
        /// only for the first one and the later tests reuse its rows.
        /// </summary>
        public ReportTests()
        {
            if (rcl != null) return;
            // Old R rows are deleted before the masters are inserted again, so a rerun starts from
            // the same data; the employee-linked tables are cleared before tblEmployee and the
            // masters.
            Execute("delete from MachineRawPunch where Paycode like 'R000%'; delete from tblLeaveUpdate where Paycode like 'R000%'; delete from tblLA where Paycode like 'R000%';" +
                    "delete from tblAA where Paycode like 'R000%'; delete from tblLeaveLedger where Paycode like 'R000%'; delete from tblEmployeeShiftMaster where Paycode like 'R000%';" +
                    "delete from tblET where Paycode like 'R000%'; delete from tblEmployee where Paycode like 'R000%'; delete from tblCompany where CompanyCode in ('R1', 'R2'); delete from tblDepartment where DepartmentCode in ('R1', 'R2');" +
                    "delete from tblDivision where DivisionCode = 'R1'; delete from tblGrade where GradeCode = 'R1'; delete from tblCatagory where CAT = 'R1';" +
                    "insert into tblCompany(CompanyCode, CompanyName, CompanyAddress, PANNUM, TANNUMBER) values('R1', 'R Company One', '', '', ''); " +
                    "insert into tblCompany(CompanyCode, CompanyName, CompanyAddress, PANNUM, TANNUMBER) values('R2', 'R Company Two', '', '', '');" +
                    "insert into tblDepartment(DepartmentCode, DepartmentName, DepartmentHead, Email_ID) values('R1', 'R Dept One', '', ''); " +
                    "insert into tblDepartment(DepartmentCode, DepartmentName, DepartmentHead, Email_ID) values('R2', 'R Dept Two', '', '');" +
                    "insert into tblDivision(DivisionCode, DivisionName) values('R1', 'R Section One'); insert into tblGrade(GradeCode, GradeName) values('R1', 'R Grade One');" +
                    "insert into tblCatagory(CAT, CatagoryName) values('R1', 'R Cat One')");
            // Each tuple is (paycode, company, department); R0003 is the only employee in company
            // R2, so company R1 selects R0001 and R0002 while department R2 selects R0002 and
            // R0003.
            foreach (var e in new[] { ("R0001", "R1", "R1"), ("R0002", "R1", "R2"), ("R0003", "R2", "R2") })
            {
                string n = e.Item1.Substring(4);
                Execute("insert into tblEmployee(Active, PresentCardNo, Paycode, EmpName, GuardianName, CompanyCode, DepartmentCode, DivisionCode, GradeCode, CAT, E_Mail1, Qualification, DateOfJoin, DateOfBirth," +
                        " BloodGroup, IsMarried, Sex, BankAcc, Address1, Telephone1, Address2, Telephone2, LeavingDate, LeavingReason) values('Y', @Card, @P, @Name, 'R Guardian ' + @N, @C, @D, 'R1', 'R1', 'R1'," +
                        " 'r' + @N + '@example.com', 'R Degree', '2021-02-01', '1990-10-10', 'O+', 'N', 'F', '', 'R Street ' + @N, '', 'R Home ' + @N, '', null, null);" +
                        "insert into tblEmployeeShiftMaster(Paycode, CardNo, PermisLateArrival, PermisEarlyDeprt, IsTimeLossAllowed, IsHalfDay, Half, IsOT, ShiftType, Shift, FirstOffDay, SecondOffDay," +
                        " IsRoundTheClockWork, OTRate) values(@P, @Card, 0, 0, 'N', 'N', 0, 'Y', 'F', 'R1', 'SUN', 'NON', 'Y', 000.00)",
                        ("@Card", "0000R00" + n), ("@P", e.Item1), ("@Name", "R Emp " + n), ("@N", n), ("@C", e.Item2), ("@D", e.Item3));
            }
            // Only R0001 gets a tblET row and a web password, which lets
            // EmployeeLoginGetsNoSelectionAndOnlyOwnRow log in as that employee.
            Execute("insert into tblET(Paycode, Password, IsReport) values('R0001', 'R0001', 'Y'); update tblEmployee set WebPassword = 'R0001' where Paycode = 'R0001'");
            // Door n is machine 2n-1 (in) and 2n (out).
            foreach (var p in new[] { ("R0001", "2031-05-05 09:00", "01"), ("R0001", "2031-05-05 12:00", "02"), ("R0001", "2031-05-05 13:00", "03"), ("R0001", "2031-05-05 17:30", "04"),
                                      ("R0001", "2031-05-06 09:15", "01"), ("R0001", "2031-05-06 18:00", "02"), ("R0002", "2031-05-05 08:00", "01"), ("R0002", "2031-05-05 16:00", "02"),
                                      ("R0003", "2031-05-05 10:00", "01"), ("R0003", "2031-05-05 11:00", "02") })
                Execute("insert into MachineRawPunch(CardNo, OfficePunch, P_Day, IsManual, MC_No, Paycode) values(@Card, @T, 'N', 'N', @M, @P)",
                        ("@Card", "0000R00" + p.Item1.Substring(4)), ("@T", p.Item2 + ":00"), ("@M", p.Item3), ("@P", p.Item1));

            // Called after the punches and before the ledger because the ledger update needs the
            // returned column names.
            rcl = LeaveField("RCL", "L", "N");
            rod = LeaveField("ROD", "A", "Y");
            // Ledger: accrued (_ADD), carried (_CARY), consumed, encashed (_CASH) per year.
            foreach (var l in new[] { ("R0001", 2031, rcl, 10, 2, 3, 1), ("R0001", 2031, rod, 5, 0, 1, 0), ("R0001", 2030, rcl, 10, 0, 4, 0), ("R0001", 2030, rod, 5, 0, 0, 0),
                                      ("R0002", 2031, rcl, 8, 0, 0.5, 0), ("R0002", 2030, rcl, 20, 0, 0, 0), ("R0003", 2031, rcl, 9, 0, 0, 0) })
            {
                // Both leave types of one employee and year share a single ledger row, so the row
                // is inserted only if it is missing and then the four columns of this leave field
                // are updated. For R0001 in 2031, RCL has 10 accrued plus 2 carried, giving 12;
                // minus 3 consumed and 1 encashed, that leaves the balance of 8 that the leave
                // card shows.
                Execute("if not exists (select * from tblLeaveLedger where Paycode = @P and LYear = @Y) insert into tblLeaveLedger(Paycode, LYear) values(@P, @Y);" +
                        $"update tblLeaveLedger set [{l.Item3}_ADD] = @A, [{l.Item3}_CARY] = @C, [{l.Item3}] = @U, [{l.Item3}_CASH] = @S where Paycode = @P and LYear = @Y",
                        ("@P", l.Item1), ("@Y", l.Item2), ("@A", l.Item4), ("@C", l.Item5), ("@U", l.Item6), ("@S", l.Item7));
            }
            // Tuples are (paycode, from, to, field, code, value, voucher, FSLeave). Only the
            // February rows fall in the RCL register range, and R0002's half day carries FSLeave
            // "F".
            foreach (var u in new[] { ("R0001", "2031-02-03", "2031-02-04", rcl, "RCL", 2.0, 1, ""), ("R0001", "2031-03-10", "2031-03-10", rcl, "RCL", 1.0, 2, ""),
                                      ("R0001", "2031-04-01", "2031-04-01", rod, "ROD", 1.0, 3, ""), ("R0002", "2031-02-05", "2031-02-05", rcl, "RCL", 0.5, 1, "F") })
                Execute("insert into tblLeaveUpdate(Paycode, FromDate, ToDate, LeaveField, LeaveCode, LeaveValue, VoucherNo, FSLeave, IsProcess, EmpRemark) values(@P, @F, @T, @L, @C, @V, @N, @H, 'Y', 'R remark')",
                        ("@P", u.Item1), ("@F", u.Item2), ("@T", u.Item3), ("@L", u.Item4), ("@C", u.Item5), ("@V", u.Item6), ("@N", u.Item7), ("@H", u.Item8));
            // One request per employee, each with a level-1 approval row. R0001's is pending ("P")
            // with R0002 as approver. R0002's is accepted ("Y") with R0003 as approver, and only
            // this accepted one gets "R ok" as its last approver remark.
            foreach (var a in new[] { ("R0001", rcl, "2031-06-02", "2031-06-04", "P", "R0002"), ("R0002", rod, "2031-06-09", "2031-06-09", "Y", "R0003") })
                Execute("insert into tblLA(VNO, Paycode, LeaveField, FromDate, ToDate, ApplyDate, LeaveValue, FSDay, IsAllowed, Remark, IsMail, Reason, LastAPRemark) values(1, @P, @L, @F, @T, '2031-05-20', 1, '', @S, 'R trip', 'N', 'NONE', @R);" +
                        "insert into tblAA(Paycode, VNo, LLevel, IsAllowed, APPaycode, IsAPMail, EntryDate) values(@P, 1, 1, @S, @H, 'N', '2031-05-20')",
                        ("@P", a.Item1), ("@L", a.Item2), ("@F", a.Item3), ("@T", a.Item4), ("@S", a.Item5), ("@H", a.Item6), ("@R", a.Item5 == "Y" ? "R ok" : ""));
        }

        /// <summary>The rows of a report table the viewer shows, each as its cells joined by '|'.</summary>
        static List<string> Rows(WebPage page, string table)
        {
            // A report table is recognised by border="1" and its id. If it is missing, the group
            // value is empty and the result is an empty list.
            var m = Regex.Match(page.Html, @"<table border=""1"" id=""" + table + @""">(.*?)</table>", RegexOptions.Singleline);
            // The first row is skipped because it is the header, and each cell is HTML-decoded and
            // trimmed before the cells are joined.
            return Regex.Matches(m.Groups[1].Value, @"<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Skip(1)
                .Select(r => string.Join("|", Regex.Matches(r.Groups[1].Value, @"<td>(.*?)</td>").Cast<Match>().Select(c => WebUtility.HtmlDecode(c.Groups[1].Value).Trim()))).ToList();
        }

        /// <summary>
        /// Rows of other employees in the shared database are dropped, so only the seeded R000 rows
        /// are compared.
        /// </summary>
        static List<string> Mine(WebPage page, string table) => Rows(page, table).Where(r => r.StartsWith("R000")).ToList();

        /// <summary>
        /// Posts the viewer's back link; the tests expect it to return to the criteria page that
        /// opened the viewer.
        /// </summary>
        static WebPage Back(WebFormsClient client, WebPage viewer) => client.Post(viewer, eventTarget: "lnkbtnBack");

        /// <summary>
        /// Reads the cell after a cell holding exactly the name. A name that does not appear gives
        /// an empty string.
        /// </summary>
        static string TextObject(WebPage page, string name) => WebUtility.HtmlDecode(Regex.Match(page.Html, "<td>" + name + "</td><td>(.*?)</td>").Groups[1].Value);

        /// <summary>Leave report page: the report radio chosen (a postback), then the year and the other fields set and Generate clicked with the employees ticked.</summary>
        static WebPage LeaveReport(WebFormsClient client, string radio, Dictionary<string, string> form)
        {
            // The radio change must be posted first, because the postback it raises is what the
            // page reacts to before selection and generation.
            WebPage page = client.Get("/Report/LeaveReport.aspx");
            page = client.Post(page, changes: WebFormsClient.Form("Report", radio), eventTarget: radio);
            // btnSelection shows the employee list that Tick then marks.
            page = client.Post(page, "btnSelection");
            // Tick adds the two employees to the caller's dictionary, so extra fields such as
            // ddlLeave and the register dates travel with them to Generate.
            page.Tick(form, "R0001 : ", "R0002 : ");
            form["txtFromDate"] = "2031";
            return client.Post(page, "btnGenerate", form);
        }

        /// <summary>
        /// Returns the whole option text that starts with "code / ", which the tests then post as
        /// the dropdown value; it returns empty if there is no such option.
        /// </summary>
        static string Item(WebPage page, string code) => Regex.Match(page.Html, "<option[^>]*>(" + code + " / [^<]*)</option>").Groups[1].Value;

        [Fact]
        public void AccessReportShowsEachDoorsInAndOutPerEmployeeAndDay()
        {
            // Company R1 covers R0001 and R0002, so R0003's punches on the same day must not
            // appear.
            var client = WebFormsClient.Admin();
            WebPage page = client.Post(client.Get("/Report/AccessReport.aspx"), "btnSelection");
            var form = page.Tick(WebFormsClient.Form(), "R1 : R Company One");
            form["txtFromDate"] = "2031-05-05";
            form["txtToDate"] = "2031-05-06";
            // The same Generate post from a client with no login is sent to the login page.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnGenerate", form).Url.AbsolutePath);
            page = client.Post(page, "btnGenerate", form);
            Assert.EndsWith("/Report/ReportViewer.aspx", page.Url.AbsolutePath);
            Assert.Contains("CRAccessInOut.rpt", page.Text);
            // Machines 01/02 pair into Door 1 and 03/04 into Door 2, and the last cell is the door
            // number. Rows are ordered by date and then employee, so both of R0001's doors on
            // 05/05 come before R0002's, and 06/05 comes last.
            Assert.Equal(new[] { "R0001|05/05/2031|Door 1|09:00|12:00|1", "R0001|05/05/2031|Door 2|13:00|17:30|2", "R0002|05/05/2031|Door 1|08:00|16:00|1", "R0001|06/05/2031|Door 1|09:15|18:00|1" },
                         Rows(page, "AccessReport"));
            Assert.Equal(new[] { "R0001", "R0002" }, Rows(page, "Employee").Select(r => r.Split('|')[0]));
            Assert.EndsWith("/Report/AccessReport.aspx", Back(client, page).Url.AbsolutePath);
        }

        [Fact]
        public void MasterReportShowsEmployeeGeneralInformationOfSelectedDepartment()
        {
            var client = WebFormsClient.Admin();
            WebPage page = client.Post(client.Get("/Report/MasterReport.aspx"), "btnSelection");
            // Opened or searched without a logged-in session, the page goes to the login.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Get("/Report/MasterReport.aspx").Url.AbsolutePath);
            // The search button posted without a session is also sent to the login page.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "Button1", WebFormsClient.Form("txtSearch", "R Emp")).Url.AbsolutePath);
            // Department R2 selects R0002 and R0003. The seeded 2021-02-01 join date and
            // 1990-10-10 birth date come back as 01/02/2021 and 10/10/1990.
            page = client.Post(page, "btnGenerate", page.Tick(WebFormsClient.Form(), "R2 : R Dept Two"));
            Assert.Contains("CRMasterEmployee.rpt", page.Text);
            Assert.Equal(new[] { "R0002|0000R002|R Emp 2||01/02/2021|R Cat One|R Dept Two|R Grade One|Y|||R Section One|r2@example.com|10/10/1990|F|R Guardian 2|R Street 2|R Home 2|R Degree||R1|F|Y|SUN|NON|Y",
                                 "R0003|0000R003|R Emp 3||01/02/2021|R Cat One|R Dept Two|R Grade One|Y|||R Section One|r3@example.com|10/10/1990|F|R Guardian 3|R Street 3|R Home 3|R Degree||R1|F|Y|SUN|NON|Y" },
                         Rows(page, "Employee"));
            Assert.EndsWith("/Report/MasterReport.aspx", Back(client, page).Url.AbsolutePath);
        }

        [Fact]
        public void LeaveCardShowsLedgerFiguresOfLeaveTypesPerSelectedEmployee()
        {
            var client = WebFormsClient.Admin();
            WebPage page = LeaveReport(client, "rbtnLeaveCard", WebFormsClient.Form());
            Assert.Contains("CRLeaveCard.rpt", page.Text);
            // The year typed as 2031 by LeaveReport is echoed into the report's leave-year label.
            Assert.Equal("2031", TextObject(page, "txtLeaveYear"));
            var rows = Rows(page, "LeaveCard");
            // The figures follow the ledger row. For R0002 that is 8 accrued with nothing carried,
            // 0.5 consumed and 0 encashed, which leaves 7.5.
            Assert.Equal(new[] { $"R0001|R Emp 1|R1|R Dept One|RCL|RCL|12|3|1|8||2031|{rcl}|R Grade One|01/02/2021|", $"R0002|R Emp 2|R2|R Dept Two|RCL|RCL|8|0.5|0|7.5||2031|{rcl}|R Grade One|01/02/2021|" },
                         rows.Where(r => r.Contains("|RCL|")));
            // R0003 was not ticked, and the ROD leave type is expected to have no rows on the
            // leave card.
            Assert.DoesNotContain(rows, r => r.StartsWith("R0003") || r.Contains("|ROD|"));
            page = Back(client, page);
            Assert.EndsWith("/Report/LeaveReport.aspx", page.Url.AbsolutePath);
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnGenerate").Url.AbsolutePath);
            // The leave year is the user's own: another user's leave-management report does not show it.
            var other = WebFormsClient.Admin();
            // A second admin session opening a viewer does not see 2031, which shows the leave
            // year is kept per session and not shared.
            Assert.NotEqual("2031", TextObject(other.Post(other.Get("/LeaveManagement/ApproveLeave.aspx"), "btnReportView"), "txtLeaveYear"));
        }

        [Fact]
        public void LeaveRegistersShowLastYearsBalanceAndPostedLeavesOfTheDates()
        {
            var client = WebFormsClient.Admin();
            // A fresh page with the register radio posted is loaded only to read the ddlLeave
            // options for Item.
            WebPage page = client.Post(client.Get("/Report/LeaveReport.aspx"), changes: WebFormsClient.Form("Report", "rbtnLeaveRegister"), eventTarget: "rbtnLeaveRegister");
            page = LeaveReport(client, "rbtnLeaveRegister", WebFormsClient.Form("ddlLeave", Item(page, "RCL"), "txtLRFromDate", "2031-02-01", "txtLRToDate", "2031-02-28"));
            Assert.Contains("CRLeaveRegister.rpt", page.Text);
            // The previous-year label for leave year 2031 is "2030-31".
            Assert.Equal("2030-31", TextObject(page, "txtOldLeaveYear"));
            // Compared with the leave card, one extra figure appears before the year; for R0001 it
            // is 6, which matches the 2030 RCL row of 10 accrued minus 4 consumed.
            Assert.Equal(new[] { $"R0001|R Emp 1|R1|R Dept One|RCL|RCL|12|3|1|8|6|2031|{rcl}|R Grade One|01/02/2021|", $"R0002|R Emp 2|R2|R Dept Two|RCL|RCL|8|0.5|0|7.5|8|2031|{rcl}|R Grade One|01/02/2021|" },
                         Rows(page, "LeaveCard"));
            // Only leaves posted between 1 and 28 February are listed, so R0001's March RCL leave
            // is left out; values are shown to two decimals.
            Assert.Equal(new[] { $"R0001|03/02/2031|04/02/2031|{rcl}|RCL|2.00|1||Y|R remark", $"R0002|05/02/2031|05/02/2031|{rcl}|RCL|0.50|1|F|Y|R remark" }, Mine(page, "SubLeaveRegister"));

            page = client.Post(client.Get("/Report/LeaveReport.aspx"), changes: WebFormsClient.Form("Report", "rbtnLeaveRegisterOther"), eventTarget: "rbtnLeaveRegisterOther");
            page = LeaveReport(client, "rbtnLeaveRegisterOther", WebFormsClient.Form("ddlLeave", Item(page, "ROD"), "txtLRFromDate", "2031-04-01", "txtLRToDate", "2031-04-30"));
            // R0002 has no ROD ledger figures, so its row shows zeros and is still listed.
            Assert.Equal(new[] { $"R0001|R Emp 1|R1|R Dept One|ROD|ROD|5|1|0|4|0|2031|{rod}|R Grade One|01/02/2021|", $"R0002|R Emp 2|R2|R Dept Two|ROD|ROD|0|0|0|0|0|2031|{rod}|R Grade One|01/02/2021|" },
                         Rows(page, "LeaveCard"));
            Assert.Equal(new[] { $"R0001|01/04/2031|01/04/2031|{rod}|ROD|1.00|3||Y|R remark" }, Mine(page, "SubLeaveRegister"));
        }

        [Theory]
        [InlineData("rbtnOpeningLeave", "Opening Leave", "12.00", "5.00")]
        [InlineData("rbtnConsumedLeave", "Consumed Leave", "3.00", "1.00")]
        [InlineData("rbtnBalanceLeave", "Balance Leave", "8.00", "4.00")]
        public void LeaveBalanceReportsShowLedgerColumnsPerLeaveField(string radio, string title, string rclValue, string rodValue)
        {
            WebPage page = LeaveReport(WebFormsClient.Admin(), radio, WebFormsClient.Form());
            Assert.Contains("CRLeaveBalanceDetail.rpt", page.Text);
            Assert.Equal(title, TextObject(page, "txtReportName"));
            // The leave-field name is one letter followed by a number, and that number fixes the
            // position. For a field numbered 3, the header label would be Text5 and the row cell
            // would be index 4, counting the paycode at index 0.
            int r = int.Parse(rcl.Substring(1)), o = int.Parse(rod.Substring(1));
            Assert.Equal("RCL", TextObject(page, "Text" + (r + 2)));
            var rows = Rows(page, "LeaveBalance").Select(row => row.Split('|')).ToList();
            // R0003 is not ticked, so only the two selected employees have rows.
            Assert.Equal(new[] { "R0001", "R0002" }, rows.Select(c => c[0]));
            // Opening is accrued plus carried (10 + 2 = 12 for RCL) and consumed is 3. Balance
            // also subtracts encashed, giving 12 − 3 − 1 = 8 for RCL and 5 − 1 = 4 for ROD.
            Assert.Equal(rclValue, rows[0][r + 1]);
            Assert.Equal(rodValue, rows[0][o + 1]);
        }

        [Fact]
        public void LeaveManagementReportShowsRequestsOfTheChosenStatus()
        {
            var client = WebFormsClient.Admin();
            // With no status chosen, the report lists only pending requests, so only R0001's
            // request appears.
            WebPage page = client.Post(client.Get("/LeaveManagement/ApproveLeave.aspx"), "btnReportView");
            Assert.Contains("CRLeaveManage.rpt", page.Text);
            Assert.Equal("Leave Management Report", TextObject(page, "txtReportName"));
            Assert.Equal(new[] { $"R0001|R Emp 1|RCL|20/05/2031|02/06/2031|04/06/2031|3|P|1|1||R trip|{rcl}||1" }, Mine(page, "rptLeaveReport"));

            page = Back(client, page);
            Assert.EndsWith("/LeaveManagement/ApproveLeave.aspx", page.Url.AbsolutePath);
            // Choosing the accepted status switches the report to R0002's approved request, which
            // carries the approver remark "R ok".
            page = client.Post(page, "btnReportView", WebFormsClient.Form("Status", "rbtnAccepted"));
            Assert.Equal(new[] { $"R0002|R Emp 2|ROD|20/05/2031|09/06/2031|09/06/2031|1|Y|1|1||R trip|{rod}|R ok|1" }, Mine(page, "rptLeaveReport"));
        }

        [Fact]
        public void EmployeeLoginGetsNoSelectionAndOnlyOwnRow()
        {
            var client = LoginAs("R0001", "R0001");
            WebPage page = client.Get("/Report/MasterReport.aspx");
            // An employee login gets no selection button text, so no one else can be picked.
            Assert.Equal("", page.ButtonText("btnSelection"));
            // Generating with no selection still returns just the logged-in employee's own row.
            page = client.Post(page, "btnGenerate");
            Assert.Equal(new[] { "R0001" }, Rows(page, "Employee").Select(r => r.Split('|')[0]));
        }
    }
}
