/*
 * Starts one copy of the site for the whole test run and gives tests two ways to reach it. Site
 * runs SQL straight on the copied database to seed rows, and Browser signs in over HTTP and calls
 * pages and page methods. Site copies the source folder into a temp folder without its database
 * files, launches the start script on two free ports, and waits until the sign-in handler answers.
 * Browser keeps cookies, so each instance is one signed-in session. Dispose stops the server and
 * deletes the copy.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Stores.Tests;

/// <summary>
/// A fresh copy of the built site (src/ without its database) served by the README's start
/// command on free ports, for the whole test run.
/// </summary>
public sealed class Site : IDisposable
{
    readonly Process server;
    readonly string root;
    public Uri BaseAddress { get; }

    public Site()
    {
        string repo = AppContext.BaseDirectory;
        // Walks up from the test binaries' folder to the first folder that contains start.sh,
        // which is then used as the repository root.
        while (!File.Exists(Path.Combine(repo, "start.sh")))
            repo = Path.GetDirectoryName(repo);
        // A new GUID-named folder under the temp directory, so separate runs do not share a
        // database file.
        root = Path.Combine(Path.GetTempPath(), "stores-site-" + Guid.NewGuid().ToString("N"));
        Copy(Path.Combine(repo, "src"), root);
        int port = FreePort(), fcgiPort = FreePort();
        BaseAddress = new Uri($"http://127.0.0.1:{port}/");
        var start = new ProcessStartInfo("bash", Path.Combine(repo, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
        start.Environment["SITE"] = root;
        start.Environment["PORT"] = port.ToString();
        start.Environment["FCGI_PORT"] = fcgiPort.ToString();
        server = Process.Start(start);
        using var http = new HttpClient();
        // Polls the sign-in handler every 500 ms, swallowing connection failures for the first 120
        // tries (about a minute); on the 120th retry a failure propagates, or a non-success status
        // throws.
        for (int i = 0; ; i++)
        {
            try
            {
                if (http.GetAsync(new Uri(BaseAddress, "SignIn.ashx")).Result.IsSuccessStatusCode)
                    break;
            }
            catch (AggregateException) when (i < 120) { }
            if (i >= 120)
                throw new InvalidOperationException("The site did not start");
            Thread.Sleep(500);
        }
    }

    /// <summary>Runs SQL on the site's database, as the absent administration module would.</summary>
    public void Sql(string sql, params (string Name, object Value)[] values)
    {
        // The database file is in the copied site's App_Data, and each call opens its own
        // connection; values are bound as named parameters rather than written into the SQL.
        using var connection = new SqliteConnection("Data Source=" + Path.Combine(root, "App_Data", "Stores.db"));
        connection.Open();
        using var command = new SqliteCommand(sql, connection);
        foreach (var (name, value) in values)
            command.Parameters.AddWithValue(name, value);
        command.ExecuteNonQuery();
    }

    public void Dispose()
    {
        // Sends SIGTERM through kill so the start script can stop its servers, then kills the
        // whole process tree if it has not exited within 15 s; the copy is deleted only after
        // that.
        Process.Start("kill", "-TERM " + server.Id).WaitForExit();
        if (!server.WaitForExit(15000))
            server.Kill(true);
        Directory.Delete(root, true);
    }

    static int FreePort()
    {
        // Port 0 lets the OS pick a free loopback port, and the listener is stopped at once so the
        // server can bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        // Copies recursively, skipping .db files so the site starts without the source's database,
        // and skipping obj and node_modules folders.
        foreach (string file in Directory.GetFiles(from))
            if (!file.EndsWith(".db"))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string dir in Directory.GetDirectories(from))
            if (Path.GetFileName(dir) is not ("obj" or "node_modules"))
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
    }
}

/// <summary>
/// An xUnit collection fixture: one Site is created for all test classes marked
/// [Collection("site")], and their tests run one after another rather than in parallel.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>A browser's session on the site: signing in, opening and posting pages, calling page methods.</summary>
public sealed class Browser
{
    /// <summary>
    /// One cookie container is kept across calls, so the session cookie set at sign-in is sent with
    /// every later request.
    /// </summary>
    readonly HttpClient http;

    public Browser(Site site, int departmentId, string levelId = "2", string equipType = "2")
    {
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = site.BaseAddress };
        // Signs in as user 7 of the given department; the level and equipment type default to "2".
        Post("SignIn.ashx", new() { ["UserId"] = "7", ["DepartmentId"] = departmentId.ToString(), ["LevelId"] = levelId, ["EquipType"] = equipType });
    }

    public string Get(string url)
    {
        var response = http.GetAsync(url).Result;
        string body = response.Content.ReadAsStringAsync().Result;
        // A non-success status fails the test, with the response body as the message.
        Assert.True(response.IsSuccessStatusCode, body);
        return body;
    }

    public string Post(string url, Dictionary<string, string> fields)
    {
        var response = http.PostAsync(url, new FormUrlEncodedContent(fields)).Result;
        string body = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, body);
        return body;
    }

    /// <summary>Posts a page's form back as the browser does: its hidden and given fields (named by control id) and the clicked button.</summary>
    public string PostBack(string url, string page, Dictionary<string, string> controls, string button)
    {
        var fields = new Dictionary<string, string>();
        // Hidden inputs are matched only when their attributes come in the order type, name, id,
        // value, and their values are HTML-decoded before being posted back.
        foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            fields[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        foreach (var (id, value) in controls.Append(new(button, ButtonText(page, button))))
            fields[FieldName(page, id)] = value;
        return Post(url, fields);
    }

    static string FieldName(string page, string id)
    {
        // Finds the field name whose last $-separated part is the control id, and returns an empty
        // string when the page has no such control.
        return Regex.Match(page, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"").Groups[1].Value;
    }

    static string ButtonText(string page, string id)
    {
        return Regex.Match(page, "name=\"[^\"]*\\$" + Regex.Escape(id) + "\" value=\"([^\"]*)\"").Groups[1].Value;
    }

    /// <summary>Calls a registered type's page method; fails on a server error and returns the value.</summary>
    public JsonElement Call(string type, string method, object args)
    {
        return Invoke("ajax.ashx?type=" + Uri.EscapeDataString(type + ",Stores"), method, args);
    }

    /// <summary>Calls a page method by the page's URL, as AjaxObject does.</summary>
    public JsonElement CallPage(string page, string method, object args)
    {
        return Invoke("ajax.ashx?page=" + Uri.EscapeDataString(page), method, args);
    }

    JsonElement Invoke(string url, string method, object args)
    {
        // The arguments go as a JSON body and the method name goes in the X-AjaxMethod header; the
        // reply is a JSON object with error and value properties.
        var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(JsonSerializer.Serialize(args)) };
        request.Headers.Add("X-AjaxMethod", method);
        var response = http.SendAsync(request).Result;
        var result = JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement;
        Assert.True(result.GetProperty("error").ValueKind == JsonValueKind.Null, result.GetProperty("error").ToString());
        return result.GetProperty("value");
    }

    public string CallText(string type, string method, object args)
    {
        return Call(type, method, args).GetString();
    }
}
