using System.Web;

namespace Galbenia.Web.Constants
{
    /// <summary>
    /// Carpa系统级常量和静态属性资源库
    /// </summary>
    public class GalbeniaConstants
    {
        #region 常量
        #region 一些资源的前缀或后缀等
        #region Cache等
        /// <summary>
        /// PagerInfo在缓存或Session存储时使用的Key前缀
        /// </summary>
        internal const string PagerInfo_Prefix = "pi_";

        /// <summary>
        /// Cache前缀
        /// </summary>
        public const string DataCachePager_Prefix = "dbpgs_";

        /// <summary>
        /// 默认缓存过期时间
        /// </summary>
        public const int DefaultCache_Expire = 2;

        /// <summary>
        /// 表信息在缓存或Session存储时使用的Key前缀
        /// </summary>
        public const string TableInfoPrefix = "ti_";
        #endregion
        #endregion
        #endregion
        /// <summary>
        /// 获取缓存中的一个数据表名称
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="pagerId"></param>
        /// <returns></returns>
        public static string GetDataTableName(string sessionID, string pagerId)
        {
            // There is no prefix: "abc" and "p1" give "abc_p1".
            return string.Format("{0}_{1}", sessionID, pagerId);
        }

        /// <summary>
        /// 获取放在Session的PagerInfo Key
        /// </summary>
        /// <param name="sessionID">SessionID</param>
        /// <param name="pagerId">Pager Id</param>
        /// <returns></returns>
        public static string GetPagerInfo_CacheKey(string sessionID, string pagerId)
        {
            // The prefix already ends in "_", so the separator doubles: "abc" and "p1" give
            // "pi__abc_p1".
            return string.Format("{0}_{1}_{2}", PagerInfo_Prefix, sessionID, pagerId);
        }

        /// <summary>
        /// 缓存Key,
        /// </summary>
        /// <param name="userIdentifier">用户标识</param>
        /// <param name="itemID">itemID</param>
        /// <returns></returns>
        public static string GetPageDataSource_CacheKey(string userIdentifier, string itemID)
        {
            // Every key for one user starts with the same per-user prefix. Example: user "u1" and
            // item "x" give "dbpgs__u1_x".
            return string.Format("{0}_{1}", GetPageDataSource_CachePrefix(userIdentifier), itemID);
        }

        /// <summary>
        /// 获取缓存Key前缀,
        /// </summary>
        /// <param name="userIdentifier">用户标识</param>
        /// <returns></returns>
        public static string GetPageDataSource_CachePrefix(string userIdentifier)
        {
            // Example: "u1" gives "dbpgs__u1".
            return string.Format("{0}_{1}", DataCachePager_Prefix, userIdentifier);
        }

        /// <summary>
        /// 获取缓存中的表信息的Key
        /// </summary>
        /// <param name="tabeName"></param>
        /// <returns></returns>
        public static string GetTableInfo_CacheKey(string tabeName)
        {
            // Example: "orders" gives "ti__orders".
            return string.Format("{0}_{1}", TableInfoPrefix, tabeName);
        }

        /// <summary>
        /// Pager是否需要缓存User Session. 啥意思呢？=> 查询缓存结果是存储在User Session还是ServiceCache里
        /// 由于有时将查询结果(如DataTable)缓存在Service Cache里, 也导致内存溢出，所以添加是否启用缓存是按用户将结果缓存在会话里
        /// （如存储在全局缓存里导致导出大批数据导出时内存溢出）
        /// </summary>
        internal static bool PagerStoreSession
        {
            get
            {
                // Config is read on every access. When unset it defaults to 0, and only the exact
                // value 1 enables session storage.
                return global::Galbenia.Web.ApplicationConfig.GalbeniaConfig.GetConfig("SysConfig.CacheOptions.PagerStoreSession", 0) == 1;

            }
        }

        /// <summary>
        /// 查询时是否默认将关键字的“%”替换成文件中特定值（通常是 "[%]" ），目的是防止用户输入查询条件时输入"%"导致缓存禁用的文件名中含Sql非法字符
        /// </summary>
        internal static bool DefaultNeedFilterChars
        {
            get
            {
                // Config is read on every access and defaults to true when the setting is absent.
                return global::Galbenia.Web.ApplicationConfig.GalbeniaConfig.GetConfig("SysConfig.GalbeniaConrolConfig.DefaultNeedFilterChars", true);
            }
        }
    }
}
