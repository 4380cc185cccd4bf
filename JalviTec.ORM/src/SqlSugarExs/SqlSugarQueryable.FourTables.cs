/*
 * Wraps a SqlSugar four-table query behind the project's IQueryable<T, T2, T3, T4> interface and
 * forwards filtering, ordering, grouping, having, row-limit and table-name calls to one shared
 * ISugarQueryable instance. Those fluent members change that instance in place and return the same
 * wrapper, so a chain of calls builds up one query in the order the calls were made. Projection
 * and join members instead pass SqlSugar's new query to a fresh wrapper that carries the same
 * dbContext: a single-table wrapper for selects, a five-table wrapper for joins. Aggregates and
 * Any hand back SqlSugar's result directly. One constructor first rewrites a lambda that builds
 * SqlJoinInfos into SqlSugar's JoinQueryInfos form, then starts the query from it.
 */
using System;
using System.Linq.Expressions;
using SqlSugar;

namespace JalviTec.ORM.SqlSugarExs
{
    /// <summary>
    /// Extends the single-table wrapper, so members not overridden here act on the base's ab
    /// reference, which the query-setting constructors point at the same object as sugarQueryable.
    /// </summary>
    public class SqlSugarQueryable<T, T2, T3, T4> : SqlSugarQueryable<T>, IQueryable<T, T2, T3, T4>
    {
        /// <summary>
        /// Every forwarding member below reads this field, so it must be set before any of them is
        /// called; the two constructors that take a query or a join lambda set it.
        /// </summary>
        private ISugarQueryable<T, T2, T3, T4> sugarQueryable;

        /// <summary>
        /// Sets neither sugarQueryable nor ab, so the four-table members have no query to act on
        /// when an instance is built this way.
        /// </summary>
        internal SqlSugarQueryable(IORMContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Starts a new four-table query from a join description. ab is also set so that
        /// members inherited from the single-table base operate on the same underlying query.
        /// </summary>
        internal SqlSugarQueryable(IORMContext dbContext,
            Expression<Func<T, T2, T3, T4, SqlJoinInfos>> joinExpression) : base(dbContext)
        {
            // ConvertExpression runs before the client call, so a badly shaped join lambda throws
            // here, before any query object exists.
            sugarQueryable = dbContext.Client().Queryable(ConvertExpression(joinExpression));
            ab = sugarQueryable;
        }

        /// <summary>
        /// Wraps an existing SqlSugar query, for example one produced by a join or select on
        /// another wrapper. The base class must see the same instance through ab, or
        /// inherited members would act on a different query.
        /// </summary>
        internal SqlSugarQueryable(IORMContext dbContext,
            ISugarQueryable<T, T2, T3, T4> sugarQueryable) : base(dbContext)
        {
            this.sugarQueryable = sugarQueryable;
            ab = sugarQueryable;
        }

        /// <summary>
        /// Starts a new four-table query from the client using a boolean join condition,
        /// independent of this wrapper's current query; only dbContext is carried over.
        /// </summary>
        internal IQueryable<TResult, T2Result, T3Result, T4Result>
            Queryable<TResult, T2Result, T3Result, T4Result>(
                Expression<Func<TResult, T2Result, T3Result, T4Result, bool>> joinExpression)
            where TResult : class, new()
        {
            // The type arguments are passed explicitly so SqlSugar picks its four-table Queryable
            // overload that takes a join condition.
            return new SqlSugarQueryable<TResult, T2Result, T3Result, T4Result>(dbContext,
                dbContext.Client()
                    .Queryable<TResult, T2Result, T3Result, T4Result>(joinExpression));
        }

        /// <summary>
        /// Returns a new single-table wrapper, so further calls act on the merged result rather
        /// than on this four-table query.
        /// </summary>
        public IQueryable<TResult> SelectMergeTable<TResult>(
            Expression<Func<T, T2, T3, T4, TResult>> expression)
        {
            // This wrapper is not returned, so conditions added to it later do not reach the
            // returned query.
            return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.SelectMergeTable(expression));
        }

