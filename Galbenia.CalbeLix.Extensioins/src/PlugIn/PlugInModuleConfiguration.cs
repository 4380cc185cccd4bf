/*
 * Carries the plugin name and the IoC manager to a module's Install or UnInstall; the constructor
 * sets both once.
 */
using Galbenia.Dependency;

namespace Galbenia.CalbeLix.Extensioins.PlugIn
{
    public class PlugInModuleConfiguration : IPlugInModuleConfiguration
    {
        public PlugInModuleConfiguration(IIocManager ioc, string plugName)
        {
            PlugName = plugName;
            Ioc = ioc;
        }

        public string PlugName { get; private set; }

        public IIocManager Ioc { get; }
    }
}
