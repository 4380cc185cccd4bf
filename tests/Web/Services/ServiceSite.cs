/*
 * Builds and serves one test web site shared by every class in the ServiceSite collection. The
 * constructor starts the print service host first, because its Url is written into the copied
 * web.config. It then compiles the SvcPages assembly into the site's bin with one .gspx template
 * embedded per page, and only after that starts the server on the port HostSite picks. Send, Get,
 * Post and Call build on each other: Post sends the arguments as JSON, and Call also fails the
 * test on a jsonerror header and parses the body. RenderPage pulls a control's client id out of a
 * rendered page so that later calls can address it in the same cookie session. Dispose stops the
 * server and the print host and tries to delete the site folder.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using CloudPrintServer;
using Galbenia.Host;
using Microsoft.CSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Web.Tests.Host;
using Xunit;

namespace Web.Tests.Services
{
    /// <summary>
    /// xUnit creates one ServiceSite for all classes marked with this collection, runs them one
    /// after another, and disposes the site after the last one.
    /// </summary>
    [CollectionDefinition("ServiceSite")]
    public class ServiceSiteCollection : ICollectionFixture<ServiceSite>
    {
    }

    /// <summary>
    /// web/'s web.config and Global.asax over the built bin in a temp folder, with the pages assembly "SvcPages"
    /// mapped under /Svc (its controllers and module derive from SiteCode.cs), served by host/'s WebServer on a free
    /// 127.0.0.1 port; and the cloud print stand-in, named in appSettings "PrintServer".
    /// </summary>
    public sealed class ServiceSite : IDisposable
    {
        internal const string DataService = "/Galbenia.Web/Galbenia.Web.Script.DataService.ajax/";

        /// <summary>
        /// Each SvcPages class only derives from a test base type, so the compiled assembly gets
        /// classes whose names match the embedded templates.
        /// </summary>
        private const string Pages = @"namespace SvcPages {
  public class Goods : Web.Tests.Services.GoodsPage { }
  public class Orders : Web.Tests.Services.OrdersPage { }
  public class Notes : Web.Tests.Services.NotesPage { }
  public class Calendar : Web.Tests.Services.CalendarPage { }
  public class Rpc : Web.Tests.Services.RpcPage { }
  public class Echo : Web.Tests.Services.EchoService { }
  [Galbenia.CalbeLix.Extensioins.PlugIn.PlugInStartup(""Svc"")] public class Module : Web.Tests.Services.SiteModule { }
}";

        /// <summary>
        /// Format template: {0} is the data source variable, {1} the text column field and {2} the
        /// number column field; the tripled braces keep ${...} literal, so "goods" gives
        /// DataSource="${goods}".
        /// </summary>
        private const string Grid = "<Grid ID=\"g\" DataSource=\"${{{0}}}\" Pager=\"Bottom\" PagerPageSize=\"2\"><TextColumn DataField=\"{1}\"/><NumberColumn DataField=\"{2}\"/></Grid>";

        private static readonly Dictionary<string, string> Templates = new Dictionary<string, string>
        {
            { "Goods", string.Format(Grid, "goods", "name", "price") },
            { "Orders", string.Format(Grid, "orders", "customer", "amount") },
            { "Notes", "<ListView ID=\"lv\" DataSource=\"${notes}\" DataKeyField=\"id\" PagerPageSize=\"2\" OnServerAddRow=\"AddNote\" OnServerModifyRow=\"ModifyNote\""
                + " OnServerDeleteRow=\"DeleteNote\" OnServerRowCommand=\"NoteCommand\"><ListTemplate><i>${rowData.text}</i></ListTemplate></ListView>" },
            { "Calendar", "<Scheduler ID=\"cal\" DataSource=\"${calendar}\" Mode=\"Week\" SelectedDate=\"2024-03-06\"/>" },
            { "Rpc", "<WebService ID=\"echo\" TypeName=\"SvcPages.Echo\"/>" },
            { "Panel", "<FlowPanel ID=\"fp\" AllowConfig=\"true\"/>" }
        };

        private readonly string root;
        private readonly WebServer server;
        private readonly int port;

        public ServiceSite()
        {
            PrintServer = new CloudPrintServiceHost("app-1", "secret-1");
            // Adds a PrintServer entry to the copied web.config's appSettings, pointing at the
            // print host started on the line above.
            root = HostSite.CopyWeb("Svc", "SvcPages", config => config.Root.Element("appSettings").Add(
                new XElement("add", new XAttribute("key", "PrintServer"), new XAttribute("value", PrintServer.Url))));
            BuildPages(Path.Combine(root, "bin"));
            server = HostSite.Serve(root, out port);
        }

        internal CloudPrintServiceHost PrintServer { get; private set; }

        /// <summary>The site folder (web.config, data/ for the per-user UI configuration).</summary>
        internal string Root => root;

        private void BuildPages(string siteBin)
        {
            // References are taken from the site's bin so the compiled pages bind to the
            // assemblies the site loads; the output is SvcPages.dll in that same folder.
            var options = new CompilerParameters(new[] { "System.dll", "System.Web.dll", Path.Combine(siteBin, "Galbenia.Web.dll"),
                Path.Combine(siteBin, "Galbenia.CalbeLix.Extensioins.dll"), Path.Combine(siteBin, "Web.Tests.dll") }, Path.Combine(siteBin, "SvcPages.dll"));
            foreach (var template in Templates)
            {
                string file = Path.Combine(root, "SvcPages." + template.Key + ".gspx");
                // Notes uses the Galbenia.Content namespace for its ListView; every other page
                // uses Galbenia.UI.
                string xmlns = template.Key == "Notes" ? "Galbenia.Content" : "Galbenia.UI";
                // Wraps each template in a Page element titled with the page name; for example,
                // Goods gets <Page xmlns="Galbenia.UI" Title="Goods">.
                File.WriteAllText(file, "<Page xmlns=\"" + xmlns + "\" Title=\"" + template.Key + "\">" + template.Value + "</Page>");
                options.EmbeddedResources.Add(file);
            }
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, Pages);
            if (results.Errors.HasErrors)
            {
                // Only the first compiler error is reported, and the site is not served.
                throw new InvalidOperationException(results.Errors[0].ToString());
            }
        }

        internal Reply Send(string method, string path, CookieContainer cookies, string contentType, byte[] body, Action<HttpWebRequest> prepare = null)
        {
            return HostSite.Send(port, method, path, cookies, "ServiceTests", contentType, body, prepare);
        }

        internal Reply Get(string path, CookieContainer cookies = null, Action<HttpWebRequest> prepare = null)
        {
            return Send("GET", path, cookies, null, null, prepare);
        }

        /// <summary>POSTs the arguments as the JSON body of a web method call, dates as the Ajax client writes them.</summary>
        internal Reply Post(string path, object args, CookieContainer cookies = null, Action<HttpWebRequest> prepare = null)
        {
            // MicrosoftDateFormat writes DateTime values as \/Date(milliseconds)\/ strings instead
            // of ISO text.
            return Send("POST", path, cookies, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(args, new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.MicrosoftDateFormat })), prepare);
        }

        /// <summary>Calls a web method and reads its JSON answer; a jsonerror answer fails the call with its message.</summary>
        internal JToken Call(string path, object args, CookieContainer cookies = null)
        {
            Reply reply = Post(path, args, cookies);
            // The reply body becomes the failure message, so the server's error shows in the test
            // output.
            Assert.True(reply.Headers["jsonerror"] == null, reply.Body);
            // An empty body gives a null token instead of a parse error.
            return reply.Body.Length == 0 ? null : JToken.Parse(reply.Body);
        }

        /// <summary>Renders a page in the session of cookies and returns the client id ("$&lt;page&gt;$&lt;id&gt;") of its control.</summary>
        internal string RenderPage(string path, string controlId, CookieContainer cookies)
        {
            Reply page = Get(path, cookies);
            // Matches a quoted id of the form $digits$controlId; escaping the control id makes any
            // regex characters in it literal.
            Match id = Regex.Match(page.Body, "\"(\\$\\d+\\$" + Regex.Escape(controlId) + ")\"");
            Assert.True(id.Success, page.Body);
            return id.Groups[1].Value;
        }

        public void Dispose()
        {
            server.Stop();
            PrintServer.Dispose();
            try
            {
                // An IOException while deleting the folder is swallowed, so Dispose still
                // completes.
                Directory.Delete(root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
