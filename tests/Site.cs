// The tests' browser: keeps the session cookie, follows redirects and posts a page's form back as a browser does
// (every field with its value, the hidden __VIEWSTATE/__EVENTVALIDATION, the button pressed, or
// __EVENTTARGET/__EVENTARGUMENT for links). The site is the one test.sh starts; its database file is TEST_DB.
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One browser: its own HttpClient and cookies, plus the last response and HTML, which every form
/// helper reads to build the next request.
/// </summary>
public class Site
{
    public const string Root = "http://127.0.0.1:8080/Manager/";
    /// <summary>
    /// The cookie container keeps the session cookie between requests; HttpClientHandler follows
    /// redirects by default.
    /// </summary>
    readonly HttpClient http = new(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(5) };
    public HttpResponseMessage Response { get; private set; }
    /// <summary>
    /// The address after any redirect, because the handler updates the request's URI when it
    /// follows one.
    /// </summary>
    public Uri Url => Response.RequestMessage.RequestUri;
    public string Html { get; private set; }
    /// <summary>
    /// Text of the first alert('...') on the page, or an empty string when there is none, since a
    /// failed match yields an empty group.
    /// </summary>
    public string Alert => Regex.Match(Html, @"alert\('(.*?)'\)").Groups[1].Value;
    public string[] CheckBoxes => Regex.Matches(Html, "name=\"([^\"]*CheckBox1)\"").Select(m => m.Groups[1].Value).ToArray();

    public static Site Admin(string password = "admin")
    {
        var site = new Site();
        site.Get("AdminLogin.aspx");
        site.Click("btn_submit", ("txtusername", "admin"), ("txtpassword", password));
        return site;
    }

    // The same page in a browser whose session has ended: no session cookie.
    public Site Expired() => new() { Response = Response, Html = Html };

    public string Get(string page) => Send(new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(Root), page)));

    /// <summary>
    /// Adds the pressed button's name and its value attribute from the current page, as a browser
    /// does; a button missing from the page throws on the value lookup.
    /// </summary>
    public string Click(string button, params (string, string)[] fields) =>
        Post(Form(fields).Append(new(button, Attributes(Regex.Match(Html, $"<input([^>]*name=\"{button}\"[^>]*)>").Groups[1].Value)["value"])));

    /// <summary>
    /// The event fields come after the caller's, so they override any value the page or the caller
    /// gave them.
    /// </summary>
    public string PostBack(string target, string argument, params (string, string)[] fields) =>
        Post(Form([.. fields, ("__EVENTTARGET", target), ("__EVENTARGUMENT", argument)]));

    // Follows the index-th link whose text is text, as __doPostBack('target','argument') does.
    public string Command(string text, int index = 0, params (string, string)[] fields)
    {
        // Attributes decodes entities, so the &#39; quotes of the href become the plain quotes the
        // next pattern needs.
        string href = Attributes(Regex.Matches(Html, $"<a([^>]*)>{text}</a>")[index].Groups[1].Value)["href"];
        var call = Regex.Match(href, @"__doPostBack\('(.*?)','(.*?)'\)");
        return PostBack(call.Groups[1].Value, call.Groups[2].Value, fields);
    }

    public string Upload(string button, string field, string fileName, byte[] content)
    {
        var multipart = new MultipartFormDataContent();
        // Every form field becomes a text part and the button gets a dummy value; the file part
        // follows, with quoted names as a browser sends them.
        foreach (var pair in Form().Append(new(button, "x")))
            multipart.Add(new StringContent(pair.Value), pair.Key);
        var file = new ByteArrayContent(content);
        file.Headers.ContentDisposition = new("form-data") { Name = $"\"{field}\"", FileName = $"\"{fileName}\"" };
        file.Headers.ContentType = new("application/octet-stream");
        multipart.Add(file);
        return Send(new HttpRequestMessage(HttpMethod.Post, Action()) { Content = multipart });
    }

    /// <summary>
    /// Opens a new connection per call to the file in TEST_DB and returns the first column of the
    /// first row, or null; SQLite integers come back as long, hence 1L in the tests.
    /// </summary>
    public static object Sql(string sql)
    {
        using var db = new SqliteConnection("Data Source=" + Environment.GetEnvironmentVariable("TEST_DB"));
        db.Open();
        using var command = db.CreateCommand();
        command.CommandText = sql;
        return command.ExecuteScalar();
    }

    string Post(IEnumerable<KeyValuePair<string, string>> form) =>
        Send(new HttpRequestMessage(HttpMethod.Post, Action()) { Content = new FormUrlEncodedContent(form) });

    /// <summary>
    /// The form's action is resolved against the current URL, so a relative action posts back to
    /// the page shown.
    /// </summary>
    Uri Action() => new(Url, Attributes(Regex.Match(Html, "<form([^>]*)>").Groups[1].Value)["action"]);

    string Send(HttpRequestMessage request)
    {
        Response = http.Send(request);
        Html = Response.Content.ReadAsStringAsync().Result;
        return Html;
    }

    // The fields a browser sends: inputs (checkboxes only when ticked), text areas and each list's selected option.
    List<KeyValuePair<string, string>> Form(params (string Name, string Value)[] fields)
    {
        var form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input([^>]*)>"))
        {
            var a = Attributes(input.Groups[1].Value);
            string type = a.GetValueOrDefault("type", "text");
            // Skips unnamed, submit and file inputs, and checkboxes unless checked; a checked box
            // without a value sends on.
            if (a.ContainsKey("name") && type is not ("submit" or "file") && (type != "checkbox" || a.ContainsKey("checked")))
                form[a["name"]] = a.GetValueOrDefault("value", type == "checkbox" ? "on" : "");
        }
        // The optional line break right after the opening tag is not part of the value, as in a
        // browser.
        foreach (Match area in Regex.Matches(Html, "<textarea([^>]*)>\r?\n?(.*?)</textarea>", RegexOptions.Singleline))
            form[Attributes(area.Groups[1].Value)["name"]] = WebUtility.HtmlDecode(area.Groups[2].Value);
        foreach (Match list in Regex.Matches(Html, "<select([^>]*)>(.*?)</select>", RegexOptions.Singleline))
        {
            var options = Regex.Matches(list.Groups[2].Value, "<option([^>]*)>").Select(o => Attributes(o.Groups[1].Value)).ToList();
            // The option marked selected, otherwise the first, which is what a browser posts for
            // an untouched list.
            form[Attributes(list.Groups[1].Value)["name"]] = (options.FirstOrDefault(o => o.ContainsKey("selected")) ?? options[0])["value"];
        }
        foreach (var (name, value) in fields)
            form[name] = value;
        return form.ToList();
    }

    static Dictionary<string, string> Attributes(string tag) =>
        Regex.Matches(tag, "([\\w-]+)=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
}
