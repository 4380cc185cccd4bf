/*
 * Backs the settings window: it shows or hides the port field, reads and writes the current user's
 * startup entry, and changes the listening port. The constructor fills the bound values on the UI
 * thread. OnOk first applies any change to the startup checkbox. Then, only when
 * PublicClass.IsIISsupported is "false", it checks the new port, stops the running server, starts
 * it again on that port, and writes the port to the XML config only if the restart sets
 * IsEnableIIS. DialogResult is the result the window reads: OnCancel sets it to false.
 */
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.ServiceProcess;
using DBUtility;
using BelriRel.Command;
using BelriRel.Model;
using BelriRel.Views.Window;
using WELRENIX;
using RALMEVELServer.Core.Common;
using RALMEVELServer.Core.Helper;
using RALMEVELServer.Core.MVVM;
using RALMEVELServer.Core.Model;
using Microsoft.Win32;
using System.Windows.Controls;
using RalmevelIISManger;
using WebHelper;
using System.Management;
using BelriRel.Service;
using System.Text.RegularExpressions;

namespace BelriRel.ViewModel
{
    /// <summary>
    /// 系统设置ViewModel
    /// </summary>
    public class WindowSettingViewModel : ViewModelBase
    {
        #region Field
        /// <summary>
        /// CheckPorts and StartIISservice in OnOk are called through this instance.
        /// </summary>
        private WindowHelper Helper = new WindowHelper();//用于拿到复用的后台命令
        /// <summary>
        /// AutoRun holds the startup state read at load time. Saving compares PowerBoot with it and
        /// touches the registry only when the checkbox changed.
        /// </summary>
        private bool AutoRun = true;
        private String _Port; //端口
        private Visibility _SpPort;
        private bool _PowerBoot; //开机启动
        /// <summary>
        /// Backing field for the lazy MainWindowModel property. OnOk updates the tray text through
        /// MainViewModel.MainWindowModel, not through this property.
        /// </summary>
        private MainWindowModel _MainWindowModel;//用于Mian界面板显示
        private bool? _dialogResul;
        #endregion

        #region Constructor
        public WindowSettingViewModel()
        {
            // Both commands are built once here and exposed through getter-only properties, so the
            // view always binds to the same instances.
            SaveCommand = new DelegateCommand(OnOk);
            CancelCommand = new DelegateCommand(OnCancel);
            // The constructor returns before Port, SpPort and PowerBoot are filled. Until the
            // UI-thread callback runs, AutoRun keeps its default of true.
            Task.Factory.StartNew(() =>
            {
                UIExecute.Run(() =>
                {
                    // IsIISsupported is compared as text, so only the exact strings "true" and
                    // "false" select a branch.
                    if (PublicClass.IsIISsupported == "true")
                    {
                        // On this branch Port is never assigned and stays null. OnOk then goes to
                        // the cloud-version message because IsIISsupported is not "false".
                        SpPort = Visibility.Collapsed;
                    }
                    else
                    {
                        Port = PublicClass.port.ToString();
                    }
                    PowerBoot = AutoRunJudge();
                    // AutoRun is taken from the same registry read as PowerBoot, so the checkbox
                    // starts out equal to it and counts as unchanged.
                    AutoRun = PowerBoot;
                });
            });
        }
        #endregion
        #region Property
        /// <summary>
        /// 端口
        /// </summary>
        public String Port
        {
            get { return _Port; }
            set
            {
                _Port = value;
                OnPropertyChanged("Port");
            }
        }
        /// <summary>
        /// SP IIS端口选择 
        /// </summary>
        public Visibility SpPort
        {
            get { return _SpPort; }
            set
            {
                _SpPort = value;
                OnPropertyChanged("SpPort");
            }
        }
        /// <summary>
        /// 开机启动
        /// </summary>
        public bool PowerBoot
        {
            get { return _PowerBoot; }
            set
            {
                _PowerBoot = value;
                OnPropertyChanged("PowerBoot");
            }
        }

