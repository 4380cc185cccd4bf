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
            return "{\"reportName\":\"Orders\",\"masterFields\":[{\"name\":\"Customer\",\"value\":\"ACME\"}],"
                + "\"detailFields\":[{\"name\":\"No\",\"dataField\":\"行号\"},{\"name\":\"Product\",\"dataField\":\"Name\"},"
                + "{\"name\":\"Price\",\"dataField\":\"Price\",\"columnType\":\"Number\",\"decimalDigits\":2},"
                + "{\"name\":\"Rate\",\"dataField\":\"Rate\",\"columnType\":\"Percent\"},{\"name\":\"Due\",\"dataField\":\"Due\",\"columnType\":\"Date\"},"
                + "{\"name\":\"Kind\",\"dataField\":\"Kind\",\"columnType\":\"DropDown\",\"itemData\":{\"1\":\"Normal\",\"5\":\"Urgent\"}},"
                + "{\"name\":\"Note\"}],\"detailData\":{\"itemList\":[{\"Name\":\"Total\",\"Price\":15.35}]},\"detailPagerId\":\"" + pagerId + "\"}";
        }

        internal static Reply Export(SysSite site, string json)
        {
            return site.PostForm("/_Sys/UI/Report/Export.gspx", new Dictionary<string, string> { { "data", GlobalObject.escape(json) } });
        }

        internal static string PagerId(Reply page)
        {
            return Regex.Match(page.Text, "id=\"([^\"]*_pager1)\"").Groups[1].Value;
        }

        internal static List<string> Rows(IWorkbook book)
        {
            List<string> rows = new List<string>();
            ISheet sheet = book.GetSheetAt(0);
            for (int i = 0; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                List<string> cells = new List<string>();
                for (int j = 0; row != null && j < row.LastCellNum; j++)
                {
                    cells.Add(row.GetCell(j)?.ToString());
                }
                rows.Add(string.Join("|", cells));
            }
            return rows;
        }

        [Fact]
        public void GridExportsToXls()
        {
            site.NewSession();
            Reply reply = Export(site, OrderExport(PagerId(site.Get("/Sys/Pages/GridPage.gspx"))));
            File.WriteAllBytes("/tmp/h11/export.bin", reply.Body);
            File.WriteAllText("/tmp/h11/rows.txt", reply.Headers.ToString() + string.Join("\n", Rows(new HSSFWorkbook(new MemoryStream(reply.Body)))));
        }
    }
}
