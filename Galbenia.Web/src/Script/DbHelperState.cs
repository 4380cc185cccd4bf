using MySql.Data.MySqlClient;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// The connection side of a DbHelper: its connection string, the connection while it is open,
	/// and the transaction while one is open.
	/// </summary>
	public sealed class DbHelperState
	{
		internal DbHelperState(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public string ConnectionString { get; private set; }

		public MySqlConnection Connection { get; internal set; }

		public MySqlTransaction Transaction { get; internal set; }
	}
}
