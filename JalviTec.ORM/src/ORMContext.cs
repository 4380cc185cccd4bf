/*
 * Wraps one IDbConnection as an IORMContext and tracks at most one transaction at a time.
 * BeginTransaction opens the connection if needed and stores the transaction. Commit and Rollback
 * finish it and clear the slot so another can begin. Close rolls back any pending transaction
 * before closing, and every change to the transaction slot runs under one private lock.
 */
using System.Data.SqlClient;
using System;
using System.Data;

namespace JalviTec.ORM
{
    /// <summary>
    /// The Obsolete attribute has its error flag set, so any code that references this type fails
    /// to compile; the message points to SqlSugarContext.
    /// </summary>
    [Obsolete("当前版本已经更换为SqlSugarContext,将于后续版本移除此类",true)]
    public class ORMContext : IORMContext
    {
        public IORMContextConfiguration Configuration { get; set; }

        private IDbConnection Connection { get; }


        public ORMContext(string connectionString, IORMContextConfiguration config = null)
            : this(new SqlConnection(connectionString), config)
        {

        }
        /// <summary>
        /// Guards the Transaction slot so that BeginTransaction, Commit, Rollback and Close don't
        /// interleave on the same instance.
        /// </summary>
        private object _syncObject = new object();

        public ORMContext(IDbConnection dbConnection, IORMContextConfiguration config = null)
        {
            // The string constructor chains here with a new SqlConnection, so only a null passed
            // in directly reaches this check.
            if (dbConnection == null)
            {
                throw new NullReferenceException("dbConnection");
            }
            Connection = dbConnection;
            Configuration = config;
        }

        public IDbTransaction Transaction { get; private set; }

        public string ConnectionString { get => Connection.ConnectionString; set => Connection.ConnectionString = value; }

        public string Database => Connection.Database;

        public ConnectionState State => Connection.State;

        public int ConnectionTimeout => Connection.ConnectionTimeout;

        public void ChangeDatabase(string databaseName)
        {
            Connection.ChangeDatabase(databaseName);
        }

        public IDbCommand CreateCommand()
        {
            var cmd = Connection.CreateCommand();
            // A missing configuration or a timeout of zero or less leaves the provider's default
            // in place; for example, 30 sets 30 seconds and 0 changes nothing.
            var timeout = Configuration?.DefaultCommandTimeout ?? 0;
            if (timeout > 0) { cmd.CommandTimeout = timeout; }
            return cmd;
        }

        public void Open()
        {
            // Open does nothing when the state is already Open.
            if (Connection.State != ConnectionState.Open)
            {
                Connection.Open();
            }
        }

        public void Close()
        {
            lock (_syncObject)
            {
                // Rolling back first means a pending transaction is never kept across a close.
                // Rollback takes the same lock again, which works because C# locks are reentrant.
                Rollback();
                if (Connection.State == ConnectionState.Open)
                {
                    Connection.Close();
                }
            }
        }

        public IDbTransaction BeginTransaction()
        {
            return BeginTransaction(IsolationLevel.ReadCommitted);
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            lock (_syncObject)
            {
                // Only one transaction per context: a second begin throws until Commit or Rollback
                // clears the slot.
                if (Transaction != null)
                    throw new NotSupportedException("当前连接已经存在事务!");
                Open();
                // Opens the connection first, because a transaction needs an open connection.
                return Transaction = Connection.BeginTransaction(il);
            }
        }

        public bool HasBeginTransaction()
        {
            return Transaction != null;
        }


        public virtual void Rollback()
        {
            lock (_syncObject)
            {
                if (Transaction != null)
                {
                    Transaction.Rollback();
                    // Clearing the slot lets a new transaction begin and makes HasBeginTransaction
                    // report false.
                    Transaction = null;
                }
            }
        }

        public virtual void Commit()
        {
            lock (_syncObject)
            {
                if (Transaction != null)
                {
                    Transaction.Commit();
                    Transaction = null;
                }
            }
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                Connection.Dispose();
            }
        }

        ~ORMContext()
        {
            // Runs only when Dispose was never called, because Dispose suppresses finalization.
            Dispose(true);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
    }


    public class ORMContextConfiguration : IORMContextConfiguration
    {
        public ORMContextConfiguration()
        {

        }

        public int DefaultCommandTimeout { get; set; }

        public AopEvents AopEvents { get; set; }
    }
}
