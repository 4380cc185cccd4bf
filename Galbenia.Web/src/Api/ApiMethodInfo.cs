/*
 * Splits a dotted API method path into a namespace part and a method name, keeping the full text
 * in FullName.
 */
using System;
using System.Linq;

namespace Galbenia.Web.Api
{
    /// <summary>
    /// API中的方法视图模型
    /// </summary>
    [Serializable]
    public class ApiMethodInfo
    {

        /// <summary>
        /// 视图模型
        /// </summary>
        public ApiMethodInfo()
        {
            FullName = string.Empty;
        }

        /// <summary>
        /// 视图模型
        /// </summary>
        /// <param name="methodPath"></param>
        public ApiMethodInfo(string methodPath)
        {
            FullName = methodPath;
            // Parse fills this instance's properties; its return value is not used here.
            Parse(methodPath);
        }

        /// <summary>
        /// 解析方法
        /// </summary>
        /// <param name="methodPath"></param>
        private ApiMethodInfo Parse(string methodPath)
        {
            FullName = methodPath;

            string[] paths = methodPath.Split(
                new char[] { '.' },
                StringSplitOptions.RemoveEmptyEntries);

            if (paths == null)
            {
                return new ApiMethodInfo();
            }

            // With no non-empty segment, as for "" or "..", this instance keeps NameSpace and
            // Method null.
            if (paths.Length < 1)
            {
                return new ApiMethodInfo();
            }

            // Three or more segments split at the last dot: "crm.order.query" gives NameSpace
            // "crm.order" and Method "query".
            if (paths.Length >= 3)
            {
                int lastIndex = methodPath.LastIndexOf('.');

                string nameSpace = methodPath.Substring(0, lastIndex);
                NameSpace = nameSpace;
                Method = methodPath.Substring(lastIndex + 1);
                return this;
            }
            else
            {
                // With one or two segments the whole path is the namespace: "order.query" gives
                // NameSpace "order.query" and Method "query".
                NameSpace = methodPath;
                Method = paths.Last();
                return this;
            }
        }


        /// <summary>
        /// 名称空间
        /// </summary>
        public string NameSpace { get; set; }

        /// <summary>
        /// API名称
        /// </summary>
        public string Method { get; set; }

        public string FullName { get; set; }
    }
}
