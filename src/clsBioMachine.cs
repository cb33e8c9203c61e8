/*
 * Each public method builds an INSERT…SELECT from one device database into rawdata and passes it
 * to InsertRaw, which widens the dates to whole days and runs it; an empty card number copies
 * every card. The ZK source is wdms_db, joined from checkinout to userinfo. Both DTK models read
 * TAWebData.dbo.tblData and differ only in which serial-number list limits the rows.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using DBUtility;

/// <summary>
/// Copies the punches that the devices' own databases hold into rawdata, where DataProcess takes them in.
/// </summary>
public class clsBioMachine
{
    public static void insertZKDatainRaw(string fromDate, string toDate, string cardNo)
    {
        // The card number is the badge number from its second character on, at most eight
        // characters, so badge "012345678" gives "12345678"; the device serial goes into ID_No.
        string strSql = "Insert into rawdata(CardNo, OfficePunch, ID_No) Select substring(wdms_db.dbo.userinfo.badgenumber,2,8), wdms_db.dbo.checkinout.checkTime, wdms_db.dbo.checkinout.SN ";
        strSql += " from wdms_db.dbo.checkinout, wdms_db.dbo.userinfo ";
        strSql += " where wdms_db.dbo.userinfo.UserID = wdms_db.dbo.checkinout.UserID ";
        strSql += " and wdms_db.dbo.checkinout.checkTime between @FromPunch and @ToPunch ";
        // The serial list is pasted in as SQL text, so it must already be a parenthesised list;
        // the EPush list is used only when g_ZKSerialNumber is empty.
        strSql += " and wdms_db.dbo.checkinout.SN in " + (clsFunction.g_ZKSerialNumber != "" ? clsFunction.g_ZKSerialNumber : clsFunction.g_ZKSerialNumberEPush) + " ";
        if (cardNo != "")
        {
            strSql += " and substring(wdms_db.dbo.userinfo.badgenumber,2,8) = @CardNo ";
        }
        InsertRaw(strSql, fromDate, toDate, cardNo);
    }

    public static void insertDTK402DatainRaw(string fromDate, string toDate, string cardNo)
    {
        insertDTKDatainRaw(fromDate, toDate, cardNo, clsFunction.g_DTK402SerialNumber);
    }

    public static void insertDTK404DatainRaw(string fromDate, string toDate, string cardNo)
    {
        insertDTKDatainRaw(fromDate, toDate, cardNo, clsFunction.g_DTK404SerialNumber);
    }

    private static void insertDTKDatainRaw(string fromDate, string toDate, string cardNo, string serialNumber)
    {
        string strSql = "Insert into rawdata(CardNo, OfficePunch, ID_No) Select CardNo, OfficePunch, ID_NO from TAWebData.dbo.tblData ";
        strSql += " where OfficePunch between @FromPunch and @ToPunch ";
        strSql += " and TAWebData.dbo.tblData.SrNo in " + serialNumber + " ";
        if (cardNo != "")
        {
            strSql += " and CardNo = @CardNo ";
        }
        InsertRaw(strSql, fromDate, toDate, cardNo);
    }

    private static void InsertRaw(string strSql, string fromDate, string toDate, string cardNo)
    {
        // A day D runs from D 00:00:00 to D 23:59:59. @CardNo is always passed, even when the
        // query does not use it. Nothing skips punches that are already in rawdata, so copying the
        // same range twice copies them twice.
        DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSql,
            new SqlParameter("@FromPunch", fromDate + " 00:00:00"),
            new SqlParameter("@ToPunch", toDate + " 23:59:59"),
            new SqlParameter("@CardNo", cardNo));
    }
}
