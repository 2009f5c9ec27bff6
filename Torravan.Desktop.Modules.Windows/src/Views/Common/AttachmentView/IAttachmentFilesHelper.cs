/*
 * Internal helper that gives a temporary attachment folder, exposes its path as a property, and
 * offers a call to clear it.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView
{
    internal interface IAttachmentFilesHelper
    {
        string GetTempAttachmentFilesFolder();
        void ClearTempAttachmentFilesFolder();
        string TemporaryFolder { get; }
    }
}
