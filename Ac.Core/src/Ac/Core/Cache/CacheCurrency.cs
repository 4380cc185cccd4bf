/*
 * Caches the currency list per logged-in account. The list is fetched through ICurrencyService on
 * the first read of Data and returned through MappingList on both hit and miss. Invalid drops the
 * current account's list so the next read reloads it.
 */
using Ac.IBusiness.BasicSet.BaseInfo;
using System;
using System.Collections.Generic;

namespace Ac.Core.Cache
{
    public static class CacheCurrency
    {
        static List<Models.Ac_Bas_Currency_Dto> GetData()
        {
            var result = IocManager.Resolve<ICurrencyService>().Getlist();
            return result;
        }

        static Lazy<Dictionary<long, List<Models.Ac_Bas_Currency_Dto>>> Container = new Lazy<Dictionary<long, List<Models.Ac_Bas_Currency_Dto>>>();

        public static List<Models.Ac_Bas_Currency_Dto> Data
        {
            get
            {
                if (Container.Value.ContainsKey(LoginUserInfo.AccountID))
                    return Container.Value[LoginUserInfo.AccountID].MappingList<Models.Ac_Bas_Currency_Dto>();
                var data1 = GetData().MappingList<Models.Ac_Bas_Currency_Dto>();
                // The stored list is the MappingList result of the service data, and the caller
                // gets a further MappingList of it rather than the stored list.
                Container.Value.Add(LoginUserInfo.AccountID, data1);
                return data1.MappingList<Models.Ac_Bas_Currency_Dto>();
            }
        }

        internal static void Invalid()
        {
            if (Container.Value.ContainsKey(LoginUserInfo.AccountID))
                Container.Value.Remove(LoginUserInfo.AccountID);
        }
    }
}
