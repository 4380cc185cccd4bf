/*
 * Converts between Excel sheets and lists of ImportExportBase-derived objects by matching header
 * titles to the names in each property's ColumnAttribute. Reading builds a name-to-property map,
 * reads the header of the first sheet, then fills one object per data row with string cell text
 * from GetCellValue. Writing opens a template, maps its header titles the same way and adds one
 * row per object below it, returned as an in-memory stream that Save can put on disk. GetCellValue
 * is shared with ObjConvertNew.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Ac.Model.Attr;
using Ac.Model.System.Excel;
using Ac.Model.System.Excel.Entity;

namespace Ac.Core.Tools.Npoi
{
    /// <summary>
    /// Excel与List 相互转换
    /// </summary>
    public static class ObjConvert
    {
        /// <summary>
        /// 读取Excel文件  IWorkbook
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="stream"></param>
        /// <param name="convertParameter"></param>
        /// <returns></returns>
        public static List<T> ExcelToList<T>(Stream stream, ConvertParameter convertParameter) where T : ImportExportBase
        {
            var list = new List<T>();
            var columnType = typeof(ColumnAttribute);
            var Properties = typeof(T).GetProperties();
            //列对应的属性
            var dic = new Dictionary<string, PropertyInfo>();
            // Maps each ColumnAttribute name to its property; untagged or unnamed properties are
            // skipped, and a name used twice throws before the file is read.
            for (int i = 0, length = Properties.Length; i < length; i++)
            {
                var pi = Properties[i];
                //标识标记的属性
                var attrs = pi.GetCustomAttribute(columnType) as ColumnAttribute;
                if (attrs == null || attrs.Name.IsNullOrEmpty())
                {
                    continue;
                }
                if (!dic.ContainsKey(attrs.Name))
                {
                    dic.Add(attrs.Name, pi);
                }
                else
                {
                    throw new Exception($"实体配置列名【{attrs.Name}】重复");
                }
            }

            // Only the first sheet is read; WorkbookFactory picks the .xls or .xlsx reader from
            // the stream content.
            var sheet = WorkbookFactory.Create(stream).GetSheetAt(0);


            //第一行就是标题行
            var header = sheet.GetRow(convertParameter.HeadRowLineNumber);
            var columns = new List<string>();
            // Titles are read from FirstCellNum up to the physical cell count, so the header is
            // expected to be contiguous from column 0; columns[k] is the k-th title read, and a
            // repeated title throws.
            for (int i = header.FirstCellNum; i < header.Cells.Count; i++)
            {
                var title = header.GetCell(i).StringCellValue.Trim();
                if (!columns.Contains(title))
                {
                    columns.Add(title);
                }
                else
                {
                    throw new Exception($"Excel列名【{title}】重复");
                }
            }

            var dataLineNumber = 1;

            for (int i = convertParameter.HeadRowLineNumber + 1; i <= sheet.LastRowNum; i++)
            {
                // Missing (empty) rows are skipped, but still counted in the line number.
                var row = sheet.GetRow(i);
                if (row == null)
                {
                    dataLineNumber++;
                    continue;
                }
                var obj = Activator.CreateInstance<T>();
                obj.DataRowLineNumber = dataLineNumber;
                // Each object starts with Code 200 and its line number; cell text is assigned as a
                // string, so every mapped property must be a string property or SetValue throws.
                obj.Code = 200;
                var columnIndex = 0;
                for (int j = header.FirstCellNum; j < header.Cells.Count; j++)
                {
                    var value = GetCellValue(row.GetCell(j)).Trim();
                    // columnIndex runs in step with j to find the title for each cell; titles with
                    // no matching attribute name are read but not stored.
                    if (dic.ContainsKey(columns[columnIndex]))
                    {
                        dic[columns[columnIndex]].SetValue(obj, value);
                    }
                    columnIndex++;
                }
                dataLineNumber++;
                list.Add(obj);
            }

            return list;
        }

        public static List<T> ToList<T>(string filePath, ConvertParameter convertParameter) where T : ImportExportBase
        {
            // The whole file is read into memory and the file closed before parsing, so the handle
            // is not held while the workbook is built.
            var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            var bytes = new byte[(int)fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            fs.Close();
            return ExcelToList<T>(new MemoryStream(bytes), convertParameter);
        }

        public static NpoiMemoryStream GetNpoiMemoryStream<T>(string excelTemplatePath, List<T> list, int headRowIndex = 0)
        {
            if (!File.Exists(excelTemplatePath))
            {
                throw new Exception("Excel模板不存在");
            }

            IWorkbook workbook = null;
            using (var fs = new FileStream(excelTemplatePath, FileMode.Open, FileAccess.Read))
            {
                // Only the exact, case-sensitive extension .xls selects the binary format; any
                // other extension is opened as .xlsx.
                if (Path.GetExtension(excelTemplatePath) == ".xls")
                {
                    workbook = new HSSFWorkbook(fs);
                }
                else
                {
                    workbook = new XSSFWorkbook(fs);
                }
                fs.Close();
            }

            var columnType = typeof(ColumnAttribute);
            var Properties = typeof(T).GetProperties();

            //列对应的属性
            var dic = new Dictionary<string, PropertyInfo>();
            // The title 导入结果 is mapped to Message before the attribute names, so a template with
            // that title receives each object's message there; First throws if T has no Message
            // property, and an attribute using that title throws as a duplicate.
            dic.Add("导入结果", Properties.Where(p => p.Name.Equals("Message")).First());
            for (int i = 0, length = Properties.Length; i < length; i++)
            {
                var pi = Properties[i];
                //标识标记的属性
                var attrs = pi.GetCustomAttribute(columnType) as ColumnAttribute;
                if (attrs == null || attrs.Name.IsNullOrEmpty())
                {
                    continue;
                }
                if (!dic.ContainsKey(attrs.Name))
                {
                    dic.Add(attrs.Name, pi);
                }
                else
                {
                    throw new Exception($"实体配置列名【{attrs.Name}】重复");
                }
            }

            var sheet = workbook.GetSheetAt(0);
            workbook.SetSheetName(0, "导入结果");
            //第一行就是标题行
            var header = sheet.GetRow(headRowIndex);
            var columns = new List<string>();
            for (int i = header.FirstCellNum; i < header.Cells.Count; i++)
            {
                var title = header.GetCell(i).StringCellValue.Trim();
                if (!columns.Contains(title))
                {
                    columns.Add(title);
                }
                else
                {
                    throw new Exception($"Excel列名【{title}】重复");
                }
            }

            for (int i = 0; i < list.Count; i++)
            {
                var obj = list[i];
                // Object i goes to the row at headRowIndex + i + 1, e.g. with header index 0 the
                // first object fills row 1.
                var row = sheet.CreateRow(headRowIndex + i + 1);
                for (int j = 0; j < columns.Count; j++)
                {
                    // Each template header title must be a key in the map, or the lookup throws; a
                    // null property value is written as an empty cell.
                    row.CreateCell(j).SetCellValue(dic[columns[j]].GetValue(obj)?.ToString() ?? string.Empty);
                }
            }

            var ms = new NpoiMemoryStream();
            workbook.Write(ms);
            ms.Flush();
            // Rewinding to 0 lets the caller read the workbook from its start.
            ms.Position = 0;
            ms.AllowClose = true;// 指示允许调用Close方法关闭内存流

            return ms;
        }

        public static void Save(string path, NpoiMemoryStream ms)
        {
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                // FileMode.Create replaces any file already at path with the stream's bytes.
                byte[] buf = ms.ToArray();
                fs.Write(buf, 0, buf.Length);
                fs.Flush();
                buf = null;
            }
        }

        public static string GetCellValue(ICell cell)
        {
            // Null and blank cells give an empty string, so missing cells read the same as empty
            // ones.
            if (cell == null)
            {
                return string.Empty;
            }

            switch (cell.CellType)
            {
                case CellType.Unknown:
                    break;
                case CellType.Numeric:
                    // Numeric cells in a date format become DateTime text in the current culture;
                    // other numbers use double.ToString, so 3 gives "3" and 0.5 gives "0.5" in a
                    // culture with a dot decimal separator.
                    if (DateUtil.IsCellDateFormatted(cell))
                    {
                        return cell.DateCellValue.ToString();
                    }
                    else
                    {
                        return cell.NumericCellValue.ToString();
                    }
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Formula:
                    {
                        string str;
                        try
                        {
                            // The evaluator matches the workbook format; on failure the catch
                            // falls back to the cached text or numeric value.
                            IFormulaEvaluator eva = cell.Sheet.Workbook.GetCreationHelper().CreateFormulaEvaluator();
                            // EvaluateInCell replaces the formula with its result inside the
                            // workbook, so the cell is no longer a formula afterwards.
                            eva.EvaluateInCell(cell);
                            str = cell.ToString();
                        }
                        catch
                        {
                            str = cell.CachedFormulaResultType == CellType.String ? cell.StringCellValue : cell.NumericCellValue.ToString();
                        }
                        return str;
                    }
                case CellType.Blank:
                    return string.Empty;
                case CellType.Boolean: return cell.BooleanCellValue.ToString();
                case CellType.Error:
                    // ErrorCellValue is a numeric error code, so an error cell yields that number
                    // as text.
                    return cell.ErrorCellValue.ToString();
                default:
                    break;
            }

            // Unknown and any unlisted types fall through to the cell's own text form.
            return cell.ToString();
        }

        /// <summary>
        /// 得到列配置信息
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<ShowExcelColumnConfigDto> GetColumnInfoByEntity<T>() where T : ImportExportBase
        {
            // Yields one grid column per ColumnAttribute-tagged property: caption from the
            // attribute name, data field from the property name and alignment from TextAlign's
            // ToString; a repeated name throws as in the readers.
            var columns = new List<ShowExcelColumnConfigDto>();
            var columnType = typeof(ColumnAttribute);
            var Properties = typeof(T).GetProperties();
            for (int i = 0, length = Properties.Length; i < length; i++)
            {
                var pi = Properties[i];
                //标识标记的属性
                var attrs = pi.GetCustomAttribute(columnType) as ColumnAttribute;
                if (attrs == null || attrs.Name.IsNullOrEmpty())
                {
                    continue;
                }
                if (columns.Count(p => p.Caption == attrs.Name) > 0)
                {
                    throw new Exception($"实体配置列名【{attrs.Name}】重复");
                }
                else
                {
                    columns.Add(new ShowExcelColumnConfigDto
                    {
                        Caption = attrs.Name,
                        DataField = pi.Name,
                        TextAlign = attrs.TextAlign.ToString()
                    });
                }
            }

            return columns;
        }
    }
}
