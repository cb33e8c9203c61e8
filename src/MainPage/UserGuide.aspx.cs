/*
 * Shows the user guide page to logged-in users; its button opens the guide PDF in a separate
 * browser window.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class MainPage_UserGuide : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["UserPaycode"] == null)
        {
            Response.Redirect("~/Default.aspx");
            return;
        }
    }

    protected void btnLogOutandClose_Click(object sender, EventArgs e)
    {

        // Writes a script that opens the PDF in a window named "_newtab". That name is not a
        // reserved target, so later clicks reuse the same window.
        Response.Write("<script>");
        Response.Write("window.open('../Document/LG.pdf', '_newtab');");
        Response.Write("</script>");

    }
}
