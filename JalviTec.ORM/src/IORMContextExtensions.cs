/*
 * Extends IORMContext with query, command, stored-procedure and CRUD helpers, and hands each call
 * to one of two libraries. Dapper is reached by casting the context to IDbConnection. SqlSugar is
 * reached through the Ado, Client and Set helpers, which receive the command type, transaction and
 * timeout. Caller parameters arrive as a plain object and are converted with ToDapperParameters or
 * ToSugarParameters to suit the library in use. Reader results are copied into DataTable objects
 * by two private helpers, and the Deleteable, Insertable, Updateable and Queryable factories wrap
 * the context in builder objects that run later. The class holds no state: every transaction and
 * timeout is passed in per call.
 */
using Dapper;
using SqlSugar;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System;

namespace JalviTec.ORM
{
    using JalviTec.ORM.DapperExtensions;
    using JalviTec.ORM.Common;
    using JalviTec.ORM.SqlSugarExs;
    public static class IORMContextExtensions
    {
        /// <summary>
        /// 帮助Datareader 转list
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static List<T> AsList<T>(this IEnumerable<T> source)
        {
            // Always builds a new List by enumerating source, so a lazy sequence is evaluated here
            // and a list argument is copied rather than returned as is.
            return source.ToList<T>();
        }

        /// <summary>
        /// Runs through Dapper and returns a live reader that the caller owns and must close or
        /// dispose; the context must implement IDbConnection or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static IDataReader QueryDataReader(this IORMContext dbContext, string sql, object param = null, IDbTransaction dbTransaction = null, int? timeout = null, CommandType mandType = CommandType.Text)
        {
            IDataReader dataReader = ((IDbConnection)dbContext).ExecuteReader(sql, param.ToDapperParameters(),  dbTransaction, timeout, mandType);
            return dataReader;
        }


        /// <summary>
        /// 执行返回单个值的查询,不成功返回默认值
        /// </summary>
        /// <param name="cnn"></param>
        /// <param name="defaultValue"></param>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="dbTransaction"></param>
        /// <param name="timeout"></param>
        /// <param name="mandType">命令类型</param>
        /// <returns></returns>
        public static T ExecuteSingle<T>(this IORMContext cnn, T defaultValue, string sql, object param = null, IDbTransaction dbTransaction = null, int? timeout = null, CommandType mandType = CommandType.Text)
        {
            // Declared as object so the null test below works for any T; value-type results arrive
            // boxed.
            object rst;
            // Any exception from ExecuteScalar is caught and turned into defaultValue, whether it
            // is a SQL error, a timeout or a failed conversion. For example, ExecuteSingle(0, sql)
            // yields 0 both when the query fails and when it legitimately returns 0.
            try
            {
                rst = cnn.ExecuteScalar<T>(sql, param, dbTransaction, timeout, mandType);
                // Only reference or nullable T can yield null here; a non-nullable value type
                // arrives boxed and goes straight to the cast below.
                if (rst == null) return defaultValue;
            }
            catch
            {
                return defaultValue;
            }
            return (T)rst;
        }

      
        /// <summary>
        /// 执行返回单个值的查询
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="transaction"></param>
        /// <param name="commandTimeout"></param>
        /// <param name="commandType"></param>
        /// <returns></returns>
        public static T ExecuteScalar<T>(this IORMContext dbContext, string sql, object param = null, IDbTransaction transaction = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            // SqlSugar's GetScalar reads the first column of the first row, and ToPrimitiveType
            // then converts that raw object to T.
            var rst = dbContext.Ado(commandType,transaction,commandTimeout)
                .GetScalar(sql, param.ToSugarParameters());
            return rst.ToPrimitiveType<T>();
        }
        public static int Execute(this IORMContext dbContext, string sql, object param = null, IDbTransaction transaction = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            // Dapper's Execute, returning the affected-row count that the provider reports.
            return ((IDbConnection)dbContext).Execute(sql, param.ToDapperParameters(),transaction,commandTimeout, commandType);
        }
         
