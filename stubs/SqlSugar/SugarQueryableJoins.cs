// Replaces SqlSugar's multi-table queries (the package is not served): ISugarQueryable<T, T2> up to
// eleven tables, one pattern for each number of tables. Each adds the members over all of its tables to
// those of the query with one table fewer; conditions change the query in place, joins make a new one.
using System;
using System.Linq.Expressions;

namespace SqlSugar
{
    public interface ISugarQueryable<T, T2> : ISugarQueryable<T>
    {
        ISugarQueryable<T, T2> Where(Expression<Func<T, T2, bool>> expression);
        ISugarQueryable<T, T2> WhereIF(bool isWhere, Expression<Func<T, T2, bool>> expression);
        ISugarQueryable<T, T2> OrderBy(Expression<Func<T, T2, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T, T2> OrderByDescending(Expression<Func<T, T2, object>> expression);
        ISugarQueryable<T, T2> OrderByIF(bool isOrderBy, Expression<Func<T, T2, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T, T2> GroupBy(Expression<Func<T, T2, object>> expression);
        ISugarQueryable<T, T2> GroupByIF(bool isGroupBy, Expression<Func<T, T2, object>> expression);
        ISugarQueryable<T, T2> Having(Expression<Func<T, T2, bool>> expression);
        ISugarQueryable<T, T2> HavingIF(bool isHaving, Expression<Func<T, T2, bool>> expression);
        ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression);
        ISugarQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, TResult>> expression);
        TResult Max<TResult>(Expression<Func<T, T2, TResult>> expression);
        TResult Min<TResult>(Expression<Func<T, T2, TResult>> expression);
        TResult Sum<TResult>(Expression<Func<T, T2, TResult>> expression);
        TResult Avg<TResult>(Expression<Func<T, T2, TResult>> expression);
        bool Any(Expression<Func<T, T2, bool>> expression);
        ISugarQueryable<T, T2> AS<AsT>(string tableName);
        ISugarQueryable<T, T2, T3> InnerJoin<T3>(Expression<Func<T, T2, T3, bool>> joinExpression);
        ISugarQueryable<T, T2, T3> InnerJoinIF<T3>(bool isJoin, Expression<Func<T, T2, T3, bool>> joinExpression);
        ISugarQueryable<T, T2, T3> LeftJoin<T3>(Expression<Func<T, T2, T3, bool>> joinExpression);
        ISugarQueryable<T, T2, T3> LeftJoinIF<T3>(bool isJoin, Expression<Func<T, T2, T3, bool>> joinExpression);
    }

    class SugarQueryable<T, T2> : SugarQueryable<T>, ISugarQueryable<T, T2>
    {
        internal SugarQueryable(QueryBuilder builder) : base(builder) { }

