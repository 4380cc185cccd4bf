using System;

namespace Ac.Model.Cache
{
    /// <summary>
    /// 当前会计期间 of a sid, as CachePeriod keeps it.
    /// </summary>
    public class Ac_Bas_Period_Cache
    {
        public long Id { get; set; }
        public int Sid { get; set; }
        public int FYear { get; set; }
        public int FMonth { get; set; }
        public DateTime FbeginData { get; set; }
        public DateTime FEndData { get; set; }
    }
}
