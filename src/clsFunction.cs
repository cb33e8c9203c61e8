/*
 * Holds application-wide state and helpers: static fields shared by every user of the web
 * application, session-backed properties that carry one user's choices from page to page, and
 * small routines that parse dates, times and durations in fixed text layouts. Other classes use
 * StringToDateddMMyyyy to read dates and punch times from database columns. HourToMinute and
 * MinuteToHour turn "HH:mm" text into minutes and back, so durations can be summed as numbers.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

/// <summary>
/// Summary description for clsFunction
/// </summary>
public class clsFunction
{
   /// <summary>
   /// These static fields are shared by every request and session; DBSecurity overwrites
   /// lngEmployeeNumber and g_DataBaseName when it runs.
   /// </summary>
   public static long lngEmployeeNumber = 10000;
   public static string g_Application = "TA";
   public static string g_DataBaseName = "";
   public static string g_ValidationFrom = "Local"; 
   public static string g_isZK = "N";
   public static string g_ZKSerialNumber = "";
   public static string g_ZKSerialNumberEPush = "";
   public static string g_isDTK402 = "N";
   public static string g_DTK402SerialNumber = "";
   public static string g_isDTK404 = "N";
   public static string g_DTK404SerialNumber = "";
    
    /// <summary>
    /// g_FinencialYear and g_IsHold start null; only DBSecurity sets g_IsHold, to "Y".
    /// </summary>
    public static string g_FinencialYear;
    
    public static string g_IsHold;
    // What one user picks on one page for the next: kept in that user's session, not shared by all users.
    public static string g_SearchPaycode { get { return (string)HttpContext.Current.Session["g_SearchPaycode"]; } set { HttpContext.Current.Session["g_SearchPaycode"] = value; } }
    public static string g_SearchCallingForm { get { return (string)HttpContext.Current.Session["g_SearchCallingForm"]; } set { HttpContext.Current.Session["g_SearchCallingForm"] = value; } }
    public static string g_DLPaycode { get { return (string)HttpContext.Current.Session["g_DLPaycode"]; } set { HttpContext.Current.Session["g_DLPaycode"] = value; } }
    public static string g_DLFromDate { get { return (string)HttpContext.Current.Session["g_DLFromDate"]; } set { HttpContext.Current.Session["g_DLFromDate"] = value; } }
    public static string g_DLToDate { get { return (string)HttpContext.Current.Session["g_DLToDate"]; } set { HttpContext.Current.Session["g_DLToDate"] = value; } }
    
    /// <summary>
    /// Convert.ToInt32 turns a missing session entry into 0, so the int properties read 0 until set
    /// while the string ones read null; all of them need a current request with session state.
    /// </summary>
    public static int g_intcallingddl { get { return Convert.ToInt32(HttpContext.Current.Session["g_intcallingddl"]); } set { HttpContext.Current.Session["g_intcallingddl"] = value; } }
    public static string g_EmpRoster_strPaycode { get { return (string)HttpContext.Current.Session["g_EmpRoster_strPaycode"]; } set { HttpContext.Current.Session["g_EmpRoster_strPaycode"] = value; } }
    public static int g_intcallingRow { get { return Convert.ToInt32(HttpContext.Current.Session["g_intcallingRow"]); } set { HttpContext.Current.Session["g_intcallingRow"] = value; } }
    
    //Settings for Leave Register Report
    public static string L_Paycode { get { return (string)HttpContext.Current.Session["L_Paycode"]; } set { HttpContext.Current.Session["L_Paycode"] = value; } }
    public static string L_EmpName { get { return (string)HttpContext.Current.Session["L_EmpName"]; } set { HttpContext.Current.Session["L_EmpName"] = value; } }
    public static string L_DepartmentName { get { return (string)HttpContext.Current.Session["L_DepartmentName"]; } set { HttpContext.Current.Session["L_DepartmentName"] = value; } }
    public static string L_VoucherNo { get { return (string)HttpContext.Current.Session["L_VoucherNo"]; } set { HttpContext.Current.Session["L_VoucherNo"] = value; } }
    public static string L_Field { get { return (string)HttpContext.Current.Session["L_Field"]; } set { HttpContext.Current.Session["L_Field"] = value; } }
    public static string L_Level { get { return (string)HttpContext.Current.Session["L_Level"]; } set { HttpContext.Current.Session["L_Level"] = value; } }
    public static string l_PrintYear { get { return (string)HttpContext.Current.Session["l_PrintYear"]; } set { HttpContext.Current.Session["l_PrintYear"] = value; } }
    public static string l_FromDate { get { return (string)HttpContext.Current.Session["l_FromDate"]; } set { HttpContext.Current.Session["l_FromDate"] = value; } }
    public static string l_ToDate { get { return (string)HttpContext.Current.Session["l_ToDate"]; } set { HttpContext.Current.Session["l_ToDate"] = value; } }
   
    //Leave Request/Leave Status
    public static string T_Paycode { get { return (string)HttpContext.Current.Session["T_Paycode"]; } set { HttpContext.Current.Session["T_Paycode"] = value; } }
    public static string T_EmpName { get { return (string)HttpContext.Current.Session["T_EmpName"]; } set { HttpContext.Current.Session["T_EmpName"] = value; } }
    public static string T_DepartmentName { get { return (string)HttpContext.Current.Session["T_DepartmentName"]; } set { HttpContext.Current.Session["T_DepartmentName"] = value; } }
    public static string T_VoucherNo { get { return (string)HttpContext.Current.Session["T_VoucherNo"]; } set { HttpContext.Current.Session["T_VoucherNo"] = value; } }
    public static string T_Level { get { return (string)HttpContext.Current.Session["T_Level"]; } set { HttpContext.Current.Session["T_Level"] = value; } }
    public static string T_IsEdit { get { return (string)HttpContext.Current.Session["T_IsEdit"]; } set { HttpContext.Current.Session["T_IsEdit"] = value; } }
    /// <summary>
    /// Unlike the T_ properties above, these four are plain static fields shared by all users.
    /// </summary>
    public static string T_PPaycode1;
    public static string T_PPaycode2;
    public static string T_PPaycode3;
    public static string T_PPaycode4;





    /// <summary>
    /// Any unparsable value returns false; a null obj throws, since ToString runs before the try.
    /// </summary>
    public static bool IsDateInCurrentMonth(object obj)
    {
        string strDate = obj.ToString();
        DateTime dt;
        try
        {
            dt = DateTime.Parse(strDate);
            // A parsed date always has a day from 1 to 31, so only month and year decide the
            // result.
            if ((dt.Month == DateTime.Now.Month) && (dt.Day >= 1 && dt.Day <= 31) && (dt.Year == DateTime.Now.Year))
            {
                return true;
            }
            
            else
            {
                return false;
            }

        }
        catch
        {
            return false;
        }
    }

 


   /// <summary>
   /// Reads fixed positions: day 0-1, month 3-4, year 6-9, hour 11-12, minute 14-15, second 17-18,
   /// as in "05/03/2020 08:30:15". Any shorter or non-numeric input, including a date without its
   /// time part, returns DateTime.MinValue, because the exception is swallowed and the default
   /// value is returned.
   /// </summary>
   public static DateTime StringToDateddMMyyyy(string TempDate)
    {
        DateTime Dt = new DateTime();
        try
        {
            Dt = new DateTime(int.Parse(TempDate.Substring(6, 4)), int.Parse(TempDate.Substring(3, 2)), int.Parse(TempDate.Substring(0, 2)), int.Parse(TempDate.Substring(11, 2)), int.Parse(TempDate.Substring(14, 2)), int.Parse(TempDate.Substring(17, 2)));
        }
        catch (Exception m)
        { 
        }
        return Dt;
    }

    /// <summary>
    /// Returns false only for '0' to '9', backspace and '.', so a key handler can reject every
    /// other character.
    /// </summary>
    public static bool IsNonNumericEntry(char e)
    {
        if ((e >= 48 && e <= 57) || (e == '\b') || e=='.')//0-9 and . and backkspace
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// "__:__" is the empty mask value and counts as invalid. Only upper limits are checked; a
    /// non-numeric part throws FormatException, and text without ':' throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static bool IsValidTime(string thetime)
    {
        if (thetime.Trim() != "__:__")
        {
            if (Int32.Parse(thetime.Split(new char[] { ':' })[0]) <= 23)
            {
                if (Int32.Parse(thetime.Split(new char[] { ':' })[1]) <= 59)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Both times share one fixed day, so only hour and minute count. Example: 22:00 to 06:00 gives
    /// minus 8 hours, and adding one day gives "08:00:00".
    /// </summary>
    public static string CalculateTimeDuration(String StartTime, String EndTime)
    {
        DateTime dtStartTime = new DateTime(1900, 12, 31, Int32.Parse(StartTime.Split(new char[] { ':' })[0].Trim()), Int32.Parse(StartTime.Split(new char[] { ':' })[1].Trim()), 0);
        DateTime dtEndTime = new DateTime(1900, 12, 31, Int32.Parse(EndTime.Split(new char[] { ':' })[0].Trim()), Int32.Parse(EndTime.Split(new char[] { ':' })[1].Trim()), 0);
        TimeSpan tsDuration = dtEndTime - dtStartTime;
        if (tsDuration < TimeSpan.Zero)
        {
            // A night shift ends the next day.
            tsDuration = tsDuration.Add(TimeSpan.FromDays(1));
        }
        return tsDuration.ToString("hh\\:mm\\:ss");
    }

    /// <summary>
    /// Both strings are parsed with the current culture. Example: "09:30" minus "01:45" gives
    /// "07:45"; the format shows no days, so a span of a day or more loses them.
    /// </summary>
    public static string SubstractTimeDuration(string DMain, string DSub)
    {
        DateTime MainDuration = new DateTime();
        MainDuration = Convert.ToDateTime(DMain);
        DateTime SubDuration = new DateTime();
        SubDuration = Convert.ToDateTime(DSub);
        return (MainDuration.Subtract(SubDuration).ToString("hh\\:mm"));
    }

    /// <summary>
    /// Example: "08:30" gives 8 * 60 + 30 = 510; a blank string gives 0.
    /// </summary>
    public static int HourToMinute(string strHour)
    {
        if (strHour.Trim() == "")
        {
            return 0;
        }
        return (Int32.Parse(strHour.Split(new char[] { ':' })[0]) * 60) + Int32.Parse(strHour.Split(new char[] { ':' })[1]);
    }

    /// <summary>
    /// Reverses HourToMinute: 510 gives Mins 30 and HH 8, so "08:30"; large totals keep all their
    /// hours, so 6000 gives "100:00".
    /// </summary>
    public static string MinuteToHour(int MinutetoConvert)
    {
        int Mins, HH, MM;
        Mins = (MinutetoConvert % 60);
        HH = (MinutetoConvert - Mins) / 60;
        return (HH.ToString("00") + ":" + Mins.ToString("00"));
    }
    /// <summary>
    /// Expects text starting "yyyy-MM". When FinencialYear is "Hindi", January to March count
    /// toward the previous year, so "2014-02" returns 2013 and "2014-04" returns 2014; otherwise
    /// the calendar year is returned.
    /// </summary>
    public static int CheckLeaveForHindiYear(string dtpleaveYear)
    {
        if (ConfigurationManager.AppSettings["FinencialYear"] == "Hindi")
        {
            if (int.Parse(dtpleaveYear.Substring(5, 2)) <= 3)
                return int.Parse(dtpleaveYear.Substring(0,4))-1;
            else
                return int.Parse(dtpleaveYear.Substring(0,4));
            
        }
        else
        {
            return int.Parse(dtpleaveYear.Substring(0,4));
        }
    }


    /// <summary>
    /// To check given date's day is Nth one of month or not
    /// example: to check 2nd sun's day of ocotber month 2013 NthDayOfMonth(new DateTime(2013, 10, 11), DayOfWeek.Sunday, 2)
    /// </summary>
    /// <param name="date"></param>
    /// <param name="dow"></param>
    /// <param name="n"></param>
    /// <returns></returns>
    public static bool NthDayOfMonth(DateTime date, DayOfWeek dow, int n)
    {
        // (d - 1) / 7 is the zero-based week of the month: days 1-7 give 0 and days 8-14 give 1,
        // so a Sunday on day 13 with n = 2 is true.
        int d = date.Day;
        return date.DayOfWeek == dow && (d - 1) / 7 == (n - 1);
    }
}
