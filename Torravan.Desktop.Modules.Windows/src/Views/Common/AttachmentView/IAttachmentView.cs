/*
 * Declares a view that hosts an attachment list, carrying its view model and drag-and-drop
 * attributes, and lets files be added with or without a canSave flag.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager;

namespace Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView
{
    public interface IAttachmentView : IView
    {
        IAttachmentViewModel Model { get; set; }
        IAttributesDragDrop AttributDragDrop { get; set; }
        void AddAttachmentFiles();
        void AddAttachmentFiles(bool canSave);
    }
}
