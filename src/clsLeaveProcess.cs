// TEMPORARY skeleton so the build compiles; the leave issue replaces every body.
using System;
public class clsLeaveProcess
{
    public static int UpdateLeave(string paycode, string fromDate, string toDate, string leaveField, string leaveCode, string dayStatus, int voucherNo, string remark) { throw new NotImplementedException(); }
    public static int GetLeaveVoucherNumberPaycodeWise(string paycode) { throw new NotImplementedException(); }
    public static bool isLeaveLedgerDataExist(string paycode, string lYear) { throw new NotImplementedException(); }
    public static double GetBalanceLeave(string paycode, string leaveField, int lYear) { throw new NotImplementedException(); }
    public static bool DeleteLeave(string paycode, int voucherNo) { throw new NotImplementedException(); }
    public static double GetLeaveBalanceFromDB(string paycode, string leaveField, int lYear, string kind) { throw new NotImplementedException(); }
    public static string GetEncashRemark(string paycode, int lYear, string leaveField) { throw new NotImplementedException(); }
    public static string isLeaveFixed(string leaveField) { throw new NotImplementedException(); }
    public static string GetLeaveTypeFromLeaveField(string leaveField) { throw new NotImplementedException(); }
    public static string GetLeaveCodeFromLeaveField(string leaveField) { throw new NotImplementedException(); }
    public static string GetLeaveFieldFromLeaveCOde(string leaveCode) { throw new NotImplementedException(); }
    public static double CheckLeaveDays(string paycode, string leaveField, string fromDate, string toDate) { throw new NotImplementedException(); }
    public static string IsOFFCOFForCL(string paycode, string fromDate, string toDate, string leaveField) { throw new NotImplementedException(); }
}
