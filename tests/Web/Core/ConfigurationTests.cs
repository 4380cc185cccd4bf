/*
 * Checks how configuration is read inside a fresh site domain. One case parses a galbenia.web
 * section written into the site's web.config; the other merges JSON files dropped under the site's
 * settings folder. WriteSettings is the helper both this class and the caching tests use to place
 * those files before the domain starts.
 */
using System.IO;
using System.Web.Configuration;
using Galbenia.Web.ApplicationConfig;
using Galbenia.Web.Configuration;
using Xunit;

namespace Web.Tests.Core
{
    [Collection("Web.Core")]
    public class ConfigurationTests
    {
        /// <summary>
        /// Creates any subfolders in relativePath first, so nested files such as
        /// printer/printer.json can be written.
        /// </summary>
        internal static void WriteSettings(string site, string relativePath, string json)
        {
            string file = Path.Combine(site, "settings", relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, json);
        }

        [Fact]
        public void GalbeniaWebSectionIsRead()
        {
            string[] result = IsolatedDomain.Run("<galbenia.web><resourceHandler enableCompression=\"false\"/>"
                + "<pages assembly=\"Demo.Pages\" css=\"a.css,,b.css\"/>"
                + "<assemblies><add assembly=\"Demo.Pages\" resourcePath=\"..\\Demo.Pages\"/></assemblies>"
                + "<pathMap><add name=\"/demo\" assembly=\"DemoPlugIn\"/><add name=\"_Sys\" assembly=\"Other\"/></pathMap>"
                + "<panelStyles><add name=\"blue\" cssClass=\"panel-blue\"/></panelStyles></galbenia.web>", () =>
            {
                // The pathMap key /demo is read back under demo.
                var map = GalbeniaWebSection.ApplicationSettings.PathMap;
                var section = (GalbeniaWebSection)WebConfigurationManager.GetSection("galbenia.web");
                IsolatedDomain.Report(map["demo"], map["_Sys"], GalbeniaWebSection.ApplicationSettings.EnableCompression,
                    GalbeniaWebSection.ApplicationSettings.PagesAssembly, GalbeniaWebSection.ApplicationSettings.DefaultSkinName,
                    string.Join("|", GalbeniaWebSection.ApplicationSettings.AdditionalCssList),
                    GalbeniaWebSection.ApplicationSettings.AssemblyResourcePaths["Demo.Pages"], section.PanelStyles[0].CssClass);
            });
            // _Sys resolves to Galbenia.Web even though the section maps it to Other. The empty
            // entry in a.css,,b.css is dropped, and the skin name, never set, falls back to
            // liquidSky.
            Assert.Equal(new[] { "DemoPlugIn", "Galbenia.Web", "False", "Demo.Pages", "liquidSky", "a.css|b.css", "..\\Demo.Pages", "panel-blue" }, result);
        }

        [Fact]
        public void SettingsFilesAreMergedIncludingSubfolders()
        {
            string[] result = IsolatedDomain.Run(null, () =>
            {
                GalbeniaConfig.InitConfig();
                // The second argument of each GetConfig call is the fallback used when the path is
                // missing. PrintProductName appears in no file, so it returns none.
                IsolatedDomain.Report(GalbeniaConfig.GetConfig("SysConfig.CacheOptions.GalbeniaPagerExpireTime", 240),
                    GalbeniaConfig.GetConfig("SysConfig.PrinterConfig.DirectPrint", false),
                    GalbeniaConfig.GetConfig("SysConfig.PrinterConfig.PrintProductName", "none"));
            }, site =>
            {
                WriteSettings(site, "sys.json", "{\"SysConfig\":{\"CacheOptions\":{\"GalbeniaPagerExpireTime\":30}}}");
                // Sits in a subfolder, so its DirectPrint value shows that subfolders are read and
                // merged with sys.json.
                WriteSettings(site, Path.Combine("printer", "printer.json"), "{\"SysConfig\":{\"PrinterConfig\":{\"DirectPrint\":true}}}");
            });
            Assert.Equal(new[] { "30", "True", "none" }, result);
        }
    }
}
