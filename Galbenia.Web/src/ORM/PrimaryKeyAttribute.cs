/*
 * Marks the primary key, optionally with a column name. With isCuid, the session fills a new id
 * into a key that is still 0 when the entity is created or queued for insert.
 */
namespace Galbenia.Web.ORM
{
	/// <summary>
	/// 代表主关键字
	/// </summary>
	public sealed class PrimaryKeyAttribute : FieldAttribute
	{

		private bool isCuid;

		/// <param name="fieldName">字段名</param>
		public PrimaryKeyAttribute(string fieldName)
			: this(fieldName, false) {
		}

		/// <param name="isCuid">是否是CUID</param>
		public PrimaryKeyAttribute(bool isCuid)
			: this(null, isCuid) {
		}

		/// <param name="fieldName">字段名</param>
		/// <param name="isCuid">是否是CUID</param>
		public PrimaryKeyAttribute(string fieldName, bool isCuid)
			: base(fieldName)
		{
			this.isCuid = isCuid;
		}

		public bool IsCuid {
			get { return isCuid; }
		}
	}
}
