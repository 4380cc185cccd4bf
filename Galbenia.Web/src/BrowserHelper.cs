/*
 * Classifies the client of the current web request using ASP.NET browser capabilities and the raw
 * user-agent string. The constructor copies both from an HttpRequest once, and every property is
 * recomputed from those two fields on each read. Several properties build on others: IsChrome on
 * IsSafari, IsIOSRokh on IsIPad and IsIPhone, and IsPC on the three device checks. With no
 * request, browser stays null and userAgent stays empty, so every browser and device check is
 * false, while IsPC, IsStandard and IsSupportCss3 are true.
 */
using System;
using System.Web;

namespace Galbenia.Web
{
    public class BrowserHelper
    {
        /// <summary>
        /// Builds a fresh instance on every read. When HttpContext.Current is null, the request
        /// passed is null, which the constructor accepts.
        /// </summary>
        public static BrowserHelper Install
        {
            get { return new BrowserHelper(HttpContext.Current?.Request); }
        }
        /// <summary>
        /// 判断系统类型
        /// </summary>
        public BrowserHelper() : this(HttpContext.Current.Request) { }

        System.Web.HttpBrowserCapabilities browser;
        private string userAgent = String.Empty;
        /// <summary>
        /// Returns early on a null request, leaving browser null and userAgent at its empty initial
        /// value. request.UserAgent may itself be null, which is why the user-agent checks test for
        /// null before calling IndexOf.
        /// </summary>
        public BrowserHelper(HttpRequest request)
        {
            if (request == null) { return; }
            browser = request.Browser;
            userAgent = request.UserAgent;
        }

        /// <summary>
        /// IE浏览器
        /// </summary>
        public bool IsIE
        {
            get
            {
                return browser != null && (browser.IsBrowser("IE") || browser.Browser == "InternetExplorer");
            }
        }

        /// <summary>
        /// IE内核的浏览器且版本是8或以上
        /// </summary>
        public bool IsStandard
        {
            get
            {

                // Short-circuits for non-IE clients, so browser is only dereferenced after IsIE
                // has proved it non-null. For example, IE with MajorVersion 7 gives false and any
                // Firefox gives true.
                return !IsIE || browser.MajorVersion >= 8;

            }
        }
        /// <summary>
        /// IE内核的浏览器且版本是10或以上
        /// </summary>
        public bool IsSupportCss3
        {
            get
            {
                // Uses the same guard as IsStandard, but the bound is strictly above 9: IE 9 gives
                // false and IE 10 gives true.
                return !IsIE || browser.MajorVersion > 9;
            }
        }


        /// <summary>
        /// FirFox浏览器
        /// </summary>
        public bool IsFirefox
        {
            get
            {
                return browser != null && browser.Browser == "Firefox";
            }
        }
        /// <summary>
        /// Safari浏览器
        /// </summary>
        public bool IsSafari
        {
            get
            {
                return browser != null && browser.Browser == "AppleMAC-Safari";
            }
        }
        /// <summary>
        /// Chrome浏览器
        /// </summary>
        public bool IsChrome
        {
            get
            {
                // Also returns true for any client reported as AppleMAC-Safari, because IsSafari
                // is checked first.
                return IsSafari || (browser != null && browser.Browser == "Chrome");
            }
        }
        public bool IsIPad
        {
            get
            {
                return userAgent != null && userAgent.IndexOf("iPad") > -1;
            }
        }
        public bool IsIPhone
        {
            get { return userAgent != null && userAgent.IndexOf("iPhone") > -1; }
        }

        public string UserAgent {
            get {
                // Falls back to an empty string when request.UserAgent was null.
                return userAgent ?? string.Empty;
            }
        }

        public bool IsAndroid
        {
            // && binds tighter than ||, so the third clause needs both " Linux" and " Android".
            // The HTC sample below already matches the first clause through "U; Android".
            get
            {
                //HTC one URL "Mozilla/5.0 (Linux; U; Android 4.2.2; zh-cn; HTC_802t Build/JDQ39) AppleWebKit/534.30 (KHTML, like Gecko) Version/4.0 Mobile Safari/534.30"
                return userAgent != null && (
                    userAgent.IndexOf("; Android") > -1
                    || userAgent.IndexOf(" Android/") > -1
                    || userAgent.IndexOf(" Linux") > -1 && userAgent.IndexOf(" Android") > -1);
            }
        }

        /// <summary>
        /// 是否是苹果Rokh设备
        /// </summary>
        public bool IsIOSRokh
        {
            // IsIPad or IsIPhone being true guarantees userAgent is non-null before IndexOf runs.
            // An iPad or iPhone agent containing " Safari/" gives false, and both sample strings
            // below lack it, so they give true.
            get
            {
                //Mozilla/5.0 (iPad; CPU OS 6_0 like Mac OS X) AppleWebKit/536.26 (KHTML, like Gecko) Mobile/10A403  ios_110084b8RokhMobile_5.0.0_15294
                //Mozilla/5.0 (iPhone; CPU iPhone OS 6_0 like Mac OS X) AppleWebKit/536.26 (KHTML, like Gecko) Mobile/10A403  ios_110084b8RokhMobile_5.0.0_15294
                return (IsIPad || IsIPhone) && userAgent.IndexOf(" Safari/") < 0;
            }
        }

        public bool IsAndroidRokh
        {
            get
            {
                // Gives exactly the same answer as IsAndroid; no separate test is made.
                return IsAndroid;
            }
        }

        public bool IsPC
        {
            get
            {
                // Any agent that is not iPad, iPhone or Android counts as PC.
                return !IsIPad && !IsIPhone && !IsAndroid;
            }
        }
    }
}
