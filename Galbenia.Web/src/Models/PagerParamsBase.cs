using System;

namespace Galbenia.Web.Models
{
	/// <summary>
	/// Base of typed pager query parameters; a stored-procedure data source hands its
	/// multi-filter expression over in DataMulFilter.
	/// </summary>
	[Serializable]
	public class PagerParamsBase
	{
		public string DataMulFilter { get; set; }
	}
}
