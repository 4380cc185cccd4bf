/*
 * Provides static entry points for loading and saving form, menu, selector and linked-action
 * configuration. Form configuration goes through one provider chosen in the static constructor: a
 * "FormConfigStore" type from the assembly configured through GridConfig, or
 * FormConfigJsonFileStore. The other classes create a new JSON store on every call. The file cache
 * in UIConfigJsonFileStoreBase is static, so these short-lived stores still share cached data.
 */
using System;
using System.Reflection;
using System.IO;
using Galbenia.Common.Serialization;
using Galbenia.Logging;
using Galbenia.Decorators;

namespace Galbenia.Web.Script.UI

{
    internal static class FormConfig
    {
        static FormConfig()
        {
            if (!string.IsNullOrEmpty(GridConfig.AssemblyName) && !string.IsNullOrEmpty(GridConfig.ClassName))
            {
                // The type name is ClassName plus ".FormConfigStore". The constructor argument is
                // GridConfig.UserIdSessionVarName, which only GridConfig.CreateDefaultStore
                // assigns, so it is null unless that method ran first. Reading the GridConfig
                // fields runs GridConfig's static constructor, which parses the setting.
                storeProvider = Activator.CreateInstance(
                    AssemblyManager.GetType(AssemblyManager.GetAssembly(GridConfig.AssemblyName), GridConfig.ClassName + ".FormConfigStore"),
                    GridConfig.UserIdSessionVarName) as IUIConfigStoreProvider;
            }
            else
            {
                storeProvider = new FormConfigJsonFileStore();
            }
        }

        private static IUIConfigStoreProvider storeProvider;

        internal static HashObject LoadData(string formId)
        {
            // The result is null when nothing is stored or when the stored object is not a
            // HashObject.
            return storeProvider.LoadData(formId) as HashObject;
        }

        internal static void SaveData(string formId, HashObject data)
        {
            storeProvider.SaveData(formId, data);
        }
    }

    /// <summary>
    /// 菜单配置
    /// </summary>
    internal static class MenuConfig
    {
        internal static HashObject LoadData(string menuId)
        {
            return new MenuConfigJsonFileStore().LoadData<HashObject>(menuId);
        }

        internal static void SaveData(string menuId, HashObject data)
        {
            new MenuConfigJsonFileStore().SaveData(menuId, data);
        }

    }

    /// <summary>
    /// 查询模板配置
    /// </summary>
    internal static class SelectorConfig
    {
        internal static IHashObject LoadData(string gridid)
        {
            // The file name comes from the id's hash, not from the id itself. Save and remove must
            // hash the same string to reach the same file.
            return new SelectorConfigJsonFileStore().LoadData<HashObject>(gridid.GetHashCode().ToString());
        }

        internal static void SaveData(HashObject data)
        {
            // The data is saved under the hash of its "form" entry. A later LoadData finds it only
            // when that same value is passed in as gridid.
            new SelectorConfigJsonFileStore().SaveData(data["form"].GetHashCode().ToString(), data);
        }

        internal static void RemoveData(string elementId)
        {
            // The path is built by the same method that load and save use, so it includes the
            // current session's profile and user folders.
            string filename = new SelectorConfigJsonFileStore().GetConfigFilename(elementId.GetHashCode().ToString());
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
        }
    }

    /// <summary>
    /// 联动功能配置缓存
    /// </summary>
    internal static class CorrelativeActionConfig
    {
        /// <summary>
        /// All linked-action configuration lives in one record with this id, inside the
        /// "correlative" kind.
        /// </summary>
        private const string configId = "0";
        private const string cacheKey = "__CorrelativeActionConfig";

        internal static HashObject LoadData()
        {
            return new CorrelativeActionConfigJsonFileStore().LoadData<HashObject>(configId);
        }

        internal static void SaveData(HashObject data)
        {
            new CorrelativeActionConfigJsonFileStore().SaveData(configId, data);
            // Saving invalidates the client cache entry so that clients fetch the new data. The
            // provider that serves that entry reloads from the store.
            Settings.InvalidateClientCache(cacheKey);
        }

        internal static void Register()
        {
            // Must be called before the client cache can serve this key. Each request to the
            // provider runs LoadData again.
            Settings.RegisterClientCacheProvider(cacheKey, new CorrelativeActionConfigCacheProvider());
        }

        private class CorrelativeActionConfigJsonFileStore : UIConfigJsonFileStore
        {
            public CorrelativeActionConfigJsonFileStore()
                : base("correlative")
            {
            }
        }

        private class CorrelativeActionConfigCacheProvider : IClientCacheProvider
        {
            public object GetData()
            {
                return LoadData();
            }
        }
    }
}
