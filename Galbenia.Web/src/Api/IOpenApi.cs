namespace Galbenia.Web.Api
{
	/// <summary>
	/// 开发接口
	/// </summary>
	public interface IOpenApi
	{
		/// <summary>
		/// 开发接口执行前的准备工作
		/// </summary>
		void Invoke_Before(ApiParameter apiParameter);
		/// <summary>
		/// 执行开发者编写的代码
		/// </summary>
		ApiResultInfo Invoke(ApiParameter apiParameter);
		/// <summary>
		/// 开发接口执行后的完结工作
		/// </summary>
		void Invoke_After(ApiParameter apiParameter);

	}
}
