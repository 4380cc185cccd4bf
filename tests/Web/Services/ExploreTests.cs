using System;
using System.Net;
using Xunit;
using Xunit.Abstractions;

namespace Web.Tests.Services
{
    [Collection("ServiceSite")]
    public class ExploreTests
    {
        private readonly ServiceSite site;
        private readonly ITestOutputHelper output;
        public ExploreTests(ServiceSite site, ITestOutputHelper output) { this.site = site; this.output = output; }

        private void Show(string title, Web.Tests.Host.Reply r)
        {
            System.IO.File.AppendAllText("/tmp/h12/explore.txt", "=== " + title + " " + r.Status + "\n" + r.Headers + "\n" + r.Body + "\n");
        }

        [Fact]
        public void Explore()
        {
            var cookies = new CookieContainer();
            const string echo = "/SvcPages/SvcPages.Echo.ajax/";
            Show("echo", site.Post(echo + "Echo", new { text = "中文", numbers = new[] { 1, 2, 3 } }, cookies));
            Show("ro", site.Post(echo + "SessionIsReadOnly", new { }, cookies));
            Show("plain", site.Post("/Web.Tests/Web.Tests.Services.PlainService.ajax/HasSession", new { }, cookies));
            Show("whoami", site.Post(echo + "Whoami", new { }, cookies));
            Show("login", site.Post(echo + "Login", new { user = "ann" }, cookies));
            Show("whoami2", site.Post(echo + "Whoami", new { }, cookies));
            Show("fail", site.Post(echo + "Fail", new { toUser = false }, cookies));
            Show("fail2", site.Post(echo + "Fail", new { toUser = true }, cookies));
            Show("js", site.Get(echo + "js", cookies));
            Show("rpcpage", site.Get("/Svc/Rpc.gspx", cookies));
            Show("goods", site.Get("/Svc/Goods.gspx", cookies));
            Show("notes", site.Get("/Svc/Notes.gspx", cookies));
            Show("cal", site.Get("/Svc/Calendar.gspx", cookies));
        }
    }
}
