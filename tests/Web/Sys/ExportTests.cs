/*
 * Exercises the report export handler on the shared test site by posting a JSON report description
 * as an escaped form field and reading the reply back as a workbook with NPOI. The grid tests
 * first load GridPage in the same session and name its pager in the JSON, so the server takes the
 * detail rows from that pager. Rows flattens the first sheet into strings, and AssertOrderSheet
 * holds the layout that both the .xls and the .xlsx export must produce.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.JScript;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Web.Tests.Sys
{
    [Collection("Web.Sys")]
    public class ExportTests
    {
        private readonly SysSite site;

        public ExportTests(SysSite site)
        {
            this.site = site;
        }

        /// <summary>What the grid's export script posts for the order lines of GridPage: master fields, typed columns, a summary row and the grid's pager.</summary>
        private static string OrderExport(string pagerId)
        {
            // Seven detail fields, so the title is expected to span seven columns (A1:G1). The
            // itemList entry becomes the summary row and the pager supplies the data rows; the
            // last field has no dataField, so its column stays empty.
            return "{\"reportName\":\"Orders\",\"masterFields\":[{\"name\":\"Customer\",\"value\":\"ACME\"}],"
                + "\"detailFields\":[{\"name\":\"No\",\"dataField\":\"行号\"},{\"name\":\"Product\",\"dataField\":\"Name\"},"
                + "{\"name\":\"Price\",\"dataField\":\"Price\",\"columnType\":\"Number\",\"decimalDigits\":2},"
                + "{\"name\":\"Rate\",\"dataField\":\"Rate\",\"columnType\":\"Percent\"},{\"name\":\"Due\",\"dataField\":\"Due\",\"columnType\":\"Date\"},"
                + "{\"name\":\"Kind\",\"dataField\":\"Kind\",\"columnType\":\"DropDown\",\"itemData\":{\"1\":\"Normal\",\"5\":\"Urgent\"}},"
                + "{\"name\":\"Note\"}],\"detailData\":{\"itemList\":[{\"Name\":\"Total\",\"Price\":15.35}]},\"detailPagerId\":\"" + pagerId + "\"}";
        }

        private static Reply Export(SysSite site, string json)
        {
            // The JSON is escaped the way the JavaScript escape function does it and then
            // URL-encoded again by PostForm, so the posted value carries both encodings.
            return site.PostForm("/_Sys/UI/Report/Export.gspx", new Dictionary<string, string> { { "data", GlobalObject.escape(json) } });
        }

        private static string PagerId(Reply page)
        {
            return Regex.Match(page.Text, "id=\"([^\"]*_pager1)\"").Groups[1].Value;
        }

        private static List<string> Rows(IWorkbook book)
        {
            List<string> rows = new List<string>();
            ISheet sheet = book.GetSheetAt(0);
            // LastRowNum is the last row index, so the loop is inclusive. A missing row yields an
            // empty string, which is how the blank row after the master fields shows up as "".
            for (int i = 0; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                List<string> cells = new List<string>();
                for (int j = 0; row != null && j < row.LastCellNum; j++)
                {
                    // A missing cell gives null, which string.Join writes as nothing, so empty
                    // columns still keep their separators.
                    cells.Add(row.GetCell(j)?.ToString());
                }
                rows.Add(string.Join("|", cells));
            }
            return rows;
        }

        private static void AssertOrderSheet(IWorkbook book)
        {
            // Worked values from OrderLines: price 12.345 with two decimal digits reads 12.35,
            // rate 12.5 as a percent reads 0.125 and 100 reads 1, the due time of day is dropped,
            // and kind 5 and 1 map through itemData to Urgent and Normal.
            Assert.Equal(new[] { "Orders", "Customer|ACME", "", "No|Product|Price|Rate|Due|Kind|Note", "1|Total|15.35||||",
                "1|Tea|12.35|0.125|2024-03-01|Urgent|", "2|Cup|3|1|2024-03-02|Normal|" }, Rows(book));
            ISheet sheet = book.GetSheetAt(0);
            Assert.Equal("A1:G1", sheet.GetMergedRegion(0).FormatAsString());
            ICell title = sheet.GetRow(0).GetCell(0);
            Assert.Equal(10, book.GetFontAt(title.CellStyle.FontIndex).FontHeightInPoints);
        }

        /// <summary>The grid's export as .xls: title, master fields, captions, the summary row and the pager's rows in their column formats.</summary>
        [Fact]
        public void GridExportsToXls()
        {
            site.NewSession();
            Reply reply = Export(site, OrderExport(PagerId(site.Get("/Sys/Pages/GridPage.gspx"))));

            Assert.Equal("application/vnd.ms-excel", reply.Headers["Content-Type"]);
            Assert.Matches("^attachment;filename=[0-9]{4}_[0-9]{2}_[0-9]{2}-[0-9]{2}_[0-9]{2}_[0-9]{2}\\.xls$", reply.Headers["content-disposition"]);
            AssertOrderSheet(new HSSFWorkbook(new MemoryStream(reply.Body)));
        }

        /// <summary>With Galbenia.WebExportMode npoi2007 the same export is an .xlsx in 10 pt, sent with its content type through a data/ file that is then removed.</summary>
        [Fact]
        public void GridExportsToXlsxInNpoi2007Mode()
        {
            // A separate site whose web.config sets Galbenia.WebExportMode to npoi2007; disposing
            // it stops its server and removes its folder.
            using (SysSite xlsxSite = new SysSite("npoi2007"))
            {
                Reply reply = Export(xlsxSite, OrderExport(PagerId(xlsxSite.Get("/Sys/Pages/GridPage.gspx"))));

                Assert.Equal("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", reply.Headers["Content-Type"]);
                Assert.EndsWith(".xlsx", reply.Headers["Content-Disposition"]);
                AssertOrderSheet(new XSSFWorkbook(new MemoryStream(reply.Body)));
                // The data folder is the one named by the Cuid.DataPath appSetting; an empty
                // listing shows the workbook file did not stay behind.
                Assert.Empty(Directory.GetFiles(Path.Combine(xlsxSite.Root, "data")));
            }
        }

        /// <summary>A one-column export has nothing to merge: its title and rows are single cells.</summary>
        [Fact]
        public void OneColumnExportIsNotMerged()
        {
            Reply reply = Export(site, "{\"reportName\":\"Names\",\"detailFields\":[{\"name\":\"Name\",\"dataField\":\"n\"}],"
                + "\"detailData\":{\"itemList\":[{\"n\":\"Tea\"},{\"n\":7}]}}");

            HSSFWorkbook book = new HSSFWorkbook(new MemoryStream(reply.Body));
            // There are no master fields, so neither a master row nor the blank row follows the
            // title, and the number 7 reads as "7".
            Assert.Equal(new[] { "Names", "Name", "Tea", "7" }, Rows(book));
            Assert.Equal(0, book.GetSheetAt(0).NumMergedRegions);
        }

        /// <summary>The Aspose mode, chosen in code, is refused by its licence; an export without data is refused before any mode.</summary>
        [Fact]
        public void AsposeModeStaysBehindItsLicence()
        {
            // The mode is switched through a page rather than through configuration. The finally
            // block switches back to NPOI even when the assertion fails, because the collection's
            // other tests share this site.
            site.Get("/Sys/Pages/ExportMode.gspx?Mode=Aspose");
            try
            {
                Assert.Contains("Aspose.Excel.lic", Export(site, "{\"reportName\":\"Orders\"}").Text);
            }
            finally
            {
                site.Get("/Sys/Pages/ExportMode.gspx?Mode=NPOI");
            }
            // A post with no data field at all is answered with the retry message.
            Assert.Contains("可能是网络问题导致没有取到数据，请重试！", site.PostForm("/_Sys/UI/Report/Export.gspx", new Dictionary<string, string>()).Text);
        }
    }
}
