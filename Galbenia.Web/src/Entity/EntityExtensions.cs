using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Galbenia.Web.Entity.Internal;
using Galbenia.Web.Script;

namespace Galbenia.Web.Entity
{
    /// <summary>
    /// Fills DbEntity classes from query results.
    /// </summary>
    public static class EntityExtensions
    {
        /// <summary>
        /// Sets each property that has a public setter and a column of its field name (matched
        /// without regard to case), DbIgnore properties included. DBNull leaves the property
        /// unset; other values are converted to the property type.
        /// </summary>
        public static T ToEntity<T>(this DataRow row) where T : class, new()
        {
            if (row == null)
                throw new ArgumentNullException("row");
            EntityMetadata metadata = EntityMetadataCache.GetEntityMetadata(typeof(T));
            DataColumnCollection columns = row.Table.Columns;
            T entity = new T();
            foreach (PropertyMetadata property in metadata.Properties)
            {
                MethodInfo setter = property.PropertyInfo.GetSetMethod();
                if (setter == null || !columns.Contains(property.FieldName))
                    continue;
                object value = row[property.FieldName];
                if (value == DBNull.Value)
                    continue;
                setter.Invoke(entity, new object[] { HashObject.ConvertValue(value, property.PropertyInfo.PropertyType) });
            }
            return entity;
        }

        /// <summary>
        /// One entity per row, in row order; a null table gives an empty list.
        /// </summary>
        public static IList<T> ToEntities<T>(this DataTable table) where T : class, new()
        {
            List<T> list = new List<T>();
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                    list.Add(row.ToEntity<T>());
            }
            return list;
        }
    }
}
