using System.Diagnostics;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

// Starts the stand-ins in this process and the host (serve.sh host) on the built site.
public class Site : IDisposable
{
    public const string Url = "http://127.0.0.1:8080/";
    public const string AdminKey = "4f6c2a9e-admin";
    static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    static readonly string Db = Path.Combine(Path.GetTempPath(), "yx-test-" + Guid.NewGuid() + ".db");
    public static readonly HttpClient Http = new(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });
    readonly Process host;

    public Site()
    {
        SqlServer.Start(Db, Path.Combine(Root, "src/TM-telderia5-280/App_Data/YX.sql"));
        Sql("insert into YX_Admin values (1, 'admin', '" + AdminKey + "')");
        AlipayGateway.Start();
        host = Process.Start(new ProcessStartInfo("bash", "serve.sh host") { WorkingDirectory = Root })!;
        for (var until = DateTime.Now.AddMinutes(3); DateTime.Now < until; Thread.Sleep(1000))
        {
            try
            {
                if (Http.GetAsync(Url + "Admin/PayOnline/Alipay_FanKui.aspx").Result.IsSuccessStatusCode) break;
            }
            catch (AggregateException)
            {
            }
        }
    }

    public void Dispose() => host.Kill(true);

    public static object? Sql(string sql)
    {
        using var db = new SqliteConnection("Data Source=" + Db);
        db.Open();
        return new SqliteCommand(sql, db).ExecuteScalar();
    }

    public static string Get(string path, out HttpResponseMessage response, HttpContent? post = null, string adminKey = AdminKey)
    {
        var request = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, Url + path) { Content = post };
        request.Headers.Add("Cookie", "YX_Admin=" + adminKey);
        response = Http.Send(request);
        return response.Content.ReadAsStringAsync().Result;
    }

    // a postback: the page's hidden fields from the GET, then the given fields
    public static string PostBack(string path, params (string, string)[] fields)
    {
        var form = Regex.Matches(Get(path, out _), "<input type=\"hidden\" name=\"(\\w+)\" id=\"\\w+\" value=\"([^\"]*)\"")
            .Where(m => !fields.Any(f => f.Item1 == m.Groups[1].Value))
            .Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)))
            .Concat(fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2)));
        return Get(path, out _, new FormUrlEncodedContent(form));
    }

    // Alipay's sign: the parameters but sign and sign_type, sorted by name, then the key, MD5
    public static string Sign(IEnumerable<KeyValuePair<string, string>> fields, string key)
    {
        var text = string.Join("&", fields.Where(f => f.Value != "" && f.Key != "sign" && f.Key != "sign_type")
            .OrderBy(f => f.Key, StringComparer.Ordinal).Select(f => f.Key + "=" + f.Value)) + key;
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site>
{
}
