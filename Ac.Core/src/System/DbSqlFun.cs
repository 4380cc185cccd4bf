using Ac.Core.SqlToExcel;
using System;
using System.Text;

namespace System
{
    /// <summary>
    /// 数据库特定函数方法类
    /// 1.由于sql语句的复杂性与易变性，故不得自定义函数，请在此集中管理
    /// 2.所有的Function均要对Sid做分组
    /// </summary>
    public static class DbSqlFun
    {
        /// <summary>
        /// 获取最大的会计科目下级编码
        /// </summary>
        /// <param name="acType"></param>
        /// <param name="ParId"></param>
        /// <returns></returns>
        public static string CreateAccountTypeId(int acType, string ParId)
        {
            // The next child code is the parent TypeId followed by SonCount+1, zero-padded to five
            // digits. Example: parent "1001" with SonCount 2 gives "100100003". A count above
            // 99999 no longer fits the padding.
            string sql = @"    
            SELECT   TypeId + REPLICATE('0', 5 - LEN(SonCount + 1))
                    + CAST(SonCount + 1 AS VARCHAR(5))
            FROM    Ac_Bas_Account
            WHERE  Sid= @Sid AND TypeId = @TypeId AND AcType = @acType ";

            // Without a matching parent row, the result is whatever GetString returns for an empty
            // result set.
            return DbManger.Ado.GetString(sql, new
            {
                Sid = LoginUserInfo.Sid,
                TypeId = ParId,
                acType
            });
        }

        /// <summary>
        /// 获取拼音首字母
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetPyCode(string value)
        {
            // Returns one letter per character of the input. Null or empty input gives an empty
            // string.
            if (value.IsNullOrEmpty())
            {
                return string.Empty;
            }
            string str = "";
            int length = (int)value.Length;
            // Processes one UTF-16 char at a time, so a surrogate pair is handled as two separate
            // halves.
            for (int i = 0; i <= length - 1; i++)
            {
                str += DbSqlFun.GetCharSpellCode(value.Substring(i, 1));
            }
            return str;
        }

        /// <summary>
        /// 获得某个汉字拼音的首写字母,如果是字母则转换为大写字母
        /// </summary>
        /// <param name="CnChar"></param>
        /// <returns></returns>
        private static string GetCharSpellCode(string CnChar)
        {
            long num;
            // The ranges below are GB2312 codes, so the character is encoded with code page 936.
            byte[] bytes = System.Text.Encoding.GetEncoding(936).GetBytes(CnChar);
            // Single-byte characters such as ASCII letters and digits come back upper-cased, not
            // mapped to an initial.
            if ((int)bytes.Length == 1)
            {
                return CnChar.ToUpper();
            }
            int num1 = bytes[0];
            int num2 = bytes[1];
            // The first two bytes form one number. Example: bytes 0xB0 and 0xA1 give 176*256+161 =
            // 45217.
            num = (long)(num1 * 256 + num2);
            if (num >= (long)45217 && num <= (long)45252)
            {
                return "A";
            }
            if (num >= (long)45253 && num <= (long)45760)
            {
                return "B";
            }
            if (num >= (long)45761 && num <= (long)46317)
            {
                return "C";
            }
            if (num >= (long)46318 && num <= (long)46825)
            {
                return "D";
            }
            if (num >= (long)46826 && num <= (long)47009)
            {
                return "E";
            }
            if (num >= (long)47010 && num <= (long)47296)
            {
                return "F";
            }
            if (num >= (long)47297 && num <= (long)47613)
            {
                return "G";
            }
            if (num >= (long)47614 && num <= (long)48118)
            {
                return "H";
            }
            if (num >= (long)48119 && num <= (long)49061)
            {
                return "J";
            }
            if (num >= (long)49062 && num <= (long)49323)
            {
                return "K";
            }
            if (num >= (long)49324 && num <= (long)49895)
            {
                return "L";
            }
            if (num >= (long)49896 && num <= (long)50370)
            {
                return "M";
            }
            if (num >= (long)50371 && num <= (long)50613)
            {
                return "N";
            }
            if (num >= (long)50614 && num <= (long)50621)
            {
                return "O";
            }
            if (num >= (long)50622 && num <= (long)50905)
            {
                return "P";
            }
            if (num >= (long)50906 && num <= (long)51386)
            {
                return "Q";
            }
            if (num >= (long)51387 && num <= (long)51445)
            {
                return "R";
            }
            if (num >= (long)51446 && num <= (long)52217)
            {
                return "S";
            }
            if (num >= (long)52218 && num <= (long)52697)
            {
                return "T";
            }
            if (num >= (long)52698 && num <= (long)52979)
            {
                return "W";
            }
            if (num >= (long)52980 && num <= (long)53688)
            {
                return "X";
            }
            if (num >= (long)53689 && num <= (long)54480)
            {
                return "Y";
            }
            if (num >= (long)54481 && num <= (long)55289)
            {
                return "Z";
            }
            // "?" is returned for any double-byte character outside all the ranges above.
            return "?";
        }

    }
}
