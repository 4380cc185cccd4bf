// Replaces the SqlSugar ORM (not served by the package registry): the client, the scope of tenant
// connections, the connection settings, the Aop hooks, the entity metadata and its attributes, table
// maintenance and bulk copy, with the members Ac.Core (System.DbManger) and JalviTec.ORM call.
// SQL Server only, as the callers select it with DbType.SqlServer.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;

namespace SqlSugar
{
    /// <summary>
    /// Only SqlServer exists in this stub, while SqlSugar's DbType also lists MySql, Sqlite,
    /// Oracle, PostgreSQL and other databases.
    /// </summary>
    public enum DbType { SqlServer = 1 }

    public class ConnectionConfig
    {
        public object ConfigId { get; set; }
        public DbType DbType { get; set; }
        public string ConnectionString { get; set; }
        /// <summary>Closes the connection after each command that runs outside a transaction.</summary>
        public bool IsAutoCloseConnection { get; set; }
        public ConfigureExternalServices ConfigureExternalServices { get; set; }
        // Held here so that every client made from this configuration (SqlSugarScope makes one per
        // thread) shares the hooks and the timeout set on any of them.
        internal readonly AopProvider Aop = new AopProvider();
        internal int CommandTimeOut = 30;
    }

    public class ConfigureExternalServices
    {
        /// <summary>Runs for each mapped property, after EntityNameService has named the table.</summary>
        public Action<PropertyInfo, EntityColumnInfo> EntityService { get; set; }
        public Action<Type, EntityInfo> EntityNameService { get; set; }
    }

    public class AopProvider
    {
        /// <summary>Raised with the SQL and its parameters before the command goes to the server.</summary>
        public Action<string, SugarParameter[]> OnLogExecuting { get; set; }
        public Action<string, SugarParameter[]> OnLogExecuted { get; set; }
        public Action<SqlSugarException> OnError { get; set; }
    }

    public static class StaticConfig
    {
        /// <summary>A switch the callers set for their own code; nothing in this library reads it.</summary>
        public static bool EnableAllWhereIF { get; set; }
    }

    public class SqlSugarException : Exception
    {
        public SqlSugarException(string message, string sql = null, object parametres = null, Exception innerException = null)
            : base(message, innerException)
        {
            Sql = sql;
            Parametres = parametres;
        }

