/*
 * Holds one accounting-period row with its key, year, month, date range and both current flags. A
 * Mapping copy of Ac_Bas_Period_Db takes this shape because properties are matched by name.
 */
using System;

namespace Ac.Core.Cache.Models
{
    public class Ac_Bas_Period_Dto
    {
        public long Id { get; set; }
        public int Sid { get; set; }
        public int FYear { get; set; }
        public int FMonth { get; set; }
        public DateTime FbeginData { get; set; }
        public DateTime FEndData { get; set; }
        public bool IsCurrent { get; set; }
        public bool IsCurrentCashier { get; set; }
    }
}
