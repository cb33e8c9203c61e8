/*
 * Decides whether the customer database may be used, either from licence rows in a separate admin
 * database or from an encrypted licence setting. CheckDBSecurity first asks IsAdminDatabase
 * whether the admin database exists, then takes the customer database name from the connection
 * string, swaps in the admin database name and reads the matching company row to produce a status
 * code. Both checks write static fields on clsFunction that later code reads.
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
using System.DataAccessLayer;
/// <summary>
/// Summary description for DBSecurity
/// </summary>
public class DBSecurity
{
    /// <summary>
    /// Days left before EndDate, set only when CheckDBSecurity returns 3; static, so shared by all
    /// requests.
    /// </summary>
    public static int intBalaneDays;
    /// <summary>
    /// Returns 0 with no admin database or no matching row, 2 past EndDate, 3 within 15 days of it,
    /// 4 when Status is "H", else 1; only the first row read decides.
    /// </summary>
    public static int CheckDBSecurity()
    {
        int _return= 0;
        if (IsAdminDatabase() == 1)
        {
            string strConnection = ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString;
            string[] arrConnection = strConnection.Split(new char[] { ';' });

            // The second ';'-separated part of the connection string must hold the database
            // setting.
            string strDBName = arrConnection[1];
            // Drops the first 16 characters of that part, leaving the bare database name.
            strDBName = strDBName.Substring(16, strDBName.Length - 16);
            clsFunction.g_DataBaseName = strDBName;

            string strConnectionString = ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString.ToString().Replace("=" + strDBName, "=TAWebAdmin");
            string _string = "Select * from tblCompany where DBName = '" + strDBName + "'";
            System.Data.SqlClient.SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(strConnectionString, CommandType.Text, _string);
            if (!dr.HasRows)
            {
                return 0;
            }
            else
            {
                while (dr.Read())
                {
                    clsFunction.lngEmployeeNumber = long.Parse(dr["EmployeeNo"].ToString());

                    // The expiry test must run before the 15-day test, since any date past EndDate
                    // also passes that one.
                    if (DateTime.Now >= clsFunction.StringToDateddMMyyyy(dr["EndDate"].ToString()))
                    {
                        return 2;
                    }

                    if (DateTime.Now >= clsFunction.StringToDateddMMyyyy(dr["EndDate"].ToString()).AddDays(-15))
                    {
                        // Example: EndDate 10.4 days away is formatted "00" as "10", then parsed
                        // to 10.
                        intBalaneDays = int.Parse((clsFunction.StringToDateddMMyyyy(dr["EndDate"].ToString())- DateTime.Now).TotalDays.ToString("00"));
                        return 3;
                    }

                    if (dr["Status"].ToString().Trim() == "H")
                    {
                        clsFunction.g_IsHold = "Y";
                        return 4;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
        }
        return _return;
    }
     
    /// <summary>
    /// Decrypts the LK setting and splits it on '/'; parts 1, 2 and 3 are read as installation
    /// date, validity days and employee number. Returns 1 once installation date plus validity is
    /// before now, else 0; a string with fewer parts throws.
    /// </summary>
    public static int CheckKeySecurity()
    {
        int intReturn = 0;
        
        string _string = CryptorEngine.Decrypt(ConfigurationManager.AppSettings["LK"], true);
        DateTime dtIntallationDate;
         int intValidity;
        string[] arrInfo = _string.Split(new char[] { '/' });
        dtIntallationDate=DateTime.Parse(arrInfo[1].Trim());
        intValidity = int.Parse(arrInfo[2].Trim());            
         clsFunction.lngEmployeeNumber=long.Parse(arrInfo[3].Trim()); 

        if (dtIntallationDate.AddDays(intValidity)  < DateTime.Now)
        {
            intReturn = 1;
        }

            
        return intReturn;
    }

    #region Class Level Functions Defination
    /// <summary>
    /// Returns 1 when sysdatabases on the master connection lists the admin database, else 0.
    /// </summary>
    private static int IsAdminDatabase()
    {
        string strsql = "Select * from sysdatabases where Name = 'TAWebAdmin'";
        System.Data.SqlClient.SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["MasterDataConnectionString"].ConnectionString, CommandType.Text, strsql);
        if (!dr.HasRows)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }
    #endregion
}
