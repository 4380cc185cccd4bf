using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Web.Hosting;
using Microsoft.CSharp;

namespace Web.Tests.Core
{
    /// <summary>
    /// Runs a test body in a fresh ASP.NET application domain (as the web host makes it) over a site
    /// folder the test writes: its web.config and settings/ are the test's own, bin/ links to the test
    /// output. The static state of the framework (section, settings, container) starts empty each time.
    /// </summary>
    internal class IsolatedDomain : MarshalByRefObject
    {
        /// <summary>The test output folder (in the test domain; a site's bin/ links to it).</summary>
        internal static string BinDir => AppDomain.CurrentDomain.BaseDirectory;

        internal static string[] Run(string galbeniaSection, CrossAppDomainDelegate body, Action<string> prepareSite = null)
        {
            string site = Path.Combine(Path.GetTempPath(), "web-core-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(site);
            File.WriteAllText(Path.Combine(site, "web.config"), "<?xml version=\"1.0\"?><configuration><configSections>"
                + "<section name=\"galbenia.web\" type=\"Galbenia.Web.Configuration.GalbeniaWebSection, Galbenia.Web\"/></configSections>"
                + (galbeniaSection ?? "") + "</configuration>");
            Shell("ln", "-s", BinDir, Path.Combine(site, "bin"));
            prepareSite?.Invoke(site);
            var host = (IsolatedDomain)ApplicationHost.CreateApplicationHost(typeof(IsolatedDomain), "/", site);
            try
            {
                return host.Invoke(body);
            }
            finally
            {
                AppDomain.Unload(host.Domain);
                // rm does not follow the bin link into the test output
                Shell("rm", "-rf", site);
            }
        }

        private static void Shell(string command, params string[] args)
        {
            using (Process process = Process.Start(command, string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\""))))
            {
                process.WaitForExit();
            }
        }

        public AppDomain Domain => AppDomain.CurrentDomain;

        public string[] Invoke(CrossAppDomainDelegate body)
        {
            body();
            return (string[])AppDomain.CurrentDomain.GetData("result");
        }

        /// <summary>Called inside the test domain to hand values back.</summary>
        internal static void Report(params object[] values)
        {
            AppDomain.CurrentDomain.SetData("result", Array.ConvertAll(values, v => Convert.ToString(v)));
        }

        /// <summary>
        /// Compiles a plug-in assembly: a PlugInModule with [PlugInStartup(plugInName)] whose Initialize
        /// stores the plug-in name it is given as domain data "Initialized." + plugInName, and whose menu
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
    protected override void Initialize(IPlugInModuleConfiguration plugConfiguration) {
      AppDomain.CurrentDomain.SetData(""Initialized." + plugInName + @""", plugConfiguration.PlugName);
    }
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
