/*
 * Shows a modal message box built from MessageBoxWindow and returns the button the user picked.
 * The icon selects an image path. The button set decides which buttons are made visible, and
 * unknown values fall back to OK alone. Because ShowDialog blocks, Result is read only after the
 * window closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace BelriRel.Views.Window
{
    public class CustomMessageBox
    {
        public static CustomMessageBoxResult Show(
            string messageBoxText,
            CustomMessageBoxButton messageBoxButton,
            CustomMessageBoxIcon messageBoxImage)
        {
            // The dialog is owned by the main window and kept topmost, so it stays above the
            // application.
            var messageBoxWindow = new MessageBoxWindow
            {
                Owner = System.Windows.Application.Current.MainWindow,
                Topmost = true,
                MessageBoxText = messageBoxText,
            };

            // Icons without a case, including Information, leave ImagePath unset. Warning and
            // Error share one image.
            switch (messageBoxImage)
            {
                case CustomMessageBoxIcon.Question:
                    messageBoxWindow.ImagePath = "/Images/question.png";
                    break;
                case CustomMessageBoxIcon.Warning:
                case CustomMessageBoxIcon.Error:
                    messageBoxWindow.ImagePath = "/Images/alert.png";
                    break;
            }

            switch (messageBoxButton)
            {
                case CustomMessageBoxButton.OK:
                    messageBoxWindow.OkButtonVisibility = Visibility.Visible;
                    break;
                case CustomMessageBoxButton.OKCancel:
                    messageBoxWindow.OkButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    break;
                case CustomMessageBoxButton.YesNo:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    break;
                case CustomMessageBoxButton.YesNoCancel:
                    messageBoxWindow.YesButtonVisibility = Visibility.Visible;
                    messageBoxWindow.NoButtonVisibility = Visibility.Visible;
                    messageBoxWindow.CancelButtonVisibility = Visibility.Visible;
                    break;
                default:
                    messageBoxWindow.OkButtonVisibility = Visibility.Visible;
                    break;
            }
            // Closing the window without a button leaves Result at None.
            messageBoxWindow.ShowDialog();

            return messageBoxWindow.Result;
        }
    }
}
