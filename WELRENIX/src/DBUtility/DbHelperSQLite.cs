/*
 * Reads the local SQLite database through Mono.Data.Sqlite, using a static connectionString that
 * must be set first. Each Query lets the adapter open its own connection, returns the rows in a
 * table named "ds" and passes any error on to the caller.
 */
using System.Data;
using Mono.Data.Sqlite;

namespace DBUtility
{
    /// <summary>
    /// SQLite 数据访问(本地配置库 AppDataModel.DB)
    /// </summary>
    public abstract class DbHelperSQLite
    {
        public static string connectionString = "";

        public static DataSet Query(string SQLString)
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                DataSet ds = new DataSet();
                new SqliteDataAdapter(SQLString, connection).Fill(ds, "ds");
                return ds;
            }
        }
    }
}