        public static int ExecuteCommandWithGo(this IORMContext dbContext, string sql, object param = null, IDbTransaction transaction = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            var ado = dbContext.Ado(commandType, transaction, commandTimeout);
            // The SQL and parameters pass through the Interceptor of a CommandDefinition built on
            // this Ado, and only the Sql and Parameters it produces are run. Any rewriting it does
            // therefore takes effect before SqlSugar splits the script at its GO separators.
            var cmdDef = new CommandDefinition(ado).Interceptor(sql,param,commandType);
            return ado.ExecuteCommandWithGo(cmdDef.Sql, cmdDef.Parameters.ToArray());
        }
        public static IEnumerable<dynamic> Query(this IORMContext dbContext, string sql, object param = null, IDbTransaction transaction = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            // buffered is passed as true, so Dapper reads every row into memory before returning
            // and the rows stay usable after the reader closes.
            return ((IDbConnection)dbContext).Query(sql, param.ToDapperParameters(), transaction, true, commandTimeout, commandType);
        }
        public static IEnumerable<T> Query<T>(this IORMContext dbContext, string sql, object param = null, IDbTransaction transaction = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            // Same buffered Dapper path as the dynamic overload, with columns mapped onto T by
            // name.
            return ((IDbConnection)dbContext).Query<T>(sql,param.ToDapperParameters(),transaction,true, commandTimeout, commandType);
        }
        public static T QuerySingle<T>(this IORMContext dbContext, string sql, object param = null, IDbTransaction transaction = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            var ado = dbContext.Ado(commandType, transaction, commandTimeout);
            // Goes through SqlSugar instead of Dapper, which is why the parameters are converted
            // with ToSugarParameters here.
            return ado.SqlQuerySingle<T>(sql,param.ToSugarParameters());
        }
        public static T QueryFirstOrDefault<T>(this IORMContext dbContext, string sql, object param = null, IDbTransaction transaction = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            // Built on the buffered Query<T>, so every matching row is loaded before the first is
            // taken; an empty result gives default(T).
            return dbContext.Query<T>(sql, param, transaction, commandTimeout, commandType).FirstOrDefault();
        }
        public static Object QueryFirstOrDefault(this IORMContext dbContext, string sql, object param = null, IDbTransaction transaction = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            // Dynamic counterpart of the method above; returns the first dynamic row, or null when
            // no row comes back.
            return dbContext.Query(sql, param, transaction, commandTimeout, commandType).FirstOrDefault();
        }

