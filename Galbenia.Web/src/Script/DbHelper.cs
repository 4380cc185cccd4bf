using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Text;
using System.Web;
using Galbenia.Web.Common;
using Galbenia.Web.Models;
using MySql.Data.MySqlClient;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// The MySQL data helper of the pages, data sources and mini ORMs. Parameters added with
	/// AddParameter (names without '@') are bound to the next statement and then dropped. The
	/// connection is opened for each statement and closed after it, except while a transaction
	/// is open. With fieldNameToLower the result columns are named in lower case. A helper marked
	/// IsSelecting only reads: its write methods and transactions are refused. Each statement
	/// goes through the SqlLogManager hooks.
	/// </summary>
	public class DbHelper : IDisposable
	{
		private const string ContextKey = "__GalbeniaContextDbHelper";

		[ThreadStatic]
		private static DbHelper threadDbHelper;

		private readonly DbHelperState state;
		private readonly bool fieldNameToLower;
		private readonly List<MySqlParameter> parameters = new List<MySqlParameter>();

		public DbHelper(string connectionString, bool fieldNameToLower)
		{
			state = new DbHelperState(connectionString);
			this.fieldNameToLower = fieldNameToLower;
			IDbHelperThreadUsageTracker tracker = Settings.DbHelperThreadUsageTracker;
			if (tracker != null)
			{
				tracker.OnDbHelperCreate(this);
			}
		}

		public bool IsSelecting { get; set; }

		public bool HasBegunTransaction
		{
			get { return state.Transaction != null; }
		}

		/// <summary>
		/// The helper of the current request (of the current thread outside a request), made by
		/// the registered IDbHelperCreator on first use.
		/// </summary>
		public static DbHelper GetContextDbHelper()
		{
			HttpContext context = HttpContext.Current;
			DbHelper db = context != null ? (DbHelper)context.Items[ContextKey] : threadDbHelper;
			if (db == null)
			{
				IDbHelperCreator creator = Settings.DbHelperCreator;
				if (creator == null)
				{
					throw new InvalidOperationException("没有注册 IDbHelperCreator，取不到当前上下文的 DbHelper");
				}
				db = creator.CreateDbHelper();
				if (context != null)
				{
					context.Items[ContextKey] = db;
				}
				else
				{
					threadDbHelper = db;
				}
			}
			return db;
		}

		public static ulong NewCuid()
		{
			return Cuid.NewCuid();
		}

		#region 参数

		public void AddParameter(string parameterName, object value)
		{
			if (!parameterName.StartsWith("@") && !parameterName.StartsWith("?"))
			{
				parameterName = "@" + parameterName;
			}
			parameters.Add(new MySqlParameter(parameterName, value ?? DBNull.Value));
		}

		/// <summary>
		/// Binds "%value%" for LIKE, with the value's own %, _ and \ taken literally.
		/// </summary>
		public void AddLikeParameter(string parameterName, string value)
		{
			string escaped = (value ?? string.Empty).Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
			AddParameter(parameterName, "%" + escaped + "%");
		}

		private void AddParameters(IDictionary<string, object> paramValues)
		{
			if (paramValues != null)
			{
				foreach (KeyValuePair<string, object> pair in paramValues)
				{
					AddParameter(pair.Key, pair.Value);
				}
			}
		}

		#endregion

		#region 执行

		public DataTable ExecuteSQL(string sql)
		{
			return Execute(sql, false, command =>
			{
				DataTable table = new DataTable();
				new MySqlDataAdapter(command).Fill(table);
				if (fieldNameToLower)
				{
					foreach (DataColumn column in table.Columns)
					{
						column.ColumnName = column.ColumnName.ToLower();
					}
				}
				return table;
			});
		}

		public DataTable ExecuteSQL(string sql, IDictionary<string, object> paramValues)
		{
			AddParameters(paramValues);
			return ExecuteSQL(sql);
		}

		public int ExecuteNonQuerySQL(string sql)
		{
			return Execute(sql, true, command => command.ExecuteNonQuery());
		}

		public IHashObjectList Select(string sql)
		{
			return DataTableToObjectList(ExecuteSQL(sql));
		}

		public IHashObjectList Select(string sql, IHashObject paramValues)
		{
			return DataTableToObjectList(ExecuteSQL(sql, paramValues));
		}

		/// <summary>
		/// Null when the query gives no row.
		/// </summary>
		public IHashObject SelectFirstRow(string sql)
		{
			return DataTableFirstRowToObject(ExecuteSQL(sql));
		}

		/// <summary>
		/// Inserts the record's values of the given fields.
		/// </summary>
		public void Insert(string tableName, string[] fieldNames, IHashObject record)
		{
			AddRecordParameters(fieldNames, record);
			ExecuteNonQuerySQL(SqlHelper.BuildInsertSql(tableName, fieldNames));
		}

		/// <summary>
		/// Updates the row whose key, the first field, has the record's key value.
		/// </summary>
		public void Update(string tableName, string[] fieldNames, IHashObject record)
		{
			AddRecordParameters(fieldNames, record);
			ExecuteNonQuerySQL(SqlHelper.BuildUpdateSql(tableName, new string[] { fieldNames[0] }, fieldNames));
		}

		public void Delete(string tableName, string keyFieldName, object keyValue)
		{
			AddParameter(keyFieldName, keyValue);
			ExecuteNonQuerySQL(string.Format("delete from {0} where {1}=@{1}", tableName, keyFieldName));
		}

		private void AddRecordParameters(string[] fieldNames, IHashObject record)
		{
			foreach (string field in fieldNames)
			{
				AddParameter(field, record[field]);
			}
		}

		/// <summary>
		/// Runs one statement with the pending parameters. SqlLogManager's ISqlExecute sees it
		/// before and after; a failure is written to the log when the SQL log filter lets it.
		/// </summary>
		private T Execute<T>(string sql, bool isWrite, Func<MySqlCommand, T> run)
		{
			if (isWrite)
			{
				CheckWritable();
			}
			MySqlParameter[] commandParameters = parameters.ToArray();
			parameters.Clear();
			MySqlConnection connection = Open();
			StringBuilder paramsText = new StringBuilder();
			MySqlCommand command = new MySqlCommand(sql, connection, state.Transaction);
			foreach (MySqlParameter parameter in commandParameters)
			{
				command.Parameters.Add(parameter);
				paramsText.Append(paramsText.Length == 0 ? "" : ",").Append(parameter.ParameterName).Append('=').Append(parameter.Value);
			}
			SqlExecuteItem item = SqlLogManager.HasSqlExecute() ? new SqlExecuteItem(sql, connection) : null;
			Stopwatch stopwatch = Stopwatch.StartNew();
			try
			{
				if (item != null)
				{
					SqlLogManager.GetSqlExcute().Check(item);
				}
				if (LogQueue.LogModuleStarted)
				{
					SqlLogManager.LogMySqlConnection(connection, DateTime.Now, sql, paramsText.ToString());
				}
				T result = run(command);
				if (item != null)
				{
					item.Status = true;
				}
				return result;
			}
			catch (Exception ex)
			{
				if (item != null)
				{
					item.Exception = ex;
				}
				if (SqlLogManager.CanWrittenSqlLog(sql, connection.Database))
				{
					SqlLogManager.WriteLogItemToFile("SQL执行出错：" + ex.Message, new SqlLogItem
					{
						DateTime = DateTime.Now,
						Sql = sql,
						Params = paramsText.ToString(),
						ExecuteElapsedMilliseconds = stopwatch.ElapsedMilliseconds,
						Error = ex.Message,
						Stack = ex.StackTrace
					});
				}
				throw;
			}
			finally
			{
				command.Parameters.Clear();
				if (item != null)
				{
					item.ElapsedMilliseconds = stopwatch.ElapsedMilliseconds;
					SqlLogManager.GetSqlExcute().After(item);
				}
				if (state.Transaction == null)
				{
					Close();
				}
			}
		}

		private void CheckWritable()
		{
			if (IsSelecting)
			{
				throw new InvalidOperationException("此 DbHelper 只用于查询（IsSelecting），不能修改数据");
			}
		}

		private MySqlConnection Open()
		{
			if (state.Connection == null)
			{
				MySqlConnection connection = new MySqlConnection(state.ConnectionString);
				connection.Open();
				state.Connection = connection;
			}
			return state.Connection;
		}

		private void Close()
		{
			if (state.Connection != null)
			{
				state.Connection.Dispose();
				state.Connection = null;
			}
		}

		#endregion

		#region 事务

		public void BeginTransaction()
		{
			CheckWritable();
			if (state.Transaction != null)
			{
				throw new InvalidOperationException("事务已经开始");
			}
			state.Transaction = Open().BeginTransaction();
		}

		public void CommitTransaction()
		{
			EndTransaction(true);
		}

		public void RollbackTransaction()
		{
			EndTransaction(false);
		}

		private void EndTransaction(bool commit)
		{
			MySqlTransaction transaction = state.Transaction;
			if (transaction == null)
			{
				throw new InvalidOperationException("没有开始事务");
			}
			state.Transaction = null;
			try
			{
				if (commit)
				{
					transaction.Commit();
				}
				else
				{
					transaction.Rollback();
				}
			}
			finally
			{
				transaction.Dispose();
				Close();
			}
		}

		#endregion

		/// <summary>
		/// Rolls back a transaction still open and closes the connection.
		/// </summary>
		public void Dispose()
		{
			if (state.Transaction != null)
			{
				RollbackTransaction();
			}
			Close();
			IDbHelperThreadUsageTracker tracker = Settings.DbHelperThreadUsageTracker;
			if (tracker != null)
			{
				tracker.OnDbHelperDispose(this);
			}
		}

		#region DataTable 转换

		/// <summary>
		/// A new HashObject of the row's values by column name; DBNull becomes null.
		/// </summary>
		public static IHashObject DataRowToObject(DataRow row)
		{
			return RowToHashObject(row);
		}

		private static HashObject RowToHashObject(DataRow row)
		{
			HashObject item = new HashObject();
			foreach (DataColumn column in row.Table.Columns)
			{
				object value = row[column];
				item[column.ColumnName] = value == DBNull.Value ? null : value;
			}
			return item;
		}

		/// <summary>
		/// Null when the table has no row.
		/// </summary>
		public static IHashObject DataTableFirstRowToObject(DataTable table)
		{
			return table.Rows.Count == 0 ? null : DataRowToObject(table.Rows[0]);
		}

		public static IHashObjectList DataTableToObjectList(DataTable table)
		{
			return DataTableToObjectList(table, 0, -1);
		}

		/// <summary>
		/// The rows of the table's DefaultView (so its RowFilter and Sort apply) from first, count
		/// of them or all the rest for a negative count.
		/// </summary>
		public static IHashObjectList DataTableToObjectList(DataTable table, int first, int count)
		{
			HashObjectList list = new HashObjectList();
			DataView view = table.DefaultView;
			int end = GetEnd(view, first, count);
			for (int i = first; i < end; i++)
			{
				list.Add(RowToHashObject(view[i].Row));
			}
			return list;
		}

		/// <summary>
		/// The client grid's form of the DefaultView rows from first (count of them, or all the
		/// rest for a negative count): column names, sizes and types, and each row's values.
		/// </summary>
		public static _ScriptDbItemList DataTableToItemList(DataTable table, int first, int count)
		{
			int columnCount = table.Columns.Count;
			_ScriptDbItemList list = new _ScriptDbItemList
			{
				fields = new string[columnCount],
				fieldSizes = new int[columnCount],
				fieldTypes = new int[columnCount]
			};
			for (int i = 0; i < columnCount; i++)
			{
				DataColumn column = table.Columns[i];
				list.fields[i] = column.ColumnName;
				list.fieldSizes[i] = GetFieldSize(column.MaxLength);
				list.fieldTypes[i] = (int)GetFieldType(column.DataType);
			}
			DataView view = table.DefaultView;
			int end = GetEnd(view, first, count);
			list.rows = new object[Math.Max(end - first, 0)];
			for (int i = first; i < end; i++)
			{
				list.rows[i - first] = view[i].Row.ItemArray;
			}
			return list;
		}

		private static int GetEnd(DataView view, int first, int count)
		{
			return count < 0 ? view.Count : Math.Min(view.Count, first + count);
		}

		/// <summary>
		/// A column's MaxLength, 0 for a column without one (MaxLength -1).
		/// </summary>
		public static int GetFieldSize(int maxLength)
		{
			return maxLength > 0 ? maxLength : 0;
		}

		public static DataType GetFieldType(Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.String:
				case TypeCode.Char:
					return DataType.String;
				case TypeCode.DateTime:
					return DataType.DateTime;
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return DataType.Number;
				default:
					return type == typeof(Guid) ? DataType.String : DataType.Unknown;
			}
		}

		#endregion
	}
}
