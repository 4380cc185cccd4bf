using Galbenia.Web.Script;

namespace Galbenia.Web.Controls.Pagers.DataSources
{
	/// <summary>
	/// A pager result store kept in HttpRuntime.Cache.
	/// </summary>
	public interface IPagerDataSourceHttpRuntimeCacheProvider : IPagerDataSourceCacheProvider
	{
	}
}
