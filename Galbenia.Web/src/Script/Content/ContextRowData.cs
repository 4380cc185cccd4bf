/*
 * Exposes one row's values by name through IPropertyGetter, using ContentTag's lookup and
 * returning an empty string instead of null for missing values.
 */
using Galbenia.Expressions;

namespace Galbenia.Web.Script.Content
{
	class ContextRowData : IPropertyGetter
	{
		private object rowData;

		public ContextRowData(object rowData)
		{
			this.rowData = rowData;
		}

		object IPropertyGetter.GetValue(string name)
		{
			object value = ContentTag.GetRowDataValue(rowData, name);
			if (value == null)
			{
				value = string.Empty;
			}
			return value;
		}
	}
}
