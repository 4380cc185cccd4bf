/*
 * Internal constants: an output buffer size, debug names, and key strings formed by putting
 * KeyPrefix in front of a name.
 */
namespace Galbenia.Web.Common
{
	internal static class InternalConsts
	{
		internal const int OutputBufferSize = 65536;
		/// <summary>
		/// KeyPrefix is used before its declaration, which constants allow; the value is
		/// "__RunParams".
		/// </summary>
		internal const string RunParamsKey = KeyPrefix + "RunParams";

		private const string KeyPrefix = "__";

		public const string DebugHtml = "DebugHtml";

		public const string DebugJs = "DebugJs";
		public const string DebugJsKey = KeyPrefix + DebugJs;

		public const string DebugSql = "DebugSql";
		public const string DebugSqlKey = KeyPrefix + DebugSql;

		public const string NoLogSqlKey = KeyPrefix + "NoLogSql";
	}
}