        public string Sql { get; set; }
        public object Parametres { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SugarTable : Attribute
    {
        public SugarTable(string tableName) { TableName = tableName; }
        public string TableName { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SugarColumn : Attribute
    {
        public string ColumnName { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsIdentity { get; set; }
        /// <summary>
        /// SqlSugar's SugarColumn also has IsNullable, Length, ColumnDescription,
        /// IsOnlyIgnoreInsert and IsOnlyIgnoreUpdate. This stub has none of them, so those column
        /// flags stay at their defaults unless EntityService sets them.
        /// </summary>
        public bool IsIgnore { get; set; }
    }

    public class EntityInfo
    {
        public Type Type { get; set; }
        public string EntityName { get; set; }
        public string DbTableName { get; set; }
        public string TableDescription { get; set; }
        public List<EntityColumnInfo> Columns { get; set; }
    }

    public class EntityColumnInfo
    {
        public PropertyInfo PropertyInfo { get; set; }
        public string PropertyName { get; set; }
        public string DbColumnName { get; set; }
        public string DbTableName { get; set; }
        public string EntityName { get; set; }
        public string DataType { get; set; }
        public int Length { get; set; }
        public int DecimalDigits { get; set; }
        public string DefaultValue { get; set; }
        public string ColumnDescription { get; set; }
        public bool IsNullable { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsPrimarykey { get; set; }
        public bool IsIgnore { get; set; }
        public bool IsOnlyIgnoreInsert { get; set; }
        public bool IsOnlyIgnoreUpdate { get; set; }
    }

    /// <summary>Table and column names of entity types: the class name and the public properties,
    /// renamed by SugarTable/SugarColumn and then by the ConfigureExternalServices hooks.</summary>
    public class EntityMaintenance
    {
        readonly SqlSugarClient context;
        readonly ConcurrentDictionary<Type, EntityInfo> entities = new ConcurrentDictionary<Type, EntityInfo>();

        internal EntityMaintenance(SqlSugarClient context) { this.context = context; }

        public EntityInfo GetEntityInfo<T>() => GetEntityInfo(typeof(T));

        public string GetDbColumnName(string propertyName, Type entityType)
            => GetEntityInfo(entityType).Columns.FirstOrDefault(c => c.PropertyName == propertyName)?.DbColumnName ?? propertyName;

        internal EntityInfo GetEntityInfo(Type type) => entities.GetOrAdd(type, Create);

        EntityInfo Create(Type type)
        {
            var services = context.CurrentConnectionConfig.ConfigureExternalServices;
            var entity = new EntityInfo
            {
                Type = type,
                EntityName = type.Name,
                DbTableName = type.GetCustomAttribute<SugarTable>()?.TableName ?? type.Name,
                Columns = new List<EntityColumnInfo>()
            };
            services?.EntityNameService?.Invoke(type, entity);
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
            {
                var attribute = property.GetCustomAttribute<SugarColumn>();
                var column = new EntityColumnInfo
                {
                    PropertyInfo = property,
                    PropertyName = property.Name,
                    DbColumnName = attribute?.ColumnName ?? property.Name,
                    DbTableName = entity.DbTableName,
                    EntityName = entity.EntityName,
                    IsNullable = Nullable.GetUnderlyingType(property.PropertyType) != null,
                    IsPrimarykey = attribute?.IsPrimaryKey == true,
                    IsIdentity = attribute?.IsIdentity == true,
                    IsIgnore = attribute?.IsIgnore == true
                };
                services?.EntityService?.Invoke(property, column);
                entity.Columns.Add(column);
            }
            return entity;
        }
    }

    public interface IDbMaintenance
    {
        bool TruncateTable<T>();
        bool TruncateTable(string tableName);
    }

    class DbMaintenance : IDbMaintenance
    {
        readonly SqlSugarClient context;

        internal DbMaintenance(SqlSugarClient context) { this.context = context; }

        public bool TruncateTable<T>() => TruncateTable(context.EntityMaintenance.GetEntityInfo<T>().DbTableName);

        public bool TruncateTable(string tableName)
        {
            context.Ado.ExecuteCommand("TRUNCATE TABLE " + UtilMethods.Quote(tableName), new SugarParameter[0]);
            return true;
        }
    }

    public interface IFastest<T> where T : class, new()
    {
        int BulkCopy(List<T> datas);
        int BulkUpdate(List<T> datas);
    }

    /// <summary>SqlBulkCopy into the entity's table; updates go through a temporary table joined on the primary key.</summary>
    class FastestProvider<T> : IFastest<T> where T : class, new()
    {
        readonly SqlSugarClient context;
        readonly EntityInfo entity;

        internal FastestProvider(SqlSugarClient context)
        {
            this.context = context;
            entity = context.EntityMaintenance.GetEntityInfo<T>();
        }

        public int BulkCopy(List<T> datas)
            => context.AdoProvider.KeepingOpen(() => Copy(datas, UtilMethods.Quote(entity.DbTableName), entity.Columns.Where(c => !c.IsIgnore && !c.IsIdentity).ToList(), SqlBulkCopyOptions.Default));

        public int BulkUpdate(List<T> datas)
        {
            var keys = entity.Columns.Where(c => c.IsPrimarykey).ToList();
            if (keys.Count == 0) throw new SqlSugarException(entity.EntityName + " has no primary key to update by");
            var table = UtilMethods.Quote(entity.DbTableName);
            var temporary = "[#" + entity.DbTableName + "_Temp]";
            var columns = entity.Columns.Where(c => !c.IsIgnore).ToList();
            var sets = columns.Where(c => !c.IsPrimarykey && !c.IsIdentity && !c.IsOnlyIgnoreUpdate).Select(c => "T." + UtilMethods.Quote(c.DbColumnName) + "=S." + UtilMethods.Quote(c.DbColumnName));
            var on = keys.Select(c => "T." + UtilMethods.Quote(c.DbColumnName) + "=S." + UtilMethods.Quote(c.DbColumnName));
            var ado = context.Ado;
            return context.AdoProvider.KeepingOpen(() =>
            {
                ado.ExecuteCommand("SELECT * INTO " + temporary + " FROM " + table + " WHERE 1=2", new SugarParameter[0]);
                try
                {
                    Copy(datas, temporary, columns, SqlBulkCopyOptions.KeepIdentity);
                    return ado.ExecuteCommand("UPDATE T SET " + string.Join(",", sets) + " FROM " + table + " T INNER JOIN " + temporary + " S ON " + string.Join(" AND ", on), new SugarParameter[0]);
                }
                finally
                {
                    ado.ExecuteCommand("DROP TABLE " + temporary, new SugarParameter[0]);
                }
            });
        }

        int Copy(List<T> datas, string tableName, List<EntityColumnInfo> columns, SqlBulkCopyOptions options)
        {
            var data = new DataTable();
            foreach (var column in columns)
            {
                var type = Nullable.GetUnderlyingType(column.PropertyInfo.PropertyType) ?? column.PropertyInfo.PropertyType;
                data.Columns.Add(column.DbColumnName, type.IsEnum ? Enum.GetUnderlyingType(type) : type);
            }
            foreach (var item in datas)
                data.Rows.Add(columns.Select(c => UtilMethods.DbValue(c.PropertyInfo.GetValue(item)) ?? DBNull.Value).ToArray());
            var ado = context.AdoProvider;
            using (var copy = new SqlBulkCopy((SqlConnection)ado.Connection, options, (SqlTransaction)ado.Transaction) { DestinationTableName = tableName, BulkCopyTimeout = ado.CommandTimeOut })
            {
                foreach (DataColumn column in data.Columns) copy.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                copy.WriteToServer(data);
            }
            return datas.Count;
        }
    }

    public interface ISqlSugarClient : IDisposable
    {
        ConnectionConfig CurrentConnectionConfig { get; }
        IAdo Ado { get; }
        AopProvider Aop { get; }
        EntityMaintenance EntityMaintenance { get; }
        IDbMaintenance DbMaintenance { get; }
        void Open();
        void Close();
        ISugarQueryable<T> Queryable<T>();
        ISugarQueryable<T> SqlQueryable<T>(string sql) where T : class, new();
        ISugarQueryable<T, T2> Queryable<T, T2>(Expression<Func<T, T2, JoinQueryInfos>> joinExpression);
        ISugarQueryable<T, T2> Queryable<T, T2>(Expression<Func<T, T2, bool>> joinExpression) where T : class, new();
        ISugarQueryable<T, T2, T3> Queryable<T, T2, T3>(Expression<Func<T, T2, T3, JoinQueryInfos>> joinExpression);
        ISugarQueryable<T, T2, T3> Queryable<T, T2, T3>(Expression<Func<T, T2, T3, bool>> joinExpression) where T : class, new();
        ISugarQueryable<T, T2, T3, T4> Queryable<T, T2, T3, T4>(Expression<Func<T, T2, T3, T4, JoinQueryInfos>> joinExpression);
        ISugarQueryable<T, T2, T3, T4> Queryable<T, T2, T3, T4>(Expression<Func<T, T2, T3, T4, bool>> joinExpression) where T : class, new();
        ISugarQueryable<T, T2, T3, T4, T5> Queryable<T, T2, T3, T4, T5>(Expression<Func<T, T2, T3, T4, T5, JoinQueryInfos>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5> Queryable<T, T2, T3, T4, T5>(Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression) where T : class, new();
        ISugarQueryable<T, T2, T3, T4, T5, T6> Queryable<T, T2, T3, T4, T5, T6>(Expression<Func<T, T2, T3, T4, T5, T6, JoinQueryInfos>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6> Queryable<T, T2, T3, T4, T5, T6>(Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression) where T : class, new();
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7> Queryable<T, T2, T3, T4, T5, T6, T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, JoinQueryInfos>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7> Queryable<T, T2, T3, T4, T5, T6, T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression) where T : class, new();
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8> Queryable<T, T2, T3, T4, T5, T6, T7, T8>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, JoinQueryInfos>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8> Queryable<T, T2, T3, T4, T5, T6, T7, T8>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, bool>> joinExpression) where T : class, new();
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, JoinQueryInfos>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, bool>> joinExpression) where T : class, new();
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, JoinQueryInfos>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, bool>> joinExpression) where T : class, new();
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, JoinQueryInfos>> joinExpression);
        ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, bool>> joinExpression) where T : class, new();
        IInsertable<T> Insertable<T>(T insertObj) where T : class, new();
        IInsertable<T> Insertable<T>(List<T> insertObjs) where T : class, new();
        /// <summary>Takes one entity or a list of them.</summary>
        IInsertable<T> Insertable<T>(object insertDynamicObject) where T : class, new();
        IUpdateable<T> Updateable<T>() where T : class, new();
        IUpdateable<T> Updateable<T>(T updateObj) where T : class, new();
        IUpdateable<T> Updateable<T>(List<T> updateObjs) where T : class, new();
        /// <summary>Takes one entity or a list of them.</summary>
        IUpdateable<T> Updateable<T>(object updateDynamicObject) where T : class, new();
        IDeleteable<T> Deleteable<T>() where T : class, new();
        IDeleteable<T> Deleteable<T>(T deleteObj) where T : class, new();
        IDeleteable<T> Deleteable<T>(List<T> deleteObjs) where T : class, new();
        /// <summary>Deletes by one primary key value or a list of them.</summary>
        IDeleteable<T> Deleteable<T>(object primaryKeyValue) where T : class, new();
        IFastest<T> Fastest<T>() where T : class, new();
    }

