/*
 * Wraps a five-table SqlSugar join query behind the program's IQueryable<T, T2, T3, T4, T5>
 * interface. Clause methods such as filters, sorts, grouping, Having, AS, Distinct and Take pass
 * their argument to the shared library query and return this, so they chain on one object.
 * Projections and further joins hand the library's result to a new wrapper with the same context.
 * Aggregates and Any run straight away and return a value. A join given in the program's
 * SqlJoinInfos form is first rewritten by ConvertExpression, and the resulting library query is
 * also stored in the base class's ab field.
 */
using SqlSugar;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace JalviTec.ORM.SqlSugarExs;

/// <summary>
/// The type parameters follow the table order of the join. The first lambda parameter in every
/// overload is T, the second is T2, and so on, so a lambda with fewer parameters covers only a
/// leading run of the tables.
/// </summary>
public class SqlSugarQueryable<T, T2, T3, T4, T5> : SqlSugarQueryable<T>, IQueryable<T, T2, T3, T4, T5>
{
    /// <summary>
    /// Only the join-definition and library-query constructors assign this field. The context-only
    /// constructor leaves it at its default.
    /// </summary>
    private ISugarQueryable<T, T2, T3, T4, T5> sugarQueryable;
    /// <summary>
    /// Passes the context to the base class and assigns neither sugarQueryable nor ab.
    /// </summary>
    internal SqlSugarQueryable(IORMContext dbContext) : base(dbContext)
    {

    }
    /// <summary>
    /// Starts a new query from the context's client, built from the rewritten join definition.
    /// </summary>
    internal SqlSugarQueryable(IORMContext dbContext, Expression<Func<T, T2, T3, T4, T5, SqlJoinInfos>> joinExpression) : base(dbContext)
    {
        // Both fields must point at the same library object. The base class works through
        // ab, while this class's filters and sorts mutate sugarQueryable, so they
        // only take effect for base-class operations because the two share one object.
        sugarQueryable = dbContext.Client().Queryable(ConvertExpression(joinExpression));
        ab = sugarQueryable;
    }


    /// <summary>
    /// Wraps a library query that has already been built, such as the one Queryable below creates.
    /// The object is stored as given and not copied, so later clause calls change that same object.
    /// </summary>
    internal SqlSugarQueryable(IORMContext dbContext, ISugarQueryable<T, T2, T3, T4, T5> sugarQueryable) : base(dbContext)
    {
        this.sugarQueryable = sugarQueryable;
        
        ab = this.sugarQueryable;
    }

