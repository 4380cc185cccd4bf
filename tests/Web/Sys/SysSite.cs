/*
 * Provides the site fixture that the Web.Sys collection shares. The constructor writes a temporary
 * site folder, links the test output into its bin/ and starts the host serving it; Dispose stops
 * the server and deletes the folder. Every request goes through Send, which passes the shared
 * cookie container so the ASP.NET session survives between calls, while Get, PostForm, PostFile
 * and Call only build the body and the content type. NewSession swaps in empty cookies to start a
 * new session.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using Galbenia.Host;
using Web.Tests.Host;
using Xunit;

namespace Web.Tests.Sys
{
    /// <summary>
    /// xUnit creates one SysSite for all classes in the Web.Sys collection, runs those classes one
    /// after another rather than in parallel, and disposes the site at the end.
    /// </summary>
    [CollectionDefinition("Web.Sys")]
    public class SysCollection : ICollectionFixture<SysSite>
    {
    }

    /// <summary>One answer of the site: status, headers and body bytes.</summary>
    public class Reply
    {
        public int Status;
        public WebHeaderCollection Headers;
        public byte[] Body;

        /// <summary>
        /// Decodes the body as UTF-8, whatever charset the reply declares.
        /// </summary>
        public string Text => Encoding.UTF8.GetString(Body);
    }

    /// <summary>
    /// A site folder written by the test (web.config, Global.asax of <see cref="SysApplication"/>,
    /// settings/, setup/), its bin/ linking to the test output, served over HTTP on 127.0.0.1 by the
    /// host program. One browser session: the cookies are kept between requests.
    /// </summary>
    public sealed class SysSite : IDisposable
    {
        internal const string SetupName = "PrintSetup.exe";

        public readonly string Root;
        private readonly int port;
        private readonly WebServer server;
        private CookieContainer cookies = new CookieContainer();

        public SysSite() : this(null)
        {
        }

        internal SysSite(string exportMode)
        {
            // Each site gets a fresh folder under the temp path; the GUID's N format is 32 hex
            // digits without dashes.
            Root = Path.Combine(Path.GetTempPath(), "web-sys-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Root, "bin"));
            Directory.CreateDirectory(Path.Combine(Root, "settings"));
            // The upload and export tests look for their files in the data folder under Root,
            // which Cuid.DataPath names. The export mode appSetting is written only when a mode is
            // given.
            File.WriteAllText(Path.Combine(Root, "web.config"), "<?xml version=\"1.0\"?><configuration><configSections>"
                + "<section name=\"galbenia.web\" type=\"Galbenia.Web.Configuration.GalbeniaWebSection, Galbenia.Web\"/></configSections>"
                + "<galbenia.web><pages assembly=\"Web.Tests\"/></galbenia.web><appSettings><add key=\"Cuid.DataPath\" value=\"data\"/>"
                + (exportMode == null ? "" : "<add key=\"Galbenia.WebExportMode\" value=\"" + exportMode + "\"/>")
                + "<add key=\"Galbenia.GalbeniaReportSetupName\" value=\"" + SetupName + "\"/></appSettings>"
                + "<system.web><compilation debug=\"false\" targetFramework=\"4.8\"/><sessionState mode=\"InProc\"/><httpHandlers>"
                + "<add verb=\"*\" path=\"*.gspx\" type=\"Galbenia.Web.Script.ScriptHandler, Galbenia.Web\"/>"
                + "<add verb=\"*\" path=\"*.ajax\" type=\"Galbenia.Web.Ajax.AjaxHandlerFactory, Galbenia.Web\"/>"
                + "</httpHandlers></system.web></configuration>");
            File.WriteAllText(Path.Combine(Root, "Global.asax"), "<%@ Application Language=\"C#\" Inherits=\"Web.Tests.Sys.SysApplication\" %>");
            File.WriteAllText(Path.Combine(Root, "settings", "printer.json"),
                "{\"SysConfig\":{\"PrinterConfig\":{\"PrintProductName\":\"SitePrint\",\"DirectPrint\":true}}}");
            // bin/ links to every file of the test output but the host, which copies itself there
            Shell("sh", "-c", "ln -s $0/* $1 && rm $1/Host.exe", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'), Path.Combine(Root, "bin"));
            // This runs after the Shell call has returned, so bin/ is already populated when the
            // host starts. The port comes back through the out parameter.
            server = HostSite.Serve(Root, out port);
        }

        /// <summary>Starts a new browser session (drops the session cookie).</summary>
        public void NewSession()
        {
            // The next request carries no ASP.NET_SessionId cookie, so the server is expected to
            // start a new session.
            cookies = new CookieContainer();
        }

        /// <summary>
        /// This needs an earlier reply that set the session cookie; before that, the lookup gives
        /// null and reading Value throws.
        /// </summary>
        public string SessionId => cookies.GetCookies(new Uri("http://127.0.0.1:" + port + "/"))["ASP.NET_SessionId"].Value;

        /// <summary>Calls a web method with a JSON body and gives its JSON answer.</summary>
        public string Call(string path, string json)
        {
            return Send("POST", path, Encoding.UTF8.GetBytes(json), "application/json", new[] { "X-JSONFormat", "true" }).Text;
        }

        public Reply Get(string path)
        {
            return Send("GET", path, null, null);
        }

        public Reply PostForm(string path, IDictionary<string, string> fields)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> field in fields)
            {
                // Only the values are escaped, so the keys must already be URL-safe;
                // Uri.EscapeDataString encodes a space as %20.
                pairs.Add(field.Key + "=" + Uri.EscapeDataString(field.Value));
            }
            return Send("POST", path, Encoding.UTF8.GetBytes(string.Join("&", pairs)), "application/x-www-form-urlencoded");
        }

        /// <summary>Posts one file as multipart/form-data under the field name.</summary>
        public Reply PostFile(string path, string field, string fileName, byte[] content)
        {
            // The boundary must not occur inside the file content, or the part would end early.
            const string boundary = "----sys-test-boundary";
            MemoryStream body = new MemoryStream();
            byte[] head = Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field
                + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
            body.Write(head, 0, head.Length);
            body.Write(content, 0, content.Length);
            byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            body.Write(tail, 0, tail.Length);
            return Send("POST", path, body.ToArray(), "multipart/form-data; boundary=" + boundary);
        }

        public Reply Send(string method, string path, byte[] body, string contentType, string[] headers = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + path);
            request.Method = method;
            request.CookieContainer = cookies;
            request.UserAgent = "Mozilla/5.0 (X11; Linux x86_64) Firefox/120.0";
            request.AutomaticDecompression = DecompressionMethods.GZip;
            request.Timeout = 60000;
            // headers is a flat array of names and values; i steps by two, so each name is paired
            // with the entry after it.
            for (int i = 0; headers != null && i < headers.Length; i += 2)
            {
                request.Headers[headers[i]] = headers[i + 1];
            }
            // The response is copied fully into memory before it is disposed, so the Reply stays
            // usable after the connection is released.
            using (HttpWebResponse response = HostSite.Exchange(request, contentType, body))
            using (MemoryStream content = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(content);
                return new Reply { Status = (int)response.StatusCode, Headers = response.Headers, Body = content.ToArray() };
            }
        }

        public void Dispose()
        {
            // Stops the server before deleting the folder it serves.
            server.Stop();
            // rm does not follow the links into the test output
            Shell("rm", "-rf", Root);
        }

        private static void Shell(string command, params string[] args)
        {
            using (Process process = Process.Start(command, string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""))))
            {
                process.WaitForExit();
            }
        }
    }
}
