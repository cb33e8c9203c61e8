/*
 * Reports whether any record still refers to a given code of the chosen kind.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using DBUtility;
using System.Data.SqlClient;

public class clsProjectFunction
{
    private static string SqlQuote(string value)
    {
        return value == null ? value : value.Replace("'", "''");
    }

	/// <summary>
	/// The strCodeFor key is matched case-sensitively against the spellings below, including
	/// "Catagory". Shift codes are checked in tblEmployeeShiftMaster; every other kind is checked
	/// in tblEmployee. The result is true if at least one matching row exists.
	/// </summary>
	public static bool isEmployeeAssigned(string strCodeFor,string strCode)
	{
        bool blnIsAssigned = false;
        string strQuery = "";
        SqlDataReader dr = null;
        switch (strCodeFor)
        {
            case "Company":
                strQuery = "Select * from tblEmployee where CompanyCode = '" + SqlQuote(strCode) + "'";
                break;
            case "Department":
                strQuery = "Select * from tblEmployee where DepartmentCode = '" + SqlQuote(strCode) + "'";
                break;
            case "Catagory":
                strQuery = "Select * from tblEmployee where CAT = '" + SqlQuote(strCode) + "'";
                break;
            case "Shift":
                strQuery = "Select * from tblEmployeeShiftMaster where Shift = '" + SqlQuote(strCode) + "'";
                break;
            case "Grade":
                strQuery = "Select * from tblEmployee where GradeCode = '" + SqlQuote(strCode) + "'";
                break;
            case "Division":
                strQuery = "Select * from tblEmployee where DivisionCode = '" + SqlQuote(strCode) + "'";
                break;
        }


        dr = DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strQuery);
        if (dr.HasRows)
        {
            blnIsAssigned = true;
        }
        else
        {

            blnIsAssigned = false;
        }
        dr.Close();
        dr.Dispose();

		return blnIsAssigned;
	}
}
