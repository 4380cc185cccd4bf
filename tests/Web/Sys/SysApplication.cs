using System;
using Galbenia.Dependency;
using Galbenia.Web;
using Galbenia.Web.Api;
using Galbenia.Web.ApplicationConfig;
using Galbenia.Web.Printer;
using Galbenia.Web.WebForms;

namespace Web.Tests.Sys
{
    /// <summary>The test site's Global.asax class: starts the framework as web/Global.asax does, then hands in the test's services.</summary>
    public class SysApplication : GalbeniaApplication
    {
        protected override void Application_Start(object sender, EventArgs e)
        {
            base.Application_Start(sender, e);
            GalbeniaConfig.InitConfig();
            PrinterSettings.RereshPrinterConfig();
            IIocManager ioc = IocManager.Instance;
            ioc.AddGalbeniaWeb();
            ioc.UseGalbeniaLocalizationFactory();
            // the open API methods the application offers, under their upper-case names
            ioc.Register<IOpenApi>("ORDER.ADD", typeof(OrderAddApi));
        }
    }
}
