/*
 * Runs the jobs of the BelriRel set-up tool in a temporary folder used as the program folder. The
 * constructor creates that folder with its SystemConfig and DB subfolders and points
 * PublicClass.RunAddress at it, and Dispose deletes it. Each test drives the static helpers
 * PublicXML, WindowHelper, InstallData, VirtualDirectoryHelper and I18N, or creates a view model
 * on a UiThread and polls it with WaitFor. Settings files are written as the database page writes
 * them, with connection values encrypted by DESEncrypt under SaveKey, and Start runs the start-up
 * sequence until it reaches the database page or fails for want of WPF.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BelriRel.Command;
using BelriRel.Model;
using BelriRel.ViewModel;
using DBUtility;
using RALMEVELServer.Core.Common;
using RALMEVELServer.Core.Helper;
using Xunit;

// PublicClass, WindowHelper and the config file are shared state: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelriRel.Tests
{
    /// <summary>The jobs of the set-up tool that run without WPF and without SQL Server.</summary>
    public class BelriRelJobTests : IDisposable
    {
        /// <summary>The key PageDBConfigViewModel.Save encrypts the connection values with.</summary>
        private const string SaveKey = "CONFIG_KEY_PLACEHOLDER";
        /// <summary>
        /// The folder name carries a new GUID, and xUnit creates a new instance for each test, so
        /// no test sees another test's files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "belrirel-tests-" + Guid.NewGuid().ToString("N"));
        private readonly DESEncrypt des = new DESEncrypt();

        public BelriRelJobTests()
        {
            // SystemConfig receives the settings files and DB receives the SQLite file of virtual
            // directories, together with their seed copies.
            Directory.CreateDirectory(Path.Combine(folder, "SystemConfig"));
            Directory.CreateDirectory(Path.Combine(folder, "DB"));
            // as App.OnStartup sets it from AppDomain.BaseDirectory, which ends with a separator
            PublicClass.RunAddress = folder + Path.DirectorySeparatorChar;
        }

        public void Dispose()
        {
            // The delete is recursive, so it also removes the folders and files that the start
            // sequence unpacked or copied.
            Directory.Delete(folder, true);
        }

        private string SettingsXml(string serverIp, string sqlUser, string sqlPwd, string ports)
        {
            // The values are inserted into the XML exactly as given; ifopt is always true and
            // Edition always empty, and only a SqlSource section is written, with no other
            // section.
            return "<DataCfg><SqlSource><ServerIp>" + serverIp + "</ServerIp><SqlUser>" + sqlUser + "</SqlUser><SqlPwd>" + sqlPwd
                + "</SqlPwd><Edition></Edition><Ports>" + ports + "</Ports><ifopt>true</ifopt></SqlSource></DataCfg>";
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls up to 300 times with a 100 ms pause between checks, about 30 seconds in all,
            // and then asserts the condition once more, so a condition that never holds fails the
            // test.
            for (int i = 0; i < 300 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(condition());
        }

        [Fact]
        public void SettingsFileKeepsTheConnectionValuesEncrypted()
        {
            // Starts from a settings file with empty connection values; only Ports has a value.
            File.WriteAllText(Path.Combine(folder, "SystemConfig", "DataCfgXml.DB"), SettingsXml("", "", "", "6868"));

            // as PageDBConfigViewModel.Save and WindowSettingViewModel.OnOk write them
            PublicXML.UpdateXml("ServerIp", des.MD5Encrypt("127.0.0.1", SaveKey), "SqlSource");
            PublicXML.UpdateXml("SqlPwd", des.MD5Encrypt("secret", SaveKey), "SqlSource");
            // Ports is kept as plain text, unlike the server address and the password.
            PublicXML.UpdateXml("Ports", "9090", "SqlSource");
            // The file has no Other section; the value read back below shows UpdateXml adds a
            // missing section or element.
            PublicXML.UpdateXml("IsNew", "1", "Other");

            string text = File.ReadAllText(Path.Combine(folder, "SystemConfig", "DataCfgXml.DB"));
            // The plain server address and password must not appear anywhere in the file text,
            // only their encrypted form.
            Assert.DoesNotContain("127.0.0.1", text);
            Assert.DoesNotContain("secret", text);
            Assert.Equal("127.0.0.1", des.MD5Decrypt(PublicXML.GetXml("ServerIp", "SqlSource"), SaveKey));
            Assert.Equal("secret", des.MD5Decrypt(PublicXML.GetXml("SqlPwd", "SqlSource"), SaveKey));
            Assert.Equal("9090", PublicXML.GetXml("Ports", "SqlSource"));
            Assert.Equal("true", PublicXML.GetXml("ifopt", "SqlSource"));
            Assert.Equal("1", PublicXML.GetXml("IsNew", "Other"));
            // An element that is not in the file reads as an empty string, not null.
            Assert.Equal("", PublicXML.GetXml("SqlDbs", "SqlSource"));
        }

        [Fact]
        public void StartPreparesFoldersSeedFilesAndServerSettings()
        {
            // The seed settings, as a database page saved them: a local server without password, which
            // sends the start to the database page before any SQL Server is asked.
            File.WriteAllText(Path.Combine(folder, "SystemConfig", "DataCfgXml_Space.DB"),
                SettingsXml(des.MD5Encrypt("localhost", SaveKey), des.MD5Encrypt("sa", SaveKey), "", "8080"));
            // IISDB_Space.DB is the seed that start-up copies to IISDB.DB.
            File.WriteAllText(Path.Combine(folder, "DB", "IISDB_Space.DB"), "seed");
            // The archive holds the web back end; with IsUnZip set, start-up unpacks it into the
            // program folder and replaces the old web.config written below.
            using (ZipArchive zip = ZipFile.Open(Path.Combine(folder, "wltygdServer.zip"), ZipArchiveMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("web.config").Open())) writer.Write("<configuration/>");
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("bin/readme.txt").Open())) writer.Write("web back end");
            }
            File.WriteAllText(Path.Combine(folder, "web.config"), "old");
            // IsIISsupported is set to "false" in both start tests before Start runs.
            PublicClass.IsIISsupported = "false";
            WindowHelper.UpdateAppConfig("IsUnZip", "true");
            // These values are cleared so that the values asserted later can only have come from
            // the decrypted seed settings.
            PublicClass.SqlServer = PublicClass.SqlUser = PublicClass.SqlPwd = string.Empty;
            Start();

            Assert.True(Directory.Exists(Path.Combine(folder, "UserData")));
            Assert.True(Directory.Exists(Path.Combine(folder, "UserConfig")));
            // With no DataCfgXml.DB present, start-up copies the seed file DataCfgXml_Space.DB to
            // that name unchanged.
            Assert.Equal(File.ReadAllText(Path.Combine(folder, "SystemConfig", "DataCfgXml_Space.DB")), File.ReadAllText(Path.Combine(folder, "SystemConfig", "DataCfgXml.DB")));
            Assert.Equal("seed", File.ReadAllText(Path.Combine(folder, "DB", "IISDB.DB")));
            Assert.Equal("<configuration/>", File.ReadAllText(Path.Combine(folder, "web.config")));
            Assert.Equal("web back end", File.ReadAllText(Path.Combine(folder, "bin", "readme.txt")));
            // Once the archive is unpacked, start-up writes IsUnZip back as "false", so the next
            // start does not unpack it again.
            Assert.Equal("false", WindowHelper.GetAppConfig("IsUnZip"));
            Assert.Equal("localhost", PublicClass.SqlServer);
            Assert.Equal("sa", PublicClass.SqlUser);
            // The port is parsed from the Ports element of the seed, which holds 8080.
            Assert.Equal(8080, PublicClass.port);
            // The SQLite connection string is built from RunAddress, which already ends with a
            // separator, followed by a backslash path to DB\IISDB.db.
            Assert.Equal(string.Format("Data Source={0}\\DB\\IISDB.db", PublicClass.RunAddress), PublicClass.IISSQLiteData);
        }

        /// <summary>Runs the start as App.OnStartup and MainWindow do on the UI thread, up to its end.</summary>
        private static void Start()
        {
            bool databasePageShown = false;
            // The hook normally shows the database page; here it only records that start-up got
            // that far.
            WindowHelper.ShowPageDBConfig = () => databasePageShown = true;
            // The code passed to ui.Invoke runs on the UiThread's thread, and exceptions thrown
            // there are gathered in ui.Errors rather than thrown here.
            using (UiThread ui = new UiThread())
            {
                // UIExecute is initialised on that thread before MainViewModel is created, because
                // creating the view model sets the start sequence going.
                ui.Invoke(() => { UIExecute.Initialize(); new MainViewModel(); });
                // The start ends on the UI thread by showing the database page or a message; under Mono
                // that step fails for want of WPF (PresentationFramework).
                WaitFor(() => databasePageShown || ui.Errors.Count > 0);
                // Start-up may only end by reaching the database page, or, where WPF is missing,
                // with errors that are all a missing PresentationFramework assembly.
                Assert.True(databasePageShown || ui.Errors.All(e => e is FileNotFoundException && e.Message.Contains("PresentationFramework")));
            }
        }

        [Fact]
        public void StartStopsOnMissingSeedFilesAndOnTheMasterDatabase()
        {
            PublicClass.IsIISsupported = "false";
            // With IsUnZip "false", start-up does not unpack an archive, so none is made in this
            // test.
            WindowHelper.UpdateAppConfig("IsUnZip", "false");
            // Without the seed files the start stops before it reads any settings.
            DbHelperSQL.connectionStringtext = "unset";
            Start();
            // The value "unset" was put in beforehand and is unchanged, which shows start-up
            // stopped before it built any connection string from the settings.
            Assert.Equal("unset", DbHelperSQL.connectionStringtext);

            // Settings that name the master database as the accounting database send it to the database page.
            File.WriteAllText(Path.Combine(folder, "SystemConfig", "DataCfgXml.DB"), SettingsXml(des.MD5Encrypt("db.local", SaveKey),
                des.MD5Encrypt("sa", SaveKey), des.MD5Encrypt("p", SaveKey), "8080").Replace("</SqlSource>", "<SqlDbs>master</SqlDbs></SqlSource>"));
            // With the IISDB.DB seed present, start-up now reads the settings file.
            File.WriteAllText(Path.Combine(folder, "DB", "IISDB.DB"), "seed");
            Start();
            // The connection string is assembled from the decrypted server, user and password,
            // with the database taken from SqlDbs.
            Assert.Equal("server=db.local;database=master;uid=sa;pwd=p", DbHelperSQL.connectionString);
        }

        [Fact]
        public void AppConfigValuesAreReadFromAndWrittenToTheConfigFile()
        {
            Assert.Equal("zh-CN", WindowHelper.GetAppConfig("LanguageCode"));
            // A key that is not in the config file gives null, not an empty string.
            Assert.Null(WindowHelper.GetAppConfig("NoSuchKey"));

            WindowHelper.UpdateAppConfig("FirstInstall", "false");
            // The key is written twice to check that an existing key is updated in place rather
            // than added a second time.
            WindowHelper.UpdateAppConfig("FirstInstall", "true");

            string config = File.ReadAllText(typeof(WindowHelper).Assembly.Location + ".config");
            // Splitting on the key attribute and skipping the first piece leaves one piece for
            // each occurrence, so exactly one FirstInstall entry remains.
            Assert.Single(config.Split(new[] { "key=\"FirstInstall\"" }, StringSplitOptions.None).Skip(1));
            Assert.Equal("true", WindowHelper.GetAppConfig("FirstInstall"));
        }

        [Fact]
        public void PortInUseIsRefusedAndEachNewAccountSetGetsItsOwnCode()
        {
            WindowHelper helper = new WindowHelper();
            // Port 0 lets the system choose a free port, and the listener then holds it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // CheckPorts returns true while the listener holds the port and false once it is
            // released.
            Assert.True(helper.CheckPorts(port));
            listener.Stop();
            Assert.False(helper.CheckPorts(port));

            // Three codes are made in a row; each must differ from the others and be between 1 and
            // 100 characters long.
            string[] codes = Enumerable.Range(0, 3).Select(i => InstallData.CreateAccountSetGUID()).ToArray();
            Assert.Equal(3, codes.Distinct().Count());
            Assert.All(codes, code => Assert.True(code.Length > 0 && code.Length <= 100));
        }

        [Fact]
        public void VirtualDirectoriesAreListedPerServerFromTheSQLiteFile()
        {
            // as MainViewModel.GetServerConfig sets it
            PublicClass.IISSQLiteData = string.Format("Data Source={0}\\DB\\IISDB.db", PublicClass.RunAddress);
            // The helper reads and writes the SQLite file named by IISSQLiteData, so that value is
            // set first.
            VirtualDirectoryHelper helper = new VirtualDirectoryHelper();
            // as PageAddVirtualDirectory.BtnSave_Click adds them
            helper.AddVirtualDirectory(new IISModel { ServerIP = "127.0.0.1", VirtualName = "shop", Path = folder + "/shop", Remark = "O'Neil Ltd", Object1 = "V2.5.0_2025.11.17", Object2 = "Default Web Site" });
            // This entry belongs to another server and must not appear in the listing.
            helper.AddVirtualDirectory(new IISModel { ServerIP = "127.0.0.2", VirtualName = "other", Path = folder + "/other", Remark = "", Object1 = "", Object2 = "" });
            helper.AddVirtualDirectory(new IISModel { ServerIP = "127.0.0.1", VirtualName = "depot", Path = folder + "/depot", Remark = "", Object1 = "", Object2 = "" });
            // The listing shows only the entries whose ServerIP equals PublicClass.SqlServer.
            PublicClass.SqlServer = "127.0.0.1";

            PageVDMViewModel viewModel = null;
            using (UiThread ui = new UiThread())
            {
                // The view model is created on the UI thread and fills IISModels later, which is
                // why WaitFor polls the count.
                ui.Invoke(() => { UIExecute.Initialize(); viewModel = new PageVDMViewModel(); });
                WaitFor(() => viewModel.IISModels.Count == 2);
                Assert.Equal(new[] { "shop", "depot" }, viewModel.IISModels.Select(m => m.VirtualName));
                // RowId numbers the listed rows from 1, in the order they were added.
                Assert.Equal(new[] { 1, 2 }, viewModel.IISModels.Select(m => m.RowId));
                // A remark with an apostrophe comes back unchanged from the SQLite file.
                Assert.Equal("O'Neil Ltd", viewModel.IISModels[0].Remark);
                Assert.Equal("Default Web Site", viewModel.IISModels[0].Object2);

                // as PageVDMViewModel.DeleteVDCommand deletes one
                helper.DeleteVirtualDirectory("shop");
                // After the delete the list is loaded again on the UI thread, and only depot is
                // left.
                ui.Invoke(() => viewModel.GetAllVirtualDirectoryListData());
                Assert.Equal("depot", viewModel.IISModels.Single().VirtualName);
                // None of the work on the UI thread threw an exception.
                Assert.Empty(ui.Errors);
            }
        }

        [Fact]
        public void DatabaseCreationAndAccountSetInitialisationFailWhenTheServerCannotBeReached()
        {
            // The listener takes a free port and is stopped at once, so nothing listens on that
            // port; with Connect Timeout=1 each connection attempt fails quickly.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string unreachable = "server=127.0.0.1," + port + ";database={0};uid=sa;pwd=x;Connect Timeout=1";
            // connectionStringtext names the master database and connectionString names the
            // account database ZT001, both on the unreachable port.
            DbHelperSQL.connectionStringtext = string.Format(unreachable, "master");
            DbHelperSQL.connectionString = string.Format(unreachable, "ZT001");
            PublicClass.SqlDbs = "ZT001";
            PublicClass.EditionName = "HHERPSC_10_6";

            // PageDBConfigViewModel.Save turns this into result "3" (the database could not be created)
            Assert.Throws<InvalidOperationException>(() => InstallData.CreateSqlDBAndData(""));
            // The log file is named after today's date in yyyy-MM-dd form; the statement that
            // creates the system database is written to it before the connection fails.
            string log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
            Assert.Contains("IF DB_ID('RalmevelSystemData') IS NULL CREATE DATABASE RalmevelSystemData; SELECT DB_ID('RalmevelSystemData')", log);

            // PageAddAccountSet.DoWork writes the account set only when TaskRest returns "0"
            Assert.StartsWith("系统初始化失败", new WindowHelper().TaskRest());
        }

        [Fact]
        public void LanguageFollowsTheConfiguredCodeAndFallsBackToChinese()
        {
            // I18N.Initialize is called before CurrentLanguage is set.
            I18N.Initialize();
            I18N.CurrentLanguage = "zh-CN";
            Assert.Equal("zh-CN", Thread.CurrentThread.CurrentUICulture.Name);
            // Setting the language changes both the culture of the current thread and the default
            // culture for new threads.
            Assert.Equal("zh-CN", CultureInfo.DefaultThreadCurrentUICulture.Name);
            // zh-CN is the only language offered.
            Assert.Equal(new[] { "zh-CN" }, I18N.LanguageIndex.Cast<CultureInfo>().Select(c => c.Name));

            // a code that is not offered, or no LanguageCode in the config file
            I18N.CurrentLanguage = "fr-FR";
            // A language that is not offered is replaced by zh-CN.
            Assert.Equal("zh-CN", I18N.CurrentLanguage);
            I18N.CurrentLanguage = null;
            // A null code, as when the config file has no LanguageCode, also gives zh-CN.
            Assert.Equal("zh-CN", I18N.CurrentLanguage);
        }
    }
}
