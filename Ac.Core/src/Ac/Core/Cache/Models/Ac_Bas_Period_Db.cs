using SqlSugar;
using System;

namespace Ac.Core.Cache.Models
{
    /// <summary>
    /// 会计期间: one row per year and month of a sid; IsCurrent marks the ledger's current period and
    /// IsCurrentCashier the cashier's.
    /// </summary>
    [SugarTable("Ac_Bas_Period")]
    public class Ac_Bas_Period_Db : BaseDb
    {
        public int Sid { get; set; }
        public int FYear { get; set; }
        public int FMonth { get; set; }
        public DateTime FbeginData { get; set; }
        public DateTime FEndData { get; set; }
        public bool IsCurrent { get; set; }
        public bool IsCurrentCashier { get; set; }
    }
}
