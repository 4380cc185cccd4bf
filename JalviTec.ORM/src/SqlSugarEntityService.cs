/*
 * Configures SqlSugar entity and column mappings from the TableMapperAttribute and
 * ColumnMapperAttribute attributes on entity classes. DoEntityNameService sets the table name and
 * description, then works out which property becomes the primary key and identity and records that
 * choice per table name in the static PrimaryKeyWithIdentityColumns map. DoPropertyInfoService
 * later applies each property's attribute to its column, overrides the key flags from that map
 * when the column name matches, lets an optional global callback registered through
 * RegGlobalEventArgs rewrite the column, and excludes identity columns from inserts. The entity
 * step must run for a table before its columns are processed, or the map has nothing to apply.
 */
using SqlSugar;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Reflection;
using JalviTec.ORM.SqlSugarExs;

namespace JalviTec.ORM
{
    /// <summary>
    /// SqlSugar实体类扩展方法
    /// </summary>
    public static class SqlSugarEntityService
    {
        /// <summary>
        /// 需要对全局PropertyInfo的扩展方法
        /// </summary>
        static Func<PropertyInfo, EntityColumnSettings, EntityColumnSettings>? globalPropertyInfoService { get; set; } = null;

        /// <summary>
        /// 注册全局事件，用于在创建实体时动态设置Entity属性。
        /// </summary>
        /// <param name="globalPropertyInfoFun"></param>
        public static void RegGlobalEventArgs(Func<PropertyInfo, EntityColumnSettings, EntityColumnSettings>? globalPropertyInfoFun)
        {
            // Only columns processed by DoPropertyInfoService after this assignment see the new
            // callback.
            globalPropertyInfoService = globalPropertyInfoFun;
        }

        /// <summary>
        /// 为Entity对象的名称映射服务
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="entity">原Entity对象</param>
        internal static void DoEntityNameService(Type type, EntityInfo entity)
        {
            // Only the first TableMapperAttribute counts; without one, DbTableName and
            // TableDescription keep their incoming values.
            var tableMapAttr = type.GetCustomAttributes<TableMapperAttribute>().FirstOrDefault();
            if (tableMapAttr != null)
            {
                entity.DbTableName = tableMapAttr.TableName;
                entity.TableDescription = tableMapAttr.Description;
            }
            // Runs after the table name is set because the key choice is stored under
            // entity.DbTableName.
            GetPrimaryKeyAndIdentity(type, entity);
        }

        /// <summary>
        /// Builds one ColumnMapperAttribute per public property, using the declared attribute when
        /// present or a plain one named after the property. It then applies explicit identity and
        /// key flags first, and the Id naming convention only when nothing has been recorded for
        /// the table.
        /// </summary>
        internal static void GetPrimaryKeyAndIdentity(Type type, EntityInfo entity)
        {
            var properties = type.GetProperties();

            var mapAttrs = properties?.Select(selector =>
            {
                var mapAttr = selector.GetCustomAttributes<ColumnMapperAttribute>().FirstOrDefault();
                if (mapAttr != null)
                {
                    mapAttr.PropertyName = selector.Name;
                    // A blank ColumnName falls back to the property name, so a property Age marked
                    // [ColumnMapper] with no name maps to column Age.
                    mapAttr.ColumnName = string.IsNullOrWhiteSpace(mapAttr.ColumnName) ? selector.Name : mapAttr.ColumnName;
                }
                return mapAttr ?? new ColumnMapperAttribute() { ColumnName = selector.Name, PropertyName = selector.Name };
            }).ToList();

            UseIdentityToPrimaryKey(mapAttrs, type, entity);

            UseIdToPrimaryKey(mapAttrs, type, entity);
        }

