/*
 * Stores IIS virtual directory records in a local SQLite table. Each public method opens its own
 * connection through Open, which also creates the table when it is missing, and disposes that
 * connection when it finishes.
 */
using System.Data;
using BelriRel.Model;
using Mono.Data.Sqlite;
using RALMEVELServer.Core.Helper;

namespace BelriRel.Command
{
    /// <summary>
    /// The list of IIS virtual directories the program made, kept in the SQLite file DB\IISDB.DB
    /// (PublicClass.IISSQLiteData), table VirtualDirectory.
    /// </summary>
    public class VirtualDirectoryHelper
    {
        /// <summary>The saved virtual directories that match the filter, which is empty or starts with " AND ".</summary>
        public DataSet GetSQLiteVirtualDirectoryData(string strWhere)
        {
            // Fill has already loaded the rows, so the DataSet stays usable after the connection
            // is disposed.
            using (SqliteConnection connection = Open())
            {
                DataSet ds = new DataSet();
                // WHERE 1=1 lets the caller's filter be appended as it stands. The DataSet gets
                // one table with these six columns in this order.
                new SqliteDataAdapter("SELECT ServerIP, VirtualName, Remark, Path, object1, object2 FROM VirtualDirectory WHERE 1=1" + strWhere, connection).Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// Inserts one row without looking for an existing one, so two rows can share a
        /// VirtualName.
        /// </summary>
        public void AddVirtualDirectory(IISModel model)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = new SqliteCommand("INSERT INTO VirtualDirectory(ServerIP, VirtualName, Remark, Path, object1, object2) VALUES(@ServerIP, @VirtualName, @Remark, @Path, @object1, @object2)", connection))
            {
                command.Parameters.AddWithValue("@ServerIP", model.ServerIP);
                command.Parameters.AddWithValue("@VirtualName", model.VirtualName);
                command.Parameters.AddWithValue("@Remark", model.Remark);
                command.Parameters.AddWithValue("@Path", model.Path);
                command.Parameters.AddWithValue("@object1", model.Object1);
                command.Parameters.AddWithValue("@object2", model.Object2);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes every row with this VirtualName, whatever its ServerIP.
        /// </summary>
        public void DeleteVirtualDirectory(string virtualName)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = new SqliteCommand("DELETE FROM VirtualDirectory WHERE VirtualName=@VirtualName", connection))
            {
                command.Parameters.AddWithValue("@VirtualName", virtualName);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Opens the file, giving it the table when it has none yet.</summary>
        private static SqliteConnection Open()
        {
            // The caller owns the returned open connection and must dispose it. The CREATE TABLE
            // IF NOT EXISTS runs on every open and does nothing once the table exists.
            SqliteConnection connection = new SqliteConnection(PublicClass.IISSQLiteData);
            connection.Open();
            using (SqliteCommand command = new SqliteCommand("CREATE TABLE IF NOT EXISTS VirtualDirectory(ServerIP TEXT, VirtualName TEXT, Remark TEXT, Path TEXT, object1 TEXT, object2 TEXT)", connection))
            {
                command.ExecuteNonQuery();
            }
            return connection;
        }
    }
}
