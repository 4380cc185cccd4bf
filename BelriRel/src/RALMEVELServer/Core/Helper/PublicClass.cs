namespace RALMEVELServer.Core.Helper
{
    /// <summary>The program's shared state: where it runs, the SQL Server login, the mode and the web host.</summary>
    public static class PublicClass
    {
        /// <summary>The program's name in titles and messages: the name of this assembly.</summary>
        public static string SystemName
        {
            get { return typeof(PublicClass).Assembly.GetName().Name; }
        }

        /// <summary>The folder the program runs from (App.OnStartup); Path is the same folder.</summary>
        public static string RunAddress;
        public static string Path;

        /// <summary>-s on the command line: start minimised to the tray.</summary>
        public static bool RunMinimizeForm;

        /// <summary>SQL Server address and login, as read from SystemConfig\DataCfgXml.DB or saved by the database page.</summary>
        public static string SqlServer = string.Empty;
        public static string SqlUser = string.Empty;
        public static string SqlPwd = string.Empty;

        /// <summary>The accounting database and integration version of the account set being saved.</summary>
        public static string SqlDbs = string.Empty;
        public static string EditionName = string.Empty;

        /// <summary>The IIS virtual directory chosen on the account-set page ("" in port mode).</summary>
        public static string VirtualName = string.Empty;

        /// <summary>"true": account sets are served from IIS virtual directories; "false": by the program's own web host on port.</summary>
        public static string IsIISsupported;
        public static string IfOptZT;

        /// <summary>Connection strings of DB\IISDB.DB (virtual directories) and DB\Belrator.db.</summary>
        public static string IISSQLiteData;
        public static string SqliteFileData;

        /// <summary>
        /// The number of account sets the registration allows. Nothing in this program sets it: it stays
        /// empty, which counts as 0, until a registration gives it.
        /// </summary>
        public static string AccountControls;

        public static bool DatabaseConnectionStatus;

        /// <summary>The port of the web host, and whether the web host is running.</summary>
        public static int port;
        public static bool IsEnableIIS;

        /// <summary>The in-process web host of the unpacked web back end (port mode).</summary>
        public static WebHost _server;
    }
}
