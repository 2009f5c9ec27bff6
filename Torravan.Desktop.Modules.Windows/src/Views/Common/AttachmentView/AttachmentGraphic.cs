/*
 * Models one attachment in a WPF attachment viewer as a bindable object that holds its name, id,
 * size, folder and action flags, and raises every change notification on the UI dispatcher.
 * Downloading goes through a contact-server channel into a per-document temp folder. There the
 * file is written read-only, classified by its registry MIME type and, for images, given a PNG
 * thumbnail; setting DirectoryFullName afterwards points ImageURL at the thumbnail or the file.
 * Saving copies from that folder to a chosen path; when the attachment is not loaded yet, a
 * background download runs first and the save finishes on the UI thread. Chat upload reads the
 * file from the system temp folder and adds it to an interaction. A static lock puts
 * contact-server calls from all instances in turn, and a per-instance lock does the same for
 * downloads of one attachment.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure.FileAssociationInfo;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using Torravan.Desktop.WPFCommon;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView
{
    public class AttachmentGraphic : IAttachmentGraphic, INotifyPropertyChanged
    {
        /// <summary>
        /// Null when built with the parameterless constructor; LoadAttachment then returns null and
        /// DownloadAttachment uses the system temp folder as its root.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;
        /// <summary>
        /// Static, so every instance shares it: the ImageThumbnailWidth setter on any item changes
        /// the size used by all later thumbnails. The value becomes the length of a thumbnail's
        /// longer side.
        /// </summary>
        public static double _ImageThumbnailWidth = 200;
        public static double _NonImageThumbnailWidth = 120;
        /// <summary>
        /// Static lock shared by all instances, so contact-server downloads and uploads run one at
        /// a time across the whole process, and a second caller waits until the first request
        /// returns.
        /// </summary>
        public static object UCSFlag = new object();
        /// <summary>
        /// Random per instance; it is only written into debug log lines, so that concurrent
        /// downloads of different attachments can be told apart.
        /// </summary>
        public Guid classId;
        private bool _IsImage;
        private bool _IsImageValid;

        private Uri _ImageURL;
        private SolidColorBrush _foreground;
        private SolidColorBrush _background;
        private bool _isselected;
        private bool _restrictionViolation;
        private string _DocumentName;
        private string _ValidFileName;
        private string _DirectoryFullName;
        private Visibility _IsSeparator;
        private bool _IsPossibleToOpen;
        public bool _IsPossibleToPrint;
        private bool _IsPossibleToSaveAs;
        private bool _IsPossibleToSaveAll;
        private bool _IsPossibleToDelete;
        public bool _IsPossibleToDeleteAll;
        private bool _IsDownloading;
        private bool _IsUploading;
        private bool _IsAttachmentLoaded;
        private string _size;
        private string _BrokenFileDescription;
        /// <summary>
        /// Checked under UCSFlag: when false, LoadAttachment skips the server request. The chat
        /// upload is also skipped if the ChatattachmentdInterruptLoading option is on.
        /// </summary>
        public bool IsViewerActive { get; set; }
        /// <summary>
        /// Path.Combine throws ArgumentNullException if either part is still null, so this is only
        /// usable after a download has set DirectoryFullName.
        /// </summary>
        public string FieWithFullPath
        {
            get { return Path.Combine(DirectoryFullName, DocumentName); }
        }
        /// <summary>
        /// System temp folder. It is the download root when there is no container, and the second
        /// place saveAs looks for a downloaded file.
        /// </summary>
        private string defaultDirectoy = System.IO.Path.GetTempPath();

        /// <summary>
        /// Form with no container: logging goes to a NullLogger and no server access happens, so
        /// DownloadAttachment can only reuse a file already present in the temp folder. Delete
        /// stays off here, unlike in the other constructor.
        /// </summary>
        public AttachmentGraphic()
        {
            log = new NullLogger();
            ChatOwnerId = "";
            classId = Guid.NewGuid();
            IsViewerActive = true;
            IsPossibleToSaveAs = true;
        }

        /// <summary>
        /// Form with a container: the child logger tags messages, and delete and save-as start
        /// enabled. Open and print stay off until InitIsPossible accepts a name.
        /// </summary>
        public AttachmentGraphic(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("AttachmentGraphic");
            AttachmentSource = "";
            classId = Guid.NewGuid();
            IsPossibleToDelete = true;
            IsPossibleToSaveAs = true;

            IsViewerActive = true;
        }

        /// <summary>Gets or sets the name of the icon.</summary>
        /// <value>The name of the icon.</value>
        public string IconName { get; set; }

        /// <summary>Gets or sets the document id.</summary>
        /// <value>The document id.</value>
        public string DocumentId { get; set; }

        /// <summary>
        /// DownloadAttachment first fills this from the server's MIME type, then CheckFileType
        /// overwrites it with the registry value for the extension.
        /// </summary>
        public string DocumentMimeType { get; set; }
        public string ChatOwnerId { get; set; }
        public string OriginalSource { get; set; }

        public System.Windows.Media.ImageSource Icon { get; set; }
        /// <summary>
        /// Per-instance lock held for the whole of DownloadAttachment, so two downloads of the same
        /// item (for example a view load and a save) never write the same temp file at once.
        /// </summary>
        private object AsyncLoadingInProgress = new object();
        /// <summary>
        /// Target file for a save that must wait for the download. SaveDocument sets it and
        /// saveAsDocument reads it once the background download ends.
        /// </summary>
        private string DestinationPath = "";

        public bool IsImage
        {
            get { return _IsImage; }
            set
            {
                if (_IsImage != value)
                {
                    _IsImage = value;
                    OnPropertyChanged("IsImage");
                }
            }
        }
        public bool IsImageValid
        {
            get { return _IsImageValid; }
            set
            {
                if (_IsImageValid != value)
                {
                    _IsImageValid = value;
                    OnPropertyChanged("IsImageValid");
                }
            }
        }

        /// <summary>
        /// Points at the thumbnail PNG when one exists, otherwise at the file itself (see
        /// GetUriFromTempDir). Unlike most setters here, it raises the notification on every set,
        /// even when the value is equal.
        /// </summary>
        public Uri ImageURL
        {
            get { return _ImageURL; }
            set
            {
                _ImageURL = value;
                OnPropertyChanged("ImageURL");
            }
        }

        public SolidColorBrush Foreground
        {
            get { return _foreground; }
            set
            {
                if (_foreground != value)
                {
                    _foreground = value;
                    OnPropertyChanged("Foreground");
                }
            }
        }

        public SolidColorBrush Background
        {
            get { return _background; }
            set
            {
                if (_background != value)
                {
                    _background = value;
                    OnPropertyChanged("Background");
                }
            }
        }

        public bool IsSelected
        {
            get { return _isselected; }
            set
            {
                if (_isselected != value)
                {
                    _isselected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool RestrictionViolation
        {
            get { return _restrictionViolation; }
            set
            {
                if (_restrictionViolation != value)
                {
                    _restrictionViolation = value;
                    OnPropertyChanged("RestrictionViolation");
                }
            }
        }

        public string AttachmentSource { get; set; }

        /// <summary>
        /// Passed unchanged to the contact service's GetAttachment together with DocumentId.
        /// </summary>
        public DataSourceType DataSourceType { get; set; }

        public string DocumentName
        {
            get { return _DocumentName; }
            set
            {
                if (_DocumentName != value)
                {
                    _DocumentName = value;
                    // InitIsPossible runs before the notifications, so the action flags already
                    // match the new name when bindings re-read. PropertiesNameDocumentNameSize is
                    // raised as well, because its text embeds the name.
                    InitIsPossible();
                    OnPropertyChanged("DocumentName");
                    OnPropertyChanged("PropertiesNameDocumentNameSize");
                    // ImageURL only changes when a folder is known. Unlike the DirectoryFullName
                    // setter, an empty name leaves the previous URL in place.
                    if (!string.IsNullOrEmpty(DirectoryFullName) && !string.IsNullOrEmpty(_DocumentName)) 
                    {
                        ImageURL = GetUriFromTempDir(_DirectoryFullName, _DocumentName);
                    }

                }
            }
        }

        /// <summary>
        /// _ValidFileName stays null when the name worked as given, so a plain name such as
        /// "report.pdf" is returned unchanged. Only a name that FileInfo rejected yields the
        /// replacement name chosen by InitIsPossible.
        /// </summary>
        public string GetValidFileName()
        {
            if (string.IsNullOrEmpty(_ValidFileName))
                return _DocumentName;
            return _ValidFileName;
        }

        public  string DirectoryFullName
        {
            get{return _DirectoryFullName;}
            set
            {
                if (_DirectoryFullName != value)
                {
                    _DirectoryFullName = value;
                    InitIsPossible();
                    OnPropertyChanged("DirectoryFullName");
                    // When DownloadAttachment sets this after writing the thumbnail,
                    // GetUriFromTempDir finds the thumbnail. If either part is empty, the URL is
                    // cleared instead.
                    if (!string.IsNullOrEmpty(DirectoryFullName) && !string.IsNullOrEmpty(DocumentName))
                    {
                        ImageURL = GetUriFromTempDir(_DirectoryFullName, _DocumentName);
                    }
                    else
                    {
                        ImageURL = null;
                    }
                }
            }
        }

        /// <summary>
        /// Raises the notification on every set, with no equality check.
        /// </summary>
        public Visibility IsSeparator
        {
            get { return _IsSeparator; }
            set
            {
                _IsSeparator = value;
                OnPropertyChanged("IsSeparator");
            }
        }

        /// <summary>
        /// Turned on by InitIsPossible once any usable name is found; the download failure branches
        /// turn it off.
        /// </summary>
        public bool IsPossibleToOpen
        {
            get { return _IsPossibleToOpen; }
            set
            {
                if (_IsPossibleToOpen != value)
                {
                    _IsPossibleToOpen = value;
                    OnPropertyChanged("IsPossibleToOpen");
                }
            }
        }

        /// <summary>
        /// Only InitIsPossible turns this on, when QueryAssociations reports printing possible for
        /// the extension; the download failure branches turn it off.
        /// </summary>
        public bool IsPossibleToPrint
        {
            get { return _IsPossibleToPrint; }
            set
            {
                if (_IsPossibleToPrint != value)
                {
                    _IsPossibleToPrint = value;
                    OnPropertyChanged("IsPossibleToPrint");
                }
            }
        }

        /// <summary>
        /// Each menu text is read from the current language dictionary on every get; the third
        /// argument is the English fallback when the key is missing.
        /// </summary>
        public string MenuItemOpenText
        {
            get { return (string)LanguageDictionary.Current.Translate("AttachmentViewer.MenuItemOpen", "Text", "Open", typeof(string)); }
        }

        public bool IsPossibleToSaveAs
        {
            get { return _IsPossibleToSaveAs; }
            set
            {
                if (_IsPossibleToSaveAs != value)
                {
                    _IsPossibleToSaveAs = value;
                    OnPropertyChanged("IsPossibleToSaveAs");
                }
            }
        }

        public bool IsPossibleToSaveAll
        {
            get { return _IsPossibleToSaveAll; }
            set
            {
                if (_IsPossibleToSaveAll != value)
                {
                    _IsPossibleToSaveAll = value;
                    OnPropertyChanged("IsPossibleToSaveAll");
                }
            }
        }

        /// <summary>
        /// On after a successful download or reuse, off after any failed download, and on from the
        /// start in the container constructor.
        /// </summary>
        public bool IsPossibleToDelete
        {
            get { return _IsPossibleToDelete; }
            set
            {
                if (_IsPossibleToDelete != value)
                {
                    _IsPossibleToDelete = value;
                    OnPropertyChanged("IsPossibleToDelete");
                }
            }
        }

        public bool IsPossibleToDeleteAll
        {
            get { return _IsPossibleToDeleteAll; }
            set
            {
                if (_IsPossibleToDeleteAll != value)
                {
                    _IsPossibleToDeleteAll = value;
                    OnPropertyChanged("IsPossibleToDeleteAll");
                }
            }
        }
        public bool IsDownloading
        {
            get { return _IsDownloading; }
            set
            {
                if (_IsDownloading != value)
                {
                    _IsDownloading = value;
                    OnPropertyChanged("IsDownloading");
                }
            }
        }
        public bool IsUploading
        {
            get { return _IsUploading; }
            set
            {
                if (_IsUploading != value)
                {
                    _IsUploading = value;
                    OnPropertyChanged("IsUploading");
                }
            }
        }
        /// <summary>
        /// Instance wrapper over the static field, so a set here affects every AttachmentGraphic.
        /// </summary>
        public double ImageThumbnailWidth
        {
            get { return _ImageThumbnailWidth; }
            set { _ImageThumbnailWidth = value; }
        }

        public double NonImageThumbnailWidth
        {
            get { return _NonImageThumbnailWidth; }
            set { _NonImageThumbnailWidth = value; }
        }

        public string MenuItemPrintText
        {
            get { return (string)LanguageDictionary.Current.Translate("AttachmentViewer.MenuItemPrint", "Text", "Print...", typeof(string)); }
        }

        public string MenuItemSaveAsText
        {
            get { return (string)LanguageDictionary.Current.Translate("AttachmentViewer.MenuItemSaveAs", "Text", "Save As...", typeof(string)); }
        }

        public string MenuItemSaveAllText
        {
            get { return (string)LanguageDictionary.Current.Translate("AttachmentViewer.MenuItemSaveAll", "Text", "Save All...", typeof(string)); }
        }

        public string MenuItemDeleteText
        {
            get { return (string)LanguageDictionary.Current.Translate("AttachmentViewer.MenuItemDelete", "Text", "Delete", typeof(string)); }
        }

        public string MenuItemDeleteAllText
        {
            get { return (string)LanguageDictionary.Current.Translate("AttachmentViewer.MenuItemDeleteAll", "Text", "Delete All", typeof(string)); }
        }

        public string CorruptFile
        {
            get { return (string)LanguageDictionary.Current.Translate("AttachmentViewer.CorruptFile", "Text", "The file is corrupted", typeof(string)); }
        }

        public bool IsAttachmentLoaded
        {
            get { return _IsAttachmentLoaded; }
            set
            {
                if (_IsAttachmentLoaded != value)
                {
                    _IsAttachmentLoaded = value;
                    OnPropertyChanged("IsAttachmentLoaded");
                }
            }
        }

        public string DocumentComments { get; set; }
        /// <summary>
        /// Filled from the server by DownloadAttachment, or from the temp file by the chat upload.
        /// CheckFileType decodes it to test images, and saveAs writes from it as a last resort.
        /// </summary>
        public byte[] AttachmentContent { get; set; }
        public IDictionary<string, object> UserData { get; set; }

        /// <summary>
        /// Stores the raw byte count as a string but returns it formatted for the current culture,
        /// so reading it does not give back the value set. Use DocumentSizeBytes or
        /// GetDocumentSizeInBytes for the number.
        /// </summary>
        public string DocumentSize
        {
            get { return GetDocumentSizeString(_size, LanguageContext.Instance.Culture); }
            set
            {
                _size = value;
                OnPropertyChanged("PropertiesNameDocumentNameSize");
                OnPropertyChanged("DocumentSize");
            }
        }

        public string DocumentSizeBytes
        {
            get { return _size; }
        }

        public string BrokenFileDescription
        {
            get { return _BrokenFileDescription; }
            set
            {
                _BrokenFileDescription = value;
                OnPropertyChanged("BrokenFileDescription");
            }
        }

        /// <summary>
        /// Null, empty or unparsable input gives "Unknown", and zero or negative gives the empty
        /// text. Up to 512 the size is shown in bytes, then in KB, then in MB. 1048064 is 1023.5 ×
        /// 1024, the largest count that still rounds to 1023KB, so larger sizes show as MB rather
        /// than 1024KB.
        /// </summary>
        public string GetDocumentSizeString(string size, System.Globalization.CultureInfo culture)
        {
            LanguageDictionary ld = LanguageDictionary.GetDictionary(culture);
            if (string.IsNullOrEmpty(size))
            {
                return ld.Translate("Unknown", "String", "Unknown", typeof(string)) as string;
            }

            int i = 0;
            try
            {
                // int.Parse throws on text above int.MaxValue as well as on non-numeric text, so
                // sizes of 2GB and more are shown as "Unknown".
                i = int.Parse(size);
            }
            catch (Exception ex)
            {
                log.WarnFormat("GetDocumentSizeString cannot convert size {0}: {1}", size, ex.Message);

                return ld.Translate("Unknown", "String", "Unknown", typeof(string)) as string;
            }

            if (i <= 0)
                return ld.Translate("AttachmentFile.SizeFile.Empty", "String", "0B", typeof(string)) as string;

            // Example: "300" gives "300B", using the localized suffix.
            if (i <= 512)
                return i.ToString() + ld.Translate("AttachmentFile.SizeFile.Byte", "String", "B", typeof(string)) as string;

            if (i <= 1048064)
            {
                // Example: 600 gives (600+511)/1024 = 1, so "1KB"; 1536 gives 2047/1024 = 1 and
                // 1537 gives 2048/1024 = 2.
                i = (i + 511) / (1024); // round to the nearest KB
                return i.ToString() + ld.Translate("AttachmentFile.SizeFile.KByte", "String", "KB", typeof(string)) as string;
            }

            // Example: 1048065 gives (1048065+524287)/1048576 = 1, so "1MB"; 2621440 gives
            // 3145727/1048576 = 2, so "2MB".
            i = (i + (1024 * 1024) / 2 - 1) / (1024 * 1024); // round to the nearest MB
            return i.ToString() + ld.Translate("AttachmentFile.SizeFile.MByte", "String", "MB", typeof(string)) as string;
        }

        /// <summary>
        /// Throws when the raw size is null or not numeric, unlike GetDocumentSizeString, which
        /// returns "Unknown" in those cases.
        /// </summary>
        public long GetDocumentSizeInBytes()
        {
            return Int64.Parse(_size);
        }

        public string PropertiesNameDocumentNameSize
        {
            get
            {
                // With the default format, name "report.pdf" and size "12345" give "Attachment:
                // report.pdf (12KB)", since (12345+511)/1024 = 12.
                return string.Format((string)LanguageDictionary.Current.Translate("AttachmentViewer.Attachment", "Name", "Attachment: {0} ({1})", typeof(string)), DocumentName, DocumentSize);
            }
        }

        private string RemoveInvalidFileNameChars(string fileName)
        {
            // Replaces each character listed by Path.GetInvalidFileNameChars with a space, so
            // "a:b.txt" becomes "a b.txt". InitIsPossible uses it after FileInfo rejects a name.
            char[] charsToRemove = Path.GetInvalidFileNameChars();
            if (!string.IsNullOrEmpty(fileName) && fileName.IndexOfAny(charsToRemove) > 0)
            {
                Console.Write("This file name ( " + fileName +
                                  ") contains invalid characters for a file name... replace them by space...");

                foreach (char c in charsToRemove)
                {
                    if (fileName.Contains(c))
                        fileName = fileName.Replace(c, ' ');
                }               
            }
            return (fileName);
        }

        /// <summary>
        /// Inits whether IsPossibleToOpen property is possible.
        /// </summary>
        private void InitIsPossible()
        {
            // Tries ever simpler names until FileInfo accepts one: the name as given, then with
            // invalid characters replaced, then DocumentId plus everything from the name's first
            // dot (id "0001" with a name whose first dot starts ".tar.gz" gives "0001.tar.gz"),
            // then DocumentId alone. An empty name leaves all flags untouched, and no flag is ever
            // turned off here.
            if (string.IsNullOrEmpty(DocumentName))
                return;

            FileInfo file = null;
            string newfile = null;
            try
            {
                file = new FileInfo(DocumentName);
            }
            catch(Exception ex)
            {
                Console.WriteLine("Exception in AttachmentGraphic::InitIsPossible, " + ex);
                newfile = RemoveInvalidFileNameChars(DocumentName);
            }

            if (file == null)
            {
                try
                {
                    file = new FileInfo(newfile);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception in AttachmentGraphic::InitIsPossible, " + ex);
                    newfile = DocumentId;
                    int k = DocumentName.IndexOf('.');
                    if (k != -1)
                        newfile += DocumentName.Substring(k);
                }
            }

            if (file == null)
            {
                try
                {
                    file = new FileInfo(newfile);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception in AttachmentGraphic::InitIsPossible, " + ex);
                    newfile = DocumentId;
                }
            }

            if (file == null)
            {
                try
                {
                    file = new FileInfo(newfile);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception in AttachmentGraphic::InitIsPossible, " + ex);
                    newfile = DocumentId;
                }
            }
            if (file == null)
            {
                try
                {
                    file = new FileInfo(newfile);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception in AttachmentGraphic::InitIsPossible, " + ex);
                }
            }

            if (file != null)
            {
                // Holds null when the first attempt worked, and GetValidFileName then falls back
                // to DocumentName.
                _ValidFileName = newfile;
                // The extension of the accepted name is what QueryAssociations judges; a name with
                // no dot gives an empty extension.
                QueryAssociations qa = new QueryAssociations(file.Extension);

                if (qa.IsItPossibleToPrint())
                    IsPossibleToPrint = true;

                IsPossibleToOpen = true;
            }
        }

        public Torravan.Enterprise.Model.Contact.IAttachment LoadAttachment(string attachmentId, DataSourceType dataSourceType)
        {
            // Uses the email attachment download timeout configured in WindowsOptions.
            return LoadAttachment(attachmentId,dataSourceType,WindowsOptions.Default.Emailattachmentdownloadtimeout);
        }

        /// <summary>
        /// Returns null without a server request when there is no container, when IsViewerActive is
        /// false once UCSFlag is acquired, or when the channel is missing or not Opened. Exceptions
        /// from GetAttachment reach the caller.
        /// </summary>
        public Torravan.Enterprise.Model.Contact.IAttachment LoadAttachment(string attachmentId, DataSourceType dataSourceType, int timeout)
        {
            IAttachment attachment = null;

            if (container != null)
            {
                lock(UCSFlag)
                {
                    if (IsViewerActive)
                    {
                        IEnterpriseServiceProvider service = container.Resolve<IEnterpriseServiceProvider>();
                        IContactService contactService = service.Resolve<IContactService>("contactService");
                        var contactService2 = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
                        IChannelManager channelManager = container.Resolve<IChannelManager>();
                        // Registers the UCS application with the channel manager under a fixed
                        // client name; the returned channel is what GetAttachment is sent over.
                        var webUCSChannel = channelManager.Register(contactService2.UCSApp, "IW@ContactService");
                        if (webUCSChannel != null &&
                            webUCSChannel.State == Platform.Commons.Protocols.ChannelState.Opened)
                        {

                            // IsDownloading brackets the blocking server call, and these
                            // notifications also go through the UI dispatcher.
                            IsDownloading = true;
                            attachment = contactService.GetAttachment(webUCSChannel, attachmentId, dataSourceType,
                                timeout);
                            IsDownloading = false;
                        }
                    }
                    else
                    {
                        log.Debug("UCS.AddAttachment: View-originator Destroyed, UCS file download canceled");
                    }
                }
            }

            return attachment;
        }

        public IAsyncResult DownloadAttachmentAsynchrone(AsyncCallback complete)
        {
            // BeginInvoke runs DownloadAttachment() on a thread-pool thread with this as
            // AsyncState, so complete is called on that worker thread, not on the UI thread.
            AsyncDownload d = DownloadAttachment;
            return d.BeginInvoke(complete, this);
        }

        public IAsyncResult DownloadAttachmentAsynchrone(
            AsyncCallback complete, int tout)
        {
            // Same as the other overload but with an explicit timeout; SaveDocument uses this form
            // with saveAsDocument as the callback.
            AsyncDownloadTimeout d = DownloadAttachment;
            return d.BeginInvoke(tout, complete, this);
        }

        string GetMimeType(string extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException("extension");
            }

            // "jpg" and ".jpg" both become ".jpg" before the lookup.
            if (!extension.StartsWith("."))
            {
                extension = "." + extension;
            }
            string mime = "application/unknown";
            // Reads the "Content Type" value of HKEY_CLASSES_ROOT\<extension>, falling back to
            // "application/unknown" when the key or value is missing; CheckFileType then treats
            // the file as not an image.
            Microsoft.Win32.RegistryKey regKey =
                Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(extension);

            if (regKey != null && regKey.GetValue("Content Type") != null)
                mime = regKey.GetValue("Content Type").ToString();

            return mime;
        }

        public bool DownloadAttachment()
        {
            return DownloadAttachment(WindowsOptions.Default.Emailattachmentdownloadtimeout);
        }

        /// <summary>
        /// Makes sure the attachment is on disk at
        /// &lt;root&gt;\&lt;DocumentId&gt;\&lt;DocumentName&gt;, downloading only when that file is
        /// missing, and then sets size, type, thumbnail, folder and flags. Returns true when the
        /// file is ready. A missing server result or a name mismatch disables the actions, sets
        /// BrokenFileDescription and returns false; any exception is logged and also returns false.
        /// </summary>
        public bool DownloadAttachment(int timeout)
        {
            log.DebugFormat("[AttachmentGraphic]({0}) DounloadAttachment,timeout ='{1}'", classId.ToString(), timeout);
            // A second call on the same instance waits here and then finds the file written, so it
            // takes the reuse branch.
            lock (AsyncLoadingInProgress)
            {
                try
                {
                    log.DebugFormat("[AttachmentGraphic]({0}) DounloadAttachment begins...", classId.ToString());
                    string path = null;
                    string baseFolder = defaultDirectoy;

                    if (container != null)
                    {
                        var helper = container.Resolve<IAttachmentFilesHelper>();
                        string tempFolder = helper.GetTempAttachmentFilesFolder();
                        baseFolder = tempFolder;
                        // One folder per DocumentId keeps attachments with the same name apart; id
                        // "42" gives "<temp>\42".
                        path = string.Format(@"{0}\{1}", tempFolder, DocumentId);
                    }
                    else
                        path = string.Format(@"{0}\{1}", defaultDirectoy, DocumentId);

                    // Throws if DocumentId leads outside the base folder; the catch below turns
                    // that into a false result before anything is written.
                    EnsureWithinFolder(baseFolder, path);

                    string filePathToDownloaded = System.IO.Path.Combine(path, DocumentName);
                    string thumbfilePathToDownloaded = System.IO.Path.Combine(path, GenerateThumbName(DocumentName));

                    // The same check applies to names built from DocumentName, so something like
                    // "..\x" is rejected before any write.
                    EnsureWithinFolder(path, filePathToDownloaded);
                    EnsureWithinFolder(path, thumbfilePathToDownloaded);

                    if (!File.Exists(filePathToDownloaded))
                    {
                        IsDownloading = true;
                        log.DebugFormat("[AttachmentGraphic] DownloadAttachment from Ucs");
                        IAttachment attach = null;
                        if (!string.IsNullOrEmpty(DocumentId))
                            attach = LoadAttachment(DocumentId, DataSourceType, timeout);

                        if (attach != null)
                        {
                            // Stored before the name check, so CheckFileType can decode these
                            // bytes in the matching branch.
                            AttachmentContent = attach.Content;
                            //Voice media and Email might return something that is not a content of the attachment
                            if (DocumentName == attach.Name)
                            {
                                // The name is already equal here, so its setter does nothing; size
                                // and MIME type are taken from the server copy.
                                DocumentName = attach.Name;
                                DocumentSize = attach.Size.ToString();
                                DocumentMimeType = attach.MimeType;

                                // Checked again, so a file that appeared meanwhile is not
                                // overwritten and only the type check runs.
                                if (!System.IO.File.Exists(filePathToDownloaded))
                                {
                                    if (!Directory.Exists(path))
                                        Directory.CreateDirectory(path);

                                    var file = new System.IO.FileInfo(filePathToDownloaded);

                                    // FileMode.Create truncates any existing file. Exactly
                                    // attach.Size bytes are written, so Size must not exceed the
                                    // content length or the write throws into the catch.
                                    using (var writer = file.Open(FileMode.Create, FileAccess.Write))
                                    {
                                        writer.Write(attach.Content, 0, (int)attach.Size);
                                        writer.Close();
                                    }

                                    // Has to run before the thumbnail step, because it is what
                                    // sets IsImage from the MIME type.
                                    CheckFileType();

                                    // The thumbnail is decoded from the in-memory bytes, not from
                                    // the file just written.
                                    if (IsImage)
                                        GenerateThumbnailfromMemory(path, attach.Content);

                                    file.IsReadOnly = true;

                                    log.DebugFormat("[AttachmentGraphic] Downloaded to TMP folder");
                                }
                                else
                                {
                                    CheckFileType();
                                    log.DebugFormat("[AttachmentGraphic] Downloading to TMP folder is skipped due to file existence");
                                }
                                // Set after the file and thumbnail exist, so the setter's ImageURL
                                // picks the thumbnail PNG for images.
                                DirectoryFullName = path;
                                IsAttachmentLoaded = true;
                                IsPossibleToDelete = true;
                            }
                            else
                            {
                                // Name mismatch: the item is flagged as an image that is not
                                // valid, whatever its actual type, every action is turned off, and
                                // the load counts as finished.
                                IsImage = true;
                                IsImageValid = false;
                                IsPossibleToDelete = false;
                                IsPossibleToOpen = false;
                                IsPossibleToPrint = false;
                                IsPossibleToSaveAs = false;
                                IsPossibleToSaveAll = false;
                                IsAttachmentLoaded = true;
                                IsDownloading = false;
                                BrokenFileDescription = LanguageDictionary.Current.Translate<string>(
                                        "Windows.ErrorAttachmentViewer.FileSourceNotMatchReference", "String");
                                log.DebugFormat("[AttachmentGraphic] UCS fileName {0} is different from Transcript {1}", DocumentName != null ? DocumentName : "null", attach.Name);
                                return (false);
                            }
                        }
                        else
                        {
                            // Null covers no container, an inactive viewer, a closed channel and
                            // an empty DocumentId. IsAttachmentLoaded still becomes true, while
                            // IsPossibleToSaveAs false keeps saveAsDocument from saving.
                            IsPossibleToDelete = false;
                            IsPossibleToOpen = false;
                            IsPossibleToPrint = false;
                            IsPossibleToSaveAs = false;
                            IsPossibleToSaveAll = false;
                            IsAttachmentLoaded = true;
                            BrokenFileDescription = LanguageDictionary.Current.Translate<string>("Windows.ErrorAttachmentViewer.USCRequestFailed", "String");
                            IsDownloading = false;
                            log.DebugFormat("[AttachmentGraphic] UCS failed");
                            return (false);
                        }
                    }
                    else
                    {
                        // File already on disk: AttachmentContent may be null here, in which case
                        // CheckFileType assumes a valid image without decoding. The thumbnail is
                        // rebuilt from the file only when missing, and the size comes from the
                        // file length.
                        CheckFileType();

                        if (IsImage && !File.Exists(thumbfilePathToDownloaded))
                            GenerateThumbnail(path);

                        var file = new FileInfo(filePathToDownloaded);
                        DirectoryFullName = path;
                        DocumentSize = file.Length.ToString();
                        IsAttachmentLoaded = true;
                        IsPossibleToDelete = true;
                    }
                    log.DebugFormat("[AttachmentGraphic] End AttachmentDownload");
                    IsDownloading = false;
                    return (true);
                }
                catch (Exception ex)
                {
                    // Exceptions from path checks, the server call, disk writes or decoding all
                    // end here, and flags set before the failure keep their values.
                    log.Debug("Async Operation Exception:" + ex.ToString());
                    return (false);
                }
            }
        }

        /// <summary>
        /// reads DocumentName string and sets DocumentMimeType, IsImage and IsImageValid properties.
        /// </summary>
        private void CheckFileType()
        {
            // Only the extension of DocumentName decides IsImage, via its registry MIME type
            // ("image/png" counts, "application/pdf" does not). The decode test runs only when
            // AttachmentContent is present; without bytes, an image is assumed valid.
            string mimetype = GetMimeType(Path.GetExtension(this.DocumentName));
            log.DebugFormat("[AttachmentGraphic] Check File Type - Mime type = '{0}'", mimetype);
            DocumentMimeType = mimetype;                        
            
            if (mimetype.ToLower().StartsWith("image"))
                IsImage = true;
            else
                IsImage = false;

            if (AttachmentContent != null)
            {
                if (IsImage)
                {
                    // Set true first, so only an exception from decoding turns it false.
                    IsImageValid = true;
                    using (System.IO.Stream streamPhoto = new MemoryStream(AttachmentContent))
                    {
                        try
                        {
                            ReadBitmapFrame(streamPhoto);
                        }
                        catch (Exception)
                        {
                            IsImageValid = false;
                            BrokenFileDescription = LanguageDictionary.Current.Translate<string>(
                                "Windows.ErrorAttachmentViewer.ImageFileIsCorrupted", "String");
                        }
                    }
                }
            }
            else
            {
                IsImageValid = true;
            }

        }

        /// <summary>
        /// When the attachment is not loaded yet, stores path and starts the background download
        /// with saveAsDocument as completion, so this returns before anything is saved. Otherwise
        /// it saves at once on the calling thread. tout is used as the download timeout.
        /// </summary>
        public void SaveDocument(string path, int tout)
        {
            if (!IsAttachmentLoaded)
            {
                DestinationPath = path;
                log.DebugFormat("[AttachmentGraphic] Attempt to Save {0} to {1}", DocumentName, DestinationPath);
                DownloadAttachmentAsynchrone(saveAsDocument, tout);

                log.DebugFormat("[AttachmentGraphic] Begin Save {0} to {1}", DocumentName, DestinationPath);
            }
            else
                saveAs(path);
        }
        /// <summary>
        /// path is a full target file name; its folder, base name and extension are split so a
        /// ChatOwnerId subfolder and a collision suffix can be inserted. The source is looked for
        /// first in DirectoryFullName, then in &lt;system temp&gt;\&lt;DocumentId&gt;, and failures
        /// go to the log and a message box.
        /// </summary>
        void saveAs(string path)
        {
            if (!IsPossibleToSaveAs)
            {
                log.DebugFormat("Save File is not permitted (Wrong file?) {0}", DocumentName);
                return;
            }
            string pathToSave;
            string fileName = GetValidFileName();

            log.DebugFormat("[AttachmentGraphic] Saving ... {0}", DocumentName);

            if (!string.IsNullOrEmpty(path))
            {
                string fullname = path;
                pathToSave = Path.GetDirectoryName(fullname);
                string ext = Path.GetExtension(fullname);
                string filename = Path.GetFileNameWithoutExtension(fullname);

                string preSubDir = ChatOwnerId;

                // A per-party subfolder is used only when ChatOwnerId is set and
                // ChatattachmentdSplitParties is on; "C:\Out\a.txt" with owner "p1" becomes
                // "C:\Out\p1\a.txt". Combining with "" keeps the folder as is.
                if (string.IsNullOrEmpty(preSubDir) || !WindowsOptions.Default.ChatattachmentdSplitParties)
                    preSubDir = "";

                pathToSave = System.IO.Path.Combine(pathToSave, preSubDir);

                fullname = System.IO.Path.Combine(pathToSave, string.Format(@"{0}{1}", filename, ext));

                //Create SubDIR
                try
                {
                    // A failure here only shows its message; the copy below then runs and fails
                    // into the catch with the localized error.
                    if (!System.IO.Directory.Exists(pathToSave))
                    {
                        log.DebugFormat("SaveAll directory Create : {0}", pathToSave);
                        System.IO.Directory.CreateDirectory(pathToSave);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

                int i = 0;
                // Picks a free name rather than overwriting: if "a.txt" exists, the first try is
                // "a(0).txt", then "a(1).txt" and so on.
                if (File.Exists(fullname))
                {
                    fullname = System.IO.Path.Combine(pathToSave, string.Format(@"{0}({1}){2}", filename, i, ext));
                    while (File.Exists(fullname))
                    {
                        i++;
                        fullname = System.IO.Path.Combine(pathToSave, string.Format(@"{0}({1}){2}", filename, i, ext));
                    }
                }

                try
                {
                    string fileToSave = "";
                    if (!string.IsNullOrEmpty(DirectoryFullName) && !string.IsNullOrEmpty(fileName))
                    {
                        fileToSave = System.IO.Path.Combine(DirectoryFullName, fileName);
                    }
                    log.DebugFormat("[AttachmentGraphic] Saving ... {0} to {1}", fileToSave, fullname);
                    if (File.Exists(fileToSave))
                    {
                        if (fileToSave != fullname)
                            File.Copy(fileToSave, fullname, true);
                        else
                            log.Debug("Can't save attachment as itself");
                    }
                    else
                    {
                        // Second location is the no-container download folder; with a container,
                        // downloads go to the helper's temp folder, which DirectoryFullName
                        // already covers.
                        string tmpDownloadedPath = string.Format(@"{0}\{1}", defaultDirectoy, DocumentId);
                        string pathttmpFileToSave = System.IO.Path.Combine(tmpDownloadedPath, fileName);
                        if (File.Exists(pathttmpFileToSave))
                        {
                            if (pathttmpFileToSave != fullname)
                                File.Copy(pathttmpFileToSave, fullname, true);
                            else
                                log.Debug("Can't save attachment as itself");
                        }
                        else if (!string.IsNullOrEmpty(DocumentId) && IsAttachmentLoaded)
                        {
                            var file = new System.IO.FileInfo(fullname);
                            using (var writer = file.Open(FileMode.Create, FileAccess.Write))
                            {
                                writer.Write(AttachmentContent, 0, (int)GetDocumentSizeInBytes());
                                writer.Close();
                            }
                            file.IsReadOnly = false;

                            // Error Message
                            string errMsg = null;
                            errMsg = string.Format(
                                LanguageDictionary.Current.Translate<string>(
                                    "Windows.ErrorAttachmentViewer.FailToSaveThisFile", "String"), fullname);
                            log.ErrorFormat("Fail LoadAttachment. Can't load attachment \"{0}\"({1}) to save it ",
                                            DocumentId, DocumentName);
                            IWMessageBoxView.Show(errMsg,
                                                  LanguageDictionary.Current.Translate<string>(
                                                      "Windows.Common.Text.InteractionWorkspace", "Text"),
                                                  IWMessageBoxButtons.Ok, MessageBoxIcon.Error);
                        }
                        else
                        {
                            log.ErrorFormat("DocumentId is null. Can't load attachment \"{0}\" to save it", DocumentName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Error Message
                    string errMsg = null;
                    errMsg = string.Format(
                        LanguageDictionary.Current.Translate<string>(
                            "Windows.ErrorAttachmentViewer.FailToSaveThisFile", "String"), fullname);

                    log.Error(errMsg + " " + ex.ToString());

                    IWMessageBoxView.Show(errMsg,
                                          LanguageDictionary.Current.Translate<string>(
                                              "Windows.Common.Text.InteractionWorkspace", "Text"),
                                          IWMessageBoxButtons.Ok, MessageBoxIcon.Error);
                }
            }
        }

        void saveAsDocument(IAsyncResult ar)
        {
            { //GUI thread -- needs to get access to attachment properties
                // Runs on the worker thread that finished the download. AsyncState is the instance
                // given to BeginInvoke, so ag is this object, and its reads and the save go
                // through the UI dispatcher. Both failed-download branches clear
                // IsPossibleToSaveAs, so the check skips saving in those cases.
                var ag = ar.AsyncState as AttachmentGraphic;
                if (ag != null)
                    Application.Current.Dispatcher.Invoke(
                        () =>
                        {
                            if (ag.IsAttachmentLoaded && ag.IsPossibleToSaveAs)
                                saveAs(ag.DestinationPath);
                        });
            }
        }
        public IAsyncResult ChatUploadAttachmentAsynchrone(AsyncCallback complete, string InteractionId)
        {
            // BeginInvoke runs the upload on a thread-pool thread with this as AsyncState.
            AsyncUploadAttachmentGraphic d = ChatUploadAndAddAttachFile;
            return d.BeginInvoke(InteractionId, complete, this);
        }

        /// <summary>
        /// Without a DocumentId, the file &lt;system temp&gt;\&lt;DocumentName&gt; is read into
        /// AttachmentContent and uploaded, and the id the server returns is stored in DocumentId.
        /// With a DocumentId, the existing document is only added to the interaction. Both paths
        /// register the channel the same way LoadAttachment does.
        /// </summary>
        public void ChatUploadAndAddAttachFile(string InteractionId)
        {
            IsUploading = true;
            Assembly a = Assembly.LoadFrom("Torravan.Platform.WebMedia.Protocols.dll");
            Version platformWebMediaSDK = a.GetName().Version;
            Version requiredWebMediaSDK = new Version("8.5.201.03");
            // When the protocol assembly's version is below the fixed minimum, no upload is
            // attempted and only an error is logged.
            if(platformWebMediaSDK < requiredWebMediaSDK)
            {
                log.ErrorFormat("Torravan.Platform.WebMedia.Protocols.dll version '{0}' which is less than approved ('{1}')",platformWebMediaSDK.ToString(), requiredWebMediaSDK.ToString());
                return;
            }
            IEnterpriseServiceProvider service = container.Resolve<IEnterpriseServiceProvider>();
            IContactService contactService = service.Resolve<IContactService>("contactService");
            var contactService2 = container.Resolve<Core.SDK.Contact.IContactService>();
            IChannelManager channelManager = container.Resolve<IChannelManager>();
            var webUCSChannel = channelManager.Register(contactService2.UCSApp, "IW@ContactService");

            if (string.IsNullOrEmpty(DocumentId))
            {
                var path = System.IO.Path.GetTempPath();
                var fiupload = System.IO.Path.Combine(path, DocumentName);
                var fiext = System.IO.Path.GetExtension(DocumentName);
                var mtupload = GetMimeType(fiext);
                using (var webfile = System.IO.File.OpenRead(fiupload))
                {
                    if (webfile != null)
                    {
                        long l = webfile.Length;
                        log.DebugFormat("Upload to ucs file mime \"{1}\":{0}",fiupload,mtupload);
                        AttachmentContent = new byte[l];
                        // The size is set from the file length before the bytes are read.
                        DocumentSize = l.ToString();
                        webfile.Read(AttachmentContent, 0, (int)(l));                      
                        webfile.Close();
                    }
                }

                if (contactService != null)
                {
                    lock(UCSFlag)
                    {
                        // Uploads when the viewer is still active, or when
                        // ChatattachmentdInterruptLoading is off, in which case the upload goes
                        // ahead even for an inactive viewer.
                        if (IsViewerActive ||!WindowsOptions.Default.ChatattachmentdInterruptLoading)
                        {
                            log.DebugFormat("UCS.AddAttachment(intId:\"{0}\", docName: \"{1}\", Mime:\"{2}\")", InteractionId, DocumentName, mtupload);
                            DocumentId = contactService.AddAttachment(webUCSChannel, InteractionId, DocumentName, AttachmentContent, mtupload);
                            IsUploading = false;
                            log.DebugFormat("UCS.AddAttachment returned  docId: \"{0}\"", DocumentId);
                        }
                        else
                        {
                            log.Debug("UCS.AddAttachment: View-originator Destroyed, UCS file upwnload canceled");
                        }
                    }
                }
            }
            else
            {
                if (contactService != null)
                    contactService.AddAttachment(webUCSChannel, InteractionId, DocumentId);
                IsUploading = false;
            }
        }

        private void CopyFileToTemporaryDownloads()
        {
            if (!string.IsNullOrEmpty(DocumentId))
            {
                try
                {
                    var helper = container.Resolve<IAttachmentFilesHelper>();
                    string tempFolder = System.IO.Path.Combine(helper.TemporaryFolder, DocumentId);
                    EnsureWithinFolder(helper.TemporaryFolder, tempFolder);

                    string tempFileName = System.IO.Path.Combine(tempFolder, DocumentName);
                    EnsureWithinFolder(tempFolder, tempFileName);
             
                    if (!Directory.Exists(tempFolder))
                        Directory.CreateDirectory(tempFolder);

                    log.DebugFormat("Copy file \"{0}\"", tempFileName);

                    using (var webfile = File.OpenWrite(tempFileName))
                    {
                        if (webfile != null)
                        {
                            webfile.Write(AttachmentContent, 0, AttachmentContent.Length);
                            webfile.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.DebugFormat("UploadFile Exception:", ex.ToString());
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every notification is raised synchronously through the UI dispatcher, so setters called
        /// from download or upload threads block until the UI thread has handled it.
        /// Application.Current must exist. The value string is only filled for IsImage and
        /// IsImageValid, and only feeds the debug log.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            string value = "";
            if (name == "IsImage")
            {
                value = IsImage.ToString();        
            }
            if (name == "IsImageValid")
            {
                value = IsImageValid.ToString();
            }
            if (PropertyChanged != null)
            {
                log.DebugFormat("[AttachmentGraphic] OnProperyChanged: '{0}'  '{1}'", name,value);
                Application.Current.Dispatcher.Invoke(
                    () => PropertyChanged(this, new PropertyChangedEventArgs(name)));
            }
        }

        /// <summary>
        /// Scales each axis by target over source size; resizing an 800×600 frame to 200×150 uses
        /// 0.25 on both axes.
        /// </summary>
        private BitmapFrame FastResize(BitmapFrame bfPhoto, int nWidth, int nHeight)
        {
            // Coerce the fit dimensions into the maximum display size.
            TransformedBitmap tbBitmap = new TransformedBitmap(
                                              bfPhoto,
                                              new ScaleTransform(nWidth/bfPhoto.Width, nHeight/bfPhoto.Height, 0, 0));
            return BitmapFrame.Create(tbBitmap);
        }
        /// <summary>
        /// Always encodes as PNG, matching the ".png" that the thumbnail name carries.
        /// </summary>
        private byte[] ToByteArray(BitmapFrame bfResize)
        {
            using (var msResize = new System.IO.MemoryStream())
            {
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(bfResize);
                encoder.Save(msResize);
                return msResize.ToArray();
            }
        }
        /// <summary>
        /// BitmapDecoder.Create throws on data it cannot decode, and that exception is the
        /// corruption test in CheckFileType and GenerateThumbnailfromMemory. With
        /// BitmapCacheOption.None the stream must stay open while the frame is used, so
        /// GenerateThumbnailfromMemory resizes and encodes inside its using block.
        /// </summary>
        private BitmapFrame ReadBitmapFrame(System.IO.Stream streamPhoto)
        {
            return
               BitmapDecoder.Create(
                       streamPhoto,
                       BitmapCreateOptions.PreservePixelFormat,
                       BitmapCacheOption.None).Frames[0];
        }

        /// <summary>
        /// Reads the full file from disk only when no thumbnail exists yet, then follows the
        /// in-memory path.
        /// </summary>
        private void GenerateThumbnail(string path)
        {
            string th = GenerateThumbName(DocumentName);

            if (!System.IO.File.Exists(System.IO.Path.Combine(path, th)))
            {
                byte[] photoBytes = System.IO.File.ReadAllBytes(System.IO.Path.Combine(path, DocumentName));
               GenerateThumbnailfromMemory(path, photoBytes);
            }                
        }

        /// <summary>
        /// For dir "C:\T\42" and "photo.jpg", returns C:\T\42\Thumbnail_for_photo.png when that
        /// file exists, otherwise C:\T\42\photo.jpg. A relative dir makes the absolute Uri
        /// constructor throw UriFormatException.
        /// </summary>
        private Uri GetUriFromTempDir(string dir, string name)
        {
            Uri fileLocation = null;
            string thumbFile = GenerateThumbName(name);
            string thumbPath = System.IO.Path.Combine(dir, thumbFile);

            log.DebugFormat("GetUriFromTempDir - thump path ={0}", thumbPath);

            if (System.IO.File.Exists(thumbPath))
            {
                fileLocation = new Uri(thumbPath, UriKind.Absolute);
            }
            else
            {
                fileLocation = new Uri(System.IO.Path.Combine(dir, name), UriKind.Absolute);
            }
            log.DebugFormat("GetUriFromTempDir({0},{1})={2}", dir, name, fileLocation.ToString());
            return (fileLocation);
        }

        /// <summary>
        /// Both paths are made absolute, resolving "..", and compared as strings ignoring case. The
        /// appended separator means base "C:\Temp" accepts "C:\Temp\42" but not "C:\TempX\42", and
        /// the base folder itself is rejected. An empty base folder skips the check.
        /// </summary>
        private static void EnsureWithinFolder(string baseFolder, string candidate)
        {
            if (string.IsNullOrEmpty(baseFolder))
                return;
            string root = System.IO.Path.GetFullPath(baseFolder)
                .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(candidate);
            if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException(string.Format("Path '{0}' is outside of folder '{1}'", candidate, baseFolder));
        }

        /// <summary>
        /// "photo.jpg" becomes "Thumbnail_for_photo.png" and "a.tar.gz" becomes
        /// "Thumbnail_for_a.tar.png". A name that already has the prefix and a png extension is
        /// returned as is, so it is not prefixed twice.
        /// </summary>
        private string GenerateThumbName(string name)
        {
            if (name.StartsWith("Thumbnail_for_") && System.IO.Path.GetExtension(name).EndsWith("png"))
                return (name);

            string file = System.IO.Path.GetFileNameWithoutExtension(name);
            file = "Thumbnail_for_" + file + ".png";
            return (file);
        }

        /// <summary>
        /// Writes &lt;dst&gt;\Thumbnail_for_&lt;name&gt;.png from the given bytes. A decode failure
        /// marks the image invalid, sets the description and writes nothing.
        /// </summary>
        private void GenerateThumbnailfromMemory(string dst, byte[] baSource)
        {
            string th = dst;
            string f = System.IO.Path.GetFileNameWithoutExtension(DocumentName);
            f = "Thumbnail_for_" + f + ".png";
            string filePath = System.IO.Path.Combine(th, f);

            using (System.IO.Stream streamPhoto = new System.IO.MemoryStream(baSource))
            {
                BitmapFrame bfPhoto = null;

                try
                {
                    bfPhoto = ReadBitmapFrame(streamPhoto);
                }
                catch (Exception )
                {
                    IsImageValid = false;
                    BrokenFileDescription = LanguageDictionary.Current.Translate<string>(
                        "Windows.ErrorAttachmentViewer.ImageFileIsCorrupted", "String");
                    return;
                }
                int px = (int) ImageThumbnailWidth;
                int nWidth, nHeight;

                // The longer side becomes ImageThumbnailWidth and the other keeps the ratio,
                // truncated: 800×600 gives 200×150, 600×800 gives 150×200, 1000×333 gives 200×66,
                // and a square takes the else branch and gives 200×200.
                if (bfPhoto.Width > bfPhoto.Height)
                {
                    nWidth = px;
                    nHeight = (int) (bfPhoto.Height*px/bfPhoto.Width);
                }
                else
                {
                    nHeight = px;
                    nWidth = (int) (bfPhoto.Width*px/bfPhoto.Height);
                }

                BitmapFrame bfResize = FastResize(bfPhoto, nWidth, nHeight);
                byte[] photoBytes = ToByteArray(bfResize);
                // Overwrites any thumbnail already at that path.
                System.IO.File.WriteAllBytes(filePath, photoBytes);
            }
        }

        /// <summary>
        /// Signatures that let the two DownloadAttachment overloads be started with BeginInvoke.
        /// </summary>
        private delegate bool AsyncDownload();

        private delegate bool AsyncDownloadTimeout(int timeout);
        
        // Attachment delegates
        private delegate void AsyncUploadAttachmentGraphic(string InteractionId);
    }
}
