namespace Ac.Model.System
{
    /// <summary>
    /// 数字精度配置: TypeName is a DigitType name (qty, price, total, exchangeRate).
    /// </summary>
    public class Ac_Digit_Configuration_Dto
    {
        public string TypeName { get; set; }
        /// <summary>
        /// 小数位数
        /// </summary>
        public int Digits { get; set; }
        /// <summary>
        /// 是否补零
        /// </summary>
        public bool SupplyZero { get; set; }
    }
}
