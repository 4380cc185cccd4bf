/*
 * A dialog for a database creation error. The confirm button closes it, and the hyperlink opens a
 * fixed download address through cmd's start command in a hidden window; any failure to launch is
 * swallowed.
 */
using MahApps.Metro.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BelriRel.Views.Window
{
    /// <summary>
    /// CreateDbErrorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CreateDbErrorWindow : MetroWindow
    {
        public CreateDbErrorWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Confirm_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            string fileurl = "http://app.vendor.example/setup/tools/sqlserver/systemdata.zip";
            // ^ is cmd's escape character, so & is not read as a command separator, and spaces are
            // percent-encoded so the URL stays one argument.
            fileurl = fileurl.Replace("&", "^&").Replace(" ", "%20");
            try
            {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("cmd", "/c start " + fileurl) { UseShellExecute = false, CreateNoWindow = true });
            }
            catch (Exception) { }
        }
    }
}
