/*
 * Reads single values from the customer database, building the SQL for a lookup kind named by a
 * string, and works out time in and out of the office from one day's raw punches. Every query runs
 * on CustomerDataConnectionString through DBUtility.DBLayer.ExecuteReader. Values placed inside
 * quotes go through SqlText first. The date and the punch times are parsed by
 * clsFunction.StringToDateddMMyyyy, so they must follow its dd/MM/yyyy HH:mm:ss layout.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.DataAccessLayer;
using System.Net.Mail;

/// <summary>
/// Summary description for clsGetData
/// </summary>
public class clsGetData
{
    /// <summary>
    /// Doubles each single quote so the value can sit inside a quoted SQL literal: a'b becomes
    /// a''b, and null stays null.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Returns the first column of the last matching row, or "" when no row matches; a null
    /// strSearch throws at Trim.
    /// </summary>
    public static string getName(string strSearch, string i_strCalling)
    {
        string _string = "";
        strSearch = SqlText(strSearch.Trim());

        switch (i_strCalling)
        {
            case "Company":
                _string = "Select CompanyName from tblCompany Where CompanyCode = '" + strSearch + "'";
                break;
            case "Department":
                _string = "Select DepartmentName from tblDepartment Where DepartmentCode = '" + strSearch + "'";
                break;
            case "Section":
                _string = "Select DivisionName from tblDivision Where DivisionCode = '" + strSearch + "'";
                break;
            case "Grade":
                _string = "Select GradeName from tblGrade Where GradeCode = '" + strSearch + "'";
                break;
            case "Category":
                _string = "Select CatagoryName from tblCatagory Where CAT = '" + strSearch + "'";
                break;
            case "Employee":
                _string = "Select EmpName from tblEmployee Where Paycode = '" + strSearch + "'";
                break;
            case "CardToPaycode":
                _string = "Select Paycode from tblEmployee Where PresentCardNo = '" + strSearch + "'";
                break;
        }
        string _name = "";

        System.Data.SqlClient.SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, _string);
        while (dr.Read())
        {
            _name = dr[0].ToString();
        }
        dr.Close();
        dr.Dispose();
        GC.Collect();
        return _name;
    }

    /// <summary>
    /// Returns the first column of the first row, closing the reader before it returns, or "" when
    /// no row matches.
    /// </summary>
    public static string getShiftDetail(string strSearch, string i_strCalling)
    {
        string _string = "";
        strSearch = SqlText(strSearch.Trim());

        switch (i_strCalling)
        {
            case "StartTime":
                _string = "Select StartTime from tblShiftMaster Where Shift = '" + strSearch + "'";
                break;
            case "EndTime":
                _string = "Select EndTime from tblShiftMaster Where Shift = '" + strSearch + "'";
                break;
            case "LStartTime":
                _string = "Select LunchTime from tblShiftMaster Where Shift = '" + strSearch + "'";
                break;
            case "LEndTime":
                _string = "Select LunchEndTime from tblShiftMaster Where Shift = '" + strSearch + "'";
                break;
            case "ShiftDuration":
                _string = "Select ShiftDuration from tblShiftMaster Where Shift = '" + strSearch + "'";
                break;
            case "LDuration":
                _string = "Select LunchDuration from tblShiftMaster Where Shift = '" + strSearch + "'";
                break;
        } 

        System.Data.SqlClient.SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, _string);
        while (dr.Read())
        {
            _string = dr[0].ToString();
            dr.Close();
            return _string;
        }
        dr.Close();
        return "";
    }

    /// <summary>
    /// Runs the caller's SQL unchanged, so the caller must escape its own values. Expects an int in
    /// the first column, as from COUNT(*), and returns the last row's value, or 0 when there are no
    /// rows.
    /// </summary>
    public static int GetDataCount(string strQuery)
    {
        int _results=0;

        System.Data.SqlClient.SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        while (dr.Read())
        {
            _results = dr.GetInt32(0);
        }
        dr.Close();
        return _results;
    }

    /// <summary>
    /// strLeaveInfo picks the column to read. _string is reset after the query so that no match
    /// returns "" rather than the SQL text.
    /// </summary>
    public static string GetLeaveDetail(string strLeaveField, string strLeaveInfo)
    {
        string _string = "";
        strLeaveField = SqlText(strLeaveField);
        switch (strLeaveInfo)
        {
            case "LeaveCode":
                _string = "Select LeaveCode from tblLeaveMaster Where LeaveField = '" + strLeaveField + "'";
                break;
            case "LeaveDescription":
                _string = "Select LeaveDescription from tblLeaveMaster Where LeaveField = '" + strLeaveField + "'";
                break;
        }

        System.Data.SqlClient.SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, _string);
        _string = "";
        while (dr.Read())
        {
            _string = dr[0].ToString();
        }
        dr.Close();
        dr.Dispose();
        return _string;
    }

    /// <summary>
    /// Pairs the day's punches in time order, 1st with 2nd and 3rd with 4th, and sums the minutes
    /// within each pair; an unpaired last punch adds nothing. Example: 09:00, 13:00, 14:00 and
    /// 18:00 give 240 + 240 = 480 minutes, "08:00".
    /// </summary>
    public static string GetInDuration(string strPaycode, string strDate)
    {
        string strDuration= "00:00";
        string _string = "";

        DateTime intTime = DateTime.Now;
        double intDuration=0;
        int intVar = 1;
        // Covers 00:00:00 to 23:59:59 of strDate; ordering by OfficePunch makes the pairs follow
        // time.
        _string = "Select * from MachineRawPunch where Paycode = '" + SqlText(strPaycode) + "' and OfficePunch Between '" + clsFunction.StringToDateddMMyyyy(strDate).ToString("yyyy-MM-dd 00:00:00") + "' and '" + clsFunction.StringToDateddMMyyyy(strDate).ToString("yyyy-MM-dd 23:59:59") + "' Order by OfficePunch";
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, _string);
        while (dr.Read())
        {
          if(intVar ==1)
          {
              intTime = clsFunction.StringToDateddMMyyyy(dr["OfficePunch"].ToString());
              intVar = 2;
          }
          else if(intVar == 2)
          {
              intDuration = intDuration + (clsFunction.StringToDateddMMyyyy(dr["OfficePunch"].ToString()) - intTime).TotalMinutes;
              intVar = 1;
          }
        }
        dr.Close();
        dr.Dispose();
        GC.Collect();

        TimeSpan time = TimeSpan.FromMinutes(intDuration);
        // TotalHours keeps hours past 24 instead of wrapping them into days.
        int hours = (int)time.TotalHours;
        int minutes = time.Minutes;
            
        strDuration = hours.ToString("00") + ":" + minutes.ToString("00");
                
        return strDuration;
    }
    
    /// <summary>
    /// Sums the gaps between pairs: the first punch only opens the day, each later out punch is
    /// held, and the next in punch closes the gap. Example: 09:00, 13:00, 14:00 and 18:00 add only
    /// 13:00 to 14:00, giving "01:00".
    /// </summary>
    public static string GetOutDuration(string strPaycode, string strDate)
    {
        string strDuration = "00:00";
        string _string = "";
        DateTime intTime = DateTime.Now;
        double intDuration = 0;
        int intVar = 1;
        _string = "Select * from MachineRawPunch where Paycode = '" + SqlText(strPaycode) + "' and OfficePunch Between '" + clsFunction.StringToDateddMMyyyy(strDate).ToString("yyyy-MM-dd 00:00:00") + "' and '" + clsFunction.StringToDateddMMyyyy(strDate).ToString("yyyy-MM-dd 23:59:59") + "' Order by OfficePunch";
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, _string);
        while (dr.Read())
        {
            if (intVar == 1)
            {
                intTime = clsFunction.StringToDateddMMyyyy(dr["OfficePunch"].ToString());
                intVar = 2;
            }
            else if (intVar == 2)
            {
                intTime = clsFunction.StringToDateddMMyyyy(dr["OfficePunch"].ToString());
                intVar = 3;
            }
            else
            {
                intDuration = intDuration + (clsFunction.StringToDateddMMyyyy(dr["OfficePunch"].ToString()) - intTime).TotalMinutes;
                intVar = 2;
            }
        }
        dr.Close();
        dr.Dispose();
        GC.Collect();

        TimeSpan time = TimeSpan.FromMinutes(intDuration);
        int hours = (int)time.TotalHours;
        int minutes = time.Minutes;

        strDuration = hours.ToString("00") + ":" + minutes.ToString("00");

        return strDuration;
    }
}
