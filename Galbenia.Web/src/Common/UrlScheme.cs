namespace Galbenia.Web.Common
{
	/// <summary>
	/// UrlScheme类型
	/// </summary>
	public enum UrlScheme
	{
		/// <summary>
		/// File类型
		/// </summary>
		File,
		/// <summary>
		/// Resource类型
		/// </summary>
		Resource
	}
}
