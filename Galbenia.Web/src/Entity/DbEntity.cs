/*
 * Maps public entity classes to table rows through a DbHelper. Selects turn result rows into
 * entities, while inserts and updates build SQL from the entity's cached metadata, bind one
 * parameter per chosen column and then execute. Every write follows the same order: check the
 * entity and read its metadata, choose the column names, build the SQL, add parameters to the
 * shared DbHelper, then execute. Because parameters are added to the DbHelper and not passed with
 * the statement, binding comes after the SQL is built and before it runs.
 */
using Galbenia.Web.Entity.Internal;
using Galbenia.Web.Script;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Galbenia.Web.Entity
{
    /// <summary>
    /// 增删改查Entity实体
    /// </summary>
    public class DbEntity
    {
        /// <summary>
        /// Set once by the constructor, which rejects null, so every method can use it without a
        /// check.
        /// </summary>
        private DbHelper db = null;
        public DbEntity(DbHelper db)
        {
            if (db == null)
            {
                throw new ArgumentNullException("db");
            }
            this.db = db;
        }

        /// <summary>
        /// 数据库Helper
        /// </summary>
        public DbHelper DbHelper
        {
            get { return db; }
        }

        /// <summary>
        /// 执行查询第一行
        /// </summary>
        /// <typeparam name="T">要返回的实体</typeparam>
        /// <param name="sql">sql</param>
        /// <returns></returns>
        public T SelectFirst<T>(string sql) where T : class, new()
        {
            // A null table or one with no rows gives null instead of an entity; otherwise only the
            // first row is converted.
            var dt = DbHelper.ExecuteSQL(sql);
            if (dt == null || dt.Rows.Count == 0)
            {
                return null;
            }
            return dt.Rows[0].ToEntity<T>();
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <typeparam name="T">要返回的实体</typeparam>
        /// <param name="sql">sql</param>
        /// <returns></returns>
        public IList<T> Select<T>(string sql) where T : class, new()
        {
            // The null cast selects the IHashObject overload, so the query runs without
            // parameters.
            return Select<T>(sql, (IHashObject)null);
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <typeparam name="T">要返回的实体</typeparam>
        /// <param name="sql">sql</param>
        /// <param name="paramValues">参数</param>
        /// <returns></returns>
        public IList<T> Select<T>(string sql, IHashObject paramValues) where T : class, new()
        {
            // This overload and the IDictionary one differ only in the parameter container handed
            // to ExecuteSQL; the resulting table is converted with ToEntities.
            return DbHelper.ExecuteSQL(sql, paramValues).ToEntities<T>();
        }
        /// <summary>
        /// 执行查询
        /// </summary>
        /// <typeparam name="T">要返回的实体</typeparam>
        /// <param name="sql">sql</param>
        /// <param name="paramValues">参数</param>
        /// <returns></returns>
        public IList<T> Select<T>(string sql, IDictionary<string, object> paramValues) where T : class, new()
        {
            return DbHelper.ExecuteSQL(sql, paramValues).ToEntities<T>();
        }
        /// <summary>
        /// 执行Insert
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        public int Insert(object entity)
        {
            return Insert(entity, null, false);
        }

        /// <summary>
        /// 执行Insert
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <param name="fieldNames">指定需要插入的列</param>
        /// <param name="ignore">是否忽略某些列. 如传false，则为插入指定的几列</param>
        /// <returns></returns>
        public int Insert(object entity, string[] fields, bool ignore = false)
        {
            // When fields is null, the names come from the metadata. With ignore true they are all
            // metadata columns minus fields; with ignore false they are exactly fields.
            var tableData = GetEntityMetadata(entity);
            var fieldNames = GetFieldNames(tableData, fields, null, ignore);
            string sql = SqlHelper.BuildInsertSql(tableData.TableName, fieldNames.ToArray());

            // Parameters are bound from the same name list the SQL was built from, so the bound
            // names match the columns in the statement.
            BindParameters(entity, tableData, fieldNames);
            return db.ExecuteNonQuerySQL(sql);
        }

        /// <summary>
        /// 批量插入List数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="batchSize"></param>
        /// <returns></returns>
        public int BatchInsert<T>(IList<T> list, int batchSize = 10000) where T : class,new()
        {
            return BatchInsert(list, batchSize, null, false);
        }

        /// <summary>
        /// 批量插入List数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="fields"></param>
        /// <param name="ignore"></param>
        /// <returns></returns>
        public int BatchInsert<T>(IList<T> list, string[] fields, bool ignore = false) where T : class,new()
        {
            // Passes the list's own count as the batch size.
            return BatchInsert<T>(list, list.Count, fields, ignore);
        }
        /// <summary>
        /// 批量插入List数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="batchSize">一批数量</param>
        /// <param name="fields">指定字段</param>
        /// <param name="ignore">是否忽略某些列. 如传false，则为插入指定的几列</param>
        /// <returns></returns>
        public int BatchInsert<T>(IList<T> list, int batchSize, string[] fields, bool ignore = false) where T : class,new()
        {
            // Each entity goes through its own Insert call and statement, in list order, so three
            // entities mean three executions.
            for (int i = 0; i < list.Count; i++)
            {
                var entity = list[i];
                Insert(entity, fields, ignore);
            }
            // The value returned is the number of entities, not the sum of the values Insert
            // returned.
            return list.Count;
        }

        /// <summary>
        /// 更新用指定KeyField为条件
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <param name="keyField">主键</param>
        /// <returns></returns>
        public int Update(object entity, string keyField)
        {
            return Update(entity, keyField, null, false);
        }

        /// <summary>
        /// 更新用指定KeyField为条件
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <param name="keyField">主键</param>
        /// <param name="fieldNames">指定需要更新的列</param>
        /// <param name="ignore">是否忽略某些列. 如传false，则为更新指定的几列</param>
        /// <returns></returns>
        public int Update(object entity, string keyField, string[] fields, bool ignore = false)
        {
            // A null or empty keyField throws; otherwise it becomes a one-element key array for
            // the composite-key overload.
            if (string.IsNullOrEmpty(keyField))
            {
                throw new ArgumentNullException(string.Format("keyField参数不能处理为null"));
            }
            return Update(entity, new string[] { keyField }, fields, ignore);
        }

        /// <summary>
        /// 更新用指定keyField数组为条件多keyField是指联合主键
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <param name="keyFieldNames">keyField数组为条件</param>
        /// <returns></returns>
        public int Update(object entity, string[] keyFieldNames)
        {
            return Update(entity, keyFieldNames, null, false);
        }

        /// <summary>
        /// 更新用指定keyField数组为条件
        /// 多keyField是指联合主键
        /// </summary>
        /// <param name="entity">实体对象</param>
        /// <param name="keyFieldNames">keyField数组为条件</param>
        /// <param name="fieldNames">指定需要更新的列</param>
        /// <param name="ignore">是否忽略某些列. 如传false，则为更新指定的几列</param>
        /// <returns></returns>
        public int Update(object entity, string[] keyFieldNames, string[] fields, bool ignore = false)
        {
            // A null key array throws, but an empty array is passed on to BuildUpdateSql.
            if (keyFieldNames == null)
            {
                throw new ArgumentNullException(string.Format("keyFieldNames参数不能处理为null"));
            }
            var tableData = GetEntityMetadata(entity);
            // With ignore false, the key columns are appended to the chosen fields so their values
            // get bound for the condition. With fields null, every metadata column is used. With
            // ignore true, the keys are not appended.
            var fieldNames = GetFieldNames(tableData, fields, keyFieldNames, ignore);

            string sql = SqlHelper.BuildUpdateSql(tableData.TableName, keyFieldNames, fieldNames.ToArray());

            BindParameters(entity, tableData, fieldNames);
            return db.ExecuteNonQuerySQL(sql);
        }
        /// <summary>
        /// 绑定参数,如是select，不需要调用这个方法
        /// </summary>
        /// <param name="entity"></param>
        public void BindParameters(object entity)
        {
            // Binds every metadata column, for hand-written SQL whose parameters are named after
            // the columns.
            BindParameters(entity, null, false);
        }

        /// <summary>
        /// 绑定参数,如是select，不需要调用这个方法
        /// 如：insert into(@name,@testid,@sex) select @name,@testid,@sex
        /// </summary>
        /// <param name="entity">实体</param>
        /// <param name="fieldNames">指定需要插入的列</param>
        /// <param name="ignore">是否忽略某些列. 如传false，则为插入指定的几列</param>
        public void BindParameters(object entity, string[] fields, bool ignore = false)
        {
            var tableData = GetEntityMetadata(entity);
            var fieldNames = GetFieldNames(tableData, fields, null, ignore);
            BindParameters(entity, tableData, fieldNames);
        }

        private void BindParameters(object entity, EntityMetadata tableData, List<string> fieldNames)
        {
            foreach (string name in fieldNames)
            {
                // GetGetMethod returns only a public getter, so a property without one is bound as
                // DBNull instead of throwing.
                var property = tableData.GetPropertyMeta(name).PropertyInfo;
                var getter = property.GetGetMethod();
                if (getter == null)
                {
                    db.AddParameter(name, DBNull.Value);
                }
                else
                {
                    object value = getter.Invoke(entity, null);
                    db.AddParameter(name, value);
                }
            }
        }

        /// <summary>
        /// With ignore true, names in fields that are not columns are simply not found by Remove.
        /// With fields null, the metadata list is returned as is and keyFields are not added.
        /// </summary>
        private static List<string> GetFieldNames(EntityMetadata table, string[] fields, string[] keyFields, bool ignore = false)
        {
            var names = table.DbFieldNames;
            if (fields == null)
            {
                return names;
            }
            List<string> fieldNames;
            if (ignore)
            {
                fieldNames = new List<string>(names);
                foreach (var item in fields)
                {
                    fieldNames.Remove(item);
                }
            }
            else
            {
                fieldNames = new List<string>(fields);
                if (keyFields != null && keyFields.Length > 0)
                {
                    fieldNames.AddRange(keyFields);
                }
            }

            return fieldNames;
        }


        private EntityMetadata GetEntityMetadata(object entity)
        {
            if (entity == null)
            {
                throw new InvalidOperationException(string.Format("DbEntity不能处理为null的实体."));
            }
            var type = entity.GetType();
            // IsPublic is false for nested types, so even a public nested class is rejected here,
            // along with non-class types.
            if (!type.IsClass || !type.IsPublic)
            {
                throw new InvalidOperationException(string.Format("DbEntity不能处理非class实体对象."));
            }
            // Metadata is read for the runtime type, so an instance of a derived class uses that
            // class's metadata.
            var table = EntityMetadataCache.GetEntityMetadata(type);

            // A type without a table name cannot produce SQL, so it is rejected. The message
            // mentions Insert even when the call comes from Update or BindParameters.
            if (string.IsNullOrEmpty(table.TableName))
            {
                throw new InvalidOperationException(string.Format("DbEntity.Insert插入的对象{0}缺少EntityClassAttribute(TableName = ?)特性.", table.EntityType.FullName));
            }
            return table;
        }
    }
}
