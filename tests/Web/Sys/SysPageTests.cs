/*
 * Checks pages that the framework serves from its own templates on the shared test site: the print
 * tool download, a documentation page, the printer settings every page carries, and the iframe,
 * image insert and print style templates. Every test here issues only GET requests and inspects
 * the reply.
 */
using System.IO;
using Xunit;

namespace Web.Tests.Sys
{
    [Collection("Web.Sys")]
    public class SysPageTests
    {
        private readonly SysSite site;

        public SysPageTests(SysSite site)
        {
            this.site = site;
        }

        /// <summary>The print tool named by Galbenia.GalbeniaReportSetupName comes from setup/ under its own name; a missing one is reported.</summary>
        [Fact]
        public void PrintToolIsDownloadedFromSetup()
        {
            // The file name is the same constant that SysSite writes into the
            // Galbenia.GalbeniaReportSetupName appSetting.
            string setup = Path.Combine(site.Root, "setup", SysSite.SetupName);
            // This check runs before the file exists, so the missing case is seen first; the
            // message names the setup/ path.
            Assert.Contains("setup/" + SysSite.SetupName + " 文件不存在", site.Get("/_Sys/UI/Report/SetupDownload.gspx").Text);
            Directory.CreateDirectory(Path.GetDirectoryName(setup));
            File.WriteAllBytes(setup, new byte[] { 77, 90, 0, 1 });

            Reply reply = site.Get("/_Sys/UI/Report/SetupDownload.gspx");

            // The download must match byte for byte, with the configured name as the attachment
            // filename.
            Assert.Equal(new byte[] { 77, 90, 0, 1 }, reply.Body);
            Assert.Equal("application/octet-stream", reply.Headers["Content-Type"]);
            Assert.Equal("attachment;filename=" + SysSite.SetupName, reply.Headers["Content-Disposition"]);
        }

        /// <summary>A Galbenia.Doc template renders as a document page: question, answer with a link, a code table with striped rows.</summary>
        [Fact]
        public void DocTemplateRendersThroughTheDocTags()
        {
            string html = site.Get("/Sys/Pages/DocPage.gspx").Text;

            Assert.Contains("<head><title>Guide</title><meta name=\"Content-Type\" content=\"text/html; charset=gb2312\" />", html);
            // The assertion stops before the R.axd query and resumes at its resource path, so the
            // query's value is not pinned.
            Assert.Contains("/skins/doc/doc.css\" /></head><body><div class=\"Question\"><a name=\"q1\"></a><img class=\"DotImg\" src=\"/R.axd?", html);
            // Body rows alternate between #ffffff and #f7fafd beneath a bold #ebf0fa header row.
            Assert.Contains("/skins/doc/dotOk.gif\" align=\"left\" />How is a grid exported?</div>"
                + "<div class=\"Answer\">Through the <a href=\"#export\">export</a> page.</div>"
                + "<table border=\"0\" cellspacing=\"1\" cellpadding=\"3\" bgcolor=\"#b0c7ec\">"
                + "<tr bgcolor=\"#ebf0fa\" style=\"font-weight:bold\"><td>Key</td><td>Meaning</td></tr>"
                + "<tr bgcolor=\"#ffffff\"><td>data</td><td>the export</td></tr><tr bgcolor=\"#f7fafd\"><td>mode</td><td>xls or xlsx</td></tr></table></body></html>", html);
        }

        /// <summary>The printer settings read by RereshPrinterConfig from settings/*.json reach every page's client settings.</summary>
        [Fact]
        public void PrinterSettingsArePushedIntoThePage()
        {
            string html = site.Get("/Sys/Pages/LoginPage.gspx").Text;

            // PrintProductName and DirectPrint come from settings/printer.json, which SysSite
            // writes; DirectPrint surfaces here as CPrintExecuteDirectPrint. The other values are
            // not in that file.
            Assert.Contains("\"ReportPrintType\":0,\"RequiredCPrintVersion\":\"12.0.0.112\",\"CPrintDataDirName\":\"\","
                + "\"PrintProductName\":\"SitePrint\",\"CPrintExecuteDirectPrint\":true});", html);
        }
    
        /// <summary>Jobs 6 and 8: the framework's own templates render the values their controllers set.</summary>
        [Fact]
        public void SysTemplatesRenderTheirControllersValues()
        {
            // The Title and Url from the query string are expected back as the page title and the
            // frame source.
            string frame = site.Get("/_Sys/UI/IFrame.gspx?Title=Start&Id=f1&Url=/a/b.gspx").Text;
            Assert.Contains("<title>Start</title>", frame);
            Assert.Contains("src=\"/a/b.gspx\"", frame);

            string upload = site.Get("/_Sys/UI/HtmlEditor/InsertImg.gspx").Text;
            Assert.Contains("Galbenia.Web.UI.HtmlEditor.InsertImg.ajax/SaveData?MultiFileUpload=1", upload);
            Assert.Contains("clientMaxSize=5", upload);

            // Only the status is checked for the print style template.
            Assert.Equal(200, site.Get("/_Sys/UI/Print/PrintStyle.gspx").Status);
        }
    }
}
