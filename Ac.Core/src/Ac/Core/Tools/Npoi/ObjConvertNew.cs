/*
 * Runs a generic Excel import: the first sheet of an upload becomes a string DataTable with
 * synthetic column names to be matched to DTO columns, the matched columns are renamed to property
 * names, processed rows are rebuilt from a typed list held in the session, and results or blank
 * templates are written back as workbooks. Import types map to DTO types in GetImportDtoType and
 * GetImportDataTableAfter, where Voucher is the only one. The session key ExcelImport plus the
 * type name is read as a DataTable in one step and as a List<T> in another, so its content must
 * match the step or the cast throws.
 */
using Ac.Core.Extension;
using Ac.Core.Session;
using Ac.Model.Attr;
using Ac.Model.Enum;
using Ac.Model.System.Excel;
using Ac.Model.System.Excel.Entity;
using Ac.Model.System.ExcelNew;
using Ac.Model.System.ExcelNew.Entity;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;

namespace Ac.Core.Tools.Npoi
{
    /// <summary>
    /// Excel与List 相互转换
    /// </summary>
    public static class ObjConvertNew
    {
        /// <summary>
        /// 读取Excel文件导入数据（通用）
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static ObjResult<MatchPreviewDto> GetExcelDynamicsImportData(Stream stream)
        {
            var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);

            //第一行就是标题行
            var header = sheet.GetRow(0);
            // Checks run in order, missing header row, header not starting at column 0, no row
            // after the header, and each returns an error result instead of throwing.
            if (header == null)
            {
                return ObjResult<MatchPreviewDto>.Error("检测到第一行为空");
            }
            else if (header.FirstCellNum > 0)
            {
                return ObjResult<MatchPreviewDto>.Error("检测到有标题行标题为空");
            }
            else if (sheet.LastRowNum < 1)
            {
                // LastRowNum is zero-based, so a value below 1 means no row follows the header
                // and the file is rejected.
                return ObjResult<MatchPreviewDto>.Error("检测到Excel没有数据");
            }

            // Cells.Count is the number of physical cells; a gap in the header makes GetCell
            // return null, which is refused as an empty title.
            var columnCount = header.Cells.Count;

            var columns = new List<MatchColumnConfigDto>();

            // Set when the first title is 导入结果, the column GetImportExcelStream writes first; that
            // column is then left out of both the columns and the data.
            var hasResColumn = false;
            //处理标题
            for (int i = 0; i < columnCount; i++)
            {
                var cell = header.GetCell(i);
                if (cell == null)
                {
                    return ObjResult<MatchPreviewDto>.Error("检测到有标题行标题为空");
                }
                if (cell.IsMergedCell)
                {
                    return ObjResult<MatchPreviewDto>.Error("检测到有标题行为合并单元格");
                }

                var title = cell.StringCellValue.Trim();
                if (title.IsNullOrWhiteSpace())
                {
                    return ObjResult<MatchPreviewDto>.Error("检测到有标题行标题为空");
                }
                if (i == 0 && title == "导入结果")
                {
                    hasResColumn = true;
                    continue;
                }

                // DataField is column plus the sheet index plus 100, so sheet column 0 becomes
                // column100 and column 3 column103; numbering follows sheet positions even when
                // the result column is skipped.
                columns.Add(new MatchColumnConfigDto
                {
                    Caption = title,
                    DataField = $"column{i+100}"
                });
            }

            var dt = new DataTable();
            var columnType = typeof(string);
            foreach (var col in columns)
            {
                dt.Columns.Add(new DataColumn(col.DataField, columnType));
            }

            //处理数据
            var hasImportData = false;
            for (int i = 1; i <= sheet.LastRowNum; i++)
            {
                var row = sheet.GetRow(i);
                // Missing rows and rows without cells are skipped without error.
                if (row == null || row.Cells.Count == 0)
                {
                    continue;
                }

                var dataRow = dt.NewRow();
                hasImportData = false;
                // j starts at the row's FirstCellNum, so cells left of it stay DBNull, and cells
                // beyond the header width are never read.
                for (int j = row.FirstCellNum; j < columnCount; j++)
                {
                    if (j == 0 && hasResColumn)
                    {
                        continue;
                    }

                    try
                    {
                        dataRow[$"column{j+100}"] = ObjConvert.GetCellValue(row.GetCell(j)).Trim();
                        if (!hasImportData && !string.IsNullOrWhiteSpace(dataRow[$"column{j+100}"].ToString()))
                        {
                            hasImportData = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any read failure stops the import with the row index and a one-based
                        // column number in the message.
                        return ObjResult<MatchPreviewDto>.Error($"读取Excel数据第{i}行第{j + 1}列发生错误:{ex.Message}");
                    }
                }
                // Only rows with at least one non-blank trimmed value are kept; the flag is reset
                // for each row.
                if (hasImportData)
                {
                    dt.Rows.Add(dataRow);
                }
            }

            return new ObjResult<MatchPreviewDto>
            {
                data = new MatchPreviewDto
                {
                    ExcelColumns = columns,
                    ExcelData = dt
                }
            };
        }

