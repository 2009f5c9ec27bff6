/*
 * Declares one attachment as shown in a WPF attachment list. It carries display state (icon,
 * brushes, selection, separator visibility), document metadata (name, directory, size, MIME type,
 * comments) and a flag for each allowed action. It also holds the loaded content bytes and image
 * details. LoadAttachment takes an id and a DataSourceType and returns an IAttachment. Content is
 * fetched through DownloadAttachment: the blocking overloads return bool, and the others follow
 * the IAsyncResult and AsyncCallback pattern. IsDownloading and IsUploading have only getters, so
 * callers can watch transfer state but cannot set it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Services;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView
{
    public interface IAttachmentGraphic
    {
        string IconName { get; set; }
        string DocumentId { get; set; }
        string ChatOwnerId { get; set; }
        SolidColorBrush Foreground { get; set; }
        SolidColorBrush Background { get; set; }

        bool IsSelected { get; set; }
        bool RestrictionViolation { get; set; }
        DataSourceType DataSourceType { get; set; }
        string DocumentName { get; set; }
        string GetValidFileName();
        string DirectoryFullName { get; set; }
        string DocumentSize { get; set; }

        /// <summary>
        /// Returns the size as a long, while DocumentSize and DocumentSizeBytes are strings.
        /// Numeric checks, such as comparing against a byte limit, need this method.
        /// </summary>
        long GetDocumentSizeInBytes();

        string PropertiesNameDocumentNameSize { get; }

        Visibility IsSeparator { get; set; }

        bool IsPossibleToOpen { get; set; }
        bool IsPossibleToPrint { get; set; }
        bool IsPossibleToSaveAs { get; set; }
        bool IsPossibleToSaveAll { get; set; }
        bool IsPossibleToDelete { get; set; }
        bool IsPossibleToDeleteAll { get; set; }
        bool IsAttachmentLoaded { get; set; }
        /// <summary>
        /// Nothing in this interface ties these bytes to IsAttachmentLoaded, so whoever sets one
        /// must keep the other in step.
        /// </summary>
        byte[] AttachmentContent { get; set; }
        bool IsDownloading { get; }
        bool IsUploading { get; }

        IDictionary<string, object> UserData { get; set; }

        // attachment loading
        IAttachment LoadAttachment(string attachmentId, DataSourceType dataSourceType);

        // attachments async. methods
        bool DownloadAttachment();
        bool DownloadAttachment(int timeout);
        IAsyncResult DownloadAttachmentAsynchrone(AsyncCallback complete);
        IAsyncResult DownloadAttachmentAsynchrone(AsyncCallback complete, int Timeout);

        string AttachmentSource { get; set; }
        string OriginalSource { get; set; }

        string DocumentSizeBytes { get; }
        string DocumentMimeType { get; set; }
        Uri ImageURL { get; }
        bool IsImage { get; set; }
        bool IsImageValid { get; set; }
        bool IsViewerActive { get; set; }

        ImageSource Icon { get; set; }
        string DocumentComments { get; set; }
        string BrokenFileDescription { get; set; }
    }
}
