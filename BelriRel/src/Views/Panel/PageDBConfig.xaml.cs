/*
 * Database configuration page whose code only loads its XAML-defined interface.
 */
using System.Windows;
using System.Windows.Controls;

namespace BelriRel.Views.Panel
{
    /// <summary>
    /// PageDBConfig.xaml 的交互逻辑
    /// </summary>
    public partial class PageDBConfig : Page
    {
        public PageDBConfig()
        {
            InitializeComponent();
        }

    }
}
