using System;  
using System.Linq;  
using System.Web;  
using System.Web.UI;  
using System.Web.UI.WebControls;  
using System.Drawing.Imaging;  
using System.Data;  
using System.Data.SqlClient;  
using System.Configuration;  
  
  
public partial class Processing_BackDateProcessing : System.Web.UI.Page  
{  
    protected void Page_Load(object sender, EventArgs e)  
    {  
        if ((Page.IsPostBack == false) && (Session["UserPaycode"] == null))  
        {  
            Response.Redirect("~/Default.aspx", false);  
            return;  
        }  
  
        LoadMessage();  
    }  
  
    private void LoadMessage()
    {
        String strSelection = "Select * from tblGeneralMessage";
        SqlDataReader objDR = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSelection);
        if (objDR.HasRows)
        {
            while (objDR.Read())
            {
                txtMessage.Text = objDR[0].ToString();
            }
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {
        if (txtMessage.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please enter message.');", true);
            return;
        }

        String strSelection = "Delete from tblGeneralMessage; ";
        strSelection = strSelection + " Insert into tblGeneralMessage(Content) values(@Content)";
        using (SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
        {
            SqlCommand cmd = new SqlCommand(strSelection, cnn);
            cmd.Parameters.AddWithValue("@Content", txtMessage.Text);
            cnn.Open();
            cmd.ExecuteNonQuery();
        }
        Response.Redirect("~/MainPage/Main.aspx", false);
    }
    protected void btnDelete_Click(object sender, EventArgs e)
    {
        String strSelection = "Delete from tblGeneralMessage; ";
        DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strSelection);
        Response.Redirect("~/MainPage/Main.aspx", false);
    }
}  
