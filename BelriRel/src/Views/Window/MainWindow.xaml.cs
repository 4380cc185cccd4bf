using System;
using System.ComponentModel;
using System.Windows;
using BelriRel.Command;
using BelriRel.ViewModel;
using MahApps.Metro.Controls;
using RALMEVELServer.Core.Helper;
using Forms = System.Windows.Forms;

namespace BelriRel.Views.Window
{
    /// <summary>
    /// The program's window (App.xaml's StartupUri): shows the pages in its frame through the WindowHelper
    /// hooks, keeps a tray icon with MainWindowModel.NotifyIconText, and in port mode runs the web host
    /// while it is open.
    /// </summary>
    public partial class MainWindow : MetroWindow
    {
        private readonly Forms.NotifyIcon notifyIcon = new Forms.NotifyIcon { Icon = System.Drawing.SystemIcons.Application, Visible = true };

        public MainWindow()
        {
            InitializeComponent();
            WindowHelper.ShowPageDBConfig = () => ShowPage("PageDBConfig");
            WindowHelper.ShowPageAddVirtualDirectory = () => ShowPage("PageAddVirtualDirectory");
            WindowHelper.ShowPageVirtualDirectoryManagement = () => ShowPage("PageVirtualDirectoryManagement");
            WindowHelper.ShowPageAccountSetManagement = () =>
            {
                ShowPage("PageAccountSetManagement");
                // The database is reached from here on, so the web back end is served in port mode.
                if (PublicClass.IsIISsupported == "false" && PublicClass._server == null)
                {
                    new WindowHelper().StartIISservice();
                }
            };

            MainViewModel.MainWindowModel.PropertyChanged += MainWindowModel_PropertyChanged;
            notifyIcon.DoubleClick += (s, e) => ShowFromTray();
            // Minimised, and at a start with -s, the window waits in the tray.
            StateChanged += (s, e) => { if (WindowState == WindowState.Minimized) Hide(); };
            Loaded += (s, e) => { if (PublicClass.RunMinimizeForm) Hide(); };
            Closed += MainWindow_Closed;
            DataContext = new MainViewModel();
        }

        private void ShowPage(string page)
        {
            MainFrame.Navigate(new Uri("/Views/Panel/" + page + ".xaml", UriKind.Relative));
        }

        private void ShowFromTray()
        {
            Show();
            WindowState = WindowState.Normal;
            Activate();
        }

        private void BtnMakeScripts_Click(object sender, RoutedEventArgs e)
        {
            new MakeScriptsLoginWindow { Owner = this }.ShowDialog();
        }

        /// <summary>The tray icon's text holds at most 63 characters.</summary>
        private void MainWindowModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string text = MainViewModel.MainWindowModel.NotifyIconText ?? string.Empty;
            notifyIcon.Text = text.Length > 63 ? text.Substring(0, 63) : text;
        }

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            notifyIcon.Dispose();
            if (PublicClass._server != null)
            {
                PublicClass._server.Dispose();
            }
            Application.Current.Shutdown();
        }
    }
}
