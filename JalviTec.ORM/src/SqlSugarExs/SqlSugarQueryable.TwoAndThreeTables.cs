/*
 * Wraps SqlSugar's two-table and three-table query builders behind the project's IQueryable<T, T2>
 * and IQueryable<T, T2, T3> interfaces, each extending the single-table SqlSugarQueryable<T> base
 * that holds dbContext. A wrapper starts either from a join lambda built with SqlJoinInfos, which
 * ConvertExpression rewrites into SqlSugar's JoinQueryInfos form, or from an already-built
 * SqlSugar queryable. Filtering, ordering, grouping, Having, AS, Distinct and Take forward to the
 * one wrapped SqlSugar builder and return the same wrapper, so a chain of such calls shares one
 * builder. Select, SelectMergeTable and the join methods instead pass the SqlSugar result to a new
 * wrapper of the projected or wider shape with the same dbContext. Max, Min, Sum, Avg and Any
 * return a value directly.
 */
using SqlSugar;
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace JalviTec.ORM.SqlSugarExs
{
    /// <summary>
    /// SqlSugar的查询对象包装类IQueryable的实现类
    /// </summary>
    /// <typeparam name="T"></typeparam>新建的实体类表
    /// <typeparam name="T2"></typeparam>链接的实体类表
    public class SqlSugarQueryable<T, T2> : SqlSugarQueryable<T>, IQueryable<T, T2>
    {
        /// <summary>
        /// The SqlSugar builder every member of this class forwards to. Only the two constructors
        /// that take a join lambda or an existing builder set it, so after the dbContext-only
        /// constructor it is null and the members below need one of the other two.
        /// </summary>
        SqlSugar.ISugarQueryable<T, T2> sugarQueryable;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dbContext"></param>
        internal SqlSugarQueryable(IORMContext dbContext) : base(dbContext)
        {

        }

        /// <summary>
        /// 雙表連表查詢
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="joinExpression"></param>
        internal SqlSugarQueryable(IORMContext dbContext, Expression<Func<T, T2, SqlJoinInfos>> joinExpression) : base(dbContext)
        {
            // The lambda body must be `new SqlJoinInfos(joinType, condition)`. ConvertExpression
            // rewrites it into the JoinQueryInfos form that SqlSugar's multi-table Queryable
            // overload accepts, keeping the same parameters and condition.
            var _joinExpression = ConvertExpression(joinExpression);
            // The SqlSugar client comes from dbContext through SqlSugarContextExtensions.Client,
            // and the builder it creates is also stored in ab on the base class.
            sugarQueryable = SqlSugarContextExtensions.Client(dbContext).Queryable<T, T2>(_joinExpression);
            this.ab = sugarQueryable;
        }

        /// <summary>
        /// Used when SqlSugar has already produced the two-table builder, as Queryable below does.
        /// The given reference is kept as the wrapped builder and is also stored in ab.
        /// </summary>
        internal SqlSugarQueryable(IORMContext dbContext, SqlSugar.ISugarQueryable<T, T2> sugarQueryable) : base(dbContext)
        {
            this.sugarQueryable = sugarQueryable;
            this.ab = this.sugarQueryable;
        }

        /// <summary>
        /// Starts a new two-table query from a boolean join lambda on the client, not from this
        /// wrapper's current builder; only dbContext carries over. TResult and T2Result are free,
        /// so the new query may cover other tables than T and T2.
        /// </summary>
        internal IQueryable<TResult, T2Result> Queryable<TResult, T2Result>(Expression<Func<TResult, T2Result, bool>> joinExpression) where TResult : class, new()
        {
            var result = new SqlSugarQueryable<TResult, T2Result>(this.dbContext, SqlSugarContextExtensions.Client(dbContext).Queryable(joinExpression));
            return result;
        }

        /// <summary>
        /// SelectMergeTable's result becomes the builder of a new single-table wrapper over
        /// TResult. The returned object is that new wrapper, not this one, so later calls in the
        /// chain act on the merged projection.
        /// </summary>
        public IQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, TResult>> expression)
        {
            var result = new SqlSugarQueryable<TResult>(this.dbContext, this.sugarQueryable.SelectMergeTable(expression));
            return result;
        }

        /// <summary>
        /// Hides the base single-table Where, so a filter on T alone still returns the two-table
        /// interface and the chain can go on using two-table members.
        /// </summary>
        public new IQueryable<T, T2> Where(Expression<Func<T, bool>> expression)
        {
            // The value SqlSugar returns is discarded. Returning this depends on Where changing
            // the wrapped builder itself, and every forwarding member below works the same way.
            this.sugarQueryable.Where(expression);
            return this;
        }

        /// <summary>
        /// Filter over both tables, e.g. `(a, b) =&gt; a.Id == b.AId &amp;&amp; b.State == 1`.
        /// </summary>
        public IQueryable<T, T2> Where(Expression<Func<T, T2, bool>> expression)
        {
            this.sugarQueryable.Where(expression);
            return this;
        }

        /// <summary>
        /// A projection over both tables ends the two-table chain. The projected SqlSugar queryable
        /// is wrapped as a new single-table SqlSugarQueryable&lt;TResult&gt;.
        /// </summary>
        public new IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression)
        {
            var result = new SqlSugarQueryable<TResult>(this.dbContext, this.sugarQueryable.Select(expression));
            return result;
        }

        /// <summary>
        /// Explicit interface members like this one can be called only through an IQueryable&lt;T,
        /// T2&gt; reference; a caller holding the concrete class sees only the public two-table
        /// overloads. isWhere goes to SqlSugar's WhereIF, which decides whether the condition is
        /// added.
        /// </summary>
        IQueryable<T, T2> IQueryable<T, T2>.WhereIF(bool isWhere, Expression<Func<T, bool>> expression)
        {
            this.sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }

        public IQueryable<T, T2> WhereIF(bool isWhere, Expression<Func<T, T2, bool>> expression)
        {
            this.sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }
        /// <summary>
        /// whereString is handed to SqlSugar unchanged, together with whereObj, which supplies the
        /// values for the parameters named in the string.
        /// </summary>
        IQueryable<T, T2> IQueryable<T, T2>.Where(string whereString, object whereObj)
        {
            this.sugarQueryable.Where(whereString, whereObj);
            return this;
        }

        IQueryable<T, T2> IQueryable<T, T2>.WhereIF(bool isWhere, string whereString, object whereObj)
        {
            this.sugarQueryable.WhereIF(isWhere, whereString, whereObj);
            return this;
        }
        /// <summary>
        /// The field list string goes straight to SqlSugar's OrderBy, e.g. "a.Id desc"; nothing
        /// checks it here.
        /// </summary>
        IQueryable<T, T2> IQueryable<T, T2>.OrderBy(string orderByFields)
        {
            this.sugarQueryable.OrderBy(orderByFields);
            return this;
        }
        IQueryable<T, T2> IQueryable<T, T2>.OrderBy(Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.OrderBy(expression);
            return this;
        }

        public IQueryable<T, T2> OrderBy(Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.OrderBy(expression);
            return this;
        }

        IQueryable<T, T2> IQueryable<T, T2>.OrderByDescending(Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.OrderByDescending(expression);
            return this;
        }

        public IQueryable<T, T2> OrderByDescending(Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.OrderByDescending(expression);
            return this;
        }

        IQueryable<T, T2> IQueryable<T, T2>.OrderByIF(bool isOrderBy, string orderByFields)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, orderByFields);
            return this;
        }

        IQueryable<T, T2> IQueryable<T, T2>.OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }

        public IQueryable<T, T2> OrderByIF(bool isOrderBy, Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }

        /// <summary>
        /// Descending conditional ordering is written as OrderByIF with OrderByType.Desc. The
        /// two-table overload below does the same.
        /// </summary>
        IQueryable<T, T2> IQueryable<T, T2>.OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        public IQueryable<T, T2> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        /// <summary>
        /// The key comes from T only. The two-table overload below can group by columns of both
        /// tables, e.g. `(a, b) =&gt; new { a.DeptId, b.Type }`.
        /// </summary>
        IQueryable<T, T2> IQueryable<T, T2>.GroupBy(Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.GroupBy(expression);
            return this;
        }

        public IQueryable<T, T2> GroupBy(Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.GroupBy(expression);
            return this;
        }

        IQueryable<T, T2> IQueryable<T, T2>.GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }

        public IQueryable<T, T2> GroupByIF(bool isGroupBy, Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }
        IQueryable<T, T2> IQueryable<T, T2>.GroupByIF(bool isGroupBy, string groupFields)
        {
            this.sugarQueryable.GroupByIF(isGroupBy, groupFields);
            return this;
        }
        /// <summary>
        /// Having variants forward exactly as Where does, but in SQL they filter grouped rows, so
        /// they pair with a GroupBy earlier in the chain.
        /// </summary>
        IQueryable<T, T2> IQueryable<T, T2>.Having(Expression<Func<T, bool>> expression)
        {
            this.sugarQueryable.Having(expression);
            return this;
        }
        public IQueryable<T, T2> Having(Expression<Func<T, T2, bool>> expression)
        {
            this.sugarQueryable.Having(expression);
            return this;
        }
        IQueryable<T, T2> IQueryable<T, T2>.Having(string whereString, object whereObj)
        {
            this.sugarQueryable.Having(whereString, whereObj);
            return this;
        }
        IQueryable<T, T2> IQueryable<T, T2>.HavingIF(bool isHaving, Expression<Func<T, bool>> expression)
        {
            this.sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }

        public IQueryable<T, T2> HavingIF(bool isHaving, Expression<Func<T, T2, bool>> expression)
        {
            this.sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }

        /// <summary>
        /// Max, Min, Sum and Avg run the query at once and return a single value instead of the
        /// wrapper, so each ends a chain. TResult follows the expression: `(a, b) =&gt; b.Amount`
        /// with a decimal Amount gives a decimal.
        /// </summary>
        public TResult Max<TResult>(Expression<Func<T, T2, TResult>> expression)
        {
            return this.sugarQueryable.Max(expression);
        }

        public TResult Min<TResult>(Expression<Func<T, T2, TResult>> expression)
        {
            return this.sugarQueryable.Min(expression);
        }

        public TResult Sum<TResult>(Expression<Func<T, T2, TResult>> expression)
        {
            return this.sugarQueryable.Sum(expression);
        }

        public TResult Avg<TResult>(Expression<Func<T, T2, TResult>> expression)
        {
            return this.sugarQueryable.Avg(expression);
        }

        /// <summary>
        /// Sets the table name SqlSugar uses for entity AsT in the generated SQL. The explicit
        /// AS(string) below passes a name without naming an entity type.
        /// </summary>
        public IQueryable<T, T2> AS<AsT>(string tableName)
        {
            this.sugarQueryable.AS<AsT>(tableName);
            return this;
        }

        IQueryable<T, T2> IQueryable<T, T2>.AS(string tableName)
        {
            this.sugarQueryable.AS(tableName);
            return this;
        }

        /// <summary>
        /// Distinct returns the wrapper, so it can come anywhere before the call that projects or
        /// runs the query.
        /// </summary>
        IQueryable<T, T2> IQueryable<T, T2>.Distinct()
        {
            this.sugarQueryable.Distinct();
            return this;
        }

        /// <summary>
        /// Any runs the query immediately with the given two-table condition and returns a bool
        /// instead of the wrapper.
        /// </summary>
        public bool Any(Expression<Func<T, T2, bool>> expression)
        {
            return this.sugarQueryable.Any(expression);
        }

        /// <summary>
        /// num goes to SqlSugar without any range check in this method.
        /// </summary>
        IQueryable<T, T2> IQueryable<T, T2>.Take(int num)
        {
            this.sugarQueryable.Take(num);
            return this;
        }

        /// <summary>
        /// Adds a third table. SqlSugar's InnerJoin returns a three-table builder, which becomes
        /// the wrapped builder of a new SqlSugarQueryable&lt;T, T2, T3&gt; with the same dbContext.
        /// The returned object is that new wrapper, not this one.
        /// </summary>
        public IQueryable<T, T2, T3> InnerJoin<T3>(Expression<Func<T, T2, T3, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3>(this.dbContext, this.sugarQueryable.InnerJoin(joinExpression));
        }

        /// <summary>
        /// isJoin is handed to SqlSugar's InnerJoinIF. A three-table wrapper is built whatever its
        /// value, so T3 stays in the returned type either way.
        /// </summary>
        public IQueryable<T, T2, T3> InnerJoinIF<T3>(bool isJoin, Expression<Func<T, T2, T3, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3>(this.dbContext, this.sugarQueryable.InnerJoinIF(isJoin, joinExpression));
        }

        /// <summary>
        /// Same promotion to three tables as InnerJoin, using SqlSugar's LeftJoin. LeftJoinIF below
        /// also passes the isJoin flag.
        /// </summary>
        public IQueryable<T, T2, T3> LeftJoin<T3>(Expression<Func<T, T2, T3, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3>(this.dbContext, this.sugarQueryable.LeftJoin(joinExpression));
        }
        public IQueryable<T, T2, T3> LeftJoinIF<T3>(bool isJoin, Expression<Func<T, T2, T3, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3>(this.dbContext, this.sugarQueryable.LeftJoinIF(isJoin, joinExpression));
        }

        /// <summary>
        /// 自定义表达式转换
        /// </summary>
        /// <param name="originalExpression"></param>
        /// <returns></returns>
        private Expression<Func<T, T2, JoinQueryInfos>> ConvertExpression(Expression<Func<T, T2, SqlJoinInfos>> originalExpression)
        {
            // 假设新表达式体为 `new JoinInfo(JoinType.Inner, c.UserId == 1)`
            var newExpressionBody = originalExpression.Body as NewExpression;
            // The body was taken with `as NewExpression`, so a body that is not a constructor call
            // gives null and reading Arguments throws NullReferenceException. Arguments[0] must be
            // a ConstantExpression, such as JoinType.Left written inline; a join type read from a
            // variable or field is a member access, and the cast throws InvalidCastException. Its
            // value is rebuilt as a JoinType constant to match the JoinQueryInfos(JoinType, bool)
            // constructor, and Arguments[1], the condition, is reused as is.
            var newMemberExpression = Expression.New(
                   typeof(JoinQueryInfos).GetConstructor(new[] { typeof(JoinType), typeof(bool) })
                   , Expression.Constant((JoinType)((ConstantExpression)newExpressionBody.Arguments[0]).Value)
                   , newExpressionBody.Arguments[1]
               );

            // The original ParameterExpression objects must be reused because the condition taken
            // from Arguments[1] refers to them; new parameters would leave it pointing at
            // parameters the lambda does not declare. Example: `(a, b) => new
            // SqlJoinInfos(JoinType.Left, a.Id == b.AId)` becomes `(a, b) => new
            // JoinQueryInfos(JoinType.Left, a.Id == b.AId)`.
            return Expression.Lambda<Func<T, T2, JoinQueryInfos>>(newMemberExpression, originalExpression.Parameters);
        }
    }


    /// <summary>
    /// SqlSugar的查询对象包装类IQueryable的实现类
    /// </summary>
    /// <typeparam name="T"></typeparam>新建的实体类表
    /// <typeparam name="T2"></typeparam>链接的实体类表
    /// <typeparam name="T3"></typeparam>链接的实体类表
    public class SqlSugarQueryable<T, T2, T3> : SqlSugarQueryable<T>, IQueryable<T, T2, T3>
    {
        /// <summary>
        /// Three-table builder that every member of this class forwards to. As in the two-table
        /// class, the dbContext-only constructor leaves it null.
        /// </summary>
        SqlSugar.ISugarQueryable<T, T2, T3> sugarQueryable;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dbContext"></param>
        internal SqlSugarQueryable(IORMContext dbContext) : base(dbContext)
        {

        }

        /// <summary>
        /// N表连接
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="joinExpression"></param>
        internal SqlSugarQueryable(IORMContext dbContext, Expression<Func<T, T2, T3, SqlJoinInfos>> joinExpression) : base(dbContext)
        {
            // Same rewrite as the two-table constructor, but the body must be `new
            // SqlJoinInfos(type1, cond1, type2, cond2)`. In SqlSugar's JoinQueryInfos, the first
            // pair joins T2 and the second joins T3.
            var _joinExpression = ConvertExpression(joinExpression);
            sugarQueryable = SqlSugarContextExtensions.Client(dbContext).Queryable<T, T2, T3>(_joinExpression);
            this.ab = sugarQueryable;
        }

        /// <summary>
        /// Used by the two-table InnerJoin and LeftJoin methods. The builder reference they pass is
        /// kept and also stored in ab.
        /// </summary>
        internal SqlSugarQueryable(IORMContext dbContext, SqlSugar.ISugarQueryable<T, T2, T3> sugarQueryable) : base(dbContext)
        {
            this.sugarQueryable = sugarQueryable;
            this.ab = this.sugarQueryable;
        }
        /// <summary>
        /// Starts a new three-table query on the client from a boolean join lambda. Only dbContext
        /// carries over from this wrapper.
        /// </summary>
        internal IQueryable<TResult, T2Result, T3Result> Queryable<TResult, T2Result, T3Result>(Expression<Func<TResult, T2Result, T3Result, bool>> joinExpression) where TResult : class, new()
        {
            var result = new SqlSugarQueryable<TResult, T2Result, T3Result>(this.dbContext, SqlSugarContextExtensions.Client(dbContext).Queryable(joinExpression));
            return result;
        }

        /// <summary>
        /// SelectMergeTable over all three tables. The result is a new single-table wrapper over
        /// TResult, which later chained calls act on.
        /// </summary>
        public IQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, TResult>> expression)
        {
            var result = new SqlSugarQueryable<TResult>(this.dbContext, this.sugarQueryable.SelectMergeTable(expression));
            return result;
        }

        /// <summary>
        /// Hides the base single-table Where so a filter on T alone still returns the three-table
        /// interface.
        /// </summary>
        public new IQueryable<T, T2, T3> Where(Expression<Func<T, bool>> expression)
        {
            this.sugarQueryable.Where(expression);
            return this;
        }

        /// <summary>
        /// A two-parameter filter on the three-table builder can reach only T and T2. Conditions on
        /// T3 need the three-parameter overload below.
        /// </summary>
        public IQueryable<T, T2, T3> Where(Expression<Func<T, T2, bool>> expression)
        {
            this.sugarQueryable.Where(expression);
            return this;
        }

        public IQueryable<T, T2, T3> Where(Expression<Func<T, T2, T3, bool>> expression)
        {
            this.sugarQueryable.Where(expression);
            return this;
        }

        /// <summary>
        /// Projects from T and T2 only, but still over the full three-table query. The result is
        /// wrapped as a new single-table SqlSugarQueryable&lt;TResult&gt;.
        /// </summary>
        public new IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression)
        {
            var result = new SqlSugarQueryable<TResult>(this.dbContext, this.sugarQueryable.Select(expression));
            return result;
        }

        /// <summary>
        /// Full projection, e.g. `(a, b, c) =&gt; new Dto { Name = a.Name, Code = c.Code }`. It
        /// ends the three-table chain in the same way.
        /// </summary>
        public IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, TResult>> expression)
        {
            var result = new SqlSugarQueryable<TResult>(this.dbContext, this.sugarQueryable.Select(expression));
            return result;
        }
        /// <summary>
        /// Like the other explicit members of this class, this is reachable only through an
        /// IQueryable&lt;T, T2, T3&gt; reference.
        /// </summary>
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.WhereIF(bool isWhere, Expression<Func<T, bool>> expression)
        {
            this.sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }

        public IQueryable<T, T2, T3> WhereIF(bool isWhere, Expression<Func<T, T2, bool>> expression)
        {
            this.sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }

        public IQueryable<T, T2, T3> WhereIF(bool isWhere, Expression<Func<T, T2, T3, bool>> expression)
        {
            this.sugarQueryable.WhereIF(isWhere, expression);
            return this;
        }
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.Where(string whereString, object whereObj)
        {
            this.sugarQueryable.Where(whereString, whereObj);
            return this;
        }

        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.WhereIF(bool isWhere, string whereString, object whereObj)
        {
            this.sugarQueryable.WhereIF(isWhere, whereString, whereObj);
            return this;
        }
        /// <summary>
        /// The ordering string goes to SqlSugar unchanged and is not checked here.
        /// </summary>
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.OrderBy(string orderByFields)
        {
            this.sugarQueryable.OrderBy(orderByFields);
            return this;
        }
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.OrderBy(Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.OrderBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3> OrderBy(Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.OrderBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3> OrderBy(Expression<Func<T, T2, T3, object>> expression)
        {
            this.sugarQueryable.OrderBy(expression);
            return this;
        }

        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.OrderByDescending(Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.OrderByDescending(expression);
            return this;
        }

        public IQueryable<T, T2, T3> OrderByDescending(Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.OrderByDescending(expression);
            return this;
        }

        public IQueryable<T, T2, T3> OrderByDescending(Expression<Func<T, T2, T3, object>> expression)
        {
            this.sugarQueryable.OrderByDescending(expression);
            return this;
        }

        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.OrderByIF(bool isOrderBy, string orderByFields)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, orderByFields);
            return this;
        }

        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3> OrderByIF(bool isOrderBy, Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, expression);
            return this;
        }

        /// <summary>
        /// All three conditional descending overloads call OrderByIF with OrderByType.Desc.
        /// </summary>
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        public IQueryable<T, T2, T3> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        public IQueryable<T, T2, T3> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression)
        {
            this.sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
            return this;
        }

        /// <summary>
        /// Grouping on T alone. The overloads below add keys from T2, or from T2 and T3.
        /// </summary>
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.GroupBy(Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.GroupBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3> GroupBy(Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.GroupBy(expression);
            return this;
        }

        public IQueryable<T, T2, T3> GroupBy(Expression<Func<T, T2, T3, object>> expression)
        {
            this.sugarQueryable.GroupBy(expression);
            return this;
        }

        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression)
        {
            this.sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3> GroupByIF(bool isGroupBy, Expression<Func<T, T2, object>> expression)
        {
            this.sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }

        public IQueryable<T, T2, T3> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, object>> expression)
        {
            this.sugarQueryable.GroupByIF(isGroupBy, expression);
            return this;
        }
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.GroupByIF(bool isGroupBy, string groupFields)
        {
            this.sugarQueryable.GroupByIF(isGroupBy, groupFields);
            return this;
        }
        /// <summary>
        /// Having on grouped rows, forwarded the same way as Where for one, two or three
        /// parameters.
        /// </summary>
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.Having(Expression<Func<T, bool>> expression)
        {
            this.sugarQueryable.Having(expression);
            return this;
        }
        public IQueryable<T, T2, T3> Having(Expression<Func<T, T2, bool>> expression)
        {
            this.sugarQueryable.Having(expression);
            return this;
        }
        public IQueryable<T, T2, T3> Having(Expression<Func<T, T2, T3, bool>> expression)
        {
            this.sugarQueryable.Having(expression);
            return this;
        }
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.Having(string whereString, object whereObj)
        {
            this.sugarQueryable.Having(whereString, whereObj);
            return this;
        }
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.HavingIF(bool isHaving, Expression<Func<T, bool>> expression)
        {
            this.sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }

        public IQueryable<T, T2, T3> HavingIF(bool isHaving, Expression<Func<T, T2, bool>> expression)
        {
            this.sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }

        public IQueryable<T, T2, T3> HavingIF(bool isHaving, Expression<Func<T, T2, T3, bool>> expression)
        {
            this.sugarQueryable.HavingIF(isHaving, expression);
            return this;
        }

        /// <summary>
        /// These aggregates run the three-table query at once and return one value, ending the
        /// chain.
        /// </summary>
        public TResult Max<TResult>(Expression<Func<T, T2, T3, TResult>> expression)
        {
            return this.sugarQueryable.Max(expression);
        }

        public TResult Min<TResult>(Expression<Func<T, T2, T3, TResult>> expression)
        {
            return this.sugarQueryable.Min(expression);
        }

        public TResult Sum<TResult>(Expression<Func<T, T2, T3, TResult>> expression)
        {
            return this.sugarQueryable.Sum(expression);
        }

        public TResult Avg<TResult>(Expression<Func<T, T2, T3, TResult>> expression)
        {
            return this.sugarQueryable.Avg(expression);
        }

        /// <summary>
        /// Sets the table name SqlSugar uses for entity AsT, e.g. when AsT is one of the three
        /// joined types.
        /// </summary>
        public IQueryable<T, T2, T3> AS<AsT>(string tableName)
        {
            this.sugarQueryable.AS<AsT>(tableName);
            return this;
        }

        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.AS(string tableName)
        {
            this.sugarQueryable.AS(tableName);
            return this;
        }

        /// <summary>
        /// Distinct returns the wrapper and can sit anywhere before the call that runs the query.
        /// </summary>
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.Distinct()
        {
            this.sugarQueryable.Distinct();
            return this;
        }

        /// <summary>
        /// Any runs the query immediately with the three-table condition and returns whether a row
        /// matches.
        /// </summary>
        public bool Any(Expression<Func<T, T2, T3, bool>> expression)
        {
            return this.sugarQueryable.Any(expression);
        }

        /// <summary>
        /// num reaches SqlSugar without any range check here.
        /// </summary>
        IQueryable<T, T2, T3> IQueryable<T, T2, T3>.Take(int num)
        {
            this.sugarQueryable.Take(num);
            return this;
        }

        /// <summary>
        /// Adds a fourth table. The four-table builder SqlSugar returns becomes the wrapped builder
        /// of a new SqlSugarQueryable&lt;T, T2, T3, T4&gt;, which is the object returned.
        /// </summary>
        public IQueryable<T, T2, T3, T4> InnerJoin<T4>(Expression<Func<T, T2, T3, T4, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4>(this.dbContext, this.sugarQueryable.InnerJoin(joinExpression));
        }

        public IQueryable<T, T2, T3, T4> InnerJoinIF<T4>(bool isJoin, Expression<Func<T, T2, T3, T4, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4>(this.dbContext, this.sugarQueryable.InnerJoinIF(isJoin, joinExpression));
        }

        public IQueryable<T, T2, T3, T4> LeftJoin<T4>(Expression<Func<T, T2, T3, T4, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4>(this.dbContext, this.sugarQueryable.LeftJoin(joinExpression));
        }
        /// <summary>
        /// isJoin goes to SqlSugar's LeftJoinIF. A four-table wrapper is built whatever its value.
        /// </summary>
        public IQueryable<T, T2, T3, T4> LeftJoinIF<T4>(bool isJoin, Expression<Func<T, T2, T3, T4, bool>> joinExpression)
        {
            return new SqlSugarQueryable<T, T2, T3, T4>(this.dbContext, this.sugarQueryable.LeftJoinIF(isJoin, joinExpression));
        }


        /// <summary>
        /// 自定义表达式转换
        /// </summary>
        /// <param name="originalExpression"></param>
        /// <returns></returns>
        private Expression<Func<T, T2, T3, JoinQueryInfos>> ConvertExpression(Expression<Func<T, T2, T3, SqlJoinInfos>> originalExpression)
        {
            // 假设新表达式体为 `new JoinInfo(JoinType.Inner, c.UserId == 1)`
            var newExpressionBody = originalExpression.Body as NewExpression;

            // Four arguments are read in alternating order: join type, condition, join type,
            // condition. Each even index must be a literal join type, for
            // the same ConstantExpression reason as in the two-table version. Fewer than four
            // arguments throws ArgumentOutOfRangeException. If JoinQueryInfos has no constructor
            // with exactly this signature, GetConstructor returns null and Expression.New throws.
            var newMemberExpression = Expression.New(
              typeof(JoinQueryInfos).GetConstructor(new[] { typeof(JoinType), typeof(bool), typeof(JoinType), typeof(bool) })
              , Expression.Constant((JoinType)((ConstantExpression)newExpressionBody.Arguments[0]).Value)
              , newExpressionBody.Arguments[1]
              , Expression.Constant((JoinType)((ConstantExpression)newExpressionBody.Arguments[2]).Value)
              , newExpressionBody.Arguments[3]
          );

            // The three original parameters are reused because both conditions taken from the body
            // refer to them. Example: `(a, b, c) => new SqlJoinInfos(JoinType.Inner, a.Id ==
            // b.AId, JoinType.Left, b.Id == c.BId)` becomes the same lambda with a JoinQueryInfos
            // body.
            return Expression.Lambda<Func<T, T2, T3, JoinQueryInfos>>(newMemberExpression, originalExpression.Parameters);
        }

    }
}
