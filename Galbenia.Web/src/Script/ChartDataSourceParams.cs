using System;

using Galbenia.Web.Script;
namespace Galbenia.Web.Script
{
	[Serializable]
	public class ChartDataSourceParams
	{
		/// <summary>
		/// This is internal, so only this assembly can attach the source; DataSourceField can be
		/// set from outside.
		/// </summary>
		internal ChartDataSourceBase DataSource;

		public string DataSourceField;

		/// <summary>A shallow copy, so each session gets its own params to attach a source to.</summary>
		internal ChartDataSourceParams Copy()
		{
			return (ChartDataSourceParams)MemberwiseClone();
		}
	}
}
