/*
 * Implements IORMContext on top of one SqlSugarClient set up for SQL Server. Connection
 * properties, Open, Close and the transaction calls all delegate to the client or its cached Ado
 * object, so the transaction is held inside SqlSugar and not in a field here. SqlSugar's entity
 * and property mapping hooks are forwarded to SqlSugarEntityService. Dispose closes the client,
 * disposes it and sets it to null, so it must be the last call made on the instance.
 */
using System.Data.SqlClient;
using System;
using System.Data;
using SqlSugar;

namespace JalviTec.ORM
{
    public class SqlSugarContext : IORMContext
    {
        public IORMContextConfiguration Configuration { get; set; }


        internal IAdo Ado { get; private set; }
        internal ISqlSugarClient SqlSugarClient { get; private set; }
        public SqlSugarContext(string connectionString, IORMContextConfiguration config = null)
        {
            Configuration = config;
            // IsAutoCloseConnection is set, so SqlSugar opens and closes the connection around
            // each operation rather than keeping it open.
            var connectionConfig = new ConnectionConfig()
            {
                ConnectionString = connectionString,
                IsAutoCloseConnection = true,
                DbType = SqlSugar.DbType.SqlServer,
                ConfigureExternalServices = new ConfigureExternalServices()
                {
                    EntityService = (property, column) => //属性或字段配置
                    {
                        // SqlSugar calls this hook for each mapped property, and the column
                        // settings come from SqlSugarEntityService.
                        SqlSugarEntityService.DoPropertyInfoService(property, column);
                    },
                    EntityNameService = (type, entity) => //类型或表名配置
                    {
                        SqlSugarEntityService.DoEntityNameService(type, entity);
                    }
                },
            };
            SqlSugarClient = new SqlSugarClient(connectionConfig, db =>
            {
                db.Aop.OnLogExecuted = (sql, pars) => //执行后事件
                {

                };
            });
            // Cached once. Transaction, State and the transaction methods all go through this same
            // Ado, so settings the extensions make on it persist for later calls.
            Ado = SqlSugarClient.Ado;
        }


        public IDbTransaction Transaction { get => Ado.Transaction; }

        /// <summary>
        /// The explicit IDbConnection setter changes the client's configured connection string; the
        /// public ConnectionString property is read-only.
        /// </summary>
        string IDbConnection.ConnectionString { get => SqlSugarClient.CurrentConnectionConfig.ConnectionString; set => SqlSugarClient.CurrentConnectionConfig.ConnectionString = value; }

        public string ConnectionString => SqlSugarClient.CurrentConnectionConfig.ConnectionString;

        public string Database => Ado.Connection.Database;

        public ConnectionState State => Ado.Connection.State;

        public int ConnectionTimeout => Ado.Connection.ConnectionTimeout;

        public void ChangeDatabase(string databaseName)
        {
            Ado.Connection.ChangeDatabase(databaseName);
        }

        public IDbCommand CreateCommand()
        {
            var cmd = Ado.Connection.CreateCommand();
            var timeout = Configuration?.DefaultCommandTimeout ?? 0;
            // The timeout is applied only when it is positive, the same rule the configuration
            // uses elsewhere.
            if (timeout > 0) { cmd.CommandTimeout = timeout; }
            return cmd;
        }

        public void Open()
        {
            SqlSugarClient.Open();
        }

        public void Close()
        {
            SqlSugarClient.Close();
        }

        public IDbTransaction BeginTransaction()
        {
            // SqlSugar holds the started transaction, so the returned object is the same one the
            // Transaction property exposes.
            Ado.BeginTran();
            return Ado.Transaction;
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            Ado.BeginTran(il);
            return Ado.Transaction;
        }

        public bool HasBeginTransaction()
        {
            // Reports any transaction the Ado holds, including one assigned from outside through
            // the extensions' transaction arguments.
            return Ado.Transaction != null;
        }


        public virtual void Rollback()
        {
            Ado.RollbackTran();
        }

        public virtual void Commit()
        {
            Ado.CommitTran();
        }



        /// <summary>
        /// Close runs before disposal. SqlSugarClient is null afterwards, so members that use it
        /// can't be called again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Close();
                SqlSugarClient.Dispose();
                SqlSugarClient = null;
            }
        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
    }

  


}