        /// <summary>
        /// 获取导入的列技术配置
        /// </summary>
        /// <param name="importType"></param>
        /// <returns></returns>
        public static List<ImportColumnConfigDto> GetInImportSysColumns(ExcelImportType importType)
        {
            var dtoType = GetImportDtoType(importType);


            var Properties = dtoType.GetProperties();
            var SysColumns = new List<ImportColumnConfigDto>();

            var colAttrType = typeof(ColumnAttribute);

            // Ids count from 1 over tagged properties with a non-blank name only, in the order
            // GetProperties returns them.
            var id = 1;
            foreach (var pi in Properties)
            {
                //标识标记的属性
                var attrs = pi.GetCustomAttribute(colAttrType) as ColumnAttribute;
                if (attrs == null || attrs.Name.IsNullOrWhiteSpace())
                {
                    continue;
                }

                // Required, RequiredCondition and Area are copied straight from the attribute, and
                // the display name is trimmed.
                SysColumns.Add(new ImportColumnConfigDto()
                {
                    Id = id++,
                    PropertyName = pi.Name,
                    Name = attrs.Name.Trim(),
                    Required = attrs.Required,
                    RequiredCondition = attrs.RequiredCondition,
                    Area = attrs.Area
                });
            }

            return SysColumns;
        }

        public static ObjResult<DataTable> GetImportDataTableBefore(ExcelPreviewConfigDto par)
        {
            //取得存储的导入结果
            var importData = SessionTools.GetValue<DataTable>($"ExcelImport{par.ImportType.ToString()}");

            //或者导入数据为空直接返回并提示先执行导入
            if (importData == null || importData.Columns.Count==0) return ObjResult<DataTable>.Error("没有获取Excel数据！");

            //拷贝列
            var dt = importData.CopyColumns(par.ColumnConfig.Select(p => p.DtColumn).ToArray());

            //改名
            foreach (var col in par.ColumnConfig)
            {
                // Each copied column is renamed from its DtColumn, such as column103, to the
                // mapped PropertyName, so later steps address the data by DTO property.
                dt.Columns[col.DtColumn].ColumnName = col.PropertyName;
            }
            return new ObjResult<DataTable>(dt);
        }        

        public static DataTable GetImportDataTableAfter(ExcelPreviewConfigDto par, bool exportErrorResult= false)
        {
            //需要新增导入类型时在这里写对应模型的通用处理方法。并发布导入专用
            if (par.ImportType == ExcelImportType.Voucher) return GetDataTable<Ac_Bill_Voucher_Import_Dto>(par, exportErrorResult);
            // Any type other than Voucher throws; GetImportDtoType has a matching switch that must
            // list the same types.
            throw new Exception($"导入类型{par.ImportType}未未知");
        }

        static DataTable GetDataTable<T>(ExcelPreviewConfigDto par, bool exportErrorResult)
            where T : ImportExportBase
        {
            var sessionKey = $"ExcelImport{par.ImportType.ToString()}";
            //编辑中的数据
            var columns = par.ColumnConfig.Select(p => p.PropertyName).ToList();
            // Message is appended after the configured property columns so the table carries each
            // row's result.
            columns.Add("Message");

            List<T> data;
            if (exportErrorResult)
            {
                // With exportErrorResult, only rows whose Code is below zero are kept; ExcelToList
                // starts each row at 200.
                data = SessionTools.GetValue<List<T>>(sessionKey)?.Where(p => p.Code < 0).ToList();
            }
            else
            {
                data = SessionTools.GetValue<List<T>>(sessionKey);
            }

            return data.ToDataTable(columns.ToArray());
        }

        #region 导出Excel

