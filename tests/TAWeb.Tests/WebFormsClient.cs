/*
 * A test helper that acts as a browser against the running Web Forms site. WebFormsClient sends
 * every request through one HttpClient with its own cookie store, and wraps each response in a
 * WebPage, which scrapes the posted fields and the buttons out of the HTML. Post copies a fetched
 * page's fields, applies the changes by name or control id, adds the clicked button or event
 * target, and posts to the page's form action, so a page must be fetched before it can be posted.
 * Static helpers read the connection string from the site's web.config and run SQL directly to
 * prepare or check rows.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

// The tests share one running program and its settings rows, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TAWeb.Tests
{
    /// <summary>
    /// Drives the started program as a browser would: keeps the cookie, reads a page's form fields and posts
    /// them back with the clicked button or __EVENTTARGET.
    /// </summary>
    public class WebFormsClient
    {
        /// <summary>
        /// The environment variable overrides the default, and paths are joined by plain
        /// concatenation, so every path passed in must start with "/".
        /// </summary>
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("TAWEB_URL") ?? "http://127.0.0.1:8080";
        readonly HttpClient http;

        public WebFormsClient()
        {
            // The cookie container keeps the session cookie between requests, so each client
            // instance is one separate logged-in session.
            http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(5) };
        }

        public WebPage Get(string path)
        {
            // Blocks on the task. The WebPage gets the final URL after any redirect the handler
            // follows.
            return Read(http.GetAsync(BaseUrl + path).Result);
        }

        /// <summary>Posts the page's form back; changes are keyed by field name or control id, a null value drops the field (an unticked box).</summary>
        public WebPage Post(WebPage page, string button = null, IDictionary<string, string> changes = null, string eventTarget = null, string eventArgument = "")
        {
            // Works on a copy, so the same page object can be posted more than once with different
            // changes.
            var fields = new Dictionary<string, string>(page.Fields);
            foreach (var change in changes ?? new Dictionary<string, string>())
            {
                // A control id such as "txtCode" resolves to a full name ending in "$txtCode" when
                // the page has one.
                string name = page.NameOf(change.Key);
                if (change.Value == null) fields.Remove(name); else fields[name] = change.Value;
            }
            // Only the clicked button's name and caption are sent, as a browser does. Buttons are
            // never in Fields, so no other button posts.
            if (button != null) fields[page.NameOf(button)] = page.ButtonText(button);
            if (eventTarget != null)
            {
                // Mimics a __doPostBack link: the target is the full control name, and the
                // argument defaults to empty.
                fields["__EVENTTARGET"] = page.NameOf(eventTarget);
                fields["__EVENTARGUMENT"] = eventArgument;
            }
            var content = new FormUrlEncodedContent(fields);
            return Read(http.PostAsync(page.Action, content).Result);
        }

        /// <summary>A client logged in as the seeded administrator.</summary>
        public static WebFormsClient Admin()
        {
            return LoginAs("admin", "admin");
        }

        /// <summary>A new client logged in as the user; the login lands on the main page.</summary>
        public static WebFormsClient LoginAs(string user, string password)
        {
            var client = new WebFormsClient();
            // A wrong user or password fails the calling test here, because the login then does
            // not land on the main page.
            Assert.EndsWith("/MainPage/Main.aspx", client.Login(user, password).Url.AbsolutePath);
            return client;
        }

        /// <summary>Form changes from name/value pairs: Form("txtCode", "M1", "txtName", "First").</summary>
        public static Dictionary<string, string> Form(params string[] pairs)
        {
            var form = new Dictionary<string, string>();
            // The pairs alternate key and value. An odd count throws on the last key, and a
            // repeated key keeps its later value.
            for (int i = 0; i < pairs.Length; i += 2) form[pairs[i]] = pairs[i + 1];
            return form;
        }

        public WebPage Login(string user, string password)
        {
            // The login page is fetched first so that the post carries its hidden state fields.
            WebPage login = Get("/Default.aspx");
            return Post(login, "Button1", new Dictionary<string, string> { { "txtUserName", user }, { "txtPassword", password } });
        }

        static WebPage Read(HttpResponseMessage response)
        {
            // Uses the request URI of the final response, so a redirect shows up as the page the
            // browser ends on.
            return new WebPage(response.RequestMessage.RequestUri, (int)response.StatusCode, response.Content.ReadAsStringAsync().Result);
        }

        public static SqlConnection OpenDatabase()
        {
            var config = XDocument.Load(System.IO.Path.Combine(RepositoryRoot(), "site", "web.config"));
            // First throws if web.config has no entry with that name.
            string connection = config.Descendants("add").First(e => (string)e.Attribute("name") == "CustomerDataConnectionString").Attribute("connectionString").Value;
            var cn = new SqlConnection(connection);
            cn.Open();
            // The caller owns the open connection and must dispose it.
            return cn;
        }

        public static object Scalar(string sql, params (string Name, object Value)[] parameters)
        {
            using (var cn = OpenDatabase())
            using (var cmd = new SqlCommand(sql, cn))
            {
                foreach (var p in parameters) cmd.Parameters.AddWithValue(p.Name, p.Value);
                // Returns the first column of the first row, null when there are no rows, or
                // DBNull when that value is null.
                return cmd.ExecuteScalar();
            }
        }

        public static int Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using (var cn = OpenDatabase())
            using (var cmd = new SqlCommand(sql, cn))
            {
                foreach (var p in parameters) cmd.Parameters.AddWithValue(p.Name, p.Value);
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>The field of a test's own leave type, made as the leave master makes it (next free Lnn) when missing.</summary>
        public static string LeaveField(string code, string type, string isFixed)
        {
            // Retry loop: exceptions on attempts 0 to 2 are swallowed and the loop repeats; a
            // failure on the fourth attempt propagates. It exits only by returning an existing
            // row's field.
            for (int i = 0; ; i++)
            {
                try
                {
                    object field = Scalar("select LeaveField from tblLeaveMaster where LeaveCode = @C", ("@C", code));
                    // An existing row is reset to the given type and Fixed flag with zero limits,
                    // so a test always starts from the same settings. After an insert, the next
                    // pass takes this branch.
                    if (field != null)
                    {
                        Execute("update tblLeaveMaster set IsOffInclude = 'N', IsHolidayInclude = 'N', LeaveType = @T, SMin = 0, SMax = 0, Fixed = @X, PastLDays = 0, FutureLDays = 0 where LeaveCode = @C",
                                ("@C", code), ("@T", type), ("@X", isFixed));
                        return (string)field;
                    }
                    // Takes the highest two-digit number after "L" and adds one. For example, if
                    // L03 is the highest, the next is "L04". An empty table gives isnull 0 and so
                    // "L01".
                    string next = "L" + (Convert.ToInt32(Scalar("select isnull(max(cast(substring(LeaveField,2,2) as int)),0) from tblLeaveMaster")) + 1).ToString("00");
                    Execute("insert into tblLeaveMaster(LeaveField, LeaveCode, LeaveDescription, IsOffInclude, IsHolidayInclude, IsLeaveAccrual, LeaveType, SMin, SMax, Present, Leave, LeaveLimit, Fixed, PastLDays, FutureLDays) " +
                            "values(@F, @C, @C, 'N', 'N', 'N', @T, 0, 0, 0, 0, 0, @X, 0, 0)", ("@F", next), ("@C", code), ("@T", type), ("@X", isFixed));
                }
                catch (Exception) when (i < 3) { }
            }
        }

        static string RepositoryRoot()
        {
            // Walks up from the test output directory to the folder holding TAWeb.csproj. If none
            // is found, dir becomes null and the loop throws.
            var dir = new System.IO.DirectoryInfo(AppContext.BaseDirectory);
            while (!System.IO.File.Exists(System.IO.Path.Combine(dir.FullName, "TAWeb.csproj"))) dir = dir.Parent;
            return dir.FullName;
        }
    }

    public class WebPage
    {
        public Uri Url { get; }
        public int Status { get; }
        public string Html { get; }
        /// <summary>
        /// Holds what a browser would post: named inputs, only checked boxes and radios, each
        /// select's chosen option and textarea text. Buttons are kept apart.
        /// </summary>
        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();
        readonly Dictionary<string, string> buttons = new Dictionary<string, string>();

        public WebPage(Uri url, int status, string html)
        {
            Url = url;
            Status = status;
            Html = html;
            foreach (Match m in Regex.Matches(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
            {
                // An input without a type counts as text. Attr only reads quoted attribute values.
                string name = Attr(m.Value, "name"), type = (Attr(m.Value, "type") ?? "text").ToLowerInvariant();
                if (name == null) continue;
                string value = Attr(m.Value, "value") ?? "";
                if (type == "submit" || type == "button" || type == "image") buttons[name] = value;
                else if (type == "checkbox" || type == "radio") { if (Regex.IsMatch(m.Value, @"\bchecked\b", RegexOptions.IgnoreCase)) Fields[name] = Attr(m.Value, "value") ?? "on"; }
                else Fields[name] = value;
            }
            foreach (Match m in Regex.Matches(html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(m.Groups[1].Value, "name");
                var options = Regex.Matches(m.Groups[2].Value, @"<option\b([^>]*)>(.*?)</option>", RegexOptions.IgnoreCase | RegexOptions.Singleline).Cast<Match>().ToList();
                // With no selected option, the first option is used, as a single select shows it.
                // The option's value attribute is preferred over its text.
                var chosen = options.FirstOrDefault(o => Regex.IsMatch(o.Groups[1].Value, @"\bselected\b", RegexOptions.IgnoreCase)) ?? options.FirstOrDefault();
                if (name != null && chosen != null) Fields[name] = WebUtility.HtmlDecode(Attr(chosen.Groups[1].Value, "value") ?? chosen.Groups[2].Value);
            }
            foreach (Match m in Regex.Matches(html, @"<textarea\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string name = Attr(m.Groups[1].Value, "name");
                // HTML drops the first newline after an opening textarea tag, so a leading line
                // break is not part of the value.
                if (name != null) Fields[name] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
            }
        }

        public string Action
        {
            get
            {
                // Without an action attribute the group is empty, so the post goes back to the
                // page's own URL. A relative action resolves against the page URL.
                var m = Regex.Match(Html, @"<form\b[^>]*\baction=""([^""]*)""", RegexOptions.IgnoreCase);
                return new Uri(Url, WebUtility.HtmlDecode(m.Groups[1].Value)).ToString();
            }
        }

        /// <summary>The page's text without tags, for checking what it shows.</summary>
        public string Text => WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html, @"<script\b.*?</script>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase), "<[^>]*>", " "));

        /// <summary>The alert() messages the page raises when it loads.</summary>
        public List<string> Alerts => Regex.Matches(Html, @"alert\('((?:[^'\\]|\\.)*)'\)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();

        /// <summary>A field or button name for a control id or a name; ids inside lists and panels end the name after '$'.</summary>
        public string NameOf(string idOrName)
        {
            // An exact field or button name is used as it is.
            if (Fields.ContainsKey(idOrName) || buttons.ContainsKey(idOrName)) return idOrName;
            // Also searches every name attribute in the HTML, so controls missing from Fields,
            // such as unchecked boxes, can still be addressed by id.
            var names = Fields.Keys.Concat(buttons.Keys).Concat(Regex.Matches(Html, @"\bname=""([^""]+)""").Cast<Match>().Select(m => m.Groups[1].Value));
            // The first name ending in "$" plus the id wins. With no match the text is returned
            // unchanged and posts under that key.
            return names.FirstOrDefault(n => n.EndsWith("$" + idOrName)) ?? idOrName;
        }

        /// <summary>The postback name (button) or __doPostBack target (link) of control id in the first table row that shows rowText.</summary>
        public string InRow(string rowText, string id)
        {
            // Each piece runs from one <tr to the next, and rowText is matched against the raw
            // HTML of that piece.
            foreach (string row in Regex.Split(Html, @"<tr\b"))
            {
                if (!row.Contains(rowText)) continue;
                // Matches either a name attribute or a __doPostBack argument, with the quote raw
                // or HTML-encoded, ending in "$" plus the id. The id is placed into the pattern
                // unescaped.
                Match m = Regex.Match(row, @"(?:name=""|__doPostBack\(&#39;|__doPostBack\(')([^""&']*\$" + id + ")");
                if (m.Success) return m.Groups[1].Value;
            }
            throw new Exception(id + " not found in the row of " + rowText);
        }

        /// <summary>The form with the check-list items whose labels start with the given texts ticked.</summary>
        public Dictionary<string, string> Tick(Dictionary<string, string> form, params string[] labels)
        {
            foreach (string label in labels)
            {
                // Expects the check-list markup in this exact order: id, type, name, then value,
                // followed by a label for that id whose text starts with the label given.
                var m = Regex.Match(Html, @"<input id=""([^""]+)"" type=""checkbox"" name=""([^""]+)""[^>]*?value=""([^""]*)""[^>]*>\s*<label for=""\1"">" + Regex.Escape(label));
                Assert.True(m.Success, "no item " + label);
                // Adds to the given form and returns it, so a call can wrap Form(...) directly.
                form[m.Groups[2].Value] = WebUtility.HtmlDecode(m.Groups[3].Value);
            }
            return form;
        }

        public string ButtonText(string id)
        {
            // Returns "" for an unknown button, which still posts under the resolved name.
            return buttons.TryGetValue(NameOf(id), out string text) ? text : "";
        }

        public string Value(string id)
        {
            // Returns null when the control posts nothing, for example an unchecked box.
            return Fields.TryGetValue(NameOf(id), out string value) ? value : null;
        }

        static string Attr(string tag, string name)
        {
            // Accepts double- or single-quoted values. The name is placed into the pattern
            // unescaped.
            var m = Regex.Match(tag, @"\b" + name + @"\s*=\s*(?:""([^""]*)""|'([^']*)')", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value) : null;
        }
    }
}
