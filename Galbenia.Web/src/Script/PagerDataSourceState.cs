using Galbenia.Web.Models;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// 分页数据源状态类型
	/// </summary>
	public enum PagerDataSourceState
	{
		/// <summary>
		/// 正常状态
		/// </summary>
		Normal,
		/// <summary>
		/// 小计状态
		/// </summary>
		Subtotal
	}
}
