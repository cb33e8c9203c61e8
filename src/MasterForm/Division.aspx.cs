/*
 * Lists, searches, adds, edits and deletes rows of tblDivision through a ListView and two text
 * boxes. Page_Load sends users with no session paycode back to Default.aspx and fills the list on
 * the first request, while the search buttons rebind it with filtered or full results. The row
 * commands "Del" and "Edt" either delete a code once no employee uses it, or load the row into the
 * text boxes and swap Save for Update. Save validates the input and inserts a row, and Update
 * changes only the name stored for the code in the box. Each database call opens its own
 * connection from the CustomerDataConnectionString setting and closes it after its command.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;

public partial class MasterForm_Division : System.Web.UI.Page
{

    #region Page Events
    protected void Page_Load(object sender, EventArgs e)
    {
        // The code box is re-enabled on every request, so the lock that Edt sets lasts only for
        // the response that shows a row for editing.
        txtSectionCode.Enabled = true;
        if (Session["UserPaycode"] == null)
        {
            // Redirect with true ends the response, so no data is bound for a user without a
            // session.
            Response.Redirect("~/Default.aspx", true);
            return;
        }
        if (!Page.IsPostBack)
        {
            // Only the first request binds here. Postbacks keep whatever list the last handler
            // bound.
            bindEmployeeDetailsToListView();
        }
    }
    #endregion
    #region Button Events

    protected void btn_Search_Click(object sender, EventArgs e)
    {
        // An empty search box leaves the list as it is. Search All is the way to show every row
        // again.
        if (txtSearch.Text != "")
        {
        SqlConnection sqlcon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string qry = "SELECT * FROM tblDivision WHERE DivisionCODE like @SEARCH or DivisionNAME like @SEARCH";
        SqlCommand sCmd = new SqlCommand(qry, sqlcon);
        // The wildcards on both sides make this a contains-match on either column, so "AC" matches
        // the code "FAC01" or the name "Accounts".
        sCmd.Parameters.AddWithValue("@SEARCH", "%" + txtSearch.Text + "%");
        if (sCmd.Connection.State == ConnectionState.Closed)
        {
            sCmd.Connection.Open();
        }
        // The open reader is the data source, so DataBind must consume it before the connection is
        // closed below.
        lstViewEmployeeDetails.DataSource = sCmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        sCmd.Connection.Close();
        }
    }
    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }



    #endregion

    #region User Defined Methods
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection sqlcon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string qry = "SELECT * FROM tblDivision";
        SqlCommand sCmd = new SqlCommand(qry, sqlcon);
        if (sCmd.Connection.State == ConnectionState.Closed)
        {
            sCmd.Connection.Open();
        }
        lstViewEmployeeDetails.DataSource = sCmd.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        sCmd.Connection.Close();
    }

    /// <summary>
    /// Returns the form to add mode: both boxes emptied, Save shown and Update hidden.
    /// </summary>
    private void clearInputControls()
    {
        txtSectionName.Text = string.Empty;
        txtSectionCode.Text = string.Empty;
        btnSave.Visible = true;
        btnUpdate.Visible = false;
    }

    private void deleteDivision(string SECTIONCODE)
    {
        // When clsProjectFunction.isEmployeeAssigned reports the code in use, only an alert is
        // shown and the table is left unchanged.
        if (clsProjectFunction.isEmployeeAssigned("Division", SECTIONCODE))
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Section can not be deleted beacuse some employee is assigned this Section.');", true);
            return;
        }
        SqlConnection sqlcon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string qry = "DELETE FROM tblDivision WHERE DivisionCODE=@SECTIONCODE";
        SqlCommand cmd = new SqlCommand(qry, sqlcon);
        cmd.Parameters.AddWithValue("@SECTIONCODE", SECTIONCODE);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        // Rebinding after the delete removes the row from the list.
        bindEmployeeDetailsToListView();
    }

    public void bindDivisionDetailToEdit(string SECTIONCODE1)
    {
        SqlConnection sqlcon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string qry = "SELECT * FROM tblDivision WHERE DivisionCODE=@SECTIONCODE";
        SqlCommand cmd = new SqlCommand(qry, sqlcon);
        cmd.Parameters.AddWithValue("@SECTIONCODE", SECTIONCODE1);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        SqlDataReader dr = cmd.ExecuteReader();
        // If no row has this code, the boxes and buttons keep their current state.
        if (dr.HasRows)
        {
            dr.Read();

            txtSectionName.Text = dr["DivisionNAME"].ToString().Trim();
            txtSectionCode.Text = dr["DivisionCODE"].ToString().Trim();
            btnUpdate.Visible = true;
            btnSave.Visible = false;
        }
        cmd.Connection.Close();
    }
    #endregion




    /// <summary>
    /// Rejects an empty code or name after trimming, then rejects a code already in tblDivision.
    /// Each failure shows an alert, focuses the box and returns false. Only the Save handler calls
    /// this check.
    /// </summary>
    private bool ValidateForm()
    {
        if (txtSectionCode.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Section Code');", true);
            txtSectionCode.Focus();
            return false;
        }
        if (txtSectionName.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Please Enter Section Name');", true);
            txtSectionName.Focus();
            return false;
        }
        SqlConnection sqlcon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string qry = "Select * from tblDivision where DivisionCode = @SECTIONCODE";
        SqlCommand cmd = new SqlCommand(qry, sqlcon);
        cmd.Parameters.AddWithValue("@SECTIONCODE", txtSectionCode.Text.Trim());
        sqlcon.Open();
        SqlDataReader dr = cmd.ExecuteReader();
        // Only whether a matching row exists is kept, and closing the connection ends the reader.
        bool codeExists = dr.HasRows;
        sqlcon.Close();
        if (codeExists)
        {
            ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Code Already Exists.');", true);
            txtSectionCode.Focus();
            return false;
        }
        return true;
    }
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        switch (e.CommandName)
        {
            case "Del":
                // CommandArgument carries the division code of the clicked row.
                string SECTIONCODE = Convert.ToString(e.CommandArgument);
                deleteDivision(SECTIONCODE);
                break;
            case "Edt":
                txtSectionCode.Enabled = false;
                string SECTIONCODE1 = Convert.ToString(e.CommandArgument);
                bindDivisionDetailToEdit(SECTIONCODE1);
                // The hidden field keeps the code being edited until Update clears it.
                hfSelectedRecord.Value = SECTIONCODE1;
                break;


        }
    }
    protected void btnSave_Click1(object sender, EventArgs e)
    {
        // Validation checks the trimmed code, while the insert below stores the text exactly as
        // typed.
        if (ValidateForm() == false) return;
        SqlConnection sqlcon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string qry = "INSERT INTO tblDivision (DivisionCODE,DivisionNAME) VALUES (@SECTIONCODE,@SECTIONNAME)";
        SqlCommand cmd = new SqlCommand(qry, sqlcon);
        cmd.Parameters.AddWithValue("@SECTIONCODE", txtSectionCode.Text);
        cmd.Parameters.AddWithValue("@SECTIONNAME", txtSectionName.Text);
        if (sqlcon.State == ConnectionState.Closed)
        {
            sqlcon.Open();
        }
        cmd.ExecuteNonQuery();
        sqlcon.Close();
        clearInputControls();
        bindEmployeeDetailsToListView();
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Saved Successfully.');", true);
    }
    protected void btnUpdate_Click1(object sender, EventArgs e)
    {
        SqlConnection sqlcon = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        // The code only picks the row and is never changed. If no row has that code, nothing is
        // updated.
        string qry = "UPDATE tblDivision SET DivisionNAME=@SECTIONNAME WHERE DivisionCODE=@SECTIONCODE";
        SqlCommand cmd = new SqlCommand(qry, sqlcon);
        cmd.Parameters.AddWithValue("@SECTIONCODE", txtSectionCode.Text);
        cmd.Parameters.AddWithValue("@SECTIONNAME", txtSectionName.Text);
        if (cmd.Connection.State == ConnectionState.Closed)
        {
            cmd.Connection.Open();
        }
        cmd.ExecuteNonQuery();
        cmd.Connection.Close();
        clearInputControls();
        bindEmployeeDetailsToListView();
        btnSave.Visible = true;
        btnUpdate.Visible = false;
        // Clears the code that Edt recorded, ending the edit.
        hfSelectedRecord.Value = string.Empty;
        ClientScript.RegisterStartupScript(this.GetType(), "myalert", "alert('Record Updated Successfully.');", true);
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Together with Page_Load re-enabling the code box, this puts the form back into add mode
        // without touching the table.
        clearInputControls();
    }
}
