/*
 * Provides static database access for the whole application through one SqlSugarScope. The master
 * configuration database is registered under ConfigId -1, with a connection string built at type
 * initialisation from IDbMasterProvider. Each login account's business database is registered
 * lazily under its AccountID the first time BizDb is read, together with SQL logging hooks. Almost
 * every CRUD helper is a thin pass-through to BizDb, so it always runs against the current session
 * user's account database. The internal and private ADO.NET helpers open their own SqlConnection
 * and bypass SqlSugar entirely.
 */
using Ac.Core.Db;
using Ac.Core.Db.DbMasterProvider;
using Ac.Core.ExceptionEx;
using Ac.Model.System;
using Galbenia;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using DbType = SqlSugar.DbType;

namespace System
{
    /// <summary>
    /// 基于Squgar的数据库操作类
    /// </summary>
    public class DbManger
    {
        /// <summary>
        /// 默认数据连接字符串为主配置用户库
        /// </summary>
        static SqlSugarScope Db = new SqlSugarScope(new ConnectionConfig()
        {
            ConfigId = -1,
            DbType = DbType.SqlServer,
            ConnectionString = GetMasterDbConnectionString(),
            IsAutoCloseConnection = true
        },
             db =>
             {

             });

        /// <summary>
        /// 业务库数据库连接
        /// </summary>
        public static ISqlSugarClient BizDb
        {
            // Every read resolves the session user again; the AccountID decides which registered
            // configuration is returned, so all users of one account share a single configuration
            // and its hooks.
            get
            {
                var user = LoginUserInfo.GetUserInfo();

                // Registration, timeout and hook setup happen only on the first access for an
                // AccountID; later reads go straight to GetConnection below.
                if (!Db.IsAnyConnection(user.AccountID))
                {
                    Db.AddConnection(new ConnectionConfig()
                    {
                        ConfigId = user.AccountID,
                        ConnectionString = user.ConnectionString,
                        DbType = DbType.SqlServer,
                        IsAutoCloseConnection = true
                    });

                    //初始化连接
                    var currentDb = Db.GetConnection(user.AccountID);
                    //业务库通用设置
                    StaticConfig.EnableAllWhereIF = true;//由于业务特殊，所有where都动态隔离筛选为空，是为了代码通用性少些判断
                    // The value is in seconds, giving business SQL up to one hour. StaticConfig is
                    // process-wide, so EnableAllWhereIF set above also affects MasterDb once any
                    // account has been registered.
                    currentDb.Ado.CommandTimeOut = 3600;//sql操作执行时间

                    // The user captured here is whoever triggered the registration; the log rows
                    // take CreatorId from the user who runs the SQL.
                    currentDb.Aop.OnLogExecuted = (sql, pars) => // SQL执行后事件
                    {
                        // Returns before touching the stack trace when both database and text SQL
                        // logging are off, so disabled logging adds almost no cost per statement.
                        if (!AppSettings.AcSqlLogEnable && !AppSettings.AcSqlTxtLogEnable)
                        {
                            return;
                        }

                        var sqlStackTrace = currentDb.Ado.SqlStackTrace;
                        var myStackTraceList = sqlStackTrace.MyStackTraceList;

                        // Entry 1 of the SqlSugar stack trace list supplies the source location;
                        // if it has no file name, the FirstFileName, FirstLine and FirstMethodName
                        // values of the trace are used instead.
                        var item = myStackTraceList[1];
                        // UtilMethods.GetSqlString inlines the parameter values, so the logged
                        // statement can be run by hand. Timer holds the elapsed time in
                        // milliseconds.
                        SqlLogDb sqlLogDb = new SqlLogDb()
                        {
                            ConnectionString = user.ConnectionString,
                            TenantId = user.AccountID,
                            CreatorId = LoginUserInfo.UserID,
                            Timer = currentDb.Ado.SqlExecutionTime.TotalMilliseconds,
                            SqlStatement = UtilMethods.GetSqlString(DbType.SqlServer, sql, pars as SugarParameter[])//toSql
                        };
                        if (!string.IsNullOrEmpty(item.FileName))
                        {
                            int index = item.FileName.LastIndexOf(@"\");
                            // Keeps only the text after the last backslash: "C:\src\Foo.cs" has
                            // its last '\' at index 6, so the substring from 7 is "Foo.cs". With
                            // no backslash, index is -1 and the whole name is kept.
                            string _FileName = item.FileName.Substring(index + 1, item.FileName.Length - index - 1);
                            sqlLogDb.FileName = _FileName;
                            sqlLogDb.FirstLine = item.Line;
                            sqlLogDb.MethodName = item.MethodName;
                        }
                        else
                        {
                            var actMethodInfo = sqlStackTrace;
                            if (!string.IsNullOrEmpty(actMethodInfo.FirstFileName))
                            {
                                int index = actMethodInfo.FirstFileName.LastIndexOf(@"\");
                                string _FileName = actMethodInfo.FirstFileName.Substring(index + 1, actMethodInfo.FirstFileName.Length - index - 1);
                                sqlLogDb.FileName = _FileName;
                            }
                            sqlLogDb.FirstLine = actMethodInfo.FirstLine;
                            sqlLogDb.MethodName = actMethodInfo.FirstMethodName;
                        }

                        // The database log and the text log are decided separately. With
                        // AcSqlLogMilliSecond 500, a 320 ms statement is not written to the
                        // database but still goes to the text file when AcSqlTxtLogEnable is on.
                        if (AppSettings.AcSqlLogEnable)
                        {
                            // 未设置毫秒数或执行时间达到设定毫秒数的SQL才写入数据库
                            if (AppSettings.AcSqlLogMilliSecond == 0 || currentDb.Ado.SqlExecutionTime.TotalMilliseconds >= AppSettings.AcSqlLogMilliSecond)
                            {
                                IocManager.Resolve<ISqlLogProvider>().WriteExecuted(sqlLogDb);
                            }
                        }
                        // The text log ignores the millisecond threshold and records every
                        // executed statement.
                        if (AppSettings.AcSqlTxtLogEnable)
                        {
                            IocManager.Resolve<ISqlLogProvider>().WriteExecutedToTxt(sqlLogDb);
                        }
                    };
                    // Unlike OnLogExecuted, failed SQL is always written to the database log
                    // regardless of AcSqlLogEnable; only the text copy depends on a flag.
                    currentDb.Aop.OnError = (sqlException) =>// SQL执行发生错误事件
                    {
                        SqlLogDb sqlLogDb = new SqlLogDb()
                        {
                            ConnectionString = user.ConnectionString,
                            TenantId = user.AccountID,
                            CreatorId = LoginUserInfo.UserID,
                            ErrorMessage = sqlException.Message,
                            SqlStatement = UtilMethods.GetSqlString(DbType.SqlServer, sqlException.Sql, sqlException.Parametres as SugarParameter[])//toSql
                        };
                        var tomsg = IocManager.Resolve<ISqlLogProvider>();
                        tomsg.WriteError(sqlLogDb);
                        if (AppSettings.AcSqlTxtLogEnable)
                        {
                            tomsg.WriteErrorToTxt(sqlLogDb);
                        }
                    };
                }
                // Returns the connection registered under this AccountID, whether it was added
                // just now or by an earlier read.
                return Db.GetConnection(user.AccountID);
            }
        }

        /// <summary>
        /// 主配置库数据库连接
        /// </summary>
        public static ISqlSugarClient MasterDb
        {
            get
            {
                // ConfigId -1 is the master configuration set up with the Db field, so this never
                // depends on the logged-in user.
                return Db.GetConnection(-1);
            }
        }
        /// <summary>
        /// 获取masrer配置库连接字符串
        /// </summary>
        /// <returns></returns>
        private static string GetMasterDbConnectionString()
        {
            // Runs while the static Db field is initialised; a failure here is logged and
            // rethrown, so it surfaces as a TypeInitializationException and DbManger stays
            // unusable for the rest of the process.
            try
            {
                return ToConnectionString(IocManager.Resolve<IDbMasterProvider>().GetDbConnectionInfo());
            }
            catch (Exception ex)
            {
                LogTools.Error(ex.Message);
                throw ex;
            }
        }

        #region db扩展
        /// <summary>
        /// 插入单条数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static int Insertable<T>(T entity)
            where T : class, new()
        {
            // IgnoreColumns(true, false) leaves null-valued properties out of the INSERT so that
            // column defaults apply; the result is the number of affected rows.
            return BizDb.Insertable<T>(entity).IgnoreColumns(true, false).ExecuteCommand();
        }

        /// <summary>
        /// 插入指定列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        public static int InsertableAppointColumns<T>(T entity, Expression<Func<T, object>> columns)
            where T : class, new()
        {
            // Only the listed columns are inserted, and any of them that are null are still left
            // out by IgnoreColumns(true, false).
            return BizDb.Insertable(entity).InsertColumns(columns).IgnoreColumns(true, false).ExecuteCommand();
        }

        /// <summary>
        /// 插入忽略列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="columns"></param>
        /// <returns></returns>
        public static int InsertableIgnoreColumns<T>(T entity, Expression<Func<T, object>> columns)
            where T : class, new()
        {
            // The given columns are excluded first, then null-valued properties are dropped as
            // well.
            return BizDb.Insertable(entity).IgnoreColumns(columns).IgnoreColumns(true, false).ExecuteCommand();
        }

        /// <summary>
        /// 批量插入,可指定插入时要插入主键
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entityList">实体</param>
        /// <param name="columns">插入指定列</param>
        /// <returns></returns>
        public static int InsertableList<T>(List<T> entityList, Expression<Func<T, object>> columns = null)
            where T : class, new()
        {
            // Unlike the single-entity Insertable, null properties are inserted here as NULL;
            // passing columns limits the INSERT to those columns.
            int result = 0;
            if (columns == null)
                result = BizDb.Insertable<T>(entityList).ExecuteCommand();
            else
                result = BizDb.Insertable<T>(entityList).InsertColumns(columns).ExecuteCommand();
            return result;
        }

        /// <summary>
        /// 批量插入,可指定插入时要插入主键
        /// <para>该方法使用数据库批量拷贝插入数据sqlbulkcopy，如数据库不处于同一个数据库实例中，请使用InsertableList方法，可大幅度提高插入速度</para>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entityList">实体</param>
        /// <returns></returns>
        public static int InsertableBulk<T>(List<T> entityList)
            where T : class, new()
        {
            // Fastest().BulkCopy sends the whole list in one bulk operation and returns the count
            // it reports.
            return BizDb.Fastest<T>().BulkCopy(entityList);
        }

        /// <summary>
        /// 更新数据库数据
        /// <para>根据实体更新</para>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity">实体数据,不传数据返回0</param>
        /// <returns></returns> 
        public static int Updateable<T>(T entity)
           where T : class, new()
        {
            // SqlSugar matches the row by the entity's primary key and writes every other column,
            // including nulls.
            return BizDb.Updateable(entity).ExecuteCommand();
        }

        /// <summary>
        /// 更新数据库指定列数据，传入null或不传则更新全列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity">实体</param>
        /// <param name="columns">更新列,不传更新主键以外所有列</param>
        /// <returns></returns> 
        public static int UpdateableAppointColumns<T>(T entity, Expression<Func<T, object>> columns)
           where T : class, new()
        {
            // Only the listed columns appear in the SET clause; the WHERE clause still comes from
            // the primary key.
            return BizDb.Updateable(entity).UpdateColumns(columns).ExecuteCommand();
        }

        /// <summary>
        /// 更新数据库指定列数据，传入null或不传则更新全列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity">实体</param>
        /// <param name="columns">更新列,不传更新主键以外所有列</param>
        /// <returns></returns> 
        public static int UpdateableIgnoreColumns<T>(T entity, Expression<Func<T, object>> columns)
           where T : class, new()
        {
            // Every column except the primary key and the ignored ones is written.
            return BizDb.Updateable(entity).IgnoreColumns(columns).ExecuteCommand();
        }

        /// <summary>
        /// 批量修改，根据实体修改
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entityList">实体</param>
        /// <returns></returns>
        public static int Updateable<T>(List<T> entityList)
           where T : class, new()
        {
            // Each entity in the list is matched by its own primary key; the return value is the
            // total number of affected rows.
            return BizDb.Updateable(entityList).ExecuteCommand();
        }

        /// <summary>
        /// 批量修改,指定需要修改的列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entityList">实体</param>
        /// <param name="columns">更新列,不传更新主键以外所有列</param>
        /// <returns></returns>
        public static int UpdateableAppointColumns<T>(List<T> entityList, Expression<Func<T, object>> columns)
           where T : class, new()
        {
            return BizDb.Updateable(entityList).UpdateColumns(columns).ExecuteCommand();
        }

        /// <summary>
        /// 批量修改,指定需要修改的列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entityList">实体</param>
        /// <param name="columns">更新列,不传更新主键以外所有列</param>
        /// <returns></returns>
        public static int UpdateableIgnoreColumns<T>(List<T> entityList, Expression<Func<T, object>> columns)
           where T : class, new()
        {
            return BizDb.Updateable(entityList).IgnoreColumns(columns).ExecuteCommand();
        }

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entityList">实体</param>
        /// <returns></returns>
        public static int UpdateableBulk<T>(List<T> entityList)
           where T : class, new()
        {
            // Fastest().BulkUpdate updates the rows in bulk, matching them on primary key.
            return BizDb.Fastest<T>().BulkUpdate(entityList);
        }

        /// <summary>
        /// 更改指定数据状态
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="columns">更新对象属性</param>
        /// <param name="condition">条件</param>
        /// <returns></returns>
        public static int Updateable<T>(Expression<Func<T, T>> columns, Expression<Func<T, bool>> condition)
           where T : class, new()
        {
            // Builds one UPDATE … SET … WHERE statement from the two expressions without loading
            // any entities; for example, SetColumns(x => new T { State = 1 }) with Where(x => x.Id
            // == 5) updates only that row.
            return BizDb.Updateable<T>().SetColumns(columns).Where(condition).ExecuteCommand();
        }

        /// <summary>
        /// 新版更新方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static IUpdateable<T> Updateable<T>()
           where T : class, new()
        {
            // Returns a builder that the caller chains; nothing is executed until ExecuteCommand
            // is called on it.
            return BizDb.Updateable<T>();
        }

        /// <summary>
        /// 新版更新方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="UpdateObjs">对象集合</param>
        /// <returns></returns>
        public static IUpdateable<T> Updateables<T>(List<T> UpdateObjs)
           where T : class, new()
        {
            return BizDb.Updateable<T>(UpdateObjs);
        }

        /// <summary>
        /// 查询单位数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public static T GetModelById<T>(long id)
            where T : BaseDb
        {
            // First returns the default value, null here, when no row has the given Id.
            return BizDb.Queryable<T>().First(p => p.Id == id);
        }

        /// <summary>
        /// Gets the first.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expression">The expression.</param>
        /// <returns></returns>
        public static T GetFirst<T>(Expression<Func<T, bool>> expression)
        {
            return BizDb.Queryable<T>().Where(expression).First();
        }

        /// <summary>
        /// 查询数据包括：指定数据主键(自动过滤已删数据)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ids"></param>
        /// <returns></returns>
        public static List<T> GetList<T>(params long[] ids)
            where T : BaseDb
        {
            // The Contains call on the ids array is translated into an SQL IN list on the Id
            // column.
            return BizDb.Queryable<T>().Where(p => ids.Contains(p.Id)).ToList();
        }

        /// <summary>
        /// 查询数据(包括删除数据)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> GetList<T>()
        {
            // Returns every row of the table with no filter applied.
            return BizDb.Queryable<T>().ToList();
        }

        /// <summary>
        /// 通过表达式进行查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static List<T> GetList<T>(Expression<Func<T, bool>> expression)
        {
            return BizDb.Queryable<T>().Where(expression).ToList();
        }

        /// <summary>
        /// 通过表达式进行查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        public static List<T> GetList<T>(Expressionable<T> expression)
            where T : class, new()
        {
            // ToExpression combines the conditions collected in the Expressionable into a single
            // lambda before it is passed to Where.
            return BizDb.Queryable<T>().Where(expression.ToExpression()).ToList();
        }

        /// <summary>
        /// 新版查询方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static ISugarQueryable<T> Queryable<T>()
            where T : class, new()
        {
            return BizDb.Queryable<T>();
        }
        /// <summary>
        /// 根据Sql语句查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static ISugarQueryable<T> SqlQueryable<T>(string sql)
            where T : class, new()
        {
            // The raw SQL becomes the source of a queryable, so Where, OrderBy or paging can still
            // be chained onto it.
            return BizDb.SqlQueryable<T>(sql);
        }

        /// <summary>
        /// 按主键删除数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int Deleteable<T>(params long[] id)
            where T : class, new()
        {
            // In(id) deletes the rows whose primary key is in the array and returns the number
            // removed.
            return BizDb.Deleteable<T>().In(id).ExecuteCommand();
        }

        /// <summary>
        /// 根据实体删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity">实体数据，不传数据返回0</param>
        /// <returns></returns>
        public static int Deleteable<T>(T entity)
            where T : class, new()
        {
            return BizDb.Deleteable<T>(entity).ExecuteCommand();
        }

        /// <summary>
        /// 根据实体删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity">实体数据，不传数据返回0</param>
        /// <returns></returns>
        public static int Deleteable<T>(List<T> entityList)
            where T : class, new()
        {
            return BizDb.Deleteable<T>(entityList).ExecuteCommand();
        }

        /// <summary>
        /// 按条件删除数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="sqlWhere">条件</param>
        /// <param name="parameters">参数或条件,目前只支持一列字段</param>
        /// <returns></returns>
        public static int Deleteable(string tableName, string sqlWhere, object parameters = null)
        {
            // The name is wrapped in brackets with any "]" doubled, so "a]b" becomes "[a]]b]";
            // sqlWhere itself is inserted as written, and only the parameters are bound.
            tableName = string.Format("[{0}]", tableName == null ? null : tableName.Replace("]", "]]"));
            return BizDb.Deleteable<object>().AS(tableName).Where(sqlWhere, parameters).ExecuteCommand();
        }

        /// <summary>
        /// 按条件删除数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="whereString">条件</param>
        /// <param name="parameters">参数。参数化用，不参数化请设null，sql，DbType类型SqlServer是参数成员为：SqlParameter[] ,如果是内部sql就是为string</param>
        /// <returns></returns>
        public static int Deleteable(string tableName, string whereString, params SugarParameter[] parameters)
        {
            // Same quoting as the overload above; the SugarParameter array is bound to the names
            // used in whereString.
            tableName = string.Format("[{0}]", tableName == null ? null : tableName.Replace("]", "]]"));
            return BizDb.Deleteable<object>().AS(tableName).Where(whereString, parameters).ExecuteCommand();
        }

        /// <summary>
        /// 删除条件自定义
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="expression">查询条件</param>
        /// <returns></returns>
        public static int Deleteable<T>(Expression<Func<T, bool>> expression)
             where T : class, new()
        {
            return BizDb.Deleteable<T>().Where(expression).ExecuteCommand();
        }

        /// <summary>
        /// 新版删除方法
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static IDeleteable<T> Deleteable<T>()
            where T : class, new()
        {
            return BizDb.Deleteable<T>();
        }

        /// <summary>
        /// 清空数据库数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static bool TruncateTable<T>()
            where T : class, new()
        {
            // TruncateTable clears the whole table of the current account database, not only rows
            // matching a condition.
            return BizDb.DbMaintenance.TruncateTable<T>();
        }

        /// <summary>
        /// 清空数据库数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        public static bool TruncateTable(string tableName)
        {
            return BizDb.DbMaintenance.TruncateTable(tableName);
        }
        #endregion

        #region ADO方法

        /// <summary>
        /// Exposes the raw ADO object of the current account's business connection, which DbSqlFun
        /// uses to run SQL that returns a single value.
        /// </summary>
        public static IAdo Ado
        {
            get
            {
                return BizDb.Ado;
            }
        }

        #endregion

        #region ADO.net方法

        /// <summary>
        /// Uses the given connection string rather than the session user's. A SqlException is
        /// logged and turned into a return value of 0, so a caller cannot tell a failure from zero
        /// affected rows; other exception types propagate. The using blocks dispose the connection
        /// and command on every path.
        /// </summary>
        internal static int ExecuteNonQuery(string connectionString, string commandText, params SqlParameter[] par)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand(commandText, conn))
                {
                    try
                    {
                        if (conn.State != ConnectionState.Open)
                            conn.Open();
                        if (par != null)
                            cmd.Parameters.AddRange(par);

                        int returnCount = cmd.ExecuteNonQuery();
                        if (conn.State != ConnectionState.Closed)
                            conn.Close();
                        return returnCount;
                    }
                    catch (SqlException ex)
                    {
                        LogTools.Error(ex.Message);
                        if (conn.State != ConnectionState.Closed)
                            conn.Close();
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Runs on the current session user's connection string; a SqlException is logged and the
        /// method returns null instead of a table.
        /// </summary>
        private static DataTable GetDataTable(string commandText, params SqlParameter[] par)
        {
            using (SqlConnection conn = new SqlConnection(LoginUserInfo.GetUserInfo().ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(commandText, conn))
                {
                    try
                    {
                        if (conn.State != ConnectionState.Open)
                            conn.Open();
                        if (par != null)
                            cmd.Parameters.AddRange(par);

                        DataTable table = new DataTable();
                        SqlDataAdapter dataAdapter = new SqlDataAdapter(cmd);
                        dataAdapter.Fill(table);
                        if (conn.State != ConnectionState.Closed)
                            conn.Close();
                        return table;
                    }
                    catch (SqlException ex)
                    {
                        if (conn.State != ConnectionState.Closed)
                            conn.Close();
                        LogTools.Error(ex.Message);
                    }
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 将有参数的sql转化为正常可执行的sql
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="pars"></param>
        /// <returns></returns>
        static string ToSql(string sql, SugarParameter[] pars)
        {
            // Substitutes parameter values into the SQL text in array order: string and DateTime
            // values are quoted, so @name = Tom becomes 'Tom' while @age = 5 becomes 5, and a null
            // value is replaced with empty text.
            foreach (var par in pars)
            {
                if (par.DbType == System.Data.DbType.String || par.DbType == System.Data.DbType.DateTime)
                {
                    sql = sql.Replace(string.Format("{0}", par.ParameterName), par.Value != null ? string.Format("'{0}'", par.Value.ToString()) : string.Empty);
                }
                else
                {
                    sql = sql.Replace(par.ParameterName, par.Value != null ? par.Value.ToString() : string.Empty);
                }
            }
            return sql;
        }

        /// <summary>
        /// 根据数据库连接对象生成连接字符串
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static string ToConnectionString(DbConnectionModel model)
        {
            // Builds an SQL Server connection string with SQL login credentials; for Server "db01"
            // and Name "Ac" it yields "Data Source=db01;…;Initial Catalog=Ac;…".
            return string.Format("Data Source={0};User ID={1};Password={2};Initial Catalog={3};Persist Security Info=False;",
                model.Server, model.UserName, model.Password, model.Name);
        }
    }
}
