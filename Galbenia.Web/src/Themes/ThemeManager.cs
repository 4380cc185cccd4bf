/*
 * Keeps a static registry of skins, each either a folder path or a path inside an assembly. Skins
 * are keyed by trimmed, lower-cased name, so registration and lookup ignore case and surrounding
 * spaces. Both registration paths normalize the skin path to forward slashes with a trailing slash
 * before storing it. The user's current skin name is read from session under a key set by
 * RegisterUserSkinKey.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using Galbenia.Web.Script.Consts;
using Galbenia.Logging;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Themes
{
    /// <summary>
    /// 皮肤（Theme）管理
    /// </summary>
    public static class ThemeManager
    {
        /// <summary>
        /// 用户皮肤名称 Session Key
        /// </summary>
        static string skinSessionKey = "";

        /// <summary>
        /// 皮肤集合
        /// </summary>
        static IDictionary<string, SkinInfo> skins = null;

        static ThemeManager()
        {
            skins = new Dictionary<string, SkinInfo>();
        }

        /// <summary>
        /// 注册皮肤
        /// </summary>
        /// <param name="skinName">皮肤名称</param>
        /// <param name="skinPath">皮肤物理路径</param>
        public static void RegisterFloderTheme(string skinName, string skinPath)
        {
            // The cast selects the string overload, so a folder skin is stored as a SkinInfo with
            // a null assembly name.
            RegisterAssemblyTheme(skinName, skinPath, (string)null);
        }

        /// <summary>
        /// 注册皮肤
        /// </summary>
        /// <param name="skinName">皮肤名称</param>
        /// <param name="skinPath">皮肤相对路径位置</param>
        /// <param name="assemblyName">程序集名称</param>
        public static void RegisterAssemblyTheme(string skinName, string skinPath, string assemblyName)
        {
            // For example, "themes\blue" becomes "themes/blue/", and "themes/blue/" is left as is.
            skinPath = skinPath.Replace('\\', '/');
            if (!skinPath.EndsWith("/"))
                skinPath = skinPath + '/';
            addorUpdateItems(skinName, new SkinInfo(skinName, skinPath, assemblyName));
        }

        /// <summary>
        /// 注册皮肤
        /// </summary>
        /// <param name="skinName">皮肤名称</param>
        /// <param name="skinPath">皮肤相对路径位置</param>
        /// <param name="assembly">嵌入资源所在程序集</param>
        public static void RegisterAssemblyTheme(string skinName, string skinPath, Assembly assembly)
        {
            skinPath = skinPath.Replace('\\', '/');
            if (!skinPath.EndsWith("/"))
                skinPath = skinPath + "/";
            addorUpdateItems(skinName, new SkinInfo(skinName, skinPath, assembly));
        }

        /// <summary>
        /// 追加皮肤
        /// </summary>
        /// <param name="key">皮肤名称标识</param>
        /// <param name="skinInfo">皮肤信息</param>
        static void addorUpdateItems(string key, SkinInfo skinInfo)
        {
            if (skins == null)
            {
                skins=new Dictionary<string,SkinInfo>();
            }
            // A blank name is dropped without error, and an existing name is replaced by the new
            // SkinInfo, so the last registration wins.
            if (string.IsNullOrWhiteSpace(key))
                return;
            // "Blue " and "blue" map to the same key "blue"; ToLower here uses the current
            // culture.
            skins[key.Trim().ToLower()] = skinInfo;
        }

        /// <summary>
        /// 尝试获取或用户皮肤信息
        /// </summary>
        /// <param name="skinName">皮肤名称标识</param>
        /// <param name="si">皮肤信息</param>
        /// <returns>获取是否成功</returns>
        public static bool TryGetSkin(string skinName, out SkinInfo si)
        {
            si = null;
            if (skins == null)
                return false;
            if (string.IsNullOrWhiteSpace(skinName))
                return false;
            // Lookup applies the same trim and lower-casing, so TryGetSkin(" BLUE ", ...) finds a
            // skin registered as "blue"; a blank name returns false with si null.
            return skins.TryGetValue(skinName.Trim().ToLower(), out si);
        }

        /// <summary>
        /// 设置用户皮肤 Session Key，用于皮肤切换
        /// </summary>
        /// <param name="_skinSessionKey">皮肤切换用的 Session Key</param>
        public static void RegisterUserSkinKey(string _skinSessionKey)
        {
            // Rejects null and empty keys, though a whitespace-only key passes.
            if (string.IsNullOrEmpty(_skinSessionKey))
            {
                throw new ArgumentNullException("skinSessionKey");
            }
            skinSessionKey = _skinSessionKey;
        }

        /// <summary>
        /// 获取当前用户的皮肤名称
        /// </summary>
        /// <param name="session">Session</param>
        /// <returns>用户当前指定的皮肤</returns>
        public static string GetUserSkinName(System.Web.SessionState.HttpSessionState session)
        {
            // Returns "" when there is no session or nothing is stored under the key; otherwise it
            // returns the stored object's ToString.
            if (session == null || session[skinSessionKey] == null) return "";
            return session[skinSessionKey].ToString();
        }

        /// <summary>
        /// 返回皮肤管理器
        /// </summary>
        public static ISkinProvider ISkinProvider { get; set; }
    }
}
