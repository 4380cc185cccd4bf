using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Principal;
using BelriRel.Model;
using DBUtility;
using RALMEVELServer.Core.Helper;
using WELRENIX;

namespace BelriRel.Command
{
    /// <summary>
    /// Navigation hooks set by the main window, the objects handed to the edit pages, the app's config
    /// file, and the commands shared by the pages.
    /// </summary>
    public class WindowHelper
    {
        /// <summary>Show a page in the main window's frame; MainWindow sets them.</summary>
        public static Action ShowPageDBConfig;
        public static Action ShowPageAccountSetManagement;
        public static Action ShowPageAddVirtualDirectory;
        public static Action ShowPageVirtualDirectoryManagement;

        /// <summary>The virtual directory the add/edit page works on (RowId 0: a new one).</summary>
        public static IISModel EditVirtualDirectory = new IISModel();

        /// <summary>The account set the add/edit page works on (null: a new one).</summary>
        public static AccountSetModel EditAccountSet;

        /// <summary>The value of the key in the appSettings of the program's config file (BelriRel.exe.config), or null.</summary>
        public static string GetAppConfig(string key)
        {
            KeyValueConfigurationElement setting = OpenAppConfig().AppSettings.Settings[key];
            return setting == null ? null : setting.Value;
        }

        /// <summary>Writes the key's value into the appSettings of the program's config file.</summary>
        public static void UpdateAppConfig(string key, string value)
        {
            Configuration config = OpenAppConfig();
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, value);
            config.Save(ConfigurationSaveMode.Modified);
        }

        private static Configuration OpenAppConfig()
        {
            return ConfigurationManager.OpenExeConfiguration(typeof(WindowHelper).Assembly.Location);
        }

        /// <summary>
        /// Unpacks the web back end, wltygdServer.zip in the program's folder, into the folder path,
        /// replacing files already there. Throws when the zip cannot be read.
        /// </summary>
        public static bool UnZipWlttyServer(string path)
        {
            using (ZipArchive archive = ZipFile.OpenRead(PublicClass.RunAddress + "\\wltygdServer.zip"))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = System.IO.Path.Combine(path, entry.FullName);
                    if (entry.FullName.EndsWith("/"))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
            return true;
        }

        public bool IsAdministrator()
        {
            return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>Whether a program on this machine already listens on the TCP port.</summary>
        public bool CheckPorts(int port)
        {
            return IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(endPoint => endPoint.Port == port);
        }

        /// <summary>
        /// Starts the web host (PublicClass._server) on PublicClass.port for the web back end unpacked in the
        /// program's folder; PublicClass.IsEnableIIS tells whether it runs.
        /// </summary>
        public void StartIISservice()
        {
            try
            {
                PublicClass._server = new WebHost(PublicClass.RunAddress, PublicClass.port);
                PublicClass._server.Start();
                PublicClass.IsEnableIIS = true;
            }
            catch (Exception ex)
            {
                PublicClass._server = null;
                PublicClass.IsEnableIIS = false;
                LogHelper.Error("启动服务失败:" + ex.Message);
            }
        }

        /// <summary>
        /// Prepares the accounting database of the account set being saved (PublicClass.SqlDbs, on
        /// DbHelperSQL.connectionString) for the integration version PublicClass.EditionName: when the
        /// database, version or program version changed since the last time, it runs the version's
        /// procedure scripts (Script\&lt;EditionName&gt;*.sql), then records the database in Belrator_Servers.
        /// Returns "0", or the message to show.
        /// </summary>
        public string TaskRest()
        {
            try
            {
                SetIntercalate setIntercalate = new SetIntercalate();
                if (setIntercalate.IsDbNameChanged(PublicClass.SqlDbs, PublicClass.EditionName, RALMEVELVersionClass.SerVer, RALMEVELVersionClass.SerEdition))
                {
                    FileSystemInfo[] scripts = new DirectoryInfo(PublicClass.RunAddress + "\\Script").GetFiles(PublicClass.EditionName + "*.sql");
                    if (!new Install().CreateSqlProcedure(scripts, scripts.Length, PublicClass.EditionName, PublicClass.EditionName))
                    {
                        return "系统初始化失败：执行" + PublicClass.EditionName + "版本脚本出错！";
                    }
                }
                setIntercalate.UpdateBelrator_Servers(PublicClass.SqlDbs);
                return "0";
            }
            catch (Exception ex)
            {
                LogHelper.Error("系统初始化失败:" + ex.Message);
                return "系统初始化失败：" + ex.Message;
            }
        }
    }
}
