namespace Galbenia.Web.ORM
{
	using System;

	/// <summary>
	/// 表示字段。标记属性使用。
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class FieldAttribute : Attribute {

		/// <summary>
		/// Null or empty means the lowercased property name is used.
		/// </summary>
		private string fieldName;

		/// <param name="fieldName">字段名</param>
		public FieldAttribute(string fieldName) {
			this.fieldName = fieldName;
		}

		/// <summary>
		/// 字段名
		/// </summary>
		public string FieldName {
			get { return fieldName; }
		}
	}
}
