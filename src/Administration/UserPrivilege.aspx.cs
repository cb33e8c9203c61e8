/*
 * Manages the login accounts in tblUser. Each account has a name, a password, a role stored as 'A'
 * or 'D', comma-separated lists of authorized department and company codes, and a set of Y/N
 * module rights. The first load fills the role list, the department and company check lists (as
 * "code : name" items) and the user list. A list-view Edit loads one user into the form and swaps
 * Save for Update, and btnSave.Visible then serves as the mode flag that ValidateForm reads to
 * decide whether a password is required. Save inserts a new user after a duplicate check; Update
 * rewrites the role, the lists and every right, and keeps the password when the box is empty.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Resources;

public partial class Administration_UserPrivilege : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Runs on every request before the event handlers, so the user-name box is editable again
        // after the response in which Edit disabled it.
        txtUser_R.Enabled = true;
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!Page.IsPostBack)
        {
            // The password type is applied once through the control's attributes, which view state
            // carries across postbacks.
            txtPassword.Attributes["type"] = "password";
            LoadUserType();
            LoadDepartment();
            LoadCompany();
            bindEmployeeDetailsToListView();
        }
    }

    /// <summary>
    /// Binds only users whose name contains the search text. With an empty box nothing is rebound,
    /// and the list keeps what it showed.
    /// </summary>
    protected void btn_Search_Click(object sender, EventArgs e)
    {
        if (txtSearch.Text != "")
        {
            SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            string strSql = "SELECT * FROM tblUser WHERE User_R like '%' + @Search + '%'";
            SqlCommand cmd = new SqlCommand(strSql, cnn);
            cmd.Parameters.AddWithValue("@Search", txtSearch.Text);
            if (cmd.Connection.State == ConnectionState.Closed)
            {
                cmd.Connection.Open();
            }
            lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
            lstViewEmployeeDetails.DataBind();
            cmd.Connection.Close();
        }
    }

    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }

    /// <summary>
    /// Index 0 is a placeholder that ValidateForm rejects. The first letter of the chosen text
    /// becomes the stored UserType, so Admin gives 'A' and Department Head gives 'D'.
    /// </summary>
    private void LoadUserType()
    {
        ddlUserRole.Items.Add("Select Role");
        ddlUserRole.Items.Add("Admin");
        ddlUserRole.Items.Add("Department Head");
        ddlUserRole.SelectedIndex = 0;
    }

    /// <summary>
    /// Lists each department from its first two columns, code then name, trimmed and joined by " :
    /// ", and each item's value equals that text. Saving later keeps only the part before the
    /// colon, so code D01 becomes the item "D01 : &lt;name&gt;" and is stored as D01.
    /// </summary>
    private void LoadDepartment()
    {
        SqlDataReader rdr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblDepartment order by DepartmentCode");

        while (rdr.Read())
        {
            chklistDepartment.Items.Add(rdr[0].ToString().Trim() + " : " + rdr[1].ToString().Trim());
        }
        rdr.Close();
        rdr.Dispose();
        GC.Collect();
    }

    /// <summary>
    /// Builds the company list the same way, from tblCompany's first two columns in CompanyCode
    /// order.
    /// </summary>
    private void LoadCompany()
    {
        SqlDataReader rdr = DBUtility.DBLayer.ExecuteReader(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, "Select * from tblCompany order by CompanyCode");

        while (rdr.Read())
        {
            chklCompany.Items.Add(rdr[0].ToString().Trim() + " : " + rdr[1].ToString().Trim());
        }
        rdr.Close();
    }

    /// <summary>
    /// Binds every tblUser row straight from the open reader, so the connection closes only after
    /// DataBind has read it all.
    /// </summary>
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string strSql = "SELECT * FROM tblUser";
        SqlCommand cmd = new SqlCommand(strSql, cnn);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        cmd.Connection.Close();
    }

    /// <summary>
    /// Returns the form to new-user mode: empty name and password, the placeholder role, no
    /// departments, companies or rights, selection panels hidden, and Save shown instead of Update.
    /// </summary>
    private void clearInputControls()
    {
        // for new Records
        txtPassword.Attributes["value"]=string.Empty;
        txtUser_R.Text = string.Empty;

        ddlUserRole.SelectedIndex = 0;
        foreach (ListItem item in chklistDepartment.Items)
        {
            item.Selected = false;
        }
        CheckCompanyALL(false);
        
        chkMaster.Checked = false;
        chkCompany.Checked = false;
        chkDepartment.Checked = false;
        chkSection.Checked = false;
        chkGrade.Checked = false;
        chkCategory.Checked = false;
        chkShift.Checked = false;
        chkEmployee.Checked = false;

        chkDataProcess.Checked = false;
        chkRosterCreation.Checked = false;
        chkRosterUpdation.Checked = false;
        chkBackDay.Checked = false;

        chkReport.Checked = false;

        chkAdministration.Checked = false;
        chkUserRigh.Checked = false;

        chkVerification.Checked = false;

        chkDataTransaction.Checked = false;
        chkHolidayEntry.Checked = false;
        chkManualEntry.Checked = false;

        chkLeave.Checked = false;
        chkLeaveMaster.Checked = false;
        chkOpeningLeave.Checked = false;
        chkLeaveApplication.Checked = false;
        chkCarryForward.Checked = false;
        chkSystemPolicy.Checked = false;

        btnSelection.Text = "Show Selection";
        Panel25.Visible = Panel27.Visible = false;
        pnlDepartment.Visible = pnlCompany.Visible = false;
        btnSave.Visible = true;
        btnUpdate.Visible = false;


    }

    /// <summary>
    /// Deletes one user by name and rebinds the list. The name is trimmed and upper-cased only for
    /// the guard, so " admin " or "Admin" is refused, while any other name is deleted exactly as
    /// passed.
    /// </summary>
    private void deleteUser(string User_R)
    {
        if (User_R.Trim().ToUpper() == "ADMIN")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Super Admin can not be deleted.');", true);
            return;
        }



        SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string strDelQry = "DELETE FROM tblUser WHERE User_R=@User_R";
        SqlCommand cmd = new SqlCommand(strDelQry, cnn);
        cmd.Parameters.AddWithValue("@User_R", User_R);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        bindEmployeeDetailsToListView();
    }

    /// <summary>
    /// Loads one user into the form for editing. With no matching row the form is left unchanged,
    /// and because the reader is read once, only the first match is used.
    /// </summary>
    public void bindUserDetailToEdit(string User_R1)
    {
        SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string strSql = "SELECT * FROM tblUser WHERE User_R=@User_R";
        SqlCommand cmd = new SqlCommand(strSql, cnn);
        cmd.Parameters.AddWithValue("@User_R", User_R1);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }

        SqlDataReader dr = cmd.ExecuteReader();

        if (dr.HasRows)
        {
            dr.Read();
            // The stored password is not written into the page; an empty box on Update keeps it.
            txtPassword.Attributes["value"] = string.Empty;
            txtUser_R.Text = dr["User_R"].ToString();
            // Any UserType other than 'A' is shown as Department Head.
            ddlUserRole.Text = dr["UserType"].ToString() == "A" ? "Admin" : "Department Head";
            // Clearing both check lists first stops the selections of a previously edited user
            // from carrying over.
            CheckDepartmentALL(false);
            CheckCompanyALL(false);

            // Both selection panels are shown when either list is non-empty.
            if (dr["Auth_Dept"].ToString() != "" || dr["Auth_Comp"].ToString() != "")
            {
                btnSelection.Text = "Hide Selection";
                pnlDepartment.Visible = Panel25.Visible = true;

                // A comma is appended before splitting, so "D01,D02" yields D01, D02 and a
                // trailing empty entry. Each code is matched by rebuilding its "code : name" text
                // with clsGetData.getName and comparing it with the item value, so the name must
                // still equal the one LoadDepartment listed.
                string[] dept = (dr["Auth_Dept"].ToString() + ",").Split(',');
                for (int i = 0; i < dept.Length; i++)
                {
                    foreach (ListItem item in chklistDepartment.Items)
                    {
                        if (item.Value == dept[i].Trim() + " : " + clsGetData.getName(dept[i], "Department").Trim())
                        {
                            item.Selected = true;
                        }
                    }

                }

                btnSelection.Text = "Hide Selection";
                pnlCompany.Visible = Panel27.Visible = true;

                // Companies are matched the same way, against the text LoadCompany built.
                string[] comp = (dr["Auth_Comp"].ToString() + ",").Split(',');
                for (int i = 0; i < comp.Length; i++)
                {
                    foreach (ListItem item in chklCompany.Items)
                    {
                        if (item.Value == comp[i].Trim() + " : " + clsGetData.getName(comp[i], "Company").Trim())
                        {
                            item.Selected = true;
                        }
                    }

                }
            }
            else
            {
                // When both lists are empty, only the department panel is hidden here; the other
                // panels keep the visibility they had.
                btnSelection.Text = "Show Selection";
                pnlDepartment.Visible = false;
            }

            // Each right is on only when its column holds exactly 'Y'. Several column names, such
            // as RegisterCreation or LeaveAccuralAuto, differ from the checkbox names, and Save
            // and Update use the same pairing.
            chkMaster.Checked = dr["Main"].ToString() == "Y" ? true : false;
            chkCompany.Checked = dr["Company"].ToString() == "Y" ? true : false;
            chkDepartment.Checked = dr["Department"].ToString() == "Y" ? true : false;
            chkSection.Checked = dr["Section"].ToString() == "Y" ? true : false;
            chkGrade.Checked = dr["Grade"].ToString() == "Y" ? true : false;
            chkCategory.Checked = dr["Category"].ToString() == "Y" ? true : false;
            chkShift.Checked = dr["Shift"].ToString() == "Y" ? true : false;
            chkEmployee.Checked = dr["Employee"].ToString() == "Y" ? true : false;

            chkDataProcess.Checked = dr["DataProcess"].ToString() == "Y" ? true : false;
            chkRosterCreation.Checked = dr["RegisterCreation"].ToString() == "Y" ? true : false;
            chkRosterUpdation.Checked = dr["RegisterUpdation"].ToString() == "Y" ? true : false;
            chkBackDay.Checked = dr["BackDateProcess"].ToString() == "Y" ? true : false;
            chkReport.Checked = dr["Reports"].ToString() == "Y" ? true : false;
            chkAdministration.Checked = dr["Admin"].ToString() == "Y" ? true : false;
            chkUserRigh.Checked = dr["UserPrevilege"].ToString() == "Y" ? true : false;
            chkVerification.Checked = dr["Verification"].ToString() == "Y" ? true : false;
            chkDataTransaction.Checked = dr["V_Transaction"].ToString() == "Y" ? true : false;
            chkHolidayEntry.Checked = dr["Holiday"].ToString() == "Y" ? true : false;
            chkManualEntry.Checked = dr["Manual_Attendance"].ToString() == "Y" ? true : false;
            chkLeave.Checked = dr["Leave"].ToString() == "Y" ? true : false;
            chkLeaveMaster.Checked = dr["LeaveMaster"].ToString() == "Y" ? true : false;
            chkOpeningLeave.Checked = dr["LeaveAccural"].ToString() == "Y" ? true : false;
            chkLeaveApplication.Checked = dr["LeaveApplication"].ToString() == "Y" ? true : false;
            chkCarryForward.Checked = dr["LeaveAccuralAuto"].ToString() == "Y" ? true : false;
            chkSystemPolicy.Checked = dr["TimeOfficeSetup"].ToString() == "Y" ? true : false;

            // Switching to Update also makes ValidateForm accept an empty password.
            btnUpdate.Visible = true;
            btnSave.Visible = false;
        }
        cnn.Close();
    }

    /// <summary>
    /// Routes the list view's row buttons. CommandArgument carries the row's User_R.
    /// </summary>
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            
            case ("Del"):
                string strUserID = Convert.ToString(e.CommandArgument);
                deleteUser(strUserID);
                break;
            case ("Edt"):
                // The update's WHERE clause reads the user-name box, and the box is disabled in
                // the response that opens the edit.
                txtUser_R.Enabled = false;
                string hfUserID = Convert.ToString(e.CommandArgument);
                bindUserDetailToEdit(hfUserID);
                // The edited user name is kept in a hidden field, which btnUpdate_Click clears
                // afterwards.
                hfSelectedRecord.Value = hfUserID;
                break;
        }
    }

    /// <summary>
    /// Checks the form in order and stops at the first failure, registering an alert and focusing
    /// the related control.
    /// </summary>
    private bool ValidateForm()
    {
        if (txtUser_R.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter User Name');", true); 
            txtUser_R.Focus();
            return false;
        }
        // A new user needs a password; on Update (Save hidden) an empty box keeps the stored one.
        if (txtPassword.Text.Trim() == "" && btnSave.Visible)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter User Password');", true); 
            txtPassword.Focus();
            return false;
        }
        if (ddlUserRole.SelectedIndex == 0)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select UserRole');", true); 
            ddlUserRole.Focus();
            return false;
        }


        // A Department Head must have at least one department. Companies are optional for every
        // role, and Admin needs no department.
        if (ddlUserRole.Text == "Department Head")
        {
            string dept = "";

            foreach (ListItem item in chklistDepartment.Items)
            {
                if (item.Selected)
                {
                    dept = dept + item.Value.Split(':')[0].Trim() + ",";

                }
            }
            if (dept == "")
            {
                ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Department');", true); 
                ddlUserRole.Focus();
                return false;
            }
        }
        return true;

    }

    /// <summary>
    /// Inserts a new user. Selected departments and companies are collected into comma-separated
    /// code lists, the name is checked for an existing row, and then one insert writes every
    /// column.
    /// </summary>
    protected void btnSave_Click1(object sender, EventArgs e)
    {

        //Check all Vaildations;
        if (!ValidateForm())
        	return;

        string dept = "";
        foreach (ListItem item in chklistDepartment.Items)
        {
            if (item.Selected)
            {
                dept = dept + item.Value.Split(':')[0].Trim() + ",";

            }
        }

        // Drops the trailing comma, so "D01,D02," becomes "D01,D02". With nothing selected the
        // list stays empty.
        if (dept.Length > 0)
        {
            dept = dept.Substring(0, dept.Length - 1);
        }

        string comp = "";
        foreach (ListItem item in chklCompany.Items)
        {
            if (item.Selected)
            {
                comp = comp + item.Value.Split(':')[0].Trim() + ",";

            }
        }

        if (comp.Length > 0)
        {
            comp = comp.Substring(0, comp.Length - 1);
        }

        SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand cmdUser = new SqlCommand("SELECT User_R FROM tblUser WHERE User_R=@User_R", cnn);
        cmdUser.Parameters.AddWithValue("@User_R", txtUser_R.Text);
        cnn.Open();
        // ExecuteScalar returns null when no row matches, so any returned value means the name is
        // taken. The name is compared as typed, untrimmed.
        bool exists = cmdUser.ExecuteScalar() != null;
        cnn.Close();
        if (exists)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('User Already Exists.');", true);
            return;
        }
        string strSaveQry;

        // The column list and the values below must stay in the same order. The first five values
        // are parameters, and every right after them is a literal 'Y' or 'N'.
        strSaveQry = "INSERT INTO tblUser (";
        strSaveQry += " USER_R";
        strSaveQry += " ,PASSWORD ";
        strSaveQry += " ,USERTYPE ";
        strSaveQry += " ,Auth_dept ";
        strSaveQry += " ,Auth_Comp ";
        strSaveQry += " ,Main ";
        strSaveQry += " ,Company ";
        strSaveQry += " ,Department ";
        strSaveQry += " ,Section ";
        strSaveQry += " ,Grade ";
        strSaveQry += " ,Category ";
        strSaveQry += " ,Shift ";
        strSaveQry += " ,Employee ";
        strSaveQry += " ,DataProcess ";
        strSaveQry += " ,RegisterCreation ";
        strSaveQry += " ,RegisterUpdation ";
        strSaveQry += " ,BackDateProcess ";
        strSaveQry += " ,Reports ";
        strSaveQry += " ,Admin ";
        strSaveQry += " ,UserPrevilege ";
        strSaveQry += " ,Verification ";
        strSaveQry += " ,V_Transaction ";
        strSaveQry += " ,HoliDay ";
        strSaveQry += " ,Manual_Attendance ";
        
        strSaveQry += " ,Leave ";
        strSaveQry += " ,LeaveMaster ";
        strSaveQry += " ,LeaveAccural ";
        strSaveQry += " ,LeaveApplication ";
        strSaveQry += " ,LeaveAccuralAuto ";
        strSaveQry += " ,TimeOfficeSetup ";

        strSaveQry += " ) Values (";

        strSaveQry = strSaveQry + "@User_R";
        strSaveQry = strSaveQry + ",@Password";
        strSaveQry = strSaveQry + ",@UserType";
        strSaveQry = strSaveQry + ",@Auth_dept";
        strSaveQry = strSaveQry + ",@Auth_Comp";
        strSaveQry = strSaveQry + (chkMaster.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkCompany.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkDepartment.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkSection.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkGrade.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkCategory.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkShift.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkEmployee.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkDataProcess.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkRosterCreation.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkRosterUpdation.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkBackDay.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkReport.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkAdministration.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkUserRigh.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkVerification.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkDataTransaction.Checked ? ",'Y'" : ",'N'"); ;
        strSaveQry = strSaveQry + (chkHolidayEntry.Checked ? ",'Y'" : ",'N'"); ;
        strSaveQry = strSaveQry + (chkManualEntry.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkLeave.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkLeaveMaster.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkOpeningLeave.Checked ? ",'Y'" : ",'N'");
        strSaveQry = strSaveQry + (chkLeaveApplication.Checked ? ",'Y'" : ",'N'"); ;
        strSaveQry = strSaveQry + (chkCarryForward.Checked ? ",'Y'" : ",'N'"); ;
        strSaveQry = strSaveQry + (chkSystemPolicy.Checked ? ",'Y'" : ",'N'"); ;

        strSaveQry = strSaveQry + ")";

        SqlCommand cmd = new SqlCommand(strSaveQry, cnn);
        cmd.Parameters.AddWithValue("@User_R", txtUser_R.Text);
        // The password is stored as typed, untrimmed.
        cmd.Parameters.AddWithValue("@Password", txtPassword.Text);
        // UserType is the first letter of the role text, 'A' or 'D'. The placeholder never reaches
        // this point because ValidateForm rejects index 0.
        cmd.Parameters.AddWithValue("@UserType", ddlUserRole.Text.Substring(0, 1));
        cmd.Parameters.AddWithValue("@Auth_dept", dept);
        cmd.Parameters.AddWithValue("@Auth_Comp", comp);
        cnn.Open();
        cmd.ExecuteNonQuery();
        cnn.Close();
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Saved Successfully.');", true); 
        // The form returns to new-user mode, and the list is rebound so the new user appears.
        clearInputControls();
        bindEmployeeDetailsToListView();
    }

    /// <summary>
    /// Rewrites the role, the department and company lists and every right of the user named in the
    /// box. The name itself serves only as the WHERE key and is not changed.
    /// </summary>
    protected void btnUpdate_Click1(object sender, EventArgs e)
    {
        //Check all Vaildations; an empty password keeps the stored one.
        if (!ValidateForm())
        	return;

        string dept = "";
        foreach (ListItem item in chklistDepartment.Items)
        {
            if (item.Selected)
            {
                
                dept = dept + item.Value.Split(':')[0].Trim() + ",";

            }
        }

        if (dept.Length > 0)
        {
            dept = dept.Substring(0, dept.Length - 1);
        }

        string comp = "";
        foreach (ListItem item in chklCompany.Items)
        {
            if (item.Selected)
            {

                comp = comp + item.Value.Split(':')[0].Trim() + ",";

            }
        }

        if (comp.Length > 0)
        {
            comp = comp.Substring(0, comp.Length - 1);
        }

        string strSaveQry = "Update tblUser Set UserType = @UserType";
        // The password assignment is added only when the box holds non-blank text, so an empty box
        // keeps the stored password. @Password is still added below in both cases; when the clause
        // is absent, the statement simply does not use it.
        strSaveQry = strSaveQry + (txtPassword.Text.Trim() == "" ? "" : ",Password = @Password");
        strSaveQry = strSaveQry + ",Auth_Dept = @Auth_Dept";
        strSaveQry = strSaveQry + ",Auth_Comp = @Auth_Comp";
        strSaveQry = strSaveQry + (chkMaster.Checked ? ",Main = 'Y'" : ",Main = 'N'"); ;
        strSaveQry = strSaveQry + (chkCompany.Checked ? ",ComPany = 'Y'" : ",ComPany = 'N'");
        strSaveQry = strSaveQry + (chkDepartment.Checked ? ",Department = 'Y'" : ",Department = 'N'");
        strSaveQry = strSaveQry + (chkSection.Checked ? ",Section = 'Y'" : ",Section = 'N'");
        strSaveQry = strSaveQry + (chkGrade.Checked ? ",Grade = 'Y'" : ",Grade = 'N'");
        strSaveQry = strSaveQry + (chkCategory.Checked ? ",Category = 'Y'" : ",Category = 'N'");
        strSaveQry = strSaveQry + (chkShift.Checked ? ",Shift = 'Y'" : ",Shift = 'N'");
        strSaveQry = strSaveQry + (chkEmployee.Checked ? ",Employee = 'Y'" : ",Employee = 'N'");

        strSaveQry = strSaveQry + (chkDataProcess.Checked ? ",DataProcess = 'Y'" : ",DataProcess = 'N'");
        strSaveQry = strSaveQry + (chkRosterCreation.Checked ? ",RegisterCreation = 'Y'" : ",RegisterCreation = 'N'");
        strSaveQry = strSaveQry + (chkRosterUpdation.Checked ? ",RegisterUpdation = 'Y'" : ",RegisterUpdation = 'N'");
        strSaveQry = strSaveQry + (chkBackDay.Checked ? ",BackDateProcess = 'Y'" : ",BackDateProcess = 'N'");

        strSaveQry = strSaveQry + (chkReport.Checked ? ",Reports = 'Y'" : ",Reports = 'N'");

        strSaveQry = strSaveQry + (chkAdministration.Checked ? ",Admin = 'Y'" : ",Admin = 'N'");

        strSaveQry = strSaveQry + (chkUserRigh.Checked ? ",UserPrevilege = 'Y'" : ",UserPrevilege = 'N'");

        strSaveQry = strSaveQry + (chkVerification.Checked ? ",Verification = 'Y'" : ",Verification = 'N'"); ;

       

        strSaveQry = strSaveQry + (chkDataTransaction.Checked ? ",V_Transaction = 'Y'" : ",V_Transaction = 'N'"); ;

        strSaveQry = strSaveQry + (chkHolidayEntry.Checked ? ",Holiday = 'Y'" : ",Holiday = 'N'"); ;
        strSaveQry = strSaveQry + (chkManualEntry.Checked ? ",Manual_Attendance = 'Y'" : ",Manual_Attendance = 'N'");

        strSaveQry = strSaveQry + (chkLeave.Checked ? ",Leave = 'Y'" : ",Leave = 'N'");
        strSaveQry = strSaveQry + (chkLeaveMaster.Checked ? ",LeaveMaster = 'Y'" : ",LeaveMaster = 'N'");
        strSaveQry = strSaveQry + (chkOpeningLeave.Checked ? ",LeaveAccural = 'Y'" : ",LeaveAccural = 'N'");
        strSaveQry = strSaveQry + (chkLeaveApplication.Checked ? ",LeaveApplication = 'Y'" : ",LeaveApplication = 'N'"); ;
        strSaveQry = strSaveQry + (chkCarryForward.Checked ? ",LeaveAccuralAuto = 'Y'" : ",LeaveAccuralAuto = 'N'"); ;
        strSaveQry = strSaveQry + (chkSystemPolicy.Checked ? ",TimeOfficeSetup = 'Y'" : ",TimeOfficeSetup = 'N'"); ;

        // The row is matched on the name in the user-name box.
        strSaveQry = strSaveQry + " WHERE User_R=@User_R";

        SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand cmd = new SqlCommand(strSaveQry, cnn);
        cmd.Parameters.AddWithValue("@Password", txtPassword.Text);
        cmd.Parameters.AddWithValue("@UserType", ddlUserRole.Text.Substring(0, 1));
        cmd.Parameters.AddWithValue("@Auth_Dept", dept);
        cmd.Parameters.AddWithValue("@Auth_Comp", comp);
        cmd.Parameters.AddWithValue("@User_R", txtUser_R.Text);
        cnn.Open();
        cmd.ExecuteNonQuery();
        cnn.Close();

        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updated Successfully.');", true);
        // Resets the form, rebinds the list and clears the stored edit key, leaving the page in
        // new-user mode.
        clearInputControls();
        bindEmployeeDetailsToListView();
        btnSave.Visible = true;
        btnUpdate.Visible = false;
        hfSelectedRecord.Value = string.Empty;
    }


    /// <summary>
    /// Discards the form's contents and returns to new-user mode without touching the database.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        clearInputControls();
    }



    /// <summary>
    /// Shows or hides the department and company selection panels together, keyed on the department
    /// panel's visibility, and sets the button text to match.
    /// </summary>
    protected void btnSelection_Click(object sender, EventArgs e)
    {
        if (pnlDepartment.Visible == false)
        {
            pnlDepartment.Visible = Panel25.Visible = true;
            pnlCompany.Visible = Panel27.Visible = true;
            btnSelection.Text = "Hide Selection";

        }
        else
        {
            pnlDepartment.Visible = Panel25.Visible = false;
            pnlCompany.Visible = Panel27.Visible = false;
            btnSelection.Text = "Show Selection";
        }
    }

    /// <summary>
    /// Selects or clears every department to match the All box.
    /// </summary>
    protected void chkDepartmentALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkDepartmentALL.Checked)
        {
            CheckDepartmentALL(true);
        }
        else
        {
            CheckDepartmentALL(false);
        }
    }

    /// <summary>
    /// Sets every department item to the given state. It is used by the All box and to clear the
    /// list before a user is loaded.
    /// </summary>
    private void CheckDepartmentALL(bool checkALL)
    {
        foreach (ListItem item in chklistDepartment.Items)
        {
            item.Selected = checkALL;
        }
    }

    /// <summary>
    /// Selects or clears every company to match the All box.
    /// </summary>
    protected void chkCompanyALL_CheckedChanged(object sender, EventArgs e)
    {
        if (chkCompanyALL.Checked)
        {
            CheckCompanyALL(true);
        }
        else
        {
            CheckCompanyALL(false);
        }
    }

    /// <summary>
    /// Sets every company item to the given state. It is used by the All box, by clearInputControls
    /// and before a user is loaded.
    /// </summary>
    private void CheckCompanyALL(bool checkALL)
    {
        foreach (ListItem item in chklCompany.Items)
        {
            item.Selected = checkALL;
        }
    }
    protected void ddlUserRole_SelectedIndexChanged(object sender, EventArgs e)
    {
       
    }
    protected void chkDepartment_CheckedChanged(object sender, EventArgs e)
    {

    }
}
