/*
 * Turns a report description posted by the browser into a spreadsheet download, written as .xls
 * through Aspose.Excel or NPOI HSSF, or as .xlsx through NPOI XSSF, as Settings.WebExportMode
 * selects. Initialize unescapes and deserializes the "data" parameter, and then one export path
 * lays out the rows from top to bottom with a running rowIndex: an optional merged title,
 * name/value rows for master fields, a caption row, detail rows sent by the client, and rows read
 * from a server-side pager data source named by detailPagerId. Column definitions become three
 * parallel lists (captions, data fields and formatters). ExpandColumn may widen these lists before
 * the caption row is written, and every row writer reads them by index. The NPOI paths share one
 * cell style per RowKind, while the Aspose path styles each cell on its own and can embed
 * downloaded pictures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web;
using Aspose.Excel;
using Galbenia.Common;
using Galbenia.Configuration;
using Galbenia.Web.Ajax;
using Galbenia.Web.Common;
using Galbenia.Web.Models;
using Galbenia.Web.Script;
using Microsoft.JScript;
using NPOI.HPSF;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System.Net;

namespace Galbenia.Web.UI.Report {
    /// <summary>
    /// 根据要导出到 Excel 的数据，生成相应的 .xls/.xlsx 文件
    /// </summary>
    public class Export : FileContent {
        /// <summary>
        /// Extension for the .xls downloads; SaveXlsx names its .xlsx file separately.
        /// </summary>
        private const string fileExt = ".xls";
        /// <summary>
        /// Data-field name that marks a row-number column: when a row has no value under this name,
        /// the writers fill in the 1-based position from GetRowNo.
        /// </summary>
        private const string cRowNo = "行号";

        #region 处理导出数据

        /// <summary>
        /// Returns null both for a missing key and for a key stored with null, so callers cannot
        /// tell the two apart.
        /// </summary>
        private static object GetValue(IDictionary<string, object> dict, string key) {
            if (!dict.ContainsKey(key)) return null;
            return dict[key];
        }

        /// <summary>
        /// Falls back to defaultValue only when the entry is missing or null; an empty string is
        /// returned as is.
        /// </summary>
        private static string GetString(IDictionary<string, object> dict, string key, string defaultValue) {
            return GetString(dict, key) ?? defaultValue;
        }

        private static string GetString(IDictionary<string, object> dict, string key) {
            var item = GetValue(dict, key);
            if (item == null) return null;

            return item.ToString();
        }

        /// <summary>
        /// A missing entry reads as false; a present value must already be a boxed bool, or the
        /// cast throws.
        /// </summary>
        private static bool GetBool(IDictionary<string, object> dict, string key) {
            var item = GetValue(dict, key);
            if (item == null) return false;

            return (bool)item;
        }

        /// <summary>
        /// A missing entry reads as -1, which GetDataFormatter treats as not set (for example,
        /// upperCaseKind -1 selects the plain NumberFormatter). A present value must be a boxed
        /// int, or the cast throws.
        /// </summary>
        private static int GetInt(IDictionary<string, object> dict, string key) {
            var item = GetValue(dict, key);
            if (item == null) return -1;

            return (int)item;
        }

        /// <summary>
        /// Casts without checking, so the entry must be an object[] (a JSON array) or absent.
        /// </summary>
        private static object[] GetArray(IDictionary<string, object> dict, string key) {
            return (object[])GetValue(dict, key);
        }


        /// <summary>
        /// Same unchecked cast, here for a nested JSON object.
        /// </summary>
        private static IDictionary<string, object> GetDict(IDictionary<string, object> dict, string key) {
            return (IDictionary<string, object>)GetValue(dict, key);
        }

        /// <summary>
        /// The picture settings are read from the app settings once, when the class is initialized,
        /// and all requests share them. A width or height scale of zero or less makes
        /// ImageConverter add pictures without the scale arguments.
        /// </summary>
        private static int widthScale = AppSettings.GetInt("Galbenia.Export.Pictures.WidthScale", 35);

        private static int heightScale = AppSettings.GetInt("Galbenia.Export.Pictures.HeightScale", 20);

        /// <summary>
        /// Column width and row height given to a cell once a picture has been placed in it; only
        /// the Aspose path uses them.
        /// </summary>
        private static int imageCellwidth = AppSettings.GetInt("Galbenia.Export.Pictures.ImageCellWidth", 50);

        private static int imageCellHeight = AppSettings.GetInt("Galbenia.Export.Pictures.ImageCellHeight", 150);

        /// <summary>
        /// Request parameter "data" holds the escaped JSON report description. Missing or empty
        /// data stops the export with an exception that asks the user to retry.
        /// </summary>
        public override void Initialize() {
            base.Initialize();

            // 要导出的数据
            string reportData = Request.Params["data"];
            if (string.IsNullOrEmpty(reportData)) {
                throw new InvalidOperationException("可能是网络问题导致没有取到数据，请重试！");
            }

            // unescape reverses JavaScript escape() encoding before the text is parsed as JSON.
            // The root must deserialize to an IHashObject, or the cast throws.
            reportData = GlobalObject.unescape(reportData);
            var data = (IHashObject)JavaScriptSerializer.CreateInstance().DeserializeObject(reportData);
            string title = GetString(data, "reportName");
            // Any mode other than NPOI and NPOI2007 falls through to Aspose. Each branch calls End
            // once its workbook has been written to the response.
            if (Settings.WebExportMode == WebExportMode.NPOI) {
                NPOIExport(data, title);
                End();
            } else if (Settings.WebExportMode == WebExportMode.NPOI2007) {
                NPOIExport2007(data, title);
                End();
            } else {
                AsposeExport(data, title);
                End();
            }
        }

        #region NPOI导出

        /// <summary>
        /// Aspose writer. Unlike the NPOI paths, it also writes the extra tables in the "gridList"
        /// array and embeds pictures for image columns. It sets the license file before the
        /// workbook is created.
        /// </summary>
        private void AsposeExport(IHashObject data, string title) {
            Aspose.Excel.License license = new Aspose.Excel.License();
            license.SetLicense("Aspose.Excel.lic");

            // One worksheet holds every section, written one below the other; rowIndex is always
            // the next free row.
            Excel excel = new Excel();
            Worksheet sheet = excel.Worksheets[0];
            sheet.Name = GetSheetName(title);
            sheet.Cells.StandardWidth = 10;

            int colCount = 0;
            object[] detailFields = GetArray(data, "detailFields");
            colCount = detailFields != null ? detailFields.Length : 0;
            int rowIndex = 0;

            // title
            if (!string.IsNullOrEmpty(title)) {
                // Width of the merged title: the number of detail columns capped at 16, or 10 when
                // there are none. For example, 20 columns give 16 and 5 give 5.
                int colCount2 = (colCount > 0 ? Math.Min(16, colCount) : 10);
                sheet.Cells.SetRowHeight(rowIndex, 25);
                // A single value makes CreateRow merge the whole row range, so the title spans
                // colCount2 columns; [0, 0] is its first cell.
                Cell titleCell = CreateRow(sheet, rowIndex, colCount2, new string[] { title }, true, null)[0, 0];
                InitCell(titleCell, 16, true);
                titleCell.Style.HorizontalAlignment = TextAlignmentType.Center;
                titleCell.Style.VerticalAlignment = TextAlignmentType.Center;
                rowIndex++;
            }

            //主表字段
            object[] masterFields = GetArray(data, "masterFields");
            // Each master field becomes a two-cell row, name then value. CreateRow writes both
            // cells non-bold, and then only the name cell gets the bold 10-point font.
            if (masterFields != null) {
                foreach (IDictionary<string, object> field in masterFields) {
                    string[] values = new string[2];
                    values[0] = GetString(field, "name");
                    values[1] = GetString(field, "value");

                    Cell cell = CreateRow(sheet, rowIndex, 2, values, false, null)[0, 0];
                    InitCell(cell, 10, true);
                    rowIndex++;
                }
                // A blank row follows whenever the masterFields array is present, even when it is
                // empty.
                rowIndex++; // space
            }

            // column header
            string detailPagerId = GetString(data, "detailPagerId");
            object pagerItemList = null;
            IList<string> dataFields = null;
            IList<IDataFormatter> dataFormatters = null;
            // The three lists are built in step, so index i in captions, dataFields and
            // dataFormatters describes the same column; ExpandColumn keeps them aligned.
            if (detailFields != null) {
                List<string> captions = new List<string>(colCount);
                dataFields = new List<string>(colCount);
                dataFormatters = new List<IDataFormatter>(colCount);
                foreach (IHashObject field in detailFields) {
                    captions.Add(GetString(field, "name"));
                    dataFields.Add(GetString(field, "dataField"));
                    IDataFormatter formatter = GetDataFormatter(field);
                    dataFormatters.Add(formatter);
                }

                // With a pager id, rows come from the server-side data source instead of the
                // request. fullDataMode makes the source's cache be invalidated before reading,
                // and it is also the condition for column expansion below.
                if (detailPagerId != null) {
                    var ds = GetPagerDataSource(detailPagerId);
                    bool fullDataMode = GetBool(data, "fullDataMode");
                    if (fullDataMode) ds.InvalidateCache();

                    ds.IsReporting = true;
                    // Sources that implement IPagerDataSourceSupportsShowAll are asked for items
                    // with a count of -1. Other sources are asked for their count first, and a
                    // negative count leaves pagerItemList null, so no pager rows are written.
                    if (ds is IPagerDataSourceSupportsShowAll) {
                        pagerItemList = ds.GetItemList(0, -1);
                    }
                    else {
                        int itemCount = ds.GetItemCount();
                        if (itemCount >= 0) {
                            pagerItemList = ds.GetItemList(0, itemCount);
                        }
                    }

                    // Columns expand only in full-data mode, with rows present and a source that
                    // implements IPagerDataColumnExpand. The expand info must also have a name and
                    // at least one caption. colCount is then reset to the widened count, so the
                    // caption row covers the new columns.
                    if (fullDataMode && pagerItemList != null) {
                        if (ds is IPagerDataColumnExpand) {
                            ColumnExpandInfo expandInfo = new ColumnExpandInfo();
                            ((IPagerDataColumnExpand)ds).ExpandColumn(expandInfo);
                            if (!string.IsNullOrEmpty(expandInfo.Name) && expandInfo.Captions.Count > 0) {
                                ExpandColumn(expandInfo, data, detailFields, captions, dataFields, dataFormatters);
                                colCount = dataFields.Count;
                            }
                        }
                    }

                    // The cache is invalidated again after the read, whichever branch fetched the
                    // rows.
                    ds.InvalidateCache();
                }

                // The bold caption row is written after any expansion, so it matches the data
                // columns.
                CreateRow(sheet, rowIndex, colCount, captions, true, null);
                rowIndex++;
            }

            // details
            IDictionary<string, object> detailData = GetDict(data, "detailData");
            // Client-supplied rows under detailData.itemList are written before any pager rows.
            if (detailData != null) {
                object[] itemList = GetArray(detailData,"itemList");
                if (itemList != null) {
                    AddDetailData(sheet, ref rowIndex, itemList, dataFields, dataFormatters);
                }
            }

            // Pager rows continue directly below.
            if (pagerItemList != null) {
                AddDetailPagerData(sheet, ref rowIndex, pagerItemList, dataFields, dataFormatters);
            }

            // gridList
            object[] gridList = GetArray(data, "gridList");
            // Each gridList item is another table appended below the previous one, with its own
            // detailFields, detailPagerId and detailData.
            if (gridList != null) {
                foreach (IHashObject item in gridList) {
                    // When an item has no detailFields, no caption row is written, and dataFields
                    // and dataFormatters keep the previous table's lists.
                    detailFields = GetArray(item, "detailFields");
                    detailPagerId = GetString(item, "detailPagerId");
                    pagerItemList = null;
                    if (detailFields != null) {
                        colCount = detailFields != null ? detailFields.Length : 0;
                        List<string> captions = new List<string>(colCount);
                        dataFields = new List<string>(colCount);
                        dataFormatters = new List<IDataFormatter>(colCount);
                        foreach (IHashObject field in detailFields) {
                            captions.Add(GetString(field, "name"));
                            dataFields.Add(GetString(field, "dataField"));
                            IDataFormatter formatter = GetDataFormatter(field);
                            dataFormatters.Add(formatter);
                        }

                        if (!string.IsNullOrEmpty(detailPagerId)) {
                            var ds = GetPagerDataSource(detailPagerId);
                            // fullDataMode is read from the top-level data, not from the grid
                            // item, and ExpandColumn also receives the top-level data for its
                            // columnExpands lookup.
                            bool fullDataMode = GetBool(data, "fullDataMode");
                            if (fullDataMode) ds.InvalidateCache();

                            ds.IsReporting = true;
                            if (ds is IPagerDataSourceSupportsShowAll) {
                                pagerItemList = ds.GetItemList(0, -1);
                            }
                            else {
                                int itemCount = ds.GetItemCount();
                                if (itemCount >= 0) {
                                    pagerItemList = ds.GetItemList(0, itemCount);
                                }
                            }

                            if (fullDataMode && pagerItemList != null ) {
                                if (ds is IPagerDataColumnExpand) {
                                    ColumnExpandInfo expandInfo = new ColumnExpandInfo();
                                    ((IPagerDataColumnExpand)ds).ExpandColumn(expandInfo);
                                    if (!string.IsNullOrEmpty(expandInfo.Name) && expandInfo.Captions.Count > 0) {
                                        ExpandColumn(expandInfo, data, detailFields, captions, dataFields, dataFormatters);
                                        colCount = dataFields.Count;
                                    }
                                }
                            }

                            ds.InvalidateCache();
                        }

                        CreateRow(sheet, rowIndex, colCount, captions, true, null);
                        rowIndex++;
                    }

                    detailData = GetDict(item, "detailData");

                    // In grid tables the pager rows come first and the item's detailData rows
                    // follow; the top-level table uses the opposite order.
                    if (pagerItemList != null) {
                        AddDetailPagerData(sheet, ref rowIndex, pagerItemList, dataFields, dataFormatters);
                    }

                    //summary
                    if (detailData != null) {
                        object[] itemList = GetArray(detailData, "itemList");
                        if (itemList != null) {
                            AddDetailData(sheet, ref rowIndex, itemList, dataFields, dataFormatters);
                        }
                    }
                }
            }

            // Output the Excel file directly.
            HttpResponse response = this.Context.Response;
            // Clear drops anything already buffered, so only the workbook reaches the client.
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            // The download is named after the current local time in the pattern
            // yyyy_MM_dd-HH_mm_ss, followed by .xls.
            string datetimenow = DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss");
            string fileName = datetimenow + fileExt;
            response.AppendHeader("content-disposition", WebUtils.EncodeAttachmentFileName(fileName));
            // Saved in Excel 97-2003 format, which matches the .xls name and the vnd.ms-excel
            // content type.
            excel.Save(response.OutputStream, FileFormatType.Excel2003);
        }

        /// <summary>
        /// NPOI writer for .xlsx. It builds the sheet with the shared CreateExcel and then sends it
        /// through a temporary file.
        /// </summary>
        private void NPOIExport2007(IHashObject data, string title) {
            XSSFWorkbook workbook = new XSSFWorkbook();
            CreateExcel(data, title, workbook);
            SaveXlsx(workbook);
        }

        /// <summary>
        /// Shared NPOI sheet builder for both .xls (HSSF) and .xlsx (XSSF) workbooks. It writes the
        /// top-level sections in the same order as AsposeExport but has no gridList or picture
        /// handling. styleDictionary holds one cell style per RowKind for this workbook, so it is
        /// created here and passed to every row writer.
        /// </summary>
        private void CreateExcel(IHashObject data, string title, IWorkbook workbook) {
            ISheet sheet = workbook.CreateSheet(GetSheetName(title));
            sheet.DefaultColumnWidth = 10;

            // Set to print on A3 paper, without fit-to-page scaling.
            sheet.PrintSetup.PaperSize = ((short)(PaperSize.A3));
            sheet.FitToPage = false;
            IDictionary<RowKind, ICellStyle> styleDictionary = new Dictionary<RowKind, ICellStyle>();

            int colCount = 0;
            object[] detailFields = GetArray(data, "detailFields");
            colCount = detailFields != null ? detailFields.Length : 0;
            int rowIndex = 0;

            // title
            if (!string.IsNullOrEmpty(title)) {
                // Same title-width rule as the Aspose path: the detail column count capped at 16,
                // or 10 when there are none.
                int colCount2 = (colCount > 0 ? Math.Min(16, colCount) : 10);
                ICell cell = CreateRow(sheet, rowIndex, colCount2, new string[] { title }, true, null, RowKind.Title,
                                       styleDictionary);
                // NPOI row height is in twentieths of a point, so 500 is 25 points, the same title
                // height as the Aspose path. The alignment changes act on the style cached for
                // RowKind.Title, which only the title row uses.
                sheet.GetRow(rowIndex).Height = 500;
                cell.CellStyle.VerticalAlignment = VerticalAlignment.Center;
                cell.CellStyle.Alignment = HorizontalAlignment.Center;
                rowIndex++;
            }

            //主表字段
            object[] masterFields = GetArray(data, "masterFields");
            if (masterFields != null) {
                // Two cells per row, name then value. The first such row creates the
                // RowKind.MasterFields style, and the remaining rows reuse it.
                foreach (IDictionary<string, object> field in masterFields) {
                    string[] values = new string[2];
                    values[0] = GetString(field, "name");
                    values[1] = GetString(field, "value");

                    InitCell(CreateRow(sheet, rowIndex, 2, values, false, null, RowKind.MasterFields, styleDictionary), 10, true,
                             RowKind.MasterFields, styleDictionary);
                    rowIndex++;
                }
                rowIndex++; // space
            }

            // column header
            string detailPagerId = GetString(data, "detailPagerId");
            object pagerItemList = null;
            IList<string> dataFields = null;
            IList<IDataFormatter> dataFormatters = null;
            // Same column and pager handling as in AsposeExport, with the same rules for show-all
            // sources, negative counts and column expansion.
            if (detailFields != null) {
                List<string> captions = new List<string>(colCount);
                dataFields = new List<string>(colCount);
                dataFormatters = new List<IDataFormatter>(colCount);
                foreach (IHashObject field in detailFields) {
                    captions.Add(GetString(field, "name"));
                    dataFields.Add(GetString(field, "dataField"));
                    IDataFormatter formatter = GetDataFormatter(field);
                    dataFormatters.Add(formatter);
                }

                if (detailPagerId != null) {
                    var ds = GetPagerDataSource(detailPagerId);
                    bool fullDataMode = GetBool(data, "fullDataMode");
                    if (fullDataMode) ds.InvalidateCache();

                    ds.IsReporting = true;
                    if (ds is IPagerDataSourceSupportsShowAll) {
                        pagerItemList = ds.GetItemList(0, -1);
                    }
                    else {
                        int itemCount = ds.GetItemCount();
                        if (itemCount >= 0) {
                            pagerItemList = ds.GetItemList(0, itemCount);
                        }
                    }

                    if (fullDataMode && pagerItemList != null) {
                        if (ds is IPagerDataColumnExpand) {
                            ColumnExpandInfo expandInfo = new ColumnExpandInfo();
                            ((IPagerDataColumnExpand)ds).ExpandColumn(expandInfo);
                            if (!string.IsNullOrEmpty(expandInfo.Name) && expandInfo.Captions.Count > 0) {
                                ExpandColumn(expandInfo, data, detailFields, captions, dataFields, dataFormatters);
                                colCount = dataFields.Count;
                            }
                        }
                    }

                    ds.InvalidateCache();
                }

                // Written after any expansion, so the caption row has the final column count.
                CreateRow(sheet, rowIndex, colCount, captions, true, null, RowKind.ColumnName, styleDictionary);
                rowIndex++;
            }

            // details
            IDictionary<string, object> detailData = GetDict(data, "detailData");
            if (detailData != null) {
                object[] itemList = GetArray(detailData, "itemList");
                if (itemList != null) {
                    AddDetailData(sheet, ref rowIndex, itemList, dataFields, dataFormatters, styleDictionary);
                }
            }

            // Detail rows from the request come before pager rows, as in the Aspose path.
            if (pagerItemList != null) {
                AddDetailPagerData(sheet, ref rowIndex, pagerItemList, dataFields, dataFormatters, styleDictionary);
            }
        }

        /// <summary>
        /// Writes the .xlsx to a file named by a new GUID under the application's data folder,
        /// sends that file with WriteFile, and deletes it afterwards.
        /// </summary>
        private void SaveXlsx(XSSFWorkbook workbook) {
            HttpResponse response = this.Context.Response;
            response.Clear();
            response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            string datetimenow = DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss");
            string fileName = datetimenow + ".xlsx";
            response.AppendHeader("Content-Disposition", WebUtils.EncodeAttachmentFileName(fileName));
            //建议使用response.OutputStream.write()进行输出，但是会有内存缓冲，故酌情使用
            var fileId = Guid.NewGuid().ToString();
            // CreateDirectory does nothing when the folder already exists, so it can run on every
            // export.
            var serverPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", fileId);
            Directory.CreateDirectory(Path.GetDirectoryName(serverPath));
            using (FileStream fs = File.Create(serverPath)) {
                workbook.Write(fs);
            }
            // Flush pushes the response, including the file's bytes, to the client before the file
            // is deleted. The File.Exists check avoids an exception if the file is already gone.
            response.WriteFile(serverPath);
            response.Flush();
            if (File.Exists(serverPath)) {
                File.Delete(serverPath);
            }
        }

        /// <summary>
        /// NPOI writer for .xls: an HSSF workbook with a document summary property set, built by
        /// CreateExcel and sent from an in-memory copy.
        /// </summary>
        private void NPOIExport(IHashObject data, string title) {
            HSSFWorkbook workbook = new HSSFWorkbook();
            DocumentSummaryInformation dsi = PropertySetFactory.CreateDocumentSummaryInformation();
            dsi.Company = "Example Co.";
            workbook.DocumentSummaryInformation = (dsi);
            CreateExcel(data, title, workbook);

            HttpResponse response = this.Context.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            string datetimenow = DateTime.Now.ToString("yyyy_MM_dd-HH_mm_ss");
            string fileName = datetimenow + fileExt;
            response.AppendHeader("content-disposition", WebUtils.EncodeAttachmentFileName(fileName));
            // The whole workbook is serialized into memory and then written to the response as one
            // byte array.
            using (MemoryStream memoryStream = new MemoryStream()) {
                workbook.Write(memoryStream);
                response.BinaryWrite(memoryStream.ToArray());
            }
        }

        #endregion

        /// <summary>
        /// Picks the formatter for one column definition. A non-empty replaceText wins over
        /// columnType. Otherwise columnType decides, and an unknown or missing type yields null,
        /// which leaves the values unformatted.
        /// </summary>
        private static IDataFormatter GetDataFormatter(IHashObject field) {
            IDataFormatter formatter = null;
            string replaceText = GetString(field, "replaceText");
            if (string.IsNullOrEmpty(replaceText)) {
                string columnType = GetString(field, "columnType");
                switch (columnType) {
                    case "Number":
                        int decimalDigits = GetDecimalDigits(field);
                        int decimalScale = GetDecimalScale(field);
                        int kind = GetInt(field, "upperCaseKind");
                        // A missing upperCaseKind (-1) or a zero gives the ordinary number
                        // formatter; a positive kind is cast to NumberUpperCaseKind.
                        if (kind <= 0) {
                            formatter = new NumberFormatter(decimalDigits, decimalScale,
                                                            GetDisplayThousandSeperator(field), false);
                        }
                        else {
                            // Takes decimalDigits when it is positive and decimalScale otherwise;
                            // for example, decimalDigits missing (-1) with decimalScale 2 gives 2.
                            formatter = new NumberUpperCaseFormatter(decimalDigits > 0 ? decimalDigits : decimalScale,
                                                            (NumberUpperCaseKind)kind);
                        }
                        break;

                    // Same settings as Number, with the last argument true for percentages.
                    case "Percent":
                        formatter = new NumberFormatter(GetDecimalDigits(field), GetDecimalScale(field),
                                                        GetDisplayThousandSeperator(field), true);
                        break;

                    // Date and DateTime differ only in the flag passed to DateTimeFormatter.
                    case "Date":
                        formatter = new DateTimeFormatter(true);
                        break;

                    case "DateTime":
                        formatter = new DateTimeFormatter(false);
                        break;

                    case "DropDown":
                        formatter = new DropDownFormatter(GetValue(field, "itemData") as IHashObject);
                        break;

                    // ImagesFormatter's FormatType is what makes the Aspose CreateRow try to embed
                    // a picture for this column.
                    case "Image":
                        formatter = new ImagesFormatter(field);
                        break;
                }
            }
            else {
                formatter = new ReplaceTextFormatter(replaceText);
            }
            return formatter;
        }

        /// <summary>
        /// Formatter for image columns: Format puts the column's joinUrl setting in front of each
        /// value, and FormatType returns the "Images" marker that the Aspose row writer checks.
        /// </summary>
        internal class ImagesFormatter : DataFormatter {
            private IHashObject Item;
            private IDataConverter converter;

            internal ImagesFormatter(IHashObject field) {
                Item = field;
            }

            /// <summary>
            /// Uses an empty HashObject when no field definition was given, so the lookup still
            /// runs; a null prefix leaves the value unchanged in the result.
            /// </summary>
            public override object Format(object value) {
                var jurl = (Item ?? new HashObject()).GetValue<string>("joinUrl");
                return string.Format("{0}{1}", jurl, value);
            }

            /// <summary>
            /// No number format is applied to image cells.
            /// </summary>
            public override string GetCustomFormat(object value) {
                return null;
            }

            /// <summary>
            /// The Aspose CreateRow compares this exact string to decide whether to embed a
            /// picture.
            /// </summary>
            public override string FormatType() {
                return "Images";
            }
        }

        /// <summary>
        /// Downloads the picture for an image cell and adds it to the Aspose worksheet at that
        /// cell's row and column.
        /// </summary>
        internal class ImageConverter : IDataConverter {
            internal ImageConverter() {
            }

            /// <summary>
            /// A value that already starts with "http" is used as the URL unchanged; any other
            /// value goes through the column formatter, which adds the joinUrl prefix.
            /// </summary>
            private string getUrl(WorksheetConverterEntity entity) {
                string value = entity.Value.ToString();
                if (value.StartsWith("http")) {
                    return value;
                }
                return entity.Formatter.Format(value).ToString();
            }

            /// <summary>
            /// Returns true only when a picture was added. A missing formatter or any exception
            /// during the download or the add returns false, and CreateRow then writes the value as
            /// ordinary cell content.
            /// </summary>
            public bool Execute(Worksheet sheet, WorksheetConverterEntity entity) {
                try {
                    if (entity.Formatter == null) {
                        return false;
                    }
                    string url = getUrl(entity);
                    WebClient web = new WebClient();
                    MemoryStream ms = new MemoryStream(web.DownloadData(url));
                    Pictures pics = sheet.Pictures;
                    int index = -1;
                    // A zero or negative scale setting adds the picture without the scale
                    // arguments.
                    if (widthScale <= 0 || heightScale <= 0) {
                        index = pics.Add(entity.RowIndex, entity.CellIndex, ms);
                    }
                    else {
                        index = pics.Add(entity.RowIndex, entity.CellIndex, ms, widthScale, heightScale);
                    }
                    // Placement is set to free-floating only when Add reported a valid index.
                    if (index >= 0) {
                        pics[index].Placement = PlacementType.FreeFloating;
                    }
                    return true;
                }
                catch {
                    return false;
                }
            }
        }

        #region Export common helper methods

        /// <summary>
        /// Both digit settings read as -1 when absent, through GetInt.
        /// </summary>
        private static int GetDecimalDigits(IDictionary<string, object> field) {
            return GetInt(field, "decimalDigits");
        }

        private static int GetDecimalScale(IDictionary<string, object> field) {
            return GetInt(field, "decimalScale");
        }

        private static bool GetDisplayThousandSeperator(IDictionary<string, object> field) {
            return GetBool(field, "displayThousandSeperator");
        }

        /// <summary>
        /// An empty title gets a default sheet name. ASCII square brackets are swapped for
        /// full-width ones because Excel does not allow [ or ] in sheet names.
        /// </summary>
        private static string GetSheetName(string title) {
            return string.IsNullOrEmpty(title) ? "导出数据" : title.Replace('[', '【').Replace(']', '】');
        }

        /// <summary>
        /// Row numbers are 1-based: item index 0 becomes row 1.
        /// </summary>
        private static object GetRowNo(int itemIndex) {
            return itemIndex + 1;
        }

        /// <summary>
        /// Cache entry for pager rows: where a data field's value sits in the source row
        /// (ColumnIndex) and which formatter applies to it. GetRowValue fills it on the first row,
        /// and later rows reuse it.
        /// </summary>
        private struct CellDataFormatter {
            public IDataFormatter Formatter {
                get;
                set;
            }
            public int ColumnIndex {
                get;
                set;
            }
        }

        #region 展开列处理

        /// <summary>
        /// Replaces the columns of the group named info.Name with the expanded columns the data
        /// source supplies, changing captions, dataFields and dataFormatters at the same positions.
        /// The group's columns are found by groupName. The removed block starts at the first match
        /// and is as long as the number of matches, so the group is expected to be contiguous.
        /// info.DataFields holds one entry for each pair of caption and sub-column.
        /// </summary>
        private void ExpandColumn(ColumnExpandInfo info, IHashObject data, object[] detailFields, IList<string> captions,
                                  IList<string> dataFields, IList<IDataFormatter> dataFormatters) {
            // 找出属于该展开组的列的起始位置和数量
            int groupColumnCount = 0;
            // firstIndex stays -1 when no column belongs to the group, and that case throws below.
            int firstIndex = -1;
            int position = 0;
            foreach (object field in detailFields) {
                string groupName = GetString((IDictionary<string, object>)field, "groupName");
                if (groupName == info.Name) {
                    if (firstIndex < 0) {
                        firstIndex = position;
                    }
                    groupColumnCount++;
                }
                position++;
            }
            if (firstIndex < 0) {
                throw new InvalidOperationException("找不到展开列 " + info.Name);
            }

            // Sub-columns per expanded caption, by integer division: 6 data fields over 3 captions
            // give 2.
            int expandCount = info.DataFields.Count;
            int subColumnCount = expandCount / info.Captions.Count;

            // With one sub-column per caption, every new column reuses the formatter of the
            // group's first column and takes its caption directly from info.Captions.
            if (subColumnCount == 1) {
                IDataFormatter groupFormatter = dataFormatters[firstIndex];
                // Removal runs from the highest index down, so the lower indexes stay valid while
                // entries are removed; for example, a group at positions 1 and 2 removes 2, then
                // 1.
                for (int offset = groupColumnCount - 1; offset >= 0; offset--) {
                    position = firstIndex + offset;
                    dataFields.RemoveAt(position);
                    captions.RemoveAt(position);
                    dataFormatters.RemoveAt(position);
                }
                // New columns are inserted in order from firstIndex, so they take the group's old
                // place and the later columns shift right.
                for (int offset = 0; offset < expandCount; offset++) {
                    position = firstIndex + offset;
                    dataFields.Insert(position, info.DataFields[offset]);
                    captions.Insert(position, info.Captions[offset]);
                    dataFormatters.Insert(position, groupFormatter);
                }
                return;
            }

            // With several sub-columns per caption, the request must carry
            // columnExpands[info.Name]: an array with exactly one definition per sub-column, each
            // giving a formatter and a caption suffix.
            IHashObject columnExpands = data.GetValue<IHashObject>("columnExpands");
            object[] subColumns = columnExpands != null ? columnExpands.GetValue<object[]>(info.Name) : null;
            if (subColumns == null) {
                throw new InvalidOperationException(string.Format("找不到展开信息 {0}", info.Name));
            }
            // A length mismatch throws, because the offset % subColumnCount indexing below relies
            // on the two counts being equal.
            if (subColumns.Length != subColumnCount) {
                throw new InvalidOperationException(string.Format("展开信息 {0} 元素个数不对 {1}，应该是 {2}",
                                                                  info.Name, subColumns.Length, subColumnCount));
            }

            IList<IDataFormatter> subFormatters = new List<IDataFormatter>(subColumnCount);
            IList<string> subCaptions = new List<string>(subColumnCount);
            foreach (IHashObject subColumn in subColumns) {
                subFormatters.Add(GetDataFormatter(subColumn));
                subCaptions.Add(subColumn.GetValue<string>("caption"));
            }

            // Same top-down removal of the group's columns as above.
            for (int offset = groupColumnCount - 1; offset >= 0; offset--) {
                position = firstIndex + offset;
                dataFields.RemoveAt(position);
                captions.RemoveAt(position);
                dataFormatters.RemoveAt(position);
            }
            // Each caption joins the parent caption with a sub-column caption. With captions X, Y
            // and Z and sub-columns a and b, offsets 0 to 5 give Xa, Xb, Ya, Yb, Za, Zb, and the
            // formatters cycle a, b, a, b, a, b.
            for (int offset = 0; offset < expandCount; offset++) {
                position = firstIndex + offset;
                int subIndex = offset % subColumnCount;
                dataFields.Insert(position, info.DataFields[offset]);
                captions.Insert(position, info.Captions[offset / subColumnCount] + subCaptions[subIndex]);
                dataFormatters.Insert(position, subFormatters[subIndex]);
            }
        }

        #endregion

        #region 添加明细数据

        /// <summary>
        /// Writes the rows sent in the request to an Aspose sheet, one row per item, and advances
        /// rowIndex by the number written. In each column the item's own value wins. A missing
        /// cRowNo column gets the 1-based row number, a null data field gives an empty string, and
        /// any other missing value stays null, which leaves the cell empty.
        /// </summary>
        private static void AddDetailData(Worksheet sheet, ref int rowIndex, object[] itemList, IList<string> dataFields,
                                          IList<IDataFormatter> dataFormatters) {
            int colCount = dataFields.Count;
            int itemIndex = 0;
            // Values are not passed through Format here; CreateRow applies only each formatter's
            // custom number format and the image handling.
            foreach (IDictionary<string, object> item in itemList) {
                object[] rowValues = new object[colCount];
                for (int i = 0; i < colCount; i++) {
                    string dataField = dataFields[i];
                    if (dataField == null) {
                        rowValues[i] = "";
                        continue;
                    }
                    else if (item.ContainsKey(dataField)) {
                        rowValues[i] = item[dataField];
                    }
                    else if (dataField == cRowNo) {
                        rowValues[i] = GetRowNo(itemIndex);
                    }
                }

                CreateRow(sheet, rowIndex, colCount, rowValues, false, dataFormatters);
                rowIndex++;
                itemIndex++;
            }
        }

        /// <summary>
        /// NPOI version of the same row builder. The NPOI CreateRow does not use dataFormatters, so
        /// these values reach the cells unformatted.
        /// </summary>
        private static void AddDetailData(ISheet sheet, ref int rowIndex, object[] itemList, IList<string> dataFields,
                                          IList<IDataFormatter> dataFormatters, IDictionary<RowKind, ICellStyle> styleDictionary) {
            int colCount = dataFields.Count;
            int itemIndex = 0;
            foreach (IDictionary<string, object> item in itemList) {
                object[] rowValues = new object[colCount];
                for (int i = 0; i < colCount; i++) {
                    string dataField = dataFields[i];
                    if (dataField == null) {
                        rowValues[i] = "";
                    }
                    else if (item.ContainsKey(dataField)) {
                        rowValues[i] = item[dataField];
                    }
                    else if (dataField == cRowNo) {
                        rowValues[i] = GetRowNo(itemIndex);
                    }
                }

                CreateRow(sheet, rowIndex, colCount, rowValues, false, dataFormatters, RowKind.Details, styleDictionary);
                rowIndex++;
                itemIndex++;
            }
        }

        /// <summary>
        /// Writes rows fetched from a pager data source to an Aspose sheet. A _ScriptDbItemList
        /// goes through GetRowValues, which formats each value and caches field positions in a
        /// dictionary that lasts for this one list. Any other IEnumerable is read object by object
        /// through GetPropValues without formatting, and anything else throws.
        /// </summary>
        private static void AddDetailPagerData(Worksheet sheet, ref int rowIndex, object itemData, IList<string> dataFields,
                                               IList<IDataFormatter> dataFormatters) {
            int itemIndex = 0;
            if (itemData is _ScriptDbItemList) {
                var dictionary = new Dictionary<string, CellDataFormatter>();
                _ScriptDbItemList list = (_ScriptDbItemList)itemData;
                foreach (object[] rowData in list.rows) {
                    object[] rowValues = GetRowValues(itemIndex, rowData, list.fields, dataFields, dataFormatters, dictionary);
                    CreateRow(sheet, rowIndex, rowValues.Length, rowValues, false, dataFormatters);
                    rowIndex++;
                    itemIndex++;
                }
            }
            else if (itemData is System.Collections.IEnumerable) {
                // Null items are skipped and do not use up a row number.
                foreach (object item in (System.Collections.IEnumerable)itemData) {
                    if (item != null) {
                        object[] rowValues = GetPropValues(itemIndex, item, dataFields);
                        CreateRow(sheet, rowIndex, rowValues.Length, rowValues, false, dataFormatters);
                        rowIndex++;
                        itemIndex++;
                    }
                }
            }
            else {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// NPOI version of AddDetailPagerData with the same branches; rows are written with
        /// RowKind.Details styling.
        /// </summary>
        private static void AddDetailPagerData(ISheet sheet, ref int rowIndex, object itemData, IList<string> dataFields,
                                               IList<IDataFormatter> dataFormatters, IDictionary<RowKind, ICellStyle> styleDictionary) {
            int itemIndex = 0;
            if (itemData is _ScriptDbItemList) {
                _ScriptDbItemList list = (_ScriptDbItemList)itemData;
                var itemCount = list.rows;
                var dictionary = new Dictionary<string, CellDataFormatter>();
                foreach (object[] rowData in itemCount) {
                    object[] rowValues = GetRowValues(itemIndex, rowData, list.fields, dataFields, dataFormatters, dictionary);
                    CreateRow(sheet, rowIndex, rowValues.Length, rowValues, false, dataFormatters, RowKind.Details, styleDictionary);
                    rowIndex++;
                    itemIndex++;
                }
            }
            else if (itemData is System.Collections.IEnumerable) {
                foreach (object item in (System.Collections.IEnumerable)itemData) {
                    if (item != null) {
                        object[] rowValues = GetPropValues(itemIndex, item, dataFields);
                        CreateRow(sheet, rowIndex, rowValues.Length, rowValues, false, dataFormatters, RowKind.Details, styleDictionary);
                        rowIndex++;
                        itemIndex++;
                    }
                }
            }
            else {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Builds one output row from a positional source row. After the first row, data fields
        /// found in the source come from the dictionary without another scan of rowFields, while
        /// fields never matched are searched again on every row. Despite the default, the
        /// dictionary must not be null, and both callers pass one.
        /// </summary>
        private static object[] GetRowValues(int itemIndex, object[] rowData, string[] rowFields, IList<string> dataFields, IList<IDataFormatter> dataFormatters, Dictionary<string, CellDataFormatter> dictionary = null) {
            int colCount = dataFields.Count;
            object[] rowValues = new object[colCount];
            for (int i = 0; i < colCount; i++) {
                CellDataFormatter dataFormatter;
                if (dataFields[i] != null && dictionary.TryGetValue(dataFields[i], out dataFormatter)) {
                    var valueTemp = rowData[dataFormatter.ColumnIndex];
                    rowValues[i] = dataFormatter.Formatter != null
                        ? dataFormatter.Formatter.Format(valueTemp)
                        : valueTemp;
                    continue;
                }
                // dataFormatters may be null, and then the values are copied raw.
                IDataFormatter formatter = dataFormatters != null ? dataFormatters[i] : null;
                rowValues[i] = GetRowValue(itemIndex, rowData, rowFields, dataFields[i], formatter, dictionary);
            }
            return rowValues;
        }

        /// <summary>
        /// Scans the source field names case-insensitively for dataField, caches the match with its
        /// formatter, and returns the formatted value; null means no source field matched.
        /// </summary>
        private static object GetRowValue(int itemIndex, object[] rowData, string[] rowFields, string dataField,
                                          IDataFormatter dataFormatter, Dictionary<string, CellDataFormatter> dictionary) {
            for (int i = 0; i < rowFields.Length; i++) {
                if (StringUtils.EqualsIgnoreCase(rowFields[i], dataField)) {
                    dictionary.Add(dataField, new CellDataFormatter() { ColumnIndex = i, Formatter = dataFormatter });
                    object valueTemp = rowData[i];
                    return dataFormatter != null ? dataFormatter.Format(valueTemp) : valueTemp;
                }
                else if (dataField == cRowNo) {
                    // The row-number check sits inside the loop, so for cRowNo the answer comes at
                    // the first source field that does not match it; with no source fields at all
                    // the result is null.
                    return GetRowNo(itemIndex);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads one object's values by name: first from a non-generic IDictionary entry, then
        /// through ReflectionUtils.FindProp, where a null result counts as not found. The row
        /// number is used only when neither lookup found cRowNo.
        /// </summary>
        private static object[] GetPropValues(int itemIndex, object item, IList<string> dataFields) {
            int colCount = dataFields.Count;
            object[] rowValues = new object[colCount];
            for (int i = 0; i < colCount; i++) {
                string dataField = dataFields[i];
                bool found = false;
                if (item is System.Collections.IDictionary) {
                    System.Collections.IDictionary dict = (System.Collections.IDictionary)item;
                    if (dict.Contains(dataField)) {
                        rowValues[i] = dict[dataField];
                        found = true;
                    }
                }
                
                if (!found) {
                    PropInfo valueTemp = ReflectionUtils.FindProp(item, dataField);
                    found = valueTemp != null;
                    rowValues[i] = found ? valueTemp.Value : null;
                }

                if (!found && dataField == cRowNo) {
                    rowValues[i] = GetRowNo(itemIndex);
                }
            }
            return rowValues;
        }

        #endregion

        /// <summary>
        /// NPOI row writer: creates row rowIndex, writes up to colLimit values starting at column
        /// 0, and returns the first cell.
        /// </summary>
        private static ICell CreateRow(ISheet sheet, int rowIndex, int columnCount, IList values, bool isBold,
                                      IList<IDataFormatter> dataFormatters, RowKind kind, IDictionary<RowKind,ICellStyle> styleDictionary) {
            // The cap is 500 columns for .xlsx and 256 for .xls, the older format's column count.
            int colLimit = Settings.WebExportMode == WebExportMode.NPOI2007
                               ? 500
                               : 256;
            IRow row = sheet.CreateRow(rowIndex);
            // A single value merges the row across columnCount columns (within the cap), which is
            // how the title spans the table; no merge is made when that width is 1.
            if (values.Count == 1 && Math.Min(columnCount, colLimit) > 1) {
                CellRangeAddress region = new CellRangeAddress(rowIndex, rowIndex, 0, Math.Min(columnCount, colLimit) - 1);
                sheet.AddMergedRegion(region);
            }

            // Cells are created only for the values supplied, so columnCount affects only the
            // merge width.
            int colTotal = Math.Min(values.Count, colLimit);
            for (int i = 0; i < colTotal; i++) {
                ICell cell = row.CreateCell(i);
                InitCell(cell, 10, isBold, kind, styleDictionary);
                object value = values[i];
                // A null value leaves the styled cell empty.
                if (value == null) {
                    continue;
                }

                // Dispatch is on the exact runtime type. long, ulong and char are written as text,
                // bool as a check or cross mark, decimal as double, and small integers widened to
                // int; DBNull leaves the cell empty, and any other type, float included, throws.
                Type type = value.GetType();
                if (type == typeof(string)) {
                    cell.SetCellValue((string)value);
                }
                else if (type == typeof(ulong) || type == typeof(long) || type == typeof(char)) {
                    cell.SetCellValue(System.Convert.ToString(value));
                }
                else if (type == typeof(int)) {
                    cell.SetCellValue((int)value);
                }
                else if (type == typeof(bool)) {
                    cell.SetCellValue((bool)value ? "√" : "×");
                }
                else if (type == typeof(decimal)) {
                    cell.SetCellValue(decimal.ToDouble((decimal)value));
                }
                else if (type == typeof(double)) {
                    cell.SetCellValue((double)value);
                }
                else if (type == typeof(DateTime)) {
                    cell.SetCellValue((DateTime)value);
                }
                else if (type == typeof(sbyte) || type == typeof(short) || type == typeof(byte)) {
                    cell.SetCellValue(System.Convert.ToInt32(value));
                }
                else if (type != typeof(DBNull)) {
                    throw new InvalidOperationException(string.Format("不支持的数据类型 {0}: {1}", type.Name, value));
                }
            }
            // Callers use the first cell for later adjustments, such as the title's alignment.
            return row.Cells[0];
        }

        /// <summary>
        /// Assigns the cached style for this kind and creates it on first use. Only the first call
        /// for each kind decides the font size and boldness, and later calls with other values get
        /// the same style. Sharing styles keeps the workbook to at most one style per RowKind.
        /// </summary>
        private static void InitCell(ICell cell, short fontSize, bool isBold, RowKind kind, IDictionary<RowKind, ICellStyle> styleDictionary) {
            ICellStyle cellStyle;
            if (!styleDictionary.ContainsKey(kind)) {
                cellStyle = cell.Sheet.Workbook.CreateCellStyle();
                IFont font = cell.Sheet.Workbook.CreateFont();
                font.FontName = "宋体";
                // NPOI font height is in twentieths of a point, so size 10 becomes 200.
                font.FontHeight = fontSize * 20;
                // The bold weight depends on the mode: the .xls path uses a numeric weight and the
                // .xlsx path the Bold enum value.
                font.Boldweight = isBold ? (Settings.WebExportMode == WebExportMode.NPOI ? (short)1000 : (short)FontBoldWeight.Bold) : (short)240;
                cellStyle.SetFont(font);
                styleDictionary.Add(kind, cellStyle);
            }
            else {
                styleDictionary.TryGetValue(kind, out cellStyle);
            }
            cell.CellStyle = cellStyle;
        }

        /// <summary>
        /// Aspose row writer. It writes nothing and returns null when columnCount is 0. Otherwise
        /// it builds a one-row range of up to 256 columns from column 0 and writes up to 256 values
        /// into it.
        /// </summary>
        private static Range CreateRow(Worksheet sheet, int rowIndex, int columnCount, IList values, bool isBold,
                                      IList<IDataFormatter> dataFormatters) {
            if (columnCount == 0) return null;
            
            Range rowRange = sheet.Cells.CreateRange(rowIndex, 0, 1, Math.Min(columnCount, 256));
            // A single value merges the whole range, which is how the title spans its width.
            if (values.Count == 1) {

                rowRange.Merge();
            }

            // Each cell gets the 10-point font with the requested weight before its value is
            // written.
            for (int i = 0; i < Math.Min(values.Count, 256); i++) {
                Cell cell = rowRange[0, i];
                InitCell(cell, 10, isBold);
                object value = values[i];
                if (value == null) {
                    continue;
                }
                string customFormat = string.Empty;
                IDataFormatter formatter = null;
                string formatType = string.Empty;
                // When the column has a formatter, its custom number format and type marker are
                // read from the value as it stands.
                if (dataFormatters != null) {
                    formatter = dataFormatters[i];
                    if (formatter != null) {
                        customFormat = formatter.GetCustomFormat(value);
                        formatType = formatter.FormatType();
                    }
                }
                // For image columns, a successful download replaces the value with a picture and
                // enlarges the row and column to the configured image cell size; on failure,
                // control falls through and the value is written as text.
                if (formatType == "Images") {

                    ImageConverter im = new ImageConverter();
                    WorksheetConverterEntity entity = new WorksheetConverterEntity();
                    entity.CellIndex = i;
                    entity.RowIndex = rowIndex;
                    entity.Value = value;
                    entity.Formatter = formatter;

                    if (im.Execute(sheet, entity)) {
                        sheet.Cells.SetRowHeight(cell.Row, imageCellHeight);
                        sheet.Cells.SetColumnWidth(cell.Column, imageCellwidth);
                        continue;
                    }
                
                }
                // Same exact-type dispatch as the NPOI writer: text for long, ulong and char, a
                // mark for bool, double for decimal, int for small integers, a blank for DBNull,
                // and an exception for anything else.
                Type type = value.GetType();
                if (type == typeof(string)) {
                    cell.PutValue((string)value);
                }
                else if (type == typeof(ulong) || type == typeof(long) || type == typeof(char)) {
                    cell.PutValue(System.Convert.ToString(value));
                }
                else if (type == typeof(int)) {
                    cell.PutValue((int)value);
                }
                else if (type == typeof(bool)) {
                    cell.PutValue((bool)value ? "√" : "×");
                }
                else if (type == typeof(decimal)) {
                    cell.PutValue(decimal.ToDouble((decimal)value));
                }
                else if (type == typeof(double)) {
                    cell.PutValue((double)value);
                }
                else if (type == typeof(DateTime)) {
                    cell.PutValue((DateTime)value);
                }
                else if (type == typeof(sbyte) || type == typeof(short) || type == typeof(byte)) {
                    cell.PutValue(System.Convert.ToInt32(value));
                }
                else if (type != typeof(DBNull)) {
                    throw new InvalidOperationException(string.Format("不支持的数据类型 {0}: {1}", type.Name, value));
                }

                // A non-blank custom format from the formatter is applied after the value has been
                // written.
                if (!string.IsNullOrWhiteSpace(customFormat)) {
                    cell.Style.Custom = customFormat;
                }
            }
            return rowRange;
        }

        /// <summary>
        /// Aspose cells are styled one at a time, unlike the cached styles of the NPOI path.
        /// </summary>
        private static void InitCell(Cell cell, short fontSize, bool isBold) {
            cell.Style.Font.Name = "宋体";
            cell.Style.Font.Size = fontSize;
            cell.Style.Font.IsBold = isBold;
        }

        /// <summary>
        /// Keys of the per-workbook style cache that the NPOI writers use; each kind gets one
        /// style.
        /// </summary>
        private enum RowKind {
            Title,
            MasterFields,
            ColumnName,
            Details
        }
        #endregion
        #endregion
    }
}
