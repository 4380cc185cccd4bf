/*
 * Rounding and currency conversion for decimals. Quantity, price, total and exchange-rate values
 * are rounded through ToSysDecimal, which takes the digit count and zero-padding rule for each
 * kind from the CacheDigit cache; the two currency methods first look up the currency in
 * CacheCurrency and apply its rate.
 */
using Ac.Core.Cache;
using Ac.Core.Cache.Models;
using Ac.Core.Constants;
using Ac.Model.System;
using System.Linq;

namespace System
{
    public static class DecimalExtension
    {
        /// <summary>
        /// 数量总数
        /// </summary>
        public static decimal ToQty(this decimal value)
        {
            return value.ToSysDecimal(DigitType.qty);
        }
        /// <summary>
        /// 单价总数
        /// </summary>
        public static decimal ToPrice(this decimal value)
        {
            return value.ToSysDecimal(DigitType.price);
        }
        /// <summary>
        /// 金额总数
        /// </summary>
        public static decimal ToTotal(this decimal value)
        {
            return value.ToSysDecimal(DigitType.total);
        }

        /// <summary>
        /// 金额-转换选中币别
        /// </summary>
        public static decimal ToTotalY(this decimal value,int cid)
        {
            // The currency's basistype picks the direction: 0 divides the amount by the rate, any
            // other value multiplies, while ToTotalB tests for 1 instead. So for basistype 0 or 1
            // the two calls undo each other; e.g. rate 7 with basistype 0: ToTotalY(70) gives 10
            // and ToTotalB(10) gives 70.
            Ac_Bas_Currency_Dto Ac_Bas_Currency_Dto = CacheCurrency.Data.Where(p => p.cid == cid).FirstOrDefault();

            //换算
            decimal total = Ac_Bas_Currency_Dto.basistype == 0 ? (value / Ac_Bas_Currency_Dto.rate) : value * Ac_Bas_Currency_Dto.rate;

            return total.ToSysDecimal(DigitType.total);
        }

        /// <summary>
        /// 金额-转换本位币
        /// </summary>
        public static decimal ToTotalB(this decimal value, int cid)
        {
            // Currency id 1 skips the lookup and comes back unrounded.
            if (cid == 1)
            {
                return value;
            }


            Ac_Bas_Currency_Dto Ac_Bas_Currency_Dto = CacheCurrency.Data.Where(p => p.cid == cid).FirstOrDefault();
 
            //换算
            decimal total = Ac_Bas_Currency_Dto.basistype == 1 ? (value / Ac_Bas_Currency_Dto.rate) : value * Ac_Bas_Currency_Dto.rate;

            return total.ToSysDecimal(DigitType.total);
        }

        /// <summary>
        /// 汇率
        /// </summary>
        public static decimal ToExchangeRate(this decimal value)
        {
            return value.ToSysDecimal(DigitType.exchangeRate);
        }


        /// <summary>
        /// 取小数位
        /// </summary>
        public static decimal ToSysDecimal(this decimal value, DigitType digitType)
        {
            // Zero returns at once without reading the digit cache.
            if (value == 0)
            {
                return 0;
            }
            // The DigitType member name is the key into the digit settings.
            Ac_Digit_Configuration_Dto digit = CacheDigit.Data[digitType.ToString()];

            if (digit.SupplyZero)
            {
                // Both branches round half away from zero to Digits places, format and parse back.
                // With SupplyZero, "F" formatting keeps trailing zeros; e.g. 2.5 at 2 digits
                // becomes 2.50.
                return decimal.Parse(Math.Round(value, digit.Digits, MidpointRounding.AwayFromZero).ToString(string.Format("F{0}", digit.Digits)));
            }
            else
            {
                // Otherwise "#0." padded with '#' to 3 + Digits characters drops trailing zeros;
                // e.g. 2 digits gives "#0.##" and 2.50 becomes 2.5.
                return decimal.Parse(Math.Round(value, digit.Digits, MidpointRounding.AwayFromZero).ToString("#0.".PadRight(3 + digit.Digits, '#')));
            }
        }

    }
}
