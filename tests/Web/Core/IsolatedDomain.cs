using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;

namespace Web.Tests.Core
{
    /// <summary>
    /// Runs a test body in a fresh AppDomain whose configuration file the test writes, so the static
    /// state of the framework (configuration section, settings, container) starts empty each time.
    /// </summary>
    internal static class IsolatedDomain
    {
        internal static string BinDir => AppDomain.CurrentDomain.BaseDirectory;

        internal static string[] Run(string galbeniaSection, CrossAppDomainDelegate body)
        {
            string configFile = Path.Combine(Path.GetTempPath(), "web-core-" + Guid.NewGuid().ToString("N") + ".config");
            File.WriteAllText(configFile, "<?xml version=\"1.0\"?><configuration><configSections>"
                + "<section name=\"galbenia.web\" type=\"Galbenia.Web.Configuration.GalbeniaWebSection, Galbenia.Web\"/></configSections>"
                + (galbeniaSection ?? "") + "</configuration>");
            var setup = new AppDomainSetup { ApplicationBase = BinDir, ConfigurationFile = configFile, PrivateBinPath = "plugins" };
            AppDomain domain = AppDomain.CreateDomain("web-core-test", null, setup);
            try
            {
                domain.DoCallBack(body);
                return (string[])domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
                File.Delete(configFile);
            }
        }

        /// <summary>Called inside the test domain to hand values back.</summary>
        internal static void Report(params object[] values)
        {
            AppDomain.CurrentDomain.SetData("result", Array.ConvertAll(values, v => Convert.ToString(v)));
        }

        /// <summary>
        /// Compiles a plug-in assembly: a PlugInModule with [PlugInStartup(plugInName)] whose menu
        /// keeps the rows of a menu table that hang under the root ID.
        /// </summary>
        internal static string BuildPlugIn(string assemblyName, string plugInName, string folder)
        {
            Directory.CreateDirectory(folder);
            string dll = Path.Combine(folder, assemblyName + ".dll");
            string source = @"using System; using System.Collections.Generic; using System.Data;
using Galbenia.CalbeLix.Extensioins.Menus; using Galbenia.CalbeLix.Extensioins.PlugIn;
namespace " + assemblyName + @" {
  [PlugInStartup(""" + plugInName + @""")]
  public class Module : PlugInModule {
    protected override void Initialize(IPlugInModuleConfiguration plugConfiguration) { }
    protected override Type Menu() { return typeof(Menus); }
  }
  public class Menus : IPlugInMenus {
    public DataTable GetData(DataTable dt, int rootID, IDictionary<string, object> settings) {
      DataTable result = dt.Clone();
      foreach (DataRow row in dt.Select(""ParentID = "" + rootID)) result.ImportRow(row);
      return result;
    }
    public string PlugInMenuName() { return """ + plugInName + @"""; }
  }
}";
            var options = new CompilerParameters(new[] { "System.dll", "System.Data.dll", "System.Xml.dll", Path.Combine(BinDir, "Galbenia.CalbeLix.Extensioins.dll") }, dll);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, source);
            if (results.Errors.HasErrors)
            {
                throw new InvalidOperationException(results.Errors[0].ToString());
            }
            return dll;
        }
    }
}
