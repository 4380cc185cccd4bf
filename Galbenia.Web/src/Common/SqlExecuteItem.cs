using System;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace Galbenia.Web.Common
{
    /// <summary>
    /// Sql执行项
    /// </summary>
    public class SqlExecuteItem
    {
        /// <summary>
        /// 数据库连接
        /// </summary>
        private DbConnection _dbConection;

        /// <summary>
        /// Sql语句
        /// </summary>
        public string Sql;

        /// <summary>
        /// 数据库服务器名称
        /// </summary>
        public string DbServer;

        /// <summary>
        /// Sql执行用时毫秒
        /// </summary>
        public long ElapsedMilliseconds;

        /// <summary>
        /// Sql执行错误
        /// </summary>
        public Exception Exception;

        /// <summary>
        /// Sql执行结果true:成功,false=失败
        /// </summary>
        public bool Status;

        /// <summary>
        /// Init
        /// </summary>
        /// <param name="sql">Sql</param>
        /// <param name="connection">Connection</param>
        public SqlExecuteItem(string sql, DbConnection connection)
        {
            this.Sql = sql;
            // DbServer holds the connection's Database name, not the server host. The connection
            // must be non-null, or this throws NullReferenceException.
            this.DbServer = connection.Database;
            this._dbConection = connection;
        }

        /// <summary>
        /// 数据库连接
        /// </summary>
        public MySqlConnection Connection
        {
            get
            {
                // This is a direct cast, so it throws InvalidCastException when the stored
                // connection is not a MySqlConnection. Use DbConnection for provider-neutral
                // access.
                return (MySqlConnection)this.DbConnection;
            }
        }

        /// <summary>
        /// 数据库连接
        /// </summary>
        public DbConnection DbConnection
        {
            get
            {
                return this._dbConection;
            }
        }
    }
}
