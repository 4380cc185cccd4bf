using RALMEVELServer.Core.MVVM;

namespace BelriRel.Model
{
    /// <summary>What the main window shows: its title and the text of its tray icon.</summary>
    public class MainWindowModel : ViewModelBase
    {
        private string mainTitle;
        private string notifyIconText;

        public string MainTitle
        {
            get { return mainTitle; }
            set { mainTitle = value; OnPropertyChanged("MainTitle"); }
        }

        public string NotifyIconText
        {
            get { return notifyIconText; }
            set { notifyIconText = value; OnPropertyChanged("NotifyIconText"); }
        }
    }
}
