namespace Torravan.Desktop.Modules.Windows.IWMessageBox
{
    /// <summary>
    /// enum that based on System.Windows.Media.ImageSource for platform independency
    /// </summary>
    public enum MessageBoxIcon
    {
        /// <summary>
        /// Members are declared out of their usual order, so cast between icon enums by name rather
        /// than by number.
        /// </summary>
        Question,
        Information,
        Error,
        None,
        Warning
    }
}
