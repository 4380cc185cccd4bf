/*
 * Base for cache stores that need optional debug logging, where a flag set at construction decides
 * whether messages are formatted and written at all. DebugInfo writes at Info level and DebugWarn
 * at Warn level, both through DebugLog.
 */
using Galbenia.Logging;
using Galbenia.Web.Caches.Configuration;


   namespace Galbenia.Web.Caches
    {

	/// <summary>
	/// 基类
	/// </summary>
    internal class CacheStoreBase
    {
		/// <summary>
		/// 是否Debug
		/// </summary>
		protected bool isDebugging;

		/// <summary>
		/// CacheStoreBase
		/// </summary>
		public CacheStoreBase(bool isDebugging)
        {
            this.isDebugging = isDebugging;
        }

		private void DebugLog(bool isInfo, string format, params object[] args)
        {
            // When debugging is off the format string is never applied, so formatting cost and
            // format errors only appear with debugging on.
            if (isDebugging == false)
            {
                return;
            }

            var msg = string.Format(format, args);
            if (isInfo == true)
            {
                Log.Info(msg);
            }
            else
            {
                Log.Warn(msg);
            }
        }

		/// <summary>
		/// DebugInfo
		/// </summary>
		protected void DebugInfo(string format, params object[] args)
        {
            DebugLog(true, format, args);
        }

		/// <summary>
		/// DebugWarn
		/// </summary>
		protected void DebugWarn(string format, params object[] args)
        {
            DebugLog(false, format, args);
        }       
    }
}
