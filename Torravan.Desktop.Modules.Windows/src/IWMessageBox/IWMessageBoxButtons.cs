namespace Torravan.Desktop.Modules.Windows.IWMessageBox
{
    /// <summary>
    /// enum that based on System.Windows.Forms.MessageBoxButton for platform independency
    /// </summary>
    public enum IWMessageBoxButtons
    {
        /// <summary>
        /// Numeric values match System.Windows.Forms.MessageBoxButtons, so casting between the two
        /// keeps the meaning.
        /// </summary>
        Ok = 0,
        OkCancel = 1,
        AbortRetryIgnore = 2,
        YesNoCancel = 3,
        YesNo = 4,
        RetryCancel = 5
    }
}
