using Galbenia.Dependency;
using Galbenia.CalbeLix.Extensioins.Menus;

namespace Galbenia.CalbeLix.Extensioins.PlugIn
{


    /// <summary>
    /// Base for plugin modules. Install runs Initialize, then registers the type returned by Menu under the plugin name;
    /// UnInstall does nothing unless a subclass overrides it.
    /// </summary>
    public abstract class PlugInModule : IPlugInModule
    {
        #region 插件安装/卸载

        //初始化
        protected abstract void Initialize(IPlugInModuleConfiguration plugConfiguration);

        //菜单
        protected abstract System.Type Menu();

        /// <summary>
        /// 插件安装
        /// </summary>
        /// <param name="plugConfiguration"></param>
        public virtual void Install(IPlugInModuleConfiguration plugConfiguration)
        {
            Initialize(plugConfiguration);
            registerMenu(plugConfiguration);

        }

        /// <summary>
        /// 插件卸载
        /// </summary>
        /// <param name="plugConfiguration"></param>
        public virtual void UnInstall(IPlugInModuleConfiguration plugConfiguration)
        {
        }

        /// <summary>
        /// 注入插件菜单
        /// </summary>
        /// <param name="plugConfiguration"></param>
        private void registerMenu(IPlugInModuleConfiguration plugConfiguration)
        {
            // Menu returning null means the plugin has no menu, so nothing is registered.
            System.Type menu = this.Menu();
            if (menu == null)
            {
                return;
            }
            try
            {
                // Keyed by PlugName and transient, so each resolve builds a new menu. Any
                // exception from registration is caught and Install still completes.
                IocManager.Instance.Register<IPlugInMenus>(plugConfiguration.PlugName, menu, DependencyLifeStyle.Transient);
            }
            catch { }
        }

        #endregion

    }
}
