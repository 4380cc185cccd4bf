/*
 * Configuration handed to a plugin module, exposing the plugin's name.
 */
using Galbenia.Dependency;

namespace Galbenia.CalbeLix.Extensioins.PlugIn
{
    public interface IPlugInModuleConfiguration
    {
        /// <summary>
        /// 插件模块名称
        /// </summary>
        string PlugName { get; }
    }
}
