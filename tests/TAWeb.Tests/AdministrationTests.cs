/*
 * Drives the Administration pages over HTTP as a logged-in admin and checks both the alerts they
 * show and the rows they leave in the database. The WebFormsClient helpers post forms, and ReadRow
 * and Row read back results. MakeData resets the D-prefixed departments, company and employees
 * before the tests that need them. The tests that change the shared single rows in tblSetup and
 * tblLeaveSetting read those rows first and write them back in a finally block, so later tests see
 * the same settings. Most tests also post once from a client with no login and check that nothing
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TAWeb.Tests
{
    /// <summary>Administration pages: user privilege, setup, leave setting, change paycode, employee level head.</summary>
    public class AdministrationTests
    {
        /// <summary>
        /// Page paths are relative to the site root; the client resolves them and posts back to the
        /// same path.
        /// </summary>
        const string UserPage = "/Administration/UserPrivilege.aspx";
        const string SetupPage = "/Administration/Setup.aspx";
        const string LeaveSettingPage = "/Administration/LeaveSetting.aspx";
        const string ChangePaycodePage = "/Administration/ChangePaycode.aspx";
        const string LevelHeadPage = "/Administration/EmployeeLevelHead.aspx";

        /// <summary>
        /// Every column the setup test changes or reads back; the finally block writes each one
        /// back from the copy taken at the start.
        /// </summary>
        static readonly string[] SetupColumns = { "IsOTOutMinusShiftEndTime", "IsOTWrkgHrsMinusShiftHrs", "PermisLateArr", "PermisEarlyDep", "IsOTAll", "IsHalfDay", "IsOutWork", "Half", "Time", "OTRound", "IsAWA", "IsAHA" };
        // The columns the leave-setting test changes; the travel approvers 1-3 and flags it leaves as the page shows them.
        static readonly string[] LeaveSettingColumns = { "IsAutoApproval", "L1AA", "L2AA", "L3AA", "L4AA", "IsAutoReject", "AutoRejectDays", "L1TRA", "L2TRA", "PTPaycode4" };

        /// <summary>Departments D1-D3, company D1 and employees D0001-D0005 (D0005 inactive), without approval rows.</summary>
        static void MakeData()
        {
            // Each table is cleared of the D rows before inserting, so the fixed keys never
            // collide when a test runs again.
            WebFormsClient.Execute("DELETE FROM tblDepartment WHERE DepartmentCode IN ('D1', 'D2', 'D3')");
            WebFormsClient.Execute("INSERT INTO tblDepartment (DepartmentCode, DepartmentName) VALUES ('D1', 'D Dept One'), ('D2', 'D Dept Two'), ('D3', 'D Dept Three')");
            WebFormsClient.Execute("DELETE FROM tblCompany WHERE CompanyCode = 'D1'");
            WebFormsClient.Execute("INSERT INTO tblCompany (CompanyCode, CompanyName) VALUES ('D1', 'D Company One')");
            // The pattern 'D000_' matches D0001 to D0009, covering the five employees inserted
            // below.
            WebFormsClient.Execute("DELETE FROM tblEmployee WHERE Paycode LIKE 'D000_'");
            string[] names = { "One", "Two", "Three", "Four", "Five" };
            for (int i = 1; i <= 5; i++)
            {
                // Paycode and card number share @P. Employee 5 gets Active 'N', which the
                // level-head test relies on to see its row dropped.
                WebFormsClient.Execute("INSERT INTO tblEmployee (Paycode, PresentCardNo, EmpName, CompanyCode, DepartmentCode, Active, WebPassword) VALUES (@P, @P, @N, 'D1', 'D1', @A, 'x')",
                    ("@P", "D000" + i), ("@N", "D Emp " + names[i - 1]), ("@A", i == 5 ? "N" : "Y"));
            }
            // Approval levels (tblET) and pending approvals (tblAA) are emptied so each test
            // inserts exactly the rows it asserts on.
            WebFormsClient.Execute("DELETE FROM tblET WHERE Paycode LIKE 'D000_'");
            WebFormsClient.Execute("DELETE FROM tblAA WHERE Paycode LIKE 'D000_'");
        }

        /// <summary>
        /// Returns the first row of the query as a column-to-value map. The same map is compared
        /// with Assert.Equal and replayed as parameters when restoring.
        /// </summary>
        static Dictionary<string, object> ReadRow(string sql, string[] columns)
        {
            using (var cn = WebFormsClient.OpenDatabase())
            using (var cmd = new System.Data.SqlClient.SqlCommand(sql, cn))
            using (var dr = cmd.ExecuteReader())
            {
                // Fails the test if the query finds no row, rather than reading from an empty
                // reader.
                Assert.True(dr.Read());
                // Values are kept as the reader returns them, so a database NULL stays DBNull and
                // is written back as NULL on restore.
                return columns.ToDictionary(c => c, c => dr[c]);
            }
        }

        /// <summary>
        /// Turns a scalar into a string. With SQL Server's default settings, a NULL column inside a
        /// '+' concatenation makes the whole result NULL, and Convert.ToString turns that into "".
        /// </summary>
        static string Row(string sql, params (string Name, object Value)[] parameters)
        {
            return Convert.ToString(WebFormsClient.Scalar(sql, parameters));
        }

        [Fact]
        public void UserPrivilegeSavesEditsAndDeletesADepartmentHeadWhoCanLogIn()
        {
            // Resets the D data and removes any users left over from an earlier run of this test.
            MakeData();
            WebFormsClient.Execute("DELETE FROM tblUser WHERE User_R IN ('D_head1', 'D_head3', 'D_head4')");
            var admin = WebFormsClient.Admin();
            WebPage page = admin.Get(UserPage);
            // The save is posted on the page this selection returns, carrying its view state and
            // form fields forward.
            page = admin.Post(page, "btnSelection");
            // Tick adds the checkboxes labelled "D1 : D Dept One", "D2 : D Dept Two" and "D1 : D
            // Company One" to the posted fields.
            page = admin.Post(page, "btnSave", page.Tick(WebFormsClient.Form("txtUser_R", "D_head1", "txtPassword", "dpw1", "ddlUserRole", "Department Head", "chkMaster", "on", "chkReport", "on"),
                "D1 : D Dept One", "D2 : D Dept Two", "D1 : D Company One"));
            Assert.Contains("Record Saved Successfully.", page.Alerts);
            // "D|D1,D2|D1|YYN" reads as UserType D, departments D1 and D2 joined by a comma,
            // company D1, then the Main, Reports and Company flags as Y, Y and N.
            Assert.Equal("D|D1,D2|D1|YYN", Row("SELECT UserType + '|' + Auth_Dept + '|' + Auth_Comp + '|' + Main + Reports + Company FROM tblUser WHERE User_R = 'D_head1'"));
            // The next new user does not take over the companies ticked for the last one.
            page = admin.Post(page, "btnSave", WebFormsClient.Form("txtUser_R", "D_head3", "txtPassword", "apw3", "ddlUserRole", "Admin"));
            // An Admin role is stored as type A with empty department and company lists, so the
            // two trailing fields are blank.
            Assert.Equal("A||", Row("SELECT UserType + '|' + Auth_Dept + '|' + Auth_Comp FROM tblUser WHERE User_R = 'D_head3'"));

            page = admin.Get(UserPage);
            // InRow finds the control named btnEdit inside the grid row whose markup contains
            // ">D_head1<".
            page = admin.Post(page, page.InRow(">D_head1<", "btnEdit"));
            Assert.Equal("D_head1", page.Value("txtUser_R"));
            // The password box comes back empty, and the stored password appears nowhere in the
            // HTML.
            Assert.Equal("", page.Value("txtPassword"));
            Assert.DoesNotContain("dpw1", page.Html);
            Assert.Equal("Department Head", page.Value("ddlUserRole"));
            Assert.NotNull(page.Value("chkMaster"));
            // Ticking with an empty form yields only the checkbox field names. page.Value then
            // reads whether each is checked: a non-null value means ticked, so D2 is ticked and D3
            // is not.
            var ticked = page.Tick(WebFormsClient.Form(), "D2 : D Dept Two", "D3 : D Dept Three").Keys.Select(page.Value).ToList();
            Assert.NotNull(ticked[0]);
            Assert.Null(ticked[1]);
            // Update checks the role as Save does; with the password box left empty it keeps the stored password.
            Assert.Contains("Please Select UserRole", admin.Post(page, "btnUpdate", WebFormsClient.Form("ddlUserRole", "Select Role")).Alerts);
            Assert.Contains("Record Updated Successfully.", admin.Post(page, "btnUpdate", WebFormsClient.Form("chkEmployee", "on")).Alerts);
            Assert.Equal("dpw1|D|Y", Row("SELECT Password + '|' + UserType + '|' + Employee FROM tblUser WHERE User_R = 'D_head1'"));
            // Passing null for chkMaster leaves that box out of the post, which unticks it.
            page = admin.Post(page, "btnUpdate", WebFormsClient.Form("txtPassword", "dpw2", "chkMaster", null, "chkEmployee", "on"));
            Assert.Contains("Record Updated Successfully.", page.Alerts);
            // "NYY" shows Main now N, with Reports and Employee Y. The department list D1,D2
            // survives the update.
            Assert.Equal("dpw2|D1,D2|NYY", Row("SELECT Password + '|' + Auth_Dept + '|' + Main + Reports + Employee FROM tblUser WHERE User_R = 'D_head1'"));

            // The saved department head logs in and sees only its departments.
            string departments = WebFormsClient.LoginAs("D_head1", "dpw2").Get("/MasterForm/Department.aspx").Text;
            // The department master lists D2, one of the user's departments, and leaves out D3,
            // which was never ticked.
            Assert.Contains("D Dept Two", departments);
            Assert.DoesNotContain("D Dept Three", departments);

            // Editing the next user shows only its own ticks: an admin with a company and no departments keeps them on Update.
            WebFormsClient.Execute("INSERT INTO tblUser (User_R, Password, UserType, Auth_Dept, Auth_Comp) VALUES ('D_head4', 'apw4', 'A', '', 'D1')");
            page = admin.Get(UserPage);
            // D_head1 is opened first so that its ticks are on the form when D_head4 is opened
            // next.
            page = admin.Post(page, page.InRow(">D_head1<", "btnEdit"));
            page = admin.Post(page, page.InRow(">D_head4<", "btnEdit"));
            ticked = page.Tick(WebFormsClient.Form(), "D1 : D Dept One", "D1 : D Company One").Keys.Select(page.Value).ToList();
            Assert.Null(ticked[0]);
            Assert.NotNull(ticked[1]);
            page = admin.Post(page, "btnUpdate");
            // "apw4||D1" shows the password, the empty department list and company D1 all
            // unchanged by the Update.
            Assert.Equal("apw4||D1", Row("SELECT Password + '|' + Auth_Dept + '|' + Auth_Comp FROM tblUser WHERE User_R = 'D_head4'"));

            // A delete posted without a logged-in session goes to the login and deletes nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, page.InRow(">D_head1<", "btnDelete")).Url.AbsolutePath);
            Assert.Equal(1, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblUser WHERE User_R = 'D_head1'")));
            // The same delete from the admin session removes the row, and the refreshed grid no
            // longer shows the user.
            page = admin.Post(page, page.InRow(">D_head1<", "btnDelete"));
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblUser WHERE User_R = 'D_head1'")));
            Assert.DoesNotContain("D_head1", page.Text);
        }

        [Fact]
        public void UserPrivilegeRefusesToDeleteAdminAndToSaveIncompleteUsers()
        {
            MakeData();
            var admin = WebFormsClient.Admin();
            WebPage page = admin.Get(UserPage);
            // The grid row for the built-in admin user has its own delete button, and pressing it
            // only raises the alert.
            page = admin.Post(page, page.InRow(">admin<", "btnDelete"));
            Assert.Contains("Super Admin can not be deleted.", page.Alerts);
            Assert.Equal(1, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblUser WHERE User_R = 'admin'")));

            page = admin.Post(page, "btnSave", WebFormsClient.Form("txtUser_R", "", "txtPassword", "x", "ddlUserRole", "Admin"));
            Assert.Contains("Please Enter User Name", page.Alerts);
            // A Department Head posted with no department ticked is refused before any insert.
            page = admin.Post(page, "btnSave", WebFormsClient.Form("txtUser_R", "D_head2", "txtPassword", "x", "ddlUserRole", "Department Head"));
            Assert.Contains("Please Select Department", page.Alerts);
            // A user name that exists is refused instead of failing on the key.
            page = admin.Post(page, "btnSave", WebFormsClient.Form("txtUser_R", "admin", "txtPassword", "x", "ddlUserRole", "Admin"));
            Assert.Contains("User Already Exists.", page.Alerts);
            // The existing admin row keeps its password, and the refused D_head2 was never
            // inserted.
            Assert.Equal("admin", WebFormsClient.Scalar("SELECT Password FROM tblUser WHERE User_R = 'admin'"));
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblUser WHERE User_R = 'D_head2'")));
        }

        [Fact]
        public void SetupRefusesNoOvertimeMethodAndSavesTheNewestRowAsProcessingReadsIt()
        {
            // SetupID is cast to int so that, for example, "10" sorts above "9". A string sort
            // would pick "9" as the newest.
            const string newest = "SELECT * FROM tblSetup WHERE SetupID IN (SELECT TOP 1 SetupID FROM tblSetup ORDER BY CAST(SetupID AS int) DESC)";
            // SetupID is read as well so the restore can target the same row.
            var original = ReadRow(newest, SetupColumns.Concat(new[] { "SetupID" }).ToArray());
            var admin = WebFormsClient.Admin();
            try
            {
                // A new install has no overtime method: saving without one is refused.
                WebFormsClient.Execute("UPDATE tblSetup SET IsOTOutMinusShiftEndTime = 'N', IsOTWrkgHrsMinusShiftHrs = 'N', PermisLateArr = 5 WHERE SetupID = @S", ("@S", original["SetupID"]));
                WebPage page = admin.Get(SetupPage);
                Assert.Null(page.Value("OT"));
                WebPage refused = admin.Post(page, "btnSaveSetting", WebFormsClient.Form("txtLateArrival", "00:20"));
                Assert.Contains("Select One Option for Over Time.", refused.Alerts);
                // The refused save left the marker at 5.
                Assert.Equal(5, Convert.ToInt32(ReadRow(newest, SetupColumns)["PermisLateArr"]));
                // Posted without a logged-in session, the save goes to the login and changes nothing.
                Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnSaveSetting", WebFormsClient.Form("OT", "rbtnOTWorkMinusShiftHours", "txtLateArrival", "00:10")).Url.AbsolutePath);
                Assert.Equal(5, Convert.ToInt32(ReadRow(newest, SetupColumns)["PermisLateArr"]));

                // OT is the radio group name and carries the chosen button's id. The two null
                // entries untick AWA and apply-to-all.
                page = admin.Post(page, "btnSaveSetting", WebFormsClient.Form("OT", "rbtnOTWorkMinusShiftHours", "txtLateArrival", "00:10", "txtEarlyDeparture", "00:15",
                    "txtHalfDayDuration", "04:00", "txtPresentMarkingDuration", "02:30", "chkOtRound", "on", "chkHalfDayMarking", "on", "chkisAWA", null,
                    "chkApplySetupToAllEmployee", null));
                Assert.Contains("Record Updated", page.Alerts);

                page = admin.Get(SetupPage);
                Assert.Equal("rbtnOTWorkMinusShiftHours", page.Value("OT"));
                Assert.Equal("00:10", page.Value("txtLateArrival"));
                Assert.Equal("04:00", page.Value("txtHalfDayDuration"));
                Assert.NotNull(page.Value("chkOtRound"));
                // DataProcess.Process takes the overtime method and rounding from this row.
                var row = ReadRow(newest, SetupColumns);
                // The posted times are stored as minutes: 00:10 becomes 10, 00:15 becomes 15,
                // 04:00 becomes 240 and 02:30 becomes 150. The chosen method sets
                // IsOTWrkgHrsMinusShiftHrs to Y and the other flag to N.
                Assert.Equal("Y|N|Y|10|15|240|150", string.Join("|", row["IsOTWrkgHrsMinusShiftHrs"], row["IsOTOutMinusShiftEndTime"], row["OTRound"], row["PermisLateArr"], row["PermisEarlyDep"], row["Half"], row["Time"]));
            }
            finally
            {
                // Builds "col = @col, ..." for every setup column and binds the saved values,
                // SetupID included, as parameters.
                WebFormsClient.Execute("UPDATE tblSetup SET " + string.Join(", ", SetupColumns.Select(c => c + " = @" + c)) + " WHERE SetupID = @SetupID",
                    original.Select(kv => ("@" + kv.Key, kv.Value)).ToArray());
            }
        }

        [Fact]
        public void LeaveSettingIsShownAfterApply()
        {
            // The leave setting is read as a single row. The query has no WHERE clause, so it
            // assumes the table holds one.
            var original = ReadRow("SELECT * FROM tblLeaveSetting", LeaveSettingColumns);
            var admin = WebFormsClient.Admin();
            try
            {
                WebPage page = admin.Get(LeaveSettingPage);
                string approver1 = page.Value("txtPTPaycode1");
                // Posted without a logged-in session, Apply goes to the login and changes nothing.
                Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnApply", WebFormsClient.Form("chkAutoReject", null, "txtL2TAR", "6", "txtPTPaycode4", "D0004")).Url.AbsolutePath);
                // xUnit compares the two maps entry by entry, so any column the unauthenticated
                // post changed would fail here.
                Assert.Equal(original, ReadRow("SELECT * FROM tblLeaveSetting", LeaveSettingColumns));
                page = admin.Post(page, "btnApply", WebFormsClient.Form("chkAutoApproval", "on", "chkAutoReject", null, "txtL1AA", "9000", "txtL2AA", "9000", "txtL3AA", "9000",
                    "txtL4AA", "9000", "txtL1TAR", "5", "txtL2TAR", "6", "txtAutoRejectLeaveDays", "7", "txtPTPaycode4", "D0004"));
                // A successful Apply sends the user to the main page instead of redisplaying the
                // form.
                Assert.EndsWith("/MainPage/Main.aspx", page.Url.AbsolutePath);

                page = admin.Get(LeaveSettingPage);
                Assert.NotNull(page.Value("chkAutoApproval"));
                Assert.Null(page.Value("chkAutoReject"));
                Assert.Equal("9000", page.Value("txtL2AA"));
                Assert.Equal("6", page.Value("txtL2TAR"));
                Assert.Equal("7", page.Value("txtAutoRejectLeaveDays"));
                Assert.Equal("D0004", page.Value("txtPTPaycode4"));
                // Approver 1 was not posted, so it keeps the value the page showed before.
                Assert.Equal(approver1, page.Value("txtPTPaycode1"));
                // Apply updated the existing row rather than adding a second one.
                Assert.Equal(1, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblLeaveSetting")));
            }
            finally
            {
                // The UPDATE has no WHERE clause because it restores the single leave-setting row.
                WebFormsClient.Execute("UPDATE tblLeaveSetting SET " + string.Join(", ", LeaveSettingColumns.Select(c => c + " = @" + c)),
                    original.Select(kv => ("@" + kv.Key, kv.Value)).ToArray());
            }
        }

        [Fact]
        public void LeaveSettingRefusesConflictingOrMissingDays()
        {
            var admin = WebFormsClient.Admin();
            WebPage page = admin.Get(LeaveSettingPage);
            // Maps each expected alert to the form that should raise it. The keys keep the page's
            // trailing spaces because Contains matches whole alerts.
            var refused = new Dictionary<string, Dictionary<string, string>>
            {
                { "Auto Approval and Auto Reject can not be selected same time. Please select one option ", WebFormsClient.Form("chkAutoApproval", "on", "chkAutoReject", "on") },
                { "Please Enter Level 1 Auto approval Days. ", WebFormsClient.Form("chkAutoApproval", "on", "chkAutoReject", null, "txtL1AA", "") },
                { "Please Enter Level 1 Auto Reject Days in travel. ", WebFormsClient.Form("chkAutoApproval", null, "chkAutoReject", null, "chkTravelModule", "on", "txtL1TAR", "") },
            };
            foreach (var r in refused)
            {
                // Every case is posted against the same freshly loaded page, so the cases do not
                // affect one another.
                WebPage result = admin.Post(page, "btnApply", r.Value);
                Assert.Contains(r.Key, result.Alerts);
                // A refused Apply stays on the leave-setting page; compare the redirect to
                // Main.aspx on success.
                Assert.EndsWith(LeaveSettingPage, result.Url.AbsolutePath);
            }
        }

        [Fact]
        public void ChangePaycodeReplacesTheApproverInLevelsAndPendingApprovals()
        {
            MakeData();
            // The values are positional, starting with Paycode, L1 and L2. D0001 has L1 D0002 and
            // L2 D0003, and D0003 has L1 D0004 and L2 D0002, so D0002 appears at two different
            // levels.
            WebFormsClient.Execute("INSERT INTO tblET VALUES ('D0001', 'D0002', 'D0003', '', '', '', '', '', 'N', 'N', 'N', 'N'), ('D0003', 'D0004', 'D0002', '', '', '', '', '', 'N', 'N', 'N', 'N')");
            // One pending approval for D0001 whose approver is D0002, which the change must also
            // rewrite.
            WebFormsClient.Execute("INSERT INTO tblAA (Paycode, VNo, LLevel, IsAllowed, APPaycode, IsAPMail, EntryDate) VALUES ('D0001', 2, 1, 'P', 'D0002', 'N', '2026-01-05')");
            var admin = WebFormsClient.Admin();
            WebPage page = admin.Get(ChangePaycodePage);
            page = admin.Post(page, "btnChange", WebFormsClient.Form("txtOldPaycode", "", "txtNewPaycode", "D0004"));
            Assert.Contains("Please Enter Old Paycode", page.Alerts);
            page = admin.Post(page, "btnChange", WebFormsClient.Form("txtOldPaycode", "D0002", "txtNewPaycode", ""));
            Assert.Contains("Please Enter New Paycode", page.Alerts);
            Assert.Equal("D0002", Row("SELECT L1 FROM tblET WHERE Paycode = 'D0001'"));
            // Posted without a logged-in session, the change goes to the login and changes nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnChange", WebFormsClient.Form("txtOldPaycode", "D0002", "txtNewPaycode", "D0004")).Url.AbsolutePath);
            Assert.Equal("D0002", Row("SELECT L1 FROM tblET WHERE Paycode = 'D0001'"));

            page = admin.Post(page, "btnChange", WebFormsClient.Form("txtOldPaycode", "D0002", "txtNewPaycode", "D0004"));
            Assert.Contains("Record Updated", page.Alerts);
            // D0002 is replaced wherever it appears. D0001's L1 becomes D0004, and D0003's L2
            // becomes D0004, which gives "D0004-D0004" because its L1 was already D0004.
            Assert.Equal("D0004-D0003", Row("SELECT L1 + '-' + L2 FROM tblET WHERE Paycode = 'D0001'"));
            Assert.Equal("D0004-D0004", Row("SELECT L1 + '-' + L2 FROM tblET WHERE Paycode = 'D0003'"));
            Assert.Equal("D0004", Row("SELECT APPaycode FROM tblAA WHERE Paycode = 'D0001'"));
        }

        [Fact]
        public void EmployeeLevelHeadSavesListsEditsResetsAndDeletes()
        {
            MakeData();
            // The approval row of inactive employee D0005 exists only so the page-open clean-up
            // can be observed.
            WebFormsClient.Execute("INSERT INTO tblET (Paycode, L1) VALUES ('D0005', 'D0001')");
            var admin = WebFormsClient.Admin();
            WebPage page = admin.Get(LevelHeadPage);
            // Rows of inactive employees are dropped when the page opens.
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblET WHERE Paycode = 'D0005'")));

            page = admin.Post(page, "btnAdd", WebFormsClient.Form("ddlPaycode", "D0001 : D Emp One", "ddlLH1", "D0002 : D Emp Two", "ddlLH2", "D0003 : D Emp Three",
                "ddlLH3", "", "ddlLH4", "", "chkLevelHead", "on", "chkLeave", "on"));
            Assert.Contains("Data Addedd successfully.", page.Alerts);
            // Empty selections for levels 3 and 4 are stored as '', and the unticked report and
            // travel boxes as N, giving "D0002|D0003||Y|N|Y|N".
            Assert.Equal("D0002|D0003||Y|N|Y|N", Row("SELECT L1 + '|' + L2 + '|' + L3 + '|' + IsLevelHead + '|' + IsReport + '|' + IsLeave + '|' + IsTravel FROM tblET WHERE Paycode = 'D0001'"));
            // Saving also sets the employee's web password to its paycode, replacing the 'x' set
            // by MakeData.
            Assert.Equal("D0001", Row("SELECT WebPassword FROM tblEmployee WHERE Paycode = 'D0001'"));
            Assert.Contains("D0002-D Emp Two", page.Text);
            // The regex cuts out only the ddlPaycode select. The employee just added is no longer
            // offered there.
            Assert.DoesNotContain(">D0001 : D Emp One<", Regex.Match(page.Html, @"<select[^>]*ddlPaycode.*?</select>", RegexOptions.Singleline).Value);

            page = admin.Get(LevelHeadPage);
            page = admin.Post(page, page.InRow(">D0001<", "btnEdit"));
            Assert.Equal("D0001 : D Emp One", page.Value("ddlPaycode"));
            Assert.Equal("D0003 : D Emp Three", page.Value("ddlLH2"));
            Assert.NotNull(page.Value("chkLevelHead"));

            // The password is changed first so that the reset is visible.
            WebFormsClient.Execute("UPDATE tblEmployee SET WebPassword = 'x' WHERE Paycode = 'D0001'");
            page = admin.Post(page, page.InRow(">D0001<", "btnReset"));
            Assert.Contains("Password Reset Successfully.", page.Alerts);
            Assert.Equal("D0001", Row("SELECT WebPassword FROM tblEmployee WHERE Paycode = 'D0001'"));

            // The delete posted without a logged-in session goes to the login and deletes nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, page.InRow(">D0001<", "btnDelete")).Url.AbsolutePath);
            Assert.Equal(1, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblET WHERE Paycode = 'D0001'")));
            page = admin.Post(page, page.InRow(">D0001<", "btnDelete"));
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblET WHERE Paycode = 'D0001'")));
        }

        [Fact]
        public void EmployeeLevelHeadRefusesMissingOrSkippedLevels()
        {
            MakeData();
            var admin = WebFormsClient.Admin();
            WebPage page = admin.Get(LevelHeadPage);
            var refused = new Dictionary<string, Dictionary<string, string>>
            {
                { "Please select Paycode", WebFormsClient.Form("ddlPaycode", "", "ddlLH1", "D0002 : D Emp Two") },
                { "Please Select First level head", WebFormsClient.Form("ddlPaycode", "D0001 : D Emp One", "ddlLH1", "") },
                { "Please Select Second level head", WebFormsClient.Form("ddlPaycode", "D0001 : D Emp One", "ddlLH1", "D0002 : D Emp Two", "ddlLH2", "", "ddlLH3", "D0003 : D Emp Three") },
                { "Please Select Third level head", WebFormsClient.Form("ddlPaycode", "D0001 : D Emp One", "ddlLH1", "D0002 : D Emp Two", "ddlLH2", "D0003 : D Emp Three", "ddlLH3", "", "ddlLH4", "D0004 : D Emp Four") },
            };
            foreach (var r in refused)
            {
                Assert.Contains(r.Key, admin.Post(page, "btnAdd", r.Value).Alerts);
            }
            // None of the refused posts saved a row.
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblET WHERE Paycode = 'D0001'")));
        }
    }
}
