/*
 * Wraps a SqlSugar query builder over six joined entity types behind the project's IQueryable<T,
 * T2, T3, T4, T5, T6> interface, so callers can chain filters, ordering, grouping, having clauses
 * and further joins. A wrapper either adopts a builder it is given or creates one from the
 * context's client, using a join lambda that ConvertExpression rewrites from the project's
 * SqlJoinInfos into SqlSugar's JoinQueryInfos. The private field and the base-class field ab are
 * set to the same builder, so base-class code and these overloads act on one query. Chaining
 * methods forward to that builder and return this wrapper. Projections and joins return new
 * wrappers over the builder SqlSugar hands back, while aggregates and Any return their values
 * directly.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SqlSugar;
using static JalviTec.ORM.SqlService;

namespace JalviTec.ORM.SqlSugarExs
{
    public class SqlSugarQueryable<T, T2, T3, T4, T5, T6> : SqlSugarQueryable<T>, IQueryable<T, T2, T3, T4, T5, T6>
    {
        /// <summary>
        /// The SqlSugar builder every method in this class forwards to. The base class reaches the
        /// same object through ab, so the two must stay in step whenever this field is set.
        /// </summary>
        ISugarQueryable<T, T2, T3, T4, T5, T6> sugarQueryable;

        /// <summary>
        /// Sets up base state from the context only. This overload leaves sugarQueryable null, and
        /// every forwarding method below dereferences it.
        /// </summary>
        internal SqlSugarQueryable(IORMContext dbContext) : base(dbContext)
        {
        }
        /// <summary>
        /// Builds a new six-table query from the context's client. The caller's lambda returns
        /// SqlJoinInfos, so it is rewritten to return JoinQueryInfos before SqlSugar sees it.
        /// </summary>
        internal SqlSugarQueryable(IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, T6, SqlJoinInfos>> joinExpression) : base(dbContext)
        {
            // ConvertExpression runs before the client call, so a join lambda in the wrong shape
            // throws here, at construction, rather than later when the query runs.
            sugarQueryable = dbContext.Client().Queryable<T, T2, T3, T4, T5, T6>(ConvertExpression(joinExpression));
            // Assigning ab gives base-class code the same builder, so anything it adds lands in
            // this joined statement.
            ab = sugarQueryable;
        }
        /// <summary>
        /// Adopts a builder created elsewhere, such as by Queryable below or a join on a five-table
        /// wrapper. The reference is stored as is, so the caller and this wrapper share one builder
        /// instance.
        /// </summary>
        internal SqlSugarQueryable(IORMContext dbContext, ISugarQueryable<T, T2, T3, T4, T5, T6> sugarQueryable) : base(dbContext)
        {
            this.sugarQueryable = sugarQueryable;
            ab = this.sugarQueryable;
        }
        /// <summary>
        /// Starts a separate six-table query over other entity types, taking a plain boolean join
        /// condition, so no rewrite is needed. It ignores this wrapper's builder and reuses only
        /// dbContext for the new one.
        /// </summary>
        internal IQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result> Queryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result>(Expression<Func<TResult, T2Result, T3Result, T4Result, T5Result, T6Result, bool>> joinExpression) where TResult : class, new()
        {
            return new SqlSugarQueryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result>(dbContext, dbContext.Client().Queryable<TResult, T2Result, T3Result, T4Result, T5Result, T6Result>(joinExpression));
        }
        /// <summary>
        /// Projects the joined rows into TResult and wraps SqlSugar's merged-table query in a new
        /// single-type wrapper, so later calls on the result see TResult rather than the six source
        /// types.
        /// </summary>
        public IQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression)
        {
            return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.SelectMergeTable<TResult>(expression));
        }
        /// <summary>
        /// Each Where overload takes a lambda over the first one to six joined types, in join
        /// order, and adds its condition to the shared builder. The builder call's return value is
        /// discarded and this wrapper is returned, so a chain keeps going through the same object.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5, T6> Where(Expression<Func<T, bool>> expression)
        {
            sugarQueryable.Where(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> Where(Expression<Func<T, T2, bool>> expression)
        {
            sugarQueryable.Where(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> Where(Expression<Func<T, T2, T3, bool>> expression)
        {
            sugarQueryable.Where(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> Where(Expression<Func<T, T2, T3, T4, bool>> expression)
        {
            sugarQueryable.Where(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> Where(Expression<Func<T, T2, T3, T4, T5, bool>> expression)
        {
            sugarQueryable.Where(expression);
            return this;
        }

        /// <summary>
        /// The six-parameter overload is the one to use when a condition must compare columns from
        /// the last joined table with any earlier one.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5, T6> Where(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression)
        {
            sugarQueryable.Where(expression);
            return this;
        }

        /// <summary>
        /// Select overloads project from the first two up to all six types. Each returns a new
        /// single-type wrapper around SqlSugar's projected query and keeps this wrapper as a
        /// separate object over its own builder.
        /// </summary>
        public IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression)
        {
            return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.Select<TResult>(expression));
        }

        public IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, TResult>> expression)
        {
            return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.Select<TResult>(expression));
        }
        public IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression)
        {
            return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.Select<TResult>(expression));
        }
        public IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression)
        {
            return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.Select<TResult>(expression));
        }
        public IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression)
        {
            return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.Select<TResult>(expression));
        }
        /// <summary>
        /// Explicit interface implementation, so this single-type overload can only be called
        /// through an IQueryable&lt;T, T2, T3, T4, T5, T6&gt; reference. When isWhere is false,
        /// SqlSugar skips the condition, which lets callers pass optional filters without
        /// branching.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.WhereIF(bool isWhere, Expression<Func<T, bool>> expression)
        {
            sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }
        /// <summary>
        /// Same conditional rule as above, with the condition able to reach the second joined type.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5, T6> WhereIF(bool isWhere, Expression<Func<T, T2, bool>> expression)
        {
            sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> WhereIF(bool isWhere, Expression<Func<T, T2, T3, bool>> expression)
        {
            sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, bool>> expression)
        {
            sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }


        public IQueryable<T, T2, T3, T4, T5, T6> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, T5, bool>> expression)
        {
            sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression)
        {
            sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.Where(string whereString, object whereObj)
        {
            sugarQueryable.Where(whereString,whereObj);
            return this;
        }
        /// <summary>
        /// Conditional form of the raw SQL filter. The text and its parameters are added only when
        /// isWhere is true.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.WhereIF(bool isWhere, string whereString, object whereObj)
        {
            sugarQueryable.WhereIF(isWhere,whereString, whereObj);
            return this;
        }
        /// <summary>
        /// orderByFields is SQL order text handed straight to the builder, so it must name columns
        /// as the database knows them.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.OrderBy(string orderByFields)
        {
            sugarQueryable.OrderBy(orderByFields);
            return this;
        }

        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.OrderBy(Expression<Func<T, object>> expression)
        {
            sugarQueryable.OrderBy(expression);
            return this;
        }

        /// <summary>
        /// OrderBy lambdas pick the sort key from up to six joined types. Each is forwarded as an
        /// ascending order.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5, T6> OrderBy(Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.OrderBy(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderBy(Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.OrderBy(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderBy(Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.OrderBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> OrderBy(Expression<Func<T, T2, T3, T4, T5, object>> expression)
        {
            sugarQueryable.OrderBy(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderBy(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression)
        {
            sugarQueryable.OrderBy(expression);
            return this;
        }

        /// <summary>
        /// Descending counterparts of the OrderBy overloads, each forwarded to the builder's
        /// OrderByDescending with the same number of lambda parameters.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.OrderByDescending(Expression<Func<T, object>> expression)
        {
            sugarQueryable.OrderByDescending(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> OrderByDescending(Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.OrderByDescending(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderByDescending(Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.OrderByDescending(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderByDescending(Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.OrderByDescending(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderByDescending(Expression<Func<T, T2, T3, T4, T5, object>> expression)
        {
            sugarQueryable.OrderByDescending(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderByDescending(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression)
        {
            sugarQueryable.OrderByDescending(expression);
            return this;
        }

        /// <summary>
        /// The ordering text is applied only when isOrderBy is true; otherwise the builder's
        /// ordering is left as it was.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.OrderByIF(bool isOrderBy, string orderByFields)
        {
            sugarQueryable.OrderByIF(isOrderBy, orderByFields);
            return this;
        }

        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> OrderByIF(bool isOrderBy, Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, T6, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }
        /// <summary>
        /// Descending conditional ordering has no builder method of its own. Each
        /// OrderByDescendingIF forwards to OrderByIF with OrderByType.Desc, so the flag still
        /// decides whether anything is added.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, T6, object>> expression)
        {
            sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }
        /// <summary>
        /// GroupBy lambdas select the grouping key from the joined types. Returning an anonymous
        /// object, such as (a, b) =&gt; new { a.Id, b.Id }, groups by several columns.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.GroupBy(Expression<Func<T, object>> expression)
        {
            sugarQueryable.GroupBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> GroupBy(Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.GroupBy(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> GroupBy(Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.GroupBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> GroupBy(Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.GroupBy(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> GroupBy(Expression<Func<T, T2, T3, T4, T5, object>> expression)
        {
            sugarQueryable.GroupBy(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> GroupBy(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression)
        {
            sugarQueryable.GroupBy(expression);
            return this;
        }

        /// <summary>
        /// GroupByIF adds the grouping only when isGroupBy is true, and the same holds for every
        /// overload through the six-type one.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression)
        {
            sugarQueryable.GroupByIF(isGroupBy,expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> GroupByIF(bool isGroupBy, Expression<Func<T, T2, object>> expression)
        {
            sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, object>> expression)
        {
            sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, object>> expression)
        {
            sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, T5, object>> expression)
        {
            sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, T5, T6, object>> expression)
        {
            sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }

        /// <summary>
        /// String form of GroupByIF: groupFields is SQL grouping text used only when isGroupBy is
        /// true.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.GroupByIF(bool isGroupBy, string groupFields)
        {
            sugarQueryable.GroupByIF(isGroupBy,groupFields);
            return this;
        }
        /// <summary>
        /// Having conditions filter grouped rows, so they depend on a grouping already added to the
        /// builder by one of the GroupBy calls.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.Having(Expression<Func<T, bool>> expression)
        {
            sugarQueryable.Having(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> Having(Expression<Func<T, T2, bool>> expression)
        {
            sugarQueryable.Having(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> Having(Expression<Func<T, T2, T3, bool>> expression)
        {
            sugarQueryable.Having(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> Having(Expression<Func<T, T2, T3, T4, bool>> expression)
        {
            sugarQueryable.Having(expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> Having(Expression<Func<T, T2, T3, T4, T5, bool>> expression)
        {
            sugarQueryable.Having(expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> Having(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression)
        {
            sugarQueryable.Having(expression);
            return this;
        }
        /// <summary>
        /// Raw SQL having clause, with whereObj supplying named parameter values as in the string
        /// form of Where.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.Having(string whereString, object whereObj)
        {
            sugarQueryable.Having(whereString, whereObj);
            return this;
        }

        /// <summary>
        /// HavingIF adds the having condition only when isHaving is true, and each overload differs
        /// only in how many joined types its lambda can see.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.HavingIF(bool isHaving, Expression<Func<T, bool>> expression)
        {
            sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> HavingIF(bool isHaving, Expression<Func<T, T2, bool>> expression)
        {
            sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> HavingIF(bool isHaving, Expression<Func<T, T2, T3, bool>> expression)
        {
            sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, bool>> expression)
        {
            sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }

        public IQueryable<T, T2, T3, T4, T5, T6> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, T5, bool>> expression)
        {
            sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }
        public IQueryable<T, T2, T3, T4, T5, T6> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression)
        {
            sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }
        /// <summary>
        /// Aggregates run the query immediately and return a single value computed over all six
        /// joined types. Unlike the chaining methods, they do not hand back the wrapper.
        /// </summary>
        public TResult Max<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression)
        {
            return sugarQueryable.Max(expression);
        }

        public TResult Min<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression)
        {
            return sugarQueryable.Min(expression);
        }
        public TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression)
        {
            return sugarQueryable.Sum(expression);
        }
        /// <summary>
        /// Avg returns TResult as chosen by the caller, so averaging an integer column into an
        /// integer type can lose the fractional part.
        /// </summary>
        public TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression)
        {
            return sugarQueryable.Avg(expression);
        }

        /// <summary>
        /// Replaces the table name SqlSugar uses for the entity type AsT in this query. For
        /// example, AS&lt;T3&gt;("orders_archive") reads T3 rows from that table.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5, T6> AS<AsT>(string tableName)
        {
            sugarQueryable.AS<AsT>(tableName);
            return this;
        }
        /// <summary>
        /// Replaces the table name used for the main entity type T. Other joined types keep their
        /// mapped names.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.AS(string tableName)
        {
            sugarQueryable.AS(tableName);
            return this;
        }
        /// <summary>
        /// Adds DISTINCT to the shared builder, so duplicate joined rows collapse in whatever
        /// projection is selected later.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.Distinct()
        {
            sugarQueryable.Distinct();
            return this;
        }
        /// <summary>
        /// Runs an existence check with the given condition over all six types and returns the
        /// result straight away.
        /// </summary>
        public bool Any(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression)
        {
            return sugarQueryable.Any(expression);
        }
        /// <summary>
        /// Limits the row count to num on the shared builder and returns this wrapper, not a new
        /// one.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> IQueryable<T, T2, T3, T4, T5, T6>.Take(int num)
        {
            sugarQueryable.Take(num);
            return this;
        }


        /// <summary>
        /// Joins grow the type list to seven: the condition sees the six current types plus T7, and
        /// the builder SqlSugar returns is wrapped in a new seven-type wrapper that shares
        /// dbContext.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5, T6, T7> InnerJoin<T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7>(dbContext, sugarQueryable.InnerJoin(joinExpression));
        }

        /// <summary>
        /// When isJoin is false the result is still a seven-type wrapper, so T7 stays available to
        /// later lambdas whether or not the join is added.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5, T6, T7> InnerJoinIF<T7>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7>(dbContext, sugarQueryable.InnerJoinIF(isJoin, joinExpression));
        }

        /// <summary>
        /// A left join keeps rows of the first six tables that have no T7 match, and their T7
        /// columns come back as null.
        /// </summary>
        public IQueryable<T, T2, T3, T4, T5, T6, T7> LeftJoin<T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7>(dbContext, sugarQueryable.LeftJoin(joinExpression));
        }

        public IQueryable<T, T2, T3, T4, T5, T6, T7> LeftJoinIF<T7>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4, T5, T6, T7>(dbContext, sugarQueryable.LeftJoinIF(isJoin, joinExpression));
        }


        /// <summary>
        /// 表达式类型转换
        /// </summary>
        /// <param name="originalExpression"></param>
        /// <returns></returns>
        private Expression<Func<T, T2, T3, T4, T5, T6, JoinQueryInfos>> ConvertExpression(Expression<Func<T, T2, T3, T4, T5, T6, SqlJoinInfos>> originalExpression)
        {
            // The lambda body must be a constructor call such as new SqlJoinInfos(...). Any other
            // body makes the as-cast yield null, and the Arguments access below then throws
            // NullReferenceException. Each join type argument must also be a ConstantExpression,
            // or the cast below throws InvalidCastException. The condition arguments are carried
            // over unchanged.
            var originalBody = originalExpression.Body as NewExpression;

            // The arguments come in five pairs of join type and condition, at indices 0 through 9,
            // and are rebuilt as a JoinQueryInfos constructor call with the same ten-parameter
            // signature. GetConstructor returns null if that exact overload is absent, and
            // Expression.New then throws.
            var newBody = Expression.New(
                typeof(JoinQueryInfos).GetConstructor(new Type[] { typeof(JoinType), typeof(bool), typeof(JoinType), typeof(bool), typeof(JoinType), typeof(bool), typeof(JoinType), typeof(bool), typeof(JoinType), typeof(bool) }),
                Expression.Constant((JoinType)((ConstantExpression)originalBody.Arguments[0]).Value),
                        originalBody.Arguments[1],
                Expression.Constant((JoinType)((ConstantExpression)originalBody.Arguments[2]).Value),
                        originalBody.Arguments[3],
                Expression.Constant((JoinType)((ConstantExpression)originalBody.Arguments[4]).Value),
                        originalBody.Arguments[5],
                Expression.Constant((JoinType)((ConstantExpression)originalBody.Arguments[6]).Value),
                        originalBody.Arguments[7],
                Expression.Constant((JoinType)((ConstantExpression)originalBody.Arguments[8]).Value),
                        originalBody.Arguments[9]
                );

            // The original parameter objects are reused on purpose: the condition arguments moved
            // across refer to these exact ParameterExpression instances, and new parameters would
            // leave them unbound.
            var newExpression = Expression.Lambda<Func<T, T2, T3, T4, T5, T6, JoinQueryInfos>>(newBody, originalExpression.Parameters);

            return newExpression;
        }
    

    }
}
