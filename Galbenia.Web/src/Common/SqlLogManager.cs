/*
 * Keeps process-wide SQL logging hooks: an optional filter that decides whether a statement is
 * logged and an optional SQL executor. Both are static and can be set through properties or
 * through Register methods that reject null. CanWrittenSqlLog defers to the filter only when one
 * is set and the SQL is not empty. WriteLogItemToFile turns a LogItem's public primitive fields
 * into one error-log text. LogMySqlConnection records the latest command per MySQL driver object
 * in a synchronized table.
 */
using Galbenia.Logging;
using System;
using System.Reflection;
using System.Text;
using System.Collections;
using System.Data.Common;
using System.Data;
using Galbenia.Common;
using System.Security.Cryptography;
using MySql.Data.MySqlClient;
using System.Web;

namespace Galbenia.Web.Common
{
    /// <summary>
    /// Pairs a statement with its connection string so ISqlLogFilter.Filter can judge it.
    /// </summary>
    public class SqlLogFilterItem
    {
        /// <summary>
        /// 执行的Sql语句
        /// </summary>
        public string Sql;
        /// <summary>
        /// 数据库连接串
        /// </summary>
        public string DbServer;
        public SqlLogFilterItem(string sql, string dbServer)
        {
            this.Sql = sql;
            this.DbServer = dbServer;
        }
    }

    public static class SqlLogManager
    {
        private static ISqlLogFilter _sqlLogFilter;//用于过滤SQL日志中的指定DB操作
        private static ISqlExecute _sqlExecute;

        /// <summary>
        /// 获取当前的过滤器处理器
        /// </summary>
        public static ISqlLogFilter FilterProvider { get { return _sqlLogFilter; } set { _sqlLogFilter = value; } }

        /// <summary>
        ///  执行Sql的处理器
        /// </summary>
        public static ISqlExecute SqlExecuteProvider { get { return _sqlExecute; } set { _sqlExecute = value; } }
        /// <summary>
        /// 注册Sql日志的过滤器，用于过滤SQL日志中的指定操作
        /// </summary>
        public static void RegisterLogFilter(ISqlLogFilter filter)
        {
            if (filter == null)
            {
                throw new Exception("注册LogFilter过滤器不能为null");
            }
            _sqlLogFilter = filter;
        }

        /// <summary>
        /// 注册执行Sql的处理器
        /// </summary>
        public static void RegisterSqlExecute(ISqlExecute filter)
        {
            if (filter == null)
            {
                throw new Exception("注册SqlExecute过滤器不能为null");
            }
            _sqlExecute = filter;
        }

        internal static void WriteLogItemToFile(string info, LogItem item)
        {
            var sb = new StringBuilder();
            // Newlines in info become spaces so the header stays on one line, and each field after
            // it gets its own "[Name] value" line.
            sb.Append(info.Replace('\n', ' ')).AppendLine();

            BindingFlags flag = BindingFlags.Instance | BindingFlags.Public;//访问权限修饰符

            // Only public instance fields are read, not properties, and fields that
            // IsPrimitiveType rejects are skipped.
            FieldInfo[] fieldList = item.GetType().GetFields(flag);
            foreach (var field in fieldList)
            {
                if (ReflectionUtils.IsPrimitiveType(field.FieldType))
                {
                    var name = field.Name;
                    var val = field.GetValue(item);
                    // ConnectionString is always left out, as are null values and empty strings.
                    // For example, a field Sql holding "select 1" prints as "[Sql] select 1".
                    if (name == "ConnectionString")
                    {
                        continue;
                    }
                    if (val == null)
                    {
                        continue;
                    }
                    if (val.GetType() == typeof(string))
                    {
                        if (string.IsNullOrEmpty((string)val))
                        {
                            continue;
                        }
                    }

                    sb.Append('[').Append(name).Append("] ").Append(val).AppendLine();
                }
            }

            Galbenia.Logging.Log.ErrorText(sb.ToString());
        }

        internal static bool CanWrittenSqlLog(string sql, string server)
        {
            //未注册SQL过滤器或SQL为空时直接写入SQL执行日志，否则由过滤器决定
            if (FilterProvider == null || string.IsNullOrEmpty(sql))
            {
                return true;
            }

            // The filter's result is used as it is, and true means the statement is written.
            return FilterProvider.Filter(new SqlLogFilterItem(sql, server));
        }


        internal static bool HasSqlExecute()
        {
            if (_sqlExecute != null)
            {
                return true;
            }

            return false;
        }

        internal static ISqlExecute GetSqlExcute()
        {
            return _sqlExecute;
        }



        /// <summary>
        /// 用于标识MYSQL中的连接对象
        /// </summary>
        internal static Hashtable MysqlConnectionInfos
        {
            get
            {
                return mysqlConnectionInfos;
            }
        }

        /// <summary>
        /// The synchronized wrapper lets concurrent requests write entries without locking of their
        /// own.
        /// </summary>
        private static Hashtable mysqlConnectionInfos = Hashtable.Synchronized(new Hashtable());

        internal static void LogMySqlConnection(DbConnection connection, DateTime accessTime, string commandText, string paramsText)
        {
            try
            {
                // Reads a field named "driver" from the connection by reflection, public or not.
                // If the field is absent, InvokeMember throws and the catch handles it. Entries
                // are keyed by the driver's hash code, so a later command on the same driver
                // replaces the earlier entry, and nothing here removes entries.
                object socketObj = connection.GetType().InvokeMember("driver", BindingFlags.GetField | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, connection, null);
                if (socketObj != null)
                {
                    mysqlConnectionInfos[socketObj.GetHashCode()] = new MysqlConnectionInfo
                    {
                        AccessTime = accessTime,
                        CommandText = commandText,
                        ParamsText = paramsText,
                    };
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as fatal and not rethrown, so a failed recording never
                // breaks the caller's command.
                Log.Fatal("LogMySqlConnection失败", ex);
            }
        }
    }

}