        /// <summary>
        /// Filters on the first table only; the two-, three- and four-parameter overloads below let
        /// the condition refer to more of the joined tables.
        /// </summary>
        public IQueryable<T, T2, T3, T4> Where(Expression<Func<T, bool>> expression)
        {
            // SqlSugar's return value is discarded, so this relies on the call changing
            // sugarQueryable in place; returning this keeps the chain on the same wrapper.
            sugarQueryable.Where(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> Where(Expression<Func<T, T2, bool>> expression)
        {
            sugarQueryable.Where(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> Where(Expression<Func<T, T2, T3, bool>> expression)
        {
            sugarQueryable.Where(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> Where(Expression<Func<T, T2, T3, T4, bool>> expression)
        {
            sugarQueryable.Where(expression);
            return this;
        }

        /// <summary>
        /// Each Select overload projects from the first two, three or all four tables and wraps
        /// SqlSugar's new query in a single-table wrapper; the four-table wrapper is left as it
        /// was.
        /// </summary>
        public IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression)
        {
            return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.Select(expression));
        }


        public IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, TResult>> expression)
        {
            return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.Select(expression));
        }

        public IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression)
        {
            return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.Select(expression));
        }

        /// <summary>
        /// Implemented explicitly, so it is reachable only through an IQueryable&lt;T, T2, T3,
        /// T4&gt; reference; a call made on the class type itself binds to some other member
        /// instead.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.WhereIF(bool isWhere, Expression<Func<T, bool>> expression)
        {
            sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }

