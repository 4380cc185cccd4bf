using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BelriRel.Views
{
    /// <summary>
    /// A veil laid over a page while it works: shown while IsBusy is true, with the text BusyContent, and
    /// keeping the user from the controls beneath. Place it last in the page's grid, over all rows.
    /// </summary>
    public class BusyIndicator : Border
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(BusyIndicator),
            new PropertyMetadata(false, (d, e) => ((BusyIndicator)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public static readonly DependencyProperty BusyContentProperty = DependencyProperty.Register("BusyContent", typeof(string), typeof(BusyIndicator),
            new PropertyMetadata("请稍候……", (d, e) => ((BusyIndicator)d).text.Text = (string)e.NewValue));

        private readonly TextBlock text = new TextBlock { Text = "请稍候……", FontSize = 16, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };

        public BusyIndicator()
        {
            Visibility = Visibility.Collapsed;
            Background = new SolidColorBrush(Color.FromArgb(0xB0, 0xFF, 0xFF, 0xFF));
            Child = text;
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public string BusyContent
        {
            get { return (string)GetValue(BusyContentProperty); }
            set { SetValue(BusyContentProperty, value); }
        }
    }
}
