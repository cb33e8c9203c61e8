/*
 * Maintains the tblET table, which links each employee's paycode to up to four level heads (L1 to
 * L4) plus Y/N flags, and lets an administrator list, search, edit, delete and reset passwords. On
 * the first load it removes tblET rows of inactive employees, fills the list view from tblET
 * joined to tblEmployee, and fills the employee combo and the four level-head combos. Combo items
 * read "code : name" or "name : code" depending on rbtnPaycode. Saving parses paycodes back out of
 * that text, so the loaders, ComboText and btnAdd_Click must all use the same order. Every request
 * needs a UserPaycode session value.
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
using DBUtility;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

public partial class Administration_EmployeeLevelHead : System.Web.UI.Page
{
    string strSelection;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a logged-in session the user is sent to the start page and the setup below never
        // runs.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!IsPostBack)
        {
            // Paycode order is the default, and it is set before any combo is filled, because the
            // item text format and the parsing in btnAdd_Click both follow this radio button.
            this.rbtnPaycode.Checked = true;
            
            // Runs before the list is bound, so the first view never shows level-head rows of
            // inactive employees.
            UpdatetmployeeforActive();
            bindEmployeeDetailsToListView();
            LoadEmployeeinComboEmployee(rbtnPaycode.Checked ? "Paycode" : "Name");
            LoadEmployeeinComboLeveHead(rbtnPaycode.Checked ? "Paycode" : "Name");
        }
    }
    
    /// <summary>
    /// Deletes the tblET row of every employee whose tblEmployee Active flag is 'N'. It is called
    /// only on the first, non-postback load.
    /// </summary>
    private void UpdatetmployeeforActive()
    {
        string stSQL = "Delete from tblET where Paycode in (Select Paycode from tblEmployee where Active = 'N')  ";
        DBLayer.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString, CommandType.Text, stSQL);
    }
    /// <summary>
    /// Runs one parameterized statement on its own connection and returns the affected row count,
    /// which the callers here ignore. The using blocks close the connection even when the statement
    /// throws.
    /// </summary>
    private int ExecuteNonQueryWithParameters(string sql, params SqlParameter[] parameters)
    {
        using (SqlConnection objConn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString))
        using (SqlCommand objCmd = new SqlCommand(sql, objConn))
        {
            objCmd.Parameters.AddRange(parameters);
            objConn.Open();
            return objCmd.ExecuteNonQuery();
        }
    }
    /// <summary>
    /// Loads one employee's tblET row into the form for editing. ddlPaycode lists only employees
    /// without a tblET row, so the edited employee is appended and then selected. The level-head
    /// combos already hold every active employee, so their matching text is only selected. An empty
    /// L column leaves its combo as it was, and each flag checkbox is on only for an exact 'Y'.
    /// CloseConnection makes closing the reader also close the connection.
    /// </summary>
    private void bindEmployeeDetailToEdit(string strPaycode)
    {
        string sSQL;
        sSQL = "Select * from tblET where Paycode = @Paycode";
        SqlConnection objConn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand objCmd = new SqlCommand(sSQL, objConn);
        objCmd.Parameters.AddWithValue("@Paycode", strPaycode);
        objConn.Open();
        SqlDataReader myReader1 = objCmd.ExecuteReader(CommandBehavior.CloseConnection);
        while (myReader1.Read())
        {
            ddlPaycode.Items.Add(ComboText(myReader1["Paycode"].ToString().Trim(), clsGetData.getName(myReader1["Paycode"].ToString().Trim(), "Employee")));
            ddlPaycode.Text = ComboText(myReader1["Paycode"].ToString().Trim(), clsGetData.getName(myReader1["Paycode"].ToString().Trim(), "Employee"));
            // The text built here must equal an item built by LoadEmployeeinComboLeveHead: for
            // paycode E002 with name N, both give "E002 : N" in Paycode order, so the same item is
            // selected.
            if (myReader1["L1"].ToString().Trim() != "")
            {
                ddlLH1.Text = ComboText(myReader1["L1"].ToString().Trim(), clsGetData.getName(myReader1["L1"].ToString().Trim(), "Employee").Trim());
            }
            if (myReader1["L2"].ToString().Trim() != "")
            {
                ddlLH2.Text = ComboText(myReader1["L2"].ToString().Trim(), clsGetData.getName(myReader1["L2"].ToString().Trim(), "Employee").Trim());
            }
            if (myReader1["L3"].ToString().Trim() != "")
            {
                ddlLH3.Text = ComboText(myReader1["L3"].ToString().Trim(), clsGetData.getName(myReader1["L3"].ToString().Trim(), "Employee").Trim());
            }
            if (myReader1["L4"].ToString().Trim() != "")
            {
                ddlLH4.Text = ComboText(myReader1["L4"].ToString().Trim(), clsGetData.getName(myReader1["L4"].ToString().Trim(), "Employee").Trim());
            }
            chkLevelHead.Checked = myReader1["IsLevelHead"].ToString() == "Y" ? true : false;
            chkReport.Checked = myReader1["IsReport"].ToString() == "Y" ? true : false;
            chkLeave.Checked = myReader1["IsLeave"].ToString() == "Y" ? true : false;
            chkTravel.Checked = myReader1["IsTravel"].ToString() == "Y" ? true : false;
        }
        myReader1.Close();
    }
    // An employee's text as the combos list it: paycode first, or name first when the Name order is chosen.
    private string ComboText(string strPaycode, string strName)
    {
        return this.rbtnPaycode.Checked ? strPaycode + " : " + strName : strName + " : " + strPaycode;
    }
    /// <summary>
    /// Removes the employee's tblET row and rebinds the list. The combos are not rebuilt here, so
    /// ddlPaycode offers that employee again only after the next refresh or save.
    /// </summary>
    private void deleteEmployee(string Paycode)
    {
        SqlConnection objConn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string sql = "DELETE FROM tblET WHERE Paycode=@Paycode";
        SqlCommand objCmd = new SqlCommand(sql, objConn);
        objCmd.Parameters.AddWithValue("@Paycode", Paycode);
        if (objCmd.Connection.State == ConnectionState.Closed)
            objCmd.Connection.Open();
        objCmd.ExecuteNonQuery();
        objCmd.Connection.Close();
        bindEmployeeDetailsToListView();
    }
    /// <summary>
    /// Fills the list view from tblET joined to tblEmployee on Paycode, so a tblET row with no
    /// matching employee is not shown. SR is each row's rank by paycode, and the result is sorted
    /// by it. Each L column shows the stored code, a dash, and the value dbo.GetAIntFromStoredProc
    /// returns for that code.
    /// </summary>
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection objConn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        String sql = "SELECT rank() OVER (ORDER BY A.Paycode) as SR, A.Paycode,L1 + '-' + dbo.GetAIntFromStoredProc(A.L1) as L1 ,";
        sql += " L2 + '-' + dbo.GetAIntFromStoredProc(A.L2) as L2 , ";
        sql += " L3 + '-' + dbo.GetAIntFromStoredProc(A.L3) as L3 ,";
        sql += " L4 + '-' + dbo.GetAIntFromStoredProc(A.L4) as L4 ,";
        sql += " A.Password,A.IsLevelHead,B.EmpName ";
        sql += " FROM tblET A,tblEmployee B where A.Paycode = B.Paycode ";
        // A non-empty search box adds a contains match on paycode or name. The text is passed as
        // @Search and the % wildcards are added in SQL, so typing "01" matches both E001 and E010.
        if (txtSearch.Text != "")
        {
            sql = sql + " and (B.Paycode Like '%' + @Search + '%' or B.EmpName Like '%' + @Search + '%') ";

        }
        sql = sql + " order By Sr ";
        SqlCommand objCmd = new SqlCommand(sql, objConn);
        if (txtSearch.Text != "")
            objCmd.Parameters.AddWithValue("@Search", txtSearch.Text);
        if (objCmd.Connection.State == ConnectionState.Closed)
            objCmd.Connection.Open();

        // The list view binds straight from the open reader, so the connection is closed only
        // after DataBind has read every row.
        lstViewEmployeeDetails.DataSource = objCmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        objCmd.Connection.Close();
    }
    /// <summary>
    /// Refills ddlPaycode with active employees that have no tblET row yet, after a blank first
    /// item that btnAdd_Click rejects as no selection. strSort sets the text order of each item,
    /// while the SQL ordering reads rbtnPaycode itself. Callers pass the value matching the radio
    /// button, so both agree.
    /// </summary>
    protected void LoadEmployeeinComboEmployee(string strSort)
    {
        string strQuery = "Select Paycode,EmpName from tblEmployee where active = 'Y' and Paycode not in (Select Paycode from tblET) " + (this.rbtnPaycode.Checked ? "Order By Paycode" : "Order By EmpName");
        ddlPaycode.Items.Clear();
        ddlPaycode.Items.Add("");
        SqlDataReader objRdr = DBLayer.ExecuteReader(
        ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString,
        CommandType.Text, strQuery);
        while (objRdr.Read())
        {
            if (strSort == "Paycode")
            {
                ddlPaycode.Items.Add(objRdr[0].ToString() + " : " + objRdr[1].ToString());
            }
            else
            {
                ddlPaycode.Items.Add(objRdr[1].ToString() + " : " + objRdr[0].ToString());
            }
        }
        objRdr.Close();
    }
    /// <summary>
    /// Refills all four level-head combos with the same list of every active employee, including
    /// those who already have a tblET row. Each combo starts with a blank item meaning no head at
    /// that level. Codes and names are trimmed so the items equal the text ComboText builds in
    /// bindEmployeeDetailToEdit.
    /// </summary>
    protected void LoadEmployeeinComboLeveHead(string strSort)
    {
        ddlLH1.Items.Clear();
        ddlLH2.Items.Clear();
        ddlLH3.Items.Clear();
        ddlLH4.Items.Clear();

        ddlLH1.Items.Add("");
        ddlLH2.Items.Add("");
        ddlLH3.Items.Add("");
        ddlLH4.Items.Add("");

        string strQuery = "Select Paycode,EmpName from tblEmployee where active = 'Y' " + (this.rbtnPaycode.Checked ? "Order By Paycode" : "Order By EmpName");
        SqlDataReader objRdr = DBLayer.ExecuteReader(
        ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString,
        CommandType.Text, strQuery);
        while (objRdr.Read())
        {
            if (strSort == "Paycode")
            {
                ddlLH1.Items.Add(objRdr[0].ToString().Trim() + " : " + objRdr[1].ToString().Trim());
                ddlLH2.Items.Add(objRdr[0].ToString().Trim() + " : " + objRdr[1].ToString().Trim());
                ddlLH3.Items.Add(objRdr[0].ToString().Trim() + " : " + objRdr[1].ToString().Trim());
                ddlLH4.Items.Add(objRdr[0].ToString().Trim() + " : " + objRdr[1].ToString().Trim());
            }
            else
            {
                ddlLH1.Items.Add(objRdr[1].ToString().Trim() + " : " + objRdr[0].ToString().Trim());
                ddlLH2.Items.Add(objRdr[1].ToString().Trim() + " : " + objRdr[0].ToString().Trim());
                ddlLH3.Items.Add(objRdr[1].ToString().Trim() + " : " + objRdr[0].ToString().Trim());
                ddlLH4.Items.Add(objRdr[1].ToString().Trim() + " : " + objRdr[0].ToString().Trim());
            }
        }
        objRdr.Close();
    }
    /// <summary>
    /// Routes the list view's row buttons. For all three commands, CommandArgument carries the
    /// row's paycode.
    /// </summary>
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {

            case "Del":
                string StrId = Convert.ToString(e.CommandArgument);
                deleteEmployee(StrId);
                break;

            case "Edt":

                string EStrId = Convert.ToString(e.CommandArgument);
                bindEmployeeDetailToEdit(EStrId);
                // Keeps the paycode being edited in a hidden field across the postback.
                hfSelectedRecord.Value = EStrId;


                break;

            case "Res":
                ResetPassword(Convert.ToString(e.CommandArgument));

                break;

        }
    }
    /// <summary>
    /// Sets the employee's WebPassword back to their own paycode, the same initial value
    /// btnAdd_Click writes.
    /// </summary>
    protected void ResetPassword(string strPaycode)
    {
        string sSQL = "Update tblEmployee set WebPassword = Paycode where Paycode = @Paycode";
        ExecuteNonQueryWithParameters(sSQL, new SqlParameter("@Paycode", strPaycode.Trim()));
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Password Reset Successfully.');", true);

    }
    /// <summary>
    /// Saves the selected employee's level heads by replacing the row: any existing tblET row is
    /// deleted and one new row is inserted. Because of this, Add also saves an edit.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        #region Validations
        if (ddlPaycode.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please select Paycode');", true);
            return;
        }
        if (ddlLH1.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select First level head');", true);
            return;
        }
        // These checks keep the chosen levels contiguous from level 1. For example, L1 and L3
        // chosen with L2 blank stops at the second-level alert, and an L4 needs an L3.
        if (ddlLH4.Text != "" && ddlLH3.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Third level head');", true);
            return;
        }
        if (ddlLH3.Text != "" && ddlLH2.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select Second level head');", true);
            return;
        }
        if (ddlLH2.Text != "" && ddlLH1.Text == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Select First level head');", true);
            return;
        }
        #endregion
        // Takes the paycode from the combo text in the same order the combos used: "E001 : N"
        // gives E001 at index 0 in Paycode order, and "N : E001" gives it at index 1 in Name
        // order.
        string strPaycode = this.rbtnPaycode.Checked ? ddlPaycode.Text.Split(':')[0].Trim() : ddlPaycode.Text.Split(':')[1].Trim();
        String sSQL = "Delete from tblET where Paycode = @Paycode";
        ExecuteNonQueryWithParameters(sSQL, new SqlParameter("@Paycode", strPaycode));
        // The insert names no columns, so the values must follow the table's column order:
        // paycode, L1 to L4, three empty strings, then the IsLevelHead, IsReport, IsLeave and
        // IsTravel flags.
        sSQL = "Insert into tblET Values (@Paycode,";
        // Unselected levels are stored as empty strings, which bindEmployeeDetailToEdit treats as
        // no head.
        string strL1 = "", strL2 = "", strL3 = "", strL4 = "";
        if (ddlLH1.Text != "") { strL1 = (this.rbtnPaycode.Checked ? ddlLH1.Text.Split(':')[0].Trim() : ddlLH1.Text.Split(':')[1].Trim()); }
        if (ddlLH2.Text != "") { strL2 = (this.rbtnPaycode.Checked ? ddlLH2.Text.Split(':')[0].Trim() : ddlLH2.Text.Split(':')[1].Trim()); }
        if (ddlLH3.Text != "") { strL3 = (this.rbtnPaycode.Checked ? ddlLH3.Text.Split(':')[0].Trim() : ddlLH3.Text.Split(':')[1].Trim()); }
        if (ddlLH4.Text != "") { strL4 = (this.rbtnPaycode.Checked ? ddlLH4.Text.Split(':')[0].Trim() : ddlLH4.Text.Split(':')[1].Trim()); }
        sSQL += "@L1,@L2,@L3,@L4,";
        sSQL += "'',";
        sSQL += "'',";
        sSQL += "'',";
        if (chkLevelHead.Checked == true)
        { sSQL += "'Y',"; }
        else { sSQL += "'N',"; }
        sSQL += "'" + (chkReport.Checked ? "Y" : "N") + "',";
        sSQL += "'" + (chkLeave.Checked ? "Y" : "N") + "',";
        sSQL += "'" + (chkTravel.Checked ? "Y" : "N") + "'";
        sSQL += ")";
        ExecuteNonQueryWithParameters(sSQL,
            new SqlParameter("@Paycode", strPaycode),
            new SqlParameter("@L1", strL1),
            new SqlParameter("@L2", strL2),
            new SqlParameter("@L3", strL3),
            new SqlParameter("@L4", strL4));
        // Every save sets the employee's WebPassword to their paycode, as ResetPassword does.
        sSQL = "Update tblEmployee Set WebPassword = @Paycode where Paycode = @Paycode";
        ExecuteNonQueryWithParameters(sSQL, new SqlParameter("@Paycode", strPaycode));

        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Data Addedd successfully.');", true);
        // Only chkLevelHead is cleared. The report, leave and travel boxes keep their state for
        // the next entry.
        ddlPaycode.Text = "";
        ddlLH1.Text = "";
        ddlLH2.Text = "";
        ddlLH3.Text = "";
        ddlLH4.Text = "";
        ddlLH2.Text = "";
        ddlLH3.Text = "";
        chkLevelHead.Checked = false;
        bindEmployeeDetailsToListView();
        // Rebuilding ddlPaycode drops the employee just saved, since that employee now has a tblET
        // row.
        LoadEmployeeinComboEmployee(rbtnPaycode.Checked ? "Paycode" : "Name");
        LoadEmployeeinComboLeveHead(rbtnPaycode.Checked ? "Paycode" : "Name");
    }
    /// <summary>
    /// Rebuilds both sets of combos in the current order, for instance after the paycode/name
    /// choice changes, because the item text format follows it.
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        LoadEmployeeinComboEmployee(rbtnPaycode.Checked ? "Paycode" : "Name");
        LoadEmployeeinComboLeveHead(rbtnPaycode.Checked ? "Paycode" : "Name");
    }
    protected void btn_Search_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }
    /// <summary>
    /// Clears the search text before rebinding, so the list shows every tblET row again.
    /// </summary>
    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        txtSearch.Text = "";
        bindEmployeeDetailsToListView();
    }
}
