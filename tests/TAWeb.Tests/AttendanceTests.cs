/*
 * Exercises the attendance workflow through its pages: building the time register from shift data,
 * entering or deleting punches, taking in device punches, rebuilding and editing rosters, and
 * picking employees, then checks the resulting tblTimeRegister columns. Admin resets all A data
 * with one SQL batch and logs in, and most tests first build the register with CreateRegister,
 * since processing works on existing register rows. Reg and Time read single register cells in a
 * form easy to compare. As in the other page tests, each change is also posted without a session
 * to show that it redirects to the login and writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace TAWeb.Tests
{
    /// <summary>
    /// Attendance pages: register creation and updation, back-date processing, manual punches, device punches,
    /// the weekly roster and the employee picker. Data: company/department A1, shifts A1 (09:00-18:00, lunch 60)
    /// and A2 (07:00-15:00, lunch 30), employees A0001 (card 09000001, shift A1, level head) and A0002 (card
    /// 09000002, shift A2, off on Sundays and the 2nd/4th Saturday), all in November 2026.
    /// </summary>
    public class AttendanceTests
    {
        /// <summary>
        /// Deletes every row these tests create and then re-inserts them, so each test starts from
        /// identical data. Shift times are stored on a fixed base date; the register tests show
        /// only the time of day being combined with each register date. Alternate_Off_Days '24'
        /// makes A0002's Saturday off only in the 2nd and 4th weeks.
        /// </summary>
        const string Setup = @"
Delete from tblTimeRegister where Paycode in ('A0001','A0002');
Delete from MachineRawPunch where Paycode in ('A0001','A0002','A0003');
Delete from rawdata where CardNo in ('09000001','09000002');
Delete from tblShiftRoster where Paycode in ('A0001','A0002');
Delete from tblET where Paycode in ('A0001','A0002');
Delete from tblEmployeeShiftMaster where Paycode in ('A0001','A0002');
Delete from tblEmployee where Paycode in ('A0001','A0002');
Delete from tblShiftMaster where Shift in ('A1','A2');
Delete from tblDepartment where DepartmentCode = 'A1';
Delete from tblCompany where CompanyCode = 'A1';
Delete from tblUser where User_R = 'A_head';
Insert into tblCompany(CompanyCode,CompanyName) values('A1','A Company');
Insert into tblDepartment(DepartmentCode,DepartmentName) values('A1','A Department');
Insert into tblShiftMaster(Shift,STARTTIME,ENDTIME,LUNCHTIME,LUNCHDURATION,LUNCHENDTIME,OTSTARTAFTER,OTDEDUCTHRS,LUNCHDEDUCTION,SHIFTPOSITION,SHIFTDURATION,OTDEDUCTAFTER)
 values('A1','1899-12-30 09:00:00','1899-12-30 18:00:00','1899-12-30 13:00:00',60,'1899-12-30 14:00:00',0,0,60,'DAY',480,1439);
Insert into tblShiftMaster(Shift,STARTTIME,ENDTIME,LUNCHTIME,LUNCHDURATION,LUNCHENDTIME,OTSTARTAFTER,OTDEDUCTHRS,LUNCHDEDUCTION,SHIFTPOSITION,SHIFTDURATION,OTDEDUCTAFTER)
 values('A2','1899-12-30 07:00:00','1899-12-30 15:00:00','1899-12-30 11:00:00',30,'1899-12-30 11:30:00',0,0,30,'DAY',450,1439);
Insert into tblEmployee(ACTIVE,PRESENTCARDNO,PAYCODE,EMPNAME,GUARDIANNAME,COMPANYCODE,DEPARTMENTCODE,DateOFJOIN,WebPassword)
 values('Y','09000001','A0001','A Employee One','','A1','A1','2026-01-01','A0001');
Insert into tblEmployee(ACTIVE,PRESENTCARDNO,PAYCODE,EMPNAME,GUARDIANNAME,COMPANYCODE,DEPARTMENTCODE,DateOFJOIN)
 values('Y','09000002','A0002','A Employee Two','','A1','A1','2026-01-01');
Insert into tblEmployeeShiftMaster(Paycode,CARDNO,PERMISLATEARRIVAL,PERMISEARLYDEPRT,ISTIMELOSSALLOWED,ISHALFDAY,HALF,ISOT,SHIFTTYPE,SHIFT,FIRSTOFFDAY,SECONDOFFDay,IsRoundTheClockWork,OTRate)
 values('A0001','09000001',10,10,'Y','Y',240,'Y','F','A1','Sun','NON','Y',000.00);
Insert into tblEmployeeShiftMaster(Paycode,CARDNO,PERMISLATEARRIVAL,PERMISEARLYDEPRT,ISTIMELOSSALLOWED,ISHALFDAY,HALF,ISOT,SHIFTTYPE,SHIFT,FIRSTOFFDAY,SECONDOFFDay,IsRoundTheClockWork,OTRate)
 values('A0002','09000002',5,10,'Y','Y',300,'N','F','A2','Sun','Sat','Y',000.00);
Update tblEmployeeShiftMaster Set isPunchAll = 'Y', InOnly = 'N', TWO = 'Y', isOutWork = 'N', SecondOffType = 'F', Alternate_Off_Days = '' where Paycode in ('A0001','A0002');
Update tblEmployeeShiftMaster Set Alternate_Off_Days = '24' where Paycode = 'A0002';
Insert into tblET(Paycode,L1,IsLevelHead) values('A0001','','Y');
Insert into tblET(Paycode,L1,IsLevelHead) values('A0002','A0001','N');
Insert into tblUser(User_R,Password,UserType,Auth_Dept,Auth_Comp) values('A_head','A_head','D','A1','A1');";

        /// <summary>
        /// Resets the data before logging in, so every test that starts here sees the Setup rows.
        /// </summary>
        static WebFormsClient Admin()
        {
            Exec(Setup);
            return WebFormsClient.Admin();
        }

        static void Exec(string sql) { WebFormsClient.Execute(sql); }

        static object Reg(string paycode, string date, string column)
        {
            // Paycode and date are bound as parameters. The column name is concatenated in, so it
            // must be a literal column name.
            return WebFormsClient.Scalar("Select " + column + " from tblTimeRegister where Paycode = @P and DateOffice = @D", ("@P", paycode), ("@D", date));
        }

        /// <summary>
        /// Formats to the minute for comparison. A NULL or DBNull cell is not a DateTime and gives
        /// "".
        /// </summary>
        static string Time(object value) => value is DateTime d ? d.ToString("yyyy-MM-dd HH:mm") : "";

        /// <summary>Selects one employee on a Processing page (the radio posts back and shows the paycode box).</summary>
        static WebPage Selective(WebFormsClient client, string url)
        {
            WebPage page = client.Get(url);
            // The postback names the radio as the event target, which is what makes the server
            // show the paycode box.
            return client.Post(page, changes: WebFormsClient.Form("Paycode", "rbtnSelectivePaycode"), eventTarget: "rbtnSelectivePaycode");
        }

        /// <summary>
        /// Builds the register for one employee from the given date; the assertion stops the test
        /// early if the page did not report success.
        /// </summary>
        static void CreateRegister(WebFormsClient client, string paycode, string fromDate)
        {
            WebPage page = Selective(client, "/Processing/RosterCreation.aspx");
            page = client.Post(page, "btnProcess", WebFormsClient.Form("txtPaycode", paycode, "txtFromDate", fromDate));
            Assert.Contains("Roster Creation completed successfully", page.Text);
        }

        static WebPage AddPunch(WebFormsClient client, WebPage page, string paycode, string date, string time)
        {
            // btnProcess1 is the add-punch button. Each added punch reprocesses that day, which is
            // why the tests can read the register right after the call.
            return client.Post(page, "btnProcess1", WebFormsClient.Form("txtPaycode", paycode, "txtFromDate", date, "txtPunchTime", time));
        }

        [Fact]
        public void RosterCreationBuildsRegisterWithShiftsAndOffDays()
        {
            WebFormsClient client = Admin();
            // The create posted without a logged-in session goes to the login and creates nothing.
            WebPage page = Selective(client, "/Processing/RosterCreation.aspx");
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnProcess", WebFormsClient.Form("txtPaycode", "A0002", "txtFromDate", "2026-11-01")).Url.AbsolutePath);
            // The unauthenticated create added no register rows.
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from tblTimeRegister where Paycode = 'A0002'")));
            CreateRegister(client, "A0002", "2026-11-01");

            // 61 rows cover every day from 1 November to 31 December: 30 days plus 31.
            Assert.Equal(61, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from tblTimeRegister where Paycode = 'A0002'")));
            // Monday 2 November is a working day with no punches yet, so it starts absent.
            Assert.Equal("A", Reg("A0002", "2026-11-02", "Status"));
            Assert.Equal("A2", Reg("A0002", "2026-11-02", "Shift"));
            Assert.Equal("2026-11-02 07:00", Time(Reg("A0002", "2026-11-02", "ShiftStartTime")));
            Assert.Equal("2026-11-02 15:00", Time(Reg("A0002", "2026-11-02", "ShiftEndTime")));
            // Sundays, and Saturdays only in the 2nd and 4th week, are weekly offs.
            foreach (string off in new[] { "2026-11-01", "2026-11-14", "2026-11-28" })
            {
                Assert.Equal("WO", Reg("A0002", off, "Status"));
                Assert.Equal("OFF", Reg("A0002", off, "Shift"));
                Assert.Equal(1.0, Reg("A0002", off, "WO_Value"));
            }
            // 7 November is the 1st Saturday, so it keeps shift A2.
            Assert.Equal("A2", Reg("A0002", "2026-11-07", "Shift"));
            // A second off day stored in capitals is matched as the first one is.
            Exec("Update tblEmployeeShiftMaster set SecondOffDay = 'SAT', Alternate_Off_Days = '2' where Paycode = 'A0001'");
            CreateRegister(client, "A0001", "2026-11-01");
            Assert.Equal("WO", Reg("A0001", "2026-11-14", "Status"));
            Assert.Equal("A1", Reg("A0001", "2026-11-07", "Shift"));
            // A second run adds no rows.
            CreateRegister(client, "A0002", "2026-11-01");
            Assert.Equal(61, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from tblTimeRegister where Paycode = 'A0002'")));
        }

        [Fact]
        public void ProcessingPagesRefuseMissingDateOrPaycode()
        {
            WebFormsClient client = Admin();
            // All three processing pages share the same date check and its alert.
            foreach (string url in new[] { "/Processing/RosterCreation.aspx", "/Processing/RosterUpdation.aspx", "/Processing/BackDateProcess.aspx" })
            {
                WebPage page = client.Get(url);
                page = client.Post(page, "btnProcess", WebFormsClient.Form("txtFromDate", ""));
                Assert.Contains("Please Select from date properly.", page.Alerts);
            }
            WebPage back = Selective(client, "/Processing/BackDateProcess.aspx");
            // The paycode check appears only once the selective option has shown the box.
            back = client.Post(back, "btnProcess", WebFormsClient.Form("txtPaycode", "", "txtFromDate", "2026-11-02"));
            Assert.Contains("Please Select Paycode.", back.Alerts);
        }

        [Fact]
        public void ManualPunchesGiveInOutHoursLateAndStatus()
        {
            WebFormsClient client = Admin();
            CreateRegister(client, "A0001", "2026-11-01");
            CreateRegister(client, "A0002", "2026-11-01");
            // The page name contains a space, sent as %20.
            WebPage page = client.Get("/Transaction/Manual%20Entry.aspx");

            // In only: 25 minutes late (allowed 10), no out punch yet.
            page = AddPunch(client, page, "A0001", "2026-11-02", "09:25");
            Assert.Contains("Processing completed successfully", page.Text);
            Assert.Equal("MIS", Reg("A0001", "2026-11-02", "Status"));
            Assert.Equal(25, Reg("A0001", "2026-11-02", "LateArrival"));

            // 09:25-18:40 is 555 minutes less 60 of lunch.
            page = AddPunch(client, page, "A0001", "2026-11-02", "18:40");
            // The second punch becomes Out2 and completes the day.
            Assert.Equal("P", Reg("A0001", "2026-11-02", "Status"));
            Assert.Equal("2026-11-02 09:25", Time(Reg("A0001", "2026-11-02", "In1")));
            Assert.Equal("2026-11-02 18:40", Time(Reg("A0001", "2026-11-02", "Out2")));
            Assert.Equal(495, Reg("A0001", "2026-11-02", "HoursWorked"));
            Assert.Equal(25, Reg("A0001", "2026-11-02", "LateArrival"));
            Assert.Equal(0, Reg("A0001", "2026-11-02", "EarlyDeparture"));
            Assert.Equal(1.0, Reg("A0001", "2026-11-02", "PresentValue"));
            Assert.Equal("Y", Reg("A0001", "2026-11-02", "Out2Mannual"));
            // The punch list shows times as dd/MM/yyyy HH:mm:ss.
            Assert.Contains("02/11/2026 18:40:00", page.Text);
            // Whitespace is collapsed so the grid cells can be matched as one line: date, status,
            // shift, in and out.
            Assert.Matches(@"2026-11-02\s+P\s+A1\s+09:25\s+18:40", Regex.Replace(page.Text, @"\s+", " "));

            // A2 (07:00-15:00, lunch 30) from 06:55 to 12:00: 275 minutes, under the 300 of a half day; 180 early.
            page = AddPunch(client, page, "A0002", "2026-11-02", "06:55");
            page = AddPunch(client, page, "A0002", "2026-11-02", "12:00");
            Assert.Equal("HLF", Reg("A0002", "2026-11-02", "Status"));
            Assert.Equal(275, Reg("A0002", "2026-11-02", "HoursWorked"));
            Assert.Equal(0, Reg("A0002", "2026-11-02", "LateArrival"));
            Assert.Equal(180, Reg("A0002", "2026-11-02", "EarlyDeparture"));
            Assert.Equal(0.5, Reg("A0002", "2026-11-02", "PresentValue"));
            // A day with no punch stays absent.
            Assert.Equal("A", Reg("A0002", "2026-11-03", "Status"));

            // Four punches: the lunch out and in are read too, and lunch over its 60 minutes is a loss.
            Exec("Update tblEmployeeShiftMaster Set isPunchAll = 'N', TWO = 'N', PunchRequired = 'Four Punch' where Paycode = 'A0001'");
            foreach (string punch in new[] { "09:00", "13:00", "14:10", "18:00" })
                page = AddPunch(client, page, "A0001", "2026-11-05", punch);
            Assert.Equal("P", Reg("A0001", "2026-11-05", "Status"));
            Assert.Equal("2026-11-05 13:00 2026-11-05 14:10 2026-11-05 18:00", Time(Reg("A0001", "2026-11-05", "Out1")) + " " + Time(Reg("A0001", "2026-11-05", "In2")) + " " + Time(Reg("A0001", "2026-11-05", "Out2")));
            // The lunch out at 13:00 and back at 14:10 give 70 minutes, 10 over the 60 allowed.
            Assert.Equal(70, Reg("A0001", "2026-11-05", "ExcLunchHours"));
        }

        [Fact]
        public void ManualEntryRefusesDuplicateAndEmptyFieldsAndDeletesPunch()
        {
            WebFormsClient client = Admin();
            CreateRegister(client, "A0001", "2026-11-01");
            WebPage page = client.Get("/Transaction/Manual%20Entry.aspx");
            // A punch posted without a logged-in session goes to the login and adds nothing.
            Assert.EndsWith("/Default.aspx", AddPunch(new WebFormsClient(), page, "A0001", "2026-11-03", "08:55").Url.AbsolutePath);
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from MachineRawPunch where Paycode = 'A0001'")));
            // Each of the three fields is left empty in turn, and each raises its own alert.
            page = AddPunch(client, page, "A0001", "", "09:00");
            Assert.Contains("Please Select from date properly.", page.Alerts);
            page = AddPunch(client, page, "", "2026-11-03", "09:00");
            Assert.Contains("Please Select paycode properly.", page.Alerts);
            page = AddPunch(client, page, "A0001", "2026-11-03", "");
            Assert.Contains("Please Enter Punch time Properly", page.Alerts);

            page = AddPunch(client, page, "A0001", "2026-11-03", "08:55");
            page = AddPunch(client, page, "A0001", "2026-11-03", "18:05");
            // The same 18:05 punch posted twice is refused the second time.
            page = AddPunch(client, page, "A0001", "2026-11-03", "18:05");
            Assert.Contains("Punch Datetime already exists.", page.Alerts);
            // Only the 08:55 and 18:05 punches were stored.
            Assert.Equal(2, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from MachineRawPunch where Paycode = 'A0001'")));
            Assert.Equal("P", Reg("A0001", "2026-11-03", "Status"));

            // Deleting the out punch reprocesses the day: in only again.
            page = client.Post(page, "btnGetPunch", WebFormsClient.Form("txtPaycode", "A0001", "txtFromDate", "2026-11-03"));
            // The delete link raises a postback with the row's control as the event target, so no
            // button is posted.
            page = client.Post(page, eventTarget: page.InRow("03/11/2026 18:05:00", "lnkDelete"));
            Assert.Equal(1, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from MachineRawPunch where Paycode = 'A0001'")));
            Assert.Equal("MIS", Reg("A0001", "2026-11-03", "Status"));
            // Casting with as gives null when the cell is DBNull, so this checks that Out2 was
            // cleared.
            Assert.Null(Reg("A0001", "2026-11-03", "Out2") as DateTime?);

            // A paycode that matches no employee does not take the card shown before.
            page = AddPunch(client, page, "A0003", "2026-11-03", "09:00");
            // No employee matches A0003, so the punch is stored with an empty card number.
            Assert.Equal("", WebFormsClient.Scalar("Select CardNo from MachineRawPunch where Paycode = 'A0003'"));
        }

        [Fact]
        public void BackDateProcessTakesInDevicePunchesForTheUsersDepartments()
        {
            WebFormsClient client = Admin();
            CreateRegister(client, "A0001", "2026-11-01");
            CreateRegister(client, "A0002", "2026-11-01");
            // Processing now runs as A_head, a department head limited to department A1, which
            // both employees belong to.
            client = WebFormsClient.LoginAs("A_head", "A_head");
            WebPage page = client.Get("/Processing/BackDateProcess.aspx");
            // ID_No 'A1' is later stored as the machine number MC_NO. The last row is dated 3
            // November, before the date processed.
            Exec("Insert into rawdata(CardNo,OfficePunch,ID_No) values('09000001','2026-11-04 08:50:00','A1');" +
                 "Insert into rawdata(CardNo,OfficePunch,ID_No) values('09000001','2026-11-04 17:30:00','A1');" +
                 "Insert into rawdata(CardNo,OfficePunch,ID_No) values('09000002','2026-11-04 07:12:00','A1');" +
                 "Insert into rawdata(CardNo,OfficePunch,ID_No) values('09000002','2026-11-03 07:02:00','A1')");
            // The same run posted without a logged-in session goes to the login and takes in no punch.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnProcess", WebFormsClient.Form("txtFromDate", "2026-11-04")).Url.AbsolutePath);
            // Both of card 09000001's raw punches are still waiting after the unauthenticated run.
            Assert.Equal(2, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from rawdata where CardNo = '09000001'")));
            page = client.Post(page, "btnProcess", WebFormsClient.Form("txtFromDate", "2026-11-04"));
            Assert.Contains("Processing completed successfully", page.Text);

            // Device punches are stored with IsManual 'N', unlike entries made on the manual page.
            Assert.Equal(2, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from MachineRawPunch where Paycode = 'A0001' and IsManual = 'N' and MC_NO = 'A1'")));
            // Taken-in punches are removed from rawdata.
            Assert.Equal(0, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from rawdata where CardNo = '09000001'")));
            // A punch before the processed dates stays in rawdata for a later run.
            Assert.Equal(1, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from rawdata where CardNo = '09000002'")));
        }

        [Fact]
        public void RosterUpdationRebuildsRegisterFromDate()
        {
            WebFormsClient client = Admin();
            CreateRegister(client, "A0001", "2026-11-01");
            // Only the master shift changes. The register keeps A1 until it is updated.
            Exec("Update tblEmployeeShiftMaster set Shift = 'A2' where Paycode = 'A0001'");

            WebPage page = Selective(client, "/Processing/RosterUpdation.aspx");
            // The same update posted without a logged-in session goes to the login and rebuilds nothing.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnProcess", WebFormsClient.Form("txtPaycode", "A0001", "txtFromDate", "2026-11-09")).Url.AbsolutePath);
            Assert.Equal("A1", Reg("A0001", "2026-11-09", "Shift"));
            page = client.Post(page, "btnProcess", WebFormsClient.Form("txtPaycode", "A0001", "txtFromDate", "2026-11-09"));
            Assert.Contains("Roster Updation completed successfully", page.Text);

            // Dates before the from date keep the old shift, while every date from 9 November to
            // year end takes A2.
            Assert.Equal("A1", Reg("A0001", "2026-11-06", "Shift"));
            Assert.Equal("A2", Reg("A0001", "2026-11-09", "Shift"));
            Assert.Equal("A2", Reg("A0001", "2026-12-31", "Shift"));
        }

        [Fact]
        public void EmployeeRosterSavesRowAndWeekdaysToYearEnd()
        {
            // Setup runs directly here because the test logs in as employee A0001, with its web
            // password, rather than as admin.
            Exec(Setup);
            var client = WebFormsClient.LoginAs("A0001", "A0001");
            CreateRegister(client, "A0001", "2026-11-01");
            // A0001 is the level head of A0002 in tblET, and A0002's rows appear in this user's
            // roster.
            CreateRegister(client, "A0002", "2026-11-01");

            WebPage page = client.Get("/Roster/EmployeeRoster.aspx");
            // The chosen week runs Monday 2 to Sunday 8 November, so ddlCountries1 to
            // ddlCountries7 are Monday to Sunday.
            page = client.Post(page, "btnGetData", WebFormsClient.Form("txtFromDate", "2026-11-02", "txtToDate", "2026-11-08"));
            Assert.Contains("02-Nov (Mon)", page.Text);

            // A row save posted without a logged-in session goes to the login and changes no shift.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, page.InRow("A0001", "AddButton"), WebFormsClient.Form(page.InRow("A0001", "ddlCountries1"), "A2")).Url.AbsolutePath);
            Assert.Equal("A1", Reg("A0001", "2026-11-02", "Shift"));

            // Row save: A0001's Tuesday becomes A2 and its Wednesday an off day.
            page = client.Post(page, page.InRow("A0001", "AddButton"), WebFormsClient.Form(page.InRow("A0001", "ddlCountries2"), "A2", page.InRow("A0001", "ddlCountries3"), "OFF"));
            Assert.Contains("Shift Updated Successfully.", page.Alerts);
            Assert.Equal("A2", Reg("A0001", "2026-11-03", "ShiftAttended"));
            Assert.Equal("OFF", Reg("A0001", "2026-11-04", "Shift"));
            Assert.Equal("WO", Reg("A0001", "2026-11-04", "Status"));
            // The following Tuesday, 10 November, is untouched, so a row save covers only the
            // shown week.
            Assert.Equal("A1", Reg("A0001", "2026-11-10", "Shift"));

            // All rows, repeated on the same weekdays to the year's end and kept as the weekly pattern.
            page = client.Post(page, changes: WebFormsClient.Form("chkUpdateAllFutureShifts", "on"), eventTarget: "chkUpdateAllFutureShifts");
            page = client.Post(page, "btnUpdate", WebFormsClient.Form(page.InRow("A0002", "ddlCountries1"), "A1"));
            Assert.Equal("A1", Reg("A0002", "2026-11-02", "Shift"));
            // 28 December is a Monday, so A0002's Monday choice was repeated to year end.
            Assert.Equal("A1", Reg("A0002", "2026-12-28", "Shift"));
            // 29 December is a Tuesday and takes A0001's earlier Tuesday A2, showing that every
            // row is saved on update.
            Assert.Equal("A2", Reg("A0001", "2026-12-29", "Shift"));
            Assert.Equal("A1", WebFormsClient.Scalar("Select Shift from tblShiftRoster where Paycode = 'A0002' and ShiftDay = 'Monday'"));
            // The weekly pattern holds one tblShiftRoster row per weekday, 7 in all.
            Assert.Equal(7, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from tblShiftRoster where Paycode = 'A0001'")));

            // Without the box the weekly pattern is kept.
            page = client.Post(page, "btnUpdate");
            Assert.Equal(7, Convert.ToInt32(WebFormsClient.Scalar("Select Count(*) from tblShiftRoster where Paycode = 'A0001'")));
        }

        [Fact]
        public void EmployeeRosterCancelledOffDayGoesBackToTheUsersOwnShift()
        {
            // Two separate admin sessions, so the second user's postbacks run alongside the first
            // user's.
            WebFormsClient client = Admin(), other = WebFormsClient.Admin();
            CreateRegister(client, "A0001", "2026-11-01");
            CreateRegister(client, "A0002", "2026-11-01");
            var week = WebFormsClient.Form("txtFromDate", "2026-11-02", "txtToDate", "2026-11-08");

            // A second off day asks to confirm; meanwhile another user changes another row.
            WebPage page = client.Post(client.Get("/Roster/EmployeeRoster.aspx"), "btnGetData", week);
            // A0001 already has Sunday off, so making Monday OFF as well is a second off day, and
            // the page returns a confirmation script.
            page = client.Post(page, changes: WebFormsClient.Form(page.InRow("A0001", "ddlCountries1"), "OFF"), eventTarget: page.InRow("A0001", "ddlCountries1"));
            Assert.Contains("__doPostBack('UserConfirmationPostBack', userConfirmation)", page.Html);
            WebPage seen = other.Post(other.Get("/Roster/EmployeeRoster.aspx"), "btnGetData", week);
            other.Post(seen, changes: WebFormsClient.Form(seen.InRow("A0002", "ddlCountries2"), "OFF"), eventTarget: seen.InRow("A0002", "ddlCountries2"));
            // Answers the confirmation with "false", posted as the event argument of
            // UserConfirmationPostBack.
            page = client.Post(page, eventTarget: "UserConfirmationPostBack", eventArgument: "false");
            // The cancelled Monday shows A1 again, A0001's own shift, and not anything from the
            // other user's change to A0002.
            Assert.Equal("A1", page.Value(page.InRow("A0001", "ddlCountries1")));
        }

        [Fact]
        public void SearchEmployeeReturnsPickedPaycodeToCallingPage()
        {
            WebFormsClient client = Admin();
            WebPage page = client.Get("/Transaction/Manual%20Entry.aspx");
            page = client.Post(page, "btnSearch");
            Assert.EndsWith("/ExtraForm/SearchEmployee.aspx", page.Url.AbsolutePath);
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "Button1", WebFormsClient.Form("txtSearch", "A Employee T")).Url.AbsolutePath);
            // "A Employee T" is a partial name that matches A Employee Two but not A Employee One.
            page = client.Post(page, "Button1", WebFormsClient.Form("txtSearch", "A Employee T"));
            Assert.Contains("A0002", page.Text);
            Assert.DoesNotContain("A0001", page.Text);
            page = client.Post(page, eventTarget: page.InRow("A0002", "lnkSelect"));
            Assert.Contains("Manual", page.Url.AbsolutePath);
            // Selecting a row returns to Manual Entry with the chosen paycode filled in.
            Assert.Equal("A0002", page.Value("txtPaycode"));

            page = Selective(client, "/Processing/RosterCreation.aspx");
            page = client.Post(page, "btnSearch");
            // Another user opening the page meanwhile leaves this user's search to come back here.
            WebFormsClient.Admin().Get("/Processing/RosterCreation.aspx");
            page = client.Post(page, eventTarget: page.InRow("A0001", "lnkSelect"));
            Assert.EndsWith("/Processing/RosterCreation.aspx", page.Url.AbsolutePath);
            // The selection still returns this user to RosterCreation, with the paycode filled in.
            Assert.Equal("A0001", page.Value("txtPaycode"));
        }

        [Fact]
        public void MachineRawDataListsDtkDevicePunches()
        {
            WebFormsClient client = Admin();
            // These rows go into tblData in the TAWebData database. SrNo 'A1' tags them so the
            // test can delete its own rows first.
            Exec("Delete from TAWebData.dbo.tblData where SrNo = 'A1';" +
                 "Insert into TAWebData.dbo.tblData(CardNo,OfficePunch,ID_NO,SrNo) values('09000001','2026-11-05 09:01:00','1','A1');" +
                 "Insert into TAWebData.dbo.tblData(CardNo,OfficePunch,ID_NO,SrNo) values('09000001','2026-11-05 18:02:00','1','A1');" +
                 "Insert into TAWebData.dbo.tblData(CardNo,OfficePunch,ID_NO,SrNo) values('09000002','2026-11-06 07:03:00','2','A1')");
            WebPage page = client.Get("/Transaction/MachineRawData.aspx");
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnSelection", WebFormsClient.Form("Machine", "rbtnDTK", "txtFromDate", "2026-11-05", "txtToDate", "2026-11-05")).Url.AbsolutePath);
            // The card number is typed without its leading zero and still finds card 09000001's
            // punches. The 6 November punch falls outside the date range.
            page = client.Post(page, "btnSelection", WebFormsClient.Form("Machine", "rbtnDTK", "txtFromDate", "2026-11-05", "txtToDate", "2026-11-05", "txtCardNumber", "9000001"));
            Assert.Contains("05/11/2026 09:01:00", page.Text);
            Assert.Contains("05/11/2026 18:02:00", page.Text);
            Assert.DoesNotContain("07:03:00", page.Text);
        }
    }
}
