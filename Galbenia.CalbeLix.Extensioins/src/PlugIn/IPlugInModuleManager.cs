/*
 * Contract for the plugin manager: Initialize discovers plugin types into PlugIns, Install then
 * installs them, Dispose uninstalls them, and the RunTime methods add or remove single modules
 * while running.
 */
using Galbenia.Dependency;
using System.Collections.Concurrent;

namespace Galbenia.CalbeLix.Extensioins.PlugIn
{
    public interface IPlugInModuleManager
    {
        IIocManager IocManager { get; }




        /// <summary>
        /// 初始化 而不是启动插件 
        /// 因为插件安装不受初始化限制
        /// 插件启动和注入实例通过 调用Install方法
        /// 
        /// </summary>
        void Initialize();

        /// <summary>
        /// 启动插件使用
        /// 
        /// </summary>
        void Install();

        void Dispose();

        string RunTimeAddModule(string assemblyValue);

        string RunTimeAddModuleByPath(string path);
        void RunTimeDisposeModule(string path);
        ConcurrentDictionary<string, StartUpModel> PlugIns { get; }




    }
}
