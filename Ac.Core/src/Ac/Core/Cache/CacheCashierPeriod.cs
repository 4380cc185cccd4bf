/*
 * Keeps a cashier period joined with its accounting period, stored per logged-in account and then
 * per sid, and loads it on first request. GetData and Invalid use the same two-level lookup as the
 * current cashier period cache. CacheManager.InvalidCashierPeriod clears both caches for a sid
 * together. The stored value is returned through Mapping on both the hit path and the load path.
 */
using Ac.Model.Cache;
using Ac.Model.Cashier;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Ac.Core.Cache
{
    public static class CacheCashierPeriod
    {
        /// <summary>
        /// 会计期间
        /// </summary>
        static Lazy<Dictionary<long, Dictionary<int, Ac_Bas_Cashier_Period_Dto>>> Container = new Lazy<Dictionary<long, Dictionary<int, Ac_Bas_Cashier_Period_Dto>>>();
        public static Ac_Bas_Cashier_Period_Dto GetData(int sid)
        {
            long accountId = LoginUserInfo.AccountID;
            if (Container.Value.ContainsKey(accountId))
            {
                if (Container.Value[accountId].ContainsKey(sid))
                    return Container.Value[accountId][sid].Mapping<Ac_Bas_Cashier_Period_Dto>();
                return DataProcess(sid, (model) => Container.Value[accountId].Add(sid, model));
            }
            // No inner dictionary exists yet for this account, so the callback creates one holding
            // only this sid. A null load leaves the account with no entry at all.
            return DataProcess(sid, (model) => Container.Value[accountId] = new Dictionary<int, Ac_Bas_Cashier_Period_Dto> { { sid, model } });
        }

        private static Ac_Bas_Cashier_Period_Dto DataProcess(int sid, Action<Ac_Bas_Cashier_Period_Dto> action)
        {
            var model = Get(sid);
            if (model != null)
            {
                action.Invoke(model);
                return model.Mapping<Ac_Bas_Cashier_Period_Dto>();
            }
            return null;
        }

        private static Ac_Bas_Cashier_Period_Dto Get(int sid)
        {
            // Left-joins the sid's cashier period row to the period table on PeriodId and returns
            // the first match. PeriodId, year, month and the date range come from the joined
            // period row; Id and IsEnable come from the cashier row.
            var model = DbManger.BizDb.Queryable<Ac_Bas_Cashier_Period_Db, Models.Ac_Bas_Period_Db>((m, b) => new JoinQueryInfos(JoinType.Left, m.PeriodId == b.Id))
                .Where((m, b) => m.Sid == sid)
                .Select((m, b) => new Ac_Bas_Cashier_Period_Dto
                {
                    Id = m.Id,
                    IsEnable = m.IsEnable,
                    PeriodId = b.Id,
                    FYear = b.FYear,
                    FMonth = b.FMonth,
                    FbeginData = b.FbeginData,
                    FEndData = b.FEndData
                }).First();
            return model;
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