    /// <summary>
    /// Uses none of this instance's query state. It starts a fresh query from the client with a
    /// plain boolean join condition in the library's own form, and wraps it in a new five-table
    /// wrapper whose type arguments may differ from this one's.
    /// </summary>
    internal IQueryable<TResult, T2Result, T3Result, T4Result, T5Result> Queryable<TResult, T2Result, T3Result, T4Result, T5Result>(Expression<Func<TResult, T2Result, T3Result, T4Result, T5Result, bool>> joinExpression) where TResult : class, new()
    {
        return new SqlSugarQueryable<TResult, T2Result, T3Result, T4Result, T5Result>(dbContext,
               dbContext.Client().Queryable<TResult, T2Result, T3Result, T4Result, T5Result>(joinExpression));
    }
    /// <summary>
    /// Projects the five tables into TResult and wraps the library's result in a new single-type
    /// wrapper. Callers continue with IQueryable&lt;TResult&gt;, not with this object.
    /// </summary>
    public IQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression)
    {
        return new SqlSugarQueryable<TResult>(dbContext, sugarQueryable.SelectMergeTable<TResult>(expression));
    }



    /// <summary>
    /// Each Where overload discards the library's return value and returns this. Chaining therefore
    /// relies on the call changing sugarQueryable itself, as the constructor comment describes. For
    /// example, (a, b) =&gt; a.Id == b.AId filters using only the first two tables.
    /// </summary>
    public IQueryable<T, T2, T3, T4, T5> Where(Expression<Func<T, bool>> expression)
    {
        sugarQueryable.Where(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> Where(Expression<Func<T, T2, bool>> expression)
    {
        sugarQueryable.Where(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> Where(Expression<Func<T, T2, T3, bool>> expression)
    {
        sugarQueryable.Where(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> Where(Expression<Func<T, T2, T3, T4, bool>> expression)
    {
        sugarQueryable.Where(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> Where(Expression<Func<T, T2, T3, T4, T5, bool>> expression)
    {
        sugarQueryable.Where(expression);
        return this;
    }



    /// <summary>
    /// Each Select overload ends the five-type chain and returns a new wrapper around the library's
    /// projection. The lambda may read from the first two, three, four or all five tables.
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


    /// <summary>
    /// Because this is an explicit interface implementation, it can be called only through a
    /// reference of type IQueryable&lt;T, T2, T3, T4, T5&gt;, not through a variable typed as this
    /// class. The same holds for the other explicit members below.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.WhereIF(bool isWhere, Expression<Func<T, bool>> expression)
    {
        sugarQueryable.WhereIF(isWhere, expression);
        return this;
    }
    /// <summary>
    /// The flag is passed on with the condition, so the library adds the filter only when isWhere
    /// is true. For example, WhereIF(name != null, (a, b) =&gt; b.Name == name) adds the filter
    /// only when name is set.
    /// </summary>
    public IQueryable<T, T2, T3, T4, T5> WhereIF(bool isWhere, Expression<Func<T, T2, bool>> expression)
    {
        sugarQueryable.WhereIF(isWhere, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> WhereIF(bool isWhere, Expression<Func<T, T2, T3, bool>> expression)
    {
        sugarQueryable.WhereIF(isWhere, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, bool>> expression)
    {
        sugarQueryable.WhereIF(isWhere, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, T5, bool>> expression)
    {
        sugarQueryable.WhereIF(isWhere, expression);
        return this;
    }

    /// <summary>
    /// The SQL condition is passed as text together with whereObj, which carries the parameter
    /// values for that text. The string goes to the library unchanged.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.Where(String whereString, Object whereObj)
    {
        sugarQueryable.Where(whereString, whereObj);
        return this;
    }
    /// <summary>
    /// Combines the flag with the text condition in the same way as the expression-based WhereIF
    /// overloads.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.WhereIF(bool isWhere, String whereString, Object whereObj)
    {
        sugarQueryable.WhereIF(isWhere, whereString, whereObj);
        return this;
    }




    /// <summary>
    /// The field list is passed to the library as raw ORDER BY text.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.OrderBy(string orderByFields)
    {
        sugarQueryable.OrderBy(orderByFields);
        return this;
    }
    /// <summary>
    /// Sorts on a value from the first table only. The overloads below take more lambda parameters
    /// so a sort key can come from later tables.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.OrderBy(Expression<Func<T, object>> expression)
    {
        sugarQueryable.OrderBy(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderBy(Expression<Func<T, T2, object>> expression)
    {
        sugarQueryable.OrderBy(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderBy(Expression<Func<T, T2, T3, object>> expression)
    {
        sugarQueryable.OrderBy(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderBy(Expression<Func<T, T2, T3, T4, object>> expression)
    {
        sugarQueryable.OrderBy(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderBy(Expression<Func<T, T2, T3, T4, T5, object>> expression)
    {
        sugarQueryable.OrderBy(expression);
        return this;
    }


    /// <summary>
    /// Descending counterparts of the OrderBy overloads, with the same table-prefix rule for lambda
    /// parameters.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.OrderByDescending(Expression<Func<T, object>> expression)
    {
        sugarQueryable.OrderByDescending(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByDescending(Expression<Func<T, T2, object>> expression)
    {
        sugarQueryable.OrderByDescending(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByDescending(Expression<Func<T, T2, T3, object>> expression)
    {
        sugarQueryable.OrderByDescending(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByDescending(Expression<Func<T, T2, T3, T4, object>> expression)
    {
        sugarQueryable.OrderByDescending(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByDescending(Expression<Func<T, T2, T3, T4, T5, object>> expression)
    {
        sugarQueryable.OrderByDescending(expression);
        return this;
    }





    /// <summary>
    /// Adds the raw ordering text only when isOrderBy is true.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.OrderByIF(bool isOrderBy, string orderByFields)
    {
        sugarQueryable.OrderByIF(isOrderBy, orderByFields);
        return this;
    }
    /// <summary>
    /// The expression-based OrderByIF overloads pass both the flag and the key to the library,
    /// which applies the sort only when the flag is true.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression)
    {
        sugarQueryable.OrderByIF(isOrderBy, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByIF(bool isOrderBy, Expression<Func<T, T2, object>> expression)
    {
        sugarQueryable.OrderByIF(isOrderBy, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression)
    {
        sugarQueryable.OrderByIF(isOrderBy, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, object>> expression)
    {
        sugarQueryable.OrderByIF(isOrderBy, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, object>> expression)
    {
        sugarQueryable.OrderByIF(isOrderBy, expression);
        return this;
    }



    /// <summary>
    /// There is no separate descending library call here. Each OrderByDescendingIF passes
    /// OrderByType.Desc to the library's OrderByIF, so a false flag adds nothing and a true flag
    /// adds a descending sort.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression)
    {
        sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, object>> expression)
    {
        sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression)
    {
        sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, object>> expression)
    {
        sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, object>> expression)
    {
        sugarQueryable.OrderByIF(isOrderBy, expression, OrderByType.Desc);
        return this;
    }


    /// <summary>
    /// The grouping key can come from any leading run of the tables. Like the other clause methods,
    /// it returns this.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.GroupBy(Expression<Func<T, object>> expression)
    {
        sugarQueryable.GroupBy(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> GroupBy(Expression<Func<T, T2, object>> expression)
    {
        sugarQueryable.GroupBy(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> GroupBy(Expression<Func<T, T2, T3, object>> expression)
    {
        sugarQueryable.GroupBy(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> GroupBy(Expression<Func<T, T2, T3, T4, object>> expression)
    {
        sugarQueryable.GroupBy(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> GroupBy(Expression<Func<T, T2, T3, T4, T5, object>> expression)
    {
        sugarQueryable.GroupBy(expression);
        return this;
    }




    /// <summary>
    /// Groups only when isGroupBy is true, and otherwise leaves the query unchanged.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression)
    {
        sugarQueryable.GroupByIF(isGroupBy, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> GroupByIF(bool isGroupBy, Expression<Func<T, T2, object>> expression)
    {
        sugarQueryable.GroupByIF(isGroupBy, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, object>> expression)
    {
        sugarQueryable.GroupByIF(isGroupBy, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, object>> expression)
    {
        sugarQueryable.GroupByIF(isGroupBy, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, T5, object>> expression)
    {
        sugarQueryable.GroupByIF(isGroupBy, expression);
        return this;
    }

    /// <summary>
    /// Passes the grouping columns to the library as raw text.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.GroupByIF(bool isGroupBy, string groupFields)
    {
        sugarQueryable.GroupByIF(isGroupBy, groupFields);
        return this;
    }





    /// <summary>
    /// These Having overloads add a condition on grouped results. They are meant to be combined
    /// with an earlier GroupBy on the same object.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.Having(Expression<Func<T, bool>> expression)
    {
        sugarQueryable.Having(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> Having(Expression<Func<T, T2, bool>> expression)
    {
        sugarQueryable.Having(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> Having(Expression<Func<T, T2, T3, bool>> expression)
    {
        sugarQueryable.Having(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> Having(Expression<Func<T, T2, T3, T4, bool>> expression)
    {
        sugarQueryable.Having(expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> Having(Expression<Func<T, T2, T3, T4, T5, bool>> expression)
    {
        sugarQueryable.Having(expression);
        return this;
    }


    /// <summary>
    /// A text HAVING condition whose parameter values come from whereObj, in the same way as the
    /// text Where.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.Having(String whereString, Object whereObj)
    {
        sugarQueryable.Having(whereString, whereObj);
        return this;
    }



    /// <summary>
    /// Adds the Having condition only when isHaving is true.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.HavingIF(bool isHaving, Expression<Func<T, bool>> expression)
    {
        sugarQueryable.HavingIF(isHaving, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> HavingIF(bool isHaving, Expression<Func<T, T2, bool>> expression)
    {
        sugarQueryable.HavingIF(isHaving, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> HavingIF(bool isHaving, Expression<Func<T, T2, T3, bool>> expression)
    {
        sugarQueryable.HavingIF(isHaving, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, bool>> expression)
    {
        sugarQueryable.HavingIF(isHaving, expression);
        return this;
    }
    public IQueryable<T, T2, T3, T4, T5> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, T5, bool>> expression)
    {
        sugarQueryable.HavingIF(isHaving, expression);
        return this;
    }



    /// <summary>
    /// Runs the query built so far and returns one scalar value. Unlike the clause methods, it does
    /// not return the wrapper. Max, Min, Sum and Avg here accept only lambdas over all five tables.
    /// </summary>
    public TResult Max<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression)
    {
        return sugarQueryable.Max(expression);
    }
    public TResult Min<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression)
    {
        return sugarQueryable.Min(expression);
    }
    public TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression)
    {
        return sugarQueryable.Sum(expression);
    }
    public TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression)
    {
        return sugarQueryable.Avg(expression);
    }
    /// <summary>
    /// Passes a table name with type AsT to the library, then returns this so chaining continues.
    /// </summary>
    public IQueryable<T, T2, T3, T4, T5> AS<AsT>(String tableName)
    {
        sugarQueryable.AS<AsT>(tableName);
        return this;
    }

    /// <summary>
    /// The version without a type argument passes only the table name.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.AS(String tableName)
    {
        sugarQueryable.AS(tableName);
        return this;
    }




    /// <summary>
    /// Marks the query as distinct on the shared library object and returns this.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.Distinct()
    {
        sugarQueryable.Distinct();
        return this;
    }



    /// <summary>
    /// Runs the query with the extra condition and returns whether any row matches. It does not add
    /// the condition to this query.
    /// </summary>
    public bool Any(Expression<Func<T, T2, T3, T4, T5, bool>> expression)
    {
        return sugarQueryable.Any(expression);
    }

    /// <summary>
    /// Passes the row limit to the library and returns this.
    /// </summary>
    IQueryable<T, T2, T3, T4, T5> IQueryable<T, T2, T3, T4, T5>.Take(int num)
    {
        sugarQueryable.Take(num);
        return this;
    }



    /// <summary>
    /// Builds a six-table wrapper around the library's join result. Conditions already added to
    /// this object are part of the query that the join is built from.
    /// </summary>
    public IQueryable<T, T2, T3, T4, T5, T6> InnerJoin<T6>(Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression)
    {
        return new SqlSugarQueryable<T, T2, T3, T4, T5, T6>(dbContext, sugarQueryable.InnerJoin(joinExpression));
    }
    /// <summary>
    /// The flag goes to the library with the join condition. The result is wrapped as a six-table
    /// query whatever the flag's value.
    /// </summary>
    public IQueryable<T, T2, T3, T4, T5, T6> InnerJoinIF<T6>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression)
    {
        return new SqlSugarQueryable<T, T2, T3, T4, T5, T6>(dbContext, sugarQueryable.InnerJoinIF<T6>(isJoin, joinExpression));
    }

    /// <summary>
    /// The left-join version of InnerJoin, built from the same query in the same way.
    /// </summary>
    public IQueryable<T, T2, T3, T4, T5, T6> LeftJoin<T6>(Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression)
    {
        return new SqlSugarQueryable<T, T2, T3, T4, T5, T6>(dbContext, sugarQueryable.LeftJoin(joinExpression));
    }

    /// <summary>
    /// Passes isJoin to the library together with the left-join condition, and wraps the result as
    /// a six-table query.
    /// </summary>
    public IQueryable<T, T2, T3, T4, T5, T6> LeftJoinIF<T6>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression)
    {
        return new SqlSugarQueryable<T, T2, T3, T4, T5, T6>(dbContext, sugarQueryable.LeftJoinIF(isJoin, joinExpression));
    }



    /// <summary>
    /// Rewrites a join definition in the program's SqlJoinInfos form into the library's
    /// JoinQueryInfos form. The body must be a single constructor call with eight arguments in four
    /// (join type, condition) pairs. Any other body makes the cast below yield null, and the next
    /// line then throws NullReferenceException. Fewer than eight arguments throws an index error.
    /// </summary>
    private Expression<Func<T, T2, T3, T4, T5, JoinQueryInfos>> ConvertExpression(Expression<Func<T, T2, T3, T4, T5, SqlJoinInfos>> originalExpression)
    {
        // Each even argument index must be a ConstantExpression, so join types have to be written
        // as literal values. A join type held in a variable shows up as a member access, and the
        // cast to ConstantExpression then throws InvalidCastException.
        var originalNewExpression = originalExpression.Body as NewExpression;
        // The constructor is looked up by this exact parameter list of four JoinType and Boolean
        // pairs. Odd arguments, the join conditions, are reused unchanged. Only the join-type
        // constants are rebuilt as constants of the library's JoinType.
        var newExpression = Expression.New(typeof(JoinQueryInfos).GetConstructor(new[] {
            typeof(JoinType), typeof(Boolean),
            typeof(JoinType), typeof(Boolean),
            typeof(JoinType), typeof(Boolean),
            typeof(JoinType), typeof(Boolean)
            }), Expression.Constant((JoinType)((ConstantExpression)originalNewExpression.Arguments[0]).Value),
                originalNewExpression.Arguments[1],
                Expression.Constant((JoinType)((ConstantExpression)originalNewExpression.Arguments[2]).Value),
                originalNewExpression.Arguments[3],
                Expression.Constant((JoinType)((ConstantExpression)originalNewExpression.Arguments[4]).Value),
                originalNewExpression.Arguments[5],
                Expression.Constant((JoinType)((ConstantExpression)originalNewExpression.Arguments[6]).Value),
                originalNewExpression.Arguments[7]);

        // The original parameter objects are reused because the condition arguments refer to those
        // exact ParameterExpression instances. New parameters would leave the conditions pointing
        // at parameters the lambda does not declare.
        var returnExpression = Expression.Lambda<Func<T, T2, T3, T4, T5, JoinQueryInfos>>(newExpression, originalExpression.Parameters);

        return returnExpression;
    }

}
