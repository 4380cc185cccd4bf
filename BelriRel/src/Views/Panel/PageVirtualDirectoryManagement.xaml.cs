/*
 * Code-behind for a WPF page that shows the content declared in its XAML.
 */
namespace BelriRel.Views.Panel {
    
    /// <summary>
    /// PageVirtualDirectoryManagement
    /// </summary>
    public partial class PageVirtualDirectoryManagement : System.Windows.Controls.Page {
        
        public PageVirtualDirectoryManagement() {
            // Without this call the page's XAML-declared controls are never created.
            InitializeComponent();
        }
    }
}
