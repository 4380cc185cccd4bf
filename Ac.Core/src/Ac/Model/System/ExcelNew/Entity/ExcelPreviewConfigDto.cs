using Ac.Model.Enum;
using System.Collections.Generic;

namespace Ac.Model.System.ExcelNew.Entity
{
    /// <summary>
    /// 导入列匹配: which sheet column (DtColumn) feeds which DTO property.
    /// </summary>
    public class ExcelPreviewConfigDto
    {
        public ExcelImportType ImportType { get; set; }
        public List<ExcelPreviewColumnConfigDto> ColumnConfig { get; set; }
    }

    public class ExcelPreviewColumnConfigDto
    {
        public string DtColumn { get; set; }
        public string PropertyName { get; set; }
        public string Caption { get; set; }
    }
}
