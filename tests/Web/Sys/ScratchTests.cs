using System;
using System.IO;
using Xunit;
using Xunit.Abstractions;

namespace Web.Tests.Sys
{
    [Collection("Web.Sys")]
    public class ScratchTests
    {
        private readonly SysSite site;
        private readonly ITestOutputHelper output;
        public ScratchTests(SysSite site, ITestOutputHelper output) { this.site = site; this.output = output; }

        [Fact]
        public void Scratch()
        {
            foreach (string u in File.ReadAllLines("/tmp/h11/urls.txt"))
            {
                Reply r = site.Get(u);
                File.WriteAllBytes("/tmp/h11/out_" + Math.Abs(u.GetHashCode()), r.Body);
                output.WriteLine(u + " => " + r.Status + " " + r.Headers["Content-Type"] + "\n" + (r.Headers["Content-Type"] ?? "").Contains("text") .ToString() + (r.Text.Length > 3000 ? r.Text.Substring(0, 3000) : r.Text));
            }
        }
    }
}
