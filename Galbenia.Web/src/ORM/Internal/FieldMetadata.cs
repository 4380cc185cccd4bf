/*
 * Describes how one entity property maps to a column: kind, column name, key and ignore flags, and
 * for relations the foreign table, foreign field and copied column.
 */
namespace Galbenia.Web.ORM.Internal
{
	using System;

	internal sealed class FieldMetadata {

		public string PropertyName { get; set; }

		public Type PropertyType { get; set; }

		public FieldKind FieldKind { get; set; }

		public string FieldName { get; set; }

		public bool IsCuid { get; set; }

		public TableMetadata ForeignTable { get; set; }

		public FieldMetadata ForeignField { get; set; }

		public bool IsDbIgnore { get; set; }

		public string CopyFieldName { get; set; }
	}
}
