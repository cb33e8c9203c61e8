/*
 * Expands a head paycode into the set of paycodes beneath it, returned as a quoted,
 * comma-separated list in parentheses. GetPaycodeTree drops and recreates a scratch table, seeds
 * it with the head, and calls ProcessTree. ProcessTree and GetPaycodeUnderHead add each reporting
 * paycode with IsProcess 'N'. ProcessSubTree then expands every 'N' row until none remain. The
 * list is read from the table, and the table is dropped afterwards. All of these methods depend on
 * strTableName having been set by GetPaycodeTree on the same thread first, except
 * GetPaycodeUnderHeadForRoster, which queries tblET directly.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DBUtility;



/// <summary>
/// Resolves the reporting tree under a head paycode by using a scratch table named after that
/// paycode and the request's thread. The table name lives in a per-thread static field that every
/// method here reads, so two requests building trees at once each keep their own.
/// </summary>
public class clsPaycodeTree
{
    public static int intCallProcess = 0;
    [ThreadStatic]
    public static string strTableName = "";

    /// <summary>
    /// Doubles single quotes so the value can sit inside a T-SQL string literal, so O'Neil becomes
    /// O''Neil; a null passes through unchanged.
    /// </summary>
    private static string SqlQuote(string value)
    {
        return value == null ? value : value.Replace("'", "''");
    }

    /// <summary>
    /// Wraps the value as a bracketed T-SQL identifier, doubling any closing bracket inside it.
    /// </summary>
    private static string SqlName(string value)
    {
        return "[" + (value ?? "").Replace("]", "]]") + "]";
    }

    public static string  GetPaycodeTree (string iPaycode )
	{
        
        // For example, paycode E01 on thread 12 gives the table tblTempE01_12.
        strTableName = "tblTemp" + iPaycode + "_" + System.Threading.Thread.CurrentThread.ManagedThreadId;

        string strQuery = "";
        string strReturnValue = "";

		 // Drops any table left with this name by an earlier call for the same paycode on this
		 // thread, because the Create Table below would otherwise fail.
		 strQuery = "IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = N'" + SqlQuote(strTableName) + "') " +
                        " BEGIN  Drop table " + SqlName(strTableName) + " END";
         DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);

         // The primary key on Paycode lets each paycode be stored only once; later inserts of a
         // code already present fail inside InsertPaycode and are ignored.
         strQuery = "Create Table " + SqlName(strTableName) + " ( Paycode nvarchar(10) not null ," +
                    "IsProcess char(1) PRIMARY KEY (Paycode))  " ;
         DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);

         //Insert Paycode and mark that it's Process
         InsertPaycode(iPaycode, "Y"); 

        //Go To Process Tree
         ProcessTree(iPaycode, "Y");

        //finally Building String
         SqlDataReader dr = null;
         // Each row adds a quoted code and a comma, and the trailing comma is then cut off. For
         // example, rows E01 and E05 give ('E01','E05').
         strReturnValue = "(";
        strQuery = "Select * from " + SqlName(strTableName);
        dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        while (dr.Read())
        {
            strReturnValue = strReturnValue + "'" + SqlQuote(dr[0].ToString()) + "',";
        }
        dr.Close();
        dr.Dispose();
        GC.Collect();
        strReturnValue = strReturnValue.Substring(0, strReturnValue.Length - 1);
        strReturnValue += ")";

		 strQuery = "IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = N'" + SqlQuote(strTableName) + "') " +
                        " BEGIN  Drop table " + SqlName(strTableName) + " END";

         DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);

        return strReturnValue;
	}

    /// <summary>
    /// Marks iPaycode as expanded, then adds the paycodes that report to it at levels 6 down to 1.
    /// Only the top-level call passes "Y"; the calls made from ProcessSubTree pass "N", so the
    /// sweep over pending codes is driven by ProcessSubTree alone.
    /// </summary>
    public static void ProcessTree(string iPaycode, string IsPST)
    {
        //First Mark that Paycode is Process
        UpdateProcess(iPaycode);

        //Check From Level 6 to Level 1
        for (int levelpc = 6; levelpc >= 1; levelpc--)
        {
            //Get Paycode Under Head of this Level
            GetPaycodeUnderHead(levelpc, iPaycode);
        }
        if (IsPST == "Y")
        {
            //Go To Process Sub Tree
            ProcessSubTree();
        }
    }
    /// <summary>
    /// Expands every row still marked 'N', then calls itself again to pick up codes added during
    /// that pass. It stops when a query finds no 'N' rows. A code marked 'Y' never returns to 'N',
    /// because inserting it again fails on the key.
    /// </summary>
    public static void ProcessSubTree()
    {
        string strReturnValue = "";
        string strQuery = "";

        //Query for getting unprocessed Paycode
        strQuery = "Select * from " + SqlName(strTableName) + " where IsProcess = 'N'";

        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        if (dr.HasRows)
        {
            // The codes are first gathered into a string, so the reader is closed before
            // ProcessTree runs its own queries against the same table.
            while (dr.Read())
            {
                //Build Unprocessed Paycode String
                strReturnValue = strReturnValue + ","+ dr[0].ToString().Trim();
            }
        }
        else
        {
            dr.Close();
            dr.Dispose();
            GC.Collect();
            return; //No Data going back to upper function.
        }
        dr.Close();
        dr.Dispose();
        GC.Collect();

        //Checking if Unprocssed Paycode exists.
        if (strReturnValue != "")
        {
            // The string starts with a comma, so the first split element is empty and is skipped
            // below.
            string[] lstrPaycodeSplit = strReturnValue.Split(',');
            for (int intCtr = 0; intCtr < lstrPaycodeSplit.Length; intCtr++)
            {
                if (lstrPaycodeSplit[intCtr] != "")
                {
                    //Process Unprocessed Paycode.
                    ProcessTree(lstrPaycodeSplit[intCtr].Trim(), "N");
                }
            }
            //Checking for fresh unprocess Paycodes.
            ProcessSubTree();
        }
    }
    /// <summary>
    /// At level 3 with head E01 this runs Select L2 from tblET where L3 = 'E01'. At level 1 it
    /// selects the Paycode column itself.
    /// </summary>
    public static void GetPaycodeUnderHead(int lLevel, string iPaycode)
    {
        string strQuery = "";
        SqlDataReader dr = null;
        if ((lLevel - 1) == 0)
        {
            strQuery = "Select Paycode from tblET where L" + lLevel + " = '" + SqlQuote(iPaycode) + "'";
        }
        else
        {
            strQuery = "Select L" + (lLevel - 1).ToString() + " from tblET where L" + lLevel + " = '" + SqlQuote(iPaycode) + "'";
        }


        dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        while (dr.Read())
        {
            //Insert Paycode is not Process; an empty level column names no one
            if (dr[0].ToString().Trim() != "")
            {
                InsertPaycode(dr[0].ToString().Trim(), "N");
            }
        }
        dr.Close();
        dr.Dispose();
    }


    /// <summary>
    /// Any failure is swallowed, including the key violation when the paycode is already in the
    /// table, so its existing IsProcess value stays as it was.
    /// </summary>
    public static void InsertPaycode(string Paycode,string strIsProcess)
    {
        string strQuery = "";
        try
        {
            strQuery = "Insert into " + SqlName(strTableName) + " (Paycode,IsProcess) values('" + SqlQuote(Paycode) + "','" + SqlQuote(strIsProcess) + "') ";
            DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        }
        catch (Exception ex)
        {
            //Do Nothing
        }
    }

    public static void UpdateProcess(string Paycode)
    {
        string strQuery = "";
        strQuery = "Update " + SqlName(strTableName) + " set IsProcess = 'Y' where Paycode = '" + SqlQuote(Paycode) + "' ";
        DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
    }

    /// <summary>
    /// lLevel is fixed at 1, so only the first branch runs. It lists the direct level-1 reports
    /// that are not level heads, then appends the head itself. With no matching rows, E01 gives
    /// ('E01').
    /// </summary>
    public static string GetPaycodeUnderHeadForRoster(string iPaycode)
    {
        int lLevel = 1;
        string strQuery = "";
        string strResult = "(";

        SqlDataReader dr = null;
        if ((lLevel - 1) == 0)
        {
            strQuery = "Select Paycode from tblET where L" + lLevel + " = '" + SqlQuote(iPaycode) + "' and IsLevelHead = 'N'";
        }
        else
        {
            strQuery = "Select L" + (lLevel - 1).ToString() + " from tblET where L" + lLevel + " = '" + SqlQuote(iPaycode) + "'";
        }

        dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        while (dr.Read())
        {
            strResult = strResult + "'" + SqlQuote(dr[0].ToString()) + "',";
        }
        dr.Close();
        dr.Dispose();
        strResult = strResult + "'" + SqlQuote(iPaycode) + "'";
        strResult += ")";

        return strResult ;
    }
}
