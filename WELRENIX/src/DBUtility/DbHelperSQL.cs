/*
 * Runs SQL text against SQL Server through four static connection strings, which start empty and
 * must be set before any call. Each public method picks one string and passes it to a private
 * helper, which opens a new connection for that call alone. Failures are handled differently by
 * each group: ExecuteSql logs through LogHelper and returns -10, the DataTable fills log and leave
 * the table empty, sqltonametext logs and returns "-1", and the DataSet queries let the exception
 * reach the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DBUtility
{
    /// <summary>
    /// SQL Server 数据访问
    /// </summary>
    public abstract class DbHelperSQL
    {
        /// <summary>
        /// 业务(账套)数据库
        /// </summary>
        public static string connectionString = "";
        /// <summary>
        /// master 数据库
        /// </summary>
        public static string connectionStringtext = "";
        /// <summary>
        /// 系统数据库
        /// </summary>
        public static string connectionStringtextSqlNew = "";
        /// <summary>
        /// 选中的账套数据库
        /// </summary>
        public static string connectionStringtextSqlZT = "";

        #region 执行SQL语句，返回影响的记录数，失败返回 -10

        /// <summary>
        /// Runs against the business database and writes no edition name into the error log.
        /// </summary>
        public static int ExecuteSql(string SQLString)
        {
            return ExecuteSql(connectionString, SQLString, "");
        }

        /// <param name="editionName">写入错误日志的版本名</param>
        public static int ExecuteSql(string SQLString, string editionName)
        {
            return ExecuteSql(connectionString, SQLString, editionName);
        }

        /// <summary>
        /// Runs against connectionStringtextSqlNew, not the business database.
        /// </summary>
        public static int ExecuteSqltestNew(string SQLString)
        {
            return ExecuteSql(connectionStringtextSqlNew, SQLString, "");
        }

        /// <summary>
        /// Returns the row count from ExecuteNonQuery, which is -1 for statements that touch no
        /// rows, such as DDL; any exception while opening or executing yields -10 instead, so -10
        /// is the only value that signals a failure.
        /// </summary>
        private static int ExecuteSql(string connection, string SQLString, string editionName)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connection))
                using (SqlCommand cmd = new SqlCommand(SQLString, conn))
                {
                    conn.Open();
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // The log line starts with the edition name and ends with the full SQL text on its
                // own line.
                LogHelper.Error(editionName + "执行SQL失败:" + ex.Message + "\r\n" + SQLString);
                return -10;
            }
        }
        #endregion

        #region 查询，返回 DataSet

        public static DataSet Query(string SQLString)
        {
            return Query(connectionString, SQLString);
        }

        public static DataSet Querytest(string SQLString)
        {
            return Query(connectionStringtext, SQLString);
        }

        public static DataSet QuerytestNew(string SQLString)
        {
            return Query(connectionStringtextSqlNew, SQLString);
        }

        public static DataSet QuerytestNewZT(string SQLString)
        {
            return Query(connectionStringtextSqlZT, SQLString);
        }

        /// <summary>
        /// SqlDataAdapter.Fill opens and closes the connection itself, so no Open call is needed
        /// here; the rows land in a table named "ds", and exceptions are not caught.
        /// </summary>
        private static DataSet Query(string connection, string SQLString)
        {
            using (SqlConnection conn = new SqlConnection(connection))
            {
                DataSet ds = new DataSet();
                new SqlDataAdapter(SQLString, conn).Fill(ds, "ds");
                return ds;
            }
        }
        #endregion

        #region 查询到给定的 DataTable，失败时表为空

        /// <summary>
        /// Returns the same DataTable instance it was given, now holding this query's result.
        /// </summary>
        public static DataTable sql_table(string SQLString, DataTable dt)
        {
            Fill(connectionString, SQLString, dt);
            return dt;
        }

        public static void sql_tabletext(string SQLString, DataTable dt)
        {
            Fill(connectionStringtext, SQLString, dt);
        }

        private static void Fill(string connection, string SQLString, DataTable dt)
        {
            // The table then holds this query's result only, not rows left from an earlier one.
            dt.Reset();
            try
            {
                using (SqlConnection conn = new SqlConnection(connection))
                {
                    new SqlDataAdapter(SQLString, conn).Fill(dt);
                }
            }
            catch (Exception ex)
            {
                // Only a log entry is made, so after a failure the reset table has neither columns
                // nor rows.
                LogHelper.Error("查询失败:" + ex.Message + "\r\n" + SQLString);
            }
        }
        #endregion

        /// <summary>
        /// 在 master 上查询，返回第一行第 index 列的文本；没有行返回 ""，失败返回 "-1"
        /// </summary>
        public static string sqltonametext(string SQLString, int index)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionStringtext))
                using (SqlCommand cmd = new SqlCommand(SQLString, conn))
                {
                    conn.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Convert.ToString turns a DBNull cell into "", so a NULL value and an
                        // empty result both return ""; an index past the last column throws and
                        // comes back as "-1".
                        return reader.Read() ? Convert.ToString(reader[index]) : "";
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("查询失败:" + ex.Message + "\r\n" + SQLString);
                return "-1";
            }
        }
    }
}
