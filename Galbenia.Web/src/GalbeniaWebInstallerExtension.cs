using Galbenia.Dependency;
using Galbenia.Web.Api;
using Galbenia.Web.Caches;
using Galbenia.Web.Caches.Configuration;
using Galbenia.Web.Localization;
using Galbenia.Web.MVC;
using Galbenia.Web.Script.UI;
using Galbenia.Web.UI.HtmlEditor;
using System.Web;

namespace Galbenia.Web
{
    public static class GalbeniaWebInstallerExtension
    {
        public static IIocManager InstallGalbeniaCacheService(this IIocManager ioc)
        {
            // RegisterIfNot keeps any earlier registration, so an application can substitute its
            // own implementation by registering it before this call.
            ioc.RegisterIfNot<ICachingConfiguration, CachingConfiguration>(DependencyLifeStyle.Singleton);
            ioc.RegisterIfNot<ICacheManager, CacheManager>(DependencyLifeStyle.Singleton);
            ioc.RegisterIfNot<IMemoryCacheManager, MemoryCacheManager>(DependencyLifeStyle.Singleton);

            // Must come after ICachingConfiguration is registered. The configure step resolves it
            // and silently does nothing if it is absent.
            ioc.GalbeniaCacheConfigureImp();
            return ioc;
        }


        public static IIocManager InstallGalbeniaWeb(this IIocManager ioc)
        {
            ioc.RegisterIfNot<IHtmlEditorUploader, HtmlEditorUploader>(DependencyLifeStyle.Singleton);
            ioc.RegisterIfNot<ILoginValidation, GalbeniaLoginChecker>(DependencyLifeStyle.Singleton);
            ioc.RegisterIfNot<IPanelConfigStoreProvider, PanelConfigJsonFileStore>(DependencyLifeStyle.Singleton);
            // ApiGateway's default for method names that no IOpenApi is registered under
            if (!ioc.IsRegistered("FXAPI.WEBMETHOD"))
            {
                ioc.Register<IOpenApi>("FXAPI.WEBMETHOD", typeof(WebMethodApi));
            }
            return ioc;
        }
        public static IIocManager UseGalbeniaLocalizationFactory(this IIocManager ioc)
        {
            ioc.RegisterIfNot<ILocalizetion, GalbeniaLocalizetion>(DependencyLifeStyle.Transient);
            ioc.RegisterIfNot<IStringLocalizerFactory, ResourceManagerStringLocalizerFactory>(DependencyLifeStyle.Singleton);
            ioc.RegisterIfNot<IUserLocalizationFactory, UserLocalizationFactory>(DependencyLifeStyle.Singleton);
            // Resolves the services registered just above, so both must be resolvable at this
            // point. The resource factory is registered under GalbeniaLocalizetion's
            // LocalizerFactoryName.
            App.GetServiceDefault<IUserLocalizationFactory>().Register(new GalbeniaLocalizetion().LocalizerFactoryName, App.GetServiceDefault<IStringLocalizerFactory>());
            return ioc;
        }
        /// <summary>
        /// Cache services are installed only when installCacheService is true. Localization is not
        /// included; UseGalbeniaLocalizationFactory must be called separately.
        /// </summary>
        public static IIocManager AddGalbeniaWeb(this IIocManager ioc, bool installCacheService = true)
        {
            ioc.InstallGalbeniaWeb();
            if (installCacheService)
            {
                ioc.InstallGalbeniaCacheService();
            }
            return ioc;
        }
    }
}