        /// <summary>
        /// When isWhere is false the condition is passed to SqlSugar but not applied; the wrapper
        /// is returned either way so the chain does not break.
        /// </summary>
        public IQueryable<T, T2, T3, T4> WhereIF
            (bool isWhere, Expression<Func<T, T2, bool>> expression)
        {
            sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> WhereIF
            (bool isWhere, Expression<Func<T, T2, T3, bool>> expression)
        {
            sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> WhereIF
        (bool isWhere, Expression<Func<T, T2, T3, T4, bool>> expression)
        {
            sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }

        /// <summary>
        /// whereString is raw SQL and whereObj supplies its parameter values; both go to SqlSugar
        /// unchanged.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.Where(string whereString, object whereObj)
        {
            sugarQueryable.Where(whereString, whereObj);
            return this;
        }

        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.WhereIF(bool isWhere, string whereString, object whereObj)
        {
            sugarQueryable.WhereIF(isWhere, whereString, whereObj);
            return this;
        }

        #region OrderBy

        /// <summary>
        /// orderByFields is a raw SQL ordering fragment passed unchanged to SqlSugar.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.OrderBy(string orderByFields)
        {
            sugarQueryable.OrderBy(orderByFields);
            return this;
        }

        /// <summary>
        /// Successive OrderBy calls add to the ordering of the shared query rather than starting a
        /// new one.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.OrderBy(Expression<Func<T, object>> expression)
        {
            sugarQueryable.OrderBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderBy(Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.OrderBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderBy(Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.OrderBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderBy(Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.OrderBy(expression);
            return this;
        }

        /// <summary>
        /// Descending variant of the overloads above, with the same lambda shapes over one to four
        /// tables.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.OrderByDescending(Expression<Func<T, object>> expression)
        {
            sugarQueryable.OrderByDescending(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderByDescending(Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.OrderByDescending(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderByDescending(Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.OrderByDescending(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderByDescending(Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.OrderByDescending(expression);
            return this;
        }

        /// <summary>
        /// Applies the string ordering only when isOrderBy is true; otherwise the query keeps its
        /// existing ordering.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.OrderByIF(bool isOrderBy, string orderByFields)
        {
            sugarQueryable.OrderByIF(isOrderBy, orderByFields);
            return this;
        }

        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }


        public IQueryable<T, T2, T3, T4> OrderByIF(bool isOrderBy, Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }

        /// <summary>
        /// There is no separate descending call; this passes OrderByType.Desc to SqlSugar's
        /// OrderByIF, as do the three public overloads below.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.OrderByDescendingIF(bool isOrderBy,
            Expression<Func<T, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderByDescendingIF(bool isOrderBy,
            Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        public IQueryable<T, T2, T3, T4> OrderByDescendingIF(bool isOrderBy,
            Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        #endregion

        #region GroupBy

        /// <summary>
        /// Grouping keys can come from one table here, or from up to four tables in the overloads
        /// that follow.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.GroupBy(Expression<Func<T, object>> expression)
        {
            sugarQueryable.GroupBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> GroupBy(Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.GroupBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> GroupBy(Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.GroupBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> GroupBy(Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.GroupBy(expression);
            return this;
        }

        /// <summary>
        /// When isGroupBy is false the grouping expression is passed but not applied.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.GroupByIF
            (bool isGroupBy, Expression<Func<T, object>> expression)
        {
            sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> GroupByIF
        (bool isGroupBy, Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> GroupByIF
        (bool isGroupBy, Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> GroupByIF
        (bool isGroupBy, Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }

        /// <summary>
        /// groupFields is a raw SQL field list passed unchanged to SqlSugar.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.GroupByIF(bool isGroupBy, string groupFields)
        {
            sugarQueryable.GroupByIF(isGroupBy, groupFields);
            return this;
        }

        #endregion

        /// <summary>
        /// Having conditions filter groups, so they are meant to follow a GroupBy call on the same
        /// query.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.Having(Expression<Func<T, bool>> expression)
        {
            sugarQueryable.Having(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> Having
            (Expression<Func<T, T2, bool>> expression)
        {
            sugarQueryable.Having(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> Having
            (Expression<Func<T, T2, T3, bool>> expression)
        {
            sugarQueryable.Having(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> Having
        (Expression<Func<T, T2, T3, T4, bool>> expression)
        {
            sugarQueryable.Having(expression);
            return this;
        }

        /// <summary>
        /// Raw SQL having clause, with whereObj supplying its parameter values.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.Having(string whereString, object whereObj)
        {
            sugarQueryable.Having(whereString, whereObj);
            return this;
        }

        /// <summary>
        /// When isHaving is false the condition is passed but not applied.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.HavingIF(bool isHaving, Expression<Func<T, bool>> expression)
        {
            sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> HavingIF
            (bool isHaving, Expression<Func<T, T2, bool>> expression)
        {
            sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> HavingIF
            (bool isHaving, Expression<Func<T, T2, T3, bool>> expression)
        {
            sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4> HavingIF
        (bool isHaving, Expression<Func<T, T2, T3, T4, bool>> expression)
        {
            sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }

        /// <summary>
        /// Max, Min, Sum and Avg return SqlSugar's scalar result directly instead of a wrapper, so
        /// they end the chain; the expression can use columns from all four tables.
        /// </summary>
        public TResult Max<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression)
        {
            return sugarQueryable.Max(expression);
        }

        public TResult Min<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression)
        {
            return sugarQueryable.Min(expression);
        }

        public TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression)
        {
            return sugarQueryable.Sum(expression);
        }

        public TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression)
        {
            return sugarQueryable.Avg(expression);
        }

        /// <summary>
        /// Replaces the table name SqlSugar uses for entity AsT in this query, which lets a join
        /// target a table whose name differs from the type.
        /// </summary>
        public IQueryable<T, T2, T3, T4> AS<AsT>(string tableName)
        {
            sugarQueryable.AS<AsT>(tableName);
            return this;
        }

        /// <summary>
        /// Renames the table for the query's main entity; it goes through the explicit interface
        /// implementation, so it is reachable only via the interface.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.AS(string tableName)
        {
            sugarQueryable.AS(tableName);
            return this;
        }

        /// <summary>
        /// Applies to the query as a whole, so it changes the rows any later Select on this query
        /// returns.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.Distinct()
        {
            sugarQueryable.Distinct();
            return this;
        }

        /// <summary>
        /// Returns SqlSugar's boolean result for the condition over all four tables instead of
        /// returning the wrapper, so it ends the chain.
        /// </summary>
        public bool Any(Expression<Func<T, T2, T3, T4, bool>> expression)
        {
            return sugarQueryable.Any(expression);
        }


        /// <summary>
        /// num is passed unchanged to SqlSugar to limit how many rows the query returns.
        /// </summary>
        IQueryable<T, T2, T3, T4> IQueryable<T, T2, T3, T4>.Take(int num)
        {
            sugarQueryable.Take(num);
            return this;
        }

        /// <summary>
        /// SqlSugar returns a five-table query, which goes into a new five-table wrapper; this
        /// four-table wrapper stays as it was.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5> InnerJoin<T5>(Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5>(dbContext,
                sugarQueryable.InnerJoin(joinExpression));
        }

        /// <summary>
        /// With isJoin false, SqlSugar still returns a five-table query, so the caller gets a
        /// five-table wrapper either way.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5> InnerJoinIF<T5>(bool isJoin,
            Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5>(dbContext, sugarQueryable.InnerJoinIF(isJoin, joinExpression));
        }

        /// <summary>
        /// Left join variant: rows from the first four tables are kept when the condition finds no
        /// T5 match.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5> LeftJoin<T5>(Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5>(dbContext,
                sugarQueryable.LeftJoin(joinExpression));
        }

        /// <summary>
        /// Conditional left join; as with InnerJoinIF, the result is always a five-table wrapper.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5> LeftJoinIF<T5>(bool isJoin,
            Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5>(dbContext, sugarQueryable.LeftJoinIF(isJoin, joinExpression));
        }


        /// <summary>
        /// For example, (a, b, c, d) =&gt; new SqlJoinInfos(JoinType.Left, a.Id == b.AId,
        /// JoinType.Inner, b.Id == c.BId, JoinType.Left, c.Id == d.CId) becomes a lambda over the
        /// same parameters whose body is new JoinQueryInfos(Left, a.Id == b.AId, Inner, b.Id ==
        /// c.BId, Left, c.Id == d.CId). The join types at positions 0, 2 and 4 must be literal
        /// constants: a captured variable shows up as a member access rather than a
        /// ConstantExpression, and the cast throws.
        /// </summary>
        private Expression<Func<T,
            T2, T3, T4, JoinQueryInfos>> ConvertExpression(
            Expression<Func<T, T2, T3, T4, SqlJoinInfos>> originalExpression)
        {
            // The join lambda must be written as a direct constructor call (new SqlJoinInfos(...))
            // with exactly six arguments in the order join type, condition, repeated three times.
            // Any other body shape leaves originalBody null, and the argument reads below then
            // throw.
            var originalBody = originalExpression.Body as NewExpression;

            // Rebuilds the body as a call to SqlSugar's JoinQueryInfos constructor that takes three
            // (JoinType, bool) pairs. GetConstructor returns null if that exact signature is not
            // present, and Expression.New then fails.
            var targetBody = Expression.New(typeof(JoinQueryInfos)
                    .GetConstructor(
                    new Type[]
                    {
                        typeof(JoinType), typeof(bool),
                        typeof(JoinType), typeof(bool),
                        typeof(JoinType), typeof(bool)
                    }),
                Expression.Constant((JoinType)((ConstantExpression)originalBody.Arguments[0]).Value),
                originalBody.Arguments[1],
                Expression.Constant((JoinType)((ConstantExpression)originalBody.Arguments[2]).Value),
                originalBody.Arguments[3],
                Expression.Constant((JoinType)((ConstantExpression)originalBody.Arguments[4]).Value),
                originalBody.Arguments[5]);

            // The condition subtrees refer to these exact ParameterExpression objects, so the new
            // lambda reuses originalExpression.Parameters; newly made parameters would leave the
            // conditions tied to parameters the lambda does not declare.
            var targetExpression =
                Expression.Lambda<Func<T, T2, T3, T4, JoinQueryInfos>>(targetBody, originalExpression.Parameters);
            // Only the lambda's body changes; its parameter list and the conditions in it are the
            // caller's own objects.
            return targetExpression;
        }
    }
}
