/*
 * One column for displaying an Excel grid: its caption, the data field it binds to, and its text
 * alignment.
 */
namespace Ac.Model.System.Excel.Entity
{
    /// <summary>
    /// Excel列显示配置
    /// </summary>
    public class ShowExcelColumnConfigDto
    {
        public string Caption { get; set; }
        public string DataField { get; set; }
        public string TextAlign { get; set; }
    }
}