        /// <summary>
        /// Considers only non-ignored properties flagged IsIdentity or IsPrimaryKey. One identity
        /// and no key promotes that property to primary key. Keys and no identity record the first
        /// key in property order. Any other mix, such as one key plus one identity, records nothing
        /// here. More than one identity throws ORMException.
        /// </summary>
        static void UseIdentityToPrimaryKey(IEnumerable<ColumnMapperAttribute>? colMapAttrs, Type type, EntityInfo entity)
        {
            List<ColumnMapperAttribute>? valids = colMapAttrs?.Where(pre => !pre.IsIgnored && (pre.IsIdentity || pre.IsPrimaryKey)).ToList();
            if (valids == null || valids.Count <= 0)
            {
                return;
            }

            var primaryKeyCount = valids.Count(pre => pre.IsPrimaryKey);
            var identityCount = valids.Count(pre => pre.IsIdentity);

            if (identityCount > 1)
            {
                throw new ORMException($"对象{entity.EntityName}包含的Attribute存在多个IsIdentity属性");
            }
            //只有自增
            if (primaryKeyCount == 0 && identityCount == 1)
            {
                var omAttr = valids.FirstOrDefault(pre => pre.IsIdentity);
                if (omAttr == null)
                {
                    return;
                }
                omAttr.IsPrimaryKey = true;
                // On the table's first registration the promoted attribute is stored; if an entry
                // already exists, that existing entry is kept and marked as primary key instead.
                PrimaryKeyWithIdentityColumns.AddOrUpdate(entity.DbTableName, k => omAttr, (k, mapAttr) =>
                {
                    mapAttr.IsPrimaryKey = true;
                    return mapAttr;
                });
            }
            //只有主键
            if (primaryKeyCount > 0 && identityCount == 0)
            {
                var opAttr = valids.FirstOrDefault(pre => pre.IsPrimaryKey);
                if (opAttr == null)
                {
                    return;
                }
                //默认主键也为自增
                PrimaryKeyWithIdentityColumns.AddOrUpdate(entity.DbTableName, k => opAttr, (k, mapAttr) =>
                {
                    mapAttr.IsIdentity = true;
                    return mapAttr;
                });
            }
        }

