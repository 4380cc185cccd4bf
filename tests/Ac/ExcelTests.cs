/*
 * Runs the NPOI-based Excel import and export of Ac.Core on workbooks built in memory. ObjConvert
 * maps sheet rows to import DTOs by their column titles and fills a result workbook from a
 * template file. ObjConvertNew builds a template, previews an uploaded sheet as numbered columns,
 * maps the previewed table held in session state to DTO properties, and exports the failed rows.
 * Row, ToStream and Cells build sheets, turn a workbook into a readable stream and read a row back
 * as text.
 */
using Ac.Core.Tools.Npoi;
using Ac.Model.Enum;
using Ac.Model.System.Excel.Entity;
using Ac.Model.System.ExcelNew.Entity;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Ac.Tests
{
    [Collection("Ac")]
    public class ExcelTests
    {
        /// <summary>
        /// Writes the values into cells 0, 1, 2 and so on: a double becomes a numeric cell and
        /// every other value is cast to string, so an int here would throw InvalidCastException.
        /// </summary>
        static void Row(ISheet sheet, int index, params object[] values)
        {
            var row = sheet.CreateRow(index);
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is double number) row.CreateCell(i).SetCellValue(number);
                else row.CreateCell(i).SetCellValue((string)values[i]);
            }
        }

        static Stream ToStream(IWorkbook workbook)
        {
            // The workbook is written into one stream and a new MemoryStream over those bytes is
            // returned, so the reader starts at position 0 on its own stream.
            var stream = new MemoryStream();
            workbook.Write(stream);
            return new MemoryStream(stream.ToArray());
        }

        static string[] Cells(IRow row)
        {
            // Only cells that were made are listed, and each must hold text: the result workbooks
            // are therefore expected to hold amounts as text such as "12.5".
            return row.Cells.Select(c => c.StringCellValue).ToArray();
        }

        [Fact]
        public void ObjConvert_reads_rows_by_column_title_and_writes_the_result_workbook()
        {
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet("凭证");
            // Row 0 holds a single title cell above the header row, which is why HeadRowLineNumber
            // is 1 below.
            Row(sheet, 0, "凭证导入");
            Row(sheet, 1, "凭证日期", "摘要", "备注", "借方金额");
            // The summary has spaces around it; the import is expected to trim them.
            Row(sheet, 2, "2024-01-31", " 提现 ", "x", 100d);
            Row(sheet, 3, "2024-02-01", "还款", "", 12.5d);
            // Row 4 is left empty, and the summary of row 5 is a formula that gives text.
            Row(sheet, 5, "2024-02-03", "", "", 1d);
            // The cell already made by Row gets a formula joining two texts, and the import is
            // expected to read its result, not the formula.
            sheet.GetRow(5).GetCell(1).SetCellFormula("\"付\"&\"款\"");

            // HeadRowLineNumber = 1 makes sheet row 1 the header row whose titles choose the DTO
            // properties, and only the rows below it are read.
            var list = ObjConvert.ExcelToList<Ac_Bill_Voucher_Import_Dto>(ToStream(workbook), new ConvertParameter { HeadRowLineNumber = 1 });

            Assert.Equal(new[] { "提现", "还款", "付款" }, list.Select(p => p.Summary));
            // Numeric cells come back as text without trailing zeros: 100d gives "100", 12.5d
            // gives "12.5".
            Assert.Equal(new[] { "100", "12.5", "1" }, list.Select(p => p.Debit));
            // The numbers are the sheet row index minus the header row: rows 2, 3 and 5 give 1, 2
            // and 4, so the skipped empty row 4 still leaves a gap at 3.
            Assert.Equal(new[] { 1, 2, 4 }, list.Select(p => p.DataRowLineNumber));
            // Every row that was read carries Code 200.
            Assert.All(list, p => Assert.Equal(200, p.Code));

            var template = new XSSFWorkbook();
            // The template's first title is the column that receives each item's Message; the
            // other titles pick the DTO properties to write.
            Row(template.CreateSheet("凭证"), 0, "导入结果", "摘要", "借方金额");
            var templatePath = Path.Combine(Path.GetTempPath(), "ac-voucher-template.xlsx");
            using (var file = File.Create(templatePath)) template.Write(file);
            list[0].Message = "成功";
            list[1].Message = "科目编码为空";

            using (var result = ObjConvert.GetNpoiMemoryStream(templatePath, list))
            {
                var resultSheet = WorkbookFactory.Create(result).GetSheetAt(0);
                Assert.Equal("导入结果", resultSheet.SheetName);
                // Sheet row 2 holds list[1]: items start under the header row, one per row, in
                // list order, with cells in the template's title order.
                Assert.Equal(new[] { "科目编码为空", "还款", "12.5" }, Cells(resultSheet.GetRow(2)));
                // A row without a message gets an empty cell.
                Assert.Equal(new[] { "", "付款", "1" }, Cells(resultSheet.GetRow(3)));
            }
        }

        [Fact]
        public void ObjConvertNew_makes_the_template_previews_an_import_and_exports_its_result()
        {
            IWorkbook workbook;
            using (var template = ObjConvertNew.CreateTemplate(ExcelImportType.Voucher))
                workbook = WorkbookFactory.Create(template);
            var sheet = workbook.GetSheet("凭证");
            // The template for the voucher import type is expected to hold these titles, in this
            // order, on a sheet named for the import.
            Assert.Equal(new[] { "凭证日期", "凭证号", "摘要", "科目编码", "借方金额", "贷方金额" }, Cells(sheet.GetRow(0)));
            // Required columns are marked with a coloured font.
            Assert.Equal(12, sheet.GetRow(0).GetCell(0).CellStyle.GetFont(workbook).Color);
            Row(sheet, 1, "2024-01-31", "1", "提现", "1001", 100d, "");
            // A row holding only a space, which the preview is expected to drop.
            Row(sheet, 2, " ");
            Row(sheet, 3, "2024-01-31", "1", "还款", "", "", 50d);

            var preview = ObjConvertNew.GetExcelDynamicsImportData(ToStream(workbook));
            Assert.True(preview.success);
            // Preview columns are named by position, "column" followed by 100 plus the column
            // index: the summary is column index 2, so column102.
            Assert.Equal("column102", preview.data.ExcelColumns.Single(c => c.Caption == "摘要").DataField);
            // Three rows were written below the header, but the one holding only a space is not
            // counted, which leaves 2.
            Assert.Equal(2, preview.data.ExcelData.Rows.Count);

            // Only the two listed preview columns are mapped to DTO properties; the other columns
            // of the preview take no part in the import or export below.
            var config = new ExcelPreviewConfigDto
            {
                ImportType = ExcelImportType.Voucher,
                ColumnConfig = new List<ExcelPreviewColumnConfigDto>
                {
                    new ExcelPreviewColumnConfigDto { DtColumn = "column102", PropertyName = "Summary", Caption = "摘要" },
                    new ExcelPreviewColumnConfigDto { DtColumn = "column103", PropertyName = "AccountCode", Caption = "科目编码" }
                }
            };
            List<Ac_Bill_Voucher_Import_Dto> rows;
            // GetImportDataTableBefore finds the previewed table in session state under the
            // ExcelImportVoucher key, so the session must be set before the call.
            using (AcTestContext.Session(new Dictionary<string, object> { ["ExcelImportVoucher"] = preview.data.ExcelData }))
            {
                var table = ObjConvertNew.GetImportDataTableBefore(config).data;
                // Table row 1 is sheet row 3; its Summary value is read from preview column
                // column102.
                Assert.Equal("还款", table.Rows[1]["Summary"]);
                rows = table.DataTableToList<Ac_Bill_Voucher_Import_Dto>();
            }
            rows[0].Message = "成功";
            rows[1].Code = -1;
            rows[1].Message = "科目编码为空";
            // After the import, the same session key holds the DTO list rather than the preview
            // table; GetImportDataTableAfter reads it from there.
            using (AcTestContext.Session(new Dictionary<string, object> { ["ExcelImportVoucher"] = rows }))
            {
                // Passing true keeps only the failed rows, and here only rows[1] has Code -1, so
                // one row is left.
                var errors = ObjConvertNew.GetImportDataTableAfter(config, true);
                Assert.Equal(1, errors.Rows.Count);
                using (var export = ObjConvertNew.GetImportExcelStream(config, errors, "xlsx"))
                {
                    var exported = WorkbookFactory.Create(export).GetSheetAt(0);
                    Assert.Equal("凭证导入结果", exported.SheetName);
                    // The export puts the result message column first, then the mapped captions in
                    // the order of ColumnConfig.
                    Assert.Equal(new[] { "导入结果", "摘要", "科目编码" }, Cells(exported.GetRow(0)));
                    // The failed row had no account code, so its cell is an empty text.
                    Assert.Equal(new[] { "科目编码为空", "还款", "" }, Cells(exported.GetRow(1)));
                }
            }
        }

        [Fact]
        public void A_sheet_with_one_data_row_is_imported_and_one_without_data_is_refused()
        {
            var workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet("凭证");
            Row(sheet, 0, "导入结果", "摘要");
            // A sheet with a header row and no row below it is refused with a message rather than
            // previewed.
            Assert.Equal("检测到Excel没有数据", ObjConvertNew.GetExcelDynamicsImportData(ToStream(workbook)).message);

            // One data row under the header is enough for the preview to succeed.
            Row(sheet, 1, "失败", "提现");
            var preview = ObjConvertNew.GetExcelDynamicsImportData(ToStream(workbook));
            // The result column of a re-imported result workbook is skipped.
            Assert.Equal("column101", preview.data.ExcelColumns.Single().DataField);
            Assert.Equal("提现", preview.data.ExcelData.Rows[0]["column101"]);

            // A header cell that was never made, between two titles, is an empty title.
            sheet.GetRow(0).CreateCell(3).SetCellValue("金额");
            // Title cells now exist at indexes 0, 1 and 3 only; the missing cell at index 2 counts
            // as an empty title, and the whole sheet is refused.
            Assert.Equal("检测到有标题行标题为空", ObjConvertNew.GetExcelDynamicsImportData(ToStream(workbook)).message);
        }
    }
}
