/*
 * Reads and changes the shift assigned to an employee in tblTimeRegister. GetShiftByPaycodeDate
 * looks up one day's shift. UpdateShift writes the new shift for one day, sets the weekly-off
 * value and reprocesses that day. On request, it then copies the shift to the same weekday for the
 * rest of that year.
 */
using System;
using System.Linq;
using System.Web;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

public class clsRoster
{
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Returns an empty string when no row matches. When several rows match, the shift from the
    /// last one read wins.
    /// </summary>
    public static string GetShiftByPaycodeDate(string strPaycode, string strDate)
    {
        string strShiftStatus = "";

        string strSQL = "";

        SqlDataReader dr;

        strSQL = "Select Shift from tblTimeRegister where Paycode = '" + SqlText(strPaycode) + "' and DateOffice = '" + SqlText(strDate) + "'";
        dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
        while (dr.Read())
        {
            strShiftStatus = dr["Shift"].ToString();
        }
        dr.Close();
        dr.Dispose();
        GC.Collect();

        return strShiftStatus;
    }

    public static void UpdateShift(string strPaycode, string strDate, string strShiftCode, string isupdateFuture)
    {
        string strSQL = "";

        DateTime dt;
        string strDayOfWeek;
        DateTime dtEndDate;

        strSQL = "Update tblTimeRegister set Shift = '" + SqlText(strShiftCode) + "', ShiftAttended = '" + SqlText(strShiftCode) + "' where Paycode = '" + SqlText(strPaycode) + "' and DateOffice = '" + SqlText(strDate) + "'";
        DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
        // Only the code "OFF" marks the day as a weekly off (WO_Value 1). Any other shift code
        // clears it to 0.
        if (strShiftCode == "OFF")
        {
            strSQL = "Update tblTimeRegister set WO_Value = 1 where Paycode = '" + SqlText(strPaycode) + "' and DateOffice = '" + SqlText(strDate) + "'";
        }
        else
        {
            strSQL = "Update tblTimeRegister set WO_Value = 0 where Paycode = '" + SqlText(strPaycode) + "' and DateOffice = '" + SqlText(strDate) + "'";
        }
        DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);

        DataProcess.Process("N", strPaycode, strDate, strDate);

        // For example, a Tuesday input sets every Tuesday from that date through December 31 of
        // the same year. Only Shift and ShiftAttended are written for those days. WO_Value and
        // DataProcess are applied only to the original date.
        if (isupdateFuture == "Y")
        {
            dt = DateTime.Parse(strDate);
            strDayOfWeek = dt.DayOfWeek.ToString();
            dtEndDate = DateTime.Parse(dt.Year.ToString() + "-12-31");
            while (dt <= dtEndDate)
            {
                if (dt.DayOfWeek.ToString() == strDayOfWeek)
                {
                    strSQL = "Update tblTimeRegister set Shift = '" + SqlText(strShiftCode) + "', ShiftAttended = '" + SqlText(strShiftCode) + "' where Paycode = '" + SqlText(strPaycode) + "' and DateOffice = '" + dt.ToString("yyyy-MM-dd") + "'";
                    DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
                }

                dt = dt.AddDays(1);
            }
        }
    }

}
