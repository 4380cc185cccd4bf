using System;

namespace Galbenia.Web.Models
{
	/// <summary>
	/// A page of table rows as the client grid reads it: column names, each row's values in
	/// column order, and per column a size and a <see cref="Galbenia.Web.Script.DataType"/> code.
	/// </summary>
	[Serializable]
	public class _ScriptDbItemList
	{
		public string[] fields { get; set; }

		public object[] rows { get; set; }

		public int[] fieldSizes { get; set; }

		public int[] fieldTypes { get; set; }
	}
}
