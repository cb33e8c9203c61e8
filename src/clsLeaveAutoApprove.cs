/*
 * Runs the automatic leave-approval and auto-reject passes over the tblAA approval rows and the
 * tblLA leave applications. UpdateAutoApproveLeave reads the settings once, then selects overdue
 * pending rows for each level and hands each one to UpdateAALeave or UpdateARLeave. UpdateAALeave
 * asks CheckAndUpdateForNextLevel whether a higher-level approver exists. If one does, a new
 * pending row is inserted and the request is forwarded. If none does, the leave is posted and
 * every approval row for the voucher is closed. IsFirstManualApproval reads a separate flag from
 * the same settings table.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

public class clsLeaveAutoApprove
{
    /// <summary>
    /// Doubles each apostrophe so the value can sit inside a single-quoted SQL literal built by
    /// string concatenation; null passes through as null.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Auto-approve runs before auto-reject. Level-1 rows approved or forwarded in the first pass
    /// no longer have IsAllowed 'P', so the reject query cannot pick them up.
    /// </summary>
    public static void UpdateAutoApproveLeave()
    {
        string IsAutoApprove = "N";
        int L1AA = 0;
        int L2AA = 0;
        int L3AA = 0;
        int L4AA = 0;
        string IsAutoReject = "N";
        int intAutoRejectDays = 0;

        SqlDataReader dr;
        SqlDataReader dr1;

        string strSQL = "";

        // If tblLeaveSetting has several rows, the values from the last row read win. If it has
        // none, the defaults above leave both passes switched off. Int32.Parse throws when a day
        // column is null or empty.
        dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblLeaveSetting");
        while (dr.Read())
        {
            IsAutoApprove = dr["IsAutoApproval"].ToString();
            L1AA = Int32.Parse(dr["L1AA"].ToString());
            L2AA = Int32.Parse(dr["L2AA"].ToString());
            L3AA = Int32.Parse(dr["L3AA"].ToString());
            L4AA = Int32.Parse(dr["L4AA"].ToString());
            IsAutoReject = dr["IsAutoReject"].ToString();
            intAutoRejectDays = Int32.Parse(dr["AutoRejectDays"].ToString());
        }
        dr.Close();
        dr.Dispose();
        GC.Collect();

        if (IsAutoApprove == "Y")
        {
            // Each level has its own waiting period. For example, with L2AA = 3, a level-2 row
            // still pending whose EntryDate is three or more days before today is auto-handled.
            // With a value of 0, every pending row at that level qualifies.
            for (int i = 1; i <= 4; i++)
            {
                if (i == 1)
                {
                    // The cutoff is sent as a yyyy-MM-dd literal, so only the date part of the
                    // current time matters.
                    strSQL = " Select * from tblAA where EntryDate <= '" + DateTime.Now.AddDays(-L1AA).ToString("yyyy-MM-dd") + "' and IsAllowed = 'P' and LLevel = 1 ";
                }

                if (i == 2)
                {
                    strSQL = " Select * from tblAA where EntryDate <= '" + DateTime.Now.AddDays(-L2AA).ToString("yyyy-MM-dd") + "' and IsAllowed = 'P' and LLevel = 2 ";
                }

                if (i == 3)
                {
                    strSQL = " Select * from tblAA where EntryDate <= '" + DateTime.Now.AddDays(-L3AA).ToString("yyyy-MM-dd") + "' and IsAllowed = 'P' and LLevel = 3 ";
                }

                if (i == 4)
                {
                    strSQL = " Select * from tblAA where EntryDate <= '" + DateTime.Now.AddDays(-L4AA).ToString("yyyy-MM-dd") + "' and IsAllowed = 'P' and LLevel = 4 ";
                }

                dr1 = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
                while (dr1.Read())
                {
                    // Each row is processed while the reader is still open, so UpdateAALeave's own
                    // queries and updates run alongside this open reader.
                    UpdateAALeave(dr1["Paycode"].ToString(), Int32.Parse(dr1["VNO"].ToString()), Int32.Parse(dr1["LLevel"].ToString()));
                }
                dr1.Close();
            }
        }

        // Auto-reject looks only at level-1 rows, using its own day count, so a request already
        // forwarded to a higher level is never auto-rejected.
        if (IsAutoReject == "Y")
        {
            for (int i = 1; i <= 1; i++)
            {
                if (i == 1)
                {
                    strSQL = " Select * from tblAA where EntryDate <= '" + DateTime.Now.AddDays(-intAutoRejectDays).ToString("yyyy-MM-dd") + "' and IsAllowed = 'P' and LLevel = 1 ";
                }

                dr1 = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
                while (dr1.Read())
                {
                    UpdateARLeave(dr1["Paycode"].ToString(), Int32.Parse(dr1["VNO"].ToString()), Int32.Parse(dr1["LLevel"].ToString()));
                }
                dr1.Close();
            }
        }
    }

    /// <summary>
    /// If no tblLA row matches, the dates default to today, the day status to Full Day and the
    /// leave field and remark to empty, and these defaults are passed on to UpdateLeave.
    /// </summary>
    public static void UpdateAALeave(string strPaycode, int intVoucherNo, int L_Level)
    {
        string strFromDate;
        string strToDate;
        string strLeaveField;
        string lvDayStatus;
        string strRemark;

        strFromDate = System.DateTime.Now.ToString("yyyy-MM-dd");
        strToDate = System.DateTime.Now.ToString("yyyy-MM-dd");
        strLeaveField = "";
        lvDayStatus = "Full Day";
        strRemark = "";

        SqlDataReader dr;

        string strSQL = "Select * from tblLA where Paycode = '" + SqlText(strPaycode) + "' and VNO = '" + intVoucherNo + "'";

        dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
        while (dr.Read())
        {
            strFromDate = clsFunction.StringToDateddMMyyyy(dr["FromDate"].ToString()).ToString("yyyy-MM-dd");
            strToDate = clsFunction.StringToDateddMMyyyy(dr["ToDate"].ToString()).ToString("yyyy-MM-dd");
            strLeaveField = dr["LeaveField"].ToString();
            // A LeaveValue other than "1" is treated as half a day: FSDay "F" means the first
            // half, and any other value means the second half.
            if (dr["LeaveValue"].ToString() != "1")
            {
                if (dr["FSDay"].ToString() == "F")
                {
                    lvDayStatus = "First Half";
                }
                else
                {
                    lvDayStatus = "Second Half";
                }
            }
            else
            {
                lvDayStatus = "Full Day";
            }
            strRemark = dr["Remark"].ToString();
        }
        dr.Close();

        // This call inserts the next-level pending row as a side effect when it returns 0. Any
        // other return value (for example, 5 when the next approver column is blank) leads to
        // final approval below.
        int RetValue = CheckAndUpdateForNextLevel(strPaycode, L_Level, intVoucherNo);

        if (RetValue == 0)
        {
            // Only the current level's row is closed. The new next-level row stays pending and can
            // be auto-handled in a later run once its own waiting period has passed.
            strSQL = "Update tblAA Set IsAllowed = 'Y',APRemark = 'Auto Forward' where paycode = '" + SqlText(strPaycode) + "' and VNO = '" + intVoucherNo + "' and LLevel = " + L_Level;
            DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
            strSQL = "Update tblLA Set LastAPRemark = 'Auto Forward' where paycode = '" + SqlText(strPaycode) + "' and VNO = '" + intVoucherNo + "'";
            DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
        }
        else
        {
            // The leave is posted through clsLeaveProcess first, then the application is marked
            // approved.
            clsLeaveProcess.UpdateLeave(strPaycode, strFromDate, strToDate, strLeaveField, clsLeaveProcess.GetLeaveCodeFromLeaveField(strLeaveField), lvDayStatus, intVoucherNo, strRemark);
            strSQL = "Update tblLA Set IsAllowed = 'Y',IsUpdate = 'N',LastAPRemark = 'Auto Approve' where paycode = '" + SqlText(strPaycode) + "' and VNO = '" + intVoucherNo + "'";
            DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);

            // This statement has no LLevel filter, so every approval row for this paycode and
            // voucher is set to 'Y'.
            strSQL = "Update tblAA Set IsAllowed = 'Y',APRemark = 'Auto Approve' where paycode = '" + SqlText(strPaycode) + "' and VNO = '" + intVoucherNo + "'";
            DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
        }
    }

    public static void UpdateARLeave(string strPaycode, int intVoucherNo, int L_Level)
    {
        string strFromDate;
        string strToDate;
        string strLeaveField;
        string lvDayStatus;

        strFromDate = System.DateTime.Now.ToString("yyyy-MM-dd");
        strToDate = System.DateTime.Now.ToString("yyyy-MM-dd");

        SqlDataReader dr;

        string strSQL = "Select * from tblLA where Paycode = '" + SqlText(strPaycode) + "' and VNO = '" + intVoucherNo + "'";

        dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
        while (dr.Read())
        {
            strFromDate = clsFunction.StringToDateddMMyyyy(dr["FromDate"].ToString()).ToString("yyyy-MM-dd");
            strToDate = clsFunction.StringToDateddMMyyyy(dr["ToDate"].ToString()).ToString("yyyy-MM-dd");
            strLeaveField = dr["LeaveField"].ToString();
            if (dr["LeaveValue"].ToString() != "1")
            {
                if (dr["FSDay"].ToString() == "F")
                {
                    lvDayStatus = "First Half";
                }
                else
                {
                    lvDayStatus = "Second Half";
                }
            }
            else
            {
                lvDayStatus = "Full Day";
            }
        }
        dr.Close();

        // Both the application and all of its approval rows for the voucher are marked 'N' with
        // the remark Auto Reject. No leave is posted.
        strSQL = "Update tblLA Set IsUpdate = 'N',IsAllowed = 'N' ,LastAPRemark = 'Auto Reject' where paycode = '" + SqlText(strPaycode) + "' and VNO = '" + intVoucherNo + "'";
        DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
        strSQL = "Update tblAA Set IsAllowed = 'N',APRemark = 'Auto Reject' where paycode = '" + SqlText(strPaycode) + "' and VNO = '" + intVoucherNo + "'";
        DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
    }

    /// <summary>
    /// The level above the given one picks the tblET column. For example, level 1 reads column l2.
    /// Returns 0 after inserting a pending row for that approver with today's EntryDate, 5 when the
    /// column is blank, and 2 when the paycode has no tblET row.
    /// </summary>
    public static int CheckAndUpdateForNextLevel(string strPaycode, int strL_Level, int VNO)
    {
        int intL_Level = strL_Level + 1;

        string strSQL = "Select l" + intL_Level + " from tblET where Paycode = '" + SqlText(strPaycode) + "'";

        SqlDataReader dr;

        dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
        if (dr.HasRows)
        {
            // HasRows guarantees the first Read succeeds, so the method returns from inside this
            // loop on the first row.
            while (dr.Read())
            {
                if (dr[0].ToString().Trim() == "") { dr.Close(); return 5; }
                // The new row copies the approver's paycode from the column just read and starts
                // with IsAPMail 'N'.
                DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Insert into tblAA(Paycode,VNo,LLevel,IsAllowed,APPaycode,IsAPMail,EntryDate) values('" + SqlText(strPaycode) + "'," + VNO + "," + intL_Level.ToString() + ",'P','" + SqlText(dr[0].ToString()) + "','N','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "')");
                dr.Close();
                return 0;
            }
        }
        else
        {
            dr.Close();
            return 2;
        }

        dr.Close();
        return 1;
    }

    /// <summary>
    /// Returns true only when the last settings row read has IsFMA exactly "Y". With no rows, the
    /// result is false.
    /// </summary>
    public static bool IsFirstManualApproval()
    {
        string nIsFMA = "N";

        SqlDataReader dr1;

        dr1 = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblLeaveSetting");
        while (dr1.Read())
        {
            nIsFMA = dr1["IsFMA"].ToString();
        }
        dr1.Close();
        dr1.Dispose();
        GC.Collect();

        if (nIsFMA == "Y")
        {
            return true;
        }

        return false;
    }
}
