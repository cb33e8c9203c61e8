/*
 * End-to-end checks of the travel-advance flow: applying, approving level by level, the approver's
 * list, the employee's status page and the settlement. The constructor reseeds five T employees
 * with T0002 as T0001's level head, and it overrides the travel approver settings in
 * tblLeaveSetting. Dispose writes the saved values back after every test. Apply submits an
 * application as T0001 and returns its voucher number, and Decide acts on it as an approver.
 * Levels, Total and Approve then read the stored result straight from tblTA and tblATA to check
 * each step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static TAWeb.Tests.WebFormsClient;

namespace TAWeb.Tests
{
    /// <summary>
    /// Travel advance: application, its approval levels, the approver's list, the employee's status and the settlement.
    /// T0001 applies; T0002 is its level head; T0003 and T0004 are the travel approvers PTPaycode1 and PTPaycode2,
    /// T0005 is PTPaycode3. The travel columns of tblLeaveSetting are put back after each test.
    /// </summary>
    public class TravelTests : IDisposable
    {
        const string Emp = "T0001";
        /// <summary>
        /// The travel columns of tblLeaveSetting that the constructor reads and overrides, and that
        /// Dispose writes back in the same order.
        /// </summary>
        static readonly string[] SettingColumns = { "PTPaycode1", "PTPaycode2", "PTPaycode3", "PTPaycode4", "IsTravelToHOD" };
        /// <summary>
        /// Values of SettingColumns as read before the override, so each column keeps its position
        /// for Dispose.
        /// </summary>
        readonly object[] setting;

        public TravelTests()
        {
            // Child and application tables are cleared before tblEmployee, so every test starts
            // with no T applications.
            Execute("delete from tblTAS where Paycode like 'T000%'; delete from tblTASConv where Paycode like 'T000%'; delete from tblATA where Paycode like 'T000%';" +
                    "delete from tblTA where Paycode like 'T000%'; delete from tblEmployee where Paycode like 'T000%'; delete from tblET where Paycode like 'T000%';" +
                    "delete from tblDepartment where DepartmentCode = 'TD1'; delete from tblDivision where DivisionCode = 'TS1';" +
                    "insert into tblDepartment(DepartmentCode, DepartmentName) values('TD1', 'T Travel Dept'); insert into tblDivision(DivisionCode, DivisionName) values('TS1', 'T Section One')");
            // All five employees have password "pw" and travel rights. Only T0001 has a level-1
            // head (T0002), and only T0002 is marked as a level head.
            for (int i = 1; i <= 5; i++)
            {
                Execute("insert into tblEmployee(Paycode, PresentCardNo, EmpName, DepartmentCode, Active, WebPassword) values(@P, @P, @N, 'TD1', 'Y', 'pw');" +
                        "insert into tblET(Paycode, L1, L2, L3, L4, L5, L6, Password, IsLevelHead, IsReport, IsLeave, IsTravel) values(@P, @L1, '', '', '', '', '', '', @H, 'N', 'N', 'Y')",
                        ("@P", "T000" + i), ("@N", "T Employee " + i), ("@L1", i == 1 ? "T0002" : ""), ("@H", i == 2 ? "Y" : "N"));
            }
            // These must be read before the update below so Dispose can restore what was there.
            setting = SettingColumns.Select(c => Scalar("select " + c + " from tblLeaveSetting")).ToArray();
            // Leaving PTPaycode4 empty means at most four approvals: the head and then three
            // travel approvers.
            Execute("update tblLeaveSetting set PTPaycode1 = 'T0003', PTPaycode2 = 'T0004', PTPaycode3 = 'T0005', PTPaycode4 = '', IsTravelToHOD = 'Y'");
        }

        public void Dispose()
        {
            // A null read back in the constructor is written as DBNull.Value, so the parameters
            // can be sent with no value.
            Execute("update tblLeaveSetting set " + string.Join(", ", SettingColumns.Select(c => c + " = @" + c)),
                    SettingColumns.Select((c, i) => ("@" + c, setting[i] ?? DBNull.Value)).ToArray());
        }

        /// <summary>T0001 applies through the form (one leg by air, ticket + 200.5 stay, in Euro) and gets the voucher number.</summary>
        static int Apply(string place, string ticket)
        {
            // Opening the reset page sends the employee to a new application form on
            // TravelAdvance.aspx.
            var client = LoginAs(Emp, "pw");
            WebPage page = client.Get("/Travel/TravelAdvanceReset.aspx");
            Assert.EndsWith("/Travel/TravelAdvance.aspx", page.Url.AbsolutePath);
            // The mode is posted as its own postback before saving, so the page has reacted to "By
            // Air" before the save post.
            page = client.Post(page, eventTarget: "ddlMode1", changes: WebFormsClient.Form("ddlMode1", "By Air"));
            // The stored total is ticket plus stay, so ticket "1000" gives 1200.5.
            page = client.Post(page, "btnSave", WebFormsClient.Form("ddlSection", "TS1 : T Section One", "txtPlaceOfVisit", place, "txtCostOfTicket", ticket, "txtStayExpense", "200.5",
                                                   "ddlcurrency", "Euro", "txtFrom1", "Pune", "txtTo1", "Delhi"));
            Assert.EndsWith("/MainPage/Main.aspx", page.Url.AbsolutePath);
            // The new voucher is taken as T0001's highest VNO, so two calls in a row give
            // consecutive numbers.
            return Convert.ToInt32(Scalar("select max(VNO) from tblTA where Paycode = @P", ("@P", Emp)));
        }

        /// <summary>The approver opens the application from the list with Edit and clicks approve or reject.</summary>
        static WebPage Decide(string approver, int vno, string button, Dictionary<string, string> changes = null)
        {
            var client = LoginAs(approver, "pw");
            WebPage page = client.Get("/Travel/TravelAdvanceList.aspx");
            // InRow finds the Edit link in the list row that holds the voucher number as a cell.
            page = client.Post(page, eventTarget: page.InRow("<td>" + vno + "</td>", "lnkEdit"));
            Assert.EndsWith("/Travel/TravelAdvance.aspx", page.Url.AbsolutePath);
            return client.Post(page, button, changes);
        }

        /// <summary>
        /// Builds one "approver:status" entry per approval level from 1 to 4, skipping levels that
        /// have no row. A deleted application therefore gives an empty string.
        /// </summary>
        static string Levels(int vno) => string.Join(",", Enumerable.Range(1, 4).Select(l => Scalar("select APPaycode + ':' + IsAllowed from tblATA where Paycode = @P and VNO = @V and ALevel = @L", ("@P", Emp), ("@V", vno), ("@L", l))).Where(r => r != null));

        static decimal Total(int vno) => Convert.ToDecimal(Scalar("select TotalAdvRequired from tblTA where Paycode = @P and VNO = @V", ("@P", Emp), ("@V", vno)));

        static string Approve(int vno) => (string)Scalar("select IsApprove from tblTA where Paycode = @P and VNO = @V", ("@P", Emp), ("@V", vno));

        [Fact]
        public void EmployeeAppliesAndTheLevelHeadIsAsked()
        {
            var client = LoginAs(Emp, "pw");
            WebPage page = client.Get("/Travel/TravelAdvanceReset.aspx");
            Assert.Contains("T Employee 1", page.Text);
            page = client.Post(page, "btnSave");
            // Saving an empty form is refused with an alert.
            Assert.Contains("Please select Location.", page.Alerts);
            // The form posted without a logged-in session goes to the login and saves nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnSave", WebFormsClient.Form("ddlSection", "TS1 : T Section One", "txtPlaceOfVisit", "Pune")).Url.AbsolutePath);
            // Nothing was stored by either of the refused saves.
            Assert.Equal(0, Convert.ToInt32(Scalar("select count(*) from tblTA where Paycode = @P", ("@P", Emp))));

            int vno = Apply("Delhi", "1000");
            // The section code is saved as the location, and a new application starts pending
            // ("P").
            Assert.Equal("TS1|Delhi|Economy|Euro|P", (string)Scalar("select Location + '|' + PlaceOfVisit + '|' + C1 + '|' + RecivedCashCurrency + '|' + IsApprove from tblTA where Paycode = @P and VNO = @V", ("@P", Emp), ("@V", vno)));
            Assert.Equal(1200.5m, Total(vno));
            // With IsTravelToHOD on, the first approval row is the level head at "P".
            Assert.Equal("T0002:P", Levels(vno));
            Assert.Equal(vno + 1, Apply("Mumbai", "300"));

            // The level head opening the first application meanwhile leaves the employee's next form a new application.
            page = client.Get("/Travel/TravelAdvanceReset.aspx");
            var head = LoginAs("T0002", "pw");
            WebPage list = head.Get("/Travel/TravelAdvanceList.aspx");
            head.Post(list, eventTarget: list.InRow("<td>" + vno + "</td>", "lnkEdit"));
            client.Post(page, "btnSave", WebFormsClient.Form("ddlSection", "TS1 : T Section One", "txtPlaceOfVisit", "Pune"));
            // The save still creates the third application instead of overwriting the one the head
            // opened.
            Assert.Equal("Pune", Scalar("select PlaceOfVisit from tblTA where Paycode = @P and VNO = @V", ("@P", Emp), ("@V", vno + 2)));
        }

        [Fact]
        public void WithoutTheHeadTheFirstTravelApproverIsAsked()
        {
            // With the head step off, the first travel approver is asked directly.
            Execute("update tblLeaveSetting set IsTravelToHOD = 'N'");
            int vno = Apply("Delhi", "1000");
            Assert.Equal("T0003:P", Levels(vno));
            // The row is stored at approval level 2, so level 1 stays empty.
            Assert.Equal(2, Convert.ToInt32(Scalar("select ALevel from tblATA where Paycode = @P and VNO = @V", ("@P", Emp), ("@V", vno))));
        }

        [Fact]
        public void ApprovalsRunThroughTheLevelsToApproved()
        {
            int vno = Apply("Delhi", "1000");
            // An approval sends the approver back to the list, and the next level is then opened
            // at "P".
            Assert.EndsWith("/Travel/TravelAdvanceList.aspx", Decide("T0002", vno, "btnApprove").Url.AbsolutePath);
            Assert.Equal("T0002:Y,T0003:P", Levels(vno));
            // The first travel approver may change the amounts; the total follows them.
            Decide("T0003", vno, "btnApprove", WebFormsClient.Form("txtCostOfTicket", "900"));
            // A ticket of 900 plus the 200.5 stay gives 1100.5.
            Assert.Equal(1100.5m, Total(vno));
            // The application stays pending until the last configured approver acts.
            Assert.Equal("P", Approve(vno));
            Decide("T0004", vno, "btnApprove");
            Assert.Equal("T0002:Y,T0003:Y,T0004:Y", Levels(vno));
            Assert.Equal("Y", Approve(vno));

            // PTPaycode3 lists what level 3 has approved.
            var viewer = LoginAs("T0005", "pw");
            WebPage page = viewer.Get("/Travel/TravelAdvanceList.aspx");
            // T0005 is PTPaycode3 and sees nothing under the default status; the approved
            // application shows up only when Accepted is chosen.
            Assert.DoesNotContain("T Employee 1", page.Text);
            page = viewer.Post(page, "btnView", WebFormsClient.Form("Status", "rbtnAccepted"));
            Assert.Contains("T Employee 1", page.Text);
        }

        [Fact]
        public void RejectionEndsTheApplication()
        {
            int vno = Apply("Delhi", "1000");
            Decide("T0002", vno, "btnReject");
            // One rejection sets the application to "N", and no further level is opened.
            Assert.Equal("T0002:N", Levels(vno));
            Assert.Equal("N", Approve(vno));
        }

        [Fact]
        public void ListRefusesEditingAProcessedApplicationAndViewsIt()
        {
            int vno = Apply("Delhi", "1000");
            Decide("T0002", vno, "btnApprove");
            var client = LoginAs("T0002", "pw");
            WebPage page = client.Get("/Travel/TravelAdvanceList.aspx");
            page = client.Post(page, "btnView", WebFormsClient.Form("Status", "rbtnAccepted"));
            // The list posted without a logged-in session goes to the login.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnView").Url.AbsolutePath);
            page = client.Post(page, eventTarget: page.InRow("<td>" + vno + "</td>", "lnkEdit"));
            // An application that has already been decided can still be viewed, but not edited.
            Assert.Contains("You can not edit this Application because this Application is processed.", page.Alerts);
            Assert.EndsWith("/Travel/TravelAdvanceList.aspx", page.Url.AbsolutePath);

            page = client.Post(page, eventTarget: page.InRow("<td>" + vno + "</td>", "lnkView"));
            Assert.Equal("Delhi", page.Value("txtPlaceOfVisit"));
            // In view mode the save button acts as Back and the approve button has no text.
            Assert.Equal("Back", page.ButtonText("btnSave"));
            Assert.Equal("", page.ButtonText("btnApprove"));
            Assert.EndsWith("/Travel/TravelAdvanceList.aspx", client.Post(page, "btnSave").Url.AbsolutePath);
        }

        [Fact]
        public void StatusShowsOwnApplicationsAndDeletesOnlyPendingOnes()
        {
            int approved = Apply("Delhi", "1000"), pending = Apply("Mumbai", "300");
            // The first application is marked approved directly in the database, without going
            // through the approval steps.
            Execute("update tblTA set IsApprove = 'Y' where Paycode = @P and VNO = @V", ("@P", Emp), ("@V", approved));
            var client = LoginAs(Emp, "pw");
            WebPage page = client.Get("/Travel/TravelAdvanceStatus.aspx");
            Assert.Contains("Mumbai", page.Text);
            // The status page by default lists only pending applications.
            Assert.DoesNotContain("Delhi", page.Text);

            page = client.Post(page, eventTarget: page.InRow("<td>" + pending + "</td>", "lnkView"));
            Assert.Equal("Mumbai", page.Value("txtPlaceOfVisit"));
            // In view mode the save button leads back to the status page.
            page = client.Post(page, "btnSave");
            Assert.EndsWith("/Travel/TravelAdvanceStatus.aspx", page.Url.AbsolutePath);

            page = client.Post(page, "btnView", WebFormsClient.Form("Status", "rbtnAccepted"));
            page = client.Post(page, eventTarget: page.InRow("<td>" + approved + "</td>", "lnkDelete"));
            // An approved application cannot be deleted and keeps its status.
            Assert.Contains("You can not delete this Travel Application because this Application is processed.", page.Alerts);
            Assert.Equal("Y", Approve(approved));

            page = client.Post(page, "btnView", WebFormsClient.Form("Status", "rbtnPending"));
            // A delete posted without a logged-in session goes to the login and deletes nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, eventTarget: page.InRow("<td>" + pending + "</td>", "lnkDelete")).Url.AbsolutePath);
            // The anonymous delete was sent to the login and left the pending application in
            // place.
            Assert.Equal("P", Approve(pending));
            page = client.Post(page, eventTarget: page.InRow("<td>" + pending + "</td>", "lnkDelete"));
            Assert.Contains("Travel Application deleted successfully.", page.Alerts);
            // Deleting removes the application row and its approval rows.
            Assert.Null(Approve(pending));
            Assert.Equal("", Levels(pending));
        }

        [Fact]
        public void SettlementSavesTheSheetsOfAnApprovedAdvance()
        {
            int approved = Apply("Delhi", "1000");
            Apply("Mumbai", "300");
            Execute("update tblTA set IsApprove = 'Y' where Paycode = @P and VNO = @V", ("@P", Emp), ("@V", approved));
            var client = LoginAs(Emp, "pw");
            WebPage page = client.Get("/Travel/TravelAdvanceSettlement.aspx");
            var vouchers = Regex.Matches(Regex.Match(page.Html, "<select[^>]*ddlVoucherNo.*?</select>", RegexOptions.Singleline).Value, "<option[^>]*>([^<]*)</option>").Select(m => m.Groups[1].Value);
            // Only approved vouchers are offered, after the placeholder.
            Assert.Equal(new[] { "Select Voucher", approved.ToString() }, vouchers);
            // Saving before a voucher is chosen is refused instead of failing.
            Assert.Contains("Please Select Voucher", client.Post(page, "Button1", WebFormsClient.Form("txt1", "07:00")).Alerts);

            page = client.Post(page, eventTarget: "ddlVoucherNo", changes: WebFormsClient.Form("ddlVoucherNo", approved.ToString()));
            Assert.Equal("Pune", page.Value("txtFrom1"));
            // Choosing the voucher fills in its first leg and its advance of 1000 + 200.5, shown
            // as 1200.50.
            Assert.Equal("1200.50", page.Value("txtAdvance"));
            // A save posted without a logged-in session goes to the login and saves nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "Button1", WebFormsClient.Form("txt1", "07:00")).Url.AbsolutePath);
            Assert.Equal(0, Convert.ToInt32(Scalar("select count(*) from tblTAS where Paycode = @P", ("@P", Emp))));
            page = client.Post(page, "Button1", WebFormsClient.Form("txt1", "08:00", "txt27", "Hotel", "txtD25", "Taxi"));
            Assert.Contains("Record Saved Successfully.", page.Alerts);
            // Saving again updates the same sheet. D1 keeps "08:00" because the page still holds
            // the first post's value, and there is still only one tblTAS row.
            page = client.Post(page, "Button1", WebFormsClient.Form("txt27", "Hotel 2"));
            Assert.Equal("08:00|Hotel 2", (string)Scalar("select D1 + '|' + D27 from tblTAS where Paycode = @P and VNO = @V", ("@P", Emp), ("@V", approved)));
            Assert.Equal(1, Convert.ToInt32(Scalar("select count(*) from tblTAS where Paycode = @P", ("@P", Emp))));
            // The txtD25 field is saved to tblTASConv and not to tblTAS.
            Assert.Equal("Taxi", (string)Scalar("select D25 from tblTASConv where Paycode = @P and VNO = @V", ("@P", Emp), ("@V", approved)));
        }
    }
}
