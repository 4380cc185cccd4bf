/*
 * Records the entities to insert plus column include and ignore expressions, and turns them into a
 * SqlSugar insert command only when an execute method runs. Each execute method calls Invoker,
 * which builds a fresh command from the stored state, so the same instance can run more than once
 * with the same column choices. Registration order is kept within each list.
 */
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace JalviTec.ORM.SqlSugarExs
{
    /// <summary>
    /// SqlSugar插入对象
    /// </summary>
    /// <typeparam name="T">实体类型</typeparam>
    class SqlSugarInsertable<T> : IInsertable<T> where T : class, new()
    {
        /// <summary>
        /// 需要插入的实体集合
        /// </summary>
        protected IEnumerable<T> entitys;

        /// <summary>
        /// 数据库连接上下文
        /// </summary>
        private readonly IORMContext dbContext;

        /// <summary>
        /// SqlSugar客户端
        /// </summary>
        private readonly ISqlSugarClient sqlSugarClient;

        /// <summary>
        /// 需要处理的列
        /// </summary>
        protected readonly IList<Expression<Func<T, object>>> handleColumns;

        /// <summary>
        /// 需要忽略的列
        /// </summary>
        protected readonly IList<Expression<Func<T, object>>> ignoreColumns;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="entitys"></param>
        internal SqlSugarInsertable(IORMContext dbContext, IEnumerable<T> entitys)
        {
            // The sequence is stored as given and only read when an execute method runs.
            this.entitys = entitys;
            this.dbContext = dbContext;
            sqlSugarClient = dbContext.Client();
            handleColumns = new List<Expression<Func<T, object>>>();
            ignoreColumns = new List<Expression<Func<T, object>>>();
        }
        /// <summary>
        /// 执行
        /// </summary>
        /// <returns></returns>
        private SqlSugar.IInsertable<T> Invoker()
        {
            // Each call asks dbContext for its client and starts a new insert from the entity
            // sequence, passed as a single object argument.
            var currInsert = dbContext.Client().Insertable<T>((object)entitys);
            // All InsertColumns expressions are applied before any IgnoreColumns expression,
            // whatever order the caller registered them in.
            foreach (var col in handleColumns)
            {
                currInsert = currInsert.InsertColumns(col);
            }

            foreach (var col in ignoreColumns)
            {
                currInsert = currInsert.IgnoreColumns(col);
            }
            return currInsert;
        }

        /// <summary>
        /// 忽略哪些列
        /// </summary>
        /// <param name="columnsExpression"></param>
        /// <returns></returns>
        public IInsertable<T> IgnoreColumns(Expression<Func<T, object>> columnsExpression)
        {
            ignoreColumns.Add(columnsExpression);
            return this;
        }
        /// <summary>
        /// 处理哪些列
        /// </summary>
        /// <param name="columnsExpression"></param>
        /// <returns></returns>
        public IInsertable<T> InsertColumns(Expression<Func<T, object>> columnsExpression)
        {
            handleColumns.Add(columnsExpression);
            return this;
        }

        /// <summary>
        /// 执行插入
        /// </summary>
        /// <returns></returns>
        public long Execute()
        {
            // Returns SqlSugar's generated identity as a long; ExecuteReturnIdentity returns it as
            // an int.
            return Invoker().ExecuteReturnBigIdentity();
        }

        /// <summary>
        /// 执行插入
        /// </summary>
        /// <returns></returns>
        public bool ExecuteCommandIdentityIntoEntity()
        {
            // Writes generated identity values back into the entity objects and returns SqlSugar's
            // success flag.
            return Invoker().ExecuteCommandIdentityIntoEntity();
        }
        /// <summary>
        /// 执行插入
        /// </summary>
        /// <returns></returns>
        public int ExecuteCommand()
        {
            // Returns the affected row count.
            return Invoker().ExecuteCommand();
        }
        /// <summary>
        /// 执行插入
        /// </summary>
        /// <returns></returns>
        public int ExecuteReturnIdentity()
        {
            return Invoker().ExecuteReturnIdentity();
        }
    }
}
