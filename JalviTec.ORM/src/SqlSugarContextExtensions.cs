/*
 * Extension helpers that reach the SqlSugar client inside an IORMContext and hand out SqlSugar
 * query, insert, update, delete and ADO objects. Timeout and transaction arguments are written
 * onto the shared Ado, so they stay in effect for later operations on the same context. The
 * helpers expect a SqlSugarContext: the one-argument Client returns null for other
 * implementations, the overload with transaction and timeout throws ORMException, and Set leaves
 * them untouched.
 */
using System.Data;
using System.Linq;

namespace JalviTec.ORM
{
    public static class SqlSugarContextExtensions
    {
        internal static SqlSugar.ISqlSugarClient Client(this IORMContext dbContext) => (dbContext as SqlSugarContext)?.SqlSugarClient;

        internal static SqlSugar.ISqlSugarClient Client(this IORMContext dbContext, IDbTransaction transaction = null, int? timeout = 0)
        {

            if (dbContext is SqlSugarContext)
            {
                var client = dbContext.Client();
                // A null or non-positive timeout leaves the current Ado timeout unchanged, because
                // a lifted comparison with null is false; for example, 30 sets 30 seconds.
                if (timeout > 0) client.Ado.CommandTimeOut = timeout.Value;
                if (transaction != null) client.Ado.Transaction = transaction;
                return (dbContext as SqlSugarContext).SqlSugarClient;
            }
            throw new ORMException("IORMContext接口未实现SqlSugarContext");
        }

        internal static SqlSugar.ISugarQueryable<T> QueryObj<T>(this IORMContext dbContext)
        {
            // The as cast gives null for other implementations, so these builders need a
            // SqlSugarContext.
            var result = (dbContext as SqlSugarContext).SqlSugarClient.Queryable<T>();
            return result;
        }
        internal static SqlSugar.IDeleteable<T> DeleteObj<T>(this IORMContext dbContext, T deleteObj = null) where T : class, new()
        {
            // A null entity gives a Deleteable<T> with no entity, instead of passing null to
            // SqlSugar.
            if (deleteObj == null) return (dbContext as SqlSugarContext).SqlSugarClient.Deleteable<T>();
            return (dbContext as SqlSugarContext).SqlSugarClient.Deleteable<T>(deleteObj);
        }
        internal static SqlSugar.IInsertable<T> InsertObj<T>(this IORMContext dbContext, T entity) where T : class, new()
        {
            return (dbContext as SqlSugarContext).SqlSugarClient.Insertable<T>(entity);
        }
        internal static SqlSugar.IUpdateable<T> UpdateObj<T>(this IORMContext dbContext, T entity) where T : class, new()
        {
            return (dbContext as SqlSugarContext).SqlSugarClient.Updateable<T>(entity);
        }

        internal static SqlSugar.IAdo Ado(this IORMContext dbContext, CommandType? commandType = null, IDbTransaction transaction = null, int? timeout = null)
        {
            // dbContext.Client() binds to the one-parameter overload, because C# prefers the
            // candidate that needs no default arguments, so a non-SqlSugarContext yields null here
            // rather than ORMException.
            var ado = dbContext.Client().Ado;
            // Null becomes Text. Only StoredProcedure switches the Ado to procedure mode, and the
            // object returned by UseStoredProcedure is the one configured below.
            commandType = commandType.ToDefault();
            if (commandType == CommandType.StoredProcedure)
            {
                ado = ado.UseStoredProcedure();
            }
            if (transaction != null) ado.Transaction = transaction;
            if (timeout > 0) ado.CommandTimeOut = timeout.Value;
            return ado;
        }



        /// <summary>
        /// Public fluent setter: applies a positive timeout and a non-null transaction to the
        /// shared Ado, then returns the same context.
        /// </summary>
        public static IORMContext Set(this IORMContext dbContext, int? timeout = 0, IDbTransaction transaction = null)
        {
            if (dbContext is SqlSugarContext)
            {
                if (timeout > 0) (dbContext as SqlSugarContext).Ado.CommandTimeOut = timeout.Value;
                if (transaction != null) (dbContext as SqlSugarContext).Ado.Transaction = transaction;
            }
            return dbContext;

        }

    }
}
