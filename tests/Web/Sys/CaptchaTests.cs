using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Web.Tests.Sys
{
    [Collection("Web.Sys")]
    public class CaptchaTests
    {
        private const string LastCode = "/Web.Tests/Web.Tests.Sys.Pages.LoginPage.ajax/LastCode";
        private readonly SysSite site;

        public CaptchaTests(SysSite site)
        {
            this.site = site;
        }

        /// <summary>The VerificationCode tag's image is a GIF of the code, and the code it stores is what the tag's page reads back.</summary>
        [Fact]
        public void CaptchaImageStoresTheCodeTheEditControlReads()
        {
            site.NewSession();
            string html = site.Get("/Sys/Pages/LoginPage.gspx").Text;
            string src = Regex.Match(html, "<img src=\"(/_Sys/UI/VerificationCode.gspx\\?ID=\\w+&Len=5)\"").Groups[1].Value;
            Assert.Equal("null", site.Call(LastCode, "{}"));

            Reply image = site.Get(src);

            Assert.Equal("image/gif", image.Headers["Content-Type"]);
            Assert.Equal("no-cache", image.Headers["Cache-Control"]);
            using (Bitmap gif = new Bitmap(new MemoryStream(image.Body)))
            {
                Assert.Equal(new Size(55, 21), gif.Size);
            }
            Assert.Matches("^\"[0-9]{5}\"$", site.Call(LastCode, "{}"));
        }

        /// <summary>SL=true gives a PNG, a missing Len four digits, and a missing ID is refused.</summary>
        [Fact]
        public void PngLengthAndIdRules()
        {
            Reply image = site.Get("/_Sys/UI/VerificationCode.gspx?ID=a&SL=true");
            Assert.Equal("image/x-png", image.Headers["Content-Type"]);
            using (Bitmap png = new Bitmap(new MemoryStream(image.Body)))
            {
                Assert.Equal(new Size(44, 21), png.Size);
            }
            Assert.Contains("<span class='ErrorTitle'>错误信息:</span>ID", site.Get("/_Sys/UI/VerificationCode.gspx?Len=4").Text);
        }
    }
}
