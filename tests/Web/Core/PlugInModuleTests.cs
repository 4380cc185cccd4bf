/*
 * Checks how plug-in modules are found and run. Plug-ins come from the pathMap, from an assembly
 * name at run time, or from a file path. The constructor compiles two plug-in assemblies into the
 * output folder before each test, and the by-path plug-in is compiled into the site folder before
 * the domain starts. Each module registers an IPlugInMenus under its plug-in name, and MenuRows
 * resolves that registration to prove the module is installed.
 */
using System;
using System.Data;
using System.IO;
using Galbenia.CalbeLix.Extensioins.Menus;
using Galbenia.CalbeLix.Extensioins.PlugIn;
using Galbenia.Dependency;
using Xunit;

namespace Web.Tests.Core
{
    [Collection("Web.Core")]
    public class PlugInModuleTests
    {
        /// <summary>Inside the site domain: the plug-in that BuildByPathPlugIn puts under the site's extends/ folder.</summary>
        private static string ByPathDll => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "extends", "PathPlugIn", "PathPlugIn.dll");

        /// <summary>
        /// Passed to Run as prepareSite, so the DLL exists under the site before the domain starts.
        /// </summary>
        private static void BuildByPathPlugIn(string site)
        {
            IsolatedDomain.BuildPlugIn("PathPlugIn", "ByPath", Path.Combine(site, "extends", "PathPlugIn"));
        }

        /// <summary>
        /// xUnit builds the class once per test, so both DLLs are rebuilt before each test.
        /// </summary>
        public PlugInModuleTests()
        {
            IsolatedDomain.BuildPlugIn("DemoPlugIn", "Demo", IsolatedDomain.BinDir);
            IsolatedDomain.BuildPlugIn("RunTimePlugIn", "RunTime", IsolatedDomain.BinDir);
        }

        /// <summary>
        /// Rows 2 and 3 hang under ID 1; row 4 hangs under 2. A menu filtered on root 1 therefore
        /// keeps 2 rows.
        /// </summary>
        private static DataTable MenuTable()
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("ParentID", typeof(int));
            table.Rows.Add(1, 0);
            table.Rows.Add(2, 1);
            table.Rows.Add(3, 1);
            table.Rows.Add(4, 2);
            return table;
        }

        private static int MenuRows(string plugInName)
        {
            return IocManager.Instance.Resolve<IPlugInMenus>(plugInName).GetData(MenuTable(), 1, null).Rows.Count;
        }

        [Fact]
        public void ModulesFromPathMapAndAtRunTimeRegisterTheirMenus()
        {
            string[] result = IsolatedDomain.Run("<galbenia.web><pathMap><add name=\"/demo\" assembly=\"DemoPlugIn\"/></pathMap></galbenia.web>", () =>
            {
                var manager = new PlugInModuleManager(IocManager.Instance);
                manager.Initialize();
                string found = string.Join(",", manager.PlugIns.Keys);
                // Install registers the menus that MenuRows resolves by plug-in name.
                manager.Install();
                int demoRows = MenuRows("Demo");
                manager.Dispose();
                // Dispose empties PlugIns, which reads 0.
                int afterDispose = manager.PlugIns.Count;
                // Returns the name of the loaded plug-in.
                string runTime = manager.RunTimeAddModule("RunTimePlugIn");
                int runTimeRows = MenuRows("RunTime");
                string byPath = manager.RunTimeAddModuleByPath(ByPathDll);
                int byPathRows = MenuRows("ByPath");
                // Unloads the module loaded from that path once its menu has been checked.
                manager.RunTimeDisposeModule(ByPathDll);
                IsolatedDomain.Report(found, demoRows, afterDispose, runTime, runTimeRows, byPath, byPathRows,
                    AppDomain.CurrentDomain.GetData("Initialized.Demo"), AppDomain.CurrentDomain.GetData("Initialized.RunTime"));
            }, BuildByPathPlugIn);
            Assert.Equal(new[] { "Demo", "2", "0", "RunTime", "2", "ByPath", "2", "Demo", "RunTime" }, result);
        }

        [Fact]
        public void AssembliesThatFailToLoadOrHoldNoModuleAreSkipped()
        {
            string[] result = IsolatedDomain.Run("<galbenia.web><pathMap><add name=\"/missing\" assembly=\"NoSuchPlugIn\"/>"
                + "<add name=\"/demo\" assembly=\"DemoPlugIn\"/></pathMap></galbenia.web>", () =>
            {
                var manager = new PlugInModuleManager(IocManager.Instance);
                manager.Initialize();
                // A missing assembly, an assembly with no module and a missing path each return
                // null or empty. Report turns both into empty strings, and the missing pathMap
                // entry is skipped without error.
                IsolatedDomain.Report(string.Join(",", manager.PlugIns.Keys), manager.RunTimeAddModule("NoSuchPlugIn"),
                    manager.RunTimeAddModule("Galbenia.Web"), manager.RunTimeAddModuleByPath(ByPathDll + ".missing"));
            });
            Assert.Equal(new[] { "Demo", "", "", "" }, result);
        }
    }
}
