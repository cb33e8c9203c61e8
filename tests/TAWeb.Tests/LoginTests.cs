using Xunit;

namespace TAWeb.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LoginPageShowsSoftwareNameAndMessage()
        {
            WebPage page = new WebFormsClient().Get("/Default.aspx");
            Assert.Equal(200, page.Status);
            Assert.Contains("Time Attendance", page.Text);
            Assert.NotNull(page.Value("TextBox1"));
        }
    }
}
