/*
 * Start page after login. On the first load it sends visitors with no UserPaycode in session back
 * to the start page. Otherwise, unless the SoftwareMode app setting is Integration, it copies
 * system-wide values from the database into static fields of clsFunction for other pages to read.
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
public partial class MainPage_Main : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Session["UserPaycode"] == null)
            {
                // Passing false lets the rest of the request run instead of ending it at once; the
                // else branch below is what keeps the settings code from running for a visitor who
                // is not logged in.
                Response.Redirect("~/Default.aspx", false);
            }
            else
            {
                if (System.Configuration.ConfigurationManager.AppSettings["SoftwareMode"] == "Integration")
                {
                    UpdateDataBase();
                }
                else
                {
                    LoadDefaultSetting();
                }
            }
        }
    }

    private void UpdateDataBase()
    {
    }

    private void LoadDefaultSetting()
    {
        string sql = "Select * from tblSystemPolicy";
        SqlDataReader dr = DBUtility.DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sql);
        // If tblSystemPolicy has several rows, the last one read sets the LeaveYear value; with no
        // rows the static field keeps whatever it held before.
        while (dr.Read())
        {
            clsFunction.g_FinencialYear = (dr["LeaveYear"].ToString());
        }
        dr.Close();
        sql = "Select * from tblLeaveSetting";
        dr = DBUtility.DBLayer.ExecuteReader(System.Configuration.ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, sql);
        // The same rule applies here: the four PTPaycode columns of the last row read are kept.
        while (dr.Read())
        {
            clsFunction.T_PPaycode1 = (dr["PTPaycode1"].ToString());
            clsFunction.T_PPaycode2 = (dr["PTPaycode2"].ToString());
            clsFunction.T_PPaycode3 = (dr["PTPaycode3"].ToString());
            clsFunction.T_PPaycode4 = (dr["PTPaycode4"].ToString());
        }
        dr.Close();
    }
}
