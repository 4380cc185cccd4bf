/*
 * Collects delete conditions and applies them to a new SqlSugar delete command each time Execute
 * runs, adding each one as its own Where call in the order registered. Conditions accumulate on
 * the instance, so a second Execute repeats all earlier ones.
 */
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace JalviTec.ORM.SqlSugarExs
{
    class SqlSugarDeleteable<T> : IDeleteable<T> where T : class, new()
    {
        /// <summary>
        /// 数据库连接上下文
        /// </summary>
        private readonly IORMContext dbContext;

        /// <summary>
        /// SqlSugar客户端
        /// </summary>
        private readonly ISqlSugarClient sqlSugarClient;

        private readonly List<Expression<Func<T, bool>>> _whereConditions;

        internal SqlSugarDeleteable(IORMContext dbContext)
        {
            this.dbContext = dbContext;
            sqlSugarClient = dbContext.Client();
            _whereConditions = new List<Expression<Func<T, bool>>>();
        }
        /// <summary>
        /// With no registered conditions no Where is added. The affected row count from
        /// ExecuteCommand is returned widened to long.
        /// </summary>
        public long Execute()
        {
            var deleteable = sqlSugarClient.Deleteable<T>();
            foreach (var whereCondition in _whereConditions)
            {
                deleteable = deleteable.Where(whereCondition);
            }
            return deleteable.ExecuteCommand();
        }

        public IDeleteable<T> Where(Expression<Func<T, bool>> keysExpression)
        {
            _whereConditions.Add(keysExpression);
            return this;
        }
    }
}