    public class SqlSugarClient : ISqlSugarClient
    {
        internal readonly AdoProvider AdoProvider;

        public SqlSugarClient(ConnectionConfig config, Action<SqlSugarClient> configAction = null)
        {
            CurrentConnectionConfig = config;
            AdoProvider = new AdoProvider(this);
            EntityMaintenance = new EntityMaintenance(this);
            DbMaintenance = new DbMaintenance(this);
            configAction?.Invoke(this);
        }

        public ConnectionConfig CurrentConnectionConfig { get; }
        public IAdo Ado => AdoProvider;
        public AopProvider Aop => CurrentConnectionConfig.Aop;
        public EntityMaintenance EntityMaintenance { get; }
        public IDbMaintenance DbMaintenance { get; }
        public void Open() => AdoProvider.Open();
        public void Close() => AdoProvider.Close();
        public void Dispose() => AdoProvider.Dispose();

        public ISugarQueryable<T> Queryable<T>() => new SugarQueryable<T>(QueryBuilder.From(this, typeof(T)));
        public ISugarQueryable<T> SqlQueryable<T>(string sql) where T : class, new() => new SugarQueryable<T>(QueryBuilder.FromSql(this, typeof(T), "(" + sql + ")", "t", new List<SugarParameter>()));
        public ISugarQueryable<T, T2> Queryable<T, T2>(Expression<Func<T, T2, JoinQueryInfos>> joinExpression) => new SugarQueryable<T, T2>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2> Queryable<T, T2>(Expression<Func<T, T2, bool>> joinExpression) where T : class, new() => new SugarQueryable<T, T2>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3> Queryable<T, T2, T3>(Expression<Func<T, T2, T3, JoinQueryInfos>> joinExpression) => new SugarQueryable<T, T2, T3>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3> Queryable<T, T2, T3>(Expression<Func<T, T2, T3, bool>> joinExpression) where T : class, new() => new SugarQueryable<T, T2, T3>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4> Queryable<T, T2, T3, T4>(Expression<Func<T, T2, T3, T4, JoinQueryInfos>> joinExpression) => new SugarQueryable<T, T2, T3, T4>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4> Queryable<T, T2, T3, T4>(Expression<Func<T, T2, T3, T4, bool>> joinExpression) where T : class, new() => new SugarQueryable<T, T2, T3, T4>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5> Queryable<T, T2, T3, T4, T5>(Expression<Func<T, T2, T3, T4, T5, JoinQueryInfos>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5> Queryable<T, T2, T3, T4, T5>(Expression<Func<T, T2, T3, T4, T5, bool>> joinExpression) where T : class, new() => new SugarQueryable<T, T2, T3, T4, T5>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6> Queryable<T, T2, T3, T4, T5, T6>(Expression<Func<T, T2, T3, T4, T5, T6, JoinQueryInfos>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6> Queryable<T, T2, T3, T4, T5, T6>(Expression<Func<T, T2, T3, T4, T5, T6, bool>> joinExpression) where T : class, new() => new SugarQueryable<T, T2, T3, T4, T5, T6>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7> Queryable<T, T2, T3, T4, T5, T6, T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, JoinQueryInfos>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6, T7>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7> Queryable<T, T2, T3, T4, T5, T6, T7>(Expression<Func<T, T2, T3, T4, T5, T6, T7, bool>> joinExpression) where T : class, new() => new SugarQueryable<T, T2, T3, T4, T5, T6, T7>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8> Queryable<T, T2, T3, T4, T5, T6, T7, T8>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, JoinQueryInfos>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8> Queryable<T, T2, T3, T4, T5, T6, T7, T8>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, bool>> joinExpression) where T : class, new() => new SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, JoinQueryInfos>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, bool>> joinExpression) where T : class, new() => new SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, JoinQueryInfos>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, bool>> joinExpression) where T : class, new() => new SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, JoinQueryInfos>> joinExpression) => new SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(QueryBuilder.Join(this, joinExpression));
        public ISugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11> Queryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(Expression<Func<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, bool>> joinExpression) where T : class, new() => new SugarQueryable<T, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11>(QueryBuilder.Join(this, joinExpression));

