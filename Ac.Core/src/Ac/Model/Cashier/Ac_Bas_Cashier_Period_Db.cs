using SqlSugar;
using System;

namespace Ac.Model.Cashier
{
    /// <summary>
    /// 出纳期间: the accounting period (PeriodId) the cashier books of a sid are in.
    /// </summary>
    [SugarTable("Ac_Bas_Cashier_Period")]
    public class Ac_Bas_Cashier_Period_Db : BaseDb
    {
        public int Sid { get; set; }
        public long PeriodId { get; set; }
        public bool IsEnable { get; set; }
    }
}
