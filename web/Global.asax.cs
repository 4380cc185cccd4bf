using System;
using Galbenia.CalbeLix.Extensioins.PlugIn;
using Galbenia.Dependency;
using Galbenia.Web;
using Galbenia.Web.ApplicationConfig;
using Galbenia.Web.Common;
using Galbenia.Web.Printer;
using Galbenia.Web.WebForms;

namespace Galbenia.WebHost
{
    /// <summary>The start of the web back end: builds the container and sets the framework going.</summary>
    public class Global : GalbeniaApplication
    {
        private static PlugInModuleManager plugInModuleManager;

        protected override void Application_Start(object sender, EventArgs e)
        {
            base.Application_Start(sender, e);
            GalbeniaConfig.InitConfig();
            PrinterSettings.RereshPrinterConfig();
            var ioc = IocManager.Instance;
            ioc.AddGalbeniaWeb();
            ioc.UseGalbeniaLocalizationFactory();
            // The pager data cache (HttpCacheDataSourceProvider) has an internal constructor: SessionCacheManager makes it itself.
            plugInModuleManager = new PlugInModuleManager(IocManager.Instance);
            plugInModuleManager.Initialize();
            plugInModuleManager.Install();
        }

        protected override void Application_Error(object sender, EventArgs e)
        {
            WebUtils.LogApplicationError();
        }

        protected override void Application_End(object sender, EventArgs e)
        {
            plugInModuleManager?.Dispose();
            base.Application_End(sender, e);
        }
    }
}
