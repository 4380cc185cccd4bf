/*
 * Registers, resolves and invalidates pager data sources. Set maps a name to a type in the
 * dependency container and Get resolves by that name, so Set must run for a name before Get can
 * return it. GetPagerData hands a request to PagerInfo, and InvalidateCache drops the cached data
 * for one session and pager.
 */
using Galbenia.Dependency;
using Galbenia.Web.ApplicationServices.Data;
using Galbenia.Web.Caches;
using Galbenia.Web.Constants;
using Galbenia.Web.Models;
using Galbenia.Web.Script;
using Galbenia.Web.Script.UI;
using System;
using System.Collections.Generic;
using System.Web.Caching;


namespace Galbenia.Web.DataSources
{
    /// <summary>
    /// DataPager数据源工厂
    /// </summary>
    public class PagerFactory
    {

        /// <summary>
        /// 注销指定Pager缓存
        /// </summary>
        /// <param name="sessionID"></param>
        /// <param name="pagerID"></param>
        public static void InvalidateCache(string sessionID, string pagerID)
        {
            // The null-conditional call skips cache removal when no CacheProvider is set, but the
            // table filter entry is still removed. Its key joins the two ids with an underscore,
            // so "abc" and "p1" give "abc_p1".
            Settings.CacheProvider?.Remove(sessionID, pagerID);
            TableFilterCache.RemoveInfo(GalbeniaConstants.GetDataTableName(sessionID, pagerID));
        }

        /// <summary>
        /// 缓存一个Pager的数据源
        /// </summary>
        /// <param name="type">指定一个类型</param>
        /// <param name="named">采用一个指定的名称进行标记,在使用时再获取</param>
        public static void Set(string named, Type type)
        {
            // A type that does not implement IPagerDataSource is rejected before registration, and
            // its name goes into the message.
            if (!typeof(IPagerDataSource).IsAssignableFrom(type))
            {
                throw new ScriptTagException(string.Format("<Pager> 的 DataSource ({0}) 未实现接口 IPagerDataSource", type.Name));
            }
            // Transient lifestyle means each resolution through Get yields a new instance.
            App.RegisterNotExists<IPagerDataSource>(named, type, DependencyLifeStyle.Transient);
        }

        /// <summary>
        /// 按已指定的名称加载数据源
        /// </summary>
        /// <param name="named"></param>
        /// <returns></returns>
        public static IPagerDataSource Get(string named)
        {
            return App.GetServiceDefault<IPagerDataSource>(named);
        }

        /// <summary>
        /// 获取Pager数据
        /// </summary>
        /// <param name="args">一些基本参数如pagerId等</param>
        /// <param name="queryParams">查询参数</param>
        /// <param name="orders">Order信息</param>
        /// <param name="filter">DataFilter</param>
        /// <param name="first"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static object GetPagerData(PagerArgs args, IHashObject queryParams, DataOrder[] orders, DataFilter filter, int first, int count)
        {
            PagerInfo pagerInfo = new PagerInfo(args);
            // The null cast passes no multi-column filter and selects the overload that takes a
            // DataMulFilter.
            var newData = pagerInfo.GetPagerData(queryParams, orders, filter, (DataMulFilter)null, first, count);
            return newData;
        }
    }
}
