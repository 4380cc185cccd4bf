using System.Drawing;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Web.Tests.Sys
{
    [Collection("Web.Sys")]
    public class ChartTests
    {
        private readonly SysSite site;

        public ChartTests(SysSite site)
        {
            this.site = site;
        }

        /// <summary>Renders the chart page, which stores each chart's settings in the session under its control id, and gives the Chart tag's id.</summary>
        private string RenderChartPage()
        {
            site.NewSession();
            string html = site.Get("/Sys/Pages/ChartPage.gspx").Text;
            string id = Regex.Match(html, "<img src=\"/_Sys/UI/Chart/Image.gspx\\?ID=([^\"]+)\"").Groups[1].Value;
            Assert.Contains(HttpUtility.UrlEncode("/_Sys/UI/Chart/Data.gspx?ID=" + id.Replace("sales", "flash")), html);
            return id;
        }

        private static Bitmap Png(Reply reply)
        {
            Assert.Equal("image/x-png", reply.Headers["Content-Type"]);
            return new Bitmap(new MemoryStream(reply.Body));
        }

        /// <summary>Whether some pixel leans towards the colour: its main channel well above the other two.</summary>
        private static bool HasTint(Bitmap image, System.Func<Color, int> main, System.Func<Color, int> second, System.Func<Color, int> third)
        {
            for (int x = 0; x < image.Width; x++)
            {
                for (int y = 0; y < image.Height; y++)
                {
                    Color c = image.GetPixel(x, y);
                    if (main(c) - second(c) > 70 && main(c) - third(c) > 70)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool Red(Bitmap image) => HasTint(image, c => c.R, c => c.G, c => c.B);

        private static bool Green(Bitmap image) => HasTint(image, c => c.G, c => c.R, c => c.B);

        private static bool Blue(Bitmap image) => HasTint(image, c => c.B, c => c.R, c => c.G);

        /// <summary>The Chart tag's settings drawn as a PNG: bars in the series colours, a pie per series, curves at twice the size.</summary>
        [Fact]
        public void ChartTagSettingsAreDrawnAsPng()
        {
            string image = "/_Sys/UI/Chart/Image.gspx?ID=" + RenderChartPage();

            using (Bitmap bar = Png(site.Get(image)))
            using (Bitmap pie = Png(site.Get(image + "&Mode=1")))
            using (Bitmap curve = Png(site.Get(image + "&Mode=2&ZoomFactor=2")))
            {
                Assert.Equal(new Size(320, 240), bar.Size);
                // the two series in their colours (#EB262C, #8EDB47)
                Assert.True(Red(bar) && Green(bar) && !Blue(bar));
                Assert.Equal(new Size(320, 240), pie.Size);
                // the slices take the pie colours: red, blue
                Assert.True(Red(pie) && Blue(pie));
                Assert.Equal(new Size(640, 480), curve.Size);
            }
            Assert.Contains("找不到Chart控件！", site.Get("/_Sys/UI/Chart/Image.gspx?ID=none").Text);
        }

        /// <summary>The FlashChart tag's settings as chart JSON; query values override them and stay in the session.</summary>
        [Fact]
        public void FlashChartDataIsJson()
        {
            string data = "/_Sys/UI/Chart/Data.gspx?ID=" + RenderChartPage().Replace("sales", "flash");

            JObject bars = JObject.Parse(site.Get(data).Text);
            Assert.Equal("Sales", (string)bars["title"]["text"]);
            Assert.Equal(new[] { "Jan", "Feb" }, bars["x_axis"]["labels"]["labels"].ToObject<string[]>());
            Assert.Equal(new[] { 0.0, 35, 5 }, new[] { (double)bars["y_axis"]["min"], (double)bars["y_axis"]["max"], (double)bars["y_axis"]["steps"] });
            Assert.Equal("bar_glass|Tea|12,30.5", Element(bars, 0, "text"));

            JObject pies = JObject.Parse(site.Get(data + "&Mode=1&Title=Share&ShowPieLabel=false").Text);
            Assert.Equal("Share", (string)pies["title"]["text"]);
            Assert.True((bool)pies["elements"][1]["no-labels"]);
            Assert.Equal("7,4", string.Join(",", pies["elements"][1]["values"].Select(v => (double)v["value"])));
            Assert.Equal(pies.ToString(), JObject.Parse(site.Get(data).Text).ToString());

            JObject missing = JObject.Parse(site.Get("/_Sys/UI/Chart/Data.gspx?ID=none").Text);
            Assert.Equal("找不到FlashChart控件！", (string)missing["title"]["text"]);
            Assert.Equal("#ffffff", (string)missing["bg_colour"]);
        }

        private static string Element(JObject chart, int index, string name)
        {
            JToken element = chart["elements"][index];
            return element["type"] + "|" + element[name] + "|" + string.Join(",", element["values"].Select(v => v is JObject ? (double)v["value"] : (double)v));
        }

        /// <summary>A data file is served as it is; a template file gets the chart's values in its placeholders.</summary>
        [Fact]
        public void DataAndTemplateFilesFillTheChart()
        {
            string data = "/_Sys/UI/Chart/Data.gspx?ID=" + RenderChartPage();
            Directory.CreateDirectory(Path.Combine(site.Root, "charts"));
            File.WriteAllText(Path.Combine(site.Root, "charts", "sales.json"), "{\"elements\":[{\"type\":\"pie\"}]}");
            File.WriteAllText(Path.Combine(site.Root, "charts", "curve.txt"),
                "{\"title\":\"${title.text}\",\"labels\":${x_axis.labels.labels},\"y\":[${y_min},${y_max},${steps}],\"elements\":${elements}}");

            Assert.Equal("{\"elements\":[{\"type\":\"pie\"}]}", site.Get(data.Replace("sales", "fileChart")).Text);
            JObject curve = JObject.Parse(site.Get(data.Replace("sales", "templateChart")).Text);
            Assert.Equal("Trend", (string)curve["title"]);
            Assert.Equal("Jan,Feb|0,35,5", string.Join(",", curve["labels"]) + "|" + string.Join(",", curve["y"]));
            Assert.Equal("line|Cups|7,4", Element(curve, 1, "text"));
            // Cups has a tip for its first point only, so the second point goes without one.
            Assert.Equal("low|", string.Join("|", curve["elements"][1]["values"].Select(v => (string)v["tip"])));
        }

        /// <summary>Chart/ToImage sends the posted PNG back as a download named after the title.</summary>
        [Fact]
        public void PostedChartImageComesBackAsDownload()
        {
            MemoryStream png = new MemoryStream();
            using (Bitmap chart = new Bitmap(400, 300))
            {
                chart.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            }
            Reply reply = site.Send("POST", "/_Sys/UI/Chart/ToImage.gspx?Title=Sales%20Q1", png.ToArray(), "image/png");

            Assert.Equal(png.ToArray(), reply.Body);
            Assert.Equal("attachment; filename=Sales+Q1.png", reply.Headers["content-disposition"]);
            Assert.Equal("image/x-png", reply.Headers["Content-Type"]);
        }
    }
}
