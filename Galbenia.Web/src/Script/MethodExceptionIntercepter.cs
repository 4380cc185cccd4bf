using System.Reflection;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// 异常拦截器
	/// </summary>
	/// <param name="target">调用对象</param>
	/// <param name="methodInfo">异常的方法</param>
	/// <param name="methodParams">调用的方法参数</param>
	/// <param name="e">异常</param>
	public delegate void MethodExceptionIntercepter(object target, MethodInfo methodInfo, object[] methodParams, System.Exception e);
}
