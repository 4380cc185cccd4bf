/*
 * Obtains a cloud-print access token for the client and saves the cloud-print on/off switch, both
 * through the registered CloundPrinter.PrinterWebHandler. GetToken checks that server, public key,
 * secret key and company name are configured. It then signs a random nonce with them, posts the
 * request to the print server's Authenticate endpoint and returns the token text in the result's
 * Data. Failures, including exceptions, come back as an error result instead of propagating.
 */
using Galbenia.Logging;
using Galbenia.Web.Ajax;
using Galbenia.Web.Common;
using Galbenia.Web.CalmebexCloundPrint;
using Galbenia.Web.Script;
using Galbenia.Web.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Galbenia.Web.Services
{
    public class CalmebexCloundPrintService : WebService
    {
        [WebMethod(ReadOnlySession = true)]
        public ResultMessageData GetToken()
        {
            var result = new ResultMessageData();
            var printerWebHandler = CloundPrinter.PrinterWebHandler;
            if (printerWebHandler == null)
            {
                result.Error("未实现打印配置接口");
                return result;
            }
            try
            {
                var printNotifyConfig = printerWebHandler.CalmebexCloundConfig() ?? new CalmebexCloundPrintConfig();
                // Operator is not checked here, so a blank operator is still sent as operatorName.
                if (string.IsNullOrWhiteSpace(printNotifyConfig.PrintServer)
                || string.IsNullOrWhiteSpace(printNotifyConfig.AppPublicKey)
                || string.IsNullOrWhiteSpace(printNotifyConfig.AppSecretKey)
                || string.IsNullOrWhiteSpace(printNotifyConfig.PrintCompanyName))
                {
                    // The secret is logged as "******" when set and as its blank value otherwise,
                    // so it never appears in the log in clear.
                    var printConfStr = JsonConvert.SerializeObject(new
                    {
                        printNotifyConfig.PrintServer,
                        printNotifyConfig.AppPublicKey,
                        AppSecretKey = string.IsNullOrWhiteSpace(printNotifyConfig.AppSecretKey) ? printNotifyConfig.AppSecretKey : "******",
                        printNotifyConfig.PrintCompanyName,
                        printNotifyConfig.Operator
                    });
                    Log.Error($"未实现云打印服务器相关参数配置,参数：{printConfStr}");
                    result.Error("未实现云打印服务器相关参数配置");
                    return result;
                }
                var noncestr = NextNonce().ToString();
                // The signature input is the public key, nonce and secret key joined in that
                // order; the request carries the nonce and the hash but not the secret.
                var hashKey = printNotifyConfig.AppPublicKey + noncestr + printNotifyConfig.AppSecretKey;
                var http = new HttpUtils();
                var dicConfig = new Dictionary<string, string>();
                dicConfig.Add("appPublicKey", printNotifyConfig.AppPublicKey);
                dicConfig.Add("userName", printNotifyConfig.PrintCompanyName);
                dicConfig.Add("operatorName", printNotifyConfig.Operator);
                dicConfig.Add("hash", GenHash(hashKey));
                dicConfig.Add("nonce", noncestr);
                var postParm = JsonConvert.SerializeObject(dicConfig);
                Log.Debug($"获取Token时相关参数：{postParm}");
                var url = $"{printNotifyConfig.PrintServer}/Authenticate";
                // The reply is parsed as JSON; a parse failure throws and ends in the catch below.
                var serverResult = JsonConvert.DeserializeObject<CalmebexCloundResponse<CalmebexCloundResponse_Token>>(http.DoPost(url, postParm, "utf-8"));
                if (!serverResult.Success)
                {
                    result.Error("获取Token时失败");
                    return result;
                }
                // A missing Result is treated like an empty Data and reported as failure.
                var resultData = (serverResult.Result ?? new CalmebexCloundResponse_Token()).Data;
                if (string.IsNullOrWhiteSpace(resultData))
                {
                    result.Error("获取Token时失败");
                    return result;
                }

                result.Success();
                result.Data = resultData;
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                result.Error(ex);
                return result;
            }
        }

        /// <summary>
        /// 生成随机数 (0 ~ 99999998)
        /// </summary>
        static int NextNonce()
        {
            // Four random bytes are read as an unsigned int and reduced modulo 99999999, which
            // also keeps the value within int range. For example, 4294967295 gives 94967337.
            var bytes = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return (int)(BitConverter.ToUInt32(bytes, 0) % 99999999u);
        }

        /// <summary>
        /// 生成签名
        /// </summary>
        /// <param name="hashKey"></param>
        /// <returns></returns>
        string GenHash(string hashKey)
        {
            try
            {
                // Input bytes come from Encoding.Default, the system's default encoding, so
                // non-ASCII key characters hash according to that encoding.
                using (var md5 = new MD5CryptoServiceProvider())
                {
                    // Only bytes 4 to 11 of the 16-byte MD5 are kept. ToString gives eight
                    // dash-separated hex pairs, which become 16 lowercase hex characters, and
                    // Base64 of those 16 ASCII bytes is a 24-character string ending in "==".
                    string md5Result = BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(hashKey)), 4, 8);
                    md5Result = md5Result.Replace("-", "");
                    md5Result = md5Result.ToLower();
                    var byts = Encoding.UTF8.GetBytes(md5Result);
                    return Convert.ToBase64String(byts);
                }

            }
            catch (Exception ex)
            {
                // On failure the empty string is returned, and GetToken still posts it as the
                // hash.
                Log.Error(ex);
                return string.Empty;
            }
        }

        [WebMethod(ReadOnlySession = true)]
        public ResultMessageData EnabledCloundPrintSave(int enable)
        {
            ResultMessageData result = null;
            try
            {
                result = new ResultMessageData();
                var printerWebHandler = CloundPrinter.PrinterWebHandler;                
                if (printerWebHandler == null)
                {
                    result.Error("未实现打印配置接口!");
                    return result;
                }
                var opts = new HashObject();
                opts["EnabledCloundPrint"] = enable;
                // The handler's result replaces the local one, so the message comes from the
                // handler; on success Data is overwritten with the requested enable value.
                result = printerWebHandler.PrintConfig(opts);
                if (result != null && result.IsSuccess())
                    result.Data = enable;
                // A null result from the handler becomes a generic failure rather than a null
                // response.
                if (result == null)
                {
                    result = new ResultMessageData();
                    result.Error("启用/关闭云打印配置失败");
                }
                return result;
            }
            catch (Exception ex)
            {
                result = new ResultMessageData();//为了创建新的结果集对象，不会将配置属性带走
                Log.Error(ex);
                result.Error(ex);
                return result;
            }
        }
    }
}
