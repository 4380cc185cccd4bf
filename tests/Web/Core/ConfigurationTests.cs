using System.IO;
using System.Linq;
using System.Web.Configuration;
using Galbenia.Web.ApplicationConfig;
using Galbenia.Web.Configuration;
using Xunit;

namespace Web.Tests.Core
{
    [Collection("Web.Core")]
    public class ConfigurationTests
    {
        internal static string SettingsDir => Path.Combine(IsolatedDomain.BinDir, "settings");

        internal static void WriteSettings(string relativePath, string json)
        {
            string file = Path.Combine(SettingsDir, relativePath);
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
                var map = GalbeniaWebSection.ApplicationSettings.PathMap;
                var section = (GalbeniaWebSection)WebConfigurationManager.GetSection("galbenia.web");
                IsolatedDomain.Report(map["demo"], map["_Sys"], GalbeniaWebSection.ApplicationSettings.EnableCompression,
                    GalbeniaWebSection.ApplicationSettings.PagesAssembly, GalbeniaWebSection.ApplicationSettings.DefaultSkinName,
                    string.Join("|", GalbeniaWebSection.ApplicationSettings.AdditionalCssList),
                    GalbeniaWebSection.ApplicationSettings.AssemblyResourcePaths["Demo.Pages"], section.PanelStyles[0].CssClass);
            });
            Assert.Equal(new[] { "DemoPlugIn", "Galbenia.Web", "False", "Demo.Pages", "liquidSky", "a.css|b.css", "..\\Demo.Pages", "panel-blue" }, result);
        }

        [Fact]
        public void SettingsFilesAreMergedIncludingSubfolders()
        {
            WriteSettings("sys.json", "{\"SysConfig\":{\"CacheOptions\":{\"GalbeniaPagerExpireTime\":30},\"List\":[1,2]}}");
            WriteSettings(Path.Combine("printer", "printer.json"), "{\"SysConfig\":{\"PrinterConfig\":{\"DirectPrint\":true},\"List\":[3]}}");
            try
            {
                string[] result = IsolatedDomain.Run(null, () =>
                {
                    GalbeniaConfig.InitConfig();
                    IsolatedDomain.Report(GalbeniaConfig.GetConfig("SysConfig.CacheOptions.GalbeniaPagerExpireTime", 240),
                        GalbeniaConfig.GetConfig("SysConfig.PrinterConfig.DirectPrint", false),
                        string.Join(",", GalbeniaConfig.GetConfig<int[]>("SysConfig.List")),
                        GalbeniaConfig.GetConfig("SysConfig.PrinterConfig.PrintProductName", "none"));
                });
                Assert.Equal(new[] { "30", "True", "3", "none" }, result);
            }
            finally
            {
                Directory.Delete(SettingsDir, true);
            }
        }
    }
}
