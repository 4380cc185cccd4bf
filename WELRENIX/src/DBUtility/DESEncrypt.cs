/*
 * Encrypts and decrypts UTF-8 text with DES, taking both the key and the IV from the MD5 digest of
 * sKey, so decryption needs the same sKey that was used to encrypt; ciphertext travels as
 * uppercase hex text with no separators.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DBUtility
{
    /// <summary>
    /// DES 加密/解密：密钥和向量取自 sKey 的 MD5 摘要，密文为十六进制文本
    /// </summary>
    public class DESEncrypt
    {
        /// <summary>
        /// Uses the default CBC mode and PKCS7 padding, so the output is always a multiple of 8
        /// bytes: 5 bytes of text become 8 bytes, or 16 hex characters.
        /// </summary>
        public string MD5Encrypt(string Text, string sKey)
        {
            byte[] input = Encoding.UTF8.GetBytes(Text);
            using (DESCryptoServiceProvider des = Create(sKey))
            {
                byte[] output = des.CreateEncryptor().TransformFinalBlock(input, 0, input.Length);
                // BitConverter writes "AB-CD-…", so removing the dashes leaves exactly two hex
                // digits per byte.
                return BitConverter.ToString(output).Replace("-", "");
            }
        }

        public string MD5Decrypt(string Text, string sKey)
        {
            // Two hex digits make one byte, so an odd trailing character is dropped by the integer
            // division, and a pair that is not hex makes Convert.ToByte throw.
            byte[] input = new byte[Text.Length / 2];
            for (int i = 0; i < input.Length; i++)
            {
                input[i] = Convert.ToByte(Text.Substring(i * 2, 2), 16);
            }
            using (DESCryptoServiceProvider des = Create(sKey))
            {
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(input, 0, input.Length));
            }
        }

        /// <summary>
        /// MD5 yields 16 bytes: the first 8 become the key and the last 8 the IV, because DES takes
        /// exactly 8 bytes for each.
        /// </summary>
        private static DESCryptoServiceProvider Create(string sKey)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sKey));
            }
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = hash.Take(8).ToArray();
            des.IV = hash.Skip(8).ToArray();
            return des;
        }
    }
}
