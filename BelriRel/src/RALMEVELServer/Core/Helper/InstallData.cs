using System;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using DBUtility;
using WELRENIX;

namespace RALMEVELServer.Core.Helper
{
    /// <summary>Install-time checks and the creation of the system database.</summary>
    public static class InstallData
    {
        public static bool Boo_DirExist(string path)
        {
            return Directory.Exists(path);
        }

        public static bool Boo_FileExist(string path)
        {
            return File.Exists(path);
        }

        /// <summary>Whether the default SQL Server instance (service MSSQLSERVER) is installed here.</summary>
        public static bool ExistSqlServerService()
        {
            return ServiceController.GetServices().Any(s => s.ServiceName.Equals("MSSQLSERVER", StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsServiceControllerStart(ServiceController service)
        {
            return service.Status == ServiceControllerStatus.Running;
        }

        /// <summary>The code of a new account set (ZTCode).</summary>
        public static string CreateAccountSetGUID()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Creates the system database RalmevelSystemData on the server of DbHelperSQL.connectionStringtext
        /// when it is absent, then its tables, and sets its recovery model to simple. Throws when the
        /// database cannot be created.
        /// </summary>
        public static void CreateSqlDBAndData(string virtualName)
        {
            if (DbHelperSQL.sqltonametext("IF DB_ID('RalmevelSystemData') IS NULL CREATE DATABASE RalmevelSystemData; SELECT DB_ID('RalmevelSystemData')", 0) == "-1")
            {
                throw new InvalidOperationException("创建RalmevelSystemData数据库失败");
            }
            Install install = new Install();
            install.CreateRalmevelSystemDataStructure(virtualName);
            install.EditDataBaseLogModel();
        }
    }
}
