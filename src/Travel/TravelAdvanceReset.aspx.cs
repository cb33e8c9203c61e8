/*
 * Clears the clsFunction travel-advance selection values and redirects to TravelAdvance.aspx, so
 * that page opens as a new application with a fresh voucher number instead of in approval mode.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;


public partial class Travel_TravelAdvanceReset : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        clsFunction.T_Paycode = "";
        clsFunction.T_EmpName = "";
        clsFunction.T_VoucherNo = "";
        clsFunction.T_Level = "";
        clsFunction.T_IsEdit = "";
        Response.Redirect("TravelAdvance.aspx");
    }
}
