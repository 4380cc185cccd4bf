/*
 * Declares query interfaces for joins of two to eleven tables, each extending IQueryable<T>, where
 * T is the first table. Up to six tables, each interface redeclares the single-table chaining
 * members with new so they return the joined type. Each also adds overloads whose lambdas take one
 * parameter per table, in join order. InnerJoin and LeftJoin take a lambda over the current tables
 * plus a new one and return the interface one table wider. Select, the aggregates and Any leave
 * the joined form. The seven- to eleven-table interfaces declare no members.
 */
using System;
using System.Linq.Expressions;
namespace JalviTec.ORM
{
    /// <summary>
    /// 2表连接查询. The chaining members of IQueryable&lt;T&gt; are declared again to return this query;
    /// the others take all the tables.
    /// </summary>
    public interface IQueryable<T, T2> : IQueryable<T>
    {
        /// <summary>
        /// Hides the IQueryable&lt;T&gt; member so the chain keeps the two-table type and its
        /// overloads. The lambda still sees only the first table, so a =&gt; a.Id &gt; 0 cannot
        /// name a T2 column.
        /// </summary>
        new IQueryable<T, T2> Where(Expression<Func<T, bool>> expression);
        /// <summary>
        /// isWhere is an ordinary argument, so the caller builds the lambda in every case, and the
        /// return type is the two-table query whatever the bool is.
        /// </summary>
        new IQueryable<T, T2> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);
        new IQueryable<T, T2> Where(string whereString, object whereObj);
        new IQueryable<T, T2> WhereIF(bool isWhere, string whereString, object whereObj);
        /// <summary>
        /// A text ordering, whose column names the compiler does not check, unlike those in the
        /// lambda overloads.
        /// </summary>
        new IQueryable<T, T2> OrderBy(string orderByFields);
        /// <summary>
        /// The key lambda returns object, so a value-type key such as an int is boxed, and its tree
        /// wraps the member access in a Convert node.
        /// </summary>
        new IQueryable<T, T2> OrderBy(Expression<Func<T, object>> expression);
        new IQueryable<T, T2> OrderByDescending(Expression<Func<T, object>> expression);
        new IQueryable<T, T2> OrderByIF(bool isOrderBy, string orderByFields);
        new IQueryable<T, T2> OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression);
        /// <summary>
        /// Groups on first-table members only; grouping on a T2 column needs the two-parameter
        /// overload further down.
        /// </summary>
        new IQueryable<T, T2> GroupBy(Expression<Func<T, object>> expression);
        new IQueryable<T, T2> GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2> GroupByIF(bool isGroupBy, string groupFields);
        /// <summary>
        /// Having over the first table, limited to one parameter just like the one-table Where.
        /// </summary>
        new IQueryable<T, T2> Having(Expression<Func<T, bool>> expression);
        new IQueryable<T, T2> Having(string whereString, object whereObj);
        new IQueryable<T, T2> HavingIF(bool isHaving, Expression<Func<T, bool>> expression);
        /// <summary>
        /// Non-generic AS; the generic AS&lt;AsT&gt; further down takes the same string plus a type
        /// argument.
        /// </summary>
        new IQueryable<T, T2> AS(string tableName);
        /// <summary>
        /// Distinct and Take have no table-bound parameters, so they differ from the
        /// IQueryable&lt;T&gt; members only in returning the two-table query.
        /// </summary>
        new IQueryable<T, T2> Distinct();
        new IQueryable<T, T2> Take(int num);
        /// <summary>
        /// The compiler picks between overloads by lambda parameter count: (a, b) =&gt; a.Id ==
        /// b.OwnerId binds here, while a =&gt; a.Id == 1 binds to the one-table Where.
        /// </summary>
        IQueryable<T, T2> Where(Expression<Func<T, T2, bool>> expression);
        IQueryable<T, T2> WhereIF(bool isWhere, Expression<Func<T, T2, bool>> expression);
        /// <summary>
        /// Keys may come from either table, e.g. (a, b) =&gt; b.CreatedAt, and value-type keys are
        /// boxed as in the one-table form.
        /// </summary>
        IQueryable<T, T2> OrderBy(Expression<Func<T, T2, object>> expression);
        IQueryable<T, T2> OrderByDescending(Expression<Func<T, T2, object>> expression);
        IQueryable<T, T2> OrderByIF(bool isOrderBy, Expression<Func<T, T2, object>> expression);
        IQueryable<T, T2> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, object>> expression);
        IQueryable<T, T2> GroupBy(Expression<Func<T, T2, object>> expression);
        IQueryable<T, T2> GroupByIF(bool isGroupBy, Expression<Func<T, T2, object>> expression);
        IQueryable<T, T2> Having(Expression<Func<T, T2, bool>> expression);
        IQueryable<T, T2> HavingIF(bool isHaving, Expression<Func<T, T2, bool>> expression);
        /// <summary>
        /// Leaves the joined form: the result is IQueryable&lt;TResult&gt;, so later lambdas take a
        /// single TResult, e.g. (a, b) =&gt; new { a.Id, b.Name } gives a query of that anonymous
        /// type.
        /// </summary>
        IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression);
        /// <summary>
        /// Same parameter and return types as Select, so callers choose between the two by name
        /// alone.
        /// </summary>
        IQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, TResult>> expression);
        /// <summary>
        /// Max, Min, Sum and Avg return TResult itself rather than a query, so each ends the chain.
        /// TResult is inferred from the body, e.g. (a, b) =&gt; b.Price gives decimal when Price is
        /// decimal.
        /// </summary>
        TResult Max<TResult>(Expression<Func<T, T2, TResult>> expression);
        TResult Min<TResult>(Expression<Func<T, T2, TResult>> expression);
        TResult Sum<TResult>(Expression<Func<T, T2, TResult>> expression);
        TResult Avg<TResult>(Expression<Func<T, T2, TResult>> expression);
        /// <summary>
        /// Returns bool rather than a query, so it also ends the chain.
        /// </summary>
        bool Any(Expression<Func<T, T2, bool>> expression);
        /// <summary>
        /// AsT appears in no parameter, so it cannot be inferred and must be written out, as in
        /// q.AS&lt;T2&gt;("name"); leaving it out binds the call to the non-generic AS.
        /// </summary>
        IQueryable<T, T2> AS<AsT>(string tableName);
        /// <summary>
        /// Adds a third table. The lambda gets the two current tables and then the new one, e.g.
        /// (a, b, c) =&gt; b.Id == c.BId, and the result is the three-table query.
        /// </summary>
        IQueryable<T, T2, T3> InnerJoin<T3>(Expression<Func<T, T2, T3, bool>> joinExpression);
        /// <summary>
        /// The return type is the three-table query whatever isJoin is, so the code after the call
        /// is typed the same either way.
        /// </summary>
        IQueryable<T, T2, T3> InnerJoinIF<T3>(bool isJoin, Expression<Func<T, T2, T3, bool>> joinExpression);
        /// <summary>
        /// Same parameters and return type as InnerJoin.
        /// </summary>
        IQueryable<T, T2, T3> LeftJoin<T3>(Expression<Func<T, T2, T3, bool>> joinExpression);
        IQueryable<T, T2, T3> LeftJoinIF<T3>(bool isJoin, Expression<Func<T, T2, T3, bool>> joinExpression);
    }

    /// <summary>
    /// 3表连接查询. The chaining members of IQueryable&lt;T&gt; are declared again to return this query;
    /// the others take all the tables.
    /// </summary>
    public interface IQueryable<T, T2, T3> : IQueryable<T>
    {
        /// <summary>
        /// As in the two-table query, the single-table members are redeclared so that chaining
        /// keeps all three type parameters; their lambdas still see only T.
        /// </summary>
        new IQueryable<T, T2, T3> Where(Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3> Where(string whereString, object whereObj);
        new IQueryable<T, T2, T3> WhereIF(bool isWhere, string whereString, object whereObj);
        new IQueryable<T, T2, T3> OrderBy(string orderByFields);
        new IQueryable<T, T2, T3> OrderBy(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3> OrderByDescending(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3> OrderByIF(bool isOrderBy, string orderByFields);
        new IQueryable<T, T2, T3> OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression);
        /// <summary>
        /// Groups on first-table members; the three-parameter overload further down reaches T2 and
        /// T3.
        /// </summary>
        new IQueryable<T, T2, T3> GroupBy(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3> GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3> GroupByIF(bool isGroupBy, string groupFields);
        new IQueryable<T, T2, T3> Having(Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3> Having(string whereString, object whereObj);
        new IQueryable<T, T2, T3> HavingIF(bool isHaving, Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3> AS(string tableName);
        new IQueryable<T, T2, T3> Distinct();
        new IQueryable<T, T2, T3> Take(int num);
        /// <summary>
        /// Lambdas now receive (T, T2, T3) in join order, e.g. (a, b, c) =&gt; c.Status == 1; a
        /// two-parameter lambda matches neither Where declared here.
        /// </summary>
        IQueryable<T, T2, T3> Where(Expression<Func<T, T2, T3, bool>> expression);
        IQueryable<T, T2, T3> WhereIF(bool isWhere, Expression<Func<T, T2, T3, bool>> expression);
        IQueryable<T, T2, T3> OrderBy(Expression<Func<T, T2, T3, object>> expression);
        IQueryable<T, T2, T3> OrderByDescending(Expression<Func<T, T2, T3, object>> expression);
        IQueryable<T, T2, T3> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression);
        IQueryable<T, T2, T3> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression);
        IQueryable<T, T2, T3> GroupBy(Expression<Func<T, T2, T3, object>> expression);
        IQueryable<T, T2, T3> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, object>> expression);
        IQueryable<T, T2, T3> Having(Expression<Func<T, T2, T3, bool>> expression);
        IQueryable<T, T2, T3> HavingIF(bool isHaving, Expression<Func<T, T2, T3, bool>> expression);
        /// <summary>
        /// Projects across all three tables into a single-type query whose later lambdas take one
        /// TResult.
        /// </summary>
        IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        IQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        /// <summary>
        /// Three-table aggregates return the value and end the chain.
        /// </summary>
        TResult Max<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        TResult Min<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        TResult Sum<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        TResult Avg<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        /// <summary>
        /// Existence test over the three tables, returning bool.
        /// </summary>
        bool Any(Expression<Func<T, T2, T3, bool>> expression);
        IQueryable<T, T2, T3> AS<AsT>(string tableName);
        /// <summary>
        /// Adds a fourth table: the lambda lists the three current tables and then the new one, and
        /// the result is the four-table query.
        /// </summary>
        IQueryable<T, T2, T3, T4> InnerJoin<T4>(Expression<Func<T, T2, T3, T4, bool>> joinExpression);
        IQueryable<T, T2, T3, T4> InnerJoinIF<T4>(bool isJoin, Expression<Func<T, T2, T3, T4, bool>> joinExpression);
        IQueryable<T, T2, T3, T4> LeftJoin<T4>(Expression<Func<T, T2, T3, T4, bool>> joinExpression);
        IQueryable<T, T2, T3, T4> LeftJoinIF<T4>(bool isJoin, Expression<Func<T, T2, T3, T4, bool>> joinExpression);
    }

    /// <summary>
    /// 4表连接查询. The chaining members of IQueryable&lt;T&gt; are declared again to return this query;
    /// the others take all the tables.
    /// </summary>
    public interface IQueryable<T, T2, T3, T4> : IQueryable<T>
    {
        /// <summary>
        /// Single-table members redeclared again, now returning the four-table query; their lambdas
        /// take only T.
        /// </summary>
        new IQueryable<T, T2, T3, T4> Where(Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4> Where(string whereString, object whereObj);
        new IQueryable<T, T2, T3, T4> WhereIF(bool isWhere, string whereString, object whereObj);
        new IQueryable<T, T2, T3, T4> OrderBy(string orderByFields);
        new IQueryable<T, T2, T3, T4> OrderBy(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4> OrderByDescending(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4> OrderByIF(bool isOrderBy, string orderByFields);
        new IQueryable<T, T2, T3, T4> OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4> GroupBy(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4> GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4> GroupByIF(bool isGroupBy, string groupFields);
        new IQueryable<T, T2, T3, T4> Having(Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4> Having(string whereString, object whereObj);
        new IQueryable<T, T2, T3, T4> HavingIF(bool isHaving, Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4> AS(string tableName);
        new IQueryable<T, T2, T3, T4> Distinct();
        new IQueryable<T, T2, T3, T4> Take(int num);
        /// <summary>
        /// Four-parameter lambdas in join order, e.g. (a, b, c, d) =&gt; d.Id == a.DId.
        /// </summary>
        IQueryable<T, T2, T3, T4> Where(Expression<Func<T, T2, T3, T4, bool>> expression);
        IQueryable<T, T2, T3, T4> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, bool>> expression);
        IQueryable<T, T2, T3, T4> OrderBy(Expression<Func<T, T2, T3, T4, object>> expression);
        IQueryable<T, T2, T3, T4> OrderByDescending(Expression<Func<T, T2, T3, T4, object>> expression);
        IQueryable<T, T2, T3, T4> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, object>> expression);
        IQueryable<T, T2, T3, T4> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, object>> expression);
        IQueryable<T, T2, T3, T4> GroupBy(Expression<Func<T, T2, T3, T4, object>> expression);
        IQueryable<T, T2, T3, T4> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, object>> expression);
        IQueryable<T, T2, T3, T4> Having(Expression<Func<T, T2, T3, T4, bool>> expression);
        IQueryable<T, T2, T3, T4> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, bool>> expression);
        /// <summary>
        /// Projection into IQueryable&lt;TResult&gt;, which drops the table types from the chain.
        /// </summary>
        IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        IQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        TResult Max<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        TResult Min<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        bool Any(Expression<Func<T, T2, T3, T4, bool>> expression);
        /// <summary>
        /// AsT cannot be inferred from the string, so it is always written out.
        /// </summary>
        IQueryable<T, T2, T3, T4> AS<AsT>(string tableName);
        /// <summary>
        /// Adds a fifth table, which comes last both in the lambda and in the result's type
        /// parameters.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5> InnerJoin<T5>(Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression);
        IQueryable<T, T2, T3, T4, T5> InnerJoinIF<T5>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression);
        IQueryable<T, T2, T3, T4, T5> LeftJoin<T5>(Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression);
        IQueryable<T, T2, T3, T4, T5> LeftJoinIF<T5>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression);
    }

    /// <summary>
    /// 5表连接查询. The chaining members of IQueryable&lt;T&gt; are declared again to return this query;
    /// the others take all the tables.
    /// </summary>
    public interface IQueryable<T, T2, T3, T4, T5> : IQueryable<T>
    {
        /// <summary>
        /// Single-table members redeclared to return the five-table query.
        /// </summary>
        new IQueryable<T, T2, T3, T4, T5> Where(Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4, T5> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4, T5> Where(string whereString, object whereObj);
        new IQueryable<T, T2, T3, T4, T5> WhereIF(bool isWhere, string whereString, object whereObj);
        new IQueryable<T, T2, T3, T4, T5> OrderBy(string orderByFields);
        new IQueryable<T, T2, T3, T4, T5> OrderBy(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5> OrderByDescending(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5> OrderByIF(bool isOrderBy, string orderByFields);
        new IQueryable<T, T2, T3, T4, T5> OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5> GroupBy(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5> GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5> GroupByIF(bool isGroupBy, string groupFields);
        new IQueryable<T, T2, T3, T4, T5> Having(Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4, T5> Having(string whereString, object whereObj);
        new IQueryable<T, T2, T3, T4, T5> HavingIF(bool isHaving, Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4, T5> AS(string tableName);
        new IQueryable<T, T2, T3, T4, T5> Distinct();
        new IQueryable<T, T2, T3, T4, T5> Take(int num);
        /// <summary>
        /// Five-parameter lambdas, in join order.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5> Where(Expression<Func<T, T2, T3, T4, T5, bool>> expression);
        IQueryable<T, T2, T3, T4, T5> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, T5, bool>> expression);
        IQueryable<T, T2, T3, T4, T5> OrderBy(Expression<Func<T, T2, T3, T4, T5, object>> expression);
        IQueryable<T, T2, T3, T4, T5> OrderByDescending(Expression<Func<T, T2, T3, T4, T5, object>> expression);
        IQueryable<T, T2, T3, T4, T5> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, object>> expression);
        IQueryable<T, T2, T3, T4, T5> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, object>> expression);
        IQueryable<T, T2, T3, T4, T5> GroupBy(Expression<Func<T, T2, T3, T4, T5, object>> expression);
        IQueryable<T, T2, T3, T4, T5> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, T5, object>> expression);
        IQueryable<T, T2, T3, T4, T5> Having(Expression<Func<T, T2, T3, T4, T5, bool>> expression);
        IQueryable<T, T2, T3, T4, T5> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, T5, bool>> expression);
        /// <summary>
        /// Projection over the five tables into a single-type query.
        /// </summary>
        IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        IQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        TResult Max<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        TResult Min<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        bool Any(Expression<Func<T, T2, T3, T4, T5, bool>> expression);
        IQueryable<T, T2, T3, T4, T5> AS<AsT>(string tableName);
        /// <summary>
        /// Adds a sixth table: the lambda gets the five current tables and then the new one.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> InnerJoin<T6>(Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression);
        IQueryable<T, T2, T3, T4, T5, T6> InnerJoinIF<T6>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression);
        IQueryable<T, T2, T3, T4, T5, T6> LeftJoin<T6>(Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression);
        IQueryable<T, T2, T3, T4, T5, T6> LeftJoinIF<T6>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression);
    }

    /// <summary>
    /// 6表连接查询. The chaining members of IQueryable&lt;T&gt; are declared again to return this query;
    /// the others take all the tables.
    /// </summary>
    public interface IQueryable<T, T2, T3, T4, T5, T6> : IQueryable<T>
    {
        /// <summary>
        /// The last interface that redeclares the single-table members; they return the six-table
        /// query.
        /// </summary>
        new IQueryable<T, T2, T3, T4, T5, T6> Where(Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4, T5, T6> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4, T5, T6> Where(string whereString, object whereObj);
        new IQueryable<T, T2, T3, T4, T5, T6> WhereIF(bool isWhere, string whereString, object whereObj);
        new IQueryable<T, T2, T3, T4, T5, T6> OrderBy(string orderByFields);
        new IQueryable<T, T2, T3, T4, T5, T6> OrderBy(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5, T6> OrderByDescending(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5, T6> OrderByIF(bool isOrderBy, string orderByFields);
        new IQueryable<T, T2, T3, T4, T5, T6> OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5, T6> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5, T6> GroupBy(Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5, T6> GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression);
        new IQueryable<T, T2, T3, T4, T5, T6> GroupByIF(bool isGroupBy, string groupFields);
        new IQueryable<T, T2, T3, T4, T5, T6> Having(Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4, T5, T6> Having(string whereString, object whereObj);
        new IQueryable<T, T2, T3, T4, T5, T6> HavingIF(bool isHaving, Expression<Func<T, bool>> expression);
        new IQueryable<T, T2, T3, T4, T5, T6> AS(string tableName);
        new IQueryable<T, T2, T3, T4, T5, T6> Distinct();
        new IQueryable<T, T2, T3, T4, T5, T6> Take(int num);
        /// <summary>
        /// Six-parameter lambdas, in join order.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6> Where(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression);
        IQueryable<T, T2, T3, T4, T5, T6> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression);
        IQueryable<T, T2, T3, T4, T5, T6> OrderBy(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression);
        IQueryable<T, T2, T3, T4, T5, T6> OrderByDescending(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression);
        IQueryable<T, T2, T3, T4, T5, T6> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, T6, object>> expression);
        IQueryable<T, T2, T3, T4, T5, T6> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, T6, object>> expression);
        IQueryable<T, T2, T3, T4, T5, T6> GroupBy(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression);
        IQueryable<T, T2, T3, T4, T5, T6> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, T5, T6, object>> expression);
        IQueryable<T, T2, T3, T4, T5, T6> Having(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression);
        IQueryable<T, T2, T3, T4, T5, T6> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression);
        /// <summary>
        /// Projection over all six tables, ending the joined form.
        /// </summary>
        IQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        IQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        TResult Max<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        TResult Min<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        bool Any(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression);
        IQueryable<T, T2, T3, T4, T5, T6> AS<AsT>(string tableName);
        /// <summary>
        /// Adds a seventh table. The seven-table interface declares no members of its own, so after
        /// this call only the IQueryable&lt;T&gt; members remain, with lambdas over T alone, and no
        /// further join is declared.
        /// </summary>
        IQueryable<T, T2, T3, T4, T5, T6, T7> InnerJoin<T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression);
        IQueryable<T, T2, T3, T4, T5, T6, T7> InnerJoinIF<T7>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression);
        IQueryable<T, T2, T3, T4, T5, T6, T7> LeftJoin<T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression);
        IQueryable<T, T2, T3, T4, T5, T6, T7> LeftJoinIF<T7>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression);
    }

    /// <summary>
    /// 7表连接查询; the members of IQueryable&lt;T&gt; act on the joined query.
    /// </summary>
    public interface IQueryable<T, T2, T3, T4, T5, T6, T7> : IQueryable<T>
    {
    }

    /// <summary>
    /// 8表连接查询; the members of IQueryable&lt;T&gt; act on the joined query.
    /// </summary>
    public interface IQueryable<T, T2, T3, T4, T5, T6, T7, T8> : IQueryable<T>
    {
    }

    /// <summary>
    /// 9表连接查询; the members of IQueryable&lt;T&gt; act on the joined query.
    /// </summary>
    public interface IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> : IQueryable<T>
    {
    }

    /// <summary>
    /// 10表连接查询; the members of IQueryable&lt;T&gt; act on the joined query.
    /// </summary>
    public interface IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> : IQueryable<T>
    {
    }

    /// <summary>
    /// 11表连接查询; the members of IQueryable&lt;T&gt; act on the joined query.
    /// </summary>
    public interface IQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> : IQueryable<T>
    {
    }
}
