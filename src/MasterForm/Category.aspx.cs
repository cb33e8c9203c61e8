/*
 * Lists, searches, adds, edits and deletes rows of tblCatagory, keyed by the CAT code with a
 * CatagoryName. Page_Load turns away requests without a UserPaycode session value and fills the
 * list only on the first request. The list's Del and Edt commands either delete a row or load it
 * into the text boxes. Loading a row swaps the Save button for Update and locks the code box. Save
 * validates and inserts, Update rewrites the name for the code in the box, and both then clear the
 * form and rebind the list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using DBUtility;

public partial class MasterForm_Category : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The code box is re-enabled on every request. The Edt command disables it afterwards
        // because control events run after Page_Load, so it stays locked only in the response that
        // shows the loaded record.
        txtCategoryCode.Enabled = true;
        // Without a session user the page redirects, and the return keeps the rest of Page_Load
        // from running.
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
        // The list is bound only on the first request. On postbacks it keeps its rendered state
        // unless a handler rebinds it.
        if (!this.Page.IsPostBack)
        {
            bindEmployeeDetailsToListView();
        }
    }

    protected void btn_Search_Click(object sender, EventArgs e)
    {
        // An empty search box leaves the list as it is.
        if (txtSearch.Text != "")
        {
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
            string selectquery = "SELECT * FROM tblCatagory WHERE CAT like @Search or CatagoryName like @Search";
            SqlCommand comm = new SqlCommand(selectquery, conn);
            // The single parameter is used for both columns and wrapped in wildcards. For example,
            // "AB" becomes "%AB%" and matches any code or name containing AB.
            comm.Parameters.AddWithValue("@Search", "%" + txtSearch.Text + "%");
            if (comm.Connection.State == ConnectionState.Closed)
            {
                comm.Connection.Open();
            }
            // The open reader is bound directly, and DataBind reads it to the end before the
            // connection is closed.
            lstViewEmployeeDetails.DataSource = comm.ExecuteReader();
            lstViewEmployeeDetails.DataBind();
            comm.Connection.Close();
        }
    }

    protected void btn_Search_All_Click(object sender, EventArgs e)
    {
        bindEmployeeDetailsToListView();
    }

    // this function is used to bind category details to the list view
    private void bindEmployeeDetailsToListView()
    {
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string selectquery = "SELECT * FROM tblCatagory";
        SqlCommand comm = new SqlCommand(selectquery, conn);
        if (comm.Connection.State == ConnectionState.Closed)
        {
            comm.Connection.Open();
        }
        lstViewEmployeeDetails.DataSource = comm.ExecuteReader();
        lstViewEmployeeDetails.DataBind();
        comm.Connection.Close();
    }

    // this function is used clear all input controls
    private void clearInputControls()
    {
        txtCategoryName.Text = string.Empty;
        txtCategoryCode.Text = string.Empty;
        btnSave.Visible = true;
        btnUpdate.Visible = false;

    }

    // this function is used to delete a record from category master
    private void deleteCategory(string CategoryCode)
    {
        // When the helper reports the code as assigned to an employee, an alert is shown and the
        // table is left untouched.
        if (clsProjectFunction.isEmployeeAssigned("Catagory",CategoryCode))
        {
            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Category can not be deleted beacuse some employee is assigned this Category.');", true);
            return;
        }
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string deletequery = "DELETE FROM tblCatagory WHERE CAT=@CategoryCode";
        SqlCommand comm = new SqlCommand(deletequery, conn);
        comm.Parameters.AddWithValue("@CategoryCode", CategoryCode);
        if (comm.Connection.State == ConnectionState.Closed)
        {
            comm.Connection.Open();
        }
        comm.ExecuteNonQuery();
        comm.Connection.Close();
        // The list is rebound so the deleted row disappears in this response.
        bindEmployeeDetailsToListView();

    }

    // this function is used to bind the details to the input controls
    public void bindCategoryDetailToEdit(string CategoryCode1)
    {
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string selectquery = "SELECT * FROM tblCatagory WHERE CAT=@CategoryCode";
        SqlCommand comm = new SqlCommand(selectquery, conn);
        comm.Parameters.AddWithValue("@CategoryCode", CategoryCode1);
        if (comm.Connection.State == ConnectionState.Closed)
        {
            comm.Connection.Open();
        }
        SqlDataReader dr = comm.ExecuteReader();
        // When no row matches, the form and buttons keep their current state. Otherwise only the
        // first row is read.
        if (dr.HasRows)
        {
            dr.Read();
            // Values are trimmed before they are put into the boxes.
            txtCategoryName.Text = dr["CatagoryName"].ToString().Trim();
            txtCategoryCode.Text = dr["CAT"].ToString().Trim();
            btnUpdate.Visible = true;
            btnSave.Visible = false;

        }
        comm.Connection.Close();
    }

    // this funtion is used to validate the form inputs, returns false if the validation fails
    private bool ValidateForm()
    {
        // Checks run in order, and the first failure alerts, focuses its box and returns false.
        // Every alert uses the key "myalert", so a response carries at most one of them.
        if (txtCategoryCode.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please Enter Category Code');", true);
            txtCategoryCode.Focus();
            return false;
        }
        if (txtCategoryName.Text.Trim() == "")
        {
            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Please Enter Category Name');", true);
            txtCategoryName.Focus();
            return false;
        }
        // The trimmed code is looked up, and any returned row counts as an existing code.
        // CloseConnection makes each drChk.Close() also close the connection.
        string sqlCheck = "Select * from tblcatagory where CAT = @CategoryCode";
        SqlCommand commChk = new SqlCommand(sqlCheck, new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString));
        commChk.Parameters.AddWithValue("@CategoryCode", txtCategoryCode.Text.Trim());
        commChk.Connection.Open();
        SqlDataReader drChk = commChk.ExecuteReader(CommandBehavior.CloseConnection);
        if (drChk.HasRows)
        {
            drChk.Close();
            ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Code Already Exists.');", true);
            txtCategoryCode.Focus();
            return false;
        }
        drChk.Close();
        return true;
    }

    // these are the events
    protected void lstViewEmployeeDetails_ItemCommand(object sender, ListViewCommandEventArgs e)
    {
        // The category code is stored in hfSelectedRecord until the update clears it.
        String CategoryCode;
        String CategoryCode1;
        // Only Del and Edt are handled, and any other command name does nothing.
        switch (e.CommandName)
        {
            case "Del":
                CategoryCode1 = Convert.ToString(e.CommandArgument);
                this.deleteCategory(CategoryCode1);
                break;
            case "Edt":
                // Locking the code box keeps the code that the Update button will use as the WHERE
                // key.
                txtCategoryCode.Enabled = false;
                CategoryCode = Convert.ToString(e.CommandArgument);
                this.bindCategoryDetailToEdit(CategoryCode);
                hfSelectedRecord.Value = CategoryCode;
                break;
        }
    }

    protected void btnSave_Click1(object sender, EventArgs e)
    {
        if (!this.ValidateForm())
        {
            return;
        }
        // This runs only after ValidateForm has passed.
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);
        string insertquery = "INSERT INTO tblCatagory (CAT,CatagoryName) VALUES (@CategoryCode,@CategoryName)";
        SqlCommand comm = new SqlCommand(insertquery, conn);
        comm.Parameters.AddWithValue("@CategoryCode", txtCategoryCode.Text);
        comm.Parameters.AddWithValue("@CategoryName", txtCategoryName.Text);
        if (conn.State == ConnectionState.Closed)
        {
            conn.Open();
        }
        comm.ExecuteNonQuery();
        conn.Close();

        // Clearing the form returns it to Save mode before the list is rebound with the new row.
        this.clearInputControls();
        this.bindEmployeeDetailsToListView();
        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Record Saved Successfully.');", true);
    }

    protected void btnUpdate_Click1(object sender, EventArgs e)
    {
        SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["CustomerDataConnectionString"].ConnectionString);

        // Only the name changes. The code in the box selects the row, and when no row matches,
        // nothing is written but the success alert is still shown.
        string updatequery = "UPDATE tblCatagory SET CatagoryName=@CategoryName WHERE CAT=@CategoryCode";

        SqlCommand comm = new SqlCommand(updatequery, conn);
        comm.Parameters.AddWithValue("@CategoryCode", txtCategoryCode.Text);
        comm.Parameters.AddWithValue("@CategoryName", txtCategoryName.Text);

        if (comm.Connection.State == ConnectionState.Closed)
        {
            comm.Connection.Open();
        }

        comm.ExecuteNonQuery();
        comm.Connection.Close();

        this.clearInputControls();
        this.bindEmployeeDetailsToListView();

        btnSave.Visible = true;
        btnUpdate.Visible = false;
        // Clearing the hidden field ends the edit that Edt started.
        hfSelectedRecord.Value = string.Empty;
        ClientScript.RegisterStartupScript(GetType(), "myalert", "alert('Record Updated Successfully.');", true);
    }


    protected void btnCancel_Click(object sender, EventArgs e)
    {
        // Cancel only resets the boxes and buttons. It does not rebind the list or clear
        // hfSelectedRecord.
        this.clearInputControls();
    }
}
