using System.Collections.Generic;
using System.Data;

namespace Ac.Model.System.ExcelNew.Entity
{
    /// <summary>
    /// 导入预览: the sheet's columns and its rows, in columns named column{100+index}.
    /// </summary>
    public class MatchPreviewDto
    {
        public List<MatchColumnConfigDto> ExcelColumns { get; set; }
        public DataTable ExcelData { get; set; }
    }

    /// <summary>
    /// Excel列: its title and the DataTable column holding it.
    /// </summary>
    public class MatchColumnConfigDto
    {
        public string Caption { get; set; }
        public string DataField { get; set; }
    }
}
