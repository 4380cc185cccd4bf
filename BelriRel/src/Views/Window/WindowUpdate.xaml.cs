/*
 * An update window that cancels its own closing and hides instead. WindowAbout brings it forward
 * while it is visible and creates a new one once it is hidden.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using RALMEVELServer.Core.Common;
using RALMEVELServer.Core.Helper;

namespace BelriRel.Views.Window
{
    /// <summary>
    /// WindowUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class WindowUpdate : MetroWindow
    {
        public WindowUpdate()
        {
            InitializeComponent();
        }

        private void MetroWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }
    }
}
