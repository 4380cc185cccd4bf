namespace Galbenia.Web.Caches
{
	/// <summary>
	/// Redis状态
	/// </summary>
	public interface IRedisState
	{
		/// <summary>
		/// 是否连接成功
		/// </summary>
		/// <returns>true为连接异常，false为连接成功</returns>
		bool IsConnection();

		/// <summary>
		/// 状态重设
		/// </summary>
		void Restate();
	}
}
