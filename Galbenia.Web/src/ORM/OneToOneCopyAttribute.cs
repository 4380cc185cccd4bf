/*
 * Marks a property that shows one column of a related record. fieldName is the local lookup
 * column, ForeignType is the related entity, and CopyFieldName is the column copied. ForeignKey is
 * an optional named setting that chooses the recorded ForeignField.
 */
using System;

namespace Galbenia.Web.ORM
{
	public sealed class OneToOneCopyAttribute : FieldAttribute
	{

		public OneToOneCopyAttribute(string fieldName, Type foreignType, string copyFieldName) : base(fieldName) {
			if (string.IsNullOrEmpty(fieldName)) {
				throw new ArgumentNullException("fieldName");
			}
			if (foreignType == null) {
				throw new ArgumentNullException("foreignType");
			}
			if (string.IsNullOrEmpty(copyFieldName)) {
				throw new ArgumentNullException("copyFieldName");
			}

			ForeignType = foreignType;
			CopyFieldName = copyFieldName;
		}

		public Type ForeignType { get; private set; }

		public string CopyFieldName { get; private set; }

		public string ForeignKey { get; set; }
	}
}
