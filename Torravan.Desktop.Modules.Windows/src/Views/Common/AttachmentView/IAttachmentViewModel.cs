/*
 * Declares the view model behind an attachment list. It owns an observable collection of
 * IAttachmentGraphic items and applies actions, named by strings, to one item or to a given list.
 * It also carries the rules for attaching: total and single-file size caps, a file-count cap,
 * restricted file types, a download timeout and drag-and-drop permissions. It raises
 * PropertyChanged so bound views refresh, and StopDownloads lets the owner end pending transfers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections;

using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView
{

    public interface IAttachmentViewModel : INotifyPropertyChanged
    {
        void ProcessActionToSingleAttachment(string actionType, IAttachmentGraphic attachment);
        void ProcessActionToAllAttachments(string actionType, IList<IAttachmentGraphic> attachments);

        ObservableCollection<IAttachmentGraphic> ListAttachmentGraphic { get; set; }
        string TempFolder { get; set; } // path to temp folder 
        string SaveAsDirectory { get; set; }
        int MaxAttachmentsSize { get; set; }  // in MEGABYTES
        long MaxAttachmentsSizeBytes { get; set; }
        long MaxSingleAttachmentsSizeBytes { get; set; }
        IInteraction Interaction { get; set; }

        bool WarningTextVisibility { get; set; } // if it is visible, this means attachments restirctions came out of valid limits 
        string AttachmentsSizeErrorString { get; set; }
        int DownloadTimeout { get; set; }   // in ms

        /// <summary>
        /// Has only a setter, so the list cannot be read back; callers check a type through
        /// IsAttachmentFileTypeRestricted instead.
        /// </summary>
        string[] RestrictedAttachmentFileTypes { set; }
        bool IsAttachmentFileTypeRestricted(string type);
        void SendAttachmentFileTypeWarning(List<string> files);

        bool ZeroMeansInfinite { get; set; }

        int MaxAttachmentsFiesNumber { get; set; }  // maximum number of simultaneosly attached files 
       
        bool CanDropFromFS { get; set; }
        bool CanDropFromSRL { get; set; }
        bool CanDragToSave { get; set; }
        bool CanSave { get; set; }

        void StopDownloads();

    }
}
