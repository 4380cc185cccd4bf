/*
 * Queued session operations, kept in the order they were recorded.
 */
using System.Collections.Generic;

namespace Galbenia.Web.ORM.Internal
{
	internal sealed class LogItemCollection : List<LogItem>
	{
	}
}