        public ISugarQueryable<T, T2> Where(Expression<Func<T, T2, bool>> expression) { Builder.Add(Builder.Wheres, expression); return this; }
        public ISugarQueryable<T, T2> WhereIF(bool isWhere, Expression<Func<T, T2, bool>> expression) { Builder.Add(Builder.Wheres, expression, isWhere); return this; }
        public ISugarQueryable<T, T2> OrderBy(Expression<Func<T, T2, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, true, type); return this; }
        public ISugarQueryable<T, T2> OrderByDescending(Expression<Func<T, T2, object>> expression) { Builder.Add(Builder.OrderBys, expression, true, OrderByType.Desc); return this; }
        public ISugarQueryable<T, T2> OrderByIF(bool isOrderBy, Expression<Func<T, T2, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, isOrderBy, type); return this; }
        public ISugarQueryable<T, T2> GroupBy(Expression<Func<T, T2, object>> expression) { Builder.Add(Builder.GroupBys, expression); return this; }
        public ISugarQueryable<T, T2> GroupByIF(bool isGroupBy, Expression<Func<T, T2, object>> expression) { Builder.Add(Builder.GroupBys, expression, isGroupBy); return this; }
        public ISugarQueryable<T, T2> Having(Expression<Func<T, T2, bool>> expression) { Builder.Add(Builder.Havings, expression); return this; }
        public ISugarQueryable<T, T2> HavingIF(bool isHaving, Expression<Func<T, T2, bool>> expression) { Builder.Add(Builder.Havings, expression, isHaving); return this; }
        public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, TResult>> expression) => SelectAs<TResult>(expression);
        public ISugarQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, TResult>> expression) => SelectAs<TResult>(expression).MergeTable();
        public TResult Max<TResult>(Expression<Func<T, T2, TResult>> expression) => Aggregate<TResult>("MAX", expression);
        public TResult Min<TResult>(Expression<Func<T, T2, TResult>> expression) => Aggregate<TResult>("MIN", expression);
        public TResult Sum<TResult>(Expression<Func<T, T2, TResult>> expression) => Aggregate<TResult>("SUM", expression);
        public TResult Avg<TResult>(Expression<Func<T, T2, TResult>> expression) => Aggregate<TResult>("AVG", expression);
        public bool Any(Expression<Func<T, T2, bool>> expression) => AnyWith(expression);
        public ISugarQueryable<T, T2> AS<AsT>(string tableName) { Builder.As(typeof(AsT), tableName); return this; }
        public ISugarQueryable<T, T2, T3> InnerJoin<T3>(Expression<Func<T, T2, T3, bool>> joinExpression) => new SugarQueryable<T, T2, T3>(Builder.JoinWith(JoinType.Inner, joinExpression, true));
        public ISugarQueryable<T, T2, T3> InnerJoinIF<T3>(bool isJoin, Expression<Func<T, T2, T3, bool>> joinExpression) => new SugarQueryable<T, T2, T3>(Builder.JoinWith(JoinType.Inner, joinExpression, isJoin));
        public ISugarQueryable<T, T2, T3> LeftJoin<T3>(Expression<Func<T, T2, T3, bool>> joinExpression) => new SugarQueryable<T, T2, T3>(Builder.JoinWith(JoinType.Left, joinExpression, true));
        public ISugarQueryable<T, T2, T3> LeftJoinIF<T3>(bool isJoin, Expression<Func<T, T2, T3, bool>> joinExpression) => new SugarQueryable<T, T2, T3>(Builder.JoinWith(JoinType.Left, joinExpression, isJoin));
    }

    public interface ISugarQueryable<T, T2, T3> : ISugarQueryable<T, T2>
    {
        ISugarQueryable<T, T2, T3> Where(Expression<Func<T, T2, T3, bool>> expression);
        ISugarQueryable<T, T2, T3> WhereIF(bool isWhere, Expression<Func<T, T2, T3, bool>> expression);
        ISugarQueryable<T, T2, T3> OrderBy(Expression<Func<T, T2, T3, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T, T2, T3> OrderByDescending(Expression<Func<T, T2, T3, object>> expression);
        ISugarQueryable<T, T2, T3> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T, T2, T3> GroupBy(Expression<Func<T, T2, T3, object>> expression);
        ISugarQueryable<T, T2, T3> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, object>> expression);
        ISugarQueryable<T, T2, T3> Having(Expression<Func<T, T2, T3, bool>> expression);
        ISugarQueryable<T, T2, T3> HavingIF(bool isHaving, Expression<Func<T, T2, T3, bool>> expression);
        ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        ISugarQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        TResult Max<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        TResult Min<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        TResult Sum<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        TResult Avg<TResult>(Expression<Func<T, T2, T3, TResult>> expression);
        bool Any(Expression<Func<T, T2, T3, bool>> expression);
        ISugarQueryable<T, T2, T3, T4> InnerJoin<T4>(Expression<Func<T, T2, T3, T4, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4> InnerJoinIF<T4>(bool isJoin, Expression<Func<T, T2, T3, T4, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4> LeftJoin<T4>(Expression<Func<T, T2, T3, T4, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4> LeftJoinIF<T4>(bool isJoin, Expression<Func<T, T2, T3, T4, bool>> joinExpression);
    }

    class SugarQueryable<T, T2, T3> : SugarQueryable<T, T2>, ISugarQueryable<T, T2, T3>
    {
        internal SugarQueryable(QueryBuilder builder) : base(builder) { }

        public ISugarQueryable<T, T2, T3> Where(Expression<Func<T, T2, T3, bool>> expression) { Builder.Add(Builder.Wheres, expression); return this; }
        public ISugarQueryable<T, T2, T3> WhereIF(bool isWhere, Expression<Func<T, T2, T3, bool>> expression) { Builder.Add(Builder.Wheres, expression, isWhere); return this; }
        public ISugarQueryable<T, T2, T3> OrderBy(Expression<Func<T, T2, T3, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, true, type); return this; }
        public ISugarQueryable<T, T2, T3> OrderByDescending(Expression<Func<T, T2, T3, object>> expression) { Builder.Add(Builder.OrderBys, expression, true, OrderByType.Desc); return this; }
        public ISugarQueryable<T, T2, T3> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, isOrderBy, type); return this; }
        public ISugarQueryable<T, T2, T3> GroupBy(Expression<Func<T, T2, T3, object>> expression) { Builder.Add(Builder.GroupBys, expression); return this; }
        public ISugarQueryable<T, T2, T3> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, object>> expression) { Builder.Add(Builder.GroupBys, expression, isGroupBy); return this; }
        public ISugarQueryable<T, T2, T3> Having(Expression<Func<T, T2, T3, bool>> expression) { Builder.Add(Builder.Havings, expression); return this; }
        public ISugarQueryable<T, T2, T3> HavingIF(bool isHaving, Expression<Func<T, T2, T3, bool>> expression) { Builder.Add(Builder.Havings, expression, isHaving); return this; }
        public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, TResult>> expression) => SelectAs<TResult>(expression);
        public ISugarQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, TResult>> expression) => SelectAs<TResult>(expression).MergeTable();
        public TResult Max<TResult>(Expression<Func<T, T2, T3, TResult>> expression) => Aggregate<TResult>("MAX", expression);
        public TResult Min<TResult>(Expression<Func<T, T2, T3, TResult>> expression) => Aggregate<TResult>("MIN", expression);
        public TResult Sum<TResult>(Expression<Func<T, T2, T3, TResult>> expression) => Aggregate<TResult>("SUM", expression);
        public TResult Avg<TResult>(Expression<Func<T, T2, T3, TResult>> expression) => Aggregate<TResult>("AVG", expression);
        public bool Any(Expression<Func<T, T2, T3, bool>> expression) => AnyWith(expression);
        public ISugarQueryable<T, T2, T3, T4> InnerJoin<T4>(Expression<Func<T, T2, T3, T4, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4>(Builder.JoinWith(JoinType.Inner, joinExpression, true));
        public ISugarQueryable<T, T2, T3, T4> InnerJoinIF<T4>(bool isJoin, Expression<Func<T, T2, T3, T4, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4>(Builder.JoinWith(JoinType.Inner, joinExpression, isJoin));
        public ISugarQueryable<T, T2, T3, T4> LeftJoin<T4>(Expression<Func<T, T2, T3, T4, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4>(Builder.JoinWith(JoinType.Left, joinExpression, true));
        public ISugarQueryable<T, T2, T3, T4> LeftJoinIF<T4>(bool isJoin, Expression<Func<T, T2, T3, T4, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4>(Builder.JoinWith(JoinType.Left, joinExpression, isJoin));
    }

    public interface ISugarQueryable<T, T2, T3, T4> : ISugarQueryable<T, T2, T3>
    {
        ISugarQueryable<T, T2, T3, T4> Where(Expression<Func<T, T2, T3, T4, bool>> expression);
        ISugarQueryable<T, T2, T3, T4> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, bool>> expression);
        ISugarQueryable<T, T2, T3, T4> OrderBy(Expression<Func<T, T2, T3, T4, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T, T2, T3, T4> OrderByDescending(Expression<Func<T, T2, T3, T4, object>> expression);
        ISugarQueryable<T, T2, T3, T4> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T, T2, T3, T4> GroupBy(Expression<Func<T, T2, T3, T4, object>> expression);
        ISugarQueryable<T, T2, T3, T4> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, object>> expression);
        ISugarQueryable<T, T2, T3, T4> Having(Expression<Func<T, T2, T3, T4, bool>> expression);
        ISugarQueryable<T, T2, T3, T4> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, bool>> expression);
        ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        ISugarQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        TResult Max<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        TResult Min<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression);
        bool Any(Expression<Func<T, T2, T3, T4, bool>> expression);
        ISugarQueryable<T, T2, T3, T4, T5> InnerJoin<T5>(Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5> InnerJoinIF<T5>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5> LeftJoin<T5>(Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5> LeftJoinIF<T5>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression);
    }

    class SugarQueryable<T, T2, T3, T4> : SugarQueryable<T, T2, T3>, ISugarQueryable<T, T2, T3, T4>
    {
        internal SugarQueryable(QueryBuilder builder) : base(builder) { }

        public ISugarQueryable<T, T2, T3, T4> Where(Expression<Func<T, T2, T3, T4, bool>> expression) { Builder.Add(Builder.Wheres, expression); return this; }
        public ISugarQueryable<T, T2, T3, T4> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, bool>> expression) { Builder.Add(Builder.Wheres, expression, isWhere); return this; }
        public ISugarQueryable<T, T2, T3, T4> OrderBy(Expression<Func<T, T2, T3, T4, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, true, type); return this; }
        public ISugarQueryable<T, T2, T3, T4> OrderByDescending(Expression<Func<T, T2, T3, T4, object>> expression) { Builder.Add(Builder.OrderBys, expression, true, OrderByType.Desc); return this; }
        public ISugarQueryable<T, T2, T3, T4> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, isOrderBy, type); return this; }
        public ISugarQueryable<T, T2, T3, T4> GroupBy(Expression<Func<T, T2, T3, T4, object>> expression) { Builder.Add(Builder.GroupBys, expression); return this; }
        public ISugarQueryable<T, T2, T3, T4> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, object>> expression) { Builder.Add(Builder.GroupBys, expression, isGroupBy); return this; }
        public ISugarQueryable<T, T2, T3, T4> Having(Expression<Func<T, T2, T3, T4, bool>> expression) { Builder.Add(Builder.Havings, expression); return this; }
        public ISugarQueryable<T, T2, T3, T4> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, bool>> expression) { Builder.Add(Builder.Havings, expression, isHaving); return this; }
        public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression) => SelectAs<TResult>(expression);
        public ISugarQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression) => SelectAs<TResult>(expression).MergeTable();
        public TResult Max<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression) => Aggregate<TResult>("MAX", expression);
        public TResult Min<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression) => Aggregate<TResult>("MIN", expression);
        public TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression) => Aggregate<TResult>("SUM", expression);
        public TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, TResult>> expression) => Aggregate<TResult>("AVG", expression);
        public bool Any(Expression<Func<T, T2, T3, T4, bool>> expression) => AnyWith(expression);
        public ISugarQueryable<T, T2, T3, T4, T5> InnerJoin<T5>(Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5>(Builder.JoinWith(JoinType.Inner, joinExpression, true));
        public ISugarQueryable<T, T2, T3, T4, T5> InnerJoinIF<T5>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5>(Builder.JoinWith(JoinType.Inner, joinExpression, isJoin));
        public ISugarQueryable<T, T2, T3, T4, T5> LeftJoin<T5>(Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5>(Builder.JoinWith(JoinType.Left, joinExpression, true));
        public ISugarQueryable<T, T2, T3, T4, T5> LeftJoinIF<T5>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5>(Builder.JoinWith(JoinType.Left, joinExpression, isJoin));
    }

    public interface ISugarQueryable<T, T2, T3, T4, T5> : ISugarQueryable<T, T2, T3, T4>
    {
        ISugarQueryable<T, T2, T3, T4, T5> Where(Expression<Func<T, T2, T3, T4, T5, bool>> expression);
        ISugarQueryable<T, T2, T3, T4, T5> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, T5, bool>> expression);
        ISugarQueryable<T, T2, T3, T4, T5> OrderBy(Expression<Func<T, T2, T3, T4, T5, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T, T2, T3, T4, T5> OrderByDescending(Expression<Func<T, T2, T3, T4, T5, object>> expression);
        ISugarQueryable<T, T2, T3, T4, T5> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T, T2, T3, T4, T5> GroupBy(Expression<Func<T, T2, T3, T4, T5, object>> expression);
        ISugarQueryable<T, T2, T3, T4, T5> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, T5, object>> expression);
        ISugarQueryable<T, T2, T3, T4, T5> Having(Expression<Func<T, T2, T3, T4, T5, bool>> expression);
        ISugarQueryable<T, T2, T3, T4, T5> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, T5, bool>> expression);
        ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        ISugarQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        TResult Max<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        TResult Min<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression);
        bool Any(Expression<Func<T, T2, T3, T4, T5, bool>> expression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> InnerJoin<T6>(Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> InnerJoinIF<T6>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> LeftJoin<T6>(Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> LeftJoinIF<T6>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression);
    }

    class SugarQueryable<T, T2, T3, T4, T5> : SugarQueryable<T, T2, T3, T4>, ISugarQueryable<T, T2, T3, T4, T5>
    {
        internal SugarQueryable(QueryBuilder builder) : base(builder) { }

        public ISugarQueryable<T, T2, T3, T4, T5> Where(Expression<Func<T, T2, T3, T4, T5, bool>> expression) { Builder.Add(Builder.Wheres, expression); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, T5, bool>> expression) { Builder.Add(Builder.Wheres, expression, isWhere); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5> OrderBy(Expression<Func<T, T2, T3, T4, T5, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, true, type); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5> OrderByDescending(Expression<Func<T, T2, T3, T4, T5, object>> expression) { Builder.Add(Builder.OrderBys, expression, true, OrderByType.Desc); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, isOrderBy, type); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5> GroupBy(Expression<Func<T, T2, T3, T4, T5, object>> expression) { Builder.Add(Builder.GroupBys, expression); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, T5, object>> expression) { Builder.Add(Builder.GroupBys, expression, isGroupBy); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5> Having(Expression<Func<T, T2, T3, T4, T5, bool>> expression) { Builder.Add(Builder.Havings, expression); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, T5, bool>> expression) { Builder.Add(Builder.Havings, expression, isHaving); return this; }
        public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression) => SelectAs<TResult>(expression);
        public ISugarQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression) => SelectAs<TResult>(expression).MergeTable();
        public TResult Max<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression) => Aggregate<TResult>("MAX", expression);
        public TResult Min<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression) => Aggregate<TResult>("MIN", expression);
        public TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression) => Aggregate<TResult>("SUM", expression);
        public TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, T5, TResult>> expression) => Aggregate<TResult>("AVG", expression);
        public bool Any(Expression<Func<T, T2, T3, T4, T5, bool>> expression) => AnyWith(expression);
        public ISugarQueryable<T, T2, T3, T4, T5, T6> InnerJoin<T6>(Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6>(Builder.JoinWith(JoinType.Inner, joinExpression, true));
        public ISugarQueryable<T, T2, T3, T4, T5, T6> InnerJoinIF<T6>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6>(Builder.JoinWith(JoinType.Inner, joinExpression, isJoin));
        public ISugarQueryable<T, T2, T3, T4, T5, T6> LeftJoin<T6>(Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6>(Builder.JoinWith(JoinType.Left, joinExpression, true));
        public ISugarQueryable<T, T2, T3, T4, T5, T6> LeftJoinIF<T6>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6>(Builder.JoinWith(JoinType.Left, joinExpression, isJoin));
    }

    public interface ISugarQueryable<T, T2, T3, T4, T5, T6> : ISugarQueryable<T, T2, T3, T4, T5>
    {
        ISugarQueryable<T, T2, T3, T4, T5, T6> Where(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> OrderBy(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T, T2, T3, T4, T5, T6> OrderByDescending(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, T6, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T, T2, T3, T4, T5, T6> GroupBy(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, T5, T6, object>> expression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> Having(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression);
        ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        ISugarQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        TResult Max<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        TResult Min<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression);
        bool Any(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression);
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7> InnerJoin<T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7> InnerJoinIF<T7>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7> LeftJoin<T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7> LeftJoinIF<T7>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression);
    }

    class SugarQueryable<T, T2, T3, T4, T5, T6> : SugarQueryable<T, T2, T3, T4, T5>, ISugarQueryable<T, T2, T3, T4, T5, T6>
    {
        internal SugarQueryable(QueryBuilder builder) : base(builder) { }

        public ISugarQueryable<T, T2, T3, T4, T5, T6> Where(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression) { Builder.Add(Builder.Wheres, expression); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5, T6> WhereIF(bool isWhere, Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression) { Builder.Add(Builder.Wheres, expression, isWhere); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5, T6> OrderBy(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, true, type); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5, T6> OrderByDescending(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression) { Builder.Add(Builder.OrderBys, expression, true, OrderByType.Desc); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5, T6> OrderByIF(bool isOrderBy, Expression<Func<T, T2, T3, T4, T5, T6, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, isOrderBy, type); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5, T6> GroupBy(Expression<Func<T, T2, T3, T4, T5, T6, object>> expression) { Builder.Add(Builder.GroupBys, expression); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5, T6> GroupByIF(bool isGroupBy, Expression<Func<T, T2, T3, T4, T5, T6, object>> expression) { Builder.Add(Builder.GroupBys, expression, isGroupBy); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5, T6> Having(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression) { Builder.Add(Builder.Havings, expression); return this; }
        public ISugarQueryable<T, T2, T3, T4, T5, T6> HavingIF(bool isHaving, Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression) { Builder.Add(Builder.Havings, expression, isHaving); return this; }
        public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression) => SelectAs<TResult>(expression);
        public ISugarQueryable<TResult> SelectMergeTable<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression) => SelectAs<TResult>(expression).MergeTable();
        public TResult Max<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression) => Aggregate<TResult>("MAX", expression);
        public TResult Min<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression) => Aggregate<TResult>("MIN", expression);
        public TResult Sum<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression) => Aggregate<TResult>("SUM", expression);
        public TResult Avg<TResult>(Expression<Func<T, T2, T3, T4, T5, T6, TResult>> expression) => Aggregate<TResult>("AVG", expression);
        public bool Any(Expression<Func<T, T2, T3, T4, T5, T6, bool>> expression) => AnyWith(expression);
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7> InnerJoin<T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6, T7>(Builder.JoinWith(JoinType.Inner, joinExpression, true));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7> InnerJoinIF<T7>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6, T7>(Builder.JoinWith(JoinType.Inner, joinExpression, isJoin));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7> LeftJoin<T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6, T7>(Builder.JoinWith(JoinType.Left, joinExpression, true));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7> LeftJoinIF<T7>(bool isJoin, Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6, T7>(Builder.JoinWith(JoinType.Left, joinExpression, isJoin));
    }

    /// <summary>
    /// This stub's seven-table query declares no members of its own. Where, OrderBy, GroupBy,
    /// Having, Select, the aggregates and Any only come through the inherited overloads, whose
    /// lambdas take at most the first six tables. It also has no InnerJoin or LeftJoin to an eighth
    /// table. SqlSugar's seven-table query has its own seven-argument overloads of these members
    /// and joins onward.
    /// </summary>
    public interface ISugarQueryable<T, T2, T3, T4, T5, T6, T7> : ISugarQueryable<T, T2, T3, T4, T5, T6>
    {
    }

    /// <summary>
    /// Adds nothing over the six-table class here. A Where or Select on this query therefore binds
    /// to the six-table overloads, and their lambdas cannot name the seventh table.
    /// </summary>
    class SugarQueryable<T, T2, T3, T4, T5, T6, T7> : SugarQueryable<T, T2, T3, T4, T5, T6>, ISugarQueryable<T, T2, T3, T4, T5, T6, T7>
    {
        internal SugarQueryable(QueryBuilder builder) : base(builder) { }
    }

    /// <summary>
    /// The eight- to eleven-table interfaces in this stub are empty, like the seven-table one. No
    /// shown join method returns them, since the joins stop at a seventh table. Unlike SqlSugar, a
    /// query over this many tables cannot be reached by chaining joins, and it cannot filter or
    /// project on its later tables.
    /// </summary>
    public interface ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8> : ISugarQueryable<T, T2, T3, T4, T5, T6, T7>
    {
    }

    class SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8> : SugarQueryable<T, T2, T3, T4, T5, T6, T7>, ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8>
    {
        internal SugarQueryable(QueryBuilder builder) : base(builder) { }
    }

    public interface ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> : ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8>
    {
    }

    class SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> : SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8>, ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9>
    {
        internal SugarQueryable(QueryBuilder builder) : base(builder) { }
    }

    public interface ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> : ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9>
    {
    }

    class SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> : SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9>, ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>
    {
        internal SugarQueryable(QueryBuilder builder) : base(builder) { }
    }

    public interface ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> : ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>
    {
    }

    class SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> : SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>, ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>
    {
        internal SugarQueryable(QueryBuilder builder) : base(builder) { }
    }
}
