/*
 * Static helpers that resolve web services from App's container.
 */
using Galbenia.Caches;
using Galbenia.Dependency;
using Galbenia.Exceptions;
using Galbenia.Web.Localization;
using Galbenia.Web.Script;
using Galbenia.Web.Utilities;
using System.Web;

namespace Galbenia.Web
{
    /// <summary>
    /// WebCarpa使用的功能函数
    /// </summary>
    public static class GalbeniaWebApp
    {
        /// <summary>
        /// With isThrow true, an unregistered T raises NotRegServiceException; with false, null is
        /// returned.
        /// </summary>
        static T Get<T>(bool isThrow = true)
        {
            var obj = App.GetServiceDefault<T>();
            if (obj == null && isThrow)
            {
                throw new NotRegServiceException(typeof(T));
            }
            return obj;
        }

        /// <summary>
        /// Throws NotRegServiceException when no IPagerDataSourceCacheProvider is registered.
        /// </summary>
        internal static IPagerDataSourceCacheProvider CacheProvider => Get<IPagerDataSourceCacheProvider>();


        /// <summary>
        /// Without a registered IUserLocalizationFactory this returns a NullStringLocalizer instead
        /// of null, so callers need no null check.
        /// </summary>
        public static IStringLocalizer Lang(string stringLocalizerFactory, LocalizetionOptions location)
        {
            var fac= App.GetServiceDefault< IUserLocalizationFactory>();
            if (fac == null)
            {
                return new NullStringLocalizer();
            }
            return fac.Create(stringLocalizerFactory, location);
        }
    }
}
