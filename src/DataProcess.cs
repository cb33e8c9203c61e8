/*
 * Builds and recalculates daily attendance rows in tblTimeRegister from punch data in SQL Server.
 * CreateRegister inserts one default row per active employee and day, either a week off or an
 * absence carrying that day's shift times. Process copies raw punches into MachineRawPunch and
 * then rewrites each existing register row with punch times, lateness, overtime, leave and a
 * status code. VerificationProcess afterwards turns off days that fall between two absences into
 * absences. UpdateRegister chains these steps per employee: it deletes the range, then calls
 * CreateRegister and then Process, because Process only updates rows and never inserts them.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Data.SqlClient;
using DBUtility;

/// <summary>
/// All members are static and there are no fields. Data passes between calls only through tables
/// such as tblSetup, MachineRawPunch and tblTimeRegister, and through the static settings in
/// clsFunction and the ASP.NET session.
/// </summary>
public class DataProcess
{
    /// <summary>
    /// Doubles every single quote so the value can sit inside a '...' literal in the concatenated
    /// SQL. A null input returns null, which string concatenation then treats as empty text.
    /// </summary>
    private static string Quote(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Dates arrive as "yyyy-MM-dd" text. isALLPaycode "N" limits the run to one paycode. Returns
    /// false only when processing is on hold; every other path returns true. Register rows for each
    /// day must already exist, because the per-day write is an UPDATE.
    /// </summary>
    public static bool Process(string isALLPaycode,string paycode, string FromDate, string ToDate)
    {
        // A hold flag of "Y" stops the run before any table is read or changed.
        if (clsFunction.g_IsHold == "Y")
        {
            return false;
        }

        // Today is formatted and parsed again so the comparison ignores the time of day; a future
        // end date is cut back to today.
        if (DateTime.Parse(ToDate) > DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd")))
        {
            ToDate = DateTime.Now.ToString("yyyy-MM-dd");
        }
      
        string strSql, strPaycode, strHoliDayCode, strWODayCode;
        strSql = strPaycode = strHoliDayCode = strWODayCode = "";
        string strFirstPunch;
        // Marks that the next punch read is the day's first one; it is set back to "Y" at the end
        // of each employee-day.
        strFirstPunch = "Y";
        int iShiftWorkduration, iShiftLunchDuration;
        iShiftWorkduration = 0;
        iShiftLunchDuration = 0;

        string OtMethod, OtRound;
        // An empty OtMethod leaves overtime at 0 on normal days, but holiday and week-off days
        // still take all hours worked as overtime.
        OtMethod = "";
        OtRound = "N";

        // Reads the tblSetup row with the highest numeric SetupID, so only the latest settings
        // decide the OT method and rounding.
        strSql = "Select * from tblSetup where SetupID in (Select Top 1 SetupID from tblSetup ORDER BY CAST(SetupID AS int) Desc )";
        SqlDataReader readerSetup = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        while (readerSetup.Read())
        {
            if (readerSetup["ISOTWRKGHRSMINUSSHIFTHRS"].ToString() == "Y")
            {
                OtMethod = "WH-SH";
            }
            // This test comes after the working-hours test, so OT-SET wins when both flags are
            // "Y".
            if (readerSetup["ISOTOUTMINUSSHIFTENDTIME"].ToString() == "Y")
            {
                OtMethod = "OT-SET";
            }
            OtRound = readerSetup["OtRound"].ToString();
        }

        readerSetup.Close();
        readerSetup.Dispose();

        // Device reads run only when validation is on the server. They pass the employee's card
        // number from strPaycodetoCardNumber, or an empty string when no paycode is given.
        if (clsFunction.g_ValidationFrom == "Server" && clsFunction.g_isZK == "Y")
        {
            if (clsFunction.g_ZKSerialNumber != "" || clsFunction.g_ZKSerialNumberEPush != "")
            {
                if (paycode != "")
                {
                    clsBioMachine.insertZKDatainRaw(FromDate, ToDate, strPaycodetoCardNumber(paycode));
                }
                else
                {
                    clsBioMachine.insertZKDatainRaw(FromDate, ToDate, "");
                }
            }
        }

        if (clsFunction.g_ValidationFrom == "Server" && clsFunction.g_isDTK402 == "Y" && clsFunction.g_DTK402SerialNumber != "")
        {
            if (paycode != "")
            {
                clsBioMachine.insertDTK402DatainRaw(FromDate, ToDate, strPaycodetoCardNumber(paycode));
            }
            else
            {
                clsBioMachine.insertDTK402DatainRaw(FromDate, ToDate, "");
            }
        }

        if (clsFunction.g_ValidationFrom == "Server" && clsFunction.g_isDTK404 == "Y" && clsFunction.g_DTK404SerialNumber != "")
        {
            if (paycode != "")
            {
                clsBioMachine.insertDTK404DatainRaw(FromDate, ToDate, strPaycodetoCardNumber(paycode));
            }
            else
            {
                clsBioMachine.insertDTK404DatainRaw(FromDate, ToDate, "");
            }
        }

        //***************loading rawdata of the dates in temp table machinerawpunch and delete them from rawdata*************//
        strSql = "Select * from rawdata where Officepunch between '" + Quote(FromDate) + " 00:00:00' and '" + Quote(ToDate) + " 23:59:59' ";

        SqlDataReader readRawData = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        while (readRawData.Read())
        {
            // The card number is mapped to a paycode. Rows whose card has no paycode are not
            // copied, but the delete below still removes them.
            strPaycode = clsGetData.getName(readRawData["CardNo"].ToString(), "CardToPaycode").Trim();

            if (strPaycode != "")
            {
                // Duplicate check on card and punch time truncated to the minute, so re-running
                // over the same range adds nothing new.
                strSql = "Select * from MachineRawpUnch where CardNo = '" + Quote(readRawData["CardNo"].ToString()) + "' and OfficePunch = '" + clsFunction.StringToDateddMMyyyy(readRawData["OfficePunch"].ToString()).ToString("yyyy-MM-dd HH:mm:00") + "' ";
                SqlDataReader readExists = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
                if (!readExists.HasRows)
                {
                    strSql = "Insert into MachineRawpUnch(CardNo, OfficePunch, P_Day, IsManual, MC_No, Paycode) Values('" + Quote(readRawData["CardNo"].ToString()) + "'";
                    // Seconds are replaced by ":00", so two punches by one card in the same minute
                    // end up as a single MachineRawPunch row.
                    strSql += ",'" + clsFunction.StringToDateddMMyyyy(readRawData["OfficePunch"].ToString()).ToString("yyyy-MM-dd HH:mm:00") + "'";
                    strSql += ",'N'";
                    strSql += ",'N'";
                    strSql += ",'" + Quote(readRawData["ID_No"].ToString()) + "'";
                    strSql += ",'" + Quote(strPaycode) + "')";

                    DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
                }
                readExists.Close();
            }
        }
        readRawData.Close();

        // Clears the whole range from rawdata once copying is done. This step uses parameters,
        // with times from 00:00:00 on the first day to 23:59:59 on the last.
        strSql = "Delete from rawdata where Officepunch between @FromDate and @ToDate";
        DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@FromDate", FromDate + " 00:00:00"), new SqlParameter("@ToDate", ToDate + " 23:59:59"));

        // Resets P_Day to 'N' for every punch in the range so the per-day reader below sees all of
        // them again, including punches marked on an earlier run.
        strSql = "Update Machinerawpunch set P_Day = 'N' where Officepunch between '" + Quote(FromDate) + " 00:00:00' and '" + Quote(ToDate) + " 23:59:59' ";
        DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        //****************loading rawdata of the dates in temp table machinerawpunch and delete them from rawdata*************//

        DateTime CurDate;
        // FromDate and ToDate are split on '-' into year, month and day, so they must be in
        // "yyyy-MM-dd" form or int.Parse throws.
        CurDate = new DateTime(int.Parse(FromDate.Split('-')[0].Trim()), int.Parse(FromDate.Split('-')[1].Trim()), int.Parse(FromDate.Split('-')[2].Trim()));

        DateTime tempNextDate;
        tempNextDate = new DateTime(int.Parse(ToDate.Split('-')[0].Trim()), int.Parse(ToDate.Split('-')[1].Trim()), int.Parse(ToDate.Split('-')[2].Trim()));

        // Joins employees with their shift settings; each row supplies the shift code and the
        // punch, half-day, overtime and grace-minute flags used below.
        strSql = "Select A.Active,B.* from tblEmployee A,tblEmployeeShiftMaster B where A.Paycode = B.Paycode ";

        // Users whose LoginType is not "Employee" are limited to the department and company lists
        // in the session. These lists are inserted as given, so they must already be SQL list
        // text.
        if (HttpContext.Current.Session["LoginType"].ToString() != "Employee")
        {
            if (HttpContext.Current.Session["AuthDept"].ToString() != "ALL" && HttpContext.Current.Session["AuthDept"].ToString() != "")
            {
                strSql += " and A.DepartmentCode in (" + HttpContext.Current.Session["AuthDept"] + ")";
            }

            if (HttpContext.Current.Session["AuthComp"].ToString() != "ALL" && HttpContext.Current.Session["AuthComp"].ToString() != "")
            {
                strSql += " and CompanyCode in (" + HttpContext.Current.Session["AuthComp"] + ")";
            }
        }

        if (isALLPaycode == "N")
        {
            strSql += " and A.Paycode = '" + Quote(paycode) + "'";
        }

        SqlDataReader readEmp1 = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        while (readEmp1.Read())
        {
            // CurDate goes back to the start date for each employee, because the inner loop leaves
            // it one day past ToDate.
            CurDate = new DateTime(int.Parse(FromDate.Split('-')[0].Trim()), int.Parse(FromDate.Split('-')[1].Trim()), int.Parse(FromDate.Split('-')[2].Trim()));

            while (CurDate <= tempNextDate)
            {
                //*********************Holiday****************************//
                strSql = "Select * from tblHolidayEmp where HDate = '" + CurDate.ToString("yyyy-MM-dd") + "' and Paycode = '" + readEmp1["Paycode"].ToString() + "'";
                SqlDataReader readerCheckHoliday = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
                if (readerCheckHoliday.HasRows)
                {
                    strHoliDayCode = "Y";
                }
                else
                {
                    strHoliDayCode = "N";
                }

                readerCheckHoliday.Close();
                readerCheckHoliday.Dispose();
                System.GC.Collect();

                //*********************WO****************************//
                strSql = "Select * from tblTimeRegister where DateOffice = '" + CurDate.ToString("yyyy-MM-dd") + "'";
                // The day counts as an off day if its register row already has a week-off value,
                // the A1 status written by VerificationProcess, or an OFF shift. Reprocessing an
                // A1 day therefore still treats it as an off day.
                strSql += " and Paycode = '" + readEmp1["Paycode"].ToString() + "' and ( ( WO_Value > 0 or Status = 'A1') or ShiftAttended = 'OFF')";
                SqlDataReader readerCheckWO = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
                if (readerCheckWO.HasRows)
                {
                    strWODayCode = "Y";
                }
                else
                {
                    strWODayCode = "N";
                }

                readerCheckWO.Close();
                readerCheckWO.Dispose();
                System.GC.Collect();

                DateTime InTime, InTime2, OutTime1, OutTime, sTime, eTime, slTime, elTime;	//lunch start time,lunch end time
                InTime = InTime2 = OutTime1 = OutTime = DateTime.MinValue;
                sTime = eTime = slTime = elTime = DateTime.MinValue;

                // Shift duration and lunch duration are read as whole minutes; the lunch figure is
                // later taken off every worked span.
                iShiftWorkduration = int.Parse(clsGetData.getShiftDetail(readEmp1["Shift"].ToString(), "ShiftDuration"));
                iShiftLunchDuration = int.Parse(clsGetData.getShiftDetail(readEmp1["Shift"].ToString(), "LDuration"));

                // Each shift time keeps only its time of day and is fixed onto CurDate. An end
                // time earlier than the start time therefore falls on the same date.
                sTime = DateTime.Parse(CurDate.ToString("yyyy-MM-dd") + clsFunction.StringToDateddMMyyyy(clsGetData.getShiftDetail(readEmp1["Shift"].ToString(), "StartTime")).ToString(" HH:mm:ss"));

                eTime = DateTime.Parse(CurDate.ToString("yyyy-MM-dd") + clsFunction.StringToDateddMMyyyy(clsGetData.getShiftDetail(readEmp1["Shift"].ToString(), "EndTime")).ToString(" HH:mm:ss"));

                slTime = DateTime.Parse(CurDate.ToString("yyyy-MM-dd") + clsFunction.StringToDateddMMyyyy(clsGetData.getShiftDetail(readEmp1["Shift"].ToString(), "LStartTime")).ToString(" HH:mm:ss"));

                elTime = DateTime.Parse(CurDate.ToString("yyyy-MM-dd") + clsFunction.StringToDateddMMyyyy(clsGetData.getShiftDetail(readEmp1["Shift"].ToString(), "LEndTime")).ToString(" HH:mm:ss"));

                string strStatus, In1Manual, In2Manual, Out1Manual, Out2Manual;
                strStatus = In1Manual = In2Manual = Out1Manual = Out2Manual = "";

                int HoursWorked, LateArrival, EarlyArrival, EarlyDep, ExcLunchMinutes, LunchEarly, LunchLate, iTotal, OTDuration;
                HoursWorked = LateArrival = EarlyArrival = EarlyDep = ExcLunchMinutes = LunchEarly = LunchLate = iTotal = OTDuration = 0;
                Double dPresent, dAbsent, dHoliday, dWeekOff, dLeave;
                dPresent = dAbsent = dHoliday = dWeekOff = dLeave = 0;

                string type, LeaveApp, LeaveReason;
                type = LeaveApp = "";
                LeaveReason = "";

                //**************for manually approved leave**********
                strSql = "Select * from tblLeaveUpdate where Paycode = '" + readEmp1["Paycode"].ToString() + "' and '" + CurDate.ToString("yyyy-MM-dd") + "' between FromDate and ToDate ";
                SqlDataReader readLeaveUpdateApprove1 = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
                if (readLeaveUpdateApprove1.HasRows)
                {
                    while (readLeaveUpdateApprove1.Read())
                    {
                        type = clsLeaveProcess.GetLeaveTypeFromLeaveField(readLeaveUpdateApprove1["LeaveField"].ToString());

                        // A LeaveValue of 1 or more is a full day: the status becomes the leave
                        // code, and the leave type decides whether it counts as leave, present or
                        // absent.
                        if (double.Parse(readLeaveUpdateApprove1["LeaveValue"].ToString()) >= 1)
                        {
                            strStatus = readLeaveUpdateApprove1["LeaveCode"].ToString();

                            if (type == "L")
                            {
                                dLeave = 1;
                            }
                            else if (type == "P")
                            {
                                dPresent = 1;
                            }
                            else
                            {
                                dAbsent = 1;
                            }
                        }
                        else
                        {
                            // A value under 1 is kept as the leave fraction, for example 0.5, and
                            // the status becomes "H_" plus the leave code.
                            dLeave = double.Parse(readLeaveUpdateApprove1["LeaveValue"].ToString());
                            strStatus = "H_" + readLeaveUpdateApprove1["LeaveCode"].ToString();
                        }

                        LeaveApp = readLeaveUpdateApprove1["LeaveCode"].ToString();
                        LeaveReason = "Application";
                    }
                }
                else
                {
                    LeaveReason = "";
                }
                readLeaveUpdateApprove1.Close();

                //*******************raw data for one day*************//
                strSql = "Select * from MachineRawpunch where Paycode = '" + readEmp1["Paycode"].ToString() + "' and OfficePunch Between '" + CurDate.ToString("yyyy-MM-dd 00:00:00") + "' and '" + CurDate.ToString("yyyy-MM-dd 23:59:59") + "'";

                if (readEmp1["IsRoundTheClockWork"].ToString() != "Y")
                {
                    strSql += " and OfficePunch between '" + CurDate.ToString("yyyy-MM-dd") + " 00:00:00' and '" + CurDate.ToString("yyyy-MM-dd") + " 23:59:59' ";
                }
                strSql += " and P_Day = 'N' Order by OfficePunch ";
                SqlDataReader readAtt1 = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

                // Counts every punch of the day, already-processed ones included. Only the Four
                // Punch case uses this count.
                strSql = "Select isnull(Count(*),0) from MachineRawpunch where Paycode = '" + readEmp1["Paycode"].ToString() + "'";
                strSql += " and OfficePunch between '" + CurDate.ToString("yyyy-MM-dd") + " 00:00:00' and '" + CurDate.ToString("yyyy-MM-dd") + " 23:59:59' ";
                Int32 iRecordCount = 0;
                iRecordCount = DataReaderRecordCount(strSql);

                if (readAtt1.Read() == true)
                {
                    // strFirstPunch is always "Y" here, so the earliest unprocessed punch always
                    // becomes IN1.
                    if (strFirstPunch == "Y")
                    {
                        InTime = clsFunction.StringToDateddMMyyyy(readAtt1["OfficePunch"].ToString());
                        In1Manual = readAtt1["IsManual"].ToString();
                        strFirstPunch = "N";
                    }

                    // The flags are checked in this order and the first "Y" wins. The
                    // PunchRequired column is used only when none of the flags are set. If nothing
                    // matches, OUT2 stays empty and the day ends as MIS.
                    string PunchRequired = "";
                    if (readEmp1["InOnly"].ToString() == "Y")
                    {
                        PunchRequired = "Single Punch";
                    }
                    else if (readEmp1["TWO"].ToString() == "Y")
                    {
                        PunchRequired = "Two Punch";
                    }
                    else if (readEmp1["isOutWork"].ToString() == "Y")
                    {
                        PunchRequired = "Multiple Punch";
                    }
                    else if (readEmp1["IsPunchALL"].ToString() == "Y")
                    {
                        PunchRequired = "Ignore";
                    }
                    else if (readEmp1["PunchRequired"].ToString().Trim() == "Four Punch")
                    {
                        PunchRequired = "Four Punch";
                    }

                    switch (PunchRequired)
                    {
                        case "Single Punch":
                            // Single punch: the shift end time stands in for the missing out
                            // punch.
                            OutTime = eTime;
                            break;
                        case "Two Punch":
                            // Two punch: the second punch of the day is OUT2, and any further
                            // punches are ignored.
                            if (readAtt1.Read() == true)
                            {
                                OutTime = clsFunction.StringToDateddMMyyyy(readAtt1["OfficePunch"].ToString());
                                Out2Manual = readAtt1["IsManual"].ToString();
                            }
                            break;
                        case "Four Punch":
                            // With exactly two punches, the second is OUT2. Otherwise up to three
                            // more are read, for example 09:00, 13:00, 13:45 and 18:00 give IN1,
                            // OUT1, IN2 and OUT2. With only three punches, OUT2 stays empty.
                            if (iRecordCount == 2)
                            {
                                if (readAtt1.Read() == true)
                                {
                                    OutTime = clsFunction.StringToDateddMMyyyy(readAtt1["OfficePunch"].ToString());
                                    Out2Manual = readAtt1["IsManual"].ToString();
                                }
                            }
                            else
                            {
                                if (readAtt1.Read() == true)
                                {
                                    OutTime1 = clsFunction.StringToDateddMMyyyy(readAtt1["OfficePunch"].ToString());
                                    Out1Manual = readAtt1["IsManual"].ToString();
                                }

                                if (readAtt1.Read() == true)
                                {
                                    InTime2 = clsFunction.StringToDateddMMyyyy(readAtt1["OfficePunch"].ToString());
                                    In2Manual = readAtt1["IsManual"].ToString();
                                }

                                if (readAtt1.Read() == true)
                                {
                                    OutTime = clsFunction.StringToDateddMMyyyy(readAtt1["OfficePunch"].ToString());
                                    Out2Manual = readAtt1["IsManual"].ToString();
                                }
                            }
                            break;
                        case "Multiple Punch":
                            bool MultipleVal;
                            MultipleVal = true;
                            // Multiple punch: all remaining punches are read and the last one
                            // becomes OUT2, so in-between breaks are not counted.
                            while (MultipleVal)
                            {
                                if (readAtt1.Read() == true)
                                {
                                    OutTime = clsFunction.StringToDateddMMyyyy(readAtt1["OfficePunch"].ToString());
                                    Out2Manual = readAtt1["IsManual"].ToString();
                                }
                                else
                                {
                                    MultipleVal = false;
                                }
                            }
                            break;
                        case "Ignore":
                            // Ignore: the actual punch times are replaced by the shift start and
                            // end.
                            InTime = sTime;
                            OutTime = eTime;
                            break;
                    }

                    // If IN1 and OUT2 fall on different dates inside the current month, punches on
                    // OUT2's date up to OUT2 are marked processed. A later day's run then skips
                    // them.
                    if (clsFunction.IsDateInCurrentMonth(InTime) && clsFunction.IsDateInCurrentMonth(OutTime) && InTime.ToString("yyyy-MM-dd") != OutTime.ToString("yyyy-MM-dd"))
                    {
                        strSql = "Update machineRawPunch set p_Day = 'Y' where OfficePunch between '" + OutTime.ToString("yyyy-MM-dd 00:00:00") + "' and '" + OutTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                        DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
                    }
                }
                readAtt1.Close();

                // Time figures are worked out only when there is an in time; a day with no punch
                // skips straight to the status rules.
                if (InTime != DateTime.MinValue)
                {
                    TimeSpan t1;
                    if (readEmp1["IsTimeLossAllowed"].ToString() == "Y")
                    {
                        // Late minutes are counted only when they are more than the grace minutes,
                        // and then all of them count. With a 09:00 start and 10 minutes grace, a
                        // 09:20 arrival gives 20 and a 09:08 arrival gives 0.
                        t1 = InTime - sTime;

                        if (int.Parse(t1.TotalMinutes.ToString()) > 0 && int.Parse(t1.TotalMinutes.ToString()) > int.Parse(readEmp1["PERMISLateArrival"].ToString().Trim()))
                        {
                            LateArrival = int.Parse(t1.TotalMinutes.ToString());
                        }
                        else
                        {
                            LateArrival = 0;
                        }
                    }

                    if (OutTime != DateTime.MinValue)
                    {
                        // Worked minutes are the span from IN1 to OUT2 minus the shift lunch
                        // duration, so 09:00 to 18:00 with a 60-minute lunch gives 540 − 60 = 480.
                        t1 = OutTime - InTime;
                        HoursWorked = int.Parse(t1.TotalMinutes.ToString()) - iShiftLunchDuration;

                        if (readEmp1["IsTimeLossAllowed"].ToString() == "Y")
                        {
                            // This block reads the raw PunchRequired column, so it runs only for
                            // "Four Punch" employees who have both a lunch out and a lunch in.
                            if (OutTime1 != DateTime.MinValue && InTime2 != DateTime.MinValue && readEmp1["PunchRequired"].ToString().Trim() == "Four Punch")
                            {
                                t1 = InTime2 - OutTime1;
                                // When the lunch gap is longer than allowed, the whole gap is
                                // recorded: 60 minutes out against a 45-minute lunch gives 60.
                                if (int.Parse(t1.TotalMinutes.ToString()) > iShiftLunchDuration)
                                {
                                    ExcLunchMinutes = int.Parse(t1.TotalMinutes.ToString());
                                }

                                // Leaving for lunch before the lunch start time, or coming back
                                // after the lunch end time, records those minutes separately.
                                t1 = slTime - OutTime1;
                                if (int.Parse(t1.TotalMinutes.ToString()) > 0)
                                {
                                    LunchEarly = int.Parse(t1.TotalMinutes.ToString());
                                }

                                t1 = InTime2 - elTime;
                                if (int.Parse(t1.TotalMinutes.ToString()) > 0)
                                {
                                    LunchLate = int.Parse(t1.TotalMinutes.ToString());
                                }
                            }

                            // A half-day employee who works fewer minutes than HALF gets status
                            // HLF. This happens only when time loss is allowed.
                            if (readEmp1["ISHALFDAY"].ToString() == "Y" && HoursWorked < int.Parse(readEmp1["HALF"].ToString()))
                            {
                                strStatus = "HLF";
                            }

                            // Early departure works like late arrival: with an 18:00 end and 15
                            // minutes grace, leaving at 17:30 records 30, and leaving at 17:50
                            // records 0.
                            t1 = eTime - OutTime;
                            if (int.Parse(t1.TotalMinutes.ToString()) > int.Parse(readEmp1["PERMISEARLYDEPRT"].ToString().Trim()))
                            {
                                EarlyDep = int.Parse(t1.TotalMinutes.ToString());
                            }

                            //OT COMPUTE  
                            if (readEmp1["ISOT"].ToString().Trim() == "Y")
                            {
                                // WH-SH takes overtime as worked minutes minus the shift duration.
                                // OT-SET takes it as minutes from the shift end to the last punch.
                                if (OtMethod == "WH-SH")
                                {
                                    OTDuration = HoursWorked - iShiftWorkduration;
                                }

                                if (OtMethod == "OT-SET")
                                {
                                    t1 = OutTime - eTime;
                                    OTDuration = int.Parse(t1.TotalMinutes.ToString());
                                }

                                if (OTDuration < 0)
                                {
                                    OTDuration = 0;
                                }

                                // On a holiday or off day, every worked minute counts as overtime
                                // and replaces the value worked out above.
                                if ((strHoliDayCode == "Y") || (strWODayCode == "Y"))
                                {
                                    OTDuration = HoursWorked;
                                }

                                // Rounds to half hours, with 15 or more leftover minutes rounding
                                // up. 47 minutes leaves 17, so it drops to 30 and rises to 60. 40
                                // minutes leaves 10, so it drops to 30.
                                if (OtRound == "Y" && OTDuration > 0)
                                {
                                    int remainingMinutes = OTDuration % 30;
                                    if (remainingMinutes > 0)
                                    {
                                        //subtract remaining min
                                        OTDuration = OTDuration - remainingMinutes;
                                        //if greater 14,make a half
                                        if (remainingMinutes > 14)
                                        {
                                            OTDuration = OTDuration + 30;
                                        }
                                    }
                                }
                            }

                            // Total loss is late arrival plus early departure plus the whole lunch
                            // gap; lunch early and lunch late minutes are not added.
                            iTotal = LateArrival + EarlyDep + ExcLunchMinutes;
                        }

                        // A status already set by a leave is kept; otherwise a day with both in
                        // and out becomes P.
                        if (strStatus == "")
                        {
                            strStatus = "P";
                        }
                    }
                    else if (strStatus == "")
                    {
                        // An in punch with no out punch becomes MIS unless a leave status is
                        // already set.
                        strStatus = "MIS";
                    }
                }
                else if (strStatus == "" && strHoliDayCode == "N" && strWODayCode == "N")
                {
                    // With no punch and no leave, the day is absent only when it is neither a
                    // holiday nor an off day; those cases are handled below.
                    strStatus = "A";
                }

                if (strHoliDayCode == "Y")
                {
                    // The holiday rule replaces any earlier status: P or MIS becomes POH, and
                    // everything else, leave and HLF included, becomes HLD.
                    if (strStatus == "P" || strStatus == "MIS")
                    {
                        strStatus = "POH";
                    }
                    else
                    {
                        strStatus = "HLD";
                    }
                }

                if (strWODayCode == "Y")
                {
                    // The off-day rule runs after the holiday rule. A day that is both becomes PWH
                    // if worked and WOH if not. Without a holiday, a worked off day becomes POW
                    // and any other off day becomes WO.
                    if (strHoliDayCode == "Y")
                    {
                        if (strStatus == "POH")
                        {
                            strStatus = "PWH";
                        }
                        else
                        {
                            strStatus = "WOH";
                        }
                    }
                    else if (strStatus == "P" || strStatus == "MIS")
                    {
                        strStatus = "POW";
                    }
                    else
                    {
                        strStatus = "WO";
                    }
                }

                // Sets the day values for each status. POW, PWH and WOH count as a week off, not
                // as present. Leave and H_ codes match no case, so they keep the values set by the
                // leave step. dLeave is never changed here.
                switch (strStatus)
                {
                    case "A":
                        dPresent = 0;
                        dAbsent = 1;
                        dHoliday = 0;
                        dWeekOff = 0;
                        break;
                    case "P":
                        dPresent = 1;
                        dAbsent = 0;
                        dHoliday = 0;
                        dWeekOff = 0;
                        break;
                    case "MIS":
                        dPresent = 1;
                        dAbsent = 0;
                        dHoliday = 0;
                        dWeekOff = 0;
                        break;
                    case "HLF":
                        dPresent = 0.5;
                        dAbsent = 0.5;
                        dHoliday = 0;
                        dWeekOff = 0;
                        break;
                    case "WO":
                        dPresent = 0;
                        dAbsent = 0;
                        dHoliday = 0;
                        dWeekOff = 1;
                        break;
                    case "POW":
                        dPresent = 0;
                        dAbsent = 0;
                        dHoliday = 0;
                        dWeekOff = 1;
                        break;
                    case "HLD":
                        dPresent = 0;
                        dAbsent = 0;
                        dHoliday = 1;
                        dWeekOff = 0;
                        break;
                    case "POH":
                        dPresent = 0;
                        dAbsent = 0;
                        dHoliday = 1;
                        dWeekOff = 0;
                        break;
                    case "PWH":
                        dPresent = 0;
                        dAbsent = 0;
                        dHoliday = 0;
                        dWeekOff = 1;
                        break;
                    case "WOH":
                        dPresent = 0;
                        dAbsent = 0;
                        dHoliday = 0;
                        dWeekOff = 1;
                        break;
                }

                // Updates the existing row for this paycode and date. If CreateRegister has not
                // created one, nothing is written and no error is raised.
                strSql = "Update tblTimeRegister set ";
                strSql += "HOURSWORKED = " + HoursWorked;
                strSql += ",EXCLUNCHHOURS = " + ExcLunchMinutes;
                strSql += ",OTDURATION = " + OTDuration;
                strSql += ",EARLYARRIVAL = " + EarlyArrival;
                strSql += ",EARLYDEPARTURE = " + EarlyDep;
                strSql += ",LATEARRIVAL = " + LateArrival;
                strSql += ",LUNCHEARLYDEPARTURE = " + LunchEarly;
                strSql += ",LUNCHLATEARRIVAL = " + LunchLate;
                strSql += ",TOTALLOSSHRS = " + iTotal;
                strSql += ",STATUS = '" + strStatus + "'";
                // An unset time (DateTime.MinValue) is stored as NULL instead of a date.
                if (InTime != DateTime.MinValue)
                {
                    strSql += ",IN1 = '" + InTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                else
                {
                    strSql += ",IN1 = null";
                }

                if (InTime2 != DateTime.MinValue)
                {
                    strSql += ",IN2 = '" + InTime2.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                else
                {
                    strSql += ",IN2 = null";
                }

                if (OutTime1 != DateTime.MinValue)
                {
                    strSql += ",OUT1 = '" + OutTime1.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                else
                {
                    strSql += ",OUT1 = null";
                }

                if (OutTime != DateTime.MinValue)
                {
                    strSql += ",OUT2 = '" + OutTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                else
                {
                    strSql += ",OUT2 = null";
                }

                strSql += ",IN1MANNUAL = '" + In1Manual + "'";
                strSql += ",IN2MANNUAL = '" + In2Manual + "'";
                strSql += ",OUT1MANNUAL = '" + Out1Manual + "'";
                strSql += ",OUT2MANNUAL = '" + Out2Manual + "'";
                strSql += ",PRESENTVALUE = " + dPresent;
                strSql += ",ABSENTVALUE = " + dAbsent;
                strSql += ",HOLIDAY_VALUE = " + dHoliday;
                strSql += ",WO_VALUE = " + dWeekOff;
                strSql += ",LeaveVALUE = " + dLeave;
                strSql += ",LeaveType = '" + type + "'";
                strSql += ",LeaveCode = '" + LeaveApp + "'";
                strSql += ",LeaveAmount = " + dLeave;
                strSql += ",Reason = '" + LeaveReason + "'";
                strSql += " where Paycode = '" + readEmp1["Paycode"].ToString().Trim() + "'";
                strSql += " and DateOffice = '" + CurDate.ToString("yyyy-MM-dd") + "'";
                DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

                // Set back so the next day's earliest punch becomes its IN1.
                strFirstPunch = "Y";

                CurDate = CurDate.AddDays(1);
                System.GC.Collect();
            }
        }
        readEmp1.Close();

        return true;
    }

    /// <summary>
    /// Returns the employee's PresentCardNo, taking the last row if several match, or an empty
    /// string when the paycode is not found.
    /// </summary>
    public static string strPaycodetoCardNumber(string strPaycode)
    {
        string strCardno = "";

        string strSql;

        strSql = "Select PresentCardNo from tblEmployee where Paycode = '" + Quote(strPaycode) + "'";
        SqlDataReader readCard = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        while (readCard.Read())
        {
            strCardno = readCard[0].ToString();
        }
        readCard.Close();

        return strCardno;

    }


    /// <summary>
    /// True if any register row for this paycode and date has a week-off value above 0. WO_Value is
    /// read with int.Parse, so it must hold whole-number text.
    /// </summary>
    public static bool isOffDayOfEmployee(string Paycode, DateTime dtDay)
    {
        string strSql;
        strSql = "Select WO_Value from tblTimeRegister where Paycode = '" + Quote(Paycode) + "' and DateOffice = '" + dtDay.ToString("yyyy-MM-dd") + "'";

        SqlDataReader readTime = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

        while (readTime.Read())
        {
            if (int.Parse(readTime["WO_Value"].ToString()) > 0)
            {
                readTime.Close();
                return true;
            }
        }
        readTime.Close();

        return false;
    }

    /// <summary>
    /// Same check as isOffDayOfEmployee, but for Holiday_Value.
    /// </summary>
    public static bool isHolidayDayOfEmployee(string Paycode, DateTime dtDay)
    {
        string strSql;

        strSql = "Select Holiday_Value from tblTimeRegister where Paycode = '" + Quote(Paycode) + "' and DateOffice = '" + dtDay.ToString("yyyy-MM-dd") + "'";
        SqlDataReader readerHolidayDay = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

        while (readerHolidayDay.Read())
        {
            if (int.Parse(readerHolidayDay["Holiday_Value"].ToString()) > 0)
            {
                readerHolidayDay.Close();
                return true;
            }
        }
        readerHolidayDay.Close();

        return false;
    }

    /// <summary>
    /// Finds the employee's latest punch up to a cutoff. Under the "Hour" policy the cutoff is
    /// tempOfficePunch plus strMasHours as "hh:mm": "14:30" adds 14 hours 30 minutes. Under any
    /// other policy the cutoff is strMasHours as a clock time on the next day.
    /// </summary>
    public static string GetLastPunchFromMachineRawPunch(string Paycode, DateTime tempOfficePunch, string strMasHours, string SystemPolicy)
    {
        string strSql;
        strSql = "Select Max(Officepunch) from machineRawPunch where Paycode = '" + Quote(Paycode) + "' ";
        if (SystemPolicy == "Hour")
        {
            strSql = strSql + "and OfficePunch <= '" + tempOfficePunch.AddHours(int.Parse(strMasHours.Split(':')[0])).AddMinutes(int.Parse(strMasHours.Split(':')[1])).ToString("yyyy-MM-dd HH:mm:ss") + "'";
        }
        else
        {
            strSql = strSql + "and officePunch <= '" + tempOfficePunch.AddDays(1).ToString("yyyy-MM-dd ") + Quote(strMasHours) + ":00'";
        }

        SqlDataReader readOfficePunch = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

        while (readOfficePunch.Read())
        {
            // MAX always returns one row; a NULL result turns into an empty string, and the method
            // returns "" when no punch matches.
            if (readOfficePunch[0].ToString() == "")
            {
                readOfficePunch.Close();
                return "";
            }
            else
            {
                string strPunch = clsFunction.StringToDateddMMyyyy(readOfficePunch[0].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                readOfficePunch.Close();
                return strPunch;
            }
        }
        readOfficePunch.Close();

        return "";
    }

    /// <summary>
    /// Earliest punch of the employee on tempOfficePunch's calendar day, formatted "yyyy-MM-dd
    /// HH:mm:ss", or "" when there is none.
    /// </summary>
    public static string GetFirstPunchFromMachineRawPunch(string Paycode, DateTime tempOfficePunch)
    {
        string strSql;

        strSql = "Select min(Officepunch) from machineRawPunch where Paycode = '" + Quote(Paycode) + "' ";
        strSql = strSql + "and OfficePunch between '" + tempOfficePunch.ToString("yyyy-MM-dd 00:00:00") + "' and '" + tempOfficePunch.ToString("yyyy-MM-dd 23:59:59") + "'";

        SqlDataReader readOfficePunch = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

        while (readOfficePunch.Read())
        {
            if (readOfficePunch[0].ToString() == "")
            {
                readOfficePunch.Close();
                return "";
            }
            else
            {
                string strPunch = clsFunction.StringToDateddMMyyyy(readOfficePunch[0].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                readOfficePunch.Close();
                return strPunch;
            }
        }
        readOfficePunch.Close();

        return "";
    }

    /// <summary>
    /// Runs a scalar-style query and returns the first column of the first row as an int, or 0 when
    /// no row comes back.
    /// </summary>
    public static int DataReaderRecordCount(string cmdText)
    {
        SqlDataReader readerReordCount = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, cmdText);

        while (readerReordCount.Read())
        {
            int iRecordCount = int.Parse(readerReordCount[0].ToString());
            readerReordCount.Close();
            return iRecordCount;
        }
        readerReordCount.Close();

        return 0;
    }

    /// <summary>
    /// Inserts a default register row for each active employee and each day from FromDate to
    /// ToDate. Days that already have a row are left as they are. The week-off rules, the roster
    /// and the employee's default shift decide whether the row is a WO or an absent row with shift
    /// times.
    /// </summary>
    public static bool CreateRegister(string isALLPaycode, string paycode, string FromDate, string ToDate)
    {
        string strSql, Shift;
        Shift = "";
        strSql = "Select A.Paycode,B.Shift,B.FirstOffDay,B.SecondOffDay,B.Alternate_Off_Days from tblEmployee A,tblEmployeeShiftMaster B Where A.Paycode = B.Paycode and Active = 'Y' ";
        if (isALLPaycode == "N")
        {
            strSql += " and A.Paycode = '" + Quote(paycode) + "'";
        }

        DateTime CurDate;
        CurDate = new DateTime(int.Parse(FromDate.Split('-')[0].Trim()), int.Parse(FromDate.Split('-')[1].Trim()), int.Parse(FromDate.Split('-')[2].Trim()));
        DateTime tempNextDate;
        tempNextDate = new DateTime(int.Parse(ToDate.Split('-')[0].Trim()), int.Parse(ToDate.Split('-')[1].Trim()), int.Parse(ToDate.Split('-')[2].Trim()));

        SqlDataReader readEmp = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        while (readEmp.Read())
        {
            // Every employee walks the full date range; CurDate is set back to FromDate after each
            // employee.
            while (CurDate <= tempNextDate)
            {
                // Skips any day that already has a tblTimeRegister row, so running this twice adds
                // no duplicates.
                if (!IsRosterPresent(readEmp["Paycode"].ToString(), CurDate))
                {
                    /******* First Off ,Second Off Day ,Alternate Off Day *********/
                    string strOffDay = "";

                    // The weekday name is cut to three capital letters, as in "MON", and compared
                    // with the first three letters of FirstOffDay. The setting must have at least
                    // three characters or Substring throws.
                    if ((CurDate.DayOfWeek).ToString().Substring(0, 3).ToUpper() == readEmp["FirstOffDay"].ToString().Trim().Substring(0, 3).ToUpper())
                    {
                        strOffDay = "Y";
                    }
                    else if ((CurDate.DayOfWeek).ToString().Substring(0, 3).ToUpper() == readEmp["SecondOffDay"].ToString().Trim().Substring(0, 3).ToUpper())
                    {
                        // For the second off day, each digit in Alternate_Off_Days is passed to
                        // clsFunction.NthDayOfMonth in turn. The first true result makes the day
                        // an off day; if none is true, it stays a working day.
                        for (int i = 0; i < readEmp["Alternate_Off_Days"].ToString().Trim().Length; i++)
                        {
                            if (clsFunction.NthDayOfMonth(CurDate,CurDate.DayOfWeek, int.Parse(readEmp["Alternate_Off_Days"].ToString().Substring(i,1))))
                            {
                                strOffDay = "Y";
                                break;
                            }
                            else
                            {
                                strOffDay = "N";
                            }
                        }
                    }
                    else
                    {
                        strOffDay = "N";
                    }

                    /********Roster day *****************/
                    string strCheckRoster;
                    strCheckRoster = "";
                    SqlDataReader readerCheckRoster;

                    Shift = "";

                    // The column list has 43 entries, and both VALUES lists below must keep the
                    // same count and order.
                    strSql = "INSERT INTO [tblTimeRegister]";
                    strSql = strSql + " ([PAYCODE]";
                    strSql = strSql + " ,[DateOFFICE]";
                    strSql = strSql + " ,[SHIFTSTARTTIME]";
                    strSql = strSql + " ,[SHIFTENDTIME]";
                    strSql = strSql + " ,[LUNCHSTARTTIME]";
                    strSql = strSql + " ,[LUNCHENDTIME]";
                    strSql = strSql + " ,[HOURSWORKED]";
                    strSql = strSql + " ,[EXCLUNCHHOURS]";
                    strSql = strSql + " ,[OTDURATION]";
                    strSql = strSql + " ,[EARLYARRIVAL]";
                    strSql = strSql + " ,[EARLYDEPARTURE]";
                    strSql = strSql + " ,[LATEARRIVAL]";
                    strSql = strSql + " ,[LUNCHEARLYDEPARTURE]";
                    strSql = strSql + " ,[LUNCHLATEARRIVAL]";
                    strSql = strSql + " ,[TOTALLOSSHRS]";
                    strSql = strSql + " ,[STATUS]";
                    strSql = strSql + " ,[LEAVETYPE1]";
                    strSql = strSql + " ,[LEAVETYPE2]";
                    strSql = strSql + " ,[FIRSTHALFLEAVECODE]";
                    strSql = strSql + " ,[SECONDHALFLEAVECODE]";
                    strSql = strSql + " ,[REASON]";
                    strSql = strSql + " ,[SHIFT]";
                    strSql = strSql + " ,[SHIFTATTENDED]";
                    strSql = strSql + " ,[IN1]";
                    strSql = strSql + " ,[IN2]";
                    strSql = strSql + " ,[OUT1]";
                    strSql = strSql + " ,[OUT2]";
                    strSql = strSql + " ,[IN1MANNUAL]";
                    strSql = strSql + " ,[IN2MANNUAL]";
                    strSql = strSql + " ,[OUT1MANNUAL]";
                    strSql = strSql + " ,[OUT2MANNUAL]";
                    strSql = strSql + " ,[PRESENTVALUE]";
                    strSql = strSql + " ,[ABSENTVALUE]";
                    strSql = strSql + " ,[HOLIDAY_VALUE]";
                    strSql = strSql + " ,[WO_VALUE]";
                    strSql = strSql + " ,[LEAVEVALUE]";
                    strSql = strSql + " ,[LEAVETYPE]";
                    strSql = strSql + " ,[LEAVECODE]";
                    strSql = strSql + " ,[LEAVEAMOUNT]";
                    strSql = strSql + " ,[LEAVEAMOUNT1]";
                    strSql = strSql + " ,[LEAVEAMOUNT2]";
                    strSql = strSql + " ,[LEAVEAPRDate]";
                    strSql = strSql + " ,[VOUCHER_NO])";

                    // Roster rows are matched on the full weekday name. Any OFF entry makes the
                    // day an off day; otherwise the last roster shift read becomes the day's
                    // shift.
                    strCheckRoster = "Select * from tblShiftRoster Where Paycode = '" + readEmp["Paycode"].ToString().Trim() + "' and ShiftDay = '" + CurDate.DayOfWeek + "'";
                    readerCheckRoster = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strCheckRoster);

                    // A roster shift cannot cancel an off day already set by the weekday rules.
                    if (readerCheckRoster.HasRows)
                    {
                        while (readerCheckRoster.Read())
                        {
                            if (readerCheckRoster["Shift"].ToString() == "OFF")
                            {
                                strOffDay = "Y";
                            }
                            else
                            {
                                Shift = readerCheckRoster["Shift"].ToString();
                            }
                        }
                    }
                    else
                    {
                        // Without roster rows, a working day uses the employee's default shift
                        // from the shift master.
                        if (strOffDay != "Y") { Shift = readEmp["Shift"].ToString(); }
                    }

                    readerCheckRoster.Close();
                    readerCheckRoster.Dispose();

                    if (strOffDay == "Y") //For Week Off
                    {
                        strSql = strSql + "     VALUES";
                        strSql = strSql + "  ('" + readEmp["Paycode"].ToString() + "'";
                        strSql = strSql + " ,'" + CurDate.ToString("yyyy-MM-dd") + "'";
                        strSql = strSql + " , null";
                        strSql = strSql + " , null";
                        strSql = strSql + " , null";
                        strSql = strSql + " , null";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,'WO'";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,'OFF'";
                        strSql = strSql + " ,'OFF'";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,'N'";
                        strSql = strSql + " ,'N'";
                        strSql = strSql + " ,'N'";
                        strSql = strSql + " ,'N'";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,1";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,''";
                        strSql = strSql + " ,''";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,'')";
                    }
                    else
                    {
                        strSql = strSql + "     VALUES";
                        // Working-day row: the shift start, end and lunch times are fixed onto
                        // CurDate, and status starts as A until Process sees punches.
                        strSql = strSql + "  ('" + readEmp["Paycode"].ToString() + "'";
                        strSql = strSql + " ,'" + CurDate.ToString("yyyy-MM-dd") + "'";
                        strSql = strSql + " ,'" + CurDate.ToString("yyyy-MM-dd") + clsFunction.StringToDateddMMyyyy(clsGetData.getShiftDetail(Shift, "StartTime")).ToString(" HH:mm:ss") + "'";
                        strSql = strSql + " ,'" + CurDate.ToString("yyyy-MM-dd") + clsFunction.StringToDateddMMyyyy(clsGetData.getShiftDetail(Shift, "EndTime")).ToString(" HH:mm:ss") + "'";
                        strSql = strSql + " ,'" + CurDate.ToString("yyyy-MM-dd") + clsFunction.StringToDateddMMyyyy(clsGetData.getShiftDetail(Shift, "LStartTime")).ToString(" HH:mm:ss") + "'";
                        strSql = strSql + " ,'" + CurDate.ToString("yyyy-MM-dd") + clsFunction.StringToDateddMMyyyy(clsGetData.getShiftDetail(Shift, "LEndTime")).ToString(" HH:mm:ss") + "'";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,'A'";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,'" + Shift + "'";
                        strSql = strSql + " ,'" + Shift + "'";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,'N'";
                        strSql = strSql + " ,'N'";
                        strSql = strSql + " ,'N'";
                        strSql = strSql + " ,'N'";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,''";
                        strSql = strSql + " ,''";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,0";
                        strSql = strSql + " ,null";
                        strSql = strSql + " ,'')";
                    }

                    DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
                }

                CurDate = CurDate.AddDays(1);
                System.GC.Collect();
            }

            // Sets the date back for the next employee, because the inner loop leaves CurDate one
            // day past ToDate.
            CurDate = new DateTime(int.Parse(FromDate.Split('-')[0].Trim()), int.Parse(FromDate.Split('-')[1].Trim()), int.Parse(FromDate.Split('-')[2].Trim()));
        }
        readEmp.Close();

        return true;
    }

    /// <summary>
    /// Rebuilds the register for each matching active employee in the session's allowed departments
    /// and companies. The order is delete, then create, then process.
    /// </summary>
    public static bool UpdateRegister(string isALLPaycode, string paycode, string FromDate, string ToDate)
    {
        string strSql;

        strSql = "Select A.Paycode,B.Shift,B.FirstOffDay,B.SecondOffDay from tblEmployee A,tblEmployeeShiftMaster B Where A.Paycode = B.Paycode and Active = 'Y'";

        if (isALLPaycode == "N")
        {
            strSql += " and A.Paycode = '" + Quote(paycode) + "'";
        }

        if (HttpContext.Current.Session["AuthDept"].ToString() != "ALL" && HttpContext.Current.Session["AuthDept"].ToString() != "")
        {
            strSql += " and A.DepartmentCode in (" + HttpContext.Current.Session["AuthDept"] + ")";
        }

        if (HttpContext.Current.Session["AuthComp"].ToString() != "ALL" && HttpContext.Current.Session["AuthComp"].ToString() != "")
        {
            strSql += " and CompanyCode in (" + HttpContext.Current.Session["AuthComp"] + ")";
        }

        DateTime CurDate;
        CurDate = new DateTime(int.Parse(FromDate.Split('-')[0].Trim()), int.Parse(FromDate.Split('-')[1].Trim()), int.Parse(FromDate.Split('-')[2].Trim()));
        DateTime tempNextDate;
        tempNextDate = new DateTime(int.Parse(ToDate.Split('-')[0].Trim()), int.Parse(ToDate.Split('-')[1].Trim()), int.Parse(ToDate.Split('-')[2].Trim()));

        SqlDataReader readEmp = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        while (readEmp.Read())
        {
            // Removing the rows first makes IsRosterPresent return false for every day, so
            // CreateRegister inserts fresh defaults for the whole range.
            strSql = "Delete from tblTimeRegister Where Paycode = '" + readEmp["Paycode"].ToString().Trim() + "'";
            strSql += " and Dateoffice between '" + CurDate.ToString("yyyy-MM-dd") + "' and '" + tempNextDate.ToString("yyyy-MM-dd") + "'";
            DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

            // CreateRegister must run before Process, because Process only updates rows.
            DataProcess.CreateRegister("N", readEmp["Paycode"].ToString(), FromDate, ToDate);
            DataProcess.Process("N", readEmp["Paycode"].ToString(), FromDate, ToDate);
        }
        readEmp.Close();

        return true;
    }

    /// <summary>
    /// Returns true if the employee already has a tblTimeRegister row for that date, whatever its
    /// shift or status.
    /// </summary>
    public static bool IsRosterPresent(string paycode, DateTime CheckDate)
    {
        string strSql;

        SqlDataReader readerCheckShift;

        strSql = "Select * from tblTimeRegister where DateOffice = '" + CheckDate.ToString("yyyy-MM-dd") + "'";
        strSql += " and Paycode = '" + Quote(paycode.Trim()) + "'";

        readerCheckShift = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

        if (readerCheckShift.HasRows)
        {
            readerCheckShift.Close();
            return true;
        }
        readerCheckShift.Close();

        return false;
    }

    /// <summary>
    /// Returns the highest SetupID by numeric value, or 1 when tblSetup is empty.
    /// </summary>
    public static int GetMaxSetupID()
    {
        int iSetupID = 1;
        string strSql;

        strSql = "Select Top 1 SetupID from tblSetup ORDER BY CAST(SetupID AS int) Desc";
        SqlDataReader readerSetup = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        while (readerSetup.Read())
        {
            iSetupID = int.Parse(readerSetup[0].ToString());
        }
        readerSetup.Close();
        readerSetup.Dispose();
        return iSetupID;
    }

    /// <summary>
    /// After processing, checks the month of FromDate plus the two days before it. When the setup
    /// flags are on, an off day or holiday between two absences is turned into an absence, marked
    /// A1 for week offs and A2 for holidays.
    /// </summary>
    public static void VerificationProcess(string isALLPaycode, string paycode, string FromDate)
    {
        string IsAWA = "N";
        string IsAHA = "N";

        String strSql;
        // The flags come from the same latest setup row that Process reads.
        strSql = "Select IsAWA, IsAHA from tblSetup where SetupID = '" + GetMaxSetupID() + "'";
        SqlDataReader readAbsent = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);
        while (readAbsent.Read())
        {
            IsAWA = readAbsent["IsAWA"].ToString();
            IsAHA = readAbsent["IsAHA"].ToString();
        }
        readAbsent.Close();

        // readEmp starts as the already-closed setup reader, so the Close call after the week-off
        // block has an object even when IsAWA is not "Y".
        SqlDataReader readEmp = readAbsent;

        string old = "";
        string offDay = "";
        if (IsAWA == "Y")
        {
            strSql = "Select * from tblEmployee where 1=1 ";
            if (isALLPaycode == "N")
            {
                strSql = strSql + " and Paycode = '" + Quote(paycode) + "' ";
            }

            readEmp = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

            while (readEmp.Read())
            {
                // Loads the employee's rows for the whole month plus the two days before the 1st,
                // in date order, so a pattern can start in the previous month.
                strSql = "Select * from tblTimeRegister Where Paycode = '" + Quote(readEmp["Paycode"].ToString()) + "' and (( month(DateOffice) = " + int.Parse(FromDate.Split('-')[1].Trim()) + " and Year(DateOffice) = " + int.Parse(FromDate.Split('-')[0].Trim()) + ") ";
                strSql = strSql + " or DateOffice = '" + DateTime.Parse(FromDate.Split('-')[0] + "-" + FromDate.Split('-')[1] + "-01").AddDays(-2).ToString("yyyy-MM-dd") + "' ";
                strSql = strSql + " or DateOffice = '" + DateTime.Parse(FromDate.Split('-')[0] + "-" + FromDate.Split('-')[1] + "-01").AddDays(-1).ToString("yyyy-MM-dd") + "' ) Order by DateOffice ";

                SqlDataReader readAbsentWeekOff = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

                old = "";
                offDay = "";

                while (readAbsentWeekOff.Read())
                {
                    // Walks the rows as a small state machine: an absence sets old, a WO after it
                    // sets offDay, and a second absence closes the pattern. For days 5 A, 6 WO, 7
                    // A, day 6 becomes A1. Any other row resets both markers.
                    if (readAbsentWeekOff["AbsentValue"].ToString() == "1" && readAbsentWeekOff["Status"].ToString().Trim() == "A" && offDay == "") //this is for first time finding
                    {
                        old = "Y";
                    }
                    else if (readAbsentWeekOff["WO_Value"].ToString() == "1" && readAbsentWeekOff["Status"].ToString().Trim() == "WO" && old == "Y") //for second time finding
                    {
                        offDay = "Y";
                    }
                    else if (readAbsentWeekOff["AbsentValue"].ToString() == "1" && readAbsentWeekOff["Status"].ToString().Trim() == "A" && old == "Y" && offDay == "Y") //third time finding
                    {
                        strSql = "Update tblTimeRegister set AbsentValue = 1, WO_Value = 0, Status = 'A1' Where Paycode = '" + readEmp["Paycode"].ToString() + "'";
                        // Only the day right before the closing absence is changed, so with two WO
                        // days in a row only the second one is converted.
                        strSql = strSql + " and DateOffice = '" + clsFunction.StringToDateddMMyyyy(readAbsentWeekOff["DateOffice"].ToString()).AddDays(-1).ToString("yyyy-MM-dd") + "' ";
                        DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

                        old = "";
                        offDay = "";
                    }
                    else
                    {
                        old = offDay = "";
                    }

                    System.GC.Collect();
                }
                readAbsentWeekOff.Close();
            }
        }

        readEmp.Close();


        old = "";
        offDay = "";
        // Same pattern as the week-off pass, but for holidays: an HLD between two absences becomes
        // A2 with its holiday value cleared.
        if (IsAHA == "Y")
        {
            strSql = "Select * from tblEmployee where 1=1 ";
            if (isALLPaycode == "N")
            {
                strSql = strSql + " and Paycode = '" + Quote(paycode) + "' ";
            }

            readEmp = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

            while (readEmp.Read())
            {
                strSql = "Select * from tblTimeRegister Where Paycode = '" + Quote(readEmp["Paycode"].ToString()) + "' and (( month(DateOffice) = " + int.Parse(FromDate.Split('-')[1].Trim()) + " and Year(DateOffice) = " + int.Parse(FromDate.Split('-')[0].Trim()) + ") ";
                strSql = strSql + " or DateOffice = '" + DateTime.Parse(FromDate.Split('-')[0] + "-" + FromDate.Split('-')[1] + "-01").AddDays(-2).ToString("yyyy-MM-dd") + "' ";
                strSql = strSql + " or DateOffice = '" + DateTime.Parse(FromDate.Split('-')[0] + "-" + FromDate.Split('-')[1] + "-01").AddDays(-1).ToString("yyyy-MM-dd") + "' ) Order by DateOffice ";

                SqlDataReader readAbsentHoliday = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

                old = "";
                offDay = "";

                while (readAbsentHoliday.Read())
                {
                    if (readAbsentHoliday["AbsentValue"].ToString() == "1" && readAbsentHoliday["Status"].ToString().Trim() == "A" && offDay == "") //this is for first time finding
                    {
                        old = "Y";
                    }
                    else if (readAbsentHoliday["Holiday_Value"].ToString() == "1" && readAbsentHoliday["Status"].ToString().Trim() == "HLD" && old == "Y") //for second time finding
                    {
                        offDay = "Y";
                    }
                    else if (readAbsentHoliday["AbsentValue"].ToString() == "1" && readAbsentHoliday["Status"].ToString().Trim() == "A" && old == "Y" && offDay == "Y") //third time finding
                    {
                        strSql = "Update tblTimeRegister set AbsentValue = 1, Holiday_Value = 0, Status = 'A2' Where Paycode = '" + readEmp["Paycode"].ToString() + "'";
                        strSql = strSql + " and DateOffice = '" + clsFunction.StringToDateddMMyyyy(readAbsentHoliday["DateOffice"].ToString()).AddDays(-1).ToString("yyyy-MM-dd") + "' ";

                        DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql);

                        old = "";
                        offDay = "";
                    }
                    else
                    {
                        old = offDay = "";
                    }
                    System.GC.Collect();
                }
                readAbsentHoliday.Close();
            }
            // In this branch the employee reader is closed inside the block, because the earlier
            // Close has already run on the week-off reader.
            readEmp.Close();
        }
    }

    public static void MarkWOToAbsent(string strPaycode, string strdate)
    {
    }
}
