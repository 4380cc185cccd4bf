using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests.Host
{
    /// <summary>The page jobs over HTTP through host/, on the site that HostSite starts.</summary>
    public class HostJobTests : IClassFixture<HostSite>
    {
        private readonly HostSite site;

        public HostJobTests(HostSite site)
        {
            this.site = site;
        }

        /// <summary>Reads the "len|name|value|" records of a delta or client-render reply, checking each length.</summary>
        private static List<KeyValuePair<string, string>> Records(string body)
        {
            var records = new List<KeyValuePair<string, string>>();
            int at = 0;
            while (at < body.Length)
            {
                int bar = body.IndexOf('|', at);
                int length = int.Parse(body.Substring(at, bar - at));
                int nameEnd = body.IndexOf('|', bar + 1);
                string value = body.Substring(nameEnd + 1, length);
                Assert.Equal('|', body[nameEnd + 1 + length]);
                records.Add(new KeyValuePair<string, string>(body.Substring(bar + 1, nameEnd - bar - 1), value));
                at = nameEnd + length + 2;
            }
            return records;
        }

        private static string Record(List<KeyValuePair<string, string>> records, string name)
        {
            return records.Find(r => r.Key == name).Value;
        }

        /// <summary>R.axd serves an embedded file with its type, rewrites CSS url("…"), answers 304 and 404.</summary>
        [Fact]
        public void ResourcesAreServedFromThePagesAssembly()
        {
            Reply script = site.Get("/R.axd?r=HostPages/js/hello.js");
            Assert.Equal("application/x-javascript; charset=utf-8", script.Headers["Content-Type"]);
            Assert.StartsWith("var hello = 1;", script.Body);
            Assert.Contains("//# sourceURL=HostPages/js/hello.js", script.Body);
            // A version after a question mark is not taken for the extension.
            Assert.StartsWith("var hello = 1;", site.Get("/R.axd?r=HostPages/js/hello.js?ver=1.2").Body);

            Reply css = site.Get("/R.axd?r=HostPages/css/site.css");
            Assert.Equal("text/css; charset=utf-8", css.Headers["Content-Type"]);
            Assert.Equal(".a{background:url(\"/R.axd?r=HostPages/css/img/a.png\")}", css.Body);

            DateTime modified = DateTime.Parse(css.Headers["Last-Modified"]);
            Assert.Equal(304, site.Get("/R.axd?r=HostPages/css/site.css", null, r => r.IfModifiedSince = modified).Status);
            Assert.Equal(404, site.Get("/R.axd?r=HostPages/css/none.css").Status);
            Assert.Equal(404, site.Get("/R.axd?r=HostPages/css/site.exe").Status);
        }

        /// <summary>A template with UI controls and ${} values set by its controller, and ?DebugHtml=1 indenting it.</summary>
        [Fact]
        public void PageRendersControlsAndTheirInitScripts()
        {
            Reply page = site.Get("/Host/Hello.gspx?who=bob");
            Assert.Equal(200, page.Status);
            Assert.Equal("text/html; charset=utf-8", page.Headers["Content-Type"]);
            Assert.Contains("<title>Hello</title>", page.Body);
            Assert.Contains("<span class=\"Label\">hi bob</span>", page.Body);
            Assert.Contains("c_datafield=\"Qty\"", page.Body);
            // The grid's first page (PagerPageSize 2) and the pager's item count go into the init scripts.
            Assert.Contains("\"dataSource\":[{\"Name\":\"item0\",\"Qty\":0},{\"Name\":\"item1\",\"Qty\":10}]}, \"$", page.Body);
            Assert.Matches("\\$create\\(Sys.UI.Controls.Pager, \\{\"pageSize\":2,\"target\":\"g\",[^}]*\"itemCount\":3", page.Body);
            Assert.Contains("form.set_params({\"who\":\"bob\"});", page.Body);
            Assert.DoesNotContain("\n", page.Body);

            Reply debug = site.Get("/Host/Hello.gspx?who=bob&DebugHtml=1");
            Assert.Matches("\n  <span class=\"Label\">hi bob</span>\r?\n  <div class=\"GridBlock\">", debug.Body);
        }

        /// <summary>The same page asked for by the page script (X-GalbeniaAjax: Delta=true) comes as delta records.</summary>
        [Fact]
        public void AsyncRequestGetsDeltaRecords()
        {
            Reply delta = site.Get("/Host/Hello.gspx?who=bob", null, r => r.Headers["X-GalbeniaAjax"] = "Delta=true");
            Assert.Equal("text/plain; charset=utf-8", delta.Headers["Content-Type"]);
            var records = Records(delta.Body);
            Assert.Equal("pageId", records[0].Key);
            Assert.Equal("Hello", Record(records, "pageTitle"));
            // A page without HAlign/VAlign gets no alignment classes.
            Assert.StartsWith("<div class=\"PageBlock\"><span class=\"Label\">hi bob</span><div class=\"GridBlock\">", Record(records, "html"));
            Assert.Contains("/R.axd?v=", Record(records, "scriptInclude"));
            Assert.Contains("$create(Sys.UI.Controls.Grid, {", Record(records, "scriptBlock"));
            Assert.Contains("getForm(\"" + records[0].Value + "\", true)", Record(records, "scriptBlock"));
        }

        /// <summary>&lt;Run Url="~/Host/Part.gspx"/&gt; renders the part with its own controller inside the page.</summary>
        [Fact]
        public void RunTagRendersAPagePartInsideThePage()
        {
            string body = site.Get("/Host/Outer.gspx").Body;
            Match part = Regex.Match(body, "<span class=\"Label\" id=\"\\$\\d+\\$ol\">outer</span><div id=\"(\\d+)\"><span class=\"Label\" id=\"\\$\\1\\$pl\">from part</span></div>");
            Assert.True(part.Success, body);
            string partId = part.Groups[1].Value;
            Assert.Contains("$create(Sys.UI.Controls.Label, {}, \"$" + partId + "$pl\", null, form);", body);
            Assert.Contains("form.set_url('~/Host/Part.gspx');", body);
        }

        /// <summary>Controllers that redirect or end the response, and [NeedLogin] sending to the registered login page.</summary>
        [Fact]
        public void ControllerOnlyEndpointsAndTheLoginGate()
        {
            Reply go = site.Get("/Host/Go.gspx");
            Assert.Equal(302, go.Status);
            Assert.Equal("/Host/Hello.gspx", go.Headers["Location"]);

            Reply bytes = site.Get("/Host/Bytes.gspx");
            Assert.Equal("text/plain", bytes.Headers["Content-Type"]);
            Assert.Equal("raw", bytes.Body);

            var cookies = new CookieContainer();
            Reply secret = site.Get("/Host/Secret.gspx?x=1", cookies);
            Assert.Equal(302, secret.Status);
            Assert.Equal("/Host/Login.gspx?Redir=%2fHost%2fSecret.gspx%3fx%3d1", secret.Headers["Location"]);

            site.Get("/Host/Login.gspx", cookies);
            Assert.Equal("secret for ann", site.Get("/Host/Secret.gspx?x=1", cookies).Body);
            Assert.Equal(302, site.Get("/Host/Secret.gspx?x=1").Status);
        }

        /// <summary>
        /// With Settings.GspxResolveCache the page is sent as its template in JSON with the context values and
        /// the grid's first page, for the client to render; a full request wraps it in a shell page.
        /// </summary>
        [Fact]
        public void ClientRenderModeSendsTheTemplateAsJson()
        {
            // Remote (behind a proxy): a local request reads the template from the assemblies/resourcePath folder.
            Action<HttpWebRequest> remote = r => r.Headers["X-Forwarded-For"] = "10.0.0.8";
            site.Get("/Host/ClientRender.gspx?on=1");
            try
            {
                Reply delta = site.Get("/Host/Hello.gspx?who=bob", null, r => { remote(r); r.Headers["X-GalbeniaAjax"] = "Delta=true"; });
                var records = Records(delta.Body);
                var template = JObject.Parse(Record(records, "gspx"));
                Assert.Equal("Page", (string)template["Name"]);
                Assert.Equal("${greeting}", (string)template["Childs"][0]["Attributes"]["@Text"]);
                Assert.Equal("Grid", (string)template["Childs"][1]["Name"]);
                var variables = JObject.Parse(Record(records, "variables"));
                Assert.Equal("hi bob", (string)variables["greeting"]);
                Assert.Equal("[{\"Name\":\"item0\",\"Qty\":0},{\"Name\":\"item1\",\"Qty\":10}]", variables["orders"].ToString(Newtonsoft.Json.Formatting.None));
                Assert.Equal("{\"g_pager1\":3}", Record(records, "gridItemCountDatas"));

                // The shell page hands the same records to its script as one JavaScript string.
                Reply shell = site.Get("/Host/Hello.gspx?who=bob", null, remote);
                Assert.Contains("正在加载...", shell.Body);
                Match text = Regex.Match(shell.Body, "var gspxString = (\".*?[^\\\\]\");");
                Assert.True(text.Success, shell.Body);
                Assert.Equal("{\"g_pager1\":3}", Record(Records((string)JToken.Parse(text.Groups[1].Value)), "gridItemCountDatas"));
            }
            finally
            {
                site.Get("/Host/ClientRender.gspx?on=0");
            }
        }

        /// <summary>Global.asax installs the plug-in modules of the assemblies in web.config's pathMap at start.</summary>
        [Fact]
        public void PlugInModulesOfThePathMapAreInstalledAtStart()
        {
            Assert.Equal("host menus", site.Get("/Host/PlugIns.gspx").Body);
        }

        /// <summary>Each request gets a new Cuid as its id, and the application's IApplicationContext is initialised with it.</summary>
        [Fact]
        public void EachRequestGetsItsIdAndTheApplicationContext()
        {
            string first = site.Get("/Host/Hello.gspx").Headers["X-Request"];
            Assert.NotNull(first);
            Assert.NotEqual(first, site.Get("/Host/Hello.gspx").Headers["X-Request"]);
        }

        /// <summary>The host hands ASP.NET the decoded path: an editor image with a non-ASCII name is fetched back by its escaped URL.</summary>
        [Fact]
        public void EscapedPathsReachTheirFiles()
        {
            var cookies = new CookieContainer();
            byte[] form = Encoding.UTF8.GetBytes("--b\r\nContent-Disposition: form-data; name=\"Filedata\"; filename=\"茶 1.png\"\r\nContent-Type: image/png\r\n\r\nPNG\r\n--b--\r\n");
            string url = (string)JToken.Parse(site.Post("/Galbenia.Web/Galbenia.Web.UI.HtmlEditor.InsertImg.ajax/SaveData", "multipart/form-data; boundary=b", form, cookies).Body);
            Assert.EndsWith("/%e8%8c%b6%201.png", url);
            Reply image = site.Get(url, cookies);
            Assert.Equal(200, image.Status);
            Assert.Equal("PNG", image.Body);
        }
    }
}