        /// <summary>
        /// 设置符合Id的属性为Primary
        /// </summary>
        /// <param name="mapAttrs"></param>
        /// <param name="type"></param>
        /// <param name="entity"></param>
        static void UseIdToPrimaryKey(IEnumerable<ColumnMapperAttribute>? mapAttrs, Type type, EntityInfo entity)
        {
            // An entry recorded by UseIdentityToPrimaryKey, or by an earlier entity with the same
            // table name, stops the convention here.
            if (PrimaryKeyWithIdentityColumns.TryGetValue(entity.DbTableName, out var clsAttr))
            {
                return;
            }

            if (mapAttrs == null || mapAttrs.Count() <= 0)
            {
                return;
            }
            //存在主键或自增则不必设置主键
            if (mapAttrs.Any(pre => !pre.IsIgnored && (pre.IsIdentity || pre.IsPrimaryKey)))
            {
                return;
            }

            //从第一层符合条件的属性
            var isIdProperties = mapAttrs?.Where(selector => !selector.IsIgnored &&
            (string.Equals(selector.ColumnName, "id", StringComparison.InvariantCultureIgnoreCase) ||
                    selector.ColumnName.EndsWith("id", true, CultureInfo.InvariantCulture)) &&
                    PropertyTypePrimaryKeyTypeMapping.ContainsKey(type.GetProperty(selector.PropertyName).PropertyType)).ToList();
            if (isIdProperties == null || isIdProperties.Count <= 0)
            {
                return;
            }

            clsAttr = isIdProperties.Where(pre => string.Equals(pre.ColumnName, "id", StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            //如果没有名字等于id的，则无法匹配其它的属性，默认会匹配第一个用来赋值
            clsAttr ??= isIdProperties.FirstOrDefault();

            if (clsAttr == null)
            {
                return;
            }

            clsAttr.IsPrimaryKey = true;
            clsAttr.IsIdentity = true;

            PrimaryKeyWithIdentityColumns.AddOrUpdate(entity.DbTableName, k => clsAttr, (k, v) => clsAttr);
        }

        #region Property服务
        /// <summary>
        /// Applies settings in a fixed order: attribute values, then the recorded key and identity
        /// override, then the global callback, then the identity insert rule. Each later step can
        /// overwrite the earlier ones.
        /// </summary>
        internal static void DoPropertyInfoService(PropertyInfo property, EntityColumnInfo column)
        {
            // Looked up by the column's table name; columns of a table with no recorded entry skip
            // the override below.
            var hasKeyToMapInfo = PrimaryKeyWithIdentityColumns.TryGetValue(column.DbTableName, out var keyToMapInfo);
            var customAttribute = property.GetCustomAttributes<ColumnMapperAttribute>().FirstOrDefault();
            if (customAttribute != null)
            {
                customAttribute.PropertyName = property.Name;
                customAttribute.ColumnName = string.IsNullOrWhiteSpace(customAttribute.ColumnName) ? property.Name : customAttribute.ColumnName;

                //把实体属性转为数据库字段
                column.DbColumnName = customAttribute.ColumnName;
                // Nullable, description and data type change only when the attribute supplies
                // them; otherwise the column keeps its incoming values.
                if (customAttribute.IsNullable)
                    column.IsNullable = true;
                if (!string.IsNullOrWhiteSpace(customAttribute.ColumnDescription))
                    column.ColumnDescription = customAttribute.ColumnDescription;
                if (!string.IsNullOrWhiteSpace(customAttribute.ColumnDataType))
                    column.DataType = customAttribute.ColumnDataType;
                column.IsIgnore = customAttribute.IsIgnored;
                // Read-only and ignored columns are both left out of INSERT and UPDATE statements.
                if (customAttribute.IsReadOnly || customAttribute.IsIgnored)
                {
                    column.IsOnlyIgnoreUpdate = true;
                    column.IsOnlyIgnoreInsert = true;
                }

                //被忽略的列不设置主键和自增
                if (!column.IsIgnore)
                {
                    column.IsIdentity = customAttribute.IsIdentity;
                    column.IsPrimarykey = customAttribute.IsPrimaryKey;
                }
            }

            // Compares against DbColumnName as set by the attribute step. For example, property
            // UserKey mapped to column uid matches an entry whose ColumnName is uid.
            if (hasKeyToMapInfo && keyToMapInfo != null && column.DbColumnName == keyToMapInfo?.ColumnName)
            {
                column.IsIdentity = keyToMapInfo.IsIdentity;
                column.IsPrimarykey = keyToMapInfo.IsPrimaryKey;
            }

            if (globalPropertyInfoService != null)
            {
                // The callback receives a snapshot built by Create, and its result is written back
                // by Reset; a null result leaves the column as it is.
                var result = globalPropertyInfoService(property, column.Create());
                column.Reset(result);
            }

            //如果是自增的，需要只读。否则INSERT操作会出错
            if (column.IsIdentity)
            {
                // Placed after the callback so identity flags set by the callback also keep the
                // column out of inserts.
                column.IsOnlyIgnoreInsert = true;
            }
        }
        #endregion

        /// <summary>
        /// 自增或者主键的类型集合
        /// </summary>
        static Dictionary<Type, bool> PropertyTypePrimaryKeyTypeMapping = new Dictionary<Type, bool>()
        {
            { typeof(byte),true},
            { typeof(byte?),true},
            { typeof(sbyte),true},
            { typeof(sbyte?),true},
            { typeof(short),true},
            { typeof(short?),true},
            { typeof(ushort),true},
            { typeof(ushort?),true},
            { typeof(int),true},
            { typeof(int?),true},
            { typeof(uint),true},
            { typeof(uint?),true},
            { typeof(long),true},
            { typeof(long?),true},
            { typeof(ulong),true},
            { typeof(ulong?),true},
            { typeof(BigInteger),true},
            { typeof(BigInteger?),true},
            { typeof(Guid),true},
            { typeof(Guid?),true},
        };

        /// <summary>
        /// 添加和修改时需要额外的进行主键和自增占位的属性
        /// </summary>
        static ConcurrentDictionary<string, ColumnMapperAttribute> PrimaryKeyWithIdentityColumns = new ConcurrentDictionary<string, ColumnMapperAttribute>();
    }
}
