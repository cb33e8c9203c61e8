/*
 * Login page. On load it shows the configured software name and a message read from
 * tblGeneralMessage. On the button click it checks the name and password against tblUser first,
 * then against employee rows joined with tblET. A match fills the session keys that later pages
 * read, such as UserPaycode, which the leave page checks. It then calls the leave auto-approve
 * update and redirects to the main page. If both lookups fail, an alert is shown and no session
 * key is set.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Runtime.InteropServices;
using System.Data.SqlClient;

public partial class MainPage_Login : System.Web.UI.Page
{
    private string IsValidate = "N";
    public MainPage_Login() { }

    [DllImport("C:\\Lib\\Rockey2.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern int RY2_Find();
    [DllImport("C:\\Lib\\Rockey2.dll", EntryPoint = "RY2_Open", CallingConvention = CallingConvention.StdCall)]
    private static extern int RY2_Open(int mode, int uid, ref int hid);
    [DllImport("C:\\Lib\\Rockey2.dll", EntryPoint = "RY2_Close", CallingConvention = CallingConvention.StdCall)]
    private static extern void RY2_Close(int handle);
    [DllImport("C:\\Lib\\Rockey2.dll", EntryPoint = "RY2_GenUID", CallingConvention = CallingConvention.StdCall)]
    private static extern int RY2_GenUID(int handle, ref int uid, String seed, int isProtect);
    [DllImport("C:\\Lib\\Rockey2.dll", EntryPoint = "RY2_Read", CallingConvention = CallingConvention.StdCall)]
    private static extern int RY2_Read(int handle, int block_index, String buffer512);
    [DllImport("C:\\Lib\\Rockey2.dll", EntryPoint = "RY2_Write", CallingConvention = CallingConvention.StdCall)]
    private static extern int RY2_Write(int handle, int block_index, String buffer512);

    protected void Page_Load(object sender, EventArgs e)
    {
        // AppSettings returns null for a missing key, so ToString throws if SoftwareName is not
        // configured.
        lblSoftwareName.Text = ConfigurationManager.AppSettings["SoftwareName"].ToString();

        string strSQL;

        strSQL = "Select * from tblGeneralMessage";
        SqlDataReader reader = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
        if (reader.HasRows)
        {
            // Each row overwrites TextBox1, so with several rows the last one read is shown, taken
            // from its first column.
            while (reader.Read())
            {
                TextBox1.Text = reader[0].ToString();
            }
        }
        // Closing the reader also closes its connection, because DBLayer opened it with
        // CloseConnection.
        reader.Close();

    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        string strCon = ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString;
        // The user name is trimmed but the password is passed exactly as typed, so leading or
        // trailing spaces in the password count.
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(strCon, CommandType.Text, "Select * from tblUser where User_R = @User and Password = @Password", new SqlParameter("@User", txtUserName.Text.Trim()), new SqlParameter("@Password", txtPassword.Text));
        if (dr.Read())
        {
            Session["UserPaycode"] = dr["User_R"].ToString();
            // Only an exact, case-sensitive "A" gives the Admin role and the ALL scope. Any other
            // type becomes Department Head with its own lists.
            if (dr["UserType"].ToString() == "A")
            {
                Session["LoginType"] = "Admin";
                Session["AuthDept"] = "ALL";
                Session["AuthComp"] = "ALL";
            }
            else
            {
                Session["LoginType"] = "Department Head";
                // Database NULLs arrive as "" through ToString, and QuotedList turns that into an
                // empty scope.
                Session["AuthDept"] = QuotedList(dr["Auth_Dept"].ToString());
                Session["AuthComp"] = QuotedList(dr["Auth_Comp"].ToString());
            }
            Session["IsLevelHead"] = "N";
            Session["LevelHeadUnderPaycode"] = "";
            Session["LevelHeadUnderPaycodeForRoster"] = "";
        }
        else
        {
            // The first reader must be closed before dr is reassigned, otherwise its connection is
            // never released.
            dr.Close();
            // The inner join means an employee can log in only if a tblET row exists for the same
            // paycode.
            dr = DBUtility.DBLayer.ExecuteReader(strCon, CommandType.Text, "Select tblEmployee.Paycode, tblET.IsLevelHead from tblEmployee, tblET where tblEmployee.Paycode = tblET.Paycode and tblEmployee.Paycode = @User and tblEmployee.WebPassword = @Password", new SqlParameter("@User", txtUserName.Text.Trim()), new SqlParameter("@Password", txtPassword.Text));
            if (!dr.Read())
            {
                dr.Close();
                // Returns before any session key is written, so a failed login leaves the session
                // as it was.
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Invalid User Name or Password.');", true);
                return;
            }
            string strPaycode = dr["Paycode"].ToString();
            Session["UserPaycode"] = strPaycode;
            Session["LoginType"] = "Employee";
            Session["AuthDept"] = "";
            Session["AuthComp"] = "";
            // Only an exact "Y" builds the two paycode lists through clsPaycodeTree. Otherwise
            // they are empty strings.
            if (dr["IsLevelHead"].ToString() == "Y")
            {
                Session["IsLevelHead"] = "Y";
                Session["LevelHeadUnderPaycode"] = clsPaycodeTree.GetPaycodeTree(strPaycode);
                Session["LevelHeadUnderPaycodeForRoster"] = clsPaycodeTree.GetPaycodeUnderHeadForRoster(strPaycode);
            }
            else
            {
                Session["IsLevelHead"] = "N";
                Session["LevelHeadUnderPaycode"] = "";
                Session["LevelHeadUnderPaycodeForRoster"] = "";
            }
        }
        dr.Close();
        clsLeaveAutoApprove.UpdateAutoApproveLeave();
        // Passing false lets the request finish normally instead of ending it with a thread abort,
        // and the browser still receives the redirect.
        Response.Redirect("~/MainPage/Main.aspx", false);
        
        
    }

    // Auth_Dept and Auth_Comp are stored as D01,D02; the pages put the list inside in (...).
    private string QuotedList(string strCodes)
    {
        // A blank or whitespace-only list returns "" rather than a lone pair of quotes.
        if (strCodes.Trim() == "")
        {
            return "";
        }
        // Quotes are doubled before commas become quote-comma-quote, so the added quotes are not
        // doubled. Trace: "A1,O'K" becomes "A1,O''K", then "A1','O''K", then "'A1','O''K'". Spaces
        // after commas are kept, so "A1, B2" becomes "'A1',' B2'".
        return "'" + strCodes.Trim().Replace("'", "''").Replace(",", "','") + "'";
    }
}