        /// <summary>
        ///  用于Mian界面板显示实体
        /// </summary>
        public MainWindowModel MainWindowModel
        {
            get
            {
                if (_MainWindowModel == null)
                {
                    _MainWindowModel = new MainWindowModel();
                }
                return _MainWindowModel;
            }
            set
            {
                _MainWindowModel = value;
                OnPropertyChanged("MainWindowModel");
            }
        }
        public bool? DialogResult
        {
            get
            {
                return _dialogResul;
            }
            set
            {
                // The change event fires only on a real change. Setting false twice in a row
                // raises it once.
                if (_dialogResul != value)
                {
                    _dialogResul = value;
                    OnPropertyChanged("DialogResult");
                }
            }
        }
        #endregion
        #region 辅助函数
       
       
        /// <summary>
        /// 是否启动开机启动判断
        /// </summary>
        private bool AutoRunJudge()
        {
            // Status starts as true and becomes false only when the value is missing or the lookup
            // throws.
            bool Status = true;
            string BelriRelAddress = PublicClass.RunAddress;
            // The Run value is named by the program folder path, so the check looks up that name
            // rather than the executable path.
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
            try
            {
                // CreateSubKey opens the Run key, or creates it if it is missing, so registryKey
                // is not null when it reaches this lookup.
                if (registryKey.GetValue(BelriRelAddress) == null) { Status = false; }
            }
            catch (Exception)
            {
                Status = false;
            }
            return Status;
        }
        /// <summary> 
        /// 开机自启设置，开机自动启动程序
        /// </summary>
        private void AutoRunAfterStart()
        {
            string BelriRelAddress = PublicClass.RunAddress;
            RegistryKey registryKey = Registry.CurrentUser;
            //Software\\Microsoft\\Windows\\CurrentVersion\\Run为开机自启注册表路径
            RegistryKey run = registryKey.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
            // A value is written only if none exists yet. An existing entry is left as it is and
            // no message is shown.
            if (run.GetValue(BelriRelAddress) == null)
            {
                try
                {
                    //在路径后拼接-s参数，用于开机自启识别，无参数图形化界面。
                    run.SetValue(BelriRelAddress, BelriRelAddress + "\\BelriRel.exe -s");
                    registryKey.Close();
                    MessageBox.Show("开机自启成功！", "温馨提示");
                }
                catch (Exception)
                {
                    MessageBox.Show("开机自启失败！", "温馨提示");
                }
            }
        }
        /// <summary>
        /// 取消开机自启动
        /// </summary>
        private void DeleteSubKey()
        {
            string BelriRelAddress = PublicClass.RunAddress;
            RegistryKey registryKey = Registry.CurrentUser;
            // OpenSubKey returns null when the key is missing. The call on run then throws inside
            // the try and shows the failure message.
            RegistryKey run = registryKey.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", true);
            try
            {
                // DeleteValue throws when the value does not exist. The catch turns that into the
                // failure message.
                run.DeleteValue(BelriRelAddress);
                MessageBox.Show("已关闭开机自启！", "温馨提示");
                registryKey.Close();
            }
            catch (Exception)
            {
                MessageBox.Show("关闭自启失败！", "温馨提示");
            }
        }
        #endregion
        #region Command
        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }
        private void OnCancel(object obj)
        {
            DialogResult = false;
        }
        /// <summary>
        /// 保存
        /// </summary>
        private void OnOk(object obj)
        {
            // Result becomes true only after a successful port change. Only that case updates the
            // tray text after the try block.
            bool Result = false;
            try
            {
                //开机启动
                if (PowerBoot != AutoRun)
                {
                    if (PowerBoot)
                    {
                        AutoRunAfterStart();
                    }
                    else
                    {
                        DeleteSubKey();
                    }
                }
                // Any other value of IsIISsupported goes to the cloud-version message. By then a
                // startup change has already been written.
                if (PublicClass.IsIISsupported == "false")
                {
                    // When the trimmed text equals the current port, nothing about the port has
                    // changed, and control passes to the "no change" check below.
                    if (Port.Trim() != PublicClass.port.ToString())
                    {
                        //判断端口格式
                        //6868-65535
                        Regex r = new Regex(@"^([0-9]|[1-9]\d|[1-9]\d{2}|[1-9]\d{3}|[1-5]\d{4}|6[0-4]\d{3}|65[0-4]\d{2}|655[0-2]\d|6553[0-5])$");
                        // The pattern accepts 0 to 65535 with no leading zeros and no spaces,
                        // because it is matched against the untrimmed text. For example, "70000"
                        // and "06868" fail here, and "6000" passes here but is rejected by the
                        // 6868 lower bound that follows.
                        if (!r.IsMatch(Port))
                        {
                            MessageBox.Show("端口号格式有误，请输入数字且范围为【6868-65535】", "温馨提示"); return;
                        }
                        else if (double.Parse(Port) < 6868 || double.Parse(Port) > 65535)
                        {
                            MessageBox.Show("端口号格式有误，请输入数字且范围为【6868-65535】", "温馨提示"); return;
                        }
                        else if (!Helper.CheckPorts(Convert.ToInt32(Port.Trim())))
                        {
                            // Clearing _server and IsEnableIIS here means that afterwards
                            // IsEnableIIS reflects only the new StartIISservice attempt.
                            if (PublicClass._server != null)
                            {
                                //注意先需停止监听才能更改端口
                                PublicClass._server.HostStopped();
                                //注意先需ShutDown才反注册成功
                                PublicClass._server.ShutDown();
                                PublicClass._server.Dispose();
                                PublicClass._server = null;
                                PublicClass.IsEnableIIS = false;

                            }

                            //1.先赋值端口号
                            PublicClass.port = Convert.ToInt32(Port.Trim());
                            //2.再调用服务启动事件
                            Helper.StartIISservice();

                            //验证服务启动成功后，端口号写入xml中
                            if (PublicClass.IsEnableIIS)
                            {
                                //将配置保存到XML文件中
                                PublicXML.UpdateXml("Ports", PublicClass.port.ToString(), "SqlSource");
                            }
                            else
                            {
                                // On this path PublicClass.port already holds the new value and
                                // the old server has been disposed, while the XML still holds the
                                // old port.
                                MessageBox.Show("保存失败", "温馨提示");
                                return;
                            }

                            // The tray text is rebuilt later from PublicClass.port, which now
                            // holds the new value.
                            Result = true;
                            MessageBox.Show("端口号修改成功！", PublicClass.SystemName + "提示您", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                        else
                        {
                            // A true result from CheckPorts is treated as the port being in use,
                            // and the server is left untouched.
                            MessageBox.Show("系统检测到" + PublicClass.SystemName + "端口号" + Port + "端口被占用，请修改！", "温馨提示");
                            Result = false;
                            return;
                        }
                    }
                    else if (PowerBoot == AutoRun)
                    {
                        // This is shown only when neither the port nor the startup checkbox
                        // changed. A startup change with the same port skips this and reaches
                        // DialogResult = true with Result still false.
                        MessageBox.Show("您未做任何操作！", "温馨提示");
                            return;
                        
                    }
                }
                else
                {
                    // Reached whenever IsIISsupported is not "false", so on this branch the dialog
                    // never closes through OnOk.
                    MessageBox.Show("云版权限暂未开放，有需求请联系客服！", "温馨提示");
                    return;
                }


            }
            catch (Exception e)
            {
                // Any exception in the save steps ends here, and DialogResult is left unset.
                MessageBox.Show("保存失败", "温馨提示" + e);
                // Changes made before the exception stay in place, such as a registry write or a
                // new PublicClass.port value. The exception text goes into the caption argument,
                // not the message body.
                return;
            }

            //更改MainWindow界面显示内容
            if (Result)
            {
                //菜单气泡赋值
                MainViewModel.MainWindowModel.NotifyIconText = "服务器:" + PublicClass.SqlServer + "\r\n端口:" + PublicClass.port;
            }
 
            // Setting DialogResult to true is the signal for the bound window to close with
            // success.
            DialogResult = true;


        }

        #endregion


    }

}
