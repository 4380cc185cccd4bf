/*
 * A settings window whose language combo box is filled from I18N.LanguageIndex when it is
 * constructed.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using BelriRel.ViewModel;

namespace BelriRel.Views.Window
{
    /// <summary>
    /// WindowSetting.xaml 的交互逻辑
    /// </summary>
    public partial class WindowSetting : MetroWindow
    {
        public WindowSetting()
        {
            InitializeComponent();

            cbOptLanguages.ItemsSource = I18N.LanguageIndex;
        }
    }
}
