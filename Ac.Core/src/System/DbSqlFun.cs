/*
 * Holds SQL Server–specific SQL and string helpers. CreateAccountTypeId queries Ac_Bas_Account,
 * through DbManger.Ado on the current account's database, for the next child account code under a
 * parent, filtered by the session's Sid. GetPyCode builds an uppercase initial-letter code for a
 * string one character at a time. GetCharSpellCode maps each character's two-byte code page 936
 * value to a letter through a chain of range checks.
 */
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
            // The child code is the parent TypeId followed by SonCount + 1 left-padded with zeros
            // to 5 digits: for TypeId "1001" and SonCount 2, LEN(3) is 1, so 4 zeros are added,
            // giving "100100003".
            string sql = @"    
            SELECT   TypeId + REPLICATE('0', 5 - LEN(SonCount + 1))
                    + CAST(SonCount + 1 AS VARCHAR(5))
            FROM    Ac_Bas_Account
            WHERE  Sid= @Sid AND TypeId = @TypeId AND AcType = @acType ";

            // Sid comes from LoginUserInfo.Sid, which falls back to 2 when the session has none,
            // so the lookup is always scoped to one set of accounts.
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
            // A null or empty string returns an empty string rather than null.
            if (value.IsNullOrEmpty())
            {
                return string.Empty;
            }
            string str = "";
            int length = value.Length;
            // Each character contributes exactly one result character, so a 4-character input
            // gives a 4-character code.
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
            long code;
            // The ranges below are GB2312 codes, so the character is encoded with code page 936.
            byte[] bytes = System.Text.Encoding.GetEncoding(936).GetBytes(CnChar);
            // A character that encodes to a single byte is returned in upper case, so "a1" becomes
            // "A1".
            if (bytes.Length == 1)
            {
                return CnChar.ToUpper();
            }
            int firstByte = bytes[0];
            int secondByte = bytes[1];
            // The two bytes form one number: bytes 176 and 161 give 176 * 256 + 161 = 45217, which
            // falls into the first range and yields "A".
            code = firstByte * 256 + secondByte;
            // The ranges are tested in ascending order and follow each other without gaps or
            // overlap from 45217 to 55289, so at most one of them can match.
            if (code >= 45217 && code <= 45252)
            {
                return "A";
            }
            if (code >= 45253 && code <= 45760)
            {
                return "B";
            }
            if (code >= 45761 && code <= 46317)
            {
                return "C";
            }
            if (code >= 46318 && code <= 46825)
            {
                return "D";
            }
            if (code >= 46826 && code <= 47009)
            {
                return "E";
            }
            if (code >= 47010 && code <= 47296)
            {
                return "F";
            }
            if (code >= 47297 && code <= 47613)
            {
                return "G";
            }
            if (code >= 47614 && code <= 48118)
            {
                return "H";
            }
            if (code >= 48119 && code <= 49061)
            {
                return "J";
            }
            if (code >= 49062 && code <= 49323)
            {
                return "K";
            }
            if (code >= 49324 && code <= 49895)
            {
                return "L";
            }
            if (code >= 49896 && code <= 50370)
            {
                return "M";
            }
            if (code >= 50371 && code <= 50613)
            {
                return "N";
            }
            if (code >= 50614 && code <= 50621)
            {
                return "O";
            }
            if (code >= 50622 && code <= 50905)
            {
                return "P";
            }
            if (code >= 50906 && code <= 51386)
            {
                return "Q";
            }
            if (code >= 51387 && code <= 51445)
            {
                return "R";
            }
            if (code >= 51446 && code <= 52217)
            {
                return "S";
            }
            if (code >= 52218 && code <= 52697)
            {
                return "T";
            }
            if (code >= 52698 && code <= 52979)
            {
                return "W";
            }
            if (code >= 52980 && code <= 53688)
            {
                return "X";
            }
            if (code >= 53689 && code <= 54480)
            {
                return "Y";
            }
            if (code >= 54481 && code <= 55289)
            {
                return "Z";
            }
            // "?" is returned for any double-byte character outside all the ranges above.
            return "?";
        }

    }
}
