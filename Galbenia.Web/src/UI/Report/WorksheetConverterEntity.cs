namespace Galbenia.Web.UI.Report
{
    /// <summary>
    /// 用于工作表转化的实体类
    /// </summary>
    internal class WorksheetConverterEntity
    {
        /// <summary>
        /// 单元格的链接
        /// </summary>
        public string JoinURL { get; set; }
        /// <summary>
        /// 单元格的值
        /// </summary>
        public object Value { get; set; }
        /// <summary>
        /// 单元格的数据格式化器
        /// </summary>
        public IDataFormatter Formatter { get; set; }
        /// <summary>
        /// 单元格行号
        /// </summary>
        public int RowIndex { get; set; }
        /// <summary>
        /// 单元格列号
        /// </summary>
        public int CellIndex { get; set; }
    }
}
