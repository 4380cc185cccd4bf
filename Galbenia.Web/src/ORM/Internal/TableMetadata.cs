/*
 * Holds one entity type's mapping: table name, cache flag, fields and primary key, plus two lookup
 * dictionaries built from the field list. The dictionaries change only in InitFieldsCache, so
 * lookups see an outdated Fields list until it is called again.
 */
namespace Galbenia.Web.ORM.Internal
{
	using System;
	using System.Collections.Generic;

	internal sealed class TableMetadata
	{
		public Type EntityType { get; set; }

		public string TableName { get; set; }

		public bool IsCached { get; set; }

		public FieldMetadataCollection Fields { get; set; }

		public FieldMetadata PrimaryKeyField { get; set; }

		private IDictionary<string, FieldMetadata> fieldsCacheByPropertyName = new Dictionary<string, FieldMetadata>();
		private IDictionary<string, FieldMetadata> fieldsCacheByFieldName = new Dictionary<string, FieldMetadata>();

		/// <summary>
		/// Property names are keyed lower-cased and column names as stored. When two fields share a
		/// key, the later one wins.
		/// </summary>
		internal void InitFieldsCache() {
			fieldsCacheByPropertyName.Clear();
			foreach (FieldMetadata field in Fields) {
				fieldsCacheByPropertyName[field.PropertyName.ToLower()] = field;
			}

			fieldsCacheByFieldName.Clear();
			foreach (FieldMetadata field in Fields) {
				fieldsCacheByFieldName[field.FieldName] = field;
			}
		}

		/// <summary>
		/// Returns the relation fields whose foreign table is the given type, in field order; the
		/// array is empty when none match.
		/// </summary>
		public FieldMetadata[] GetFieldsByForeignEntityType(Type type) {
			List<FieldMetadata> list = new List<FieldMetadata>();
			foreach (FieldMetadata field in Fields) {
				TableMetadata foreignTable = field.ForeignTable;
				if (foreignTable != null) {
					if (foreignTable.EntityType == type) {
						list.Add(field);
					}
				}
			}
			return list.ToArray();
		}

		public FieldMetadata GetFieldByPropertyName(string propertyName) {
			FieldMetadata field;
			if (!fieldsCacheByPropertyName.TryGetValue(propertyName.ToLower(), out field)) {
				throw new InvalidOperationException(string.Format("找不到表 {0} 中的属性 {1}", TableName, propertyName));
			}
			return field;
		}

		public bool TryGetFieldByFieldName(string fieldName, out FieldMetadata field) {
			return fieldsCacheByFieldName.TryGetValue(fieldName, out field);
		}

		/// <summary>
		/// Unlike GetFieldByPropertyName, this expects an already lower-cased name.
		/// </summary>
		public bool TryGetFieldByPropertyName(string lowerPropertyName, out FieldMetadata field) {
			return fieldsCacheByPropertyName.TryGetValue(lowerPropertyName, out field);
		}

		public void MustHavePrimaryKey() {
			if (PrimaryKeyField == null) {
				throw new ORMException(EntityType.Name + " 没有定义主关键字");
			}
		}
	}

}
