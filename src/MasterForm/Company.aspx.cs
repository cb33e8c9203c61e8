/*
 * Maintains the company master table: lists companies, searches them, and adds, edits or deletes a
 * row keyed by company code. Each database action opens its own connection from the
 * CustomerDataConnectionString setting, runs one command and closes it, and each change ends by
 * rebinding the list. Editing takes two steps: the "Edt" list command loads a row into the form,
 * locks the code box and swaps Save for Update, then the Update click writes the other four fields
 * back by code. Save, Update and Cancel return the form to add mode through clearInputControls.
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
using System.Data.SqlClient;

public partial class MasterForm_Company : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Re-enabled on every request because only the "Edt" command disables it, and only for the
        // response it produces; without this the code box would stay locked after an update or
        // cancel.
        txtCOMPANYCODE.Enabled = true;
        // Visitors without a session pay code go to the start page before any data is read.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        if (!Page.IsPostBack)
        {
            bindEmployeeDetailsToListView();
            
        }
    }

    protected void btn_Search_Click(object sender, EventArgs e)
    {
        // An empty box leaves the current list on screen, and Search All reloads it. The term is
        // wrapped in wildcards, so "AB" matches any code or name containing "AB", and % or _ typed
        // by the user also act as wildcards.
        if (txtSearch.Text != "")
        {
            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            string myQuery = "SELECT * FROM tblCompany WHERE COMPANYCODE like @SEARCH or COMPANYName like @SEARCH";
            SqlCommand cmd = new SqlCommand(myQuery, myConnection);
            cmd.Parameters.AddWithValue("@SEARCH", "%" + txtSearch.Text + "%");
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

    private void bindEmployeeDetailsToListView()
    {
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string myQuery = "SELECT * FROM tblCompany where 1 = 1 ";
        
        // "ALL" or an empty value lists every company; any other value is placed verbatim inside
        // the IN list, so only the codes it names are shown.
        if (Session["AuthComp"].ToString() != "ALL" && Session["AuthComp"].ToString() != "")
        {
            myQuery = myQuery + " and CompanyCode in (" + Session["AuthComp"] + ")";
        }

        SqlCommand cmd = new SqlCommand(myQuery, myConnection);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        lstViewEmployeeDetails.DataSource = cmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        cmd.Connection.Close();
    }

    /// <summary>
    /// Empties all five boxes and shows Save instead of Update, which is how Save, Update and
    /// Cancel put the form back into add mode.
    /// </summary>
    private void clearInputControls()
    {
        txtCOMPANYNAME.Text = String.Empty;
        txtCOMPANYCODE.Text = String.Empty;
        txtCOMPANYADDRESS.Text = String.Empty;
        txtPANNUM.Text = String.Empty;
        txtTANNUMBER.Text = String.Empty;
        btnSave.Visible = true;
        btnUpdate.Visible = false;
    }

    /// <summary>
    /// If any employee is still assigned the company, only an alert is shown; the row is kept and
    /// the list is not rebound.
    /// </summary>
    private void deleteCompany(string COMPANYCODE)
    {
        //check before deleting
        if (clsProjectFunction.isEmployeeAssigned("Company", COMPANYCODE))
        {
            ClientScript.RegisterStartupScript(this.GetType(),
                    "myalert", "alert('Company can not be deleted beacuse some employee is assigned this Company.');", true);
            return;
        }

        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string myQuery = "DELETE FROM tblCompany WHERE COMPANYCODE=@COMPANYCODE";
        SqlCommand cmd = new SqlCommand(myQuery, myConnection);
        cmd.Parameters.AddWithValue("@COMPANYCODE", COMPANYCODE);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        bindEmployeeDetailsToListView();

    }
    public void bindCompanyDetailToEdit(string COMPANYCODE1)
    {
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string myQuery = "SELECT * FROM tblCompany WHERE COMPANYCODE=@COMPANYCODE";
        SqlCommand cmd = new SqlCommand(myQuery, myConnection);
        cmd.Parameters.AddWithValue("@COMPANYCODE", COMPANYCODE1);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        SqlDataReader dr = cmd.ExecuteReader();
        // If the code no longer exists, the form and buttons keep their previous state. Values are
        // trimmed so padded column values show without trailing spaces, and the trimmed code is
        // what the Update click later matches on.
        if (dr.HasRows)
        {
            dr.Read();
            txtCOMPANYNAME.Text = dr["COMPANYNAME"].ToString().Trim();
            txtCOMPANYCODE.Text = dr["COMPANYCODE"].ToString().Trim();
            txtCOMPANYADDRESS.Text = dr["COMPANYADDRESS"].ToString().Trim();
            txtPANNUM.Text = dr["PANNUM"].ToString().Trim();
            txtTANNUMBER.Text = dr["TANNUMBER"].ToString().Trim();
            btnUpdate.Visible = true;
            btnSave.Visible = false;
        }
        cmd.Connection.Close();
    }

    private bool ValidateForm()
    {
        if (txtCOMPANYCODE.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(),
                    "myalert", "alert('Please Enter Company Code');", true);
            txtCOMPANYCODE.Focus();
            return false;
        }
        if (txtCOMPANYNAME.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(),
                    "myalert", "alert('Please Enter Company Name');", true);
            txtCOMPANYNAME.Focus();
            return false;
        }

        // Reached only from Save; the update path never calls ValidateForm, which is why the code
        // box is locked while editing, since COMPANYCODE is the key the UPDATE matches on.
        string sql1 = "Select * from tblCompany where CompanyCode = @CompanyCode";
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        SqlCommand cmd = new SqlCommand(sql1, myConnection);
        cmd.Parameters.AddWithValue("@CompanyCode", txtCOMPANYCODE.Text.Trim());
        cmd.Connection.Open();
        // CloseConnection makes the reader's Close also release the connection, and HasRows is
        // captured first so the alert path needs no open reader.
        SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
        bool codeExists = dr.HasRows;
        dr.Close();
        
        if (codeExists)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Code Already Exists.');", true);
            txtCOMPANYCODE.Focus();
            return false;
        }

        return true;
    }
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        if (e.CommandName == "Del")
        {
            string COMPANYCODE = Convert.ToString(e.CommandArgument);
            deleteCompany(COMPANYCODE);
        }
        else if (e.CommandName == "Edt")
        {
            // Locks the key for this response so only the other fields can be changed before
            // Update.
            txtCOMPANYCODE.Enabled = false;
            string COMPANYCODE1 = Convert.ToString(e.CommandArgument);
            bindCompanyDetailToEdit(COMPANYCODE1);
            // Holds the selected code on the page; the Update click clears it but matches on the
            // code box instead.
            hfSelectedRecord.Value = COMPANYCODE1;
        }
    }


    protected void btnSave_Click1(object sender, EventArgs e)
    {
        if (ValidateForm() == false)
            return;

        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string myQuery = "INSERT INTO tblCompany " +
                " (COMPANYCODE,COMPANYNAME,COMPANYADDRESS,PANNUM,TANNUMBER)"+
                " VALUES " +
                " (@COMPANYCODE,@COMPANYNAME,@COMPANYADDRESS,@PANNUM,@TANNUMBER)";
        SqlCommand cmd = new SqlCommand(myQuery, myConnection);
        // Fields are inserted exactly as typed; only the duplicate check used the trimmed code.
        cmd.Parameters.AddWithValue("@COMPANYCODE", this.txtCOMPANYCODE.Text);
        cmd.Parameters.AddWithValue("@COMPANYNAME", this.txtCOMPANYNAME.Text);
        cmd.Parameters.AddWithValue("@COMPANYADDRESS", this.txtCOMPANYADDRESS.Text);
        cmd.Parameters.AddWithValue("@PANNUM", this.txtPANNUM.Text);
        cmd.Parameters.AddWithValue("@TANNUMBER", this.txtTANNUMBER.Text);
        if (myConnection.State == ConnectionState.Closed)
        {
            myConnection.Open();
        }
        cmd.ExecuteNonQuery();
        myConnection.Close();
        // The script is emitted when the page renders, so registering it before the reset and
        // rebind does not change what the user sees.
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Saved Successfully.');", true);
        clearInputControls();
        bindEmployeeDetailsToListView();

    }
    protected void btnUpdate_Click1(object sender, EventArgs e)
    {
        SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // Only the four descriptive columns are written; COMPANYCODE only finds the row, and a
        // code matching no row changes nothing and raises no error.
        string myQuery = "UPDATE tblCompany SET COMPANYNAME=@COMPANYNAME,COMPANYADDRESS=@COMPANYADDRESS,PANNUM=@PANNUM,TANNUMBER=@TANNUMBER WHERE COMPANYCODE=@COMPANYCODE";
                
        SqlCommand cmd = new SqlCommand(myQuery, myConnection);
        cmd.Parameters.AddWithValue("@COMPANYCODE", txtCOMPANYCODE.Text);
        cmd.Parameters.AddWithValue("@COMPANYNAME", txtCOMPANYNAME.Text);
        cmd.Parameters.AddWithValue("@COMPANYADDRESS", this.txtCOMPANYADDRESS.Text);
        cmd.Parameters.AddWithValue("@PANNUM", this.txtPANNUM.Text);
        cmd.Parameters.AddWithValue("@TANNUMBER", this.txtTANNUMBER.Text);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        clearInputControls();
        bindEmployeeDetailsToListView();
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updated Successfully.');", true);
        // Repeats what clearInputControls already set, then forgets the selected code so the page
        // is fully back in add mode.
        btnSave.Visible = true;
        btnUpdate.Visible = false;
        hfSelectedRecord.Value = String.Empty;

    }
    /// <summary>
    /// Returns the form to add mode; hfSelectedRecord keeps whatever code it held.
    /// </summary>
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        clearInputControls();
        
    }
}
