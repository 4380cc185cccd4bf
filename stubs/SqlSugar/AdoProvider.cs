// Replaces SqlSugar's ADO layer (the package is not served): commands, transactions, parameters with
// output and return values, the Aop hooks around each command, the caller's stack, and the helpers that
// print SQL with its values and read rows into objects. Runs on System.Data.SqlClient (SQL Server).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace SqlSugar
{
    /// <summary>
    /// Runs every command on SQL Server through System.Data.SqlClient, where SqlSugar works with
    /// several database providers.
    /// </summary>
    public class SugarParameter
    {
        static readonly Dictionary<Type, System.Data.DbType> DbTypes = new Dictionary<Type, System.Data.DbType>
        {
            { typeof(string), System.Data.DbType.String }, { typeof(char), System.Data.DbType.String }, { typeof(bool), System.Data.DbType.Boolean },
            { typeof(byte), System.Data.DbType.Byte }, { typeof(short), System.Data.DbType.Int16 }, { typeof(int), System.Data.DbType.Int32 },
            { typeof(long), System.Data.DbType.Int64 }, { typeof(decimal), System.Data.DbType.Decimal }, { typeof(double), System.Data.DbType.Double },
            { typeof(float), System.Data.DbType.Single }, { typeof(DateTime), System.Data.DbType.DateTime }, { typeof(DateTimeOffset), System.Data.DbType.DateTimeOffset },
            { typeof(Guid), System.Data.DbType.Guid }, { typeof(byte[]), System.Data.DbType.Binary }, { typeof(TimeSpan), System.Data.DbType.Time }
        };

        /// <summary>The DbType follows the value's type (an enum's underlying type); null is sent as a string.</summary>
        public SugarParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
            var type = value?.GetType();
            if (type != null && type.IsEnum) type = Enum.GetUnderlyingType(type);
            DbType = type == null ? System.Data.DbType.String : DbTypes.TryGetValue(type, out var dbType) ? dbType : System.Data.DbType.Object;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
        public System.Data.DbType DbType { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public int Size { get; set; }
        public byte Precision { get; set; }
        public byte Scale { get; set; }
        /// <summary>A SqlDbType that overrides DbType, e.g. Structured for a table-valued parameter.</summary>
        public object CustomDbType { get; set; }
        public string TypeName { get; set; }
    }

    public class StackTraceInfoItem
    {
        public string FileName { get; set; }
        public int Line { get; set; }
        public string MethodName { get; set; }
    }

    /// <summary>The frames of the caller's code (not this library's or the framework's) when a command ran.</summary>
    public class StackTraceInfo
    {
        public List<StackTraceInfoItem> MyStackTraceList { get; set; }
        public string FirstFileName => MyStackTraceList.FirstOrDefault()?.FileName;
        public int FirstLine => MyStackTraceList.FirstOrDefault()?.Line ?? 0;
        public string FirstMethodName => MyStackTraceList.FirstOrDefault()?.MethodName;

        internal static StackTraceInfo Create()
        {
            var frames = new StackTrace(true).GetFrames() ?? new StackFrame[0];
            return new StackTraceInfo
            {
                MyStackTraceList = frames.Where(f => IsCallers(f.GetMethod()?.DeclaringType?.Assembly))
                    .Select(f => new StackTraceInfoItem { FileName = f.GetFileName(), Line = f.GetFileLineNumber(), MethodName = f.GetMethod().Name }).ToList()
            };
        }

        static bool IsCallers(Assembly assembly)
        {
            var name = assembly?.GetName().Name ?? "System";
            return assembly != typeof(StackTraceInfo).Assembly && name != "mscorlib" && !name.StartsWith("System") && !name.StartsWith("Microsoft.");
        }
    }

    /// <summary>
    /// Holds a subset of SqlSugar's IAdo; the library's async methods and most of its query
    /// overloads are absent.
    /// </summary>
    public interface IAdo
    {
        IDbConnection Connection { get; }
        IDbTransaction Transaction { get; set; }
        int CommandTimeOut { get; set; }
        /// <summary>The parameters of the last GetDataReader command: output values can be read once the reader is closed.</summary>
        IDataParameterCollection DataReaderParameters { get; set; }
        StackTraceInfo SqlStackTrace { get; }
        TimeSpan SqlExecutionTime { get; }
        void BeginTran();
        void BeginTran(IsolationLevel iso);
        void CommitTran();
        void RollbackTran();
        /// <summary>Runs the next command as a stored procedure.</summary>
        IAdo UseStoredProcedure();
        SugarParameter[] GetParameters(object parameters);
        object GetScalar(string sql, object parameters);
        string GetString(string sql, object parameters);
        DataTable GetDataTable(string sql, object parameters);
        IDataReader GetDataReader(string sql, object parameters);
        int ExecuteCommand(string sql, object parameters);
        int ExecuteCommand(string sql, params SugarParameter[] parameters);
        /// <summary>Runs a script batch by batch, split on lines that hold only GO.</summary>
        int ExecuteCommandWithGo(string sql, params SugarParameter[] parameters);
        T SqlQuerySingle<T>(string sql, object parameters);
    }

    class AdoProvider : IAdo, IDisposable
    {
        readonly SqlSugarClient context;
        SqlConnection connection;
        CommandType commandType = CommandType.Text;
        bool keepOpen;

        internal AdoProvider(SqlSugarClient context) { this.context = context; }

        ConnectionConfig Config => context.CurrentConnectionConfig;

        public IDbConnection Connection
        {
            get
            {
                if (connection == null) connection = new SqlConnection(Config.ConnectionString);
                else if (connection.State == ConnectionState.Closed && connection.ConnectionString != Config.ConnectionString) connection.ConnectionString = Config.ConnectionString;
                return connection;
            }
        }

        public IDbTransaction Transaction { get; set; }
        public int CommandTimeOut { get => Config.CommandTimeOut; set => Config.CommandTimeOut = value; }
        public IDataParameterCollection DataReaderParameters { get; set; }
        public StackTraceInfo SqlStackTrace { get; private set; } = new StackTraceInfo { MyStackTraceList = new List<StackTraceInfoItem>() };
        public TimeSpan SqlExecutionTime { get; private set; }

        /// <summary>Opens the connection and keeps it open until Close.</summary>
        internal void Open()
        {
            CheckOpen();
            keepOpen = true;
        }

        internal void Close()
        {
            keepOpen = false;
            if (Transaction == null) connection?.Close();
        }

        public void Dispose()
        {
            Close();
            connection?.Dispose();
        }

        void CheckOpen()
        {
            if (Connection.State != ConnectionState.Open) Connection.Open();
        }

        bool AutoCloses => Config.IsAutoCloseConnection && !keepOpen && Transaction == null;

        void AutoClose()
        {
            if (AutoCloses) connection?.Close();
        }

        /// <summary>Runs the work on a connection held open for its whole length.</summary>
        internal TResult KeepingOpen<TResult>(Func<TResult> work)
        {
            var wasKept = keepOpen;
            Open();
            try { return work(); }
            finally { if (!wasKept) Close(); }
        }

        public void BeginTran()
        {
            CheckOpen();
            Transaction = Connection.BeginTransaction();
        }

        public void BeginTran(IsolationLevel iso)
        {
            CheckOpen();
            Transaction = Connection.BeginTransaction(iso);
        }

        public void CommitTran()
        {
            if (Transaction == null) return;
            Transaction.Commit();
            Transaction = null;
            AutoClose();
        }

        public void RollbackTran()
        {
            if (Transaction == null) return;
            Transaction.Rollback();
            Transaction = null;
            AutoClose();
        }

        public IAdo UseStoredProcedure()
        {
            commandType = CommandType.StoredProcedure;
            return this;
        }

        /// <summary>Accepts SugarParameters, a dictionary, or an object whose properties become @name parameters.</summary>
        public SugarParameter[] GetParameters(object parameters)
        {
            switch (parameters)
            {
                case null: return new SugarParameter[0];
                case SugarParameter[] array: return array;
                case IEnumerable<SugarParameter> list: return list.ToArray();
                case SugarParameter one: return new[] { one };
                case IDictionary<string, object> dictionary: return dictionary.Select(pair => new SugarParameter(ParameterName(pair.Key), pair.Value)).ToArray();
                default: return parameters.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0).Select(p => new SugarParameter("@" + p.Name, p.GetValue(parameters))).ToArray();
            }
        }

        public object GetScalar(string sql, object parameters) => Scalar(sql, GetParameters(parameters));
        public string GetString(string sql, object parameters) => Convert.ToString(GetScalar(sql, parameters));
        public DataTable GetDataTable(string sql, object parameters) => Table(sql, GetParameters(parameters));
        public int ExecuteCommand(string sql, object parameters) => ExecuteCommand(sql, GetParameters(parameters));
        public int ExecuteCommand(string sql, params SugarParameter[] parameters) => Run(sql, parameters, command => command.ExecuteNonQuery());
        public T SqlQuerySingle<T>(string sql, object parameters) => SqlQuery<T>(sql, GetParameters(parameters)).FirstOrDefault();

        /// <summary>The reader closes the connection with it when the connection closes by itself.</summary>
        public IDataReader GetDataReader(string sql, object parameters)
            => Run(sql, GetParameters(parameters), command =>
            {
                DataReaderParameters = command.Parameters;
                return command.ExecuteReader(AutoCloses ? CommandBehavior.CloseConnection : CommandBehavior.Default);
            }, true);

        public int ExecuteCommandWithGo(string sql, params SugarParameter[] parameters)
        {
            var batches = Regex.Split(sql, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase).Where(b => !string.IsNullOrWhiteSpace(b)).ToList();
            return batches.Count <= 1 ? ExecuteCommand(sql, parameters) : batches.Sum(batch => ExecuteCommand(batch, parameters));
        }

        internal object Scalar(string sql, SugarParameter[] parameters) => Run(sql, parameters, command => command.ExecuteScalar());

        internal DataTable Table(string sql, SugarParameter[] parameters)
            => Run(sql, parameters, command =>
            {
                var table = new DataTable();
                new SqlDataAdapter((SqlCommand)command).Fill(table);
                return table;
            });

        internal List<T> SqlQuery<T>(string sql, SugarParameter[] parameters)
            => Run(sql, parameters, command =>
            {
                using (var reader = command.ExecuteReader()) return UtilMethods.ToList<T>(reader);
            });

        /// <summary>Raises OnLogExecuting, runs the command, copies output and return values back into the
        /// SugarParameters and raises OnLogExecuted; a failure raises OnError and is rethrown.</summary>
        TResult Run<TResult>(string sql, SugarParameter[] parameters, Func<IDbCommand, TResult> action, bool leaveOpen = false)
        {
            parameters = parameters ?? new SugarParameter[0];
            var type = commandType;
            commandType = CommandType.Text;
            var aop = Config.Aop;
            var failed = true;
            try
            {
                SqlStackTrace = StackTraceInfo.Create();
                aop.OnLogExecuting?.Invoke(sql, parameters);
                var watch = Stopwatch.StartNew();
                var command = new SqlCommand(sql) { CommandType = type, CommandTimeout = CommandTimeOut };
                foreach (var parameter in parameters) command.Parameters.Add(ToSqlParameter(parameter));
                CheckOpen();
                command.Connection = connection;
                command.Transaction = (SqlTransaction)Transaction;
                var result = action(command);
                if (!leaveOpen)
                    foreach (var parameter in parameters.Where(p => p.Direction != ParameterDirection.Input))
                        parameter.Value = command.Parameters[ParameterName(parameter.ParameterName)].Value;
                failed = false;
                SqlExecutionTime = watch.Elapsed;
                aop.OnLogExecuted?.Invoke(sql, parameters);
                return result;
            }
            catch (Exception ex)
            {
                aop.OnError?.Invoke(new SqlSugarException(ex.Message, sql, parameters, ex));
                throw;
            }
            finally
            {
                if (failed || !leaveOpen) AutoClose();
            }
        }

        static SqlParameter ToSqlParameter(SugarParameter parameter)
        {
            var result = new SqlParameter(ParameterName(parameter.ParameterName), parameter.Value ?? DBNull.Value) { Direction = parameter.Direction };
            if (parameter.CustomDbType is SqlDbType sqlDbType) result.SqlDbType = sqlDbType;
            else result.DbType = parameter.DbType;
            if (!string.IsNullOrEmpty(parameter.TypeName)) result.TypeName = parameter.TypeName;
            if (parameter.Size != 0) result.Size = parameter.Size;
            if (parameter.Precision != 0) result.Precision = parameter.Precision;
            if (parameter.Scale != 0) result.Scale = parameter.Scale;
            return result;
        }

        internal static string ParameterName(string name) => name.StartsWith("@") ? name : "@" + name.TrimStart(':', '?');
    }

    public static class UtilMethods
    {
        /// <summary>The SQL with each parameter replaced by its value as a literal, for logs.</summary>
        public static string GetSqlString(DbType dbType, string sql, SugarParameter[] pars)
        {
            // The dbType argument is ignored, so every value becomes a SQL Server literal (N'...'
            // text, 0x binary, 1 or 0 for a bool). SqlSugar instead formats the literal for the
            // database it names.
            foreach (var parameter in pars ?? new SugarParameter[0])
                sql = Regex.Replace(sql, Regex.Escape(AdoProvider.ParameterName(parameter.ParameterName)) + @"(?!\w)", match => Literal(parameter.Value), RegexOptions.IgnoreCase);
            return sql;
        }

        static string Literal(object value)
        {
            switch (value = DbValue(value))
            {
                case null: case DBNull _: return "NULL";
                case bool flag: return flag ? "1" : "0";
                case DateTime date: return "'" + date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                case byte[] bytes: return "0x" + BitConverter.ToString(bytes).Replace("-", "");
                case IConvertible number when !(value is string) && !(value is char): return Convert.ToString(number, CultureInfo.InvariantCulture);
                default: return "N'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
            }
        }

        /// <summary>[name], or [schema].[name]; a name already in brackets or a subquery is kept.</summary>
        internal static string Quote(string name) => name.Contains("[") || name.StartsWith("(") ? name : "[" + name.Replace(".", "].[") + "]";

        /// <summary>An enum as its number, as the database stores it.</summary>
        internal static object DbValue(object value) => value is Enum ? Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType())) : value;

        /// <summary>Adds the value as @name, numbered when the name is taken (names are not case sensitive).</summary>
        internal static string AddParameter(List<SugarParameter> parameters, string name, object value)
        {
            var parameterName = "@" + name;
            for (var number = parameters.Count; parameters.Any(p => string.Equals(AdoProvider.ParameterName(p.ParameterName), parameterName, StringComparison.OrdinalIgnoreCase)); number++)
                parameterName = "@" + name + number;
            parameters.Add(new SugarParameter(parameterName, DbValue(value)));
            return parameterName;
        }

        internal static object ChangeType(object value, Type type)
        {
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull) return type.IsValueType && target == type ? Activator.CreateInstance(type) : null;
            if (target.IsInstanceOfType(value)) return value;
            if (target.IsEnum) return value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, value);
            if (target == typeof(Guid)) return new Guid(value.ToString());
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>Rows as objects: a simple type takes the first column, a class or an anonymous type
        /// takes the columns whose names match its properties or constructor parameters.</summary>
        internal static List<T> ToList<T>(IDataReader reader)
        {
            var type = typeof(T);
            var result = new List<T>();
            var names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
            var simple = Nullable.GetUnderlyingType(type) ?? type;
            if (simple.IsPrimitive || simple.IsEnum || simple == typeof(string) || simple == typeof(decimal) || simple == typeof(DateTime) || simple == typeof(Guid) || simple == typeof(byte[]) || simple == typeof(object))
            {
                while (reader.Read()) result.Add((T)ChangeType(reader.GetValue(0), type));
                return result;
            }
            var constructor = type.GetConstructor(Type.EmptyTypes);
            if (constructor == null)
            {
                constructor = type.GetConstructors().First();
                var arguments = constructor.GetParameters();
                while (reader.Read())
                    result.Add((T)constructor.Invoke(arguments.Select(a => ChangeType(Read(reader, names, a.Name), a.ParameterType)).ToArray()));
                return result;
            }
            var properties = names.Select(n => type.GetProperty(n, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)).ToList();
            while (reader.Read())
            {
                var item = constructor.Invoke(null);
                for (var i = 0; i < properties.Count; i++)
                    if (properties[i]?.CanWrite == true) properties[i].SetValue(item, ChangeType(reader.GetValue(i), properties[i].PropertyType));
                result.Add((T)item);
            }
            return result;
        }

        static object Read(IDataReader reader, List<string> names, string name)
        {
            var index = names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            return index < 0 ? null : reader.GetValue(index);
        }
    }
}
