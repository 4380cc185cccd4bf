// Replaces MahApps.Metro (not served): MetroWindow, the only type BelriRel uses, as a plain WPF Window
// under the MahApps XAML namespace, so that <Controls:MetroWindow> in the windows' XAML resolves.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }
}
