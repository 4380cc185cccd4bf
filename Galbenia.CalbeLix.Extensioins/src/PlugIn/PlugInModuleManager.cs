/*
 * Finds, installs and uninstalls plugin modules; a plugin is the first concrete, non-generic class
 * in an assembly that derives from PlugInModule and carries PlugInStartupAttribute. Initialize
 * only discovers types from the configured PathMap and records them in PlugIns, Install must
 * follow it to create and install each recorded module, and Dispose uninstalls them and empties
 * the map. The runtime methods load one assembly by name or file path and install or uninstall its
 * module at once, without touching PlugIns. Every install or uninstall call works on a fresh
 * instance created through Activator.
 */
using Galbenia.Dependency;
using Galbenia.Logging;
using Galbenia.Web.Configuration;
using Galbenia.Web.Utils;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Galbenia.CalbeLix.Extensioins.PlugIn
{
    /// <summary>
    /// 插件模块管理器
    /// </summary>
    public class PlugInModuleManager : IPlugInModuleManager
    {
        public IIocManager IocManager { get; private set; }

        public PlugInModuleManager(IIocManager iocManager)
        {
            this.IocManager = iocManager;
            // PlugIns is filled by Initialize and read by Install and Dispose, keyed by the
            // attribute's plugin name.
            this.PlugIns = new ConcurrentDictionary<string, StartUpModel>();
        }
        public ConcurrentDictionary<string, StartUpModel> PlugIns { get; private set; }

        /// <summary>
        /// 获取配置文件中PathMap配置，读取插件模块名称
        /// 解析程序集中继承PlugInModule类且具有PlugInStartupAttribute特性模块名称==配置中名称的类型
        /// 后续注入会使用PlugIns中的数据做注入
        /// </summary>
        public void Initialize()
        {
            var map = this.GetPathMap;

            if (map == null || map.Count <= 0)
                return;
            foreach (string s in map.Keys)
            {
                // Only the map value, taken as an assembly name, is used; the key plays no part,
                // and the stored name comes from the attribute.
                var plugInName = map[s].ToString();
                var type = getPlugInStartupModule(plugInName);

                if (type == null)
                    continue;

                var plugStartAttribute = type.GetCustomAttribute<PlugInStartupAttribute>();

                if (plugStartAttribute == null)
                    continue;

                var startUpModel = new StartUpModel()
                {
                    PlugInName = plugStartAttribute.PlugInStartupName,
                    PlugInType = type
                };
                // Both delegates return the new model, so assemblies whose attributes share a name
                // collapse to one entry, and whichever the Hashtable enumerates last wins.
                this.PlugIns.AddOrUpdate(plugStartAttribute.PlugInStartupName, (k) => { return startUpModel; }, (k, v) => { return startUpModel; });


            }

        }

        #region 插件运行时加入/卸载
        /// <summary>
        /// Loads the assembly by name and installs its module immediately, returning the
        /// attribute's plugin name, or an empty string when no module type or attribute is found;
        /// the module is not added to PlugIns, so Dispose will not uninstall it.
        /// </summary>
        public string RunTimeAddModule(string assemblyValue)
        {

            var type = this.getPlugInStartupModule(assemblyValue);
            if (type == null)
                return "";
            var plugStartAttribute = type.GetCustomAttribute<PlugInStartupAttribute>();
            if (plugStartAttribute == null)
                return "";
            var plugInModule = Activator.CreateInstance(type) as PlugInModule;

            var plugConfiguration = new PlugInModuleConfiguration(this.IocManager, plugStartAttribute.PlugInStartupName);
            plugInModule.Install(plugConfiguration);

            return plugStartAttribute.PlugInStartupName;
        }


        /// <summary>
        /// Same as RunTimeAddModule, but the assembly is loaded from a file path, and a missing
        /// file also yields an empty string.
        /// </summary>
        public string RunTimeAddModuleByPath(string path)
        {
            var type = this.getPlugInStartupModuleByPath(path);
            if (type == null)
                return "";
            var plugStartAttribute = type.GetCustomAttribute<PlugInStartupAttribute>();
            if (plugStartAttribute == null)
                return "";
            var plugInModule = Activator.CreateInstance(type) as PlugInModule;

            var plugConfiguration = new PlugInModuleConfiguration(this.IocManager, plugStartAttribute.PlugInStartupName);
            plugInModule.Install(plugConfiguration);

            return plugStartAttribute.PlugInStartupName;
        }
        /// <summary>
        /// Resolves the module type from the file again, runs UnInstall on a new instance, and only
        /// after that asks ResourceUtils to unload the assembly at that path.
        /// </summary>
        public void RunTimeDisposeModule(string path)
        {
            var type = this.getPlugInStartupModuleByPath(path);
            if (type == null)
                return;
            var plugStartAttribute = type.GetCustomAttribute<PlugInStartupAttribute>();
            if (plugStartAttribute == null)
                return;
            var plugInModule = Activator.CreateInstance(type) as PlugInModule;

            var plugConfiguration = new PlugInModuleConfiguration(this.IocManager, plugStartAttribute.PlugInStartupName);
            plugInModule.UnInstall(plugConfiguration);
            ResourceUtils.UnLoadExtendAssemblyByPath(path);


        }


        /// <summary>
        /// 根据程序集名称 反射 继承PlugInModule 并且具有PlugInStartupAttribute特性的类型
        /// </summary>
        /// <param name="assemblyValue"></param>
        /// <returns></returns>
        private Type getPlugInStartupModule(string assemblyValue)
        {
            // Any exception, such as a ReflectionTypeLoadException from GetTypes, is logged and
            // turned into null, so callers skip the assembly instead of failing.
            try
            {
                var assembly = ResourceUtils.GetAssembly(assemblyValue);
                if (assembly == null)
                    return null;

                // Only the first matching type is used; further module classes in the same
                // assembly are ignored.
                var type = assembly
                .GetTypes().Where(type =>
                this.IsAppPlugInModule(type)
                )?.FirstOrDefault();

                return type;
            }
            catch (Exception ex)
            {
                Log.Error($"PlugInModuleManager.Initialize()加载应用程序集失败!应用程序集名称：{assemblyValue}", ex);
                return null;
            }
        }


        private Type getPlugInStartupModuleByPath(string path)
        {
            try
            {
                if (!File.Exists(path))
                    return null;

                var assembly = ResourceUtils.LoadExtendAssemblyByPath(path);
                if (assembly == null)
                    return null;




                var type = assembly
                .GetTypes().Where(type =>
                this.IsAppPlugInModule(type)
                )?.FirstOrDefault();

                return type;
            }
            catch (Exception ex)
            {
                Log.Error($"PlugInModuleManager.Initialize()加载应用程序集失败!应用程序集路径：{path}", ex);
                return null;
            }
        }
        #endregion


        /// <summary>
        /// 实现对插件模块安装
        /// </summary>
        public void Install()
        {
            // Each module is installed with a configuration named after its PlugIns key, which
            // equals the attribute name stored by Initialize.
            if (this.PlugIns == null || this.PlugIns.Count <= 0)
                return;
            foreach (var item in this.PlugIns)
            {
                var plugInitialize = new PlugInModuleConfiguration(this.IocManager, item.Key);

                var plugInModule = Activator.CreateInstance(item.Value.PlugInType) as PlugInModule;
                plugInModule.Install(plugInitialize);

            }
        }

        public void Dispose()
        {
            if (this.PlugIns == null || this.PlugIns.Count <= 0)
                return;
            // UnInstall runs on a new instance, not the one Install created, so a module cannot
            // rely on instance state kept from Install.
            foreach (var item in this.PlugIns)
            {
                var plugInitialize = new PlugInModuleConfiguration(this.IocManager, item.Key);

                var plugInModule = Activator.CreateInstance(item.Value.PlugInType) as PlugInModule;
                plugInModule.UnInstall(plugInitialize);

            }


            // After clearing, a second Dispose or Install does nothing until Initialize runs
            // again.
            this.PlugIns.Clear();
        }

        /// <summary>
        /// 设置实现程序集必须为类
        /// 非泛型
        /// 非抽象类
        /// 配置具有正确的插件模块特性
        /// 
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private bool IsAppPlugInModule(Type type)
        {
            var typeInfo = type.GetTypeInfo();

            // The attribute check passes inherit as true, so a class whose base carries
            // PlugInStartupAttribute also qualifies.
            return
                 type.IsDefined(typeof(PlugInStartupAttribute), true) &&
                typeInfo.IsClass &&
                !typeInfo.IsAbstract &&
                !typeInfo.IsGenericType &&
                typeof(PlugInModule).IsAssignableFrom(type);
        }

        #region 插件配置属性
        public Hashtable GetPathMap
        {
            get
            {

                // PathMap is read from the web configuration section on every access rather than
                // cached.
                return GalbeniaWebSection.ApplicationSettings.PathMap;
            }
        }
        #endregion
    }
}
