/*
 * Caches the system configuration per logged-in account as one Ac_Sys_Config object, built from
 * key/value config rows on the first read of Data. Invalid drops the current account's entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ac.Core.Cache
{
    public static class CacheSysConfig
    {
        static Models.Ac_Sys_Config GetData()
        {
            // ConfigKey values must be unique, since ToDictionary throws on a repeat. ToEntity
            // then fills the config object from the key/value pairs.
            var data = DbManger.GetList<Models.Ac_Sys_Config_Db>()
                .ToDictionary(p1 => p1.ConfigKey, p2 => (object)p2.ConfigValue);
            return data.ToEntity<Models.Ac_Sys_Config>();
        }

        static Lazy<Dictionary<long, Models.Ac_Sys_Config>> Container = new Lazy<Dictionary<long, Models.Ac_Sys_Config>>();

        public static Models.Ac_Sys_Config Data
        {
            get
            {
                // A hit returns the stored object without passing it through Mapping, while the
                // load path returns data1 through Mapping.
                if (Container.Value.ContainsKey(LoginUserInfo.AccountID))
                    return Container.Value[LoginUserInfo.AccountID];
                var data1 = GetData();
                Container.Value.Add(LoginUserInfo.AccountID, data1);
                return data1.Mapping<Models.Ac_Sys_Config>();
            }
        }

        internal static void Invalid()
        {
            if (Container.Value.ContainsKey(LoginUserInfo.AccountID))
                Container.Value.Remove(LoginUserInfo.AccountID);
        }
    }
}
