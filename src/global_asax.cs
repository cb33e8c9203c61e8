/// <summary>
/// The application type that pages name as ApplicationInstance (the generated class of Global.asax).
/// </summary>
namespace ASP
{
    public class global_asax : System.Web.HttpApplication
    {
    }
}
