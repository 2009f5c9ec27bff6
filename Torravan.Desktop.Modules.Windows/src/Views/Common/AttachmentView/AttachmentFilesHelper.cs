using System.Collections.ObjectModel;
using System.IO;

namespace Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView
{
    /// <summary>
    /// The folder under the user's temporary folder where attachments are downloaded to open,
    /// print or save them.
    /// </summary>
    internal class AttachmentFilesHelper : IAttachmentFilesHelper
    {
        public string TemporaryFolder
        {
            get { return Path.Combine(Path.GetTempPath(), "Attachments"); }
        }

        public string GetTempAttachmentFilesFolder()
        {
            Directory.CreateDirectory(TemporaryFolder);
            return TemporaryFolder;
        }

        public void ClearTempAttachmentFilesFolder()
        {
            if (Directory.Exists(TemporaryFolder)) Directory.Delete(TemporaryFolder, true);
        }
    }

    public class ListAttachmentGraphic : IListAttachmentGraphic
    {
        public ObservableCollection<IAttachmentGraphic> AllAttachments { get; set; } = new ObservableCollection<IAttachmentGraphic>();
    }
}
