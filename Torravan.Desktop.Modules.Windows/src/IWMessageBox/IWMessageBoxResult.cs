namespace Torravan.Desktop.Modules.Windows.IWMessageBox
{
    /// <summary>
    /// enum that based on System.Windows.Forms.DialogResult for platform independency
    /// </summary>
    public enum IWMessageBoxResult
    {
        /// <summary>
        /// Values match System.Windows.Forms.DialogResult; None means no button was chosen.
        /// </summary>
        None = 0,
        OK = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7
    }
}
