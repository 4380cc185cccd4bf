using System;
using System.Collections.Generic;
using System.Reflection;
using Galbenia.Web.Ajax;
using Galbenia.Web.ORM;

namespace Galbenia.Web.Entity.Internal
{
    /// <summary>
    /// Builds the metadata of an entity class once per type. The table name comes from
    /// EntityClassAttribute; each public instance property maps to the column named by its
    /// FieldAttribute, or else to its own name, and DbIgnoreAttribute keeps it out of writes.
    /// </summary>
    internal static class EntityMetadataCache
    {
        private static Dictionary<Type, EntityMetadata> cache = new Dictionary<Type, EntityMetadata>();

        public static EntityMetadata GetEntityMetadata(Type entityType)
        {
            if (entityType == null)
                throw new ArgumentNullException("entityType");
            lock (cache)
            {
                EntityMetadata metadata;
                if (!cache.TryGetValue(entityType, out metadata))
                {
                    metadata = CreateEntityMetadata(entityType);
                    cache.Add(entityType, metadata);
                }
                return metadata;
            }
        }

        private static EntityMetadata CreateEntityMetadata(Type entityType)
        {
            EntityClassAttribute entityClass = (EntityClassAttribute)Attribute.GetCustomAttribute(entityType, typeof(EntityClassAttribute), true);
            EntityMetadata metadata = new EntityMetadata(entityType, entityClass == null ? null : entityClass.TableName);
            foreach (PropertyInfo property in entityType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0)
                    continue;
                FieldAttribute field = (FieldAttribute)Attribute.GetCustomAttribute(property, typeof(FieldAttribute), true);
                metadata.Add(new PropertyMetadata
                {
                    FieldName = field == null || string.IsNullOrEmpty(field.FieldName) ? property.Name : field.FieldName,
                    PropertyInfo = property,
                    IsDbIgnore = field is DbIgnoreAttribute
                });
            }
            return metadata;
        }
    }
}
