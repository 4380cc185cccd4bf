using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace RALMEVELServer.Core.Helper
{
    /// <summary>This machine's addresses: local ones, and the public one as three web services see it.</summary>
    public static class NetworkHelper
    {
        /// <summary>The local addresses of the family named ("InterNetwork" for IPv4).</summary>
        public static List<string> GetLocalIpAddress(string addressFamily)
        {
            return Dns.GetHostAddresses(Dns.GetHostName()).Where(a => a.AddressFamily.ToString() == addressFamily).Select(a => a.ToString()).ToList();
        }

        /// <summary>Whether the text is a dotted IPv4 address.</summary>
        public static bool IsValidIP(string ip)
        {
            return Regex.IsMatch(ip, @"^((25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(25[0-5]|2[0-4]\d|1?\d?\d)$");
        }

        public static string GetPublicIpAddressByIpw()
        {
            return GetPublicIpAddress("http://4.ipw.cn");
        }

        public static string GetPublicIpAddressBySohu()
        {
            return GetPublicIpAddress("http://pv.sohu.com/cityjson?ie=utf-8");
        }

        public static string GetPublicIpAddressBy360()
        {
            return GetPublicIpAddress("http://ip.360.cn/IPShare/info");
        }

        /// <summary>The first IPv4 address in the answer of the service, or "" when there is none.</summary>
        private static string GetPublicIpAddress(string url)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    Match match = Regex.Match(client.DownloadString(url), @"\d{1,3}(\.\d{1,3}){3}");
                    return match.Success ? match.Value : string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
