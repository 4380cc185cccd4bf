/*
 * Holds a weak reference to a table, so this reference alone does not keep the table from being
 * garbage collected.
 */
using System;


   namespace Galbenia.Web.Caches
    {
	sealed class DataTableCacheInfo
    {
		public WeakReference TableReference;
	}
}
