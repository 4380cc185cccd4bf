/*
 * Creates and throws the 404 HttpException used when a resource or assembly cannot be served.
 */
using System;
using System.Web;

namespace Galbenia.Web.Utils
{
    /// <summary>
    /// 定义各种异常处理抛出异常的方法
    /// </summary>
    public class ThrowException
    {
        /// <summary>
        /// 抛出 404 异常
        /// </summary>
        internal static void Throw404(HttpContext current, Exception innerException)
        {
            // Always throws and never returns, so code after a call to it is not reached.
            throw CreateHttpContext404(current, null, innerException);
        }

        /// <summary>
        /// 创建 404 HttpException异常
        /// </summary>
        /// <param name="current"></param>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        /// <returns></returns>
        internal static Exception CreateHttpContext404(HttpContext current, string message, Exception innerException) {
            // When a context is present, its response status is also set to 404. A null message is
            // replaced with a generic default text.
            if (current != null && current.Response != null) {
                current.Response.StatusCode = 404;
            }
            return new HttpException(404, message ?? "This is an invalid resource request.", innerException);
        }
    }
}
