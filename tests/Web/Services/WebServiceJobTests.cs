/*
 * Tests the site's *.ajax gateway over HTTP through the ServiceSite host: JSON, gzip and multipart
 * calls, the login check, error replies, proxy scripts, page web methods and the cloud print
 * service. Every test in the "ServiceSite" collection receives the same host instance through its
 * constructor. Where session state matters, one CookieContainer is passed to each request so they
 * all share one session. The cloud print test changes the stub server's secret and restores it in
 * a finally block, so later tests see the original key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.JScript;
using Newtonsoft.Json.Linq;
using Web.Tests.Host;
using Xunit;

namespace Web.Tests.Services
{
    /// <summary>The *.ajax gateway, its script proxies and page web methods, over HTTP through host/.</summary>
    [Collection("ServiceSite")]
    public class WebServiceJobTests
    {
        /// <summary>
        /// The Echo service's .ajax path. A method name or "js" is appended to it.
        /// </summary>
        private const string Echo = "/SvcPages/SvcPages.Echo.ajax/";
        private readonly ServiceSite site;

        public WebServiceJobTests(ServiceSite site)
        {
            this.site = site;
        }

        private static byte[] Gzip(byte[] data)
        {
            var buffer = new MemoryStream();
            // The GZipStream must be disposed before ToArray, so the compressed trailer is written
            // to the buffer.
            using (var gzip = new GZipStream(buffer, CompressionMode.Compress))
            {
                gzip.Write(data, 0, data.Length);
            }
            return buffer.ToArray();
        }

        /// <summary>JSON (plain and gzip) and multipart calls, session per attribute, the login check, errors.</summary>
        [Fact]
        public void WebMethodsAreCalledWithSessionLoginAndErrors()
        {
            // Shared by the calls below so Login and Whoami run in one session.
            var cookies = new CookieContainer();
            byte[] json = Encoding.UTF8.GetBytes("{\"text\":\"中文\",\"numbers\":[1,2,3]}");
            // Sum 1+2+3=6, and false because Echo's session is writable.
            Assert.Equal("[\"中文\",6,false]", site.Send("POST", Echo + "Echo", cookies, "application/json", json).Body);
            // The same body gzip-compressed and marked with Content-encoding gives the same
            // answer.
            Assert.Equal("[\"中文\",6,false]", site.Send("POST", Echo + "Echo", cookies, "application/json", Gzip(json), r => r.Headers["Content-encoding"] = "gzip").Body);
            Assert.Equal("true", site.Post(Echo + "SessionIsReadOnly", new { }, cookies).Body);
            // Sent without cookies to the session-less service.
            Assert.Equal("false", site.Post("/Web.Tests/Web.Tests.Services.PlainService.ajax/HasSession", new { }).Body);

            // A form post: the escaped JSON of _dataField and the files become the method's one argument.
            string form = "--b\r\nContent-Disposition: form-data; name=\"_dataField\"\r\n\r\n" + GlobalObject.escape("{\"title\":\"报告\"}")
                + "\r\n--b\r\nContent-Disposition: form-data; name=\"file\"; filename=\"a.txt\"\r\nContent-Type: text/plain\r\n\r\nhi there\r\n--b--\r\n";
            // The form becomes Upload's single dictionary argument.
            Assert.Equal("\"报告|a.txt|hi there\"", site.Send("POST", Echo + "Upload", cookies, "multipart/form-data; boundary=b", Encoding.UTF8.GetBytes(form)).Body);
            // Echo takes two parameters, so the same form is refused with the argument-count
            // message.
            Assert.Contains("参数只能是一个，现在是 2 个", site.Send("POST", Echo + "Echo", cookies, "multipart/form-data; boundary=b", Encoding.UTF8.GetBytes(form)).Body);

            // [NeedLogin] on the class: refused until the session holds the registered login variable.
            Reply refused = site.Post(Echo + "Whoami", new { }, cookies, r => r.Headers["X-ClientType"] = "SLJson");
            Assert.Equal("会话已失效,请重新登录！", (string)JObject.Parse(refused.Body)["Message"]);
            site.Post(Echo + "Login", new { user = "ann" }, cookies);
            // After Login in the same cookie session, Whoami returns the stored user. The
            // X-ServerAsync header leaves the result unchanged.
            Assert.Equal("\"ann\"", site.Post(Echo + "Whoami", new { }, cookies, r => r.Headers["X-ServerAsync"] = "true").Body);

            Reply error = site.Post(Echo + "Fail", new { toUser = false });
            // A server fault gives status 500 and sets the jsonerror and jsonmessage headers, as
            // well as the JSON body.
            Assert.Equal(new object[] { 500, "true", "broken" }, new object[] { error.Status, error.Headers["jsonerror"], error.Headers["jsonmessage"] });
            JObject body = JObject.Parse(error.Body);
            Assert.Equal("System.InvalidOperationException", (string)body["ExceptionType"]);
            Assert.Contains("EchoService.Fail", (string)body["StackTrace"]);
            // A message meant for the user is not a server error.
            Reply message = site.Post(Echo + "Fail", new { toUser = true });
            // The user message also sets jsonerror, but with status 200.
            Assert.Equal(new object[] { 200, "true", "select a row first" }, new object[] { message.Status, message.Headers["jsonerror"], message.Headers["jsonmessage"] });
        }

        /// <summary>GET .ajax/js gives the proxy with Last-Modified (then 304); ?v5=1 the V5 proxy, each cached apart.</summary>
        [Fact]
        public void ProxyScriptsAreServedWithLastModified()
        {
            Reply proxy = site.Get(Echo + "js");
            Assert.Equal("application/x-javascript; charset=utf-8", proxy.Headers["Content-Type"]);
            Assert.Contains("SvcPages.Echo.set_path(\"/SvcPages/SvcPages.Echo.ajax\");", proxy.Body);
            Assert.Contains("Echo:function(text,numbers,succeededCallback, failedCallback, userContext) {", proxy.Body);
            DateTime modified = DateTime.Parse(proxy.Headers["Last-Modified"]);
            // Sending If-Modified-Since with the returned Last-Modified time yields 304.
            Assert.Equal(304, site.Get(Echo + "js", null, r => r.IfModifiedSince = modified).Status);
            // The V5 proxy's path has no leading slash.
            Assert.Contains("SvcPages.Echo.set_path(\"SvcPages/SvcPages.Echo.ajax\");", site.Get(Echo + "js?v5=1").Body);
            // Asking for the default proxy again after the V5 one still gives the slashed path, so
            // the two are cached apart.
            Assert.Contains("SvcPages.Echo.set_path(\"/SvcPages/SvcPages.Echo.ajax\");", site.Get(Echo + "js").Body);

            Reply v5 = site.Get("/Web.Tests/Web.Tests.Services.PlainService.ajax/js?v5=1");
            Assert.Contains("Web.Tests.Services.PlainService.set_path(\"Web.Tests/Web.Tests.Services.PlainService.ajax\");", v5.Body);
        }

        /// <summary>A page's controller answers its own [WebMethod]s; &lt;WebService&gt; adds another service's proxy.</summary>
        [Fact]
        public void PageWebMethodsAndTheWebServiceTag()
        {
            var cookies = new CookieContainer();
            // The page is fetched with the cookies, so the later Greet call shares its session.
            string page = site.Get("/Svc/Rpc.gspx", cookies).Body;
            Assert.Contains("<script src=\"/SvcPages/SvcPages.Echo.ajax/js\" type=\"text/javascript\">", page);
            // The page's own proxy carries a numeric v query value.
            Assert.Matches("<script src=\"/SvcPages/SvcPages.Rpc.ajax/js\\?v=\\d+\"", page);
            Assert.Contains("form.echo = SvcPages.Echo._staticInstance;", page);
            Assert.Contains("form.doInit(SvcPages.Rpc._staticInstance);", page);
            Assert.Contains("Greet:function(name,", site.Get("/SvcPages/SvcPages.Rpc.ajax/js").Body);
            Assert.Equal("\"hello bob in session\"", site.Post("/SvcPages/SvcPages.Rpc.ajax/Greet", new { name = "bob" }, cookies).Body);
        }
    
        /// <summary>The cloud print token from the print server (stubs/CloudPrintServer), and the enable switch.</summary>
        [Fact]
        public void CloudPrintTokenIsIssuedForTheApplicationKeys()
        {
            const string print = "/Galbenia.Web/Galbenia.Web.Services.CalmebexCloundPrintService.ajax/";
            JToken token = site.Call(print + "GetToken", new { });
            Assert.True((bool)token["Succeeded"]);
            // The stub server records each token it issues alongside the company name from the
            // configuration.
            Assert.Equal(site.PrintServer.IssuedTokens.Last(), new KeyValuePair<string, string>((string)token["Data"], "ACME"));

            // A server holding another secret for the key refuses the hash.
            site.PrintServer.AppSecretKey = "secret-2";
            try
            {
                // The stub's secret no longer matches the application's key, so GetToken fails
                // with the token-failure message.
                Assert.Equal("获取Token时失败", (string)site.Call(print + "GetToken", new { })["Message"]);
            }
            finally
            {
                // Restored even if the assertion fails, so later calls see the matching secret.
                site.PrintServer.AppSecretKey = "secret-1";
            }

            JToken saved = site.Call(print + "EnabledCloundPrintSave", new { enable = 1 });
            // The enable value comes back as Data, and PrinterHandler's message as Message.
            Assert.Equal(new object[] { true, 1, "saved EnabledCloundPrint=1" }, new object[] { (bool)saved["Succeeded"], (int)saved["Data"], (string)saved["Message"] });
        }
    }
}
