using System;
using System.Collections.Generic;

namespace Galbenia.Web.Entity.Internal
{
    /// <summary>
    /// Table name and column mapping of one DbEntity class.
    /// </summary>
    internal sealed class EntityMetadata
    {
        private Dictionary<string, PropertyMetadata> propertyMap = new Dictionary<string, PropertyMetadata>(StringComparer.OrdinalIgnoreCase);

        public EntityMetadata(Type entityType, string tableName)
        {
            EntityType = entityType;
            TableName = tableName;
            Properties = new List<PropertyMetadata>();
            DbFieldNames = new List<string>();
        }

        public Type EntityType { get; private set; }

        /// <summary>
        /// From EntityClassAttribute.TableName; null when the class has none.
        /// </summary>
        public string TableName { get; private set; }

        /// <summary>
        /// Every mapped property, DbIgnore ones included.
        /// </summary>
        public List<PropertyMetadata> Properties { get; private set; }

        /// <summary>
        /// The columns written by insert and update: the field names of the properties without
        /// DbIgnore, in declaration order.
        /// </summary>
        public List<string> DbFieldNames { get; private set; }

        public void Add(PropertyMetadata property)
        {
            Properties.Add(property);
            propertyMap[property.FieldName] = property;
            if (!property.IsDbIgnore)
                DbFieldNames.Add(property.FieldName);
        }

        /// <summary>
        /// Looks the field name up without regard to case; an unknown name throws.
        /// </summary>
        public PropertyMetadata GetPropertyMeta(string fieldName)
        {
            PropertyMetadata property;
            if (fieldName == null || !propertyMap.TryGetValue(fieldName, out property))
                throw new InvalidOperationException(string.Format("实体“{0}”没有字段“{1}”", EntityType.FullName, fieldName));
            return property;
        }
    }
}
