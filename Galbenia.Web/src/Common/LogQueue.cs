using System;
using System.Web;
using Galbenia.Web.Script;

namespace Galbenia.Web.Common
{
	/// <summary>
	/// The request log of the log module. The module runs once Settings.LogModuleConnectionString
	/// is set; each request then has one WebLogItem, kept in HttpContext.Items, that the handlers
	/// fill in (elapsed times, parameters, request id).
	/// </summary>
	public static class LogQueue
	{
		private const string LogItemKey = "__GalbeniaLogItem";

		public static bool LogModuleStarted { get; private set; }

		/// <summary>
		/// Starts the module when a log connection string is set and stops it when it is cleared.
		/// </summary>
		public static void InitLogConnString()
		{
			LogModuleStarted = !string.IsNullOrEmpty(Settings.LogModuleConnectionString);
		}

		/// <summary>
		/// Null while the module is stopped or outside a request.
		/// </summary>
		public static LogItem GetLogItem(HttpContext context)
		{
			if (!LogModuleStarted || context == null)
			{
				return null;
			}
			LogItem item = context.Items[LogItemKey] as LogItem;
			if (item == null)
			{
				HttpRequest request = context.Request;
				item = new WebLogItem
				{
					DateTime = DateTime.Now,
					Domain = request.Url.Host,
					Url = request.Path,
					QueryString = request.QueryString.ToString(),
					IPAddress = WebUtils.GetIP(),
					ConnectionString = Settings.LogModuleConnectionString,
					RequestType = 1,
					Referrer = request.UrlReferrer == null ? null : request.UrlReferrer.ToString(),
					Browser = request.UserAgent,
					SessionId = context.Session == null ? null : context.Session.SessionID,
					ThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId,
					RequestBytes = request.ContentLength
				};
				context.Items[LogItemKey] = item;
			}
			return item;
		}
	}
}
