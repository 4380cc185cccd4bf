/*
 * Script value data types; Unknown is zero and so the default.
 */
using System;

namespace Galbenia.Web.Script
{
	public enum DataType
	{
		Unknown = 0,
		String = 1,
		Number = 2,
		DateTime = 3
	}
}
