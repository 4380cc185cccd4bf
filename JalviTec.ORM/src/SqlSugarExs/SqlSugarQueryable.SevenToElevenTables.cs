using SqlSugar;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace JalviTec.ORM.SqlSugarExs
{
    /// <summary>
    /// 7表连接查询: the joined SqlSugar query sits in ab, so the members of the single-table base act on it.
    /// </summary>
    public class SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7> : SqlSugarQueryable<T>, IQueryable<T, T2, T3, T4, T5, T6, T7>
    {
        internal SqlSugarQueryable(IORMContext dbContext) : base(dbContext)
        {
        }

        internal SqlSugarQueryable(IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, SqlJoinInfos>> joinExpression) : base(dbContext)
        {
            ab = dbContext.Client().Queryable(SqlJoinInfosConverter.Convert<Func<T, T2, T3, T4, T5, T6, T7, JoinQueryInfos>>(joinExpression));
        }

        internal SqlSugarQueryable(IORMContext dbContext, ISugarQueryable<T, T2, T3, T4, T5, T6, T7> sugarQueryable) : base(dbContext)
        {
            ab = sugarQueryable;
        }

        /// <summary>
        /// Starts a new query from the client with a boolean join condition, unrelated to this one.
        /// </summary>
        internal IQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result> Queryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result>(Expression<Func<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, bool>> joinExpression) where TResult : class, new()
        {
            return new SqlSugarQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result>(this.dbContext, dbContext.Client().Queryable(joinExpression));
        }
    }

    /// <summary>
    /// 8表连接查询: the joined SqlSugar query sits in ab, so the members of the single-table base act on it.
    /// </summary>
    public class SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8> : SqlSugarQueryable<T>, IQueryable<T, T2, T3, T4, T5, T6, T7, T8>
    {
        internal SqlSugarQueryable(IORMContext dbContext) : base(dbContext)
        {
        }

        internal SqlSugarQueryable(IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, SqlJoinInfos>> joinExpression) : base(dbContext)
        {
            ab = dbContext.Client().Queryable(SqlJoinInfosConverter.Convert<Func<T, T2, T3, T4, T5, T6, T7, T8, JoinQueryInfos>>(joinExpression));
        }

        internal SqlSugarQueryable(IORMContext dbContext, ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8> sugarQueryable) : base(dbContext)
        {
            ab = sugarQueryable;
        }

        /// <summary>
        /// Starts a new query from the client with a boolean join condition, unrelated to this one.
        /// </summary>
        internal IQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result> Queryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result>(Expression<Func<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, bool>> joinExpression) where TResult : class, new()
        {
            return new SqlSugarQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result>(this.dbContext, dbContext.Client().Queryable(joinExpression));
        }
    }

    /// <summary>
    /// 9表连接查询: the joined SqlSugar query sits in ab, so the members of the single-table base act on it.
    /// </summary>
    public class SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> : SqlSugarQueryable<T>, IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        internal SqlSugarQueryable(IORMContext dbContext) : base(dbContext)
        {
        }

        internal SqlSugarQueryable(IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, SqlJoinInfos>> joinExpression) : base(dbContext)
        {
            ab = dbContext.Client().Queryable(SqlJoinInfosConverter.Convert<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, JoinQueryInfos>>(joinExpression));
        }

        internal SqlSugarQueryable(IORMContext dbContext, ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> sugarQueryable) : base(dbContext)
        {
            ab = sugarQueryable;
        }

        /// <summary>
        /// Starts a new query from the client with a boolean join condition, unrelated to this one.
        /// </summary>
        internal IQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result> Queryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result>(Expression<Func<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result, bool>> joinExpression) where TResult : class, new()
        {
            return new SqlSugarQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result>(this.dbContext, dbContext.Client().Queryable(joinExpression));
        }
    }

    /// <summary>
    /// 10表连接查询: the joined SqlSugar query sits in ab, so the members of the single-table base act on it.
    /// </summary>
    public class SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> : SqlSugarQueryable<T>, IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>
    {
        internal SqlSugarQueryable(IORMContext dbContext) : base(dbContext)
        {
        }

        internal SqlSugarQueryable(IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, SqlJoinInfos>> joinExpression) : base(dbContext)
        {
            ab = dbContext.Client().Queryable(SqlJoinInfosConverter.Convert<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, JoinQueryInfos>>(joinExpression));
        }

        internal SqlSugarQueryable(IORMContext dbContext, ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> sugarQueryable) : base(dbContext)
        {
            ab = sugarQueryable;
        }

        /// <summary>
        /// Starts a new query from the client with a boolean join condition, unrelated to this one.
        /// </summary>
        internal IQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result, T10Result> Queryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result, T10Result>(Expression<Func<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result, T10Result, bool>> joinExpression) where TResult : class, new()
        {
            return new SqlSugarQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result, T10Result>(this.dbContext, dbContext.Client().Queryable(joinExpression));
        }
    }

    /// <summary>
    /// 11表连接查询: the joined SqlSugar query sits in ab, so the members of the single-table base act on it.
    /// </summary>
    public class SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> : SqlSugarQueryable<T>, IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
    {
        internal SqlSugarQueryable(IORMContext dbContext) : base(dbContext)
        {
        }

        internal SqlSugarQueryable(IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, SqlJoinInfos>> joinExpression) : base(dbContext)
        {
            ab = dbContext.Client().Queryable(SqlJoinInfosConverter.Convert<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, JoinQueryInfos>>(joinExpression));
        }

        internal SqlSugarQueryable(IORMContext dbContext, ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> sugarQueryable) : base(dbContext)
        {
            ab = sugarQueryable;
        }

        /// <summary>
        /// Starts a new query from the client with a boolean join condition, unrelated to this one.
        /// </summary>
        internal IQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result, T10Result, T11Result> Queryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result, T10Result, T11Result>(Expression<Func<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result, T10Result, T11Result, bool>> joinExpression) where TResult : class, new()
        {
            return new SqlSugarQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, T7Result, T8Result, T9Result, T10Result, T11Result>(this.dbContext, dbContext.Client().Queryable(joinExpression));
        }
    }

    /// <summary>
    /// Rewrites new SqlJoinInfos(type, condition, …) into SqlSugar's new JoinQueryInfos(…) with the same
    /// pairs. The join types must be literal constants; they are converted by number.
    /// </summary>
    internal static class SqlJoinInfosConverter
    {
        internal static Expression<TDelegate> Convert<TDelegate>(LambdaExpression originalExpression)
        {
            var arguments = ((NewExpression)originalExpression.Body).Arguments;
            var constructor = typeof(JoinQueryInfos).GetConstructors().First(c => c.GetParameters().Length == arguments.Count);
            var pairs = arguments.Select((argument, index) => index % 2 == 0 ? Expression.Constant((JoinType)((ConstantExpression)argument).Value) : argument);
            return Expression.Lambda<TDelegate>(Expression.New(constructor, pairs), originalExpression.Parameters);
        }
    }
}
