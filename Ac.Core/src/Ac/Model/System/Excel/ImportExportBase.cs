namespace Ac.Model.System.Excel
{
    /// <summary>
    /// 导入导出行的基类: the row's data line number, its status code (200 read, below zero failed) and message.
    /// </summary>
    public class ImportExportBase
    {
        public int DataRowLineNumber { get; set; }
        public int Code { get; set; }
        public bool IsErrorRow { get; set; }
        public string Message { get; set; }
    }
}
