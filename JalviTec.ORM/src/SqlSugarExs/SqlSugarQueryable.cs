/*
 * Wraps a SqlSugar ISugarQueryable behind this library's IQueryable interface. Filtering,
 * grouping, paging and ordering calls work on the wrapped query and return the same instance, so
 * one wrapper is a single, growing query. Projection, MergeTable and joins return new wrappers
 * that share the same dbContext. Terminal calls such as ToList, Count, First, the aggregates and
 * the tree helpers run the current query and return SqlSugar's result unchanged.
 */
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;

namespace JalviTec.ORM.SqlSugarExs
{
    /// <summary>
    /// SqlSugar查询
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SqlSugarQueryable<T> : IQueryable<T>
    {
        /// <summary>
        /// 数据库连接上下文
        /// </summary>
        protected IORMContext dbContext;
        /// <summary>
        /// The current SqlSugar query. Ordering methods replace it with SqlSugar's returned query;
        /// the other builder methods call it in place.
        /// </summary>
        protected ISugarQueryable<T> ab;
        /// <summary>
        /// Starts a new query over T from the context's client.
        /// </summary>
        internal SqlSugarQueryable(IORMContext dbContext)
        {
            this.dbContext = dbContext;
            ab = dbContext.Client().Queryable<T>();
        }

        /// <summary>
        /// Wraps a query already built by SqlSugar; used when a call changes the result shape or
        /// the table source.
        /// </summary>
        internal SqlSugarQueryable(IORMContext dbContext, ISugarQueryable<T> sugarQueryable)
        {
            this.dbContext = dbContext;
            ab = sugarQueryable;
        }

        /// <summary>
        /// Runs the query with every condition added so far; later builder calls on this instance
        /// still add to the same query.
        /// </summary>
        public List<T> ToList()
        {
            return ab.ToList();
        }

        public DataTable ToDataTable()
        {
            return ab.ToDataTable();
        }

        public string ToSqlString()
        {
            return ab.ToSqlString();
        }

        /// <summary>
        /// The new wrapper holds SqlSugar's merged query, so later conditions on it apply to the
        /// merged result; this instance keeps its own query.
        /// </summary>
        public IQueryable<T> MergeTable()
        {
            return new SqlSugarQueryable<T>(dbContext, ab.MergeTable());
        }

        /// <summary>
        /// All five ToTree overloads forward their arguments unchanged; this one names properties
        /// as strings, the others use expressions.
        /// </summary>
        public List<T> ToTree(string childPropertyName, string parentIdPropertyName, object rootValue, string primaryKeyPropertyName)
        {
            return ab.ToTree(childPropertyName, parentIdPropertyName, rootValue, primaryKeyPropertyName);
        }

        public List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue)
        {
            return ab.ToTree(childListExpression, parentIdExpression, rootValue);
        }

