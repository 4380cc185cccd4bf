namespace BelriRel.Views.Window
{
    /// <summary>The buttons a CustomMessageBox shows.</summary>
    public enum CustomMessageBoxButton
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel
    }

    /// <summary>The image a CustomMessageBox shows (Information: none).</summary>
    public enum CustomMessageBoxIcon
    {
        Information,
        Question,
        Warning,
        Error
    }

    /// <summary>The button that closed a CustomMessageBox (None: closed without one).</summary>
    public enum CustomMessageBoxResult
    {
        None,
        OK,
        Cancel,
        Yes,
        No
    }
}
