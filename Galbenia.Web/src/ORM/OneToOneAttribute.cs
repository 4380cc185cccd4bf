/*
 * Marks a related-entity property. fieldName, which is required, is the local column; ForeignKey
 * optionally names the foreign property whose value that column receives, and the default is the
 * primary key.
 */
using System;

namespace Galbenia.Web.ORM
{
	public sealed class OneToOneAttribute : FieldAttribute
	{
		private string foreignKey;

		public OneToOneAttribute(string fieldName) : this(fieldName, null) {
		}

		public OneToOneAttribute(string fieldName, string foreignKey)
			: base(fieldName) {
			if (string.IsNullOrEmpty(fieldName)) {
				throw new ArgumentNullException("fieldName");
			}

			this.foreignKey = foreignKey;
		}

		public string ForeignKey {
			get { return foreignKey; }
		}
	}
}
