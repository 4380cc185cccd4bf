// Replaces SqlSugar's single-table query (the package is not served): ISugarQueryable<T> with the
// members Ac.Core and JalviTec.ORM call. Where, OrderBy, GroupBy, Having, Skip, Take, Distinct, AS and
// Select(string) change the query in place and return it; Select<R>, joins and MergeTable make new ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace SqlSugar
{
    public interface ISugarQueryable<T>
    {
        ISugarQueryable<T> AS(string tableName);
        bool Any();
        bool Any(Expression<Func<T, bool>> expression);
        int Count();
        int Count(Expression<Func<T, bool>> expression);
        ISugarQueryable<T> Distinct();
        /// <summary>The first row (TOP 1), or null.</summary>
        T First();
        T First(Expression<Func<T, bool>> expression);
        ISugarQueryable<T> GroupBy(Expression<Func<T, object>> expression);
        ISugarQueryable<T> GroupBy(string groupFields);
        ISugarQueryable<T> GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression);
        ISugarQueryable<T> GroupByIF(bool isGroupBy, string groupFields);
        ISugarQueryable<T> Having(Expression<Func<T, bool>> expression);
        ISugarQueryable<T> Having(string whereString, object parameters = null);
        ISugarQueryable<T> HavingIF(bool isHaving, Expression<Func<T, bool>> expression);
        ISugarQueryable<T, T2> InnerJoin<T2>(Expression<Func<T, T2, bool>> joinExpression);
        ISugarQueryable<T, T2> InnerJoinIF<T2>(bool isJoin, Expression<Func<T, T2, bool>> joinExpression);
        ISugarQueryable<T, T2> LeftJoin<T2>(Expression<Func<T, T2, bool>> joinExpression);
        ISugarQueryable<T, T2> LeftJoinIF<T2>(bool isJoin, Expression<Func<T, T2, bool>> joinExpression);
        TResult Max<TResult>(Expression<Func<T, TResult>> expression);
        TResult Max<TResult>(string maxField);
        /// <summary>This query as the subquery MergeTable, so later conditions apply to its result.</summary>
        ISugarQueryable<T> MergeTable();
        TResult Min<TResult>(Expression<Func<T, TResult>> expression);
        TResult Min<TResult>(string minField);
        ISugarQueryable<T> OrderBy(Expression<Func<T, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T> OrderBy(string orderFields);
        ISugarQueryable<T> OrderByDescending(Expression<Func<T, object>> expression);
        ISugarQueryable<T> OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression, OrderByType type = OrderByType.Asc);
        ISugarQueryable<T> OrderByIF(bool isOrderBy, string orderFields);
        ISugarQueryable<T> Select(string select);
        ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression);
        /// <summary>The only row, or null; more than one throws.</summary>
        T Single();
        T Single(Expression<Func<T, bool>> expression);
        ISugarQueryable<T> Skip(int index);
        TResult Sum<TResult>(Expression<Func<T, TResult>> expression);
        TResult Sum<TResult>(string sumField);
        ISugarQueryable<T> Take(int num);
        /// <summary>The rows below the given ones, through the parent id, with the given ones first when isContainOneself.</summary>
        List<T> ToChildList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue, bool isContainOneself = true);
        List<T> ToChildList(Expression<Func<T, object>> parentIdExpression, object[] primaryKeyValues, bool isContainOneself = true);
        DataTable ToDataTable();
        List<T> ToList();
        /// <summary>The row and its parents up to the root, in that order.</summary>
        List<T> ToParentList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue);
        List<T> ToParentList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue, Expression<Func<T, bool>> parentWhereExpression);
        /// <summary>The SQL with its parameter values written in.</summary>
        string ToSqlString();
        /// <summary>The rows whose parent id is rootValue, each with its children filled in, down the tree.</summary>
        List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue);
        List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, Expression<Func<T, object>> primaryKeyExpression);
        /// <summary>The tree of the given rows and their parents only.</summary>
        List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, object[] childIds);
        List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, object[] childIds, Expression<Func<T, object>> primaryKeyExpression);
        List<T> ToTree(string childPropertyName, string parentIdPropertyName, object rootValue, string primaryKeyPropertyName);
        ISugarQueryable<T> Where(List<IConditionalModel> conditionalModels);
        ISugarQueryable<T> Where(Expression<Func<T, bool>> expression);
        ISugarQueryable<T> Where(string whereString, object parameters = null);
        ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression);
        ISugarQueryable<T> WhereIF(bool isWhere, string whereString, object parameters = null);
    }

    class SugarQueryable<T> : ISugarQueryable<T>
    {
        internal readonly QueryBuilder Builder;

        internal SugarQueryable(QueryBuilder builder) { Builder = builder; }

        AdoProvider Ado => Builder.Context.AdoProvider;

        public ISugarQueryable<T> AS(string tableName) { Builder.As(null, tableName); return this; }
        public bool Any() => Count() > 0;
        public bool Any(Expression<Func<T, bool>> expression) => AnyWith(expression);
        public int Count() => Convert.ToInt32(Scalar(Builder.CountSql));
        public int Count(Expression<Func<T, bool>> expression) => With(expression).Count();
        public ISugarQueryable<T> Distinct() { Builder.Distinct = true; return this; }
        public T First() => Top(1).FirstOrDefault();
        public T First(Expression<Func<T, bool>> expression) => With(expression).First();
        public ISugarQueryable<T> GroupBy(Expression<Func<T, object>> expression) { Builder.Add(Builder.GroupBys, expression); return this; }
        public ISugarQueryable<T> GroupBy(string groupFields) { Builder.Add(Builder.GroupBys, groupFields, null); return this; }
        public ISugarQueryable<T> GroupByIF(bool isGroupBy, Expression<Func<T, object>> expression) { Builder.Add(Builder.GroupBys, expression, isGroupBy); return this; }
        public ISugarQueryable<T> GroupByIF(bool isGroupBy, string groupFields) { Builder.Add(Builder.GroupBys, groupFields, null, isGroupBy); return this; }
        public ISugarQueryable<T> Having(Expression<Func<T, bool>> expression) { Builder.Add(Builder.Havings, expression); return this; }
        public ISugarQueryable<T> Having(string whereString, object parameters = null) { Builder.Add(Builder.Havings, whereString, parameters); return this; }
        public ISugarQueryable<T> HavingIF(bool isHaving, Expression<Func<T, bool>> expression) { Builder.Add(Builder.Havings, expression, isHaving); return this; }
        public ISugarQueryable<T, T2> InnerJoin<T2>(Expression<Func<T, T2, bool>> joinExpression) => new SugarQueryable<T, T2>(Builder.JoinWith(JoinType.Inner, joinExpression, true));
        public ISugarQueryable<T, T2> InnerJoinIF<T2>(bool isJoin, Expression<Func<T, T2, bool>> joinExpression) => new SugarQueryable<T, T2>(Builder.JoinWith(JoinType.Inner, joinExpression, isJoin));
        public ISugarQueryable<T, T2> LeftJoin<T2>(Expression<Func<T, T2, bool>> joinExpression) => new SugarQueryable<T, T2>(Builder.JoinWith(JoinType.Left, joinExpression, true));
        public ISugarQueryable<T, T2> LeftJoinIF<T2>(bool isJoin, Expression<Func<T, T2, bool>> joinExpression) => new SugarQueryable<T, T2>(Builder.JoinWith(JoinType.Left, joinExpression, isJoin));
        public TResult Max<TResult>(Expression<Func<T, TResult>> expression) => Aggregate<TResult>("MAX", expression);
        public TResult Max<TResult>(string maxField) => Aggregate<TResult>("MAX", maxField);
        public ISugarQueryable<T> MergeTable() => new SugarQueryable<T>(Builder.MergeTable(typeof(T)));
        public TResult Min<TResult>(Expression<Func<T, TResult>> expression) => Aggregate<TResult>("MIN", expression);
        public TResult Min<TResult>(string minField) => Aggregate<TResult>("MIN", minField);
        public ISugarQueryable<T> OrderBy(Expression<Func<T, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, true, type); return this; }
        public ISugarQueryable<T> OrderBy(string orderFields) { Builder.Add(Builder.OrderBys, orderFields, null); return this; }
        public ISugarQueryable<T> OrderByDescending(Expression<Func<T, object>> expression) { Builder.Add(Builder.OrderBys, expression, true, OrderByType.Desc); return this; }
        public ISugarQueryable<T> OrderByIF(bool isOrderBy, Expression<Func<T, object>> expression, OrderByType type = OrderByType.Asc) { Builder.Add(Builder.OrderBys, expression, isOrderBy, type); return this; }
        public ISugarQueryable<T> OrderByIF(bool isOrderBy, string orderFields) { Builder.Add(Builder.OrderBys, orderFields, null, isOrderBy); return this; }
        public ISugarQueryable<T> Select(string select) { Builder.SelectText = select; return this; }
        public ISugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression) => SelectAs<TResult>(expression);
        public T Single()
        {
            var rows = Top(2);
            return rows.Count > 1 ? throw new SqlSugarException("Single found more than one row of " + typeof(T).Name) : rows.FirstOrDefault();
        }

        public T Single(Expression<Func<T, bool>> expression) => With(expression).Single();
        public ISugarQueryable<T> Skip(int index) { Builder.Skip = index; return this; }
        public TResult Sum<TResult>(Expression<Func<T, TResult>> expression) => Aggregate<TResult>("SUM", expression);
        public TResult Sum<TResult>(string sumField) => Aggregate<TResult>("SUM", sumField);
        public ISugarQueryable<T> Take(int num) { Builder.Take = num; return this; }
        public ISugarQueryable<T> Where(List<IConditionalModel> conditionalModels) { Builder.Wheres.Add(new SqlPart { Models = conditionalModels }); return this; }
        public ISugarQueryable<T> Where(Expression<Func<T, bool>> expression) { Builder.Add(Builder.Wheres, expression); return this; }
        public ISugarQueryable<T> Where(string whereString, object parameters = null) { Builder.Add(Builder.Wheres, whereString, parameters); return this; }
        public ISugarQueryable<T> WhereIF(bool isWhere, Expression<Func<T, bool>> expression) { Builder.Add(Builder.Wheres, expression, isWhere); return this; }
        public ISugarQueryable<T> WhereIF(bool isWhere, string whereString, object parameters = null) { Builder.Add(Builder.Wheres, whereString, parameters, isWhere); return this; }

        public List<T> ToList()
        {
            var parameters = new List<SugarParameter>();
            var sql = Builder.ToSql(parameters);
            return Ado.SqlQuery<T>(sql, parameters.ToArray());
        }

        public DataTable ToDataTable()
        {
            var parameters = new List<SugarParameter>();
            var sql = Builder.ToSql(parameters);
            return Ado.Table(sql, parameters.ToArray());
        }

        public string ToSqlString()
        {
            var parameters = new List<SugarParameter>();
            var sql = Builder.ToSql(parameters);
            // This stub always writes the parameter values in as SQL Server would, whatever
            // database the context is set up for; SqlSugar formats them for the database type of
            // the current connection.
            return UtilMethods.GetSqlString(DbType.SqlServer, sql, parameters.ToArray());
        }

        internal ISugarQueryable<TResult> SelectAs<TResult>(LambdaExpression expression)
        {
            var copy = Builder.Clone();
            copy.SelectLambda = expression;
            copy.SelectText = null;
            return new SugarQueryable<TResult>(copy);
        }

        internal bool AnyWith(LambdaExpression expression) => With(expression).Count() > 0;

        internal TResult Aggregate<TResult>(string function, LambdaExpression expression)
            => (TResult)UtilMethods.ChangeType(Scalar(p => Builder.ToSql(p, t => function + "(" + t.Values(expression).First() + ")", false)), typeof(TResult));

        TResult Aggregate<TResult>(string function, string field)
            => (TResult)UtilMethods.ChangeType(Scalar(p => Builder.ToSql(p, t => function + "(" + field + ")", false)), typeof(TResult));

        object Scalar(Func<List<SugarParameter>, string> sql)
        {
            var parameters = new List<SugarParameter>();
            var text = sql(parameters);
            return Ado.Scalar(text, parameters.ToArray());
        }

        /// <summary>A copy with one more condition, so that First(expression) and the like leave this query as it is.</summary>
        SugarQueryable<T> With(LambdaExpression expression)
        {
            var copy = new SugarQueryable<T>(Builder.Clone());
            copy.Builder.Add(copy.Builder.Wheres, expression);
            return copy;
        }

        List<T> Top(int count)
        {
            var copy = Builder.Clone();
            copy.Take = count;
            return new SugarQueryable<T>(copy).ToList();
        }

        public List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue)
            => Tree(Name(childListExpression), Name(parentIdExpression), rootValue, null, PrimaryKey());
        public List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, Expression<Func<T, object>> primaryKeyExpression)
            => Tree(Name(childListExpression), Name(parentIdExpression), rootValue, null, Name(primaryKeyExpression));
        public List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, object[] childIds)
            => Tree(Name(childListExpression), Name(parentIdExpression), rootValue, childIds, PrimaryKey());
        public List<T> ToTree(Expression<Func<T, IEnumerable<object>>> childListExpression, Expression<Func<T, object>> parentIdExpression, object rootValue, object[] childIds, Expression<Func<T, object>> primaryKeyExpression)
            => Tree(Name(childListExpression), Name(parentIdExpression), rootValue, childIds, Name(primaryKeyExpression));
        public List<T> ToTree(string childPropertyName, string parentIdPropertyName, object rootValue, string primaryKeyPropertyName)
            => Tree(childPropertyName, parentIdPropertyName, rootValue, null, primaryKeyPropertyName);

        public List<T> ToParentList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue)
        {
            var rows = ToList();
            return Parents(Name(parentIdExpression), primaryKeyValue, rows, rows);
        }

        public List<T> ToParentList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue, Expression<Func<T, bool>> parentWhereExpression)
            => Parents(Name(parentIdExpression), primaryKeyValue, ToList(), With(parentWhereExpression).ToList());

        public List<T> ToChildList(Expression<Func<T, object>> parentIdExpression, object primaryKeyValue, bool isContainOneself = true)
            => ToChildList(parentIdExpression, new[] { primaryKeyValue }, isContainOneself);

        public List<T> ToChildList(Expression<Func<T, object>> parentIdExpression, object[] primaryKeyValues, bool isContainOneself = true)
        {
            var rows = ToList();
            var key = typeof(T).GetProperty(PrimaryKey());
            var parent = typeof(T).GetProperty(Name(parentIdExpression));
            var seen = new HashSet<string>(primaryKeyValues.Select(Text));
            var result = isContainOneself ? rows.Where(row => seen.Contains(Text(key.GetValue(row)))).ToList() : new List<T>();
            for (var level = seen.ToList(); level.Count > 0;)
            {
                var children = rows.Where(row => level.Contains(Text(parent.GetValue(row))) && seen.Add(Text(key.GetValue(row)))).ToList();
                result.AddRange(children);
                level = children.Select(row => Text(key.GetValue(row))).ToList();
            }
            return result;
        }

        List<T> Tree(string childName, string parentIdName, object rootValue, object[] childIds, string primaryKeyName)
        {
            var rows = ToList();
            var key = typeof(T).GetProperty(primaryKeyName);
            var parent = typeof(T).GetProperty(parentIdName);
            var child = typeof(T).GetProperty(childName);
            if (childIds != null)
            {
                var kept = new HashSet<string>();
                foreach (var id in childIds)
                    for (var row = Find(rows, key, id); row != null && kept.Add(Text(key.GetValue(row))); row = Find(rows, key, parent.GetValue(row))) { }
                rows = rows.Where(row => kept.Contains(Text(key.GetValue(row)))).ToList();
            }
            foreach (var row in rows)
            {
                var children = rows.Where(c => Text(parent.GetValue(c)) == Text(key.GetValue(row))).ToList();
                if (child.PropertyType.IsAssignableFrom(typeof(List<T>))) child.SetValue(row, children);
                else
                {
                    var list = (IList)Activator.CreateInstance(child.PropertyType);
                    children.ForEach(c => list.Add(c));
                    child.SetValue(row, list);
                }
            }
            return rows.Where(row => Text(parent.GetValue(row)) == Text(rootValue)).ToList();
        }

        List<T> Parents(string parentIdName, object primaryKeyValue, List<T> rows, List<T> parents)
        {
            var key = typeof(T).GetProperty(PrimaryKey());
            var parent = typeof(T).GetProperty(parentIdName);
            var result = new List<T>();
            for (var row = Find(rows, key, primaryKeyValue); row != null && !result.Contains(row); row = Find(parents, key, parent.GetValue(row))) result.Add(row);
            return result;
        }

        string PrimaryKey()
            => Builder.Tables[0].Entity?.Columns.FirstOrDefault(c => c.IsPrimarykey)?.PropertyName ?? throw new SqlSugarException(typeof(T).Name + " has no primary key");

        static T Find(List<T> rows, PropertyInfo key, object value) => rows.FirstOrDefault(row => Text(key.GetValue(row)) == Text(value));

        static string Name(LambdaExpression expression) => SqlTranslator.PropertyNames(expression)[0];

        static string Text(object value) => value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
