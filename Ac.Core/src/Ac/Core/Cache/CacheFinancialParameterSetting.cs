/*
 * Caches financial parameter settings per logged-in account as one Ac_Sys_Finacial_Setting object
 * built from key/value rows. The object is loaded on the first read of Data and returned through
 * Mapping on every read. Invalid drops the current account's entry so the next read reloads it.
 */
using Ac.Model.System;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ac.Core.Cache
{
    public static class CacheFinancialParameterSetting
    {
        static Ac_Sys_Finacial_Setting GetData()
        {
            // Each row becomes one entry keyed by ConfigKey with its ConfigValue, and ToEntity
            // maps these onto the settings object. A repeated ConfigKey makes ToDictionary throw.
            var data = DbManger.GetList<Models.Ac_Config_Financial_Parameter_Db>()
               .ToDictionary(p1 => p1.ConfigKey, p2 => (object)p2.ConfigValue);
            return data.ToEntity<Ac_Sys_Finacial_Setting>();
        }

        static Lazy<Dictionary<long, Ac_Sys_Finacial_Setting>> Container = new Lazy<Dictionary<long, Ac_Sys_Finacial_Setting>>();

        public static Ac_Sys_Finacial_Setting Data
        {
            get
            {
                if (Container.Value.ContainsKey(LoginUserInfo.AccountID))
                    return Container.Value[LoginUserInfo.AccountID].Mapping<Ac_Sys_Finacial_Setting>();
                var data1 = GetData();
                Container.Value.Add(LoginUserInfo.AccountID, data1);
                return data1.Mapping<Ac_Sys_Finacial_Setting>();
            }
        }

        internal static void Invalid()
        {
            if (Container.Value.ContainsKey(LoginUserInfo.AccountID))
                Container.Value.Remove(LoginUserInfo.AccountID);
        }
    }
}
