namespace Ac.Core.Cache.Models
{
    /// <summary>
    /// 币别: cid 1 is the base currency; with basistype 0 an amount divides by rate to convert from the
    /// base currency, with 1 it multiplies.
    /// </summary>
    public class Ac_Bas_Currency_Dto
    {
        public int cid { get; set; }
        public int basistype { get; set; }
        public decimal rate { get; set; }
    }
}
