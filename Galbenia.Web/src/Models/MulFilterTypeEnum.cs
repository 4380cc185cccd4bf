namespace Galbenia.Web.Models
{
	/// <summary>
	/// 筛选器类型
	/// </summary>
	public enum MulFilterTypeEnum
	{
		/// <summary>
		/// 空筛选器
		/// </summary>
		None = 0x0,

		/// <summary>
		/// and类型筛选器
		/// </summary>
		And = 0x1,

		/// <summary>
		/// or类型筛选器
		/// </summary>
		Or = 0x2
	}
}
