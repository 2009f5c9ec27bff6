/*
 * Shows an interaction's attachments as a list bound to the model's ListAttachmentGraphic, each
 * entry labelled by its DocumentName, and lets the agent add files picked from disk to that same
 * list. The model is the view's data context, so the binding follows whatever Model is assigned.
 */
using System.IO;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager;

namespace Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView
{
    /// <summary>
    /// The attachments of an interaction; files of the file system can be added to them.
    /// </summary>
    public class AttachmentViewer : UserControl, IAttachmentView
    {
        private readonly IUnityContainer container;

        public AttachmentViewer(IUnityContainer container, IAttachmentViewModel model)
        {
            this.container = container;
            Model = model;
            var list = new ListBox { DisplayMemberPath = "DocumentName" };
            // The path is resolved against the inherited data context, that is, the model.
            list.SetBinding(ItemsControl.ItemsSourceProperty, "ListAttachmentGraphic");
            Content = list;
        }

        public IAttachmentViewModel Model
        {
            get { return DataContext as IAttachmentViewModel; }
            set { DataContext = value; }
        }

        public IAttributesDragDrop AttributDragDrop { get; set; } = new AttributesDragDrop();

        public object Context { get; set; }

        public void Create()
        {
        }

        public void Destroy()
        {
            Model.StopDownloads();
        }

        public void AddAttachmentFiles()
        {
            // Here the model's CanSave decides whether the added files may be saved as.
            AddAttachmentFiles(Model.CanSave);
        }

        /// <summary>
        /// Adds the files the agent picks, unless their type is restricted.
        /// </summary>
        public void AddAttachmentFiles(bool canSave)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Multiselect = true };
            // A cancelled or closed dialog adds nothing.
            if (dialog.ShowDialog() != true) return;
            foreach (var fileName in dialog.FileNames)
            {
                var file = new FileInfo(fileName);
                // Files whose extension the model restricts are skipped without notice. For
                // example, picking a.txt and b.exe with .exe restricted adds only a.txt.
                if (Model.IsAttachmentFileTypeRestricted(file.Extension)) continue;
                var attachment = container.Resolve<IAttachmentGraphic>();
                attachment.DocumentName = file.Name;
                attachment.DirectoryFullName = file.DirectoryName;
                // The size is kept as text: the byte count from FileInfo.Length.
                attachment.DocumentSize = file.Length.ToString();
                attachment.AttachmentSource = "file-system";
                attachment.IsPossibleToSaveAs = canSave;
                // Files added here can be removed again, while saving them follows canSave.
                attachment.IsPossibleToDelete = true;
                Model.ListAttachmentGraphic.Add(attachment);
            }
        }
    }
}