        public IInsertable<T> Insertable<T>(T insertObj) where T : class, new() => new InsertableProvider<T>(this, Rows<T>(insertObj));
        public IInsertable<T> Insertable<T>(List<T> insertObjs) where T : class, new() => new InsertableProvider<T>(this, Rows<T>(insertObjs));
        public IInsertable<T> Insertable<T>(object insertDynamicObject) where T : class, new() => new InsertableProvider<T>(this, Rows<T>(insertDynamicObject));
        public IUpdateable<T> Updateable<T>() where T : class, new() => new UpdateableProvider<T>(this, new List<T>());
        public IUpdateable<T> Updateable<T>(T updateObj) where T : class, new() => new UpdateableProvider<T>(this, Rows<T>(updateObj));
        public IUpdateable<T> Updateable<T>(List<T> updateObjs) where T : class, new() => new UpdateableProvider<T>(this, Rows<T>(updateObjs));
        public IUpdateable<T> Updateable<T>(object updateDynamicObject) where T : class, new() => new UpdateableProvider<T>(this, Rows<T>(updateDynamicObject));
        public IDeleteable<T> Deleteable<T>() where T : class, new() => new DeleteableProvider<T>(this);
        public IDeleteable<T> Deleteable<T>(T deleteObj) where T : class, new() => new DeleteableProvider<T>(this).ByEntities(Rows<T>(deleteObj));
        public IDeleteable<T> Deleteable<T>(List<T> deleteObjs) where T : class, new() => new DeleteableProvider<T>(this).ByEntities(Rows<T>(deleteObjs));
        public IDeleteable<T> Deleteable<T>(object primaryKeyValue) where T : class, new()
            => new DeleteableProvider<T>(this).ByKeys(primaryKeyValue is System.Collections.IEnumerable keys && !(primaryKeyValue is string) ? keys.Cast<object>() : new[] { primaryKeyValue });
        public IFastest<T> Fastest<T>() where T : class, new() => new FastestProvider<T>(this);

