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
        lblSoftwareName.Text = ConfigurationManager.AppSettings["SoftwareName"].ToString();

        string strSQL;

        strSQL = "Select * from tblGeneralMessage";
        SqlDataReader reader = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSQL);
        if (reader.HasRows)
        {
            while (reader.Read())
            {
                TextBox1.Text = reader[0].ToString();
            }
        }

    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        
        Response.Redirect("~/MainPage/Main.aspx", false);
        
        
    }
}
