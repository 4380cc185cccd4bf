/*
 * Gives other code one place to clear cache entries of the current logged-in account. Each method
 * forwards to the matching cache's Invalid, and the sid-based ones remove only that sid.
 */
using System.Runtime.Caching;

namespace Ac.Core.Cache
{
    public static class CacheManager
    {
        /// <summary>
        /// 删除财务参数
        /// </summary>

        public static void InvalidFinancialParameter()
        {
            CacheFinancialParameterSetting.Invalid();
        }


        /// <summary>
        /// 删除数字精度配置
        /// </summary>

        public static void InvalidDigitDigitConfiguration()
        {
            CacheDigit.Invalid();
        }

        /// <summary>
        /// 删除币别
        /// </summary>

        public static void InvalidCurrency()
        {
            CacheCurrency.Invalid();
        }

        /// <summary>
        /// 删除会计期间
        /// </summary>

        public static void InvalidPeriod(int sid)
        {
            CachePeriod.Invalid(sid);
        }

        /// <summary>
        /// 收银记账期间
        /// </summary>
        /// <param name="sid"></param>
        public static void InvalidCashierPeriod(int sid)
        {
            CacheCashierPeriod.Invalid(sid);
            // Both cashier caches are cleared for the sid in one call, so a later GetData on
            // either one reloads from the database.
            CacheCashierCurrentPeriod.Invalid(sid);
        }


    }
}