        /// <summary>One entity or a sequence of them as a list, without nulls.</summary>
        static List<T> Rows<T>(object value)
            => value == null ? new List<T>() : value is T one ? new List<T> { one } : ((IEnumerable<T>)value).Where(item => item != null).ToList();
    }

    /// <summary>Connections by ConfigId; each thread gets its own client of a configuration, and the
    /// clients of one configuration share its hooks and timeout.</summary>
    public class SqlSugarScope
    {
        readonly ConcurrentDictionary<string, ConnectionConfig> configs = new ConcurrentDictionary<string, ConnectionConfig>();
        /// <summary>
        /// Clients are kept per thread with ThreadLocal, so code that resumes on another thread
        /// after an await gets a different client and connection. SqlSugar's SqlSugarScope keeps
        /// its context per async flow.
        /// </summary>
        readonly ThreadLocal<Dictionary<string, SqlSugarClient>> clients = new ThreadLocal<Dictionary<string, SqlSugarClient>>(() => new Dictionary<string, SqlSugarClient>());
        readonly Action<SqlSugarClient> configAction;

        public SqlSugarScope(ConnectionConfig config, Action<SqlSugarClient> configAction = null)
        {
            this.configAction = configAction;
            AddConnection(config);
        }

        public bool IsAnyConnection(object configId) => configs.ContainsKey(Key(configId));

        /// <summary>A second configuration with a ConfigId already known is ignored.</summary>
        public void AddConnection(ConnectionConfig connection) => configs.TryAdd(Key(connection.ConfigId), connection);

        /// <summary>
        /// In this stub, SqlSugarScope only looks up connections. SqlSugar's SqlSugarScope also
        /// implements ISqlSugarClient, so Queryable and the other calls can be made on it directly.
        /// </summary>
        public SqlSugarClient GetConnection(object configId)
        {
            var key = Key(configId);
            if (!configs.TryGetValue(key, out var config)) throw new SqlSugarException("No connection with ConfigId " + key);
            if (!clients.Value.TryGetValue(key, out var client)) clients.Value[key] = client = new SqlSugarClient(config, configAction);
            return client;
        }

        static string Key(object configId) => Convert.ToString(configId, CultureInfo.InvariantCulture);
    }
}
