/*
 * Backs the database settings page: it loads the stored SQL Server address, user and password,
 * checks the entered values, and on save rebuilds the shared static connection strings, tests the
 * server through Install, writes the settings to PublicClass and the encoded XML config, and
 * creates the system database. SaveCommand validates on the UI thread, then ExcuteSave runs Save
 * on a worker thread while IsBusy shows a busy overlay. ExcuteSave then maps Save's status string
 * to a page change, an error window or a message, back on the UI thread. CancelCommand either
 * returns to account-set management or offers to end the program when no connection has been set
 * up yet.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using DBUtility;
using BelriRel.Command;
using BelriRel.Views.Window;
using WELRENIX;
using RALMEVELServer.Core.Common;
using RALMEVELServer.Core.Helper;
using RALMEVELServer.Core.MVVM;
using RALMEVELServer.Core.Model;

namespace BelriRel.ViewModel
{
    /// <summary>
    /// 数据库配置设置ViewModel
    /// </summary>
    public class PageDBConfigViewModel : ViewModelBase
    {
        private WindowHelper Helper = new WindowHelper();//用于拿到复用的后台命令
        #region Field
        /// <summary>
        /// Busy overlay flag; ExcuteSave sets it true before Save runs and false once the result is
        /// being handled.
        /// </summary>
        private bool _IsBusy;
        private String _busyTitle;
        private ObservableCollection<String> _IpList;//IP列表
        //服务器IP
        private String _ServerIP; 
        //用户名
        private String _UserName;
        //密码
        private String _UserPwd; 
        #endregion

        public PageDBConfigViewModel()
        {
            // The fields start from the stored PublicClass settings, so the page opens showing the
            // current configuration.
            InitData();
        }

        #region Property 
        /// <summary>
        /// 判断是否忙碌中，基于该属性，将显示一个busy窗体，阻止用户操作
        /// </summary>
        public bool IsBusy
        {
            get { return _IsBusy; }
            set
            {
                _IsBusy = value;
                // The change notice is raised on every set, even when the value is unchanged.
                this.OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// 加载页面标题
        /// </summary>
        public string BusyTitle
        {
            get { return _busyTitle; }
            set
            {
                _busyTitle = value;
                this.OnPropertyChanged("BusyTitle");
            }
        } 
        /// <summary>
        /// IP列表
        /// </summary>
        public ObservableCollection<String> IpList
        {
            get { return _IpList; }
            set
            {
                _IpList = value;
                this.OnPropertyChanged("IpList");
            }
        }
        /// <summary>
        /// 服务器IP
        /// </summary>
        public String ServerIP
        {
            get { return _ServerIP; }
            set
            {
                _ServerIP = value;
                this.OnPropertyChanged("ServerIP");
            }
        }
        /// <summary>
        /// 用户名
        /// </summary>
        public String UserName
        {
            get { return _UserName; }
            set
            {
                _UserName = value;
                this.OnPropertyChanged("UserName");
            }
        }
        /// <summary>
        /// 密码
        /// </summary>
        public String UserPwd
        {
            get { return _UserPwd; }
            set
            {
                _UserPwd = value;
                this.OnPropertyChanged("UserPwd");
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// 保存
        /// </summary>
        public System.Windows.Input.ICommand SaveCommand
        {
            get
            {
                // A new DelegateCommand is built on each read of the property; the action reads
                // the current field values when it runs, so every instance behaves the same.
                return new DelegateCommand((obj) =>
                {
                    //校验数据
                    string result = string.Empty;

                    if (string.IsNullOrEmpty(ServerIP))
                    {
                        result = "请输入数据库地址";
                    }
                    else if (string.IsNullOrEmpty(UserName))
                    {
                        result = "请输入用户名";
                    }
                    // At most one message is shown, and the address check takes precedence over
                    // the user-name check because of the else-if.
                    if (!string.IsNullOrEmpty(result))
                    {
                        CustomMessageBox.Show(result, CustomMessageBoxButton.OK,
                            CustomMessageBoxIcon.Question);
                        return;
                    }
                    else
                    {
                        // The SQLite file path is built under PublicClass.RunAddress as
                        // SystemConfig\AppDataModel.DB.
                        DBUtility.DbHelperSQLite.connectionString = string.Format("Data Source={0}\\SystemConfig\\AppDataModel.DB", RALMEVELServer.Core.Helper.PublicClass.RunAddress);//数据库连接字符串
                        // Both SQL Server strings take the entered values: this one targets master
                        // and the next one the RalmevelSystemData database. Save sets them again
                        // and puts them back from PublicClass when a check fails.
                        DbHelperSQL.connectionStringtext = string.Format("server={0};database=master;uid={1};pwd={2}", ServerIP, UserName, UserPwd);//数据库连接字符串
                        DbHelperSQL.connectionStringtextSqlNew = string.Format("server={0};database=RalmevelSystemData;uid={1};pwd={2}", ServerIP, UserName, UserPwd);//数据库连接字符串
                        ExcuteSave();
                    }
                });
            }
        }
        

        /// <summary>
        /// 取消
        /// </summary>
        public System.Windows.Input.ICommand CancelCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {

                    // In this class DatabaseConnectionStatus is set true after a successful save;
                    // it decides whether cancelling can return to the account-set page or can only
                    // end the program.
                    if (RALMEVELServer.Core.Helper.PublicClass.DatabaseConnectionStatus)
                    {
                        //跳转账套管理界面
                        if (RALMEVELServer.Core.Helper.PublicClass.SqlServer == ServerIP & RALMEVELServer.Core.Helper.PublicClass.SqlUser == UserName & RALMEVELServer.Core.Helper.PublicClass.SqlPwd == UserPwd)
                        {
                            // Reached when all three edited values still equal the stored ones, so
                            // nothing would be lost and no prompt is shown.
                            WindowHelper.ShowPageAccountSetManagement();
                        }
                        else
                        {
                            // At least one field differs from the stored value, so leaving
                            // discards the edits; navigation happens only on Yes.
                            if (CustomMessageBox.Show("取消将会丢失现在未保存的数据!", CustomMessageBoxButton.YesNo, CustomMessageBoxIcon.Question) == CustomMessageBoxResult.Yes)
                            {
                                WindowHelper.ShowPageAccountSetManagement.Invoke();
                            }
                        }
                    }
                    else
                    {
                        // Without a saved configuration, cancelling only offers to end the process
                        // with exit code 0; choosing No keeps the page open.
                        if (CustomMessageBox.Show("您还未设置数据库配置，取消将退出" + RALMEVELServer.Core.Helper.PublicClass.SystemName + "程序!", CustomMessageBoxButton.YesNo, CustomMessageBoxIcon.Question) == CustomMessageBoxResult.Yes)
                        {
                            System.Environment.Exit(0);
                        }
                    }


                });
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // The values are trimmed on load, while PublicClass keeps them as stored, and
            // CancelCommand compares against the stored form.
            ServerIP = RALMEVELServer.Core.Helper.PublicClass.SqlServer.Trim();
            UserName = RALMEVELServer.Core.Helper.PublicClass.SqlUser.Trim();
            UserPwd = RALMEVELServer.Core.Helper.PublicClass.SqlPwd.Trim();
        }

        /// <summary>
        /// 保存数据库配置
        /// </summary>
        private async void ExcuteSave()
        {
            // Set before the worker starts, so the overlay stays visible for the whole check.
            BusyTitle = "正在连接数据库请稍后";
            IsBusy = true;
            string ReturnValues = string.Empty;
            // Save runs on a worker thread, which then sleeps 8000 ms, so the overlay stays up at
            // least eight seconds after Save returns; ReturnValues is read only after this await
            // completes.
            await TaskEx.Run(() => { ReturnValues = Save(); System.Threading.Thread.Sleep(8000); });
            // The result handling is scheduled on the synchronization context that is current
            // after the first await, the UI one when the command fires from the view, because it
            // changes bound properties and opens windows.
            await Task.Factory.StartNew(() =>
            {
                try
                {
                    IsBusy = false;
                    string hubTei = string.Empty;
                    // Maps Save's status: "0" is success, "1" a failed connection test, "2" an
                    // exception during the check or the config write, and "3" a failure while
                    // creating the database. Any other value is already a readable message, such
                    // as the version-check text, and is shown unchanged.
                    switch (ReturnValues)
                    {
                        case "0":
                            hubTei = "SUC";
                            break;
                        case "1":
                        case "2":
                            hubTei = "连接SQL服务器失败! \r\n请检查数据库连接地址、端口、用户名、密码后再重试。";
                            break;
                        case "3":
                            hubTei = "创建wltsystemdata数据库出错，请检查安装目录中是否已存在该数据库!如已存在请直接附加到数据库中";
                            break;
                        default:
                            hubTei = ReturnValues;
                            break;
                    }

                    // On success the connection is marked usable, VirtualName is cleared and the
                    // account-set page opens.
                    if (hubTei == "SUC")
                    {
                        RALMEVELServer.Core.Helper.PublicClass.DatabaseConnectionStatus = true;
                        RALMEVELServer.Core.Helper.PublicClass.VirtualName = string.Empty;//保存成功后需再次检查是否需要创建默认账套
                        WindowHelper.ShowPageAccountSetManagement.Invoke();//跳转账套管理界面
                    }
                    else if (ReturnValues == "3")
                    {
                        // Status "3" gets its own dialog instead of the message box; by this point
                        // Save has already stored the new settings in PublicClass and the XML
                        // file.
                        CreateDbErrorWindow message = new CreateDbErrorWindow();
                        message.ShowDialog();
                    }
                    else
                    {
                        CustomMessageBox.Show(hubTei, CustomMessageBoxButton.OK,
                            CustomMessageBoxIcon.Question);
                    }
                }
                catch (Exception ex)
                {
                    // Errors in this handler are only logged; the overlay was already cleared at
                    // the start of the try.
                    DBUtility.LogHelper.Error("保存数据库配置失败:" + ex.Message);
                }

            }, System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext()).ConfigureAwait(true);

        }


        /// <summary>
        /// Puts the static connection strings back to the last stored PublicClass values, so other
        /// code keeps using the previous working server.
        /// </summary>
        private static void RestoreConnectionStrings()
        {
            // Uses the PublicClass values as stored, without trimming; Save writes the entered
            // values there only after IsOpen returns true.
            DbHelperSQL.connectionStringtext = string.Format("server={0};database=master;uid={1};pwd={2}", RALMEVELServer.Core.Helper.PublicClass.SqlServer, RALMEVELServer.Core.Helper.PublicClass.SqlUser, RALMEVELServer.Core.Helper.PublicClass.SqlPwd);//数据库连接字符串
            DbHelperSQL.connectionStringtextSqlNew = string.Format("server={0};database=RalmevelSystemData;uid={1};pwd={2}", RALMEVELServer.Core.Helper.PublicClass.SqlServer, RALMEVELServer.Core.Helper.PublicClass.SqlUser, RALMEVELServer.Core.Helper.PublicClass.SqlPwd);//数据库连接字符串
        }

        /// <summary>
        /// 保存数据库配置
        /// </summary>
        private string Save()
        {
            // DES is used only to encode the three settings before they go into the XML file.
            DESEncrypt DES = new DESEncrypt();
            // "0" is returned only if every step below succeeds; the other returns carry "1", "2",
            // "3" or a message text for ExcuteSave to map.
            string returnstatus = "0";
            try
            {
                // The strings are rebuilt from the entered values ahead of the Install checks; the
                // failure paths before the config is written put them back with
                // RestoreConnectionStrings.
                DbHelperSQL.connectionStringtext = string.Format("server={0};database=master;uid={1};pwd={2}", ServerIP, UserName, UserPwd);//数据库连接字符串
                DbHelperSQL.connectionStringtextSqlNew = string.Format("server={0};database=RalmevelSystemData;uid={1};pwd={2}", ServerIP, UserName, UserPwd);//数据库连接字符串
                Install checkIns = new Install();
                // When the version check fails, the method returns before PublicClass and the XML
                // are touched. The static connection strings are reset to the stored values.
                if (!checkIns.SQLServerVersionVerification())//sqlserver数据库版本验证
                {
                    RestoreConnectionStrings();
                    return string.Format(" 保存失败!\r\n 此系统需要【SQL Server 2005】或更高版本。");
                }

                // PublicClass and the XML file change only after IsOpen returns true; when it
                // returns false the strings are restored and "1" is returned.
                if (checkIns.IsOpen())
                {
                    //赋值配置文件
                    RALMEVELServer.Core.Helper.PublicClass.SqlServer = ServerIP;
                    RALMEVELServer.Core.Helper.PublicClass.SqlUser = UserName;
                    RALMEVELServer.Core.Helper.PublicClass.SqlPwd = UserPwd;
                    //更新配置文件
                    PublicXML.UpdateXml("ServerIp", DES.MD5Encrypt(RALMEVELServer.Core.Helper.PublicClass.SqlServer, "CONFIG_KEY_PLACEHOLDER"), "SqlSource");
                    PublicXML.UpdateXml("SqlUser", DES.MD5Encrypt(RALMEVELServer.Core.Helper.PublicClass.SqlUser, "CONFIG_KEY_PLACEHOLDER"), "SqlSource");
                    PublicXML.UpdateXml("SqlPwd", DES.MD5Encrypt(RALMEVELServer.Core.Helper.PublicClass.SqlPwd, "CONFIG_KEY_PLACEHOLDER"), "SqlSource");
                    //菜单气泡赋值
                    MainViewModel.MainWindowModel.NotifyIconText = "服务器:" + RALMEVELServer.Core.Helper.PublicClass.SqlServer + "\r\n端口:" + RALMEVELServer.Core.Helper.PublicClass.port;

                }
                else
                {
                    RestoreConnectionStrings();
                    return "1";
                }

            }
            catch (Exception ex)
            {

                // An exception during the checks or the config write is logged, the strings are
                // restored and "2" is returned, which ExcuteSave reports the same way as a failed
                // connection.
                DBUtility.LogHelper.Error("保存数据库配置失败:" + ex.Message);
                RestoreConnectionStrings();
                return "2";
            }

            //初始化数据库
            try
            {
                // Runs only after the configuration was saved, and receives the VirtualName held
                // at this moment; ExcuteSave clears it only after a "0" result.
                RALMEVELServer.Core.Helper.InstallData.CreateSqlDBAndData(RALMEVELServer.Core.Helper.PublicClass.VirtualName);
            }
            catch (Exception e)
            {
                DBUtility.LogHelper.Error("创建wltsystemdata数据库出错:" + e.Message);
                // Nothing is restored here: the new settings stay in PublicClass and the XML file,
                // and ExcuteSave opens CreateDbErrorWindow for "3".
                return "3";
            }

            return returnstatus;
        }

        /// <summary>
        /// 获取本机所有IP和外网IP
        /// </summary>
        /// <param name="DbServer">数据库服务器地址</param>
        public List<string> GetIpAddress(string DbServer)
        {

            // The loopback address always comes first, followed by the addresses NetworkHelper
            // returns for "InterNetwork" that IsValidIP accepts.
            List<string> ipList = new List<string> { "127.0.0.1" };
            ipList.AddRange(NetworkHelper.GetLocalIpAddress("InterNetwork").Where(x => NetworkHelper.IsValidIP(x)));

            // The database server address is added only when no entry equals it exactly, so it
            // appears once even when it is not a local address.
            if (!ipList.Exists(x => x == DbServer)) { ipList.Add(DbServer); } //将sqlserver   server地址添加到服务IP的地址集合中

            ipList.Sort();
            String PublicIp;
            int i = 0;
            do
            {
                // i starts at 0, so the first try uses the default branch (Ipw), then Sohu at i=1
                // and 360 at i=2; the loop stops at the first non-blank answer, after at most
                // three calls.
                switch (i)
                {
                    //第一种方式获取外网IP
                    case 1: PublicIp = NetworkHelper.GetPublicIpAddressBySohu(); break;
                    //第二种方式获取外网IP
                    case 2: PublicIp = NetworkHelper.GetPublicIpAddressBy360(); break;
                    //方式3 （默认使用方式）
                    default: PublicIp = NetworkHelper.GetPublicIpAddressByIpw(); break;
                }
                i++;
            } while (String.IsNullOrWhiteSpace(PublicIp) && i < 3);
            // The public address is appended after sorting, so it is always last; when all three
            // lookups come back blank, nothing is added.
            if (!String.IsNullOrWhiteSpace(PublicIp))
            {
                ipList.Add(PublicIp);
            }
            return ipList;
        }

        #endregion
    }
}
