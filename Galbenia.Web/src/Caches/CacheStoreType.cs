/*
 * Names the two cache backends a cache can be stored in: Memory or Redis.
 */
using System;

namespace Galbenia.Web.Caches
{
	public enum CacheStoreType
	{
		Memory,
		Redis
	}
}
