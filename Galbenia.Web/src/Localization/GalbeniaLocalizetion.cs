/*
 * Looks up localized text in embedded .resources files. GalbeniaLocalizetion names the framework's
 * own factory and resource base. ResourceManagerStringLocalizerFactory builds localizers over
 * cached ResourceManagers. UserLocalizationFactory maps factory names to factories and, from the
 * options, chooses the type-based or the name-based Create. When a lookup finds nothing, it
 * returns the name that was asked for.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Galbenia.Caches;
using Galbenia.Web.Localization;

namespace Galbenia.Web.MVC
{
    /// <summary>
    /// 框架自身的本地化资源
    /// </summary>
    public class GalbeniaLocalizetion : ILocalizetion
    {
        public string LocalizerFactoryName
        {
            // The name under which the framework's factory is registered and found in
            // UserLocalizationFactory.
            get { return "Galbenia.Web"; }
        }

        public LocalizetionOptions Options
        {
            // Each read gives a new options object with no Culture, so lookups follow
            // CurrentUICulture.
            get { return new LocalizetionOptions { BaseName = "Galbenia.Web.Resources.Language", Location = "Galbenia.Web" }; }
        }
    }

    /// <summary>
    /// 基于ResourceManager(.resources嵌入资源)的本地化工厂
    /// </summary>
    public class ResourceManagerStringLocalizerFactory : IStringLocalizerFactory
    {
        /// <summary>
        /// Holds one ResourceManager per resource source, shared by every localizer created for
        /// that source.
        /// </summary>
        private readonly ConcurrentDictionary<string, ResourceManager> resourceManagers = new ConcurrentDictionary<string, ResourceManager>();

        public IStringLocalizer Create(Type resourceSource, CultureOptions options)
        {
            // The key is the type's assembly-qualified name, so types with the same name from
            // different assemblies get separate managers.
            return new ResourceManagerStringLocalizer(resourceManagers.GetOrAdd(resourceSource.AssemblyQualifiedName, k => new ResourceManager(resourceSource)), options);
        }

        /// <summary>
        /// location为资源所在程序集名称
        /// </summary>
        public IStringLocalizer Create(string baseName, string location, CultureOptions options)
        {
            // The key is "baseName,location", and the assembly is loaded by its name only while
            // that key is missing from the cache.
            return new ResourceManagerStringLocalizer(resourceManagers.GetOrAdd(baseName + "," + location, k => new ResourceManager(baseName, Assembly.Load(location))), options);
        }

        private class ResourceManagerStringLocalizer : IStringLocalizer
        {
            private readonly ResourceManager resourceManager;
            private readonly CultureInfo culture;

            public ResourceManagerStringLocalizer(ResourceManager resourceManager, CultureOptions options)
            {
                this.resourceManager = resourceManager;
                // Null options or a null Culture leave culture null, so each lookup uses the
                // thread's CurrentUICulture at that moment.
                culture = options == null ? null : options.Culture;
            }

            public string this[string name]
            {
                get
                {
                    try
                    {
                        // A missing key gives back the name itself: this["Save"] with no such
                        // entry returns "Save".
                        return resourceManager.GetString(name, culture ?? CultureInfo.CurrentUICulture) ?? name;
                    }
                    catch (MissingManifestResourceException)
                    {
                        // If the assembly holds no resources under the base name, the lookup also
                        // falls back to the name.
                        return name;
                    }
                }
            }

            public string this[string name, params object[] arguments]
            {
                get { return LocalizationExtensions.Format(this[name], arguments); }
            }
        }
    }

    /// <summary>
    /// 按名称登记本地化工厂，按名称创建本地化对象；未登记的名称得到NullStringLocalizer
    /// </summary>
    public class UserLocalizationFactory : IUserLocalizationFactory
    {
        private readonly ConcurrentDictionary<string, IStringLocalizerFactory> factories = new ConcurrentDictionary<string, IStringLocalizerFactory>();

        public IStringLocalizerFactory Register(string stringLocalizerFactory, IStringLocalizerFactory factory)
        {
            // A later registration under the same name replaces the earlier one.
            factories[stringLocalizerFactory] = factory;
            return factory;
        }

        public IStringLocalizer Create(string stringLocalizerFactory, LocalizetionOptions location)
        {
            IStringLocalizerFactory factory;
            if (!factories.TryGetValue(stringLocalizerFactory, out factory))
            {
                return new NullStringLocalizer();
            }
            // ResourceSource wins over BaseName and Location. The options are also passed as
            // CultureOptions, so their Culture applies.
            return location.ResourceSource != null ? factory.Create(location.ResourceSource, location) : factory.Create(location.BaseName, location.Location, location);
        }

        public IStringLocalizer Create(ILocalizetion localizetion)
        {
            return Create(localizetion.LocalizerFactoryName, localizetion.Options);
        }
    }
}
