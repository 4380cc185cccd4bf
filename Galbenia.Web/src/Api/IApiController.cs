namespace Galbenia.Web.Api
{
	/// <summary>
	/// 接口控制器基接口
	/// </summary>
	public interface IApiController
	{
		/// <summary>
		/// 执行接口方法调用
		/// </summary>
		/// <param name="apiParameter">接口调用公共参数</param>
		/// <returns>返回执行结果</returns>
		ApiResultInfo Invoke(ApiParameter apiParameter);
	}
}
