/*
 * Contract for listing the tenant's currencies with their cid, basistype and rate.
 */
using Ac.Core.Cache.Models;
using System.Collections.Generic;

namespace Ac.IBusiness.BasicSet.BaseInfo
{
    /// <summary>
    /// 币别
    /// </summary>
    public interface ICurrencyService
    {
        List<Ac_Bas_Currency_Dto> Getlist();
    }
}
