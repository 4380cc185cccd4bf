/*
 * Caches digit configuration per logged-in account as a dictionary keyed by TypeName, loaded
 * through IDigitConfigurationService on first read. Every read returns the stored dictionary
 * passed through ToJson and then JsonToObject. Invalid removes the current account's entry.
 */
using Ac.IBusiness.Config;
using Ac.Model.System;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ac.Core.Cache
{
    public static class CacheDigit
    {
        static Dictionary<string, Ac_Digit_Configuration_Dto> GetData()
        {
            // ToDictionary throws if two configuration rows share a TypeName or a TypeName is
            // null. In that case nothing is added to the cache.
            var result = IocManager.Resolve<IDigitConfigurationService>().Getlist().ToDictionary(p => p.TypeName, p => p);
            return result;
        }

        static Lazy<Dictionary<long, Dictionary<string, Ac_Digit_Configuration_Dto>>> Container = new Lazy<Dictionary<long, Dictionary<string, Ac_Digit_Configuration_Dto>>>();

        public static Dictionary<string, Ac_Digit_Configuration_Dto> Data
        {
            get
            {
                if (Container.Value.ContainsKey(LoginUserInfo.AccountID))
                    return Container.Value[LoginUserInfo.AccountID].ToJson().JsonToObject<Dictionary<string, Ac_Digit_Configuration_Dto>>();
                var data1 = GetData();
                Container.Value.Add(LoginUserInfo.AccountID, data1);
                return data1.ToJson().JsonToObject<Dictionary<string, Ac_Digit_Configuration_Dto>>();
            }
        }

        internal static void Invalid()
        {
            if (Container.Value.ContainsKey(LoginUserInfo.AccountID))
                Container.Value.Remove(LoginUserInfo.AccountID);
        }
    }
}
