/*
 * Keeps accounting periods as Ac_Bas_Period_Cache values, stored per logged-in account and then
 * per sid. GetData returns a stored entry through Mapping. On a miss it calls DataProcess, which
 * loads through Get and passes a non-null result to a callback that either adds it to the
 * account's dictionary or creates that dictionary. A null load stores nothing. Invalid, called
 * from CacheManager.InvalidPeriod, removes one sid for the current account.
 */
using Ac.Model.Cache;
using System;
using System.Collections.Generic;

namespace Ac.Core.Cache
{
    public static partial class CachePeriod
    {
        /// <summary>
        /// 会计期间
        /// </summary>
        static Lazy<Dictionary<long, Dictionary<int, Ac_Bas_Period_Cache>>> Container = new Lazy<Dictionary<long, Dictionary<int, Ac_Bas_Period_Cache>>>();
        public static Ac_Bas_Period_Cache GetData(int sid)
        {
            long accountId = LoginUserInfo.AccountID;
            if (Container.Value.ContainsKey(accountId))
            {
                if (Container.Value[accountId].ContainsKey(sid))
                    return Container.Value[accountId][sid].Mapping<Ac_Bas_Period_Cache>();
                return DataProcess(accountId, sid, (model) => Container.Value[accountId].Add(sid, model));
            }
            // Indexer assignment creates the account's inner dictionary with only this sid in it.
            return DataProcess(accountId, sid, (model) => Container.Value[accountId] = new Dictionary<int, Ac_Bas_Period_Cache> { { sid, model } });
        }

        internal static void Invalid(int sid)
        {
            long accountId = LoginUserInfo.AccountID;
            if (Container.Value.ContainsKey(accountId))
            {
                if (Container.Value[accountId].ContainsKey(sid))
                    Container.Value[accountId].Remove(sid);
            }
        }

        private static Ac_Bas_Period_Cache DataProcess(long accountId, int sid, Action<Ac_Bas_Period_Cache> action)
        {
            var model = Get(sid);
            if (model != null)
            {
                action.Invoke(model);
                return model.Mapping<Ac_Bas_Period_Cache>();
            }
            return null;
        }
    }
}
