// Replaces SqlSugar's insert, update and delete builders (the package is not served), with the members
// Ac.Core and JalviTec.ORM call: entity values and conditions go to SQL Server as parameters, new
// identities come back through SCOPE_IDENTITY().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace SqlSugar
{
    /// <summary>
    /// Only a small part of SqlSugar's IInsertable is declared here: the async members such as
    /// ExecuteCommandAsync and ExecuteReturnIdentityAsync, and AS for another table name, are
    /// absent, so calls to them will not compile against this stub.
    /// </summary>
    public interface IInsertable<T>
    {
        IInsertable<T> InsertColumns(Expression<Func<T, object>> columns);
        IInsertable<T> IgnoreColumns(Expression<Func<T, object>> columns);
        /// <summary>ignoreNullColumn leaves out the columns whose value is null; isOffIdentity inserts identity columns too.</summary>
        IInsertable<T> IgnoreColumns(bool ignoreNullColumn, bool isOffIdentity = false);
        int ExecuteCommand();
        int ExecuteReturnIdentity();
        long ExecuteReturnBigIdentity();
        /// <summary>Inserts row by row and writes each new identity into its entity.</summary>
        bool ExecuteCommandIdentityIntoEntity();
    }

    /// <summary>
    /// This is a subset of SqlSugar's IUpdateable: ExecuteCommandAsync and AS, among others, are
    /// not declared, so callers can only use the synchronous members listed below.
    /// </summary>
    public interface IUpdateable<T>
    {
        IUpdateable<T> UpdateColumns(Expression<Func<T, object>> columns);
        IUpdateable<T> IgnoreColumns(Expression<Func<T, object>> columns);
        /// <summary>The columns that find the rows, instead of the primary key.</summary>
        IUpdateable<T> WhereColumns(Expression<Func<T, object>> columns);
        /// <summary>it => new T { Column = value }: only these columns are set.</summary>
        IUpdateable<T> SetColumns(Expression<Func<T, T>> columns);
        /// <summary>it => it.Column == value: only these columns are set.</summary>
        IUpdateable<T> SetColumns(Expression<Func<T, bool>> columns);
        /// <summary>Conditions that find the rows, instead of the primary key.</summary>
        IUpdateable<T> Where(Expression<Func<T, bool>> expression);
        IUpdateable<T> Where(string whereString, object parameters = null);
        int ExecuteCommand();
        bool ExecuteCommandHasChange();
    }

    /// <summary>
    /// Unlike SqlSugar's IDeleteable, this interface has no ExecuteCommandAsync or other async
    /// members; only the filters and the synchronous execution listed here exist.
    /// </summary>
    public interface IDeleteable<T>
    {
        IDeleteable<T> Where(Expression<Func<T, bool>> expression);
        IDeleteable<T> Where(string whereString, object parameters = null);
        IDeleteable<T> In<PkType>(PkType[] primaryKeyValues);
        IDeleteable<T> AS(string tableName);
        int ExecuteCommand();
        bool ExecuteCommandHasChange();
    }

    class InsertableProvider<T> : IInsertable<T> where T : class, new()
    {
        readonly SqlSugarClient context;
        readonly List<T> rows;
        readonly EntityInfo entity;
        readonly List<string> ignoreColumns = new List<string>();
        List<string> insertColumns;
        bool ignoreNull;
        bool offIdentity;

        internal InsertableProvider(SqlSugarClient context, List<T> rows)
        {
            this.context = context;
            this.rows = rows;
            entity = context.EntityMaintenance.GetEntityInfo<T>();
        }

        public IInsertable<T> InsertColumns(Expression<Func<T, object>> columns) { insertColumns = SqlTranslator.PropertyNames(columns); return this; }
        public IInsertable<T> IgnoreColumns(Expression<Func<T, object>> columns) { ignoreColumns.AddRange(SqlTranslator.PropertyNames(columns)); return this; }
        public IInsertable<T> IgnoreColumns(bool ignoreNullColumn, bool isOffIdentity = false) { ignoreNull = ignoreNullColumn; offIdentity = isOffIdentity; return this; }

        public int ExecuteCommand() => Batches(rows).Sum(batch => context.Ado.ExecuteCommand(batch.Key, batch.Value));
        public int ExecuteReturnIdentity() => (int)ExecuteReturnBigIdentity();
        public long ExecuteReturnBigIdentity() => Batches(rows).Select(Identity).LastOrDefault();

        public bool ExecuteCommandIdentityIntoEntity()
        {
            var identity = entity.Columns.FirstOrDefault(c => c.IsIdentity);
            foreach (var row in rows)
            {
                var id = Identity(Batches(new List<T> { row }).Single());
                identity?.PropertyInfo.SetValue(row, UtilMethods.ChangeType(id, identity.PropertyInfo.PropertyType));
            }
            return true;
        }

        long Identity(KeyValuePair<string, SugarParameter[]> batch)
        {
            var id = context.AdoProvider.Scalar(batch.Key + ";SELECT SCOPE_IDENTITY();", batch.Value);
            return id == null || id is DBNull ? 0 : Convert.ToInt64(id);
        }

        List<EntityColumnInfo> Columns(T row)
            => entity.Columns.Where(c => !c.IsIgnore && (c.IsIdentity ? offIdentity : !c.IsOnlyIgnoreInsert)
                && (insertColumns == null || insertColumns.Contains(c.PropertyName)) && !ignoreColumns.Contains(c.PropertyName)
                && !(ignoreNull && c.PropertyInfo.GetValue(row) == null)).ToList();

        /// <summary>INSERT … VALUES with a row for each entity, in commands of at most about 2000 parameters
        /// (SQL Server takes 2100); with ignoreNullColumn each entity has its own columns and command.</summary>
        IEnumerable<KeyValuePair<string, SugarParameter[]>> Batches(List<T> items)
        {
            var size = ignoreNull || items.Count == 0 ? 1 : Math.Max(1, Math.Min(1000, 2000 / Math.Max(1, Columns(items[0]).Count)));
            for (var start = 0; start < items.Count; start += size)
            {
                var batch = items.Skip(start).Take(size).ToList();
                var columns = Columns(batch[0]);
                var parameters = new List<SugarParameter>();
                var values = batch.Select((row, index) => "(" + string.Join(",", columns.Select(c => UtilMethods.AddParameter(parameters, c.PropertyName + (batch.Count > 1 ? index.ToString() : ""), c.PropertyInfo.GetValue(row)))) + ")").ToList();
                var sql = "INSERT INTO " + UtilMethods.Quote(entity.DbTableName) + " (" + string.Join(",", columns.Select(c => UtilMethods.Quote(c.DbColumnName))) + ") VALUES" + string.Join(",", values);
                yield return new KeyValuePair<string, SugarParameter[]>(sql, parameters.ToArray());
            }
        }
    }

    class UpdateableProvider<T> : IUpdateable<T> where T : class, new()
    {
        readonly SqlSugarClient context;
        readonly List<T> rows;
        readonly EntityInfo entity;
        readonly List<string> ignoreColumns = new List<string>();
        readonly List<LambdaExpression> sets = new List<LambdaExpression>();
        readonly List<SqlPart> wheres = new List<SqlPart>();
        List<string> updateColumns;
        List<string> whereColumns;

        internal UpdateableProvider(SqlSugarClient context, List<T> rows)
        {
            this.context = context;
            this.rows = rows;
            entity = context.EntityMaintenance.GetEntityInfo<T>();
        }

        public IUpdateable<T> UpdateColumns(Expression<Func<T, object>> columns) { updateColumns = SqlTranslator.PropertyNames(columns); return this; }
        public IUpdateable<T> IgnoreColumns(Expression<Func<T, object>> columns) { ignoreColumns.AddRange(SqlTranslator.PropertyNames(columns)); return this; }
        public IUpdateable<T> WhereColumns(Expression<Func<T, object>> columns) { whereColumns = SqlTranslator.PropertyNames(columns); return this; }
        public IUpdateable<T> SetColumns(Expression<Func<T, T>> columns) { sets.Add(columns); return this; }
        public IUpdateable<T> SetColumns(Expression<Func<T, bool>> columns) { sets.Add(columns); return this; }
        public IUpdateable<T> Where(Expression<Func<T, bool>> expression) { wheres.Add(new SqlPart { Lambda = expression }); return this; }
        public IUpdateable<T> Where(string whereString, object parameters = null) { wheres.Add(new SqlPart { Text = whereString, Parameters = context.Ado.GetParameters(parameters) }); return this; }
        public bool ExecuteCommandHasChange() => ExecuteCommand() > 0;

        /// <summary>Nothing to set (no entity and no SetColumns) updates nothing and returns 0.</summary>
        public int ExecuteCommand()
        {
            var parameters = new List<SugarParameter>();
            var sql = ToSql(parameters);
            return sql == null ? 0 : context.Ado.ExecuteCommand(sql, parameters.ToArray());
        }

        /// <summary>SetColumns: one UPDATE of those columns. Entities: an UPDATE each, of their columns other
        /// than keys and identities, by the primary key or WhereColumns unless Where gives the condition.</summary>
        string ToSql(List<SugarParameter> parameters)
        {
            var translator = new SqlTranslator(new List<TableRef> { new TableRef { Entity = entity } }, parameters);
            var table = UtilMethods.Quote(entity.DbTableName);
            var where = translator.Clause("WHERE", wheres);
            if (sets.Count > 0 || rows.Count == 0)
            {
                var assignments = sets.SelectMany(translator.Assignments).ToList();
                return assignments.Count == 0 ? null : "UPDATE " + table + " SET " + string.Join(",", assignments) + where;
            }
            var keys = whereColumns ?? entity.Columns.Where(c => c.IsPrimarykey).Select(c => c.PropertyName).ToList();
            if (where == "" && keys.Count == 0) throw new SqlSugarException(entity.EntityName + " has no primary key: give WhereColumns or Where");
            var columns = entity.Columns.Where(c => !c.IsIgnore && !c.IsOnlyIgnoreUpdate && !c.IsIdentity && !c.IsPrimarykey && !keys.Contains(c.PropertyName)
                && (updateColumns == null || updateColumns.Contains(c.PropertyName)) && !ignoreColumns.Contains(c.PropertyName)).ToList();
            var keyColumns = keys.Select(k => entity.Columns.First(c => c.PropertyName == k)).ToList();
            var suffix = rows.Count > 1;
            return string.Join(";", rows.Select((row, index) => "UPDATE " + table + " SET " + string.Join(",", columns.Select(c => Assign(parameters, c, row, suffix ? index.ToString() : "")))
                + (where != "" ? where : " WHERE " + string.Join(" AND ", keyColumns.Select(c => Assign(parameters, c, row, suffix ? index.ToString() : ""))))));
        }

        static string Assign(List<SugarParameter> parameters, EntityColumnInfo column, T row, string suffix)
            => UtilMethods.Quote(column.DbColumnName) + "=" + UtilMethods.AddParameter(parameters, column.PropertyName + suffix, column.PropertyInfo.GetValue(row));
    }

    class DeleteableProvider<T> : IDeleteable<T> where T : class, new()
    {
        readonly SqlSugarClient context;
        readonly EntityInfo entity;
        readonly List<SqlPart> wheres = new List<SqlPart>();
        string tableName;

        internal DeleteableProvider(SqlSugarClient context)
        {
            this.context = context;
            entity = context.EntityMaintenance.GetEntityInfo<T>();
            tableName = UtilMethods.Quote(entity.DbTableName);
        }

        public IDeleteable<T> Where(Expression<Func<T, bool>> expression) { wheres.Add(new SqlPart { Lambda = expression }); return this; }
        public IDeleteable<T> Where(string whereString, object parameters = null) { wheres.Add(new SqlPart { Text = whereString, Parameters = context.Ado.GetParameters(parameters) }); return this; }
        public IDeleteable<T> In<PkType>(PkType[] primaryKeyValues) => ByKeys(primaryKeyValues.Cast<object>());
        public IDeleteable<T> AS(string tableName) { this.tableName = UtilMethods.Quote(tableName); return this; }
        public bool ExecuteCommandHasChange() => ExecuteCommand() > 0;

        public int ExecuteCommand()
        {
            var parameters = new List<SugarParameter>();
            var translator = new SqlTranslator(new List<TableRef> { new TableRef { Entity = entity } }, parameters);
            var sql = "DELETE FROM " + tableName + translator.Clause("WHERE", wheres);
            return context.Ado.ExecuteCommand(sql, parameters.ToArray());
        }

        /// <summary>[Key] IN (…) by the primary key; no values delete nothing.</summary>
        internal IDeleteable<T> ByKeys(IEnumerable<object> values)
        {
            var key = Keys().First();
            var item = Expression.Parameter(typeof(T), "it");
            var contains = Expression.Call(typeof(Enumerable), nameof(Enumerable.Contains), new[] { typeof(object) }, Expression.Constant(values.ToList()), Expression.Convert(Expression.Property(item, key.PropertyInfo), typeof(object)));
            return Where(Expression.Lambda<Func<T, bool>>(contains, item));
        }

        /// <summary>The entities' rows by their primary key values (each key column when there are several).</summary>
        internal IDeleteable<T> ByEntities(List<T> rows)
        {
            var keys = Keys();
            if (keys.Count == 1) return ByKeys(rows.Select(row => keys[0].PropertyInfo.GetValue(row)));
            var item = Expression.Parameter(typeof(T), "it");
            var condition = rows.Select(row => keys.Select(k => (Expression)Expression.Equal(Expression.Property(item, k.PropertyInfo), Expression.Constant(k.PropertyInfo.GetValue(row), k.PropertyInfo.PropertyType)))
                .Aggregate(Expression.AndAlso)).Aggregate((Expression)Expression.Constant(false), Expression.OrElse);
            return Where(Expression.Lambda<Func<T, bool>>(condition, item));
        }

        List<EntityColumnInfo> Keys()
        {
            var keys = entity.Columns.Where(c => c.IsPrimarykey).ToList();
            return keys.Count > 0 ? keys : throw new SqlSugarException(entity.EntityName + " has no primary key to delete by");
        }
    }
}
