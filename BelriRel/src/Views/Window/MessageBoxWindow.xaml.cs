/*
 * The view behind CustomMessageBox. It binds to itself, starts with all four buttons collapsed and
 * Result set to None. Each click handler stores its matching result and closes the window. Callers
 * set the text, image and button visibility before ShowDialog and read Result after it returns.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace BelriRel.Views.Window
{
    public partial class MessageBoxWindow : MetroWindow
    {
        public string MessageBoxText { get; set; }
        public string ImagePath { get; set; }

        public Visibility OkButtonVisibility { get; set; }
        public Visibility CancelButtonVisibility { get; set; }
        public Visibility YesButtonVisibility { get; set; }
        public Visibility NoButtonVisibility { get; set; }

        public CustomMessageBoxResult Result { get; set; }

        public MessageBoxWindow()
        {
            InitializeComponent();

            // The window is its own DataContext, so the XAML binds directly to these properties.
            DataContext = this;

            OkButtonVisibility = Visibility.Collapsed;
            CancelButtonVisibility = Visibility.Collapsed;
            YesButtonVisibility = Visibility.Collapsed;
            NoButtonVisibility = Visibility.Collapsed;

            // None is the value left when the window closes through anything other than a button.
            Result = CustomMessageBoxResult.None;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CustomMessageBoxResult.OK;
            this.Close();
        }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CustomMessageBoxResult.Yes;
            this.Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CustomMessageBoxResult.No;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CustomMessageBoxResult.Cancel;
            this.Close();
        }
    }
}
