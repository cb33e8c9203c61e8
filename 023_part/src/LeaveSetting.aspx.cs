using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Administration_LeaveSetting : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Declarations

    protected ScriptManager ScriptManager1;
    protected CheckBox chkAutoApproval;
    protected CheckBox chkAutoReject;
    protected Button btnApply;
    protected TextBox txtL1AA;
    protected AjaxControlToolkit.MaskedEditExtender txtL1AA_MaskedEditExtender;
    protected TextBox txtL2AA;
    protected AjaxControlToolkit.MaskedEditExtender txtL2AA_MaskedEditExtender;
    protected TextBox txtL3AA;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender2;
    protected TextBox txtL4AA;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender3;
    protected TextBox txtAutoRejectLeaveDays;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender4;
    protected CheckBox chkFirstManualApproval;
    protected Panel Panel12;
    protected CheckBox chkTravelModule;
    protected TextBox txtL1TAR;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender5;
    protected AjaxControlToolkit.MaskedEditExtender MaskedEditExtender6;
    protected TextBox txtL2TAR;
    protected TextBox txtPTPaycode1;
    protected TextBox txtPTPaycode2;
    protected TextBox txtPTPaycode3;
    protected TextBox txtPTPaycode4;
    protected CheckBox chkTravelSendtoHOD;
    protected Panel Panel13;

    #endregion

    #region Properties
    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected ASP.global_asax ApplicationInstance
    {
        get { return (ASP.global_asax)this.Context.ApplicationInstance; }
    }

    #endregion

    #region Events

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            if (Session["UserPaycode"] == null)
            {
                Response.Redirect("~/Default.aspx",false);
                return;
            }

            loadData();
        }
    }

    private void loadData()
    {
        string strsql = "Select * from tblLeaveSetting";
        SqlDataReader Dr;
        Dr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strsql);
        while (Dr.Read())
        {
            chkAutoApproval.Checked = Dr["IsAutoApproval"].ToString() == "Y" ? true : false;
            txtL1AA.Text = Dr["L1AA"].ToString();
            txtL2AA.Text = Dr["L2AA"].ToString();
            txtL3AA.Text = Dr["L3AA"].ToString();
            txtL4AA.Text = Dr["L4AA"].ToString();
            chkFirstManualApproval.Checked = Dr["IsFMA"].ToString() == "Y" ? true : false;
            chkTravelModule.Checked = Dr["IsTravel"].ToString() == "Y" ? true : false;
            txtL1TAR.Text = Dr["L1TRA"].ToString();
            txtL2TAR.Text = Dr["L2TRA"].ToString();
            chkAutoReject.Checked = Dr["IsAutoReject"].ToString() == "Y" ? true: false;
            txtAutoRejectLeaveDays.Text = Dr["AutoRejectDays"].ToString();
            txtPTPaycode1.Text = Dr["PTPaycode1"].ToString();
            txtPTPaycode2.Text = Dr["PTPaycode2"].ToString();
            txtPTPaycode3.Text = Dr["PTPaycode3"].ToString();
            txtPTPaycode4.Text = Dr["PTPaycode4"].ToString();
            chkTravelSendtoHOD.Checked = Dr["IsTravelToHOD"].ToString() == "Y" ? true : false;
        }

    }


    #endregion

    private static string ToSqlText(string value)
    {
        return "'" + (value ?? "").Replace("'", "''") + "'";
    }

    private Boolean ValidateForm()
    {
        if (chkAutoApproval.Checked && chkAutoReject.Checked)
        {
            ClientScript.RegisterStartupScript(GetType(),
                                 "myalert", "alert('Auto Approval and Auto Reject can not be selected same time. Please select one option ');",
                                 true);
            return false;
        }

        if (chkAutoApproval.Checked)
        {
            if (txtL1AA.Text == "")
            {
                ClientScript.RegisterStartupScript(GetType(),
                                    "myalert", "alert('Please Enter Level 1 Auto approval Days. ');",
                                    true);
                return false;
            }
            if (txtL2AA.Text == "")
            {
                ClientScript.RegisterStartupScript(GetType(),
                                    "myalert", "alert('Please Enter Level 2 Auto approval Days. ');",
                                    true);
                return false;
            }
            if (txtL3AA.Text == "")
            {
                ClientScript.RegisterStartupScript(GetType(),
                                    "myalert", "alert('Please Enter Level 3 Auto approval Days. ');",
                                    true);
                return false;
            }
            if (txtL4AA.Text == "")
            {
                ClientScript.RegisterStartupScript(GetType(),
                                    "myalert", "alert('Please Enter Level 4 Auto approval Days. ');",
                                    true);
                return false;
            }
        }

        if (chkTravelModule.Checked)
        {
            if (txtL1TAR.Text.Trim() == "")
            {
                ClientScript.RegisterStartupScript(GetType(),
                                  "myalert", "alert('Please Enter Level 1 Auto Reject Days in travel. ');",
                                  true);
                return false;
            }
            if (txtL2TAR.Text.Trim() == "")
            {
                ClientScript.RegisterStartupScript(GetType(),
                                    "myalert", "alert('Please Enter Level 2 Auto Reject Days in travel. ');",
                                    true);
                return false;
            }

            if (txtAutoRejectLeaveDays.Text.Trim() == "")
            {
                ClientScript.RegisterStartupScript(GetType(),
                                  "myalert", "alert('Please Enter Auto Reject Days. ');",
                                  true);
                return false;
            }

        }
           

        if (txtAutoRejectLeaveDays.Text == "")
        {
            txtAutoRejectLeaveDays.Text = "0";
        }
        if (txtL1TAR.Text == "")
        {
            txtL1TAR.Text = "0";
        }
        if (txtL2TAR.Text == "")
        {
            txtL2TAR.Text = "0";
        }

        


        return true;
    }

    protected void btnApply_Click(object sender, EventArgs e)
    {
        if (ValidateForm())
        {
            string strsql = "Delete from tblLeaveSetting ; ";
            DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strsql);
            strsql = "Insert into tblLeaveSetting(IsAutoApproval, L1AA, L2AA, L3AA, L4AA, IsFMA, IsTravel, L1TRA, L2TRA, IsAutoReject , AutoRejectDays  ";
            strsql = strsql + " , PTPaycode1, PTPaycode2, PTPaycode3, PTPaycode4, IsTravelToHOD) ";
            strsql = strsql + " Values('" + (chkAutoApproval.Checked ? "Y" : "N") + "', " + ToSqlText(chkAutoApproval.Checked ? txtL1AA.Text : "0") + ", " + ToSqlText(chkAutoApproval.Checked ? txtL2AA.Text : "0") + "," + ToSqlText(chkAutoApproval.Checked ? txtL3AA.Text : "0") + "," + ToSqlText(chkAutoApproval.Checked ? txtL4AA.Text : "0") + " " ;
            strsql = strsql + " , '" + (chkFirstManualApproval.Checked ? "Y" : "N") + "' " ;
            strsql = strsql + " , '" + (chkTravelModule.Checked ? "Y" : "N") + "' " ;
            strsql = strsql + " , "+ ToSqlText(txtL1TAR.Text) + ", "+ ToSqlText(txtL2TAR.Text) +"   " ;
            strsql = strsql + " , '" + (chkAutoReject.Checked ? "Y" : "N") + "' " ;
            strsql = strsql + " , " + ToSqlText(txtAutoRejectLeaveDays.Text) + "   ";
            strsql = strsql + " , " + ToSqlText(txtPTPaycode1.Text) + "   ";
            strsql = strsql + " , " + ToSqlText(txtPTPaycode2.Text) + "   ";
            strsql = strsql + " , " + ToSqlText(txtPTPaycode3.Text) + "   ";
            strsql = strsql + " , " + ToSqlText(txtPTPaycode4.Text) + "   ";
            strsql = strsql + " , '" + (chkTravelSendtoHOD.Checked ? "Y" : "N") + "' ";
            strsql += " ) ";
            DBUtility.DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, strsql);

            ClientScript.RegisterStartupScript(GetType(),
                                "myalert", "alert('Record Updated');",
                                true);

            Response.Redirect("~/MainPage/Main.aspx" , false);

        }
    }
}
