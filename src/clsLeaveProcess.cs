/*
 * Each method opens its own connection through DBLayer on CustomerDataConnectionString. Posting a
 * leave and taking it back touch three tables in a fixed order: tblLeaveUpdate, then the
 * tblLeaveLedger row of the leave year that clsFunction.CheckLeaveForHindiYear gives for the start
 * date, then tblTimeRegister. A leave field names a ledger column, which has _ADD, _CARY and _CASH
 * companions, so it goes through SqlName before it is spliced into SQL. The rules for each field,
 * its type and whether weekly offs and holidays count, come from tblLeaveMaster through
 * GetLeaveMasterValue.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using DBUtility;

/// <summary>
/// Posted leave (tblLeaveUpdate), its count in the leave ledger (tblLeaveLedger) and on the
/// attendance register (tblTimeRegister), and the leave master lookups the leave pages use.
/// </summary>
public class clsLeaveProcess
{
    /// <summary>
    /// Brackets a column name and doubles any closing bracket inside it, so "CL" becomes "[CL]" and
    /// "a]b" becomes "[a]]b]".
    /// </summary>
    private static string SqlName(string value)
    {
        return "[" + value.Replace("]", "]]") + "]";
    }

    /// <summary>
    /// Posts a leave: 0 when posted, 1 when a posted leave of the paycode already covers one of
    /// the dates. Dates are yyyy-MM-dd; any day status other than "Full Day" is a half day.
    /// </summary>
    public static int UpdateLeave(string paycode, string fromDate, string toDate, string leaveField, string leaveCode, string dayStatus, int voucherNo, string remark)
    {
        string strConn = ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString;
        string strSql;

        // Two ranges overlap when the posted one starts on or before the new end and ends on or
        // after the new start; a posted day 5–7 and a new day 7–9 clash on day 7.
        strSql = "Select * from tblLeaveUpdate where Paycode = @Paycode and FromDate <= @ToDate and ToDate >= @FromDate";
        SqlDataReader dr = DBLayer.ExecuteReader(strConn, CommandType.Text, strSql, new SqlParameter("@Paycode", paycode), new SqlParameter("@FromDate", fromDate), new SqlParameter("@ToDate", toDate));
        if (dr.HasRows)
        {
            dr.Close();
            // Nothing is written on a clash.
            return 1;
        }
        dr.Close();
        dr.Dispose();

        double dLeaveValue, dPresent, dAbsent, dLeave;
        dPresent = dAbsent = dLeave = 0;
        string strStatus, strFSLeave;
        // "L" counts a full day as leave, "P" as present, and any other value, including an empty
        // one for an unknown field, as absent.
        string type = GetLeaveTypeFromLeaveField(leaveField);

        if (dayStatus == "Full Day")
        {
            // For a full day, the ledger gets the number of days counted, and each register row in
            // the range gets 1 in the column that the type selects.
            dLeaveValue = CheckLeaveDays(paycode, leaveField, fromDate, toDate);
            strStatus = leaveCode;
            strFSLeave = "";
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
            // A half day is worth 0.5 whatever the range and the type, always as leave. Code CL
            // gives status "H_CL". "First Half" gives F, and any other status, such as "Second
            // Half", gives S.
            dLeaveValue = dLeave = 0.5;
            strStatus = "H_" + leaveCode;
            strFSLeave = dayStatus == "First Half" ? "F" : "S";
        }

        strSql = "Insert into tblLeaveUpdate(Paycode,FromDate,ToDate,LeaveField,LeaveCode,LeaveValue,VoucherNo,FSLeave,IsProcess,EmpRemark) values(@Paycode,@FromDate,@ToDate,@LeaveField,@LeaveCode,@LeaveValue,@VoucherNo,@FSLeave,'Y',@EmpRemark)";
        DBLayer.ExecuteNonQuery(strConn, CommandType.Text, strSql, new SqlParameter("@Paycode", paycode), new SqlParameter("@FromDate", fromDate), new SqlParameter("@ToDate", toDate),
            new SqlParameter("@LeaveField", leaveField), new SqlParameter("@LeaveCode", leaveCode), new SqlParameter("@LeaveValue", dLeaveValue), new SqlParameter("@VoucherNo", voucherNo),
            new SqlParameter("@FSLeave", strFSLeave), new SqlParameter("@EmpRemark", remark));

        //**************consumed in the ledger of the leave year**********
        strSql = "Update tblLeaveLedger set " + SqlName(leaveField) + " = isnull(" + SqlName(leaveField) + ",0) + @LeaveValue where Paycode = @Paycode and LYear = @LYear";
        // The year comes from the start date alone, so a range that crosses into the next leave
        // year is counted entirely in the first year. If the paycode has no ledger row for that
        // year, this update changes nothing.
        DBLayer.ExecuteNonQuery(strConn, CommandType.Text, strSql, new SqlParameter("@LeaveValue", dLeaveValue), new SqlParameter("@Paycode", paycode), new SqlParameter("@LYear", clsFunction.CheckLeaveForHindiYear(fromDate)));

        //**************on the register, the days the leave counts**********
        strSql = "Update tblTimeRegister set STATUS = @Status,PRESENTVALUE = @Present,ABSENTVALUE = @Absent,LEAVEVALUE = @Leave,LEAVETYPE = @LeaveType,LEAVECODE = @LeaveCode,LEAVEAMOUNT = @Leave,REASON = 'Application'";
        // Only register rows that already exist are updated; days missing from tblTimeRegister get
        // no row.
        strSql += ",LEAVEAPRDate = @AprDate,VOUCHER_NO = @VoucherNo where Paycode = @Paycode and DateOffice between @FromDate and @ToDate";
        // Weekly-off and holiday rows are skipped unless the leave master includes them. This is
        // the rule CheckLeaveDays counts by, so the ledger value matches the rows marked for a
        // full-day leave.
        strSql += " and (isnull(WO_Value,0) = 0 or @IsOffInclude = 'Y') and (isnull(Holiday_Value,0) = 0 or @IsHolidayInclude = 'Y')";
        // The voucher is passed as text, as DeleteLeave also passes it when it finds the rows to
        // reset.
        DBLayer.ExecuteNonQuery(strConn, CommandType.Text, strSql, new SqlParameter("@Status", strStatus), new SqlParameter("@Present", dPresent), new SqlParameter("@Absent", dAbsent),
            new SqlParameter("@Leave", dLeave), new SqlParameter("@LeaveType", type), new SqlParameter("@LeaveCode", leaveCode), new SqlParameter("@AprDate", DateTime.Now.ToString("yyyy-MM-dd")),
            new SqlParameter("@VoucherNo", voucherNo.ToString()), new SqlParameter("@Paycode", paycode), new SqlParameter("@FromDate", fromDate), new SqlParameter("@ToDate", toDate),
            new SqlParameter("@IsOffInclude", GetLeaveMasterValue(leaveField, "IsOffInclude")), new SqlParameter("@IsHolidayInclude", GetLeaveMasterValue(leaveField, "IsHolidayInclude")));

        return 0;
    }

    /// <summary>
    /// Next voucher of the paycode, above its posted leaves and its leave applications.
    /// </summary>
    public static int GetLeaveVoucherNumberPaycodeWise(string paycode)
    {
        int intVoucherNo = 1;
        // Both tables share one numbering per paycode: with highest 4 in tblLA and 6 in
        // tblLeaveUpdate the result is 7, and with neither it is 1.
        string strSql = "Select isnull(max(VNo),0) + 1 from (Select VoucherNo as VNo from tblLeaveUpdate where Paycode = @Paycode union all Select VNO from tblLA where Paycode = @Paycode) A";
        SqlDataReader dr = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", paycode));
        while (dr.Read())
        {
            intVoucherNo = int.Parse(dr[0].ToString());
        }
        dr.Close();
        dr.Dispose();
        return intVoucherNo;
    }

    public static bool isLeaveLedgerDataExist(string paycode, string lYear)
    {
        string strSql = "Select * from tblLeaveLedger where Paycode = @Paycode and LYear = @LYear";
        SqlDataReader dr = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", paycode), new SqlParameter("@LYear", lYear));
        bool blnExist = dr.HasRows;
        dr.Close();
        dr.Dispose();
        return blnExist;
    }

    /// <summary>
    /// (accrued + carried) - (encashed + consumed) of the year; 0 when there is no ledger row or
    /// nothing is left.
    /// </summary>
    public static double GetBalanceLeave(string paycode, string leaveField, int lYear)
    {
        double dBalance = GetLeaveBalanceFromDB(paycode, leaveField, lYear, "Balance");
        if (dBalance > 0)
        {
            return dBalance;
        }
        return 0;
    }

    /// <summary>
    /// Takes back a posted leave: its days leave the ledger and the register, the row goes, and
    /// the dates are processed again. False when the paycode has no such voucher.
    /// </summary>
    public static bool DeleteLeave(string paycode, int voucherNo)
    {
        string strConn = ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString;
        string strSql = "Select * from tblLeaveUpdate where Paycode = @Paycode and VoucherNo = @VoucherNo";
        SqlDataReader dr = DBLayer.ExecuteReader(strConn, CommandType.Text, strSql, new SqlParameter("@Paycode", paycode), new SqlParameter("@VoucherNo", voucherNo));
        if (!dr.HasRows)
        {
            dr.Close();
            return false;
        }
        // For each row of the voucher, the ledger is reversed first, then the register is reset,
        // then the row is deleted, and last the dates are processed.
        while (dr.Read())
        {
            DateTime FromDate = Convert.ToDateTime(dr["FromDate"].ToString());
            DateTime ToDate = Convert.ToDateTime(dr["ToDate"].ToString());

            // Subtracts the stored LeaveValue from the year that the start date selects, the same
            // year UpdateLeave added it to, so a post followed by a delete leaves the ledger as it
            // was.
            strSql = "Update tblLeaveLedger set " + SqlName(dr["LeaveField"].ToString()) + " = isnull(" + SqlName(dr["LeaveField"].ToString()) + ",0) - @LeaveValue where Paycode = @Paycode and LYear = @LYear";
            DBLayer.ExecuteNonQuery(strConn, CommandType.Text, strSql, new SqlParameter("@LeaveValue", double.Parse(dr["LeaveValue"].ToString())), new SqlParameter("@Paycode", paycode),
                new SqlParameter("@LYear", clsFunction.CheckLeaveForHindiYear(FromDate.ToString("yyyy-MM-dd"))));

            // Each reset row becomes WO for a weekly off, HLD for a holiday and A otherwise. Only
            // rows stamped with this voucher are reset, so rows skipped when the leave was posted
            // keep what they had.
            strSql = "Update tblTimeRegister set STATUS = CASE WHEN isnull(WO_Value,0) > 0 THEN 'WO' WHEN isnull(Holiday_Value,0) > 0 THEN 'HLD' ELSE 'A' END,PRESENTVALUE = 0,ABSENTVALUE = 0,LEAVEVALUE = 0,LEAVETYPE = '',LEAVECODE = '',LEAVEAMOUNT = 0,REASON = ''";
            strSql += ",LEAVEAPRDate = null,VOUCHER_NO = '' where Paycode = @Paycode and VOUCHER_NO = @VoucherNo and DateOffice between @FromDate and @ToDate";
            DBLayer.ExecuteNonQuery(strConn, CommandType.Text, strSql, new SqlParameter("@Paycode", paycode), new SqlParameter("@VoucherNo", voucherNo.ToString()),
                new SqlParameter("@FromDate", FromDate.ToString("yyyy-MM-dd")), new SqlParameter("@ToDate", ToDate.ToString("yyyy-MM-dd")));

            strSql = "Delete from tblLeaveUpdate where Paycode = @Paycode and VoucherNo = @VoucherNo";
            DBLayer.ExecuteNonQuery(strConn, CommandType.Text, strSql, new SqlParameter("@Paycode", paycode), new SqlParameter("@VoucherNo", voucherNo));

            DataProcess.Process("N", paycode, FromDate.ToString("yyyy-MM-dd"), ToDate.ToString("yyyy-MM-dd"));
        }
        dr.Close();
        dr.Dispose();
        return true;
    }

    /// <summary>
    /// "Accured" = accrued + carried, "Consumed", "Encash", "Balance" = accrued + carried -
    /// consumed - encashed; 0 when the year has no ledger row.
    /// </summary>
    public static double GetLeaveBalanceFromDB(string paycode, string leaveField, int lYear, string kind)
    {
        string strValue = "";
        switch (kind)
        {
            case "Accured":
                // For field CL the columns are CL_ADD, CL_CARY, CL_CASH and CL itself, which holds
                // what was consumed. For Balance, ADD 10, CARY 2, CASH 1 and consumed 3 give 12 -
                // 4 = 8.
                strValue = "isnull(" + SqlName(leaveField + "_ADD") + ",0) + isnull(" + SqlName(leaveField + "_CARY") + ",0)";
                break;
            case "Consumed":
                strValue = "isnull(" + SqlName(leaveField) + ",0)";
                break;
            case "Encash":
                strValue = "isnull(" + SqlName(leaveField + "_CASH") + ",0)";
                break;
            case "Balance":
                strValue = "(isnull(" + SqlName(leaveField + "_ADD") + ",0) + isnull(" + SqlName(leaveField + "_CARY") + ",0)) - (isnull(" + SqlName(leaveField + "_CASH") + ",0) + isnull(" + SqlName(leaveField) + ",0))";
                break;
        }

        double dValue = 0;
        string strSql = "Select " + strValue + " from tblLeaveLedger where Paycode = @Paycode and LYear = @LYear";
        SqlDataReader dr = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", paycode), new SqlParameter("@LYear", lYear));
        // When there is no row, the value stays 0; isnull turns empty columns into 0.
        while (dr.Read())
        {
            dValue = double.Parse(dr[0].ToString());
        }
        dr.Close();
        dr.Dispose();
        return dValue;
    }

    /// <summary>
    /// No page of the program records an encashment remark.
    /// </summary>
    public static string GetEncashRemark(string paycode, int lYear, string leaveField)
    {
        return "";
    }

    /// <summary>
    /// These three lookups give an empty string when tblLeaveMaster has no row for the field.
    /// </summary>
    public static string isLeaveFixed(string leaveField)
    {
        return GetLeaveMasterValue(leaveField, "Fixed");
    }

    public static string GetLeaveTypeFromLeaveField(string leaveField)
    {
        return GetLeaveMasterValue(leaveField, "LeaveType");
    }

    public static string GetLeaveCodeFromLeaveField(string leaveField)
    {
        return GetLeaveMasterValue(leaveField, "LeaveCode");
    }

    public static string GetLeaveFieldFromLeaveCOde(string leaveCode)
    {
        string strLeaveField = "";
        // If several master rows share the code, the last one read wins; with none the result is
        // an empty string.
        SqlDataReader dr = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select LeaveField from tblLeaveMaster where LeaveCode = @LeaveCode", new SqlParameter("@LeaveCode", leaveCode));
        while (dr.Read())
        {
            strLeaveField = dr[0].ToString();
        }
        dr.Close();
        dr.Dispose();
        return strLeaveField;
    }

    /// <summary>
    /// Days the leave counts: every day of the range, less the weekly offs and holidays of the
    /// register that the leave type does not include.
    /// </summary>
    public static double CheckLeaveDays(string paycode, string leaveField, string fromDate, string toDate)
    {
        DateTime FromDate = Convert.ToDateTime(fromDate);
        DateTime ToDate = Convert.ToDateTime(toDate);
        // The count is inclusive of both ends, so day 3 to day 5 starts at 3. Days missing from
        // the register are never subtracted.
        double leaveDays = (ToDate - FromDate).Days + 1;

        string strSql = "Select isnull(WO_Value,0) as WO_Value,isnull(Holiday_Value,0) as Holiday_Value from tblTimeRegister where Paycode = @Paycode and DateOffice between @FromDate and @ToDate";
        SqlDataReader dr = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", paycode),
            new SqlParameter("@FromDate", FromDate.ToString("yyyy-MM-dd")), new SqlParameter("@ToDate", ToDate.ToString("yyyy-MM-dd")));
        string IsOffInclude = GetLeaveMasterValue(leaveField, "IsOffInclude");
        string IsHolidayInclude = GetLeaveMasterValue(leaveField, "IsHolidayInclude");
        while (dr.Read())
        {
            // A day is subtracted at most once. A day that is both a weekly off and a holiday,
            // under a type that includes offs but not holidays, is still subtracted by the holiday
            // branch.
            if (double.Parse(dr["WO_Value"].ToString()) > 0 && IsOffInclude != "Y")
            {
                leaveDays--;
            }
            else if (double.Parse(dr["Holiday_Value"].ToString()) > 0 && IsHolidayInclude != "Y")
            {
                leaveDays--;
            }
        }
        dr.Close();
        dr.Dispose();
        return leaveDays;
    }

    /// <summary>
    /// "Y" when the day before or after the leave is a weekly off or holiday that the leave type
    /// does not include, else "N".
    /// </summary>
    public static string IsOFFCOFForCL(string paycode, string fromDate, string toDate, string leaveField)
    {
        string strResult = "N";
        // Only the day before the start and the day after the end are checked. If neither has a
        // register row, the result stays "N".
        string strSql = "Select isnull(WO_Value,0) as WO_Value,isnull(Holiday_Value,0) as Holiday_Value from tblTimeRegister where Paycode = @Paycode and (DateOffice = @DayBefore or DateOffice = @DayAfter)";
        SqlDataReader dr = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql, new SqlParameter("@Paycode", paycode),
            new SqlParameter("@DayBefore", Convert.ToDateTime(fromDate).AddDays(-1).ToString("yyyy-MM-dd")), new SqlParameter("@DayAfter", Convert.ToDateTime(toDate).AddDays(1).ToString("yyyy-MM-dd")));
        string IsOffInclude = GetLeaveMasterValue(leaveField, "IsOffInclude");
        string IsHolidayInclude = GetLeaveMasterValue(leaveField, "IsHolidayInclude");
        while (dr.Read())
        {
            if ((double.Parse(dr["WO_Value"].ToString()) > 0 && IsOffInclude != "Y") || (double.Parse(dr["Holiday_Value"].ToString()) > 0 && IsHolidayInclude != "Y"))
            {
                strResult = "Y";
            }
        }
        dr.Close();
        dr.Dispose();
        return strResult;
    }

    private static string GetLeaveMasterValue(string leaveField, string strColumn)
    {
        string strValue = "";
        // The column name is spliced in as it stands; every caller in this class passes a fixed
        // name. When no row matches, the result is an empty string.
        SqlDataReader dr = DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select " + strColumn + " from tblLeaveMaster where LeaveField = @LeaveField", new SqlParameter("@LeaveField", leaveField));
        while (dr.Read())
        {
            strValue = dr[0].ToString();
        }
        dr.Close();
        dr.Dispose();
        return strValue;
    }
}