        /// <summary>
        /// 执行存储过程返回第一个return 数值
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="procedureName"></param>
        /// <param name="param"></param>
        /// <param name="dbTransaction"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static int ExecuteReturnValueProcedure(this IORMContext dbContext, string procedureName, SqlParameters param = null, IDbTransaction dbTransaction = null, int? timeout = null)
        {
            // When the caller supplies a SqlParameters instance, the return-value parameter is
            // added to that same instance, so this call changes the caller's collection.
            var para = param ?? new SqlParameters();
            // A ReturnValue parameter of type Int32 receives the integer given by the procedure's
            // RETURN statement, not a result set or a row count.
            para.Add("@exec_returnValue", null, System.Data.DbType.Int32, ParameterDirection.ReturnValue);
            var ado = dbContext.Ado(CommandType.StoredProcedure, dbTransaction, timeout);
            // The affected-row count from ExecuteCommand is discarded; only the return value is
            // wanted.
            ado.ExecuteCommand(procedureName, para.GetSugarParameters());
            // Read back from para after the command has run, using the same name that was added
            // above.
            return para.Get<int>("@exec_returnValue");
            
        }
        /// <summary>
        /// 执行存储过程返回行数
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="procedureName"></param>
        /// <param name="param"></param>
        /// <param name="dbTransaction"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public static int ExecuteNonQueryProcedure(this IORMContext dbContext, string procedureName, object param = null, IDbTransaction dbTransaction = null, int? timeout = null)
        {
            var ado = dbContext.Ado(CommandType.StoredProcedure, dbTransaction, timeout);
            var parameters = param.ToSugarParameters();
            // Returns the affected-row count that ExecuteCommand reports for the procedure.
            return ado.ExecuteCommand(procedureName, parameters);
        }
        /// <summary>
        /// 执行动态sql获取多个行集
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="dbTransaction"></param>
        /// <param name="timeout"></param>
        /// <param name="mandType"></param>
        /// <param name="columnNameToLower"></param>
        /// <returns></returns>
        public static DataTable[] ExecuteProcedureEx(this IORMContext dbContext, string sql, object param = null, IDbTransaction dbTransaction = null, int? timeout = null, CommandType mandType = CommandType.Text, bool columnNameToLower = true)
        {
            IDataReader reader = null;
            try
            {
                // Starts as an empty array and is replaced once the reader has been consumed.
                var tables = new List<DataTable>().ToArray();
                var ado = dbContext.Ado(mandType, dbTransaction, timeout);
                // The reader is read to the end inside the using block, one DataTable per result
                // set, and is closed when the block ends.
                using (reader = ado.GetDataReader(sql, param.ToSugarParameters()))
                {
                    tables = IDataReaderToDataTables(reader, columnNameToLower);
                }
                // Called only after the reader is closed, because ADO.NET fills output and
                // return-value parameters of a reader command only at that point.
                ado.SetDataReaderParameters(param);
                return tables;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }
        /// <summary>
        /// 执行动态sql
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="dbTransaction"></param>
        /// <param name="timeout"></param>
        /// <param name="mandType"></param>
        /// <param name="columnNameToLower"></param>
        /// <returns></returns>
        public static DataTable QueryDataTable(this IORMContext dbContext, string sql, object param = null, IDbTransaction dbTransaction = null, int? timeout = null, CommandType mandType = CommandType.Text, bool columnNameToLower = true)
        {
            IDataReader reader = null;
            try
            {
                DataTable table = new DataTable();
                var ado = dbContext.Ado(mandType, dbTransaction, timeout);
                using (reader = ado.GetDataReader(sql, param.ToSugarParameters()))
                {
                    // Only the reader's first result set becomes the table; any further result
                    // sets are left unread. ExecuteProcedureEx returns all of them.
                    table = IDataReaderToDataTable(reader, columnNameToLower);
                }

                //设置参数值
                ado.SetDataReaderParameters(param);
                return table;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
        }
        /// <summary>
        /// Copies only the reader's current result set and leaves the reader at the end of that
        /// set, so the caller decides whether to call NextResult.
        /// </summary>
        private static DataTable IDataReaderToDataTable(IDataReader reader, bool columnNameToLower = true)
        {
            DataTable book = new DataTable();
            int fieldcount = reader.FieldCount;
            for (int i = 0; i < fieldcount; i++)
            {
                // Lowercasing makes names such as "UserId" and "USERID" both become "userid", and
                // the second Columns.Add then throws DuplicateNameException; any repeated column
                // name throws the same way.
                if (columnNameToLower)
                    book.Columns.Add(reader.GetName(i).ToLower(), reader.GetFieldType(i));
                else
                    book.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
            }
            // BeginLoadData suspends notifications, index maintenance and constraints while rows
            // are loaded; EndLoadData below restores them.
            book.BeginLoadData();
            // One buffer is reused for every row; LoadDataRow copies its values into a new row, so
            // overwriting it on the next Read does no harm.
            object[] values = new object[fieldcount];
            while (reader.Read())
            {
                reader.GetValues(values);
                // Passing true accepts changes, so each loaded row is marked Unchanged; a reader
                // with no rows yields a table that has columns but no rows.
                book.LoadDataRow(values, true);
            }
            book.EndLoadData();
            return book;
        }
        private static DataTable[] IDataReaderToDataTables(IDataReader reader, bool columnNameToLower = true)
        {
            IList<DataTable> tables = new List<DataTable>();
            try
            {
                // Reads the current result set, then advances with NextResult; a reader with a
                // single result set, even an empty one, yields a one-element array.
                while (true)
                {
                    DataTable table = IDataReaderToDataTable(reader, columnNameToLower);
                    tables.Add(table);

                    if (!reader.NextResult())
                    {
                        break;
                    }
                }

            }
            finally
            {
                // Closes the reader whether or not conversion succeeded, so the callers' later
                // close checks find it already closed.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
            // Copies the tables into a fixed array in result-set order.
            DataTable[] result = new DataTable[tables.Count];
            tables.CopyTo(result, 0);
            return result;
        }
        /// <summary>
        /// Executes the SQL and returns the first row of the result.  If there is not a row meets the select criteria, it returns null
        /// </summary>
        public static DataRow ExecuteFirstRowSQL(this IORMContext dbContext, string sql, object param = null, IDbTransaction transaction = null, int? commandTimeout = null, CommandType? commandType = null)
        {
            // GetDataTable loads the entire result, so every matching row is read before the
            // row-count check.
            var dt = dbContext.Ado(commandType, transaction, commandTimeout)
                .GetDataTable(sql, param.ToSugarParameters());
            if (dt == null) return null;
            if (dt.Rows == null) return null;
            var rows = dt.Rows.Count;
            // For example, a query returning 3 rows throws InvalidOperationException with a
            // message quoting the SQL and the count 3; 1 row returns that row and 0 rows returns
            // null.
            if (rows >= 2)
            {
                throw new InvalidOperationException(string.Format(@"执行SQL“{0}”时期待返回一行，现在返回了 {1} 行", sql, rows));
            }
            return rows > 0 ? dt.Rows[0] : null;
        }

        public static T Get<T>(this IORMContext dbContext, object id, IDbTransaction transaction = null, int? commandTimeout = null) where T : class, new()
        {
            // Set takes the timeout first and the transaction second, the reverse of the
            // Client(transaction, timeout) calls used elsewhere in this class.
            var cnn = dbContext.Set(commandTimeout,transaction).Client();
            // Only the first non-ignored primary-key column in SqlSugar's entity metadata is used,
            // so T must map at least one key column, and a composite key is matched on that column
            // alone.
            var colName = (from it in cnn.EntityMaintenance.GetEntityInfo<T>().Columns
                           where it.IsIgnore == false && it.IsPrimarykey == true
                           select it).FirstOrDefault().DbColumnName;
            List<IConditionalModel> conditionalList = new List<IConditionalModel>();
            conditionalList.Add(new ConditionalModel()
            {
                FieldName = colName,
                ConditionalType = ConditionalType.Equal,
                FieldValue = Convert.ToString((dynamic)id)
            });
            return cnn.Queryable<T>().Where(conditionalList).First();
        }
        public static IEnumerable<T> GetList<T>(this IORMContext dbContext, object predicate = null, IDbTransaction transaction = null, int? commandTimeout = null) where T : class
        {
            var client = dbContext.Client(transaction, commandTimeout);
            var queryable = client.Queryable<T>();
            // With a null predicate no Where clause is added, and every row of T's table is
            // returned.
            if (predicate is not null) {
                var param = new SqlParameters();
                // ReflectionHelper turns the predicate object into an IPredicate; GetSql writes
                // the condition text and puts its values into param, which is then converted for
                // SqlSugar's Where.
                IPredicate pre = ReflectionHelper.GetPredicate<T>(predicate);
                var sql = pre.GetSql(dbContext,param);
                queryable = queryable.Where(sql, param.ToSugarParameters());
            }
             
            // ToList runs the query here, so the returned sequence is already materialized.
            return queryable.ToList();
        }
        public static int Count<T>(this IORMContext dbContext, object predicate = null, IDbTransaction transaction = null, int? commandTimeout = null) where T : class
        {
            var client = dbContext.Client(transaction,commandTimeout);
            var queryable = client.Queryable<T>();
            if (predicate is not null)
            {
                var param = new SqlParameters();
                IPredicate pre = ReflectionHelper.GetPredicate<T>(predicate);
                var sql = pre.GetSql(dbContext, param);
                queryable = queryable.Where(sql, param.ToSugarParameters());
            }
            // Counts on the server using the same filter rules as GetList; a null predicate counts
            // all rows.
            return queryable.Count();
        }
        public static IEnumerable<TReturn> Query<TFirst, TSecond, TReturn>(this IORMContext cnn, string sql, Func<TFirst, TSecond, TReturn> map,
object param = null, IDbTransaction transaction = null,
 string splitOn = "Id", int? commandTimeout = null, CommandType? commandType = null)
        {
            // Dapper multi-mapping splits each row into TFirst and TSecond at the column named by
            // splitOn ("Id" by default), and map combines the two parts into one TReturn.
            return ((IDbConnection)cnn).Query(sql, map, param.ToDapperParameters(), transaction, true, splitOn, commandTimeout, commandType);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public static IDeleteable<T> Deleteable<T>(this IORMContext dbContext, IDbTransaction transaction = null) where T : class, new()
        {
            // Set receives null for the timeout, so only the transaction is carried into the
            // builder.
            return new SqlSugarDeleteable<T>(dbContext.Set(null, transaction));
        }
        public static bool Delete<T>(this IORMContext dbContext, T entity, IDbTransaction transaction = null, int? commandTimeout = null) where T : class, new()
        {
            // SqlSugar finds the row from the entity's primary key; the result is true when at
            // least one row was deleted.
            return dbContext.Client(transaction, commandTimeout).Deleteable<T>(entity).ExecuteCommandHasChange();
        }
        public static bool DeleteWithPrimaryKey<T>(this IORMContext dbContext, object primaryKeyValue, IDbTransaction transaction = null, int? commandTimeout = null) where T : class, new()
        {
            // The dynamic cast defers overload resolution of Deleteable to run time, so the
            // overload is picked from the actual type of primaryKeyValue.
            SqlSugar.IDeleteable<T> ideleteable = dbContext.Client(transaction, commandTimeout).Deleteable<T>((dynamic)primaryKeyValue);
            return ideleteable.ExecuteCommandHasChange();
        }

        public static bool Delete<T>(this IORMContext dbContext, object predicate, IDbTransaction transaction = null, int? commandTimeout = null) where T : class, new()
        {
            var param = new SqlParameters();
            IPredicate pre = ReflectionHelper.GetPredicate<T>(predicate);
            var sql = pre.GetSql(dbContext, param);
            // The predicate is required here; it becomes the WHERE clause, and a condition
            // matching no rows deletes nothing and returns false.
            return dbContext.Client(transaction, commandTimeout).Deleteable<T>().Where(sql, param.ToSugarParameters()).ExecuteCommandHasChange();
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public static IInsertable<T> Insertable<T>(this IORMContext dbContext, T entity, IDbTransaction transaction = null) where T : class, new()
        {
            // The single entity is wrapped in a one-element list, so the builder treats one entity
            // and many entities the same way.
            return new SqlSugarInsertable<T>(dbContext.Set(null, transaction),new List<T> { entity });
        }

        public static IInsertable<T> InsertableRange<T>(this IORMContext dbContext, IEnumerable<T> entitys, IDbTransaction transaction = null) where T : class, new()
        {
            // ToList enumerates entitys exactly once, at this point.
            return new SqlSugarInsertable<T>(dbContext.Set(null, transaction),entitys.ToList());
        }
        public static void Insert<T>(this IORMContext dbContext, IEnumerable<T> entities, IDbTransaction transaction = null, int? commandTimeout = null) where T : class, new()
        {
            var ado = dbContext.Client(transaction, commandTimeout);
            // The affected-row count from ExecuteCommand is discarded, so callers learn nothing
            // about how many rows were inserted.
            ado.Insertable(entities.ToList()).ExecuteCommand();
        }

        public static long InsertLong<T>(this IORMContext dbContext, T entity, IDbTransaction transaction = null, int? commandTimeout = null) where T : class, new()
        {
            // Returns the identity value generated for the inserted row as a long; InsertEntity
            // below returns it as an int.
            return dbContext.Client(transaction, commandTimeout).Insertable(entity).ExecuteReturnBigIdentity();
        }
        public static int InsertEntity<T>(this IORMContext dbContext, T entity, IDbTransaction transaction = null, int? commandTimeout = null) where T : class, new()
        {
            return dbContext.Client(transaction, commandTimeout).Insertable(entity).ExecuteReturnIdentity();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public static IQueryable<T> Queryable<T>(this IORMContext dbContext)
        {
            // Single-table queryable over T with no join, built directly on the context.
            return new SqlSugarQueryable<T>(dbContext);
        }

        /// <summary>
        /// Join-info form: the expression describing the joins is passed straight to the
        /// queryable's constructor.
        /// </summary>
        public static IQueryable<T, T2> Queryable<T, T2>(this IORMContext dbContext, Expression<Func<T, T2, SqlJoinInfos>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2>(dbContext, joinExpression);
        }
        /// <summary>
        /// Condition form: a new queryable is created and the bool join condition goes through its
        /// Queryable method. This form also requires T to be a class with a parameterless
        /// constructor, and both forms repeat below for three to eleven tables.
        /// </summary>
        public static IQueryable<T, T2> Queryable<T, T2>(this IORMContext dbContext,Expression<Func<T, T2, bool>> joinExpression) where T : class, new()
        {
            return new SqlSugarQueryable<T, T2>(dbContext).Queryable(joinExpression);
        }
        public static IQueryable<T, T2, T3> Queryable<T, T2, T3>(this IORMContext dbContext, Expression<Func<T, T2, T3, SqlJoinInfos>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3>(dbContext, joinExpression);
        }
        public static IQueryable<T, T2, T3> Queryable<T, T2, T3>(this IORMContext dbContext, Expression<Func<T, T2, T3, bool>> joinExpression) where T : class, new()
        {
            return new SqlSugarQueryable<T, T2, T3>(dbContext).Queryable(joinExpression);
        }
        public static IQueryable<T, T2, T3, T4> Queryable<T, T2, T3, T4>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, SqlJoinInfos>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4>(dbContext, joinExpression);
        }
        public static IQueryable<T, T2, T3, T4> Queryable<T, T2, T3, T4>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, bool>> joinExpression) where T : class, new()
        {
            return new SqlSugarQueryable<T, T2, T3, T4>(dbContext).Queryable(joinExpression);
        }
        public static IQueryable<T, T2, T3, T4, T5> Queryable<T, T2, T3, T4, T5>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, SqlJoinInfos>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5>(dbContext, joinExpression);
        }
        public static IQueryable<T, T2, T3, T4, T5> Queryable<T, T2, T3, T4, T5>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression) where T : class, new()
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5>(dbContext).Queryable(joinExpression);
        }
        public static IQueryable<T, T2, T3, T4, T5, T6> Queryable<T, T2, T3, T4, T5, T6>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, SqlJoinInfos>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6>(dbContext, joinExpression);
        }
        public static IQueryable<T, T2, T3, T4, T5, T6> Queryable<T, T2, T3, T4, T5, T6>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression) where T : class, new()
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6>(dbContext).Queryable(joinExpression);
        }
        public static IQueryable<T, T2, T3, T4, T5, T6, T7> Queryable<T, T2, T3, T4, T5, T6, T7>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, SqlJoinInfos>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7>(dbContext, joinExpression);
        }
        public static IQueryable<T, T2, T3, T4, T5, T6, T7> Queryable<T, T2, T3, T4, T5, T6, T7>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression) where T : class, new()
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7>(dbContext).Queryable(joinExpression);
        }
        public static IQueryable<T, T2, T3, T4, T5, T6, T7, T8> Queryable<T, T2, T3, T4, T5, T6, T7, T8>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, SqlJoinInfos>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8>(dbContext, joinExpression);
        }
        public static IQueryable<T, T2, T3, T4, T5, T6, T7, T8> Queryable<T, T2, T3, T4, T5, T6, T7, T8>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, bool>> joinExpression) where T : class, new()
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8>(dbContext).Queryable(joinExpression);
        }
        
        
        public static IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, SqlJoinInfos>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9>(dbContext, joinExpression);
        }
        public static IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, bool>> joinExpression) where T : class, new()
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9>(dbContext).Queryable(joinExpression);
        }
     

        public static IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, SqlJoinInfos>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>(dbContext, joinExpression);
        }
        public static IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, bool>> joinExpression) where T : class, new()
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>(dbContext).Queryable(joinExpression);
        }
        
        public static IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, SqlJoinInfos>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(dbContext, joinExpression);
        }
        /// <summary>
        /// Eleven tables is the largest number of joined types these overloads offer.
        /// </summary>
        public static IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(this IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, bool>> joinExpression) where T : class, new()
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(dbContext).Queryable(joinExpression);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public static IUpdateable<T> Updateable<T>(this IORMContext dbContext, T entity, IDbTransaction transaction = null) where T : class, new()
        {
            // The entity is wrapped in a one-element list and only the transaction is carried; the
            // timeout is null.
            return new SqlSugarUpdateable<T>(dbContext.Set(null, transaction), new List<T> { entity });
        }
        public static IUpdateable<T> UpdateableRange<T>(this IORMContext dbContext, IEnumerable<T> entitys, IDbTransaction transaction = null) where T : class, new()
        {
            // ToList enumerates entitys once and passes the list to the builder.
            return new SqlSugarUpdateable<T>(dbContext.Set(null, transaction), entitys.ToList());
        }
        public static IUpdateable<T> Updateable<T>(this IORMContext dbContext, IDbTransaction transaction = null) where T : class, new()
        {
            // Creates a builder with no entity list, carrying only the transaction.
            return new SqlSugarUpdateable<T>(dbContext.Set(null, transaction));
        }
        /// <summary>
        /// 按条件更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dbContext"></param>
        /// <param name="entity"></param>
        /// <param name="transaction"></param>
        /// <param name="pre"></param>
        /// <returns></returns>
        public static bool Update<T>(this IORMContext dbContext, T entity, IDbTransaction transaction = null, IPredicate pre = null, int? commandTimeout = null) where T : class, new()
        {
            // Without pre, SqlSugar finds the row to update from the entity's primary key.
            var update = dbContext.Client(transaction, commandTimeout).Updateable(entity);
            if (pre is not null)
            {
                var param = new SqlParameters();
                var sql = pre.GetSql(dbContext,param);
                // With pre, its SQL text and the values it placed in param become the WHERE
                // clause.
                update = update.Where(sql,param.ToSugarParameters());
            }
            return update.ExecuteCommandHasChange();
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="whereExp">查询条件</param>
        /// <param name="columns">要更新的列,为null则为实体对应的所有列，在where前防止误解 泛型参数放在对象后面</param>
        /// <returns></returns>
        public static bool Update<T>(this IORMContext dbContext, T entity, Expression<Func<T, bool>> whereExp, Expression<Func<T, object>> columns = null, IDbTransaction transaction = null, int? commandTimeout = null) where T : class, new()
        {
            var update = dbContext.Client(transaction, commandTimeout).Updateable(entity);
            if (columns is not null)
            {
                // columns limits the SET list; for example, it => new { it.Name } writes only
                // Name, and when columns is null every mapped column of entity is written.
                update = update.UpdateColumns(columns);
            }
            // whereExp is always applied, so rows are chosen by the expression; the result is true
            // when at least one row changed.
            update = update.Where(whereExp);
            return update.ExecuteCommandHasChange();

        }
    }
}