        public List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, Expression<Func<T, object>> primaryKeyExpression)
        {
            return ab.ToTree(childListExpression, parentIdExpression, rootValue, primaryKeyExpression);
        }

        public List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, object[] childIds)
        {
            return ab.ToTree(childListExpression, parentIdExpression, rootValue, childIds);
        }

        public List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, object[] childIds, Expression<Func<T, object>> primaryKeyExpression)
        {
            return ab.ToTree(childListExpression, parentIdExpression, rootValue, childIds, primaryKeyExpression);
        }

        /// <summary>
        /// Both ToParentList overloads forward to SqlSugar; the second adds a condition on the
        /// parent rows.
        /// </summary>
        public List<T> ToParentList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue)
        {
            return ab.ToParentList(parentIdExpression, primaryKeyValue);
        }

        public List<T> ToParentList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue, Expression<Func<T, bool>> parentWhereExpression)
        {
            return ab.ToParentList(parentIdExpression, primaryKeyValue, parentWhereExpression);
        }

        /// <summary>
        /// isContainOneself defaults to true; the array overload takes several starting key values.
        /// </summary>
        public List<T> ToChildList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue, bool isContainOneself = true)
        {
            return ab.ToChildList(parentIdExpression, primaryKeyValue, isContainOneself);
        }

        public List<T> ToChildList(Expression<Func<T, object>> parentIdExpression, object[] primaryKeyValues, bool isContainOneself = true)
        {
            return ab.ToChildList(parentIdExpression, primaryKeyValues, isContainOneself);
        }

        /// <summary>
        /// Both Count overloads run on the current query; the expression overload hands its extra
        /// condition to SqlSugar's Count.
        /// </summary>
        public int Count()
        {
            return ab.Count();
        }

        public int Count(Expression<Func<T, bool>> expression)
        {
            return ab.Count(expression);
        }

        /// <summary>
        /// The field list is a raw string passed through as is.
        /// </summary>
        public IQueryable<T> OrderBy(string orderByFields)
        {
            ab = ab.OrderBy(orderByFields);
            return this;
        }

        /// <summary>
        /// The flag is passed to SqlSugar, which decides whether the ordering applies; the returned
        /// query is kept either way.
        /// </summary>
        public IQueryable<T> OrderByIF(bool isOrderBy, string orderByFields)
        {
            ab = ab.OrderByIF(isOrderBy, orderByFields);
            return this;
        }

        /// <summary>
        /// Ascending order is passed explicitly.
        /// </summary>
        public IQueryable<T> OrderBy(Expression<Func<T, object>> expression)
        {
            ab = ab.OrderBy(expression, SqlSugar.OrderByType.Asc);
            return this;
        }

        public IQueryable<T> OrderByDescending(Expression<Func<T, object>> expression)
        {
            ab = ab.OrderByDescending(expression);
            return this;
        }
        /// <summary>
        /// Behaves like OrderBy(expression) when isOrderBy is true.
        /// </summary>
        public IQueryable<T> OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression)
        {
            ab = ab.OrderByIF(isOrderBy, expression, SqlSugar.OrderByType.Asc);
            return this;
        }
        /// <summary>
        /// Implemented through OrderByIF with Desc rather than a separate descending call.
        /// </summary>
        public IQueryable<T> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression)
        {
            ab = ab.OrderByIF(isOrderBy, expression, SqlSugar.OrderByType.Desc);
            return this;
        }

        /// <summary>
        /// Single and First pass straight to SqlSugar; what happens with zero or several matching
        /// rows is SqlSugar's behavior.
        /// </summary>
        public T Single()
        {
            return ab.Single();
        }

        public T Single(Expression<Func<T, bool>> expression)
        {
            return ab.Single(expression);
        }

        public T First()
        {
            return ab.First();
        }

        public T First(Expression<Func<T, bool>> expression)
        {
            return ab.First(expression);
        }

        /// <summary>
        /// Max, Min and Sum each have a string form taking a field name and an expression form;
        /// TResult is the type SqlSugar returns the aggregate as.
        /// </summary>
        public TResult Max<TResult>(string maxField)
        {
            return ab.Max<TResult>(maxField);
        }

        public TResult Max<TResult>(Expression<Func<T, TResult>> expression)
        {
            return ab.Max(expression);
        }

        public TResult Min<TResult>(string maxField)
        {
            return ab.Min<TResult>(maxField);
        }

        public TResult Min<TResult>(Expression<Func<T, TResult>> expression)
        {
            return ab.Min(expression);
        }

        public TResult Sum<TResult>(string maxField)
        {
            return ab.Sum<TResult>(maxField);
        }

        public TResult Sum<TResult>(Expression<Func<T, TResult>> expression)
        {
            return ab.Sum(expression);
        }

        /// <summary>
        /// Returns a new wrapper over the projected query; this instance still holds the
        /// unprojected query.
        /// </summary>
        public IQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression)
        {
            return new SqlSugarQueryable<TResult>(dbContext, ab.Select(expression));
        }

        /// <summary>
        /// Unlike the generic overload, keeps the element type T and returns this instance.
        /// </summary>
        public IQueryable<T> Select(string select)
        {
            ab.Select(select);
            return this;
        }

        /// <summary>
        /// Having and HavingIF work on the current query and return this instance for chaining.
        /// </summary>
        public IQueryable<T> Having(Expression<Func<T, bool>> expression)
        {
            ab.Having(expression);
            return this;
        }

        public IQueryable<T> HavingIF(bool isHaving, Expression<Func<T, bool>> expression)
        {
            ab.HavingIF(isHaving, expression);
            return this;
        }

        /// <summary>
        /// parameters defaults to null and is passed through unchanged.
        /// </summary>
        public IQueryable<T> Having(string whereString, object parameters = null!)
        {
            ab.Having(whereString, parameters);
            return this;
        }

        /// <summary>
        /// Repeated Where calls go to the same underlying query in call order.
        /// </summary>
        public IQueryable<T> Where(Expression<Func<T, bool>> expression)
        {
            ab.Where(expression);
            return this;
        }

        public IQueryable<T> Where(string whereString, object parameters = null!)
        {
            ab.Where(whereString, parameters);
            return this;
        }

        /// <summary>
        /// The flag goes to SqlSugar, so callers can keep one chain and add a condition only when
        /// needed.
        /// </summary>
        public IQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression)
        {
            ab.WhereIF(isWhere, expression);
            return this;
        }

        public IQueryable<T> WhereIF(bool isWhere, string whereString, object parameters = null!)
        {
            ab.WhereIF(isWhere, whereString, parameters);
            return this;
        }

        /// <summary>
        /// All GroupBy and GroupByIF overloads follow the same in-place pattern.
        /// </summary>
        public IQueryable<T> GroupBy(Expression<Func<T, object>> expression)
        {
            ab.GroupBy(expression);
            return this;
        }

        public IQueryable<T> GroupBy(string groupFileds)
        {
            ab.GroupBy(groupFileds);
            return this;
        }

        public IQueryable<T> GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression)
        {
            ab.GroupByIF(isGroupBy, expression);
            return this;
        }

        public IQueryable<T> GroupByIF(bool isGroupBy, string groupFields)
        {
            ab.GroupByIF(isGroupBy, groupFields);
            return this;
        }

        /// <summary>
        /// Skip and Take pass their counts unchanged; no range checks are made here.
        /// </summary>
        public IQueryable<T> Skip(int index)
        {
            ab.Skip(index);
            return this;
        }

        public IQueryable<T> Take(int num)
        {
            ab.Take(num);
            return this;
        }

        public IQueryable<T> Distinct()
        {
            ab.Distinct();
            return this;
        }

        /// <summary>
        /// Points the query at tableName instead of the mapped table.
        /// </summary>
        public IQueryable<T> AS(string tableName)
        {
            ab.AS(tableName);
            return this;
        }

        /// <summary>
        /// Both Any overloads run an existence check on the current query.
        /// </summary>
        public bool Any(Expression<Func<T, bool>> expression)
        {
            return ab.Any(expression);
        }

        public bool Any()
        {
            return ab.Any();
        }

        /// <summary>
        /// Join methods return a two-type wrapper built from SqlSugar's joined query; further
        /// conditions go to that wrapper, not this one.
        /// </summary>
        public IQueryable<T, T2> InnerJoin<T2>(Expression<Func<T, T2, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2>(dbContext, ab.InnerJoin(joinExpression));
        }

        public IQueryable<T, T2> InnerJoinIF<T2>(bool isJoin, Expression<Func<T, T2, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2>(dbContext, ab.InnerJoinIF(isJoin, joinExpression));
        }

        public IQueryable<T, T2> LeftJoin<T2>(Expression<Func<T, T2, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2>(dbContext, ab.LeftJoin(joinExpression));
        }

        public IQueryable<T, T2> LeftJoinIF<T2>(bool isJoin, Expression<Func<T, T2, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2>(dbContext, ab.LeftJoinIF(isJoin, joinExpression));
        }
    }
}
