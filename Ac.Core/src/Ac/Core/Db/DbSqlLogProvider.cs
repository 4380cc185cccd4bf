/*
 * Writes SQL log entries, carried in a SqlLogDb model, for executed and failed statements. They go
 * either as rows in Ac_Log_Sql_Execute and Ac_Log_Sql_Error or as text through LogTools. The
 * database writers queue the insert with Task.Run and return at once, so callers neither wait for
 * the insert nor see it fail.
 */
using Ac.Core.Extension;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace Ac.Core.Db
{
    /// <summary>
    /// 数据库SQL日志输出程序
    /// </summary>
    public class DbSqlLogProvider : ISqlLogProvider
    {
        public void WriteError(SqlLogDb model)
        {
            Task.Run(() =>
            {
                string sql = @"INSERT INTO dbo.Ac_Log_Sql_Error(Id, CreatorId, Message, SqlStatement) VALUES(@Id, @CreatorId, @Message,@SqlStatement)";
                // The row is written through the logged statement's own connection string, with a
                // new id from IdTools.NextId. The statement is passed through Interception(2000),
                // while the text writers log it whole.
                DbManger.ExecuteNonQuery(model.ConnectionString, sql, new SqlParameter("@Id", IdTools.NextId()),
                                         new SqlParameter("@CreatorId", model.CreatorId), new SqlParameter("@Message", model.ErrorMessage),
                                         new SqlParameter("@SqlStatement", model.SqlStatement.Interception(2000)));
            });
        }

        public void WriteErrorToTxt(SqlLogDb model)
        {
            // Runs on the caller's thread and, unlike the table insert, includes TenantId.
            LogTools.SqlError(string.Format("TenantId：{0},User:{1},Message：{2} ,Sql：\r\n{3}", model.TenantId,model.CreatorId, model.ErrorMessage, model.SqlStatement));
        }

        public void WriteExecuted(SqlLogDb model)
        {
            Task.Run(() =>
            {
                string sql = @"INSERT INTO dbo.Ac_Log_Sql_Execute(Id, CreatorId, Timer,  FileName , MethodName , FirstLine ,SqlStatement) 
                            VALUES(@Id, @CreatorId, @Timer, @FileName , @MethodName , @FirstLine ,@SqlStatement)";
                DbManger.ExecuteNonQuery(model.ConnectionString, sql, new SqlParameter("@Id", IdTools.NextId()),
                                         new SqlParameter("@CreatorId", model.CreatorId),
                                         new SqlParameter("@Timer", model.Timer),
                                         new SqlParameter("@FileName", model.FileName),
                                         new SqlParameter("@MethodName", model.MethodName),
                                         new SqlParameter("@FirstLine", model.FirstLine),
                                         new SqlParameter("@SqlStatement", model.SqlStatement.Interception(2000)));
            });
        }

        public void WriteExecutedToTxt(SqlLogDb model)
        {
            LogTools.SqlInfo(string.Format("TenantId：{0},User: {1},Time：{2}，FileName：{3} ,MethodName：{4},FirstLine：{5},Sql：\r\n{6}", model.TenantId,model.CreatorId, model.Timer, model.FileName, model.MethodName, model.FirstLine, model.SqlStatement));
        }
    }

    public class SqlLogDb
    {
        public string ConnectionString { get; set; }
        public long CreatorId { get; set; }
        /// <summary>
        /// The string members default to empty, so the insert parameters and the formatted text
        /// receive empty strings unless a caller assigns null.
        /// </summary>
        public string FileName { get; set; } = string.Empty;
        public string MethodName { get; set; } = string.Empty;
        public string SqlStatement { get; set; } = string.Empty;
        public string ErrorMessage { get; set; } = string.Empty;
        public double Timer { get; set; }
        public int FirstLine { get; set; }

        /// <summary>
        /// TenantId is a public field rather than a property, and only the text writers read it.
        /// </summary>
        public int TenantId = 0;
    }
}
