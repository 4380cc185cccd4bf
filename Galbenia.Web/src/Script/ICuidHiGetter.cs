/*
 * Returns an unsigned 64-bit Hi value for a site id.
 */
using System;

namespace Galbenia.Web.Script
{
	public interface ICuidHiGetter
	{
		UInt64 GetHi(string siteId);
	}
}
