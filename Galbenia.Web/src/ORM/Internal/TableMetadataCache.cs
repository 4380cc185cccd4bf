/*
 * Builds and caches per-type table mappings by reflecting over entity types and their attributes.
 * Reads use a copy-on-write dictionary without locking. A miss takes the lock, builds the type's
 * TableMetadata along with the foreign tables its relations point to, and publishes a new
 * dictionary. Relation targets go through a scratch map, so types that refer to each other share
 * one in-progress instance instead of recursing forever.
 */
namespace Galbenia.Web.ORM.Internal
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;

	internal static class TableMetadataCache
	{
		/// <summary>
		/// Read without a lock. Updates replace the whole dictionary under the lock, with a second check inside it.
		/// </summary>
		private static volatile IDictionary<Type, TableMetadata> cache = new Dictionary<Type, TableMetadata>();

		/// <summary>
		/// Scratch map for one build, also used as the lock. A type is entered before its fields
		/// are read, so cyclic relations find it. Foreign tables built here are reachable only
		/// through their fields; a later direct lookup builds another instance.
		/// </summary>
		private static IDictionary<Type, TableMetadata> relationCache = new Dictionary<Type, TableMetadata>();

		public static TableMetadata GetTableMetadata(Type entityType) {
			TableMetadata metadata;
			if (cache.TryGetValue(entityType, out metadata)) {
				return metadata;
			}

			lock (relationCache) {
				if (cache.TryGetValue(entityType, out metadata)) {
					return metadata;
				}
				relationCache.Clear();
				metadata = DoGetTableMetadata(entityType);
				metadata.InitFieldsCache();
				// The dictionary is copied rather than changed because readers use it without the
				// lock.
				IDictionary<Type, TableMetadata> newCache = new Dictionary<Type, TableMetadata>(cache);
				newCache.Add(entityType, metadata);
				cache = newCache;
			}

			return metadata;
		}

		private static TableMetadata DoGetTableMetadata(Type entityType) {
			TableMetadata metaData = new TableMetadata();
			metaData.EntityType = entityType;
			metaData.Fields = new FieldMetadataCollection();

			// A non-empty TableAttribute name, lower-cased, overrides the derived name. IsCached
			// is false without the attribute.
			string tableName = GetTableName(entityType.Name);
			object[] attrs = entityType.GetCustomAttributes(typeof(TableAttribute), true);
			if (attrs.Length != 0) {
				TableAttribute attr = (TableAttribute)attrs[0];
				if (!string.IsNullOrEmpty(attr.TableName)) {
					tableName = attr.TableName.ToLower();
				}
				metaData.IsCached = attr.IsCached;
			}
			metaData.TableName = tableName;

			relationCache.Add(entityType, metaData);

			InitFieldsInfo(entityType, metaData);
			// Inherited interfaces are read too, because GetProperties on an interface type omits
			// members of the interfaces it extends.
			foreach (Type interfaceType in entityType.GetInterfaces()) {
				InitFieldsInfo(interfaceType, metaData);
			}
			return metaData;
		}

		private static string GetTableName(string entityName)  {
			string tableName = entityName;
			if (entityName[0] == 'I' && entityName.Length >= 2 && char.IsUpper(entityName[1])) {
				tableName = entityName.Substring(1);
			}
			return tableName.ToLower();
		}

		private static void InitFieldsInfo(Type entityType, TableMetadata tableMetaData) {
			FieldKind kind;
			string fieldName;
			string propertyName;
			foreach (PropertyInfo prop in entityType.GetProperties()) {
				propertyName = prop.Name;
				fieldName = propertyName.ToLower();
				kind = FieldKind.Normal;
				// The column name defaults to the lower-cased property name. Only the first
				// FieldAttribute is read, and its concrete subclass sets the kind.
				object[] attrs = prop.GetCustomAttributes(typeof(FieldAttribute), true);
				FieldAttribute fieldAttr = null;
				PrimaryKeyAttribute primaryKeyAttr = null;
				OneToOneAttribute oneToOneAttr = null;
				OneToManyAttribute oneToManyAttr = null;
				OneToOneCopyAttribute oneToOneCopyAttr = null;
				if (attrs.Length != 0) {
					fieldAttr = (FieldAttribute)attrs[0];

					primaryKeyAttr = fieldAttr as PrimaryKeyAttribute;
					if (primaryKeyAttr != null) {
						kind = FieldKind.PrimaryKey;
					}

					oneToOneAttr = fieldAttr as OneToOneAttribute;
					if (oneToOneAttr != null) {
						kind = FieldKind.OneToOne;
					}

					oneToManyAttr = fieldAttr as OneToManyAttribute;
					if (oneToManyAttr != null) {
						kind = FieldKind.OneToMany;
					}

					oneToOneCopyAttr = fieldAttr as OneToOneCopyAttribute;
					if (oneToOneCopyAttr != null) {
						kind = FieldKind.OneToOneCopy;
					}

					if (!string.IsNullOrEmpty(fieldAttr.FieldName)) {
						fieldName = fieldAttr.FieldName.ToLower();
					}
				}

				FieldMetadata fieldMetadata = new FieldMetadata();
				fieldMetadata.FieldName = fieldName;
				fieldMetadata.PropertyName = propertyName;
				fieldMetadata.PropertyType = prop.PropertyType;
				fieldMetadata.FieldKind = kind;

				tableMetaData.Fields.Add(fieldMetadata);

				if (fieldAttr is DbIgnoreAttribute) {
					fieldMetadata.IsDbIgnore = true;
				}

				if (kind == FieldKind.PrimaryKey) {
					if (tableMetaData.PrimaryKeyField != null) {
						throw new InvalidOperationException(string.Format("表 {0} 不能设多个主关键字", tableMetaData.TableName));
					}
					fieldMetadata.IsCuid = primaryKeyAttr.IsCuid;
					tableMetaData.PrimaryKeyField = fieldMetadata;

				} else if (kind == FieldKind.OneToOne) {
					InitFieldMetadataForeignProperty(fieldMetadata, prop.PropertyType, oneToOneAttr.ForeignKey);

				} else if (kind == FieldKind.OneToMany) {
					// The generic argument is the detail entity; DetailKey names its property
					// linking back to the master.
					if (prop.PropertyType.IsGenericType) {
						Type[] types = prop.PropertyType.GetGenericArguments();
						InitFieldMetadataForeignProperty(fieldMetadata, types[0], oneToManyAttr.DetailKey);
					} else {
						throw new InvalidOperationException(string.Format("属性 {0}.{1} 为一对多关系，类型要求是泛型", entityType.Name, prop.Name));
					}

				} else if (kind == FieldKind.OneToOneCopy) {
					fieldMetadata.CopyFieldName = oneToOneCopyAttr.CopyFieldName.ToLower();
					InitFieldMetadataForeignProperty(fieldMetadata, oneToOneCopyAttr.ForeignType, oneToOneCopyAttr.ForeignKey);
				}
			}
		}

		/// <summary>
		/// Reuses a table still being built, or builds it, then refreshes its lookups. A named key
		/// is a foreign property; otherwise the foreign primary key is used, and a missing one
		/// throws.
		/// </summary>
		private static void InitFieldMetadataForeignProperty(FieldMetadata fieldMetadata, Type type, string key) {
			TableMetadata foreignTable;
			if (!relationCache.TryGetValue(type, out foreignTable)) {
				foreignTable = TableMetadataCache.DoGetTableMetadata(type);
			}
			foreignTable.InitFieldsCache();

			fieldMetadata.ForeignTable = foreignTable;
			if (!string.IsNullOrEmpty(key)) {
				fieldMetadata.ForeignField = fieldMetadata.ForeignTable.GetFieldByPropertyName(key);

			} else {
				fieldMetadata.ForeignTable.MustHavePrimaryKey();
				fieldMetadata.ForeignField = fieldMetadata.ForeignTable.PrimaryKeyField;
			}
		}
	}

}
