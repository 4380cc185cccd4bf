/*
 * Remembers a DataTable's default-view sort and row filter in the cache named
 * "DbPagerFilterOrSortCache", keyed by table name, and reapplies them later. InitCacheInfo reads
 * the view and writes a _DataTableInfo entry, and DealCacheTable reads that entry and sets the
 * view's Sort and RowFilter. The cache is fetched from the application's ICacheManager on each
 * access, so it is created on first use with whatever store that manager chooses.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Caching;
using Galbenia.Configuration;
using Galbenia.Logging;
using Galbenia.Web.Ajax.Sql;
using Galbenia.Web.Ajax.Sql.Parsers;
using Galbenia.Web.Constants;
using Galbenia.Web.Controls.Pagers.DataSources;

   namespace Galbenia.Web.Caches
    {

	/// <summary>
	/// 表格的排序信息
	/// </summary>
	[Serializable]
    public sealed class _DataTableInfo
    {
		/// <summary>
		/// 排序SQL
		/// </summary>
		public string Sort;

		/// <summary>
		/// 过滤过滤条件
		/// </summary>
		public string RowFilter;
	}

	/// <summary>
	/// DataTable缓存
	/// </summary>
	internal sealed class TableFilterCache
    {
		/// <summary>
		/// 表格过滤或排序缓存
		/// </summary>
		private static ICache tableFilterCacheStore => App.GetService<ICacheManager>().GetCache("DbPagerFilterOrSortCache");

		/// <summary>
		///     格式化访问ID
		/// </summary>
		/// <param name="sessionID">会话ID</param>
		/// <param name="itemID">项ID</param>
		public static string FormatCacheID(string sessionID, string itemID)
        {
            // E.g. session "s1" and item "7" give "SessionID=s1，ItemID=7", with the full-width
            // comma taken from the literal.
            return string.Format("SessionID={0}，ItemID={1}", sessionID, itemID);
        }

		/// <summary>
		/// 移除缓存信息
		/// </summary>
		internal static void RemoveInfo(string tabelName)
        {
            var key = GalbeniaConstants.GetTableInfo_CacheKey(tabelName);
            // Returns without waiting for the asynchronous removal to finish.
            tableFilterCacheStore.RemoveAsync(key);
        }


		/// <summary>
		/// 初始化
		/// </summary>
		public static void InitCacheInfo(DataTable table)
        {
            if (table == null)
            {
                return;
            }

            var tabelName = table.TableName;
            if (string.IsNullOrEmpty(tabelName))
            {
                return;
            }
            var defualtView = table.DefaultView;
            // Despite their names, these flags are true when the view already has a sort or
            // filter, and then that value is saved; otherwise an empty string overwrites any
            // stored value.
            bool noNeedSort = !string.IsNullOrEmpty(defualtView.Sort);
            bool noNeedFilter = !string.IsNullOrEmpty(defualtView.RowFilter);
            // An existing entry is reused, but both fields are overwritten, so the result matches
            // a fresh entry. E.g. view Sort "Id DESC" with no filter stores Sort "Id DESC" and
            // RowFilter "".
            var info = DoGetTableInfo(tabelName, true);
            info.Sort = noNeedSort ? defualtView.Sort : "";
            info.RowFilter = noNeedFilter ? defualtView.RowFilter : "";
            write(tabelName, info);
        }

		/// <summary>
		/// 设置表格过滤与排序
		/// </summary>
		/// <param name="table">表格</param>
		/// <param name="getCount">获取数量</param>
		public static void DealCacheTable(DataTable table, bool getCount = false)
        {
            if (table == null || string.IsNullOrEmpty(table.TableName))
            {
                return;
            }
            // This second check also rejects names made only of whitespace.
            if (table == null || string.IsNullOrWhiteSpace(table.TableName))
            {
                return;
            }
            var info = DoGetTableInfo(table.TableName);


            // Tables never passed to InitCacheInfo, or whose entry has expired, keep their view
            // unchanged.
            if (info == null)
            {
                return;
            }

            var needSort = info != null && (!string.IsNullOrEmpty(info.Sort));
            var needFilter = info != null && (!string.IsNullOrEmpty(info.RowFilter));
            var defualtView = table.DefaultView;
            // When only a row count is wanted the sort is skipped, but the filter still applies
            // because it changes the count. E.g. the stored entry above sets Sort "Id DESC" unless
            // getCount is true.
            if (needSort && !getCount)
            {
                defualtView.Sort = info.Sort;
            }
            if (needFilter)
            {
                defualtView.RowFilter = info.RowFilter;
            }
        }

		/// <summary>
		/// 写入表格信息
		/// </summary>
		private static void write(string tableName, _DataTableInfo tableInfo)
        {

            var key = GalbeniaConstants.GetTableInfo_CacheKey(tableName);
            // No expiry is passed, so the store's own defaults decide how long the entry lives.
            tableFilterCacheStore.Set(key, tableInfo);
        }

		/// <summary>
		/// 获取表格信息
		/// </summary>
		private static _DataTableInfo DoGetTableInfo(string tableName, bool create = false)
        {
            var key = GalbeniaConstants.GetTableInfo_CacheKey(tableName);
            // The direct cast throws if the key holds another type. A missing entry gives null,
            // which is replaced by a new one only when create is true.
            _DataTableInfo info = (_DataTableInfo)tableFilterCacheStore.GetOrDefault(key);
            if (info == null && create)
            {
                info = new _DataTableInfo();
            }
            return info;
        }
    }
}
