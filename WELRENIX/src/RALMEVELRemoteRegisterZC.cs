/*
 * Declares plain data models for a registration result, a customer PC registration record and an
 * account-set record. It also declares PublicTools, which holds shared static settings and picks a
 * reachable service address from a primary and fallback pair. GetLoopUrl probes the first address
 * through CheckUrlNetWork, which records each failed probe, and each probe answered with OK, in
 * the static checkNet dictionary. When the probe fails, GetLoopUrl swaps the pair and recurses,
 * and it throws once both addresses are recorded false. The dictionary is cleared on success and
 * before the throw, so the next selection starts with no recorded results.
 */
using System;
using System.Data.SqlClient;
using WELRENIX;
using DBUtility;//Please add references
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace WELRENIX
{
    public class ReturnZhuCeModel
    {
        /// <summary>
        /// 客户注册码
        /// </summary>		
        public string Regcode
        {
            set;
            get;
        }
        /// <summary>
        /// 提示注册码信息
        /// </summary>		
        public string Regmess
        {
            set;
            get;
        }
    }

    public class Belrator_UserPCInfoModel
    {
        /// <summary>
        /// 客户注册码（是保存后返回给客户的，不可编辑）
        /// </summary>		
        public string Codenumber
        {
            set;
            get;
        }
        /// <summary>
        /// 系统编码
        /// </summary>		
        public string SysID
        {
            set;
            get;
        }
        /// <summary>
        /// 企业名称
        /// </summary>		
        public string Compary
        {
            set;
            get;
        }
        /// <summary>
        /// 所属行业
        /// </summary>		
        public string Industry
        {
            set;
            get;
        }
        /// <summary>
        /// 联系地址
        /// </summary>		
        public string Area
        {
            set;
            get;
        }
        /// <summary>
        /// 联系人员
        /// </summary>		
        public string Person
        {
            set;
            get;
        }
        /// <summary>
        /// 联系电话
        /// </summary>		
        public string Mobile
        {
            set;
            get;
        }
        /// <summary>
        /// 企业电脑URL（提供给电脑端用户使用的，一般为外网域名或IP）
        /// </summary>		
        public string PCUrl
        {
            set;
            get;
        }
        /// <summary>
        /// 企业iis站点端口（电脑端程序没有配置域名或者使用公网IP时随机添加的端口）
        /// </summary>		
        public string PCPort
        {
            get;
            set;
        }
        /// <summary>
        /// 备注
        /// </summary>		
        public string Comment
        {
            set;
            get;
        }
        /// <summary>
        /// 提供给微信端小助手用的，请忽略
        /// </summary>		
        public string WXSerUrl
        {
            set;
            get;
        }
        /// <summary>
        /// 微信端版本
        /// </summary>		
        public string Version
        {
            set;
            get;
        }
    }

    /// <summary>
    /// Every field here is a string, including the dates and State, so callers compare State
    /// against "0" or "1" as text.
    /// </summary>
    public class UserPCZTModel
    {
        /// <summary>
        /// 系统编码
        /// </summary>		
        public string SysID
        {
            set;
            get;
        }
        /// <summary>
        /// 用户注册码
        /// </summary>		
        public string PCID
        {
            set;
            get;
        }
        /// <summary>
        /// 账套数据库名
        /// </summary>		
        public string ZTDBName
        {
            set;
            get;
        }
        /// <summary>
        /// 账套名称
        /// </summary>		
        public string ZTName
        {
            set;
            get;
        }
        /// <summary>
        /// 启用日期
        /// </summary>		
        public string StartDate
        {
            set;
            get;
        }
        /// <summary>
        /// 最近更新日期
        /// </summary>		
        public string LastDate
        {
            set;
            get;
        }
        /// <summary>
        /// 状态：0-正常，1-冻结
        /// </summary>		
        public string State
        {
            set;
            get;
        }
        /// <summary>
        /// 备注
        /// </summary>		
        public string Comment
        {
            set;
            get;
        }
    }

    public class PublicTools
    {
        /// <summary>
        /// These are mutable process-wide values that start empty, and any caller may overwrite
        /// them. They are separate from RALMEVELVersionClass.SerVer.
        /// </summary>
        public static string EditionName = "";
        public static string SerVer = "";
        /// <summary>
        /// Holds probe results keyed by address and is shared by every caller of GetLoopUrl. It
        /// only carries state between the recursive steps of one selection.
        /// </summary>
        private static Dictionary<string, bool> checkNet = new Dictionary<string, bool>();
        /// <summary>
        /// Each service has two addresses, numbered 1 and 2, in the form GetLoopUrl takes as its
        /// url1 and url2 pair.
        /// </summary>
        public static string wltzcurl1 = "https://zc.service-one.example";
        public static string wltzcurl2 = "https://zc.service-two.example";
        public static string wltwxzsurl1 = "http://wxzs.service-one.example";
        public static string wltwxzsurl2 = "http://wxzs.service-two.example";
        public static string wltupgradeurl1 = "https://upgrade.service-one.example";
        public static string wltupgradeurl2 = "https://upgrade.service-two.example";


        /// <summary>
        /// Returns the first address that answers a request. Take the case where url1 is down and
        /// url2 is up: url1 is recorded false, then GetLoopUrl(url2, url1) probes url2, clears the
        /// dictionary and returns url2. If url2 is also down, the next call GetLoopUrl(url1, url2)
        /// finds both entries false and throws.
        /// </summary>
        public static string GetLoopUrl(string url1, string url2)
        {
            string loopurl = string.Empty;

            // Both keys must be present and false before giving up. This ensures each address has
            // been probed once before the exception.
            if (checkNet.ContainsKey(url2) && checkNet.ContainsKey(url1) && checkNet[url1] == false && checkNet[url2] == false)
            {
                checkNet.Clear();
                throw new Exception("网络异常，请检测电脑的网络！");
            }
            else if (!CheckUrlNetWork(url1))
            {
                // Arguments are swapped so the other address is probed next. The recorded false
                // for url1 is what stops the recursion on the following step.
                loopurl = GetLoopUrl(url2, url1);
            }
            else
            {
                checkNet.Clear();
                loopurl = url1;
            }
            return loopurl;
        }
        private static Boolean CheckUrlNetWork(string url)
        {
            try
            {
                HttpWebRequest Req = (HttpWebRequest)WebRequest.Create(url);
                Req.Credentials = CredentialCache.DefaultCredentials;//获得具有网络凭据
                // GetResponse throws for failed connections and for most error statuses, and that
                // sends control to the catch block.
                HttpWebResponse res = (HttpWebResponse)Req.GetResponse();//返回URL网页内容

                // A response without an OK status is not recorded, but the method still returns
                // true below. GetLoopUrl then accepts that address.
                if (res.StatusCode == HttpStatusCode.OK)
                {
                    checkNet[url] = true;
                }
                res.Close();
                return true;
            }
            catch
            {
                // Any exception, including an invalid address, counts as unreachable.
                checkNet[url] = false;
                return false;
            }
        }

        public static void RALMEVELDataBaseScript(string Txt,string verion)
        {
        }

        public static void RALMEVELDataBaseModelScript(string Txt)
        {          
        }
    }

}
