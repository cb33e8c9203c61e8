/*
 * Moves a travel advance through a chain of up to three approvers. A decision at one level is
 * stamped on that level's tblATA row. A rejection marks the whole request in tblTA as not
 * approved. An acceptance either opens a pending row for the next approver or, when there is none,
 * approves the request. Approver paycodes and the IsTravelToHOD setting are read from
 * tblLeaveSetting.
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

public class clsTravel
{

    private static string SqlQuote(string value)
    {
        return value == null ? value : value.Replace("'", "''");
    }

    /// <summary>
    /// Only the exact statuses "Reject" and "Accept" change anything; any other value leaves both
    /// tables untouched.
    /// </summary>
    public static void InsertandUpdateForNextLevelTravelAdvance(string strPaycode, int intVNo,int ALevel, string ApplicationStatus)
    {
        string strQuery = "";
        string strNextLevel;

        if (ApplicationStatus == "Reject")
        {
            strQuery = " Update tblATA set IsAllowed = 'N', ActionDate = '" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +
                       "' where Paycode = '" + SqlQuote(strPaycode) + "' and VNO = " + intVNo + " and ALevel = " + ALevel + "";
            DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);

            strQuery = " Update tblTA set IsApprove = 'N' where Paycode = '" + SqlQuote(strPaycode) + "' and VNO = " + intVNo + " ";
            DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        }
        // ActionDate records the full time of the decision, while EntryDate on a new row below
        // records only the date.
        if (ApplicationStatus == "Accept")
        {
            strQuery = " Update tblATA set IsAllowed = 'Y', ActionDate = '" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") +
                       "' where Paycode = '" + SqlQuote(strPaycode) + "' and VNO = " + intVNo + " and ALevel = " + ALevel + "";
            DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);

            strNextLevel = GetNextLevelForTraval(strPaycode, ALevel,intVNo);
            // An empty result means no approver follows this level, so the acceptance completes
            // the request.
            if (strNextLevel == "")
            {
                strQuery = " Update tblTA set IsApprove = 'Y' where Paycode = '" + SqlQuote(strPaycode) + "' and VNO = " + intVNo + " ";
                DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
                return;
            }

            // The next approver's row gets the next level number and IsAllowed 'P'. For example,
            // accepting at level 1 reads PTPaycode1 and inserts a level-2 row for that paycode.
            ALevel = (ALevel + 1);
            strQuery = " Insert into tblATA(Paycode, Vno, ALevel, IsAllowed, APPaycode, EntryDate) values('" + SqlQuote(strPaycode) + "'," +
                       "" + intVNo + "," + ALevel + ",'P','" + SqlQuote(strNextLevel) + "','" + System.DateTime.Now.ToString("yyyy-MM-dd") + "') ";
            DBLayer.ExecuteNonQuery(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
            
        }
    }

    /// <summary>
    /// Levels 3 and above have no successor. Below that, the approver is read from column PTPaycode
    /// plus the level number. If several rows hold a value, the last non-empty one is returned; if
    /// none do, the result is "".
    /// </summary>
    public static string GetNextLevelForTraval(string strPaycode, int strL_Level,int VNO)
    {
        if (strL_Level >= 3)
        {
            return "";
        }
        string strReturn = "";

        string strQuery = "Select PTPaycode" + strL_Level + " from tblLeaveSetting ";

        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                if (dr[0].ToString().Trim()!="")
                {
                    strReturn = dr[0].ToString().Trim();
                }
            }
        }
        dr.Close();
        dr.Dispose();
        return strReturn;
    }

    /// <summary>
    /// Returns the last non-empty IsTravelToHOD value in tblLeaveSetting, or "" when there is no
    /// row or every value is blank.
    /// </summary>
    public static string GetIsTravelToHOD()
    {
        string strRetutn = "";
        string strQuery = "Select IsTravelToHOD from tblLeaveSetting";
        SqlDataReader dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        if (dr.HasRows)
        {
            while (dr.Read())
            {
                if (dr[0].ToString().Trim() != "")
                {
                    strRetutn = dr[0].ToString().Trim();
                }
            }
        }
        dr.Close();
        dr.Dispose();
        return strRetutn;
    }
}
