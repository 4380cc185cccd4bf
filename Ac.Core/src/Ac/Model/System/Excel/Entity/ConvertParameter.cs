namespace Ac.Model.System.Excel.Entity
{
    /// <summary>
    /// Excel转换参数
    /// </summary>
    public class ConvertParameter
    {
        /// <summary>
        /// 标题行行号 (zero-based)
        /// </summary>
        public int HeadRowLineNumber { get; set; }
    }
}
