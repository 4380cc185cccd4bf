using Ac.Model.Cache;
using System;
using System.Linq;

namespace Ac.Core.Cache
{
    public static partial class CachePeriod
    {
        /// <summary>
        /// Reads the sid's current accounting period (IsCurrent) from the tenant database; null when it has none.
        /// </summary>
        private static Ac_Bas_Period_Cache Get(int sid)
        {
            return DbManger.Queryable<Models.Ac_Bas_Period_Db>().Where(p => p.Sid == sid && p.IsCurrent == true).First().Mapping<Ac_Bas_Period_Cache>();
        }
    }
}
