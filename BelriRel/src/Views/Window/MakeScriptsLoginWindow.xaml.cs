/*
 * A window that only loads its XAML and closes itself when its button is clicked.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace BelriRel.Views.Window
{
    /// <summary>
    /// MakeScriptsLoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MakeScriptsLoginWindow : MetroWindow
    {
        public MakeScriptsLoginWindow()
        {
            InitializeComponent();
        }

        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