        /// <summary>
        /// Excel导入数据
        /// </summary>
        public static NpoiMemoryStream GetImportExcelStream(ExcelPreviewConfigDto config, DataTable sourceTable, string fileExtension)
        {
            //1. 先建工作表
            IWorkbook workbook;
            // The extension is compared without a leading dot and ignoring case; anything but xlsx
            // produces an .xls workbook.
            if (fileExtension.ToLower().Equals("xlsx"))
            {
                workbook = new XSSFWorkbook();
            }
            else
            {
                workbook = new HSSFWorkbook();
            }


            // The sheet name is the import type's Description followed by 导入结果; a type without a
            // Description gives only that suffix.
            var sheet = workbook.CreateSheet($"{EnumExtension.GetDescription(config.ImportType)}导入结果");


            //2. 再建表头
            var propertyNames = new List<string>();
            var header = sheet.CreateRow(0);
            header.CreateCell(0).SetCellValue("导入结果");
            // Message always fills column 0 under 导入结果, which GetExcelDynamicsImportData
            // recognises and skips when the file is uploaded again.
            propertyNames.Add("Message");
            for (int i = 0; i < config.ColumnConfig.Count; i++)
            {
                header.CreateCell(i + 1).SetCellValue(config.ColumnConfig[i].Caption);
                propertyNames.Add(config.ColumnConfig[i].PropertyName);
            }
            //3. 写入数据
            var rowLineNumber = 0;
            foreach (DataRow item in sourceTable.Rows)
            {
                var row = sheet.CreateRow(++rowLineNumber);
                for (int i = 0; i < propertyNames.Count; i++)
                {
                    // sourceTable needs a column for Message and for every PropertyName, as
                    // GetImportDataTableAfter builds, or the indexer throws; DBNull becomes an
                    // empty string.
                    row.CreateCell(i, CellType.String).SetCellValue(item[propertyNames[i]].ToString());
                }
            }

            // Widths are in 1/256 of a character, so 8960 gives the result column 35 characters.
            sheet.SetColumnWidth(0, 8960) ;

            //4. 固定首行
            sheet.CreateFreezePane(1, 1, 1, 1);

            //5. 将内存流返回
            var ms = new NpoiMemoryStream();
            workbook.Write(ms);
            ms.Flush();
            ms.Position = 0;
            ms.AllowClose = true;// 指示允许调用Close方法关闭内存流

            return ms;
        }

        public static NpoiMemoryStream CreateTemplate(ExcelImportType importType)
        {
            // The template header lists every system column of the import type's DTO, in the same
            // order as their Ids.
            var columns = GetInImportSysColumns(importType);
            var workbook = new XSSFWorkbook();

            var sheet = workbook.CreateSheet(EnumExtension.GetDescription(importType));

            // One shared style, with a font of colour index 12, marks required and conditionally
            // required headers.
            var styleColor = workbook.CreateCellStyle();
            //设置字体样式
            var fontStyleColor = workbook.CreateFont();
            //字体颜色
            fontStyleColor.Color = (short)12;
            //设置样式
            styleColor.SetFont(fontStyleColor);

            var header = sheet.CreateRow(0);
            var columnIndex = 0;
            foreach (var col in columns)
            {
                var cell = header.CreateCell(columnIndex);
                cell.SetCellValue(col.Name);
                if (col.Required || col.RequiredCondition)
                {
                    cell.CellStyle = styleColor;
                }

                // Titles up to 4 characters get 2560, 10 characters wide; longer ones get (length
                // + 1) * 2 characters, so a 6-character title gets 3584, 14 characters.
                sheet.SetColumnWidth(columnIndex, col.Name.Length <= 4 ? 2560 : (col.Name.Length + 1) * 2 * 256);
                columnIndex++;
            }

            var ms = new NpoiMemoryStream();
            workbook.Write(ms);
            ms.Flush();
            ms.Position = 0;
            ms.AllowClose = true;// 指示允许调用Close方法关闭内存流

            return ms;
        }
        #endregion

        static Type GetImportDtoType(ExcelImportType importType)
        {
            // Only Voucher has a DTO; any other type throws, which also stops
            // GetInImportSysColumns and CreateTemplate.
            switch (importType)
            {
                case ExcelImportType.Voucher:
                    return typeof(Ac_Bill_Voucher_Import_Dto);
                default:
                    throw new Exception($"未找到ExcelImportType对应{importType}的模型");
            }
        }
    }
}
