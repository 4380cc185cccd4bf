/*
 * Keeps the period row flagged IsCurrentCashier, stored per logged-in account and then per sid,
 * and reads it from the database on first request. GetData checks the account's inner dictionary,
 * then the sid. On a miss, DataProcess runs the query and hands the row to a callback that either
 * adds it to the existing inner dictionary or creates that dictionary with it. Invalid removes one
 * sid for the current account only.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ac.Core.Cache
{
    public static class CacheCashierCurrentPeriod
    {
        /// <summary>
        /// 收银当前期间
        /// </summary>
        static Lazy<Dictionary<long, Dictionary<int, Models.Ac_Bas_Period_Dto>>> Container = new Lazy<Dictionary<long, Dictionary<int, Models.Ac_Bas_Period_Dto>>>();
        public static Models.Ac_Bas_Period_Dto GetData(int sid)
        {
            long accountId = LoginUserInfo.AccountID;
            if (Container.Value.ContainsKey(accountId))
            {
                if (Container.Value[accountId].ContainsKey(sid))
                    return Container.Value[accountId][sid].Mapping<Models.Ac_Bas_Period_Dto>();
                return DataProcess(sid, (model) => Container.Value[accountId].Add(sid, model));
            }
            return DataProcess(sid, (model) => Container.Value[accountId] = new Dictionary<int, Models.Ac_Bas_Period_Dto> { { sid, model } });
        }

        private static Models.Ac_Bas_Period_Dto DataProcess(int sid, Action<Models.Ac_Bas_Period_Dto> action)
        {
            // Takes the first row with this sid and IsCurrentCashier set. A null result skips the
            // callback, so nothing is stored and the next GetData queries again.
            var model = DbManger.Queryable<Models.Ac_Bas_Period_Db>().Where(p => p.Sid == sid && p.IsCurrentCashier == true).First().Mapping<Models.Ac_Bas_Period_Dto>();
            if (model != null)
            {
                action.Invoke(model);
                return model.Mapping<Models.Ac_Bas_Period_Dto>();
            }
            return null;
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
    }
}
