/*
 * Checks that exception messages and GalbeniaWebApp.Lang lookups are localized through the
 * registered factory. The test first builds a LangRes assembly holding one embedded resource and
 * places it in the output folder, which the site's bin links to. Lookups then run in a fresh site
 * domain before and after the factory is registered.
 */
using System.CodeDom.Compiler;
using System.IO;
using System.Resources;
using Galbenia.Dependency;
using Galbenia.Web;
using Galbenia.Web.Localization;
using Microsoft.CSharp;
using Xunit;

namespace Web.Tests.Core
{
    [Collection("Web.Core")]
    public class LocalizationTests
    {
        [Fact]
        public void MessagesAreLocalizedThroughTheRegisteredFactory()
        {
            // The file name becomes the embedded resource name, so it matches BaseName
            // LangRes.Language.
            string resources = Path.Combine(Path.GetTempPath(), "LangRes.Language.resources");
            using (var writer = new ResourceWriter(resources))
            {
                writer.AddResource("参数名称", "Parameter {0}");
            }
            var options = new CompilerParameters(new string[0], Path.Combine(IsolatedDomain.BinDir, "LangRes.dll"));
            options.EmbeddedResources.Add(resources);
            // The compiled class is only there so an assembly exists to carry the resource.
            Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(options, "namespace LangRes { class Marker { } }").Errors.HasErrors);
            // The resource now lives inside LangRes.dll, so the temporary file is no longer
            // needed.
            File.Delete(resources);

            string[] result = IsolatedDomain.Run(null, () =>
            {
                // Built before any factory is registered, so the message uses the default
                // key-and-argument text.
                string beforeFactory = new ArgsException("缺少必要的参数", "PagerArgs").Message;
                IocManager.Instance.UseGalbeniaLocalizationFactory();
                var location = new LocalizetionOptions { BaseName = "LangRes.Language", Location = "LangRes" };
                // The factory name Galbenia.Web finds the resource and formats {0} with the
                // argument. A key with no entry comes back unchanged. An unknown factory name
                // falls back to the default text.
                IsolatedDomain.Report(beforeFactory, GalbeniaWebApp.Lang("Galbenia.Web", location)["参数名称", "PagerArgs"],
                    GalbeniaWebApp.Lang("Galbenia.Web", location)["未翻译"], GalbeniaWebApp.Lang("NoSuchFactory", location)["参数名称", "x"]);
            });
            Assert.Equal(new[] { "缺少必要的参数,参数名称：PagerArgs", "Parameter PagerArgs", "未翻译", "参数名称：x" }, result);
        }
    }
}
