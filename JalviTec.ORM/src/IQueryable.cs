using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
namespace JalviTec.ORM
{
    /// <summary>
    /// IQueryable 接口
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IQueryable<T>
    {
        /// <summary>
        /// ToList
        /// </summary>
        /// <returns></returns>
        List<T> ToList();

        /// <summary>
        /// ToDataTable
        /// </summary>
        /// <returns></returns>
        DataTable ToDataTable();

        /// <summary>
        /// ToSqlString
        /// </summary>
        /// <returns></returns>
        string ToSqlString();

        /// <summary>
        /// MergeTable
        /// </summary>
        /// <returns></returns>
        IQueryable<T> MergeTable();

        /// <summary>
        /// ToTree
        /// </summary>
        /// <returns></returns>
        List<T> ToTree(string childPropertyName, string parentIdPropertyName, object rootValue, string primaryKeyPropertyName);

        /// <summary>
        /// ToTree
        /// </summary>
        /// <returns></returns>
        List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue);

        /// <summary>
        /// ToTree
        /// </summary>
        /// <returns></returns>
        List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, Expression<Func<T, object>> primaryKeyExpression);

        /// <summary>
        /// ToTree
        /// </summary>
        /// <returns></returns>
        List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, object [] childIds);

        /// <summary>
        /// ToTree
        /// </summary>
        /// <returns></returns>
        List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, object[] childIds, Expression<Func<T, object>> primaryKeyExpression);

        /// <summary>
        /// ToParentList
        /// </summary>
        /// <param name="parentIdExpression"></param>
        /// <param name="primaryKeyValue"></param>
        /// <returns></returns>
        List<T> ToParentList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue);
        /// <summary>
        /// Same walk up the parent chain as the overload above. parentWhereExpression is an extra
        /// condition applied to the parent rows being collected.
        /// </summary>
        List<T> ToParentList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue, Expression<Func<T, bool>> parentWhereExpression);

        /// <summary>
        /// ToChildList
        /// </summary>
        /// <param name="parentIdExpression"></param>
        /// <param name="primaryKeyValue"></param>
        /// <param name="isContainOneself">是否包含自己 默认为true</param>
        /// <returns></returns>
        List<T> ToChildList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue, bool isContainOneself = true);

        /// <summary>
        /// ToChildList
        /// </summary>
        /// <param name="parentIdExpression"></param>
        /// <param name="primaryKeyValues"></param>
        /// <param name="isContainOneself">是否包含自己 默认为true</param>
        /// <returns></returns>
        List<T> ToChildList(Expression<Func<T, object>> parentIdExpression, object[] primaryKeyValues, bool isContainOneself = true);        

        /// <summary>
        /// 数量
        /// </summary>
        /// <returns></returns>
        int Count();

        /// <summary>
        /// 数量
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        int Count(Expression<Func<T, bool>> expression);

        /// <summary>
        /// Single或者Default
        /// </summary>
        /// <returns></returns>
        T Single();
        
        /// <summary>
        /// Single或者Default
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        T Single(Expression<Func<T, bool>> expression);

        /// <summary>
        /// First或者Default
        /// </summary>
        /// <returns></returns>
        T First();

        /// <summary>
        /// First或者Default
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        T First(Expression<Func<T, bool>> expression);

        /// <summary>
        /// Skip,指定开始索引
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        IQueryable<T> Skip(int index);
        /// <summary>
        /// Take，指定获取数量
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        IQueryable<T> Take(int num);
        /// <summary>
        /// 排重
        /// </summary>
        /// <returns></returns>
        IQueryable<T> Distinct();

        /// <summary>
        /// 指定查询表名称
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        IQueryable<T> AS(string tableName);
        /// <summary>
        /// Any
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        bool Any(Expression<Func<T, bool>> expression);
        /// <summary>
        /// Any
        /// </summary>
        /// <returns></returns>
        bool Any();
        /// <summary>
        /// Max
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="maxField"></param>
        /// <returns></returns>
        TResult Max<TResult>(string maxField);
        /// <summary>
        /// Max
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        TResult Max<TResult>(Expression<Func<T, TResult>> expression);
        /// <summary>
        /// Min
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="minField"></param>
        /// <returns></returns>
        TResult Min<TResult>(string minField);
        /// <summary>
        /// Min
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        TResult Min<TResult>(Expression<Func<T, TResult>> expression);
        /// <summary>
        /// Sum
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="sumField"></param>
        /// <returns></returns>
        TResult Sum<TResult>(string sumField);
        /// <summary>
        /// Sum
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        TResult Sum<TResult>(Expression<Func<T, TResult>> expression);

        /// <summary>
        /// Select
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="expression"></param>
        /// <returns></returns>
        IQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression);
        /// <summary>
        /// Select
        /// </summary>
        /// <param name="select"></param>
        /// <returns></returns>
        IQueryable<T> Select(string select);
        /// <summary>
        /// Having
        /// </summary>
        /// <returns></returns>
        IQueryable<T> Having(Expression<Func<T, bool>> expression);
        /// <summary>
        /// Adds the Having condition only when isHaving is true, otherwise returns the query
        /// unchanged. This lets optional filters be chained without branching, matching WhereIF and
        /// GroupByIF.
        /// </summary>
        IQueryable<T> HavingIF(bool isHaving, Expression<Func<T, bool>> expression);
        /// <summary>
        /// Having
        /// </summary>
        /// <returns></returns>
        IQueryable<T> Having(string whereString, object parameters = null);
        /// <summary>
        /// Where
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        IQueryable<T> Where(Expression<Func<T, bool>> expression);
        /// <summary>
        /// Where 以文本自定义形式
        /// </summary>
        /// <param name="whereString"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        IQueryable<T> Where(string whereString, object parameters = null);
        /// <summary>
        /// WhereIF(isWhere=true)
        /// </summary>
        /// <param name="isWhere"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        IQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);

        /// <summary>
        /// 以文本自定义形式 WhereIF(isWhere=true)
        /// </summary>
        /// <param name="isWhere"></param>
        /// <param name="whereString"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        IQueryable<T> WhereIF(bool isWhere, string whereString, object parameters = null);

        /// <summary>
        /// GroupBy
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        IQueryable<T> GroupBy(Expression<Func<T, object>> expression);
        /// <summary>
        /// GroupBy
        /// </summary>
        /// <param name="groupFileds"></param>
        /// <returns></returns>
        IQueryable<T> GroupBy(string groupFileds);
        /// <summary>
        /// GroupByIF(isGroupBy = true)
        /// </summary>
        /// <param name="isGroupBy"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        IQueryable<T> GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression);

        /// <summary>
        /// GroupByIF(isGroupBy = true)
        /// </summary>
        /// <param name="isGroupBy"></param>
        /// <param name="groupFields"></param>
        /// <returns></returns>
        IQueryable<T> GroupByIF(bool isGroupBy, string groupFields);
        /// <summary>
        /// OrderBy
        /// </summary>
        /// <returns></returns>
        IQueryable<T> OrderBy(string orderByFields);
        /// <summary>
        /// DESC 请传排序条件 如DESC CreateTime ASC ID
        /// </summary>
        /// <param name="isOrderBy"></param>
        /// <param name="orderByFields"></param>
        /// <returns></returns>
        IQueryable<T> OrderByIF(bool isOrderBy, string orderByFields);
        /// <summary>
        /// OrderBy ASC
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        IQueryable<T> OrderBy(Expression<Func<T, object>> expression);

        /// <summary>
        /// OrderBy DESC
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        IQueryable<T> OrderByDescending(Expression<Func<T, object>> expression);

        /// <summary>
        /// OrderByIF(OrderBy)
        /// </summary>
        /// <param name="isOrderBy"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        IQueryable<T> OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression);
        /// <summary>
        /// OrderByIF(OrderByDescending)
        /// </summary>
        /// <param name="isOrderBy"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        IQueryable<T> OrderByDescendingIF(bool isOrderBy, Expression<Func<T, object>> expression);

        /// <summary>
        /// 内连接
        /// </summary>
        /// <typeparam name="T2"></typeparam>
        /// <param name="joinExpression"></param>
        /// <returns></returns>
        IQueryable<T, T2> InnerJoin<T2>(Expression<Func<T, T2, bool>> joinExpression);

        /// <summary>
        /// 左连接
        /// </summary>
        /// <typeparam name="T2"></typeparam>
        /// <param name="joinExpression"></param>
        /// <returns></returns>
        IQueryable<T, T2> LeftJoin<T2>(Expression<Func<T, T2, bool>> joinExpression);
    }
}
