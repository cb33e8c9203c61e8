/*
 * Each test first removes leftover rows that use its own M-prefixed codes, so it can rerun after a
 * failed run. It then works one maintenance page through WebFormsClient: a save with a blank key
 * that must be refused, saves that succeed, a repeated code that is refused, a search, an edit
 * through a grid row's link, an update and a delete. After each step the test checks the alerts
 * and text the page returns and reads the tables back with SQL. A delete is tried while another
 * table still points at the row, with the pointing row removed in a finally block so a failed
 * assertion cannot leave it behind. A delete is also posted from a client that never logged in,
 * which must land on /Default.aspx with the row still present.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace TAWeb.Tests
{
    /// <summary>Master pages: company, department, section, grade, category, shift, reason, holiday, employee, leave types.</summary>
    public class MasterTests
    {
        /// <summary>
        /// Reads one value with Scalar and turns it into a string, so counts, durations and joined
        /// columns can be compared with literals such as "480" or "2".
        /// </summary>
        static string Value(string sql, params (string Name, object Value)[] parameters) => Convert.ToString(WebFormsClient.Scalar(sql, parameters));

        /// <summary>
        /// Each row gives the page name, the page's code and name boxes, the table, its code and
        /// name columns, and the tblEmployee column that refers to the code. That last value is
        /// used to show that a code in use cannot be deleted.
        /// </summary>
        [Theory]
        [InlineData("Company", "txtCOMPANYCODE", "txtCOMPANYNAME", "tblCompany", "CompanyCode", "CompanyName", "CompanyCode")]
        [InlineData("Department", "txtDEPARTMENTCODE", "txtDEPARTMENTNAME", "tblDepartment", "DepartmentCode", "DepartmentName", "DepartmentCode")]
        [InlineData("Division", "txtSectionCode", "txtSectionName", "tblDivision", "DivisionCode", "DivisionName", "DivisionCode")]
        [InlineData("Grade", "txtGradeCode", "txtGradeName", "tblGrade", "GradeCode", "GradeName", "GradeCode")]
        [InlineData("Category", "txtCategoryCode", "txtCategoryName", "tblCatagory", "CAT", "CatagoryName", "CAT")]
        public void CodeMasterAddsListsEditsAndDeletes(string url, string codeBox, string nameBox, string table, string codeCol, string nameCol, string employeeCol)
        {
            // Clears the referring employee and both test codes, so a rerun does not start with
            // Code Already Exists.
            WebFormsClient.Execute("DELETE FROM tblEmployee WHERE Paycode = 'M0009'");
            WebFormsClient.Execute($"DELETE FROM {table} WHERE {codeCol} IN ('M01', 'M02')");
            var client = WebFormsClient.Admin();
            WebPage page = client.Get($"/MasterForm/{url}.aspx");

            // A code box holding only a space counts as empty. Exactly one alert is raised,
            // starting with "Please Enter" and ending with "Code".
            page = client.Post(page, "btnSave", WebFormsClient.Form(codeBox, " ", nameBox, "M name"));
            Assert.Single(page.Alerts, a => a.StartsWith("Please Enter") && a.EndsWith("Code"));
            page = client.Post(page, "btnSave", WebFormsClient.Form(codeBox, "M01", nameBox, "M name one"));
            Assert.Contains("Record Saved Successfully.", page.Alerts);
            page = client.Post(page, "btnSave", WebFormsClient.Form(codeBox, "M02", nameBox, "M name two"));
            Assert.Contains("M name one", page.Text);
            Assert.Contains("M name two", page.Text);
            // Saving M01 a second time is refused, whatever the name.
            page = client.Post(page, "btnSave", WebFormsClient.Form(codeBox, "M01", nameBox, "M again"));
            Assert.Contains("Code Already Exists.", page.Alerts);

            // The search matches part of a name, so "M name tw" finds M02 only. Search All then
            // brings both rows back, which the edit and delete links below depend on.
            page = client.Post(page, "btn_Search", WebFormsClient.Form("txtSearch", "M name tw"));
            Assert.Contains("M name two", page.Text);
            Assert.DoesNotContain("M name one", page.Text);
            page = client.Post(page, "btn_Search_All");

            // InRow picks the lnkEdit link from the grid row whose text contains ">M01<". The
            // angle brackets keep it from matching M01 inside longer text.
            page = client.Post(page, eventTarget: page.InRow(">M01<", "lnkEdit"));
            Assert.Equal("M name one", page.Value(nameBox));
            // Only the name box is posted. The code and other fields come from the page that the
            // edit returned.
            page = client.Post(page, "btnUpdate", WebFormsClient.Form(nameBox, "M name changed"));
            Assert.Contains("Record Updated Successfully.", page.Alerts);
            Assert.Equal("M name changed", Value($"SELECT {nameCol} FROM {table} WHERE {codeCol} = 'M01'"));

            // A code an employee uses is not deleted; a free one is.
            WebFormsClient.Execute($"INSERT INTO tblEmployee (Paycode, {employeeCol}) VALUES ('M0009', 'M01')");
            try
            {
                page = client.Post(page, eventTarget: page.InRow(">M01<", "lnkDelete"));
                Assert.Contains(page.Alerts, a => a.Contains("can not be deleted"));
                // After the refused delete, M01 is still in the table.
                Assert.Equal(1, Convert.ToInt32(WebFormsClient.Scalar($"SELECT COUNT(*) FROM {table} WHERE {codeCol} = 'M01'")));
            }
            finally
            {
                // Runs even when an assertion above fails, so M0009 never stays behind to block
                // later runs.
                WebFormsClient.Execute("DELETE FROM tblEmployee WHERE Paycode = 'M0009'");
            }
            // The delete posted without a logged-in session goes to the login and deletes nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, eventTarget: page.InRow(">M02<", "lnkDelete")).Url.AbsolutePath);
            Assert.Equal(1, Convert.ToInt32(WebFormsClient.Scalar($"SELECT COUNT(*) FROM {table} WHERE {codeCol} = 'M02'")));
            // The logged-in client deletes the unused M02, and the row disappears from both the
            // grid and the table.
            page = client.Post(page, eventTarget: page.InRow(">M02<", "lnkDelete"));
            Assert.DoesNotContain("M name two", page.Text);
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar($"SELECT COUNT(*) FROM {table} WHERE {codeCol} = 'M02'")));
        }

        [Fact]
        public void ShiftWorksOutDurationsAndIsKeptWhileAnEmployeeUsesIt()
        {
            // The employee-shift link is cleared first, so M02 is not held by an assignment from
            // an earlier run.
            WebFormsClient.Execute("DELETE FROM tblEmployeeShiftMaster WHERE Paycode = 'M0009'");
            WebFormsClient.Execute("DELETE FROM tblShiftMaster WHERE Shift IN ('M02', 'M03')");
            var client = WebFormsClient.Admin();
            WebPage page = client.Get("/MasterForm/Shift.aspx");

            page = client.Post(page, "btnSave", WebFormsClient.Form("txtShiftCode", ""));
            Assert.Contains("Please Enter Shift Code", page.Alerts);
            // Durations are worked out on the server by btnGetShiftDuration and
            // btnGetLunchDuration before the save. The save posts no boxes of its own and stores
            // what those postbacks left on the page.
            page = client.Post(page, "btnGetShiftDuration", WebFormsClient.Form("txtShiftCode", "M02", "txtStartTime", "09:00", "txtEndTime", "18:00"));
            page = client.Post(page, "btnGetLunchDuration", WebFormsClient.Form("txtLStartTime", "13:00", "txtLEndTime", "14:00"));
            page = client.Post(page, "btnSave");
            Assert.Contains("Record Saved Successfully.", page.Alerts);
            page = client.Post(page, "btnGetShiftDuration", WebFormsClient.Form("txtShiftCode", "M03", "txtStartTime", "08:00", "txtEndTime", "16:00"));
            page = client.Post(page, "btnSave");
            // 09:00 to 18:00 is 540 minutes. Taking off the 60-minute lunch (13:00 to 14:00)
            // leaves 480, and the lunch duration and the lunch deduction are both stored as 60.
            Assert.Equal("480 60 60", Value("SELECT CAST(ShiftDuration AS nvarchar(10)) + ' ' + CAST(LunchDuration AS nvarchar(10)) + ' ' + CAST(LunchDeduction AS nvarchar(10)) FROM tblShiftMaster WHERE Shift = 'M02'"));
            // M03's 08:00 to 16:00 is stored as 480.
            Assert.Equal("480", Value("SELECT ShiftDuration FROM tblShiftMaster WHERE Shift = 'M03'"));

            page = client.Post(page, eventTarget: page.InRow(">M02<", "lnkEdit"));
            // The edit shows minutes as hh:mm: 60 minutes of lunch as 01:00 and 480 minutes of
            // shift as 08:00.
            Assert.Equal("09:00 18:00 01:00 08:00", string.Join(" ", page.Value("txtStartTime"), page.Value("txtEndTime"), page.Value("txtLDuration"), page.Value("txtShiftDuration")));
            page = client.Post(page, "btnGetShiftDuration", WebFormsClient.Form("txtEndTime", "17:00"));
            // The new end of 17:00 gives 480 minutes less the hour of lunch, shown as 07:00, and
            // the update stores it as 420.
            Assert.Equal("07:00", page.Value("txtShiftDuration"));
            page = client.Post(page, "btnUpdate");
            Assert.Contains("Record Updated Successfully.", page.Alerts);
            Assert.Equal("420", Value("SELECT ShiftDuration FROM tblShiftMaster WHERE Shift = 'M02'"));
            // A night shift ends the next day: 22:00 to 06:00 is eight hours.
            page = client.Post(page, "btnGetShiftDuration", WebFormsClient.Form("txtShiftCode", "M04", "txtStartTime", "22:00", "txtEndTime", "06:00", "txtLDuration", ""));
            Assert.Equal("08:00", page.Value("txtShiftDuration"));
            // A code typed into the box after a postback re-enabled it does not move the update to another shift.
            page = client.Post(page, eventTarget: page.InRow(">M02<", "lnkEdit"));
            page = client.Post(page, "btnGetShiftDuration", WebFormsClient.Form("txtEndTime", "16:30"));
            // With an end of 16:30, 450 minutes less 60 of lunch gives 390. That value goes to M02
            // even though the code box was posted as M03, and M03 keeps its 480.
            page = client.Post(page, "btnUpdate", WebFormsClient.Form("txtShiftCode", "M03"));
            Assert.Equal("390 480", Value("SELECT (SELECT CAST(ShiftDuration AS nvarchar(10)) FROM tblShiftMaster WHERE Shift = 'M02') + ' ' + (SELECT CAST(ShiftDuration AS nvarchar(10)) FROM tblShiftMaster WHERE Shift = 'M03')"));
            // A time box cleared while editing is saved as 00:00, as on save.
            page = client.Post(page, eventTarget: page.InRow(">M02<", "lnkEdit"));
            // Clearing the lunch start box while editing still lets the update succeed.
            Assert.Contains("Record Updated Successfully.", client.Post(page, "btnUpdate", WebFormsClient.Form("txtLStartTime", "")).Alerts);

            // Assigns M02 to M0009, so the delete below is refused.
            WebFormsClient.Execute("INSERT INTO tblEmployeeShiftMaster (Paycode, Shift) VALUES ('M0009', 'M02')");
            try
            {
                page = client.Post(page, eventTarget: page.InRow(">M02<", "lnkDelete"));
                Assert.Contains("Shift can not be deleted beacuse some employee is assigned this Shift.", page.Alerts);
            }
            finally
            {
                // Removes the assignment even if an assertion fails, so a later run is not
                // blocked.
                WebFormsClient.Execute("DELETE FROM tblEmployeeShiftMaster WHERE Paycode = 'M0009'");
            }
            // The same delete posted without a logged-in session goes to the login and deletes nothing.
            WebPage login = new WebFormsClient().Post(page, eventTarget: page.InRow(">M03<", "lnkDelete"));
            Assert.EndsWith("/Default.aspx", login.Url.AbsolutePath);
            // Both shifts are still there after the sessionless delete.
            Assert.Equal("2", Value("SELECT COUNT(*) FROM tblShiftMaster WHERE Shift IN ('M02', 'M03')"));
            page = client.Post(page, eventTarget: page.InRow(">M03<", "lnkDelete"));
            // The logged-in delete removes M03, and only M02 remains of the two.
            Assert.Equal("M02", Value("SELECT Shift FROM tblShiftMaster WHERE Shift IN ('M02', 'M03')"));
        }

        [Fact]
        public void ReasonAddsListsInOrderAndDeletes()
        {
            // Clears the test reasons by prefix, since they have no code column.
            WebFormsClient.Execute("DELETE FROM tblRM WHERE Reason LIKE 'M reason%'");
            var client = WebFormsClient.Admin();
            WebPage page = client.Get("/MasterForm/Reason.aspx");

            page = client.Post(page, "btnSave", WebFormsClient.Form("txtReason", " "));
            // A reason of one space is refused with a single "Please Enter" alert.
            Assert.Single(page.Alerts, a => a.StartsWith("Please Enter"));
            page = client.Post(page, "btnSave", WebFormsClient.Form("txtReason", "M reason b"));
            page = client.Post(page, "btnSave", WebFormsClient.Form("txtReason", "M reason a"));
            // After a successful save, the reason box comes back empty.
            Assert.Equal("", page.Value("txtReason"));
            // The grid lists reasons in name order, so "M reason a" comes before "M reason b" even
            // though it was saved second.
            Assert.True(page.Text.IndexOf("M reason a") < page.Text.IndexOf("M reason b"));

            page = client.Post(page, eventTarget: page.InRow(">M reason b<", "lnkDelete"));
            Assert.DoesNotContain("M reason b", page.Text);
            // After deleting b, the only test reason left is a.
            Assert.Equal("M reason a", Value("SELECT Reason FROM tblRM WHERE Reason LIKE 'M reason%'"));
        }

        [Fact]
        public void LeaveMasterGivesNextLeaveFieldAndEditsAccrual()
        {
            WebFormsClient.Execute("DELETE FROM tblLeaveMaster WHERE LeaveCode IN ('MCL', 'MEL')");
            var client = WebFormsClient.Admin();
            WebPage page = client.Get("/Leave/LeaveMaster.aspx");

            page = client.Post(page, "btnSave", WebFormsClient.Form("txtLeaveCode", ""));
            Assert.Contains("Please Enter Leave Code", page.Alerts);
            // The accrual checkbox is posted as the event target before the save. The row saved
            // next carries IsLeaveAccrual Y.
            page = client.Post(page, null, WebFormsClient.Form("chkIsAccural", "on"), eventTarget: "chkIsAccural");
            // The leave type is stored as one letter taken from the chosen item: Leave becomes L,
            // Present becomes P and Absent becomes A. The radio button rbtnNotFixed is stored as
            // Fixed N.
            page = client.Post(page, "btnSave", WebFormsClient.Form("txtLeaveCode", "MCL", "txtDescription", "M casual", "ddlLeaveType", "Leave", "chkIsOffInclude", "on",
                "txtMaximumLeave", "012.00", "txtPresent", "020.00", "txtLeaveValue", "001.00", "txtLeaveLimit", "015.00", "Fixed", "rbtnNotFixed"));
            Assert.Contains("Record Saved", page.Alerts);
            page = client.Post(page, "btnSave", WebFormsClient.Form("txtLeaveCode", "MEL", "txtDescription", "M earned", "ddlLeaveType", "Present"));
            page = client.Post(page, "btnSave", WebFormsClient.Form("txtLeaveCode", "MCL", "txtDescription", "M again"));
            Assert.Contains("Code Already Exists.", page.Alerts);

            // LeaveField is given by the page, not by the test. The test only checks it is L
            // followed by two digits and keeps it to find the row after the update.
            string field = Value("SELECT LeaveField FROM tblLeaveMaster WHERE LeaveCode = 'MCL'");
            Assert.Matches("^L[0-9][0-9]$", field);
            // SMax and Present were posted as 012.00 and 020.00. Cast to int they read back as 12
            // and 20.
            Assert.Equal("Y Y L 12 20 N", Value("SELECT IsOffInclude + ' ' + IsLeaveAccrual + ' ' + LeaveType + ' ' + CAST(CAST(SMax AS int) AS nvarchar(5)) + ' ' + CAST(CAST(Present AS int) AS nvarchar(5)) + ' ' + Fixed FROM tblLeaveMaster WHERE LeaveCode = 'MCL'"));
            Assert.Equal("P", Value("SELECT LeaveType FROM tblLeaveMaster WHERE LeaveCode = 'MEL'"));

            page = client.Post(page, eventTarget: page.InRow(">MCL<", "lnkEdit"));
            // The edit shows the stored numbers in the same 000.00 form they were typed in.
            Assert.Equal(field + " M casual Leave 012.00 020.00", string.Join(" ", page.Value("txtLeaveField"), page.Value("txtDescription"), page.Value("ddlLeaveType"), page.Value("txtMaximumLeave"), page.Value("txtPresent")));
            page = client.Post(page, "btnUpdate", WebFormsClient.Form("txtDescription", "M casual leave", "ddlLeaveType", "Absent"));
            Assert.Contains("Record Updated", page.Alerts);
            // The updated row is found by the LeaveField kept above. Its type has changed from L
            // to A.
            Assert.Equal("M casual leave A", Value("SELECT LeaveDescription + ' ' + LeaveType FROM tblLeaveMaster WHERE LeaveField = @F", ("@F", field)));

            // The delete posted without a logged-in session goes to the login and deletes nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, eventTarget: page.InRow(">MEL<", "lnkDelete")).Url.AbsolutePath);
            // MEL keeps its type P after the sessionless delete, so the row is still there.
            Assert.Equal("P", Value("SELECT LeaveType FROM tblLeaveMaster WHERE LeaveCode = 'MEL'"));
            page = client.Post(page, eventTarget: page.InRow(">MEL<", "lnkDelete"));
            Assert.DoesNotContain("M earned", page.Text);
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblLeaveMaster WHERE LeaveCode = 'MEL'")));
        }

        [Fact]
        public void HolidayGoesToTheChosenEmployeesAndEditsAndDeletes()
        {
            // Clears holiday rows for both test employees and for both test dates, so no older
            // holiday on those dates triggers "already Exists".
            WebFormsClient.Execute("DELETE FROM tblHolidayEmp WHERE Paycode IN ('M0021', 'M0022') OR HDate IN ('2031-02-13', '2031-02-14')");
            WebFormsClient.Execute("DELETE FROM tblEmployee WHERE Paycode IN ('M0021', 'M0022')");
            WebFormsClient.Execute("DELETE FROM tblCompany WHERE CompanyCode = 'M21'");
            WebFormsClient.Execute("DELETE FROM tblDepartment WHERE DepartmentCode = 'M21'");
            // A company and a department of their own let the holiday be given to exactly these
            // two employees by ticking them.
            WebFormsClient.Execute("INSERT INTO tblCompany (CompanyCode, CompanyName) VALUES ('M21', 'M holiday co')");
            WebFormsClient.Execute("INSERT INTO tblDepartment (DepartmentCode, DepartmentName) VALUES ('M21', 'M holiday dept')");
            WebFormsClient.Execute("INSERT INTO tblEmployee (Paycode, EmpName, CompanyCode, DepartmentCode, Active) VALUES ('M0021', 'M Emp One', 'M21', 'M21', 'Y'), ('M0022', 'M Emp Two', 'M21', 'M21', 'Y')");
            // One count query, reused with each date in @d, counts holiday rows for the two test
            // employees.
            string count = "SELECT COUNT(*) FROM tblHolidayEmp WHERE HDate = @d AND Paycode IN ('M0021', 'M0022')";
            var client = WebFormsClient.Admin();
            WebPage page = client.Get("/MasterForm/Holiday.aspx");

            page = client.Post(page, "btnSave", WebFormsClient.Form("txtHolidayDate", "", "txtHolidayDescription", "M feast"));
            Assert.Contains("Please Enter Holiday Date", page.Alerts);
            // The save posted without a logged-in session goes to the login and saves nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnSave", page.Tick(WebFormsClient.Form("txtHolidayDate", "2031-02-13", "txtHolidayDescription", "M feast"), "M21 : M holiday co", "M21 : M holiday dept")).Url.AbsolutePath);
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar(count, ("@d", "2031-02-13"))));
            page = client.Post(page, "btnSave", page.Tick(WebFormsClient.Form("txtHolidayDate", "2031-02-13", "txtHolidayDescription", "M feast"), "M21 : M holiday co", "M21 : M holiday dept"));
            Assert.Contains("Holiday Saved Successfully.", page.Alerts);
            // Ticking the company and the department gives the holiday to both employees in them,
            // one row each.
            Assert.Equal(2, Convert.ToInt32(WebFormsClient.Scalar(count, ("@d", "2031-02-13"))));

            // Only the ticked employee of the shown list gets the second holiday.
            page = client.Post(page, "Button1", page.Tick(WebFormsClient.Form("txtSearch0", "M Emp Two"), "M21 : M holiday co", "M21 : M holiday dept"));
            page = client.Post(page, null, WebFormsClient.Form("chkEmployeeALL", null), eventTarget: "chkEmployeeALL");
            // Only "M0022 :" is ticked, so the second date's holiday goes to M0022 alone.
            page = client.Post(page, "btnSave", page.Tick(WebFormsClient.Form("txtHolidayDate", "2031-02-14", "txtHolidayDescription", "M fair"), "M0022 :"));
            Assert.Contains("Holiday Saved Successfully.", page.Alerts);
            Assert.Equal("M0022", Value("SELECT Paycode FROM tblHolidayEmp WHERE HDate = '2031-02-14'"));
            // A second holiday on the first date is refused, whichever employees are chosen.
            page = client.Post(page, "btnSave", WebFormsClient.Form("txtHolidayDate", "2031-02-13", "txtHolidayDescription", "M again"));
            Assert.Contains("Holiday already Exists for the Date.", page.Alerts);

            // The search matches part of the description, so only the second holiday is listed
            // until Search All.
            page = client.Post(page, "btn_Search", WebFormsClient.Form("txtSearch", "M fai"));
            Assert.Contains("M fair", page.Text);
            Assert.DoesNotContain("M feast", page.Text);
            page = client.Post(page, "btn_Search_All");
            page = client.Post(page, eventTarget: page.InRow(">2031-02-13<", "lnkEdit"));
            Assert.Equal("2031-02-13 M feast", page.Value("txtHolidayDate") + " " + page.Value("txtHolidayDescription"));
            page = client.Post(page, "btnUpdate", WebFormsClient.Form("txtHolidayDescription", "M feast day"));
            // Updating the description changes the rows of both employees who have that date.
            Assert.Equal(2, Convert.ToInt32(WebFormsClient.Scalar("SELECT COUNT(*) FROM tblHolidayEmp WHERE HDate = '2031-02-13' AND Holiday = 'M feast day'")));

            page = client.Post(page, eventTarget: page.InRow(">2031-02-14<", "lnkDelete"));
            Assert.Contains("Holiday Deleted.", page.Alerts);
            // Deleting the second date removes its row for M0022.
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar(count, ("@d", "2031-02-14"))));
        }

        [Fact]
        public void EmployeeAddedWithWebLoginIsEditedAndDeleted()
        {
            // Clears every table that holds rows for the two test paycodes, so the saves below
            // start fresh.
            foreach (string table in new[] { "tblEmployee", "tblEmployeeShiftMaster", "tblET", "tblTimeRegister" })
                WebFormsClient.Execute($"DELETE FROM {table} WHERE Paycode IN ('M0031', 'M0032')");
            foreach (var (table, code) in new[] { ("tblCompany", "CompanyCode"), ("tblDepartment", "DepartmentCode"), ("tblDivision", "DivisionCode"), ("tblGrade", "GradeCode"), ("tblCatagory", "CAT") })
            {
                WebFormsClient.Execute($"DELETE FROM {table} WHERE {code} = 'M31'");
                // These inserts give no column list, so each table's values are padded to the
                // number of columns it takes. Company gets three extra values, department two, and
                // the others only code and name.
                WebFormsClient.Execute($"INSERT INTO {table} VALUES ('M31', 'M emp {table}'" + (table == "tblCompany" ? ", '', '', '')" : table == "tblDepartment" ? ", '', '')" : ")"));
            }
            WebFormsClient.Execute("DELETE FROM tblShiftMaster WHERE Shift = 'M31'");
            WebFormsClient.Execute("DELETE FROM tblUser WHERE User_R = 'M_head'");
            // M_head is a department user whose department is M32, not the M31 the employees are
            // saved in. The search at the head's login relies on that difference.
            WebFormsClient.Execute("INSERT INTO tblUser (User_R, Password, UserType, Auth_Dept, Auth_Comp) VALUES ('M_head', 'M_head', 'D', 'M32', 'M31')");
            WebFormsClient.Execute("INSERT INTO tblShiftMaster (Shift, StartTime, EndTime, ShiftDuration) VALUES ('M31', '1899-12-30 09:00:00', '1899-12-30 17:00:00', 480)");
            // The joining date is the first of December of the current year, which sets how many
            // time-register rows the checks below expect.
            string year = DateTime.Now.Year.ToString();
            // The shared fields are copied into a new Dictionary for each post, so keys added for
            // one employee never carry over to the next.
            var employee = WebFormsClient.Form("ddlCompany", "M31 : M emp tblCompany", "ddlDepartment", "M31 : M emp tblDepartment", "ddlSection", "M31 : M emp tblDivision",
                "ddlGrade", "M31 : M emp tblGrade", "ddlCategory", "M31 : M emp tblCatagory", "ddlShift", "M31", "txtDateofJoin", year + "-12-01");
            var client = WebFormsClient.Admin();
            WebPage page = client.Get("/MasterForm/Employee.aspx");

            page = client.Post(page, "btnSave", new Dictionary<string, string>(employee) { ["txtPaycode"] = "M0031" });
            // A save without a present card number is refused first.
            Assert.Contains("Present Card No can not be empty.", page.Alerts);
            page = client.Post(page, "btnSave", new Dictionary<string, string>(employee) { ["txtPresentCardNo"] = "31", ["txtPaycode"] = "M0031", ["txtEmpName"] = "M Emp 31",
                ["ddlMaritalStatus"] = "Married", ["ddlFirstWeeklyOff"] = "NON", ["ddlPunchRequiredinaDay"] = "Ignore", ["chkEmployeeLogin"] = "on" });
            Assert.Contains("Data Saved Successfully", page.Alerts);
            page = client.Post(page, "btnSave", new Dictionary<string, string>(employee) { ["txtPresentCardNo"] = "32", ["txtPaycode"] = "M0032", ["txtEmpName"] = "M Emp 32", ["chkSW2"] = "on" });
            page = client.Post(page, "btnSave", new Dictionary<string, string>(employee) { ["txtPresentCardNo"] = "33", ["txtPaycode"] = "M0031", ["txtEmpName"] = "M Emp 33" });
            Assert.Contains("Paycode already exists.", page.Alerts);
            // "0031" is refused because card numbers are stored padded to eight digits: both 31
            // and 0031 become 00000031.
            page = client.Post(page, "btnSave", new Dictionary<string, string>(employee) { ["txtPresentCardNo"] = "0031", ["txtPaycode"] = "M0033", ["txtEmpName"] = "M Emp 33" });
            Assert.Contains("Present Card Number Already Exists.", page.Alerts);
            // No date of birth was posted, so the row keeps DateOfBirth as NULL.
            Assert.Equal("1", Value("SELECT COUNT(*) FROM tblEmployee WHERE Paycode = 'M0031' AND DateOfBirth IS NULL"));
            // The save also writes the shift assignment, with FirstOffDay NON, and 31
            // time-register rows, one for each day from the joining date to the end of December.
            Assert.Equal("00000031 M31 NON 31", Value("SELECT e.PresentCardNo + ' ' + s.Shift + ' ' + s.FirstOffDay + ' ' + CAST((SELECT COUNT(*) FROM tblTimeRegister WHERE Paycode = 'M0031') AS nvarchar(5)) FROM tblEmployee e, tblEmployeeShiftMaster s WHERE e.Paycode = s.Paycode AND e.Paycode = 'M0031'"));

            page = client.Post(page, "btn_Search", WebFormsClient.Form("txtSearch", "M0032"));
            Assert.Contains("M Emp 32", page.Text);
            Assert.DoesNotContain("M Emp 31", page.Text);
            // A department head of other departments does not find the employee by search either.
            var head = WebFormsClient.LoginAs("M_head", "M_head");
            // M_head searches the same paycode, and M Emp 32 must not appear in the result.
            Assert.DoesNotContain("M Emp 32", head.Post(head.Get("/MasterForm/Employee.aspx"), "btn_Search", WebFormsClient.Form("txtSearch", "M0032")).Text);
            page = client.Post(page, "btn_Search_All");
            // The second-off weeks of the employee edited before do not stay ticked.
            page = client.Post(page, eventTarget: page.InRow(">M0032<", "lnkEdit"));
            // Editing M0032 shows its second-off week 2 ticked.
            Assert.Equal("on", page.Value("chkSW2"));
            page = client.Post(page, eventTarget: page.InRow(">M0031<", "lnkEdit"));
            // Editing M0031 right after shows the box unticked, not the value left over from
            // M0032.
            Assert.Null(page.Value("chkSW2"));
            // The stored first weekly off of NON is shown as N/A in the edit form.
            Assert.Equal("M Emp 31 Married N/A M31 Ignore on", string.Join(" ", page.Value("txtEmpName"), page.Value("ddlMaritalStatus"), page.Value("ddlFirstWeeklyOff"), page.Value("ddlShift"), page.Value("ddlPunchRequiredinaDay"), page.Value("chkEmployeeLogin")));
            // Setting ddlActive to NO is posted as its own event before the update.
            page = client.Post(page, null, WebFormsClient.Form("ddlActive", "NO"), eventTarget: "ddlActive");
            // Both refused updates are posted from the same edit page, and their results are not
            // kept, so the valid update below starts from that page too. Card 32 clashes with
            // M0032's stored 00000032.
            Assert.Contains("Present Card Number Already Exists.", client.Post(page, "btnUpdate", WebFormsClient.Form("txtPresentCardNo", "32")).Alerts);
            Assert.Contains("Please Select Company.", client.Post(page, "btnUpdate", WebFormsClient.Form("txtPresentCardNo", "31", "ddlCompany", "Select Company")).Alerts);
            // The update unticks the employee login and posts the resignation, last working and
            // leaving fields.
            page = client.Post(page, "btnUpdate", WebFormsClient.Form("txtPresentCardNo", "31", "txtEmpName", "M Emp 31b", "chkEmployeeLogin", null,
                "txtResignDate", year + "-12-10", "txtLastWorkingDate", year + "-12-15", "txtLeavingRemark", "M left"));
            Assert.Contains("Data Update successfully.", page.Alerts);
            // The card is padded again on update, so 31 is stored as 00000031.
            Assert.Equal("00000031", Value("SELECT PresentCardNo FROM tblEmployee WHERE Paycode = 'M0031'"));
            // After the update the employee is inactive, LeavingReason is "M left", the time
            // register holds 15 rows (the first to the fifteenth of December, up to the last
            // working date) and no tblET row remains.
            Assert.Equal("M Emp 31b N M left 15 0", Value("SELECT EmpName + ' ' + Active + ' ' + LeavingReason + ' ' + CAST((SELECT COUNT(*) FROM tblTimeRegister WHERE Paycode = 'M0031') AS nvarchar(5)) + ' ' + CAST((SELECT COUNT(*) FROM tblET WHERE Paycode = 'M0031') AS nvarchar(5)) FROM tblEmployee WHERE Paycode = 'M0031'"));

            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, eventTarget: page.InRow(">M0032<", "lnkDelete")).Url.AbsolutePath);
            // M0032 is still there after the sessionless delete.
            Assert.Equal("1", Value("SELECT COUNT(*) FROM tblEmployee WHERE Paycode = 'M0032'"));
            page = client.Post(page, eventTarget: page.InRow(">M0032<", "lnkDelete"));
            Assert.DoesNotContain("M Emp 32", page.Text);
            // The logged-in delete also removes M0032's shift assignment and time-register rows,
            // so the three counts add up to zero.
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar("SELECT (SELECT COUNT(*) FROM tblEmployee WHERE Paycode = 'M0032') + (SELECT COUNT(*) FROM tblEmployeeShiftMaster WHERE Paycode = 'M0032') + (SELECT COUNT(*) FROM tblTimeRegister WHERE Paycode = 'M0032')")));
        }
    }
}
