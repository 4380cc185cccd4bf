using Ac.Core.Cache.Models;
using Ac.IBusiness.BasicSet.BaseInfo;
using SqlSugar;
using System;
using System.Collections.Generic;

namespace Ac.Business.BasicSet.BaseInfo
{
    /// <summary>
    /// 币别 (S3): the currencies of the tenant's Ac_Bas_Currency table, kept in the S3 host's lower-case
    /// column names (cid, basistype, rate).
    /// </summary>
    public class CurrencyService : ICurrencyService
    {
        public List<Ac_Bas_Currency_Dto> Getlist()
        {
            return DbManger.GetList<Ac_Bas_Currency_Db>().MappingList<Ac_Bas_Currency_Dto>();
        }
    }

    [SugarTable("Ac_Bas_Currency")]
    public class Ac_Bas_Currency_Db
    {
        [SugarColumn(IsPrimaryKey = true)]
        public int cid { get; set; }
        public int basistype { get; set; }
        public decimal rate { get; set; }
    }
}
