using System;

namespace Ac.Model.Cashier
{
    /// <summary>
    /// 出纳期间 with its accounting period's year, month and dates.
    /// </summary>
    public class Ac_Bas_Cashier_Period_Dto
    {
        public long Id { get; set; }
        public bool IsEnable { get; set; }
        public long PeriodId { get; set; }
        public int FYear { get; set; }
        public int FMonth { get; set; }
        public DateTime FbeginData { get; set; }
        public DateTime FEndData { get; set; }
    }
}
