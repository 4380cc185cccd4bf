/*
 * Sets up the WPF application at startup and routes every uncaught exception to one handler. Three
 * global exception sources share HandleException, which shows the message to the user and logs the
 * full exception. Startup then reads the "-s" argument into a minimize flag, records the run
 * directory and exits when another copy is running from the same folder. Shared services are
 * initialized and the language and IIS settings are read from config. On the first run after
 * install, release notes open in Notepad once.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Threading;
using BelriRel.Command;
using RALMEVELServer.Core.Helper;
using RALMEVELServer.Core.Common;
using BelriRel.ViewModel;

namespace BelriRel
{

    public partial class App : Application
    {
        /// <summary>
        /// The handlers are registered before the rest of startup, so failures in the later
        /// initialization steps also reach HandleException.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            //包含捕获异常的事件
            RegisterEvents();
            base.OnStartup(e);
            if (e.Args.Length > 0)
            {
                string param = e.Args[0];
                if (!string.IsNullOrEmpty(param) && param == "-s") //-s表示程序最小化到托盘 
                {
                    PublicClass.RunMinimizeForm = true;
                }
            }
            // RunAddress must be set before FirstInstance, which builds the exe path it compares
            // against from this value.
            PublicClass.RunAddress = AppDomain.CurrentDomain.BaseDirectory; //获取程序运行目录
            PublicClass.Path = PublicClass.RunAddress;

            this.FirstInstance();
            UIExecute.Initialize();
            Broadcast.Initialize(); //Broadcast
            Storage.Initialize();
            I18N.Initialize();
            // The language is read from config only after I18N.Initialize has run.
            I18N.CurrentLanguage = WindowHelper.GetAppConfig("LanguageCode"); //从配置读取
            PublicClass.IsIISsupported = WindowHelper.GetAppConfig("IsIISsupported").ToLower();

            //如果配置文件中FirstInstall的值为true,就提示升级服务器包含的内容
            if (WindowHelper.GetAppConfig("FirstInstall") == "true")  
            {
                // The notes file name is SystemName with a fixed suffix, looked up in the run
                // directory.
                string filePath = PublicClass.RunAddress + "\\" + PublicClass.SystemName + "发版功能.txt";
                if (InstallData.Boo_FileExist(filePath))
                {
                    Process.Start("notepad.exe", filePath);//提示更新
                }

                // FirstInstall is reset to "false" even when the notes file is missing, so the
                // check runs only once.
                WindowHelper.UpdateAppConfig("FirstInstall", "false");
            }
        }

        #region 异常处理
        private void RegisterEvents()
        {
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        /// 主线程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            try
            {
                if (e.Exception != null)
                {
                    HandleException(e.Exception);
                }
            }
            catch(Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                // SetObserved sits in finally, so the exception is marked observed even if
                // HandleException throws, and the runtime's unobserved-task policy is not applied.
                e.SetObserved();
            }
        }

        /// <summary>
        /// 后台线程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // ExceptionObject is typed as object, and a thrown value that is not an Exception
                // is ignored.
                Exception ex = e.ExceptionObject as Exception;
                if (ex != null)
                {
                    HandleException(ex);
                }
            }
            catch (Exception exception)
            {
                HandleException(exception);
            }
        }

        /// <summary>
        /// UI线程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                HandleException(e.Exception);
            }
            catch (Exception ex)
            {
                HandleException(ex);
            }
            finally
            {
                // Setting Handled keeps the application running after a UI-thread exception
                // instead of letting it terminate.
                e.Handled = true;
            }
        }

        /// <summary>
        /// The user sees only ex.Message, while the log gets the full ToString with its stack
        /// trace.
        /// </summary>
        static void HandleException(Exception ex)
        {
            MessageBox.Show("出错了，请与开发人员联系：" + ex.Message);
            DBUtility.LogHelper.Error("UI线程未捕获异常处理事件" + ex.ToString());
        }
        #endregion

        public void FirstInstance()
        {
            Process currentProcess = null;
            Process[] Processes = Process.GetProcesses(); 
            //如果同目录下有2个以上的BelriRel.exe开启，再开启一个BelriRel就会提示：同一目录下不支持多开
            short num = 0;
            foreach (Process singleProcess in Processes)
            {
                currentProcess = singleProcess;
                if (currentProcess.ProcessName == "BelriRel" && currentProcess.MainModule.FileName == Path.Combine(PublicClass.RunAddress, "BelriRel.exe"))
                {
                    num = (short)(num + 1);
                }
            }
            if (num >= 2)
            {
                if (MessageBox.Show("同一目录下不支持多开，如需开启多个服务端，请分开安装！", "警告", MessageBoxButton.OK, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
                {
                    Environment.Exit(0);
                }
            }
        }
    }
}
