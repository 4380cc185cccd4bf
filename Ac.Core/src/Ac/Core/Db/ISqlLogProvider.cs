namespace Ac.Core.Db
{
    /// <summary>
    /// 数据库SQL日志输出: to the log tables and to the text log.
    /// </summary>
    public interface ISqlLogProvider
    {
        void WriteError(SqlLogDb model);
        void WriteErrorToTxt(SqlLogDb model);
        void WriteExecuted(SqlLogDb model);
        void WriteExecutedToTxt(SqlLogDb model);
    }
}
