/*
 * Collects resource keys for the message box icons. Each icon key is Path followed by the icon
 * name: Error, Info, Question or Warning.
 */
namespace Torravan.Desktop.Modules.Windows.Images {
    public class ImageIWMessageBox {
        #region Public Properties

        public const string Path = "Common.Images.MessageBox.";
        public const string Error = "Common.Images.MessageBox.Error";
        public const string Info = "Common.Images.MessageBox.Info";
        public const string Question = "Common.Images.MessageBox.Question";
        public const string Warning = "Common.Images.MessageBox.Warning";

        #endregion
    }
}
