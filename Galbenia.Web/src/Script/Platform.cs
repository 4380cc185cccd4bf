/*
 * Registers the four built-in tag libraries under fixed namespace names and looks them up,
 * throwing when a namespace is unknown. It also adds and removes entries in the path-to-assembly
 * map kept in the application settings.
 */
using System;
using System.Collections;
using Galbenia.Web.Configuration;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Script.Content;
using Galbenia.Web.Script.Doc;

namespace Galbenia.Web.Script {
    public static class Platform {
        /// <summary>
        /// The static constructor registers the four built-in tag libraries once, before any
        /// member of Platform is first used.
        /// </summary>
        static Platform() {
            TagLibrary.Register("Galbenia.UI", new UITagLibrary());
            TagLibrary.Register("Galbenia.Content", new ContentTagLibrary());
            TagLibrary.Register("Galbenia.Doc", new DocTagLibrary());
            TagLibrary.Register("Galbenia.Core", new Core.CoreTagLibrary());
        }

        /// <summary>
        /// The body is empty. Calling it is still a member access, which runs the static
        /// constructor, and so the registrations, at a point the caller chooses.
        /// </summary>
        public static void Init() {
            //静态类初始化
        }

        public static TagLibrary GetTagLibrary(string namespaceURI) {
            TagLibrary tagLibrary = TagLibrary.GetTagLibrary(namespaceURI);
            // An unknown namespace throws instead of returning null, so callers can use the result
            // directly.
            if (tagLibrary == null) {
                throw new InvalidOperationException("找不到标签库 " + namespaceURI);
            }
            return tagLibrary;
        }

        /// <summary>
        /// 注册路径映射
        /// </summary>
        /// <param name="pathName">相对地址名</param>
        /// <param name="assemblyName">程序集名</param>
        public static void RegisterPathMap(string pathName, string assemblyName) {
            if (string.IsNullOrEmpty(pathName)) {
                throw new ArgumentNullException("pathName");
            }
            if (string.IsNullOrEmpty(assemblyName)) {
                throw new ArgumentNullException("assemblyName");
            }

            Hashtable pathMap = GalbeniaWebSection.ApplicationSettings.PathMap;
            // A name that is already mapped is never overwritten, and the error text names the
            // existing assembly.
            if (pathMap.ContainsKey(pathName)) {
                throw new InvalidOperationException(
                    string.Format("{0} 已经注册为 {1}", pathName, pathMap[pathName])
                    );
            }

            pathMap[pathName] = assemblyName;
        }

        /// <summary>
        /// 取消注册路径映射
        /// </summary>
        /// <param name="pathName">相对地址名</param>
        public static void CancelPathMap(string pathName) {
            if (string.IsNullOrEmpty(pathName)) {
                throw new ArgumentNullException("pathName");
            }
            Hashtable pathMap = GalbeniaWebSection.ApplicationSettings.PathMap;
            // Removing a name that was never registered does nothing.
            if (pathMap.ContainsKey(pathName)) {
                pathMap.Remove(pathName);
            }
        }
    }
}
