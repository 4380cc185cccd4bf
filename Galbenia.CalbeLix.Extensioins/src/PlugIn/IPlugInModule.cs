/*
 * Contract every plugin module implements: install and uninstall, each given that plugin's
 * configuration.
 */
namespace Galbenia.CalbeLix.Extensioins.PlugIn
{



    public interface IPlugInModule
    {
        /// <summary>
        /// 插件安装
        /// </summary>
        void Install(IPlugInModuleConfiguration plugConfiguration);

        /// <summary>
        /// 插件卸载
        /// </summary>
        void UnInstall(IPlugInModuleConfiguration plugConfiguration);

    }
}
