/*
 * Drives the server app's startup and the main window's commands. The constructor starts
 * AsyncAccess, which works on a worker thread. It prepares folders and database files, may extract
 * the server files, then reads and decrypts the SQL connection settings into PublicClass and
 * DbHelperSQL. Along the way, the config-file, server-settings and tray steps record outcomes in
 * the shared RetValue code instead of throwing. A second task, queued on the current
 * synchronization context, turns that code into a message box, the database-configuration page,
 * the settings dialog or the account-set page. The static MainWindowModel carries the window title
 * and tray text.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using BelriRel.Model;
using System.Data.OleDb;
using System.Windows.Forms;
using DBUtility;
using BelriRel.Views.Window;
using System.Diagnostics;
using BelriRel.Command;
using RALMEVELServer.Core.MVVM;
using System.Threading.Tasks;
using System.ComponentModel;
using Microsoft.CSharp;
using RALMEVELServer.Core;
using RALMEVELServer.Core.Common;
using RALMEVELServer.Core.Helper;
using WELRENIX.SystemManager;
using RALMEVELServer.Core.TableModel;
using RALMEVELServer.Helper;
using RALMEVELServer.Core.View;

namespace BelriRel.ViewModel
{
    public class MainViewModel : RALMEVELServer.Core.MVVM.ViewModelBase
    {
        /// <summary>
        /// Decrypts the server, user and password strings read from the config file in
        /// GetServerConfig.
        /// </summary>
        DESEncrypt des = new DESEncrypt();

        WindowHelper Helper = new WindowHelper();

        public MainViewModel()
        {
            WindowSettingCommand = new DelegateCommand(OnWindowSetting);
            WindowAboutCommand = new DelegateCommand(OnWindowAbout); 

            // Starts the loading sequence without waiting for it, so the constructor returns
            // before any configuration has been read and the bound properties are still empty.
            UIExecute.Run(new System.Action(async () => { await AsyncAccess(); }));
        }
        private string _MainTitle;

        /// <summary>
        /// Bindable properties below raise change notification by name; ServerIP, UserName and
        /// UserPwd keep the text exactly as read from the config file, before decryption.
        /// </summary>
        public string MainTitle
        {
            get { return _MainTitle; }
            set
            {
                _MainTitle = value;
                OnPropertyChanged("MainTitle");
            }
        }

        private bool _Intercalate;

        public bool Intercalate
        {
            get { return _Intercalate; }
            set
            {
                _Intercalate = value;
                OnPropertyChanged("Intercalate");
            }
        }

        private int _Port;

        public int Port
        {
            get { return _Port; }
            set
            {
                _Port = value;
                OnPropertyChanged("Port");
            }
        }

        private string _ServerIP;

        public string ServerIP
        {
            get { return _ServerIP; }
            set
            {
                _ServerIP = value;
                OnPropertyChanged("ServerIP");
            }
        }

        private string _UserName;

        public string UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                OnPropertyChanged("UserName");
            }
        }

        private string _UserPwd;

        public string UserPwd
        {
            get { return _UserPwd; }
            set
            {
                _UserPwd = value;
                OnPropertyChanged("UserPwd");
            }
        }
        private string _EditionName;
        public string EditionName
        {
            get { return _EditionName; }
            set
            {
                _EditionName = value;
                OnPropertyChanged("EditionName");
            }
        }

        private string _SqlDbs;
        public string SqlDbs
        {
            get { return _SqlDbs; }
            set
            {
                _SqlDbs = value;
                OnPropertyChanged("SqlDbs");
            }
        }

        private string _IfOpt;
        public string IfOpt
        {
            get { return _IfOpt; }
            set
            {
                _IfOpt = value;
                OnPropertyChanged("IfOpt");
            }
        }

        /// <summary>
        /// Status code shared by the startup steps: empty means success, "0" a missing config file,
        /// "4" a master database, "5" a failed database check, "6" an unconfigured local server;
        /// any other non-empty text is shown as the message itself.
        /// </summary>
        string RetValue = string.Empty;

        private System.Windows.Forms.NotifyIcon notifyIcon;

        /// <summary>
        /// 主窗体模型.
        /// </summary>
        private static MainWindowModel _MainWindowModel;
        /// <summary>
        /// Created lazily on first read and held in a static, so every MainViewModel instance
        /// shares one model for title and tray text.
        /// </summary>
        public static MainWindowModel MainWindowModel
        {
            get
            {
                if (_MainWindowModel == null)
                {
                    _MainWindowModel = new MainWindowModel();
                }
                return MainViewModel._MainWindowModel;
            }
            set { MainViewModel._MainWindowModel = value; }
        }

        #region 数据库配置命令

        /// <summary>
        /// 数据库配置命令
        /// </summary>
        public ICommand DatabaseConfigCommand
        {
            get
            {
                // A new command object is built on every read of the property; the page callback
                // is optional and any exception it throws is swallowed.
                return new DelegateCommand(obj =>
                {
                    if (WindowHelper.ShowPageDBConfig != null)
                    {
                        try
                        {
                            WindowHelper.ShowPageDBConfig();
                        }
                        catch
                        { }
                    }
                });
            }
        }

        #endregion

        private delegate void FlushClient();
        /// <summary>
        /// 异步访问
        /// </summary>
        /// <returns></returns>
        public async Task AsyncAccess()
        {
            MainWindowModel.MainTitle = PublicClass.SystemName + "温馨提示您程序正在加载中请稍后";
            MainWindowModel.MainTitle = PublicClass.SystemName;
            MainWindowModel.NotifyIconText = PublicClass.SystemName + "服务器";
            bool Continue = false;
            // Runs on the thread pool after a fixed three-second pause; the order matters, since
            // the config databases must exist before GetServerConfig reads them.
            await Task.Factory.StartNew(() =>
                {
                    System.Threading.Thread.Sleep(3000);
                    JudgeFolderDoesItExist();//判断文件夹是否存在

                    /*2.修改数据库配置数据是否存在*/
                    DataConfigXML();
                    UnZip();
                    /*2.获取服务器设置配置信息*/
                    if (RetValue != "0")
                        GetServerConfig();

                    // Only success or an unlisted code marks the database connected and continues;
                    // IsIISsupported then overwrites RetValue with "" or an exception message,
                    // which becomes the next message shown.
                    if (!new string[] { "0","3","4","5","6"}.Contains(RetValue))
                    {
                        PublicClass.DatabaseConnectionStatus = true;
                        Continue = true;
                        RetValue = IsIISsupported();  
                    }
                });
            // Queued with the scheduler of the context current at this point, not the thread pool,
            // so the message boxes and page switches run there after the first task finishes.
            await Task.Factory.StartNew(() =>
            {
                try
                {
                    string RetValueMsg = string.Empty;
                    switch (RetValue)
                    {
                        case "0": { RetValueMsg = "系统文件丢失！请重新安装软件！"; break; }//系统文件丢失
                        case "1": { RetValueMsg = "配置文件写入失败,请检查！"; break; }
                        case "2": { RetValueMsg = " 程序检测到端口号：" + Port + "被占用，请重新设置新端口（6868~65535）,是否立即修改？"; break; }//端口被占用
                        case "3": { RetValueMsg = "连接配置文件、数据库失败,请检查后再运行程序！"; break; }
                        case "4": { RetValueMsg = "请先设置数据库连接！"; break; }//管家婆数据库错误 跳转数据库设置
                        case "5": { RetValueMsg = "读取管家婆数据库失败,请检查数据库状态是否正常!"; break; }
                        // Unlisted codes, such as exception text from IsIISsupported, are shown
                        // unchanged; an empty code yields an empty message that the check below
                        // skips.
                        default: { RetValueMsg = RetValue; break; }
                    }
                    if (!string.IsNullOrWhiteSpace(RetValue))
                    {
                        // Example: a failed template copy sets "0", the box shows the
                        // missing-files text, and pressing OK ends the process with exit code 0.
                        if (RetValue == "0")
                        {
                            if (System.Windows.MessageBox.Show(RetValueMsg, PublicClass.SystemName + "温馨提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk) == System.Windows.MessageBoxResult.OK)
                            {
                                System.Environment.Exit(0);
                            }
                        }
                        else if (new string[] {"3","4","5"}.Contains(RetValue))
                        {
                            if (System.Windows.MessageBox.Show(RetValueMsg, PublicClass.SystemName + "温馨提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk) == System.Windows.MessageBoxResult.OK)
                            {
                                if (WindowHelper.ShowPageDBConfig != null)
                                {
                                    WindowHelper.ShowPageDBConfig();
                                }
                            }
                        }
                        else if(RetValue == "6")
                        {
                            if (WindowHelper.ShowPageDBConfig != null)
                            {
                                WindowHelper.ShowPageDBConfig();
                            }
                        }
                        else if (RetValue == "2")
                        {
                            //端口被占用
                            if (System.Windows.MessageBox.Show(RetValueMsg, PublicClass.SystemName + "温馨提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk) == System.Windows.MessageBoxResult.OK)
                            {
                                //修改IIS端口
                                OnWindowSetting(true);
                            }
                            // Set regardless of the box result, so the account-set page still
                            // opens after the port message.
                            Continue = true;
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(RetValueMsg, PublicClass.SystemName + "温馨提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                        }
                    }
                    // True only after the first task accepted RetValue or after the port branch;
                    // failures "3" to "6" stop here.
                    if (Continue)
                    {
                        if (WindowHelper.ShowPageAccountSetManagement != null)//如果点击开始则跳转到软件开启界面
                        {
                            WindowHelper.ShowPageAccountSetManagement();
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("ERROR:" + ex.Message);
                }
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// 设置托盘提示信息
        /// </summary>
        /// <returns></returns>
        string IsIISsupported()
        {
            // Returns "" when the tray text is set and the exception message otherwise; the string
            // "false" compares exactly, so any other value, including null, takes the else branch.
            string retValue = "";
            try
            {
                if (PublicClass.IsIISsupported == "false")
                {
                    MainWindowModel.NotifyIconText = "服务器:" + PublicClass.SqlServer + "\r\n端口:" + PublicClass.port.ToString();
                }
                else
                {
                    MainWindowModel.NotifyIconText = PublicClass.SystemName + "服务器";
                }
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }

        #region 判断文件夹是否存在
        /// <summary>
        /// 判断文件夹是否存在
        /// </summary>
        void JudgeFolderDoesItExist()
        {
            // Creates the three working folders under the run directory when absent; existing
            // folders are left as they are.
            if (!InstallData.Boo_DirExist(PublicClass.RunAddress + "\\SystemConfig"))
            {
                Directory.CreateDirectory(PublicClass.RunAddress + "\\SystemConfig");
            }

            if (!InstallData.Boo_DirExist(PublicClass.RunAddress + "\\UserData"))
            {
                Directory.CreateDirectory(PublicClass.RunAddress + "\\UserData");
            }


            if (!InstallData.Boo_DirExist(PublicClass.RunAddress + "\\UserConfig"))
            {
                Directory.CreateDirectory(PublicClass.RunAddress + "\\UserConfig");
            }
        }
        #endregion
        #region 解压服务端插件exe
        /// <summary>
        /// 解压服务端插件exe
        /// </summary>
        void UnzipBangwoba()
        {
            // Does nothing once the target folder exists, so the extraction and desktop shortcut
            // happen only on the first run.
            if (!InstallData.Boo_DirExist(PublicClass.RunAddress + "\\Bangwoba"))
            {
                try
                {
                    Process p = new Process();
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.FileName = PublicClass.RunAddress + "\\7z.exe";
                    // -y answers prompts, -aos skips files that already exist, -o sets the output
                    // folder; the process is started but not awaited, so the shortcut is created
                    // while extraction may still be running.
                    p.StartInfo.Arguments = " x " + PublicClass.RunAddress + "\\bangwoba.zip  -y  -aos -o" + PublicClass.RunAddress + "\\Bangwoba";
                    p.Start();
                    string DeskTopPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);////获取桌面文件夹位置
                    // Creates the shell object from its class id through COM, then writes a
                    // desktop shortcut pointing at the extracted client executable.
                    IWshRuntimeLibrary.WshShell shell = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
                    IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(DeskTopPath + @"\帮我吧.lnk");
                    shortcut.TargetPath = PublicClass.RunAddress + "\\Bangwoba\\UserClient.exe";
                    shortcut.WorkingDirectory = PublicClass.RunAddress + "\\Bangwoba\\";
                    shortcut.WindowStyle = 1;
                    shortcut.Description = "帮我吧";
                    shortcut.Save();
                }
                catch (Exception ee)
                {
                    LogHelper.Error("UnzipBangwoba() Error:" + ee.Message);
                }
            }
        }
        #endregion
        /// <summary>
        /// 解压服务端文件
        /// </summary>
        /// <returns></returns>
        bool UnZip()
        {
            bool bo_Return = false;
            try
            {
                // Extraction is attempted only when IsIISsupported is exactly "false" and the app
                // setting IsUnZip is "true"; success flips IsUnZip to "false" so later runs skip
                // it.
                if (RALMEVELServer.Core.Helper.PublicClass.IsIISsupported == "false")
                {
                    if (WindowHelper.GetAppConfig("IsUnZip") == "true")
                    {
                        bo_Return = WindowHelper.UnZipWlttyServer(PublicClass.RunAddress);//解压文件
                    }
                    if (bo_Return)
                    {
                        WindowHelper.UpdateAppConfig("IsUnZip", "false");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("ERROR:"+ex.Message);
            }

            // False when extraction was not attempted, failed, or threw; errors are only logged.
            return bo_Return;
        }
        void DataConfigXML()
        {
            try
            {
                // Copies each "_Space" template to its working name only when the working file is
                // missing, so existing configuration is never overwritten.
                if (!InstallData.Boo_FileExist(PublicClass.RunAddress + "\\SystemConfig\\DataCfgXml.DB"))
                {
                    File.Copy(PublicClass.RunAddress + "\\SystemConfig\\DataCfgXml_Space.DB", PublicClass.RunAddress + "\\SystemConfig\\DataCfgXml.DB");
                }

                //创建一个数据基础配置数据库
                if (!InstallData.Boo_FileExist(PublicClass.RunAddress +"\\DB\\IISDB.DB"))
                {
                    File.Copy(PublicClass.RunAddress + "\\DB\\IISDB_Space.DB", PublicClass.RunAddress + "\\DB\\IISDB.DB");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("DataCfgXml.DB不存在:" + ex.Message);
                // Any copy failure, including a missing template, sets "0", which makes
                // AsyncAccess skip GetServerConfig and exit.
                RetValue = "0";
            }
        }
        void GetServerConfig()
        {
            try
            {
                ServerIP = PublicXML.GetXml("ServerIp", "SqlSource");
                UserName = PublicXML.GetXml("SqlUser", "SqlSource");
                UserPwd = PublicXML.GetXml("SqlPwd", "SqlSource");
                EditionName = PublicXML.GetXml("Edition", "SqlSource");
                SqlDbs = PublicXML.GetXml("SqlDbs", "SqlSource");
                // A missing or non-numeric Ports value throws here; the first catch logs it and
                // the second block still runs with whatever PublicClass already held.
                Port = int.Parse(PublicXML.GetXml("Ports", "SqlSource"));
                IfOpt = PublicXML.GetXml("ifopt", "SqlSource");
                PublicClass.IfOptZT = "true";
                PublicClass.port = Port;
                PublicClass.SqlServer = des.MD5Decrypt(ServerIP, "CONFIG_KEY_PLACEHOLDER");
                PublicClass.SqlUser = des.MD5Decrypt(UserName, "CONFIG_KEY_PLACEHOLDER");
                // With an empty stored password, PublicClass.SqlPwd keeps its previous value
                // instead of being cleared.
                if (!string.IsNullOrEmpty(UserPwd))
                {
                    PublicClass.SqlPwd = des.MD5Decrypt(UserPwd, "CONFIG_KEY_PLACEHOLDER");
                }
                PublicClass.IISSQLiteData = string.Format("Data Source={0}\\DB\\IISDB.db", PublicClass.RunAddress);
                
                // Returns before any connection string is set, leaving AsyncAccess to open the
                // database page without a message.
                if (PublicClass.SqlServer == "localhost" && PublicClass.SqlPwd == "")
                {
                    RetValue = "6";
                    return;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("ERROR:" + ex.Message);
            }
            try
            {
                /*3.数据库连接*/
                DbHelperSQL.connectionStringtext = string.Format("server={0};database=master;uid={1};pwd={2}", PublicClass.SqlServer, PublicClass.SqlUser, PublicClass.SqlPwd);
                DbHelperSQL.connectionStringtextSqlNew = string.Format("server={0};database=RalmevelSystemData;uid={1};pwd={2}", PublicClass.SqlServer, PublicClass.SqlUser, PublicClass.SqlPwd);
                DbHelperSQL.connectionString = string.Format("server={0};database={1};uid={2};pwd={3}", PublicClass.SqlServer, SqlDbs, PublicClass.SqlUser, PublicClass.SqlPwd);
                DbHelperSQLite.connectionString = string.Format("Data Source={0}\\SystemConfig\\AppDataModel.DB", PublicClass.RunAddress);
                // Example: a stored SqlDbs of " Master " trims and lowercases to "master", giving
                // code "4" and the prompt to set up the database connection.
                if (!string.IsNullOrEmpty(SqlDbs) && SqlDbs.Trim().ToLower() == "master")
                {
                    RetValue = "4";
                    return;
                }
                //启动Server服务
                System.ServiceProcess.ServiceController service2 = new System.ServiceProcess.ServiceController("MSSQLSERVER");
                /*1.启动Sql Server服务*/
                if (InstallData.ExistSqlServerService() && !InstallData.IsServiceControllerStart(service2))
                {//判断是否存在该服务
                    try
                    {
                        service2.Start();
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("开启SQLServer服务失败:" + ex.Message);
                    }
                }
                WELRENIX.Install install = new WELRENIX.Install();
                // A false result ends with code "5", so the PublicClass fill-ins below are
                // skipped.
                if (!install.IsNew())//读取管家婆数据库失败
                {
                    RetValue = "5";
                    return;
                }

                // Fills only blank PublicClass values; the server, user and password fallbacks are
                // the strings as read from the file, not the decrypted ones.
                if (PublicClass.SqlDbs.Length == 0)
                {
                    PublicClass.SqlDbs = SqlDbs;
                }
                if (PublicClass.EditionName.Length == 0)
                {
                    PublicClass.EditionName = EditionName;
                }
                if (PublicClass.SqlUser.Length == 0)
                {
                    PublicClass.SqlUser = UserName;
                }
                if (PublicClass.SqlServer.Length == 0)
                {
                    PublicClass.SqlServer = ServerIP;
                }
                if (PublicClass.SqlPwd.Length == 0)
                {
                    PublicClass.SqlPwd = UserPwd;
                }

                PublicClass.SqliteFileData = System.Windows.Forms.Application.StartupPath + "\\DB\\Belrator.db";
            }
            catch (Exception ex)
            {
                LogHelper.Error("读取服务器配置数据失败,请检查DataCfgXml.DB数据为空:" + ex.Message);
            }
        }


        #region Setting Command

        /// <summary>
        /// Opens the settings dialog modally; the argument is not read, so the port branch's true
        /// has no effect beyond calling it.
        /// </summary>
        private void OnWindowSetting(object obj)
        {
            WindowSetting h = new WindowSetting();
            h.ShowDialog();
        }

        public ICommand WindowSettingCommand { get; }
        #endregion


        #region About Command

        private void OnWindowAbout(object obj)
        {
            WindowAbout h = new WindowAbout();
            h.ShowDialog();
        }

        public ICommand WindowAboutCommand { get; }
        #endregion

        #region 点击反馈图标响应事件

        /// <summary>
        /// 点击反馈图标响应事件
        /// </summary>
        public ICommand ClickFeedback
        {
            get
            {
                // Each read builds a new command that hands the feedback web address to
                // Process.Start.
                return new DelegateCommand(obj =>
                {
                    //点击反馈图标跳转到反馈界面
                    Process pu = new Process();
                    pu.StartInfo.FileName = "http://www.vendor.example";
                    pu.Start();
                });
            }
        }

        #endregion

        #region 点击帮助图标响应事件

        /// <summary>
        /// 点击帮助图标响应事件
        /// </summary>
        public ICommand ClickHelp
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    //点击帮助图标跳转到帮助界面
                    Process pu = new Process();
                    pu.StartInfo.FileName = "http://www.vendor.example/help/";
                    pu.Start();
                });
            }
        }

        #endregion
        #region 点击关闭图标响应事件

        /// <summary>
        /// 点击关闭图标响应事件
        /// </summary>
        public ICommand ExitCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Shuts the application down only on Yes; No leaves everything running.
                    if (System.Windows.MessageBox.Show("您确认要退出程序吗？", "警告", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Asterisk) == System.Windows.MessageBoxResult.Yes)
                        System.Windows.Application.Current.Shutdown();
                });
            }
        }
        #endregion
    }
}
