/*
 * Builds and runs a test web site. CopyWeb copies the web project's Global.asax, its web.config
 * with one pathMap entry added, and the built assemblies into a new temp folder. BuildPages then
 * compiles the Pages controllers and the Resources files into HostPages.dll in that bin, and Serve
 * starts the web server on a free loopback port. The constructor runs these in that order: the
 * compile references assemblies that CopyWeb placed, and the server loads the finished folder. Get
 * and Post go through Send and Exchange, which follow no redirects and return error statuses as
 * replies.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Galbenia.Host;
using Microsoft.CSharp;

namespace Web.Tests.Host
{
    /// <summary>
    /// The web back end as a user starts it: web/'s web.config and Global.asax with the built bin in a temp
    /// folder, plus the test's own pages assembly "HostPages" mapped under /Host, served by host/'s WebServer
    /// on a free 127.0.0.1 port. Shared by all host tests, since starting the application domain is slow.
    /// </summary>
    public sealed class HostSite : IDisposable
    {
        /// <summary>
        /// Controller source compiled at run time; doubled quotes are verbatim-string escapes.
        /// Orders yields rows item0 to item2 with Qty i*10 and stops at 3, so a page size of 2
        /// gives item0 and item1 on the first page. Go redirects, Bytes and Login end the response,
        /// Secret needs login, and ClientRender sets GspxResolveCache from ?on. When the plug-in is
        /// installed, Module registers the login page and the request id context.
        /// </summary>
        private const string Pages = @"using System; using System.Collections.Generic; using System.Data;
using Galbenia.Dependency; using Galbenia.Web.Script;
using Galbenia.CalbeLix.Extensioins.Menus; using Galbenia.CalbeLix.Extensioins.PlugIn;
namespace HostPages {
  public class Hello : Page {
    public override void Initialize() { base.Initialize(); Context[""greeting""] = ""hi "" + Request.QueryString[""who""]; Context[""orders""] = new Orders(); }
  }
  public class Orders : PagerDataSource {
    public override int GetItemCount() { return 3; }
    public override object GetItemList(int first, int count) {
      var list = new List<Dictionary<string, object>>();
      for (int i = first; i < Math.Min(3, first + count); i++) list.Add(new Dictionary<string, object> { { ""Name"", ""item"" + i }, { ""Qty"", i * 10 } });
      return list;
    }
  }
  public class Part : Page { public override void Initialize() { base.Initialize(); Context[""partText""] = ""from part""; } }
  public class Go : Page { public override void Initialize() { base.Initialize(); Redirect(""~/Hello.gspx""); } }
  public class Bytes : Page { public override void Initialize() { base.Initialize(); HttpContext.Response.ContentType = ""text/plain""; HttpContext.Response.Write(""raw""); End(); } }
  [NeedLogin] public class Secret : Page { public override void Initialize() { base.Initialize(); HttpContext.Response.Write(""secret for "" + Session[""user""]); End(); } }
  public class Login : Page { public override void Initialize() { base.Initialize(); Session[""user""] = ""ann""; End(); } }
  public class ClientRender : Page { public override void Initialize() { base.Initialize(); Settings.GspxResolveCache = Request.QueryString[""on""] == ""1""; End(); } }
  public class PlugIns : Page {
    public override void Initialize() { base.Initialize(); HttpContext.Response.Write(IocManager.Instance.Resolve<IPlugInMenus>(""HostPlugIn"").PlugInMenuName()); End(); }
  }
  [PlugInStartup(""HostPlugIn"")]
  public class Module : PlugInModule {
    protected override void Initialize(IPlugInModuleConfiguration configuration) { }
    protected override Type Menu() { return typeof(Menus); }
    public override void Install(IPlugInModuleConfiguration configuration) {
      base.Install(configuration); Page.RegisterLoginPage(""~/Login.gspx"", ""user""); Galbenia.Web.Common.ApplicationContext.RegisterContextManager(new RequestIds());
    }
  }
  public class RequestIds : Galbenia.Web.Common.IApplicationContext {
    public void Initialize(System.Web.HttpContext context) { context.Response.AddHeader(""X-Request"", Galbenia.Web.Common.ApplicationContext.GetValue(""_RequestID"").ToString()); }
  }
  public class Menus : IPlugInMenus {
    public DataTable GetData(DataTable dt, int rootID, IDictionary<string, object> settings) { return dt; }
    public string PlugInMenuName() { return ""host menus""; }
  }
}";

        /// <summary>
        /// Keys are paths below HostPages with dots for folders, so "css.site.css" is served as
        /// HostPages/css/site.css; each .gspx key is the template for the controller of the same
        /// name.
        /// </summary>
        private static readonly Dictionary<string, string> Resources = new Dictionary<string, string>
        {
            { "Hello.gspx", "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Page xmlns=\"Galbenia.UI\" Title=\"Hello\">\n  <Label Text=\"${greeting}\"/>\n"
                + "  <Grid ID=\"g\" DataSource=\"${orders}\" Pager=\"Bottom\" PagerPageSize=\"2\">\n    <TextColumn DataField=\"Name\" Caption=\"Name\"/>\n"
                + "    <NumberColumn DataField=\"Qty\" Caption=\"Qty\"/>\n  </Grid>\n</Page>" },
            { "Part.gspx", "<Page xmlns=\"Galbenia.UI\"><Label ID=\"pl\" Text=\"${partText}\"/></Page>" },
            { "Outer.gspx", "<Page xmlns=\"Galbenia.UI\" Title=\"Outer\"><Label ID=\"ol\" Text=\"outer\"/><Run Url=\"~/Host/Part.gspx\"/></Page>" },
            { "css.site.css", ".a{background:url(\"img/a.png\")}" },
            { "js.hello.js", "var hello = 1;" }
        };

        /// <summary>
        /// The temp site folder, which Dispose deletes.
        /// </summary>
        private readonly string root;
        private readonly WebServer server;
        private readonly int port;

        public HostSite()
        {
            // Host becomes the URL prefix and HostPages the assembly name; both must match the
            // namespace in Pages and the resource names.
            root = CopyWeb("Host", "HostPages");
            // Must follow CopyWeb, because the compile references framework assemblies in the
            // copied bin.
            BuildPages(Path.Combine(root, "bin"));
            // Started last, so the application loads a bin that already holds HostPages.dll.
            server = Serve(root, out port);
        }

        /// <summary>
        /// A temp copy of web/: its Global.asax, its web.config with the pages assembly mapped under /name, and the
        /// built bin (the test output holds web/'s build: this project references web/Web.csproj, and so host/, 003, 001).
        /// </summary>
        internal static string CopyWeb(string name, string assembly, Action<XDocument> configure = null)
        {
            // The test output folder, which holds the web project's built assemblies.
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // From tests/Web/Host, three ".." steps reach the folder that holds tests and web.
            string web = Path.GetFullPath(Path.Combine(SourceFolder(), "..", "..", "..", "web"));
            // A new GUID for each call keeps separate sites and runs from sharing a folder.
            string root = Path.Combine(Path.GetTempPath(), "web-" + name + "-" + Guid.NewGuid().ToString("N"));
            string siteBin = Path.Combine(root, "bin");
            Directory.CreateDirectory(siteBin);
            File.Copy(Path.Combine(web, "Global.asax"), Path.Combine(root, "Global.asax"));
            XDocument config = XDocument.Load(Path.Combine(web, "web.config"));
            // Maps the prefix /name to the assembly, for example /Host to HostPages, so that
            // /Host/Hello.gspx reaches the Hello controller.
            config.Root.Element("galbenia.web").Element("pathMap").Add(new XElement("add", new XAttribute("name", "/" + name), new XAttribute("assembly", assembly)));
            // Lets a caller change the config further before it is saved; null leaves it as is.
            configure?.Invoke(config);
            config.Save(Path.Combine(root, "web.config"));
            foreach (string file in Directory.GetFiles(bin))
            {
                // Only assemblies and executables are copied; other output files stay behind.
                if (file.EndsWith(".dll") || file.EndsWith(".exe"))
                {
                    File.Copy(file, Path.Combine(siteBin, Path.GetFileName(file)));
                }
            }
            return root;
        }

        /// <summary>Serves the site folder with host/'s WebServer on a free 127.0.0.1 port.</summary>
        internal static WebServer Serve(string root, out int port)
        {
            // Port 0 lets the system pick a free port, and the listener is stopped straight away
            // so that the web server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = new WebServer(root, port);
            server.Start();
            return server;
        }

        /// <summary>
        /// CallerFilePath fills file in at compile time with this source file's path, so the result
        /// is the source folder, not the output folder.
        /// </summary>
        private static string SourceFolder([CallerFilePath] string file = null)
        {
            return Path.GetDirectoryName(file);
        }

        /// <summary>Compiles HostPages.dll: the controllers above, and the templates and files as resources "HostPages.&lt;path&gt;".</summary>
        private void BuildPages(string siteBin)
        {
            // The resource files go inside the site folder, so Dispose deletes them along with it.
            string resources = Path.Combine(root, "resources");
            Directory.CreateDirectory(resources);
            // References the copied framework assemblies and writes HostPages.dll next to them.
            var options = new CompilerParameters(new[] { "System.dll", "System.Data.dll", "System.Xml.dll", "System.Web.dll",
                Path.Combine(siteBin, "Galbenia.Web.dll"), Path.Combine(siteBin, "Galbenia.CalbeLix.Extensioins.dll") }, Path.Combine(siteBin, "HostPages.dll"));
            foreach (var resource in Resources)
            {
                // The file name becomes the embedded resource name, so each resource is named
                // HostPages.<key>.
                string file = Path.Combine(resources, "HostPages." + resource.Key);
                File.WriteAllText(file, resource.Value);
                options.EmbeddedResources.Add(file);
            }
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, Pages);
            if (results.Errors.HasErrors)
            {
                // Only the first compile error is reported.
                throw new InvalidOperationException(results.Errors[0].ToString());
            }
        }

        /// <summary>Sends a GET to the site; redirects are not followed, and error statuses come back as replies.</summary>
        public Reply Get(string path, CookieContainer cookies = null, Action<HttpWebRequest> prepare = null)
        {
            // A GET sends no body and no user agent.
            return Send(port, "GET", path, cookies, null, null, null, prepare);
        }

        public Reply Post(string path, string contentType, byte[] body, CookieContainer cookies)
        {
            // A POST also sets the user agent to HostTests.
            return Send(port, "POST", path, cookies, "HostTests", contentType, body, null);
        }

        /// <summary>Sends a request to 127.0.0.1:port; redirects are not followed, and error statuses come back as replies.</summary>
        internal static Reply Send(int port, string method, string path, CookieContainer cookies, string userAgent, string contentType, byte[] body, Action<HttpWebRequest> prepare)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:" + port + path);
            request.Method = method;
            // A redirect comes back as a 302 reply, so tests can read its Location header.
            request.AllowAutoRedirect = false;
            // With no container given, each call gets a fresh one, so no cookies carry over from
            // earlier calls.
            request.CookieContainer = cookies ?? new CookieContainer();
            if (userAgent != null)
            {
                request.UserAgent = userAgent;
            }
            // Runs after the defaults are set, so it can add headers such as If-Modified-Since or
            // X-Forwarded-For.
            prepare?.Invoke(request);
            using (HttpWebResponse response = Exchange(request, contentType, body))
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                // The body is read as UTF-8 whatever charset the reply names.
                return new Reply { Status = (int)response.StatusCode, Headers = response.Headers, Body = reader.ReadToEnd() };
            }
        }

        /// <summary>Writes the body, if any, and returns the response, error statuses included.</summary>
        internal static HttpWebResponse Exchange(HttpWebRequest request, string contentType, byte[] body)
        {
            // A body, when there is one, has to be written before GetResponse is called.
            if (body != null)
            {
                request.ContentType = contentType;
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                // A WebException that carries a response, such as 304, 404 or 500, is returned as
                // that response; one without a response, such as a failed connection, is still
                // thrown.
                return (HttpWebResponse)e.Response;
            }
        }

        public void Dispose()
        {
            // The server is stopped first so that its files are released before the folder is
            // deleted.
            server.Stop();
            try
            {
                Directory.Delete(root, true);
            }
            catch (IOException)
            {
                // the unloading application may still be writing its log
            }
        }
    }

    /// <summary>
    /// Status, headers and the whole body text of one HTTP reply.
    /// </summary>
    public class Reply
    {
        public int Status;
        public WebHeaderCollection Headers;
        public string Body;
    }
}
