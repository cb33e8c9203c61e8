/*
 * Each test puts the users or employees it needs straight into the database, then drives the pages
 * through WebFormsClient the way a browser would: it logs in through the login form, fetches pages
 * and posts their forms. It then checks the URL it lands on, the alerts and text that come back,
 * and the rows left in the database. Several tests post a page from a new WebFormsClient that
 * never logged in. That post must land on /Default.aspx and change nothing, and the same post from
 * the logged-in client must then succeed.
 */
using System.Threading.Tasks;
using Xunit;

namespace TAWeb.Tests
{
    /// <summary>Login, main page, change password, general message and user guide.</summary>
    public class MainPageTests
    {
        /// <summary>
        /// Deletes any existing row before inserting, so a test can rerun on a database that an
        /// earlier run left rows in without hitting a duplicate user.
        /// </summary>
        static void MakeUser(string user, string password, string userType)
        {
            WebFormsClient.Execute("Delete from tblUser where User_R = @U", ("@U", user));
            WebFormsClient.Execute("Insert into tblUser (User_R, Password, UserType, Auth_Dept, Auth_Comp) values (@U, @P, @T, '', '')", ("@U", user), ("@P", password), ("@T", userType));
        }

        static void MakeEmployee(string paycode, string password)
        {
            // The tblET row is removed along with the employee, so the two inserts below always
            // start from no rows for this paycode.
            WebFormsClient.Execute("Delete from tblET where Paycode = @P; Delete from tblEmployee where Paycode = @P", ("@P", paycode));
            // The password the caller passes goes into WebPassword. The tblET row below gets the
            // paycode itself as its Password, and the login tests sign in with the WebPassword
            // value.
            WebFormsClient.Execute("Insert into tblEmployee (Paycode, EmpName, PresentCardNo, Active, WebPassword) values (@P, 'Main Test Employee', @P, 'Y', @W)", ("@P", paycode), ("@W", password));
            WebFormsClient.Execute("Insert into tblET (Paycode, Password, IsReport, IsLevelHead) values (@P, @P, 'Y', 'N')", ("@P", paycode));
        }

        [Fact]
        public void AdminLogsInAndLandsOnMainPage()
        {
            WebPage main = new WebFormsClient().Login("admin", "admin");
            Assert.EndsWith("/MainPage/Main.aspx", main.Url.AbsolutePath);
            // The admin's main page is expected to carry a link to the user privilege page.
            Assert.Contains("UserPrivilege.aspx", main.Html);
        }

        [Fact]
        public void WrongPasswordStaysOnLoginPage()
        {
            WebPage page = new WebFormsClient().Login("admin", "wrong");
            Assert.EndsWith("/Default.aspx", page.Url.AbsolutePath);
            // A failed login does not move on to Main.aspx. It returns to the login page with this
            // alert.
            Assert.Contains("Invalid User Name or Password.", page.Alerts);
        }

        [Fact]
        public void EmployeeWithWebLoginLogsIn()
        {
            MakeEmployee("P0001", "pw1");
            Assert.EndsWith("/MainPage/Main.aspx", new WebFormsClient().Login("P0001", "pw1").Url.AbsolutePath);
        }

        [Fact]
        public async Task LevelHeadsLogInTogetherAndWithAnEmptyLevelUnderThem()
        {
            MakeEmployee("P0003", "pw3");
            MakeEmployee("P0004", "pw4");
            // Both employees become level heads, with L1 and L2 cleared.
            WebFormsClient.Execute("Update tblET set IsLevelHead = 'Y', L1 = '', L2 = '' where Paycode in ('P0003', 'P0004')");
            // Heads logging in at the same time each walk a tree of their own.
            var logins = new Task<WebPage>[6];
            for (int i = 0; i < logins.Length; i++)
            {
                // Even i logs in P0003 and odd i logs in P0004, so with six tasks each head signs
                // in three times at once. head is declared inside the loop, so each lambda
                // captures its own value.
                string head = i % 2 == 0 ? "P0003" : "P0004";
                logins[i] = Task.Run(() => new WebFormsClient().Login(head, head == "P0003" ? "pw3" : "pw4"));
            }
            // Every concurrent login must reach the main page. None of them may fail or land
            // elsewhere.
            foreach (WebPage login in await Task.WhenAll(logins)) Assert.EndsWith("/MainPage/Main.aspx", login.Url.AbsolutePath);
            // P0004 with P0003 as level-2 head and no level-1 head: the walk meets an empty code.
            WebFormsClient.Execute("Update tblET set L2 = 'P0003' where Paycode = 'P0004'");
            // With L2 pointing at P0003, P0003's login has to get past P0004's empty L1.
            Assert.EndsWith("/MainPage/Main.aspx", new WebFormsClient().Login("P0003", "pw3").Url.AbsolutePath);
        }

