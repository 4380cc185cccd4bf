namespace Ac.Core.Constants
{
    /// <summary>
    /// 数字精度类型: the TypeName keys of CacheDigit.
    /// </summary>
    public enum DigitType
    {
        qty,
        price,
        total,
        exchangeRate
    }
}
