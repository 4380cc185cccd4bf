using Galbenia.Web.Models;
using System;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// 业务筛选器类型
	/// </summary>
	public enum DataFilterType
	{
		/// <summary>
		/// 模糊筛选器类型
		/// </summary>
		Like = 0,

		/// <summary>
		/// 范围筛选器类型
		/// </summary>
		Range = 1,

		/// <summary>
		/// 精确在筛选器类型
		/// </summary>
		Equals = 2,

		/// <summary>
		/// 表达式筛选器类型
		/// </summary>
		Expression = 3
	}
}