        [Fact]
        public void DepartmentHeadChangesOwnPassword()
        {
            MakeUser("P_head", "old1", "D");
            var client = WebFormsClient.LoginAs("P_head", "old1");
            WebPage page = client.Get("/MainPage/ChangePassword.aspx");
            // Posted without a logged-in session (an expired one), the change goes to the login.
            WebPage login = new WebFormsClient().Post(page, "btnProcess", WebFormsClient.Form("txtOldPassword", "old1", "txtNewPassword", "new1", "txtConfirmNewPassword", "new1"));
            Assert.EndsWith("/Default.aspx", login.Url.AbsolutePath);
            // The logged-in client still changes the password from old1, which shows the
            // sessionless post above left it unchanged.
            page = client.Post(page, "btnProcess", WebFormsClient.Form("txtOldPassword", "old1", "txtNewPassword", "new1", "txtConfirmNewPassword", "new1"));
            Assert.Contains("Password Changed Successfully", page.Text);
            // A department user's password is kept in tblUser.Password.
            Assert.Equal("new1", WebFormsClient.Scalar("Select Password from tblUser where User_R = 'P_head'"));
        }

        [Fact]
        public void ChangePasswordRefusesWrongOldPasswordAndMismatch()
        {
            MakeEmployee("P0002", "pw2");
            var client = WebFormsClient.LoginAs("P0002", "pw2");
            WebPage page = client.Get("/MainPage/ChangePassword.aspx");
            // Both refused posts reuse the page loaded by Get rather than the page each post
            // returns.
            WebPage result = client.Post(page, "btnProcess", WebFormsClient.Form("txtOldPassword", "pw2", "txtNewPassword", "a", "txtConfirmNewPassword", "b"));
            Assert.Contains("new password and confirm password not same.", result.Text);
            result = client.Post(page, "btnProcess", WebFormsClient.Form("txtOldPassword", "bad", "txtNewPassword", "a", "txtConfirmNewPassword", "a"));
            Assert.Contains("Old password does not match", result.Text);
            // An employee's password is read from tblEmployee.WebPassword, and after both refusals
            // it still holds pw2.
            Assert.Equal("pw2", WebFormsClient.Scalar("Select WebPassword from tblEmployee where Paycode = 'P0002'"));
        }

        [Fact]
        public void GeneralMessageShowsOnLoginPage()
        {
            var client = WebFormsClient.Admin();
            WebPage page = client.Get("/Administration/GeneralMessage.aspx");
            // A blank message is refused with an alert before anything is saved.
            Assert.Contains("Please enter message.", client.Post(page, "btnSave", WebFormsClient.Form("txtMessage", "")).Alerts);
            client.Post(page, "btnSave", WebFormsClient.Form("txtMessage", "Office closed on Friday."));
            // Posted without a logged-in session, Delete goes to the login and keeps the message.
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnDelete").Url.AbsolutePath);
            // A fresh client that never logged in reads the saved message from TextBox1 on the
            // login page, which proves the sessionless Delete kept it.
            Assert.Equal("Office closed on Friday.", new WebFormsClient().Get("/Default.aspx").Value("TextBox1"));
        }

        [Fact]
        public void UserGuideOpensTheGuide()
        {
            var client = WebFormsClient.Admin();
            // The logged-in client posts btnLogOutandClose, and the page that comes back is kept
            // for the checks below.
            WebPage page = client.Post(client.Get("/MainPage/UserGuide.aspx"), "btnLogOutandClose");
            Assert.EndsWith("/Default.aspx", new WebFormsClient().Post(page, "btnLogOutandClose").Url.AbsolutePath);
            // The returned page opens the guide in a new window through window.open.
            Assert.Contains("window.open('../Document/LG.pdf'", page.Html);
            // The same client can still fetch the guide after that post, and the body begins with
            // the PDF signature.
            Assert.StartsWith("%PDF", client.Get("/Document/LG.pdf").Html);
        }
    }
}
