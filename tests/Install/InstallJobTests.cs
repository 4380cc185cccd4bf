/*
 * Exercises installer helpers against local resources: a SQLite edition table in a temporary
 * folder, a SOAP host on a loopback port, and a getmac script placed first on PATH. It also makes
 * plain checks of directory deletion, version constants, edition names and the DES-based string
 * encryption. Each test instance gets its own folder, created in the constructor and removed in
 * Dispose. PublicTools and DbHelperSQL keep static state, so parallel runs are turned off for the
 * assembly, and each test sets the mirror URLs it needs before using them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using DBUtility;
using Mono.Data.Sqlite;
using RemoteServices;
using WELRENIX;
using Xunit;

// PublicTools and DbHelperSQL hold static state: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Install.Tests
{
    public class InstallJobTests : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps the folders of separate test instances apart, so files left
        /// by one test cannot reach another.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "install-tests-" + Guid.NewGuid().ToString("N"));

        public InstallJobTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes subfolders such as SystemConfig, and the Exists
            // check keeps Dispose from throwing when the folder is already gone.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>A port on this machine where nothing listens.</summary>
        internal static int FreePort()
        {
            // Binding to port 0 lets the system pick an unused port, and stopping the listener at
            // once leaves nothing listening there, so a connection to it is refused quickly.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>An address on this machine where nothing listens.</summary>
        private static string DeadUrl()
        {
            return "http://127.0.0.1:" + FreePort();
        }

        [Fact]
        public void EditionListIsReadFromAppDataModel()
        {
            Directory.CreateDirectory(Path.Combine(folder, "SystemConfig"));
            // The database is created at SystemConfig/AppDataModel.DB under the test folder, the
            // same place the connection string set below points to.
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path.Combine(folder, "SystemConfig", "AppDataModel.DB")))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                // There are three type 3 rows, one of them marked deleted, and one type 4 row, so
                // the filter below must drop both the deleted row and the other type.
                command.CommandText = "CREATE TABLE EditionList(Num INTEGER, TypeNum INTEGER, Name TEXT, Edition TEXT, FullName TEXT, Deleted INTEGER, Sort INTEGER, Comment TEXT);"
                    + "INSERT INTO EditionList VALUES(1, 3, 'ERPV3Top_100_0', '100.0', 'V3 100.0', 0, 2, 'new');"
                    + "INSERT INTO EditionList VALUES(2, 3, 'ERPV3IITop_99_5', '99.5', 'V3 99.5', 0, 1, '');"
                    + "INSERT INTO EditionList VALUES(3, 3, 'ERPV3IITop_99_0', '99.0', 'V3 99.0', 1, 0, 'old');"
                    + "INSERT INTO EditionList VALUES(4, 4, 'HHERPSC_10_6', '10.6', 'HH 10.6', 0, 0, '');";
                command.ExecuteNonQuery();
            }
            // as BelriRel sets it
            DbHelperSQLite.connectionString = string.Format("Data Source={0}\\SystemConfig\\AppDataModel.DB", folder);

            // The filter keeps the type 3 rows that are not deleted, ordered by Sort: 99.5 (Sort
            // 1) comes before 100.0 (Sort 2). The returned table exposes Name as ProEdition and
            // Comment as Commend.
            DataTable dt = new SetIntercalate().GetTypeListData(" typenum='3' and deleted=0 order by sort  ");

            Assert.Equal(new[] { "ERPV3IITop_99_5", "ERPV3Top_100_0" }, dt.Rows.Cast<DataRow>().Select(r => r["ProEdition"].ToString()));
            Assert.Equal("new", dt.Rows[1]["Commend"]);
            Assert.Equal(3, Convert.ToInt32(dt.Rows[1]["TypeNum"]));
        }

        [Fact]
        public void UpdateCheckAsksTheFirstLiveMirror()
        {
            using (SoapServiceHost service = new SoapServiceHost(new Dictionary<string, string> { { "99.5", "Upgrade_99.5.zip" } }))
            {
                PublicTools.wltupgradeurl1 = DeadUrl();
                PublicTools.wltupgradeurl2 = service.Url;
                // The first mirror points at a port with no listener, so GetLoopUrl is expected to
                // skip it and return the second, live one.
                string url = PublicTools.GetLoopUrl(PublicTools.wltupgradeurl1, PublicTools.wltupgradeurl2);
                Assert.Equal(service.Url, url);

                Hashtable ht = new Hashtable();
                ht.Add("BelratorValue", @"{""VersionType"":""TY"",""VersionNew"":""99.5"",""CodeWord"":""YOUR_CODE_WORD""}");
                // The request parameter is a JSON string, and the text of the SOAP reply is a JSON
                // array holding the package name for the requested version.
                XmlDocument xd = LineWay.QuerySoapWebService(url + @"/SerUpgrade/RenrevexUpdate.asmx", "GetLastVersion", ht);

                Assert.Equal(@"[{""VersionPackageName"":""Upgrade_99.5.zip""}]", xd.DocumentElement.InnerText);
            }
        }

        [Fact]
        public void BothMirrorsDownIsANetworkError()
        {
            // When neither mirror can be reached, GetLoopUrl throws a plain Exception whose
            // message is the network-error prompt.
            Exception e = Assert.Throws<Exception>(() => PublicTools.GetLoopUrl(DeadUrl(), DeadUrl()));
            Assert.Equal("网络异常，请检测电脑的网络！", e.Message);
        }

        [Fact]
        public void RegistrationLookupSendsTheEncryptedMachineCodeAndIsRefused()
        {
            // a getmac that prints one wired adapter, as Windows does with Chinese labels
            string getmac = Path.Combine(folder, "getmac");
            // The script prints one adapter with address 00-11-22-AA-BB-CC, and the machine code
            // expected below is that address in lower case without dashes, followed by a comma and
            // the version.
            File.WriteAllText(getmac, "#!/bin/sh\nprintf '连接名 网络适配器 物理地址\\r\\n本地连接 Intel(R) Ethernet 00-11-22-AA-BB-CC \\\\Device\\\\Tcpip\\r\\n'\n");
            Process.Start("chmod", "+x " + getmac).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the folder first on PATH makes the script found before any other getmac; the
            // finally block restores the old PATH.
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                using (SoapServiceHost service = new SoapServiceHost(new Dictionary<string, string>()))
                {
                    PublicTools.wltzcurl1 = DeadUrl();
                    PublicTools.wltzcurl2 = service.Url;

                    // The host has no codes, so the lookup returns an empty string, and exactly
                    // one request reaches it because the first registration mirror is dead.
                    Assert.Equal("", new WELRENIX.Install().GetZhuCeinfo("v1"));

                    Tuple<string, string, Dictionary<string, string>> call = Assert.Single(service.Requests);
                    Assert.Equal("/MD5Decrypt.asmx", call.Item1);
                    Assert.Equal("GetOldCodeNumber", call.Item2);
                    // The code number sent is MD5Encrypt of the machine code and version with the
                    // same key, so the test can compute it again.
                    Assert.Equal(new DESEncrypt().MD5Encrypt("001122aabbcc,v1", "KEY_HERE"), call.Item3["codenumber"]);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void DirectoriesVersionsEditionsAndSettings()
        {
            string web = Path.Combine(folder, "web");
            Directory.CreateDirectory(Path.Combine(web, "bin"));
            File.WriteAllText(Path.Combine(web, "bin", "a.dll"), "a");
            File.WriteAllText(Path.Combine(web, "web.config"), "c");
            // The read-only attribute checks that DeleteDir still removes a folder that holds a
            // read-only file.
            File.SetAttributes(Path.Combine(web, "web.config"), FileAttributes.ReadOnly);
            Assert.True(new WELRENIX.Install().DeleteDir(web));
            Assert.False(Directory.Exists(web));

            Assert.Equal("V2.5.0_2025.11.17", RALMEVELVersionClass.SerVer + "_" + RALMEVELVersionClass.SerEdition);

            // The same edition name is accepted for ERP and rejected for HH.
            Assert.True(Belrator_EditionName.GetEditionnamebool("ERP", "ERPV3IITop_99_5"));
            Assert.False(Belrator_EditionName.GetEditionnamebool("HH", "ERPV3IITop_99_5"));

            // DataCfgXml.DB keeps the server, login and password encrypted with the key PageDBConfigViewModel writes with
            DESEncrypt des = new DESEncrypt();
            // The values include a backslash, non-ASCII text and an empty string. Each must
            // encrypt to whole groups of 16 hex digits, which is 8-byte DES blocks, and decrypt
            // back unchanged.
            foreach (string value in new[] { "DBSERVER\\SQL2008", "sa", "密码 p@ss", "" })
            {
                string stored = des.MD5Encrypt(value, "CONFIG_KEY_PLACEHOLDER");
                Assert.Matches("^([0-9A-F]{16})+$", stored);
                Assert.Equal(value, des.MD5Decrypt(stored, "CONFIG_KEY_PLACEHOLDER"));
            }
            // Two different keys must give different ciphertext for the same value.
            Assert.NotEqual(des.MD5Encrypt("sa", "CONFIG_KEY_PLACEHOLDER"), des.MD5Encrypt("sa", "KEY_HERE"));
        }
    }
}
