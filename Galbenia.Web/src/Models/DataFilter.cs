using System;
using System.Collections.Generic;
using Galbenia.Web.Script;

namespace Galbenia.Web.Models
{
	/// <summary>
	/// The grid's filter: its items, and whether they add to the filter already in place.
	/// </summary>
	[Serializable]
	public sealed class DataFilter
	{
		private DataFilterItem[] items;
		private bool append;

		/// <summary>
		/// Null items stand for no item.
		/// </summary>
		public DataFilter(DataFilterItem[] items, bool append)
		{
			this.items = items ?? new DataFilterItem[0];
			this.append = append;
		}

		public IEnumerable<DataFilterItem> Items
		{
			get { return items; }
		}

		public bool Append
		{
			get { return append; }
		}
	}
}
