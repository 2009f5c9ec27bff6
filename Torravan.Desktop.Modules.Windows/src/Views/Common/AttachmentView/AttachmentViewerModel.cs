/*
 * Backs an attachment list view with an observable collection of attachment items. Each change to
 * that collection re-runs a pass that fixes separator visibility, checks per-file, total-size and
 * file-count limits, and publishes alerts through the event aggregator. Per-item and whole-list
 * actions arrive as action-name strings. When an item's content is not loaded yet, the action
 * starts an asynchronous download whose callback marshals back to the UI dispatcher and runs the
 * same action again. Limit settings produce localized warning text and write flags into the
 * interaction's UserData, and the save-as folder is static, so all instances share it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Platform.Commons.Logging;
using System.Printing;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using System.Windows.Threading;
using Torravan.Desktop.Modules.Windows.IWMessageBox;
using System.Windows.Forms;
using Tomers.WPF.Localization;
using MessageBoxIcon = Torravan.Desktop.Modules.Windows.IWMessageBox.MessageBoxIcon;


namespace Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView
{
    public class AttachmentViewerModel : IAttachmentViewModel, INotifyPropertyChanged
    {
        #region Confirm print file

        /// <summary>
        /// The function is used to print a specified file.
        /// </summary>
        private void PrintFile(string fileName)
        {
            // The translated text carries a {0} placeholder, which the next steps fill with the
            // quoted file name.
            LanguageDictionary l = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            string messageBoxConfirmPrintAttachmentFile = l.Translate(@"Windows.AttachmentViewer.MessageBoxConfirmPrintAttachmentFile", "String", "Are you sure you want to print the file {0}?", typeof(string)) as string;

            // The file name is wrapped in double quotes, so a path like C:\tmp\a.pdf shows as
            // "a.pdf" in the prompt. A path ending in a separator has an empty Name, and then the
            // placeholder is filled with nothing.
            FileInfo fi = new FileInfo(fileName);
            if (fi != null && !string.IsNullOrEmpty(fi.Name))
            {
                messageBoxConfirmPrintAttachmentFile = string.Format(messageBoxConfirmPrintAttachmentFile, @"""" + fi.Name + @"""");
            }
            else
            {
                messageBoxConfirmPrintAttachmentFile = string.Format(messageBoxConfirmPrintAttachmentFile, @"");
            }

            // Only a Yes answer prints. Any other answer returns without side effects.
            IWMessageBoxResult result = IWMessageBoxView.Show(messageBoxConfirmPrintAttachmentFile, IWMessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == IWMessageBoxResult.Yes)
            {
                // The "Print" shell verb hands the file to whatever application is registered to
                // print its type, with no visible window. When Process.Start fails it throws
                // Win32Exception, which the PrintAction branch catches and maps by native error
                // code.
                ProcessStartInfo startInfo = new ProcessStartInfo(fileName)
                {
                    Verb = "Print",
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden,
                };

                // The print is started and not awaited, so this method returns as soon as the
                // process is launched.
                Process.Start(startInfo);

            }
        }

        #endregion

        /// <summary>
        /// Win32 native error codes, compared with Win32Exception.NativeErrorCode in the
        /// PrintAction catch block to choose a specific message.
        /// </summary>
        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_ACCESS_DENIED = 5;
        private const int ERROR_FILE_NOT_ASSOCIED = 1155;

        /// <summary>
        /// The container is used to resolve IEventAggregator and IContactService at the moment they
        /// are needed, not once at construction.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;

        /// <summary>
        /// This flag and the two that follow are set to true by the constructor.
        /// </summary>
        public bool CanDropFromFS { get; set; }

        public bool CanDropFromSRL { get; set; }

        public bool CanDragToSave { get; set; }

        /// <summary>
        /// Download wait in milliseconds, passed both to the download call and to WaitOne. A value
        /// of -1 makes WaitOne wait without limit and selects the message variants that carry no
        /// timeout. Messages show it divided by 1000, so 30000 appears as 30 seconds.
        /// </summary>
        public int DownloadTimeout { get; set; }

        private string defaultDirectoy = "";

        /// <summary>
        /// The field initializer creates a collection without attaching the change handler. Only a
        /// collection assigned through the setter drives the limit checks.
        /// </summary>
        private ObservableCollection<IAttachmentGraphic> _ListAttachmentGraphic = new ObservableCollection<IAttachmentGraphic>();
        public ObservableCollection<IAttachmentGraphic> ListAttachmentGraphic
        {
            get
            {
                return _ListAttachmentGraphic;
            }
            // The handler is detached from the old collection before the new one is stored, so a
            // replaced collection no longer re-runs the checks on this model. Assigning a
            // collection does not run the checks itself; only later changes to it do.
            set
            {
                if (_ListAttachmentGraphic != null)
                {
                    _ListAttachmentGraphic.CollectionChanged -= ListAttachmentGraphic_CollectionChanged;
                }

                _ListAttachmentGraphic = value;

                if (_ListAttachmentGraphic != null)
                {
                    _ListAttachmentGraphic.CollectionChanged += ListAttachmentGraphic_CollectionChanged;
                }

                OnPropertyChanged("ListAttachmentGraphic");
            }
        }

        private string _TempFolder;
        public string TempFolder
        {
            get
            {
                return _TempFolder;
            }
            set
            {
                _TempFolder = value;
                OnPropertyChanged("TempFolder");
            }
        }

        /// <summary>
        /// Static, so the folder last picked in any viewer becomes the starting folder for save
        /// dialogs in every viewer. PropertyChanged is still raised only on the instance whose
        /// setter was called.
        /// </summary>
        private static string _SaveAsDirectory = null;
        public string SaveAsDirectory
        {
            get
            {
                return _SaveAsDirectory;
            }
            set
            {
                _SaveAsDirectory = value;

                OnPropertyChanged("SaveAsDirectory");
            }
        }
        
        /// <summary>
        /// Total size limit in megabytes, as the conversion in MaxAttachmentsSizeBytes shows.
        /// </summary>
        private int _MaxAttachmentsSize;
        public int MaxAttachmentsSize
        {
            get
            {
                return _MaxAttachmentsSize;
            }
            // Setting the value refreshes the error text and UserData through
            // UpdateMaxAttachmentsSizeRelatedData. That method reads Interaction.UserData, so
            // Interaction must be assigned before this setter runs.
            set
            {
                _MaxAttachmentsSize = value;
                OnPropertyChanged("MaxAttachmentsSize");
                UpdateMaxAttachmentsSizeRelatedData();
            }
        }

        /// <summary>
        /// Defaults to -1. The count check only applies when the value is above zero, so 0 or any
        /// negative value disables the limit.
        /// </summary>
        private int _MaxAttachmentsFiesNumber = -1;
        public int MaxAttachmentsFiesNumber
        {
            get
            {
                return _MaxAttachmentsFiesNumber;
            }
            set
            {
                _MaxAttachmentsFiesNumber = value;
                OnPropertyChanged("MaxAttachmentsFiesNumber");
            }
        }

        /// <summary>
        /// -1 is a sentinel meaning the byte limit is derived from MaxAttachmentsSize. Assigning
        /// any other value overrides that derivation, and assigning -1 again restores it.
        /// </summary>
        private long _MaxAttachmentsSizeBytes = -1;
        public long MaxAttachmentsSizeBytes
        {
            get
            {
                if (_MaxAttachmentsSizeBytes != -1)
                {
                    return _MaxAttachmentsSizeBytes;
                }
                else
                {
                    // Megabytes are converted to bytes: 5 becomes 5 * 1024 * 1024 = 5242880.
                    return MaxAttachmentsSize * 1024 * 1024;
                }
            }
            set
            {
                // Like MaxAttachmentsSize, this setter calls UpdateMaxAttachmentsSizeRelatedData,
                // so Interaction must already be set.
                _MaxAttachmentsSizeBytes = value;
                OnPropertyChanged("MaxAttachmentsSizeBytes");
                UpdateMaxAttachmentsSizeRelatedData();
            }
        }

        /// <summary>
        /// Per-file limit in bytes. It is checked only when it is above zero and Interaction is
        /// set. Alerts show it divided by 1024, so 2097152 is reported as 2048.
        /// </summary>
        private long _MaxSingleAttachmentsSizeBytes;
        public long MaxSingleAttachmentsSizeBytes
        {
            get
            {
                return _MaxSingleAttachmentsSizeBytes;
            }
            set
            {
                _MaxSingleAttachmentsSizeBytes = value;
                OnPropertyChanged("MaxSingleAttachmentsSizeBytes");
            }
        }

        /// <summary>
        /// Decides what a total limit of zero means. When this is false, a zero limit is enforced,
        /// so any list whose total size is above zero exceeds it.
        /// </summary>
        private bool _ZeroMeansInfinite = true;
        public bool ZeroMeansInfinite
        {
            get
            {
                return _ZeroMeansInfinite;
            }
            set
            {
                _ZeroMeansInfinite = value;
                OnPropertyChanged("ZeroMeansInfinite");
            }
        }
        /// <summary>
        /// Every limit check needs an Interaction. Its CaseId labels the published alerts, and its
        /// UserData receives the limit flags.
        /// </summary>
        private IInteraction _Interaction = null;
        public IInteraction Interaction
        {
            get
            {
                return _Interaction;
            }
            set
            {
                _Interaction = value;
                OnPropertyChanged("Interaction");
            }
        }

        /// <summary>
        /// Holds lowercase extensions with a leading dot, such as ".exe". Comparisons lowercase the
        /// incoming value, so callers must pass the extension with its dot, in the form
        /// Path.GetExtension returns.
        /// </summary>
        private List<string> _RestrictedAttachmentFileTypes = new List<string>();

        /// <summary>
        /// Display form of the restricted list, passed as the second parameter of the file type
        /// warning.
        /// </summary>
        string _RestrictedAttachmentFileTypesStr = string.Empty;
        /// <summary>
        /// The property is write-only. Each assignment rebuilds both the lookup list and the
        /// display string from scratch, and a null array clears both.
        /// </summary>
        public string[] RestrictedAttachmentFileTypes
        {
            set
            {
                _RestrictedAttachmentFileTypes = new List<string>();
                StringBuilder sb = new StringBuilder();

                if (value != null)
                {
                    string temp;
                    foreach(string filetype in value)
                    {
                        // Empty entries are skipped, so they appear in neither the lookup list nor
                        // the display string.
                        if (filetype != string.Empty)
                        {
                            temp = filetype.ToLowerInvariant();
                            // The display string is built as " exe, bat," for {"EXE","bat"}. Step
                            // 258 then removes the trailing comma, leaving " exe, bat" with its
                            // leading space.
                            sb.AppendFormat(@" {0},", temp);
                            _RestrictedAttachmentFileTypes.Add(String.Format(@".{0}", temp));
                        }
                    }
                    if (sb.Length > 0)
                    {
                        sb.Remove(sb.Length - 1, 1);
                    }
                }
                _RestrictedAttachmentFileTypesStr = sb.ToString();
            }
        }

        /// <summary>
        /// Returns false for a null or empty type. Matching is exact apart from case, so "pdf"
        /// without a dot never matches ".pdf".
        /// </summary>
        public bool IsAttachmentFileTypeRestricted(string type)
        {
            if(string.IsNullOrEmpty(type))
            {
                return false;
            }
            return _RestrictedAttachmentFileTypes.Contains(type.ToLowerInvariant());
        }

        /// <summary>
        /// Publishes a single warning that lists every rejected file. A null or empty list
        /// publishes nothing.
        /// </summary>
        public void SendAttachmentFileTypeWarning(List<string> files)
        {
            if (files == null || files.Count == 0)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            string id = null;

            // A single file selects the singular message key, and two or more select the plural
            // key.
            if (files.Count == 1)
            {
                id = @"Windows.ErrorAttachmentViewer.RestrictAttachmentFileError";
            }
            else
            {
                id = @"Windows.ErrorAttachmentViewer.RestrictAttachmentFilesError"; }

            foreach (string file in files)
            {
                sb.AppendFormat(@"{0}, ", file);
            }
            // Removes the final ", " separator, so the list reads "a.exe, b.bat". The list is
            // known to be non-empty here, so there is always a separator to remove.
            sb.Remove(sb.Length - 2, 2);
            // The first parameter is the file list and the second is the restricted types string.
            // Interaction.CaseId is read, so Interaction must be set.
            container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(Interaction.CaseId) { Id = id, Target = @"String", Parameters = new object[] { sb.ToString(), _RestrictedAttachmentFileTypesStr } });
        }

        /// <summary>
        /// Unlike the other setters, this one raises PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        private bool _WarningTextVisibility;
        public bool WarningTextVisibility
        {
            get
            {
                return _WarningTextVisibility;
            }
            set
            {
                if (_WarningTextVisibility != value)
                {
                    _WarningTextVisibility = value;
                    OnPropertyChanged("WarningTextVisibility");
                }
            }
        }

        /// <summary>
        /// Shared by all three limit messages. Within one pass the checks run in the order
        /// per-file, total size, file count, so the last limit exceeded decides the text.
        /// </summary>
        private string _AttachmentsSizeErrorString = "";

        public string AttachmentsSizeErrorString
        {
            get 
            { 
                return _AttachmentsSizeErrorString; 
            }
            set 
            { 
                _AttachmentsSizeErrorString = value; 
                OnPropertyChanged("AttachmentsSizeErrorString"); 
            }
        }

        /// <summary>
        /// Cleared at the start of each collection-change pass. It then holds the error alert for
        /// the last limit that raised one in that pass.
        /// </summary>
        private AlertError _LastAlert;
        public AlertError LastAlert
        {
            get { return _LastAlert; }
            set
            {
                _LastAlert = value;
                OnPropertyChanged("LastAlert");
            }
        }

        /// <summary>
        /// The child logger tags this model's entries, and DownloadTimeout starts from the
        /// application's configured email attachment download timeout.
        /// </summary>
        public AttachmentViewerModel(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("AttachmentViewerModel");

            this.log.Debug("AttachmentViewerModel()");

            this.CanDropFromFS = true;
            this.CanDropFromSRL = true;
            this.CanDragToSave = true;
            this.CanSave = true;

            // GetTempPath returns the path with a trailing separator, and the save-as fallback
            // joins it with the document id.
            this.defaultDirectoy = System.IO.Path.GetTempPath();

            DownloadTimeout = WindowsOptions.Default.Emailattachmentdownloadtimeout;


        }

        public bool CanSave { get; set; }

        /// <summary>
        /// Parses a size text into bytes. "12KB" loses its trailing B, finds K, so the multiplier
        /// is 1024, then the K is trimmed, leaving 12 * 1024 = 12288. "3MB" gives 3145728, and
        /// "500" gives 500.
        /// </summary>
        private long GetFileSizeBytesFromString(string sz)
        {
            int multiplier = 1;
            // Blank input returns -1. A -1 never exceeds a positive limit, so items without a
            // parsable size pass the per-file check.
            if (String.IsNullOrWhiteSpace(sz))
            {
                return -1;
            }
            string sz2 = sz.TrimEnd('B');
            if (sz2.Contains("M"))
            {
                multiplier = multiplier * (int)(1024 * 1024);
            }
            else if (sz2.Contains("K"))
            {
                multiplier = multiplier * (int)(1024);
            }

            sz2 = sz2.TrimEnd('M', 'K');
            long p;
            try
            {
                // long.Parse rejects decimals and other text, so "1.5MB" falls to the catch and
                // yields -1.
                p = long.Parse(sz2);
            }
            catch
            {
                p = -1;
            }
            // The multiplier is applied only to a successful parse. This also leaves a parsed
            // value of exactly -1 unscaled.
            if (p != -1)
            {
                p *= (long)multiplier;
            }
            return p;
        }

        /// <summary>
        /// Sets IsViewerActive to false on each item in the current list.
        /// </summary>
        public void StopDownloads()
        {
            foreach (IAttachmentGraphic attachmentGraphic in this.ListAttachmentGraphic)
            {
                attachmentGraphic.IsViewerActive = false;
            }
        }

        /// <summary>
        /// Runs on every Add, Remove, Replace, Move or Reset of the list and re-evaluates the whole
        /// list each time. It does not look only at the changed items.
        /// </summary>
        private void ListAttachmentGraphic_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int currentIndex = 0;
            int itemCount = this.ListAttachmentGraphic.Count;
            // The byte limit is captured once for the pass. With the derived form, a 5 MB limit is
            // 5242880 here.
            long totalFilesSize = this.MaxAttachmentsSizeBytes;
            long currentFilesSize = 0;
            // Records whether any limit was exceeded in this pass. It becomes
            // WarningTextVisibility at the end.
            bool updislike = false;

            LastAlert = null;

            foreach (IAttachmentGraphic attachmentGraphic in this.ListAttachmentGraphic)
            {
                // Last item
                if (++currentIndex == itemCount && attachmentGraphic.IsSeparator == Visibility.Visible)
                {
                    // Every item except the last shows a separator. With three items, the first
                    // two are Visible and the third is Hidden, and after the last item is removed
                    // the new last one is hidden. The property is written only when it needs to
                    // change.
                    attachmentGraphic.IsSeparator = Visibility.Hidden;
                }
                else if (currentIndex != itemCount && attachmentGraphic.IsSeparator != Visibility.Visible)
                {
                    attachmentGraphic.IsSeparator = Visibility.Visible;
                }

                // Every oversized item is marked with RestrictionViolation. Only the first one
                // found in a pass updates the text and publishes an alert, because updislike is
                // already true for later items.
                if (Interaction != null && MaxSingleAttachmentsSizeBytes > 0)
                {
                    if (GetFileSizeBytesFromString(attachmentGraphic.DocumentSizeBytes) > MaxSingleAttachmentsSizeBytes)
                    {
                        attachmentGraphic.RestrictionViolation = true;
                        if (updislike == false)
                        {
                            updislike = true;
                            UpdateMaxSingleAttachmentsSizeRelatedData();

                            // LastAlert and the published warning use the same key and the limit
                            // in kilobytes. This per-file alert fires on any change action, while
                            // the total-size and count alerts below fire only on Add.
                            LastAlert = new AlertError(Interaction.CaseId) { Id = @"Windows.ErrorAttachmentViewer.AttachmentFileSizeError", Target = @"String", Parameters = new object[] { MaxSingleAttachmentsSizeBytes / 1024 } };


                            container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(Interaction.CaseId) { Id = @"Windows.ErrorAttachmentViewer.AttachmentFileSizeError", Target = @"String", Parameters = new object[] { MaxSingleAttachmentsSizeBytes / 1024 } });
                        }
                    }
                }

                // Total attachment check
                currentFilesSize += attachmentGraphic.GetDocumentSizeInBytes();
            }

            // The total-size and count checks, and the UserData flag, are skipped entirely when no
            // Interaction is set.
            if (Interaction != null)
            {
                // The total limit applies when it is positive, or when it is zero and
                // ZeroMeansInfinite is false. With a 5 MB limit (5242880), two 3 MB files total
                // 6291456, which exceeds it.
                if ((MaxAttachmentsSizeBytes > 0) || ((ZeroMeansInfinite == false) && (MaxAttachmentsSizeBytes == 0)))
                {
                    if (currentFilesSize > totalFilesSize)
                    {
                        updislike = true;
                        UpdateMaxAttachmentsSizeRelatedData();
                        // New alerts are raised only when items were added and a case id exists. A
                        // Remove that still leaves the total over the limit keeps the warning text
                        // visible without raising a new alert.
                        if (e.Action == NotifyCollectionChangedAction.Add && Interaction.CaseId != null)
                        {
                            // This alert reports the limit in megabytes (MaxAttachmentsSize), not
                            // in bytes.
                            LastAlert = new AlertError(Interaction.CaseId) { Id = @"Windows.ErrorAttachmentViewer.TotalAttachmentsSizeError", Target = @"String", Parameters = new object[] { MaxAttachmentsSize } };
                            container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(Interaction.CaseId) { Id = @"Windows.ErrorAttachmentViewer.TotalAttachmentsSizeError", Target = @"String", Parameters = new object[] { MaxAttachmentsSize } });
                        }
                    }
                }

                // Total number of attachments check
                int NumberOfAttachments = ListAttachmentGraphic.Count;
                // Three items with a limit of 2 trip this check. A limit of 0 or less never does.
                if (_MaxAttachmentsFiesNumber > 0 && NumberOfAttachments > MaxAttachmentsFiesNumber)
                {
                    updislike = true;
                    UpdateMaAttachmentsNumberRelatedData();
                    // As with total size, alerts for the count limit are raised only on Add with a
                    // case id.
                    if (e.Action == NotifyCollectionChangedAction.Add && Interaction.CaseId != null)
                    {
                        LastAlert = new AlertError(Interaction.CaseId) { Id = @"Windows.ErrorAttachmentViewer.TotalNumberOfFilesError", Target = @"String", Parameters = new object[] { MaxAttachmentsFiesNumber.ToString() } };

                        container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertWarning(Interaction.CaseId) { Id = @"Windows.ErrorAttachmentViewer.TotalNumberOfFilesError", Target = @"String", Parameters = new object[] { MaxAttachmentsFiesNumber.ToString() } });
                    }
                }

                // Update message view visibility
                WarningTextVisibility = updislike;

                if (Interaction.UserData != null)
                {
                    // Written as "True" or "False". It is true when any of the three limits was
                    // exceeded in this pass, not only the total size.
                    Interaction.UserData[@"IsTotalAttachmentsSizeExceeded"] = WarningTextVisibility.ToString();
                }
            }

        }

        /// <summary>
        /// Fills the shared error text from the total-size key with the megabyte limit and stores
        /// that limit in UserData. Interaction is dereferenced without a check, so it must be set
        /// first.
        /// </summary>
        private void UpdateMaxAttachmentsSizeRelatedData()
        {
            LanguageDictionary l = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            AttachmentsSizeErrorString = l.TranslateFormat(@"Windows.ErrorAttachmentViewer.TotalAttachmentsSizeError", @"String", MaxAttachmentsSize);
            if (Interaction.UserData != null)
            {
                Interaction.UserData[@"EmailMaxAttachmentsSize"] = MaxAttachmentsSize.ToString();
            }
        }

        private void UpdateMaxSingleAttachmentsSizeRelatedData()
        {
            LanguageDictionary l = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            // The per-file limit is formatted in kilobytes, so 1048576 bytes shows as 1024.
            AttachmentsSizeErrorString = l.TranslateFormat(@"Windows.ErrorAttachmentViewer.AttachmentFileSizeError", @"String", MaxSingleAttachmentsSizeBytes / 1024);
        }

        private void UpdateMaAttachmentsNumberRelatedData()
        {
            LanguageDictionary l = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            // The count limit is shown as configured. The -1 default would appear as -1, but this
            // method only runs when the limit is positive.
            AttachmentsSizeErrorString = l.TranslateFormat(@"Windows.ErrorAttachmentViewer.TotalNumberOfFilesError", @"String", MaxAttachmentsFiesNumber);
        }

        /// <summary>
        /// Returns true only when a contact service resolves and reports itself connected.
        /// Otherwise it logs the cause and publishes a public alert with a distinct message for
        /// each of the two failures.
        /// </summary>
        private bool CheckConnectionToUCS()
        {
            IContactService contactService = container.Resolve<IContactService>();
            IEventAggregator ea = container.Resolve<IEventAggregator>();

            if (contactService == null)
            {
                log.Error(@"no connection to UCS");
                ea.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public) { Id = @"Contacts.ContactHandling.NoActiveUCSConnection", Target = @"String", Parameters = new object[] { } });
                return false;
            }
            else if (!contactService.IsConnected)
            {
                log.Error(@"UCS not running");
                ea.GetEvent<AlertEvent>().Publish(new AlertWarning(AlertSection.Public) { Id = @"Contacts.ContactHandling.UCSNotRunning", Target = @"String", Parameters = new object[] { } });
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the local path of the attachment, downloading it synchronously if needed.
        /// Returns null for a null item, a missing folder or name, a timeout, or a download that
        /// ends without loaded content.
        /// </summary>
        public string DownloadAttachment(IAttachmentGraphic attachmentGraphic)
        {            
            if (attachmentGraphic == null)
            {
                return null;
            }

            if (attachmentGraphic.IsAttachmentLoaded)
            {
                if (String.IsNullOrEmpty(attachmentGraphic.DirectoryFullName) || String.IsNullOrEmpty(attachmentGraphic.DocumentName))
                {
                    return null;
                }
                // The loaded path uses DocumentName, while the action branches build paths from
                // GetValidFileName.
                return System.IO.Path.Combine(attachmentGraphic.DirectoryFullName, attachmentGraphic.DocumentName);

            }

            // No callback is passed, so a completed download does not re-enter an action. The
            // calling thread then blocks on the wait handle for up to DownloadTimeout
            // milliseconds, and -1 waits without limit.
            IAsyncResult result = attachmentGraphic.DownloadAttachmentAsynchrone(null, DownloadTimeout);
            if (!result.AsyncWaitHandle.WaitOne(DownloadTimeout))
            {
                log.Debug(@"UCS downloading is failed in 1000s.");
                return null;
            }

            if (attachmentGraphic.IsAttachmentLoaded && !String.IsNullOrEmpty(attachmentGraphic.DirectoryFullName))
            {
                return System.IO.Path.Combine(attachmentGraphic.DirectoryFullName, attachmentGraphic.DocumentName);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Dispatches on the action name. A null item or an unknown action name does nothing, and
        /// each branch shows its own localized error dialog on failure.
        /// </summary>
        public void ProcessActionToSingleAttachment(string actionType, IAttachmentGraphic attachmentGraphic)
        {
            if (attachmentGraphic != null)
            {
                int downloadTimeoutInSeconds = -1;
                // Seconds are used only for messages and logs: 120000 becomes 120, and -1 stays
                // -1.
                if (DownloadTimeout != -1) { downloadTimeoutInSeconds = DownloadTimeout / 1000; }
                // The sanitized name is used for the dialog default name and for every source path
                // this method builds.
                string validFileName = attachmentGraphic.GetValidFileName();

                switch (actionType)
                {
                    case "SaveAsAction":
                        // With no content loaded, the download runs asynchronously. Its
                        // saveAsDocument callback runs this method again with "SaveAsAction" on
                        // the UI thread, and the dialog appears then.
                        if (!attachmentGraphic.IsAttachmentLoaded)
                        {
                            attachmentGraphic.DownloadAttachmentAsynchrone(new AsyncCallback(saveAsDocument), DownloadTimeout);
                        }
                        else
                        {
                            using (SaveFileDialog AttachmentDialog = new System.Windows.Forms.SaveFileDialog())
                            {
                                try
                                {
                                    // Starts in the folder last picked in any viewer, or in the
                                    // user's Documents folder when none has been picked.
                                    if (String.IsNullOrEmpty(SaveAsDirectory))
                                    {
                                        AttachmentDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                                    }
                                    else
                                    {
                                        AttachmentDialog.InitialDirectory = SaveAsDirectory.ToString();
                                    }
                                    AttachmentDialog.FileName = validFileName;
                                    string ext = string.Empty;
                                    string filter;
                                    // "report.PDF" gives the extension ".PDF" and the filter
                                    // "*.pdf|*.pdf|*.*|*.*", which is two description|pattern
                                    // pairs. A name without a dot offers only all files.
                                    int index = validFileName.LastIndexOf('.');
                                    if (index >= 0)
                                    {
                                        ext = validFileName.Substring(index, validFileName.Length - index);
                                        filter = string.Format(@"*{0}|*{0}|*.*|*.*", ext.ToLowerInvariant());
                                    }
                                    else
                                    {
                                        filter = @"*.*|*.*";
                                    }
                                    AttachmentDialog.Filter = filter;
                                    // Cancelling the dialog ends the action without touching any
                                    // file.
                                    if (AttachmentDialog.ShowDialog() == DialogResult.OK)
                                    {
                                        string fileName = AttachmentDialog.FileName;
                                        FileInfo fi = new FileInfo(fileName);
                                        // Remembers the chosen folder for later saves in every
                                        // viewer, because the backing field is static.
                                        SaveAsDirectory = fi.DirectoryName;
                                        // An existing target has its read-only flag cleared, so
                                        // the overwriting copy or the create below can replace it.
                                        if (File.Exists(fileName))
                                            fi.IsReadOnly = false;

                                        try
                                        {
                                            // Use direct path to the file.
                                            string sourceFile = "";
                                            // Three sources are tried in order: the item's own
                                            // folder, then <temp>\<DocumentId>, then a synchronous
                                            // download written from the content bytes.
                                            if (!String.IsNullOrEmpty(attachmentGraphic.DirectoryFullName) && !String.IsNullOrEmpty(validFileName) )
                                            {
                                                sourceFile = System.IO.Path.Combine(attachmentGraphic.DirectoryFullName, validFileName);

                                            }

                                            if (File.Exists(sourceFile))
                                            {
                                                // Saving onto the source path itself is skipped and
                                                // only logged.
                                                if (sourceFile != fileName)
                                                {
                                                    File.Copy(sourceFile, fileName, true);
                                                    // Clearing read-only after the copy keeps a
                                                    // read-only source from leaving a read-only saved
                                                    // file.
                                                    fi.IsReadOnly = false;
                                                }
                                                else
                                                {
                                                    log.Debug("Can't save attachment as itself");
                                                }
                                            }
                                            else
                                            {
                                                // Try to find file in the defaultDirectoy/Email.DocumentId.
                                                string attachmentDir = String.Format("{0}\\{1}", this.defaultDirectoy, attachmentGraphic.DocumentId);
                                                // Builds the fallback path, for example
                                                // <temp>\<DocumentId>\a.pdf.
                                                string attachmentFilePath = System.IO.Path.Combine(attachmentDir, validFileName);

                                                if (File.Exists(attachmentFilePath))
                                                {
                                                    if (attachmentFilePath != fileName)
                                                    {
                                                        File.Copy(attachmentFilePath, fileName, true);
                                                        fi.IsReadOnly = false;
                                                    }
                                                    else
                                                    {
                                                        log.Debug("Can't save attachment as itself");
                                                    }
                                                }
                                                else
                                                {
                                                    // Try to download file from UCS.
                                                    if (!String.IsNullOrEmpty(attachmentGraphic.DocumentId))
                                                    {
                                                        // The returned path is ignored. Success is judged by
                                                        // IsAttachmentLoaded, and the file is then written
                                                        // from AttachmentContent.
                                                        this.DownloadAttachment(attachmentGraphic);
                                                        if (attachmentGraphic != null && attachmentGraphic.IsAttachmentLoaded)
                                                        {
                                                            // FileMode.Create creates the file or truncates an
                                                            // existing one. The number of bytes written is the
                                                            // document size, cast to int.
                                                            using (FileStream fs = fi.Open(FileMode.Create, FileAccess.Write))
                                                            {
                                                                fs.Write(attachmentGraphic.AttachmentContent, 0, (int)attachmentGraphic.GetDocumentSizeInBytes());
                                                                fs.Flush();
                                                                fs.Close();
                                                                fs.Dispose();
                                                            }
                                                            fi.IsReadOnly = false;
                                                            // Returns early, so the failure message below is
                                                            // shown only when the download did not load the
                                                            // content.
                                                            return;
                                                        }

                                                        string messageBoxErrorDownloadAttachmentQuestion = null;
                                                        // The timeout variant of the message, which includes
                                                        // the seconds, is used whenever a finite timeout is
                                                        // configured.
                                                        if (DownloadTimeout == -1)
                                                        {
                                                            messageBoxErrorDownloadAttachmentQuestion = String.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToSaveThisFile", @"String"), fileName);
                                                        }
                                                        else
                                                        {
                                                            messageBoxErrorDownloadAttachmentQuestion = String.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToSaveThisFileTimeout", @"String"), fileName, downloadTimeoutInSeconds);
                                                        }

                                                        log.ErrorFormat("Fail LoadAttachment. Can't load attachment \"{0}\"({1}) to save it - timeout is {2} s.", attachmentGraphic.DocumentId, attachmentGraphic.DocumentName, downloadTimeoutInSeconds);
                                                        IWMessageBoxView.Show(
                                                            messageBoxErrorDownloadAttachmentQuestion,
                                                            LanguageDictionary.Current.Translate<string>(@"Windows.Common.Text.InteractionWorkspace", @"Text"),
                                                            IWMessageBoxButtons.Ok,
                                                            MessageBoxIcon.Error);
                                                    }
                                                    else
                                                    {
                                                        // Without a document id there is nothing to
                                                        // download, and this case is only logged, with no
                                                        // dialog for the user.
                                                        log.ErrorFormat("DocumentId is null. Can't load attachment \"{0}\" to save it", attachmentGraphic.DocumentName);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any exception from the copy, write or download steps
                                            // produces the same localized save failure message and
                                            // logs the full exception.
                                            string messageBoxErrorSaveAttachmentQuestion = null;
                                            if (DownloadTimeout == -1)
                                            {
                                                messageBoxErrorSaveAttachmentQuestion = String.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToSaveThisFile", @"String"), fileName);
                                            }
                                            else
                                            {
                                                messageBoxErrorSaveAttachmentQuestion = String.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToSaveThisFileTimeout", @"String"), fileName, downloadTimeoutInSeconds);
                                            }

                                            log.Error(messageBoxErrorSaveAttachmentQuestion + " " + ex.ToString());

                                            IWMessageBoxView.Show(
                                                messageBoxErrorSaveAttachmentQuestion,
                                                LanguageDictionary.Current.Translate<string>(@"Windows.Common.Text.InteractionWorkspace", @"Text"),
                                                IWMessageBoxButtons.Ok,
                                                MessageBoxIcon.Error);
                                        }
                                    }
                                }
                                finally
                                {
                                    // The finally block disposes the dialog in addition to the
                                    // using block around it.
                                    if (AttachmentDialog != null)
                                        ((IDisposable)AttachmentDialog).Dispose();
                                }
                            }
                        }
                        break;

                    case "OpenAction":
                        try
                        {
                            // Opening an existing local copy comes first. Process.Start with a
                            // file path launches the application associated with its type, and
                            // break leaves the switch from inside the try.
                            if (!String.IsNullOrEmpty(attachmentGraphic.DirectoryFullName) && !String.IsNullOrEmpty(validFileName))
                            {
                                string filePathName = System.IO.Path.Combine(attachmentGraphic.DirectoryFullName, validFileName);
                                if (File.Exists(filePathName))
                                {
                                    Process.Start(filePathName);
                                    break;
                                }
                            }

                            // With no content loaded, the download runs asynchronously and
                            // openDocument runs this branch again once it completes.
                            if (!attachmentGraphic.IsAttachmentLoaded)
                            {
                                attachmentGraphic.DownloadAttachmentAsynchrone(new AsyncCallback(openDocument), DownloadTimeout);
                            }
                            else
                            {

                                // Here the item is already loaded, so DownloadAttachment returns a
                                // path at once without waiting. The file's existence is still
                                // checked before opening.
                                string filePathName = DownloadAttachment(attachmentGraphic);
                                if (!String.IsNullOrEmpty(filePathName) && System.IO.File.Exists(filePathName))
                                {
                                    Process.Start(filePathName);
                                }
                                else if (!String.IsNullOrEmpty(validFileName))
                                {
                                    // A dialog is shown only when a valid file name exists.
                                    // Otherwise the failure is only logged.
                                    string messageBoxErrorDownloadAttachmentQuestion = null;
                                    if (DownloadTimeout == -1)
                                    {
                                        messageBoxErrorDownloadAttachmentQuestion = string.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToOpenThisFile", @"String"), attachmentGraphic.DocumentName);
                                    }
                                    else
                                    {
                                        messageBoxErrorDownloadAttachmentQuestion = string.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToOpenThisFileTimeout", @"String"), attachmentGraphic.DocumentName, downloadTimeoutInSeconds);
                                    }
                                    log.ErrorFormat("Fail DownloadAttachment. Can't downloadload attachment \"{0}\" to open it", attachmentGraphic.DocumentName);
                                    log.InfoFormat("Please check the option email.attachment-download-timeout ({0}) to change the attachment download timeout settings", downloadTimeoutInSeconds);
                                    IWMessageBoxView.Show(
                                        messageBoxErrorDownloadAttachmentQuestion,
                                        LanguageDictionary.Current.Translate<string>(@"Windows.Common.Text.InteractionWorkspace", @"Text"),
                                        IWMessageBoxButtons.Ok,
                                        MessageBoxIcon.Error);
                                }
                                else
                                {
                                    log.Error("Fail DownloadAttachment. Can't downloadload to open it");
                                    log.InfoFormat("Please check the option email.attachment-download-timeout ({0}) to change the attachment download timeout settings", downloadTimeoutInSeconds); 
                                }

                            }
                        }
                        catch (System.ComponentModel.Win32Exception ex)
                        {
                            // Catches Win32Exception, for example when no application is
                            // associated with the file type. Exceptions of other types are not
                            // caught here.
                            string messageBoxErrorOpenAttachmentQuestion = null;
                            if (DownloadTimeout == -1)
                            {
                                messageBoxErrorOpenAttachmentQuestion = String.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToOpenThisFile", @"String"), attachmentGraphic.DocumentName);
                            }
                            else
                            {
                                messageBoxErrorOpenAttachmentQuestion = String.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToOpenThisFileTimeout", @"String"), attachmentGraphic.DocumentName, downloadTimeoutInSeconds);
                            }

                            log.Error(messageBoxErrorOpenAttachmentQuestion + " " + ex.ToString());
                            log.InfoFormat("Please check the option email.attachment-download-timeout ({0}) to change the attachment download timeout settings", downloadTimeoutInSeconds); 
                            
                            IWMessageBoxView.Show(
                                messageBoxErrorOpenAttachmentQuestion,
                                LanguageDictionary.Current.Translate<string>(@"Windows.Common.Text.InteractionWorkspace", @"Text"),
                                IWMessageBoxButtons.Ok,
                                MessageBoxIcon.Error);
                        }

                        break;

                    case "PrintAction":
                        try
                        {
                            // Same order as OpenAction. PrintFile asks the user to confirm before
                            // printing.
                            if (!String.IsNullOrEmpty(attachmentGraphic.DirectoryFullName) && !String.IsNullOrEmpty(validFileName))
                            {
                                string filePathName = System.IO.Path.Combine(attachmentGraphic.DirectoryFullName, validFileName);
                                if (File.Exists(filePathName))
                                {
                                    PrintFile(filePathName);
                                    break;
                                }
                            }
                            // With no content loaded, the download runs asynchronously and
                            // printDocument runs this branch again once it completes.
                            if (!attachmentGraphic.IsAttachmentLoaded)
                            {
                                attachmentGraphic.DownloadAttachmentAsynchrone(new AsyncCallback(printDocument), DownloadTimeout);
                            }
                            else
                            {

                                string filePathName = DownloadAttachment(attachmentGraphic);

                                if (!String.IsNullOrEmpty(filePathName) && System.IO.File.Exists(filePathName))
                                {
                                    PrintFile(filePathName);
                                }
                                else if (!String.IsNullOrEmpty(validFileName))
                                {
                                    string messageBoxErrorDownloadAttachmentQuestion = null;
                                    if (DownloadTimeout == -1)
                                    {
                                        messageBoxErrorDownloadAttachmentQuestion = string.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToPrintThisFile", @"String"), attachmentGraphic.DocumentName);
                                    }
                                    else
                                    {
                                        messageBoxErrorDownloadAttachmentQuestion = string.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToPrintThisFileTimeout", @"String"), attachmentGraphic.DocumentName, downloadTimeoutInSeconds);
                                    }
                                    log.ErrorFormat("Fail DownloadAttachment. Can't downloadload attachment \"{0}\" to print it", attachmentGraphic.DocumentName);
                                    log.InfoFormat("Please check the option email.attachment-download-timeout ({0}) to change the attachment download timeout settings", downloadTimeoutInSeconds); 
                                    IWMessageBoxView.Show(
                                        messageBoxErrorDownloadAttachmentQuestion,
                                        LanguageDictionary.Current.Translate<string>(@"Windows.Common.Text.InteractionWorkspace", @"Text"),
                                        IWMessageBoxButtons.Ok,
                                        MessageBoxIcon.Error);
                                }
                                else
                                {
                                    log.Error("Fail DownloadAttachment. Can't downloadload to print it");
                                    log.InfoFormat("Please check the option email.attachment-download-timeout ({0}) to change the attachment download timeout settings", downloadTimeoutInSeconds);
                                }
                            }
                        }
                        catch (Win32Exception ex)
                        {
                            // File-not-found and access-denied get specific messages. Every other
                            // native code falls back to the generic open failure message.
                            if (ex.NativeErrorCode == ERROR_FILE_NOT_FOUND)
                            {
                                string messageBoxErrorDownloadAttachmentQuestion = String.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailThisFileNotFound", @"String"), attachmentGraphic.DocumentName);
                                log.Error(messageBoxErrorDownloadAttachmentQuestion + " " + ex.ToString());
                                log.InfoFormat("Please check the option email.attachment-download-timeout ({0}) to change the attachment download timeout settings", downloadTimeoutInSeconds);
                                IWMessageBoxView.Show(
                                messageBoxErrorDownloadAttachmentQuestion,
                                LanguageDictionary.Current.Translate<string>(@"Windows.Common.Text.InteractionWorkspace", @"Text"),
                                IWMessageBoxButtons.Ok,
                                MessageBoxIcon.Error);

                            }
                            else if (ex.NativeErrorCode == ERROR_ACCESS_DENIED)
                            {
                                string messageBoxErrorDownloadAttachmentQuestion = string.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailDoNotHavePermissionToPrintThisFile", @"String"), attachmentGraphic.DocumentName);
                                log.Error(messageBoxErrorDownloadAttachmentQuestion + " " + ex.ToString());
                                log.InfoFormat("Please check the option email.attachment-download-timeout ({0}) to change the attachment download timeout settings", downloadTimeoutInSeconds);
                                IWMessageBoxView.Show(
                                messageBoxErrorDownloadAttachmentQuestion,
                                LanguageDictionary.Current.Translate<string>(@"Windows.Common.Text.InteractionWorkspace", @"Text"),
                                IWMessageBoxButtons.Ok,
                                MessageBoxIcon.Error);
                            }
                            else
                            {
                                string messageBoxErrorDownloadAttachmentQuestion = null;
                                if (DownloadTimeout == -1)
                                {
                                    messageBoxErrorDownloadAttachmentQuestion = string.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToOpenThisFile", @"String"), attachmentGraphic.DocumentName);
                                }
                                else
                                {
                                    // DownloadTimeout / 1000 equals downloadTimeoutInSeconds here,
                                    // because this branch runs only when the timeout is not -1.
                                    messageBoxErrorDownloadAttachmentQuestion = string.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToOpenThisFileTimeout", @"String"), attachmentGraphic.DocumentName, DownloadTimeout / 1000);
                                }
                                log.Error(messageBoxErrorDownloadAttachmentQuestion + " " + ex.ToString());
                                log.InfoFormat("Please check the option email.attachment-download-timeout ({0}) to change the attachment download timeout settings", downloadTimeoutInSeconds);
                                
                                IWMessageBoxView.Show(
                                messageBoxErrorDownloadAttachmentQuestion,
                                LanguageDictionary.Current.Translate<string>(@"Windows.Common.Text.InteractionWorkspace", @"Text"),
                                IWMessageBoxButtons.Ok,
                                MessageBoxIcon.Error);
                            }
                        }

                        break;

                    case "DeleteAction":
                        try
                        {
                            // Removing the item raises CollectionChanged, which recomputes
                            // separators and limits and can hide the warning. Removing an item
                            // that is not in the list changes nothing.
                            ObservableCollection<IAttachmentGraphic> attachments =
                            this.ListAttachmentGraphic;
                            if (attachments != null)
                            {
                                attachments.Remove(attachmentGraphic);
                            }
                        }
                        catch (Exception ex)
                        {
                            string messageBoxErrorRemoveAttachmentQuestion = String.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToDeleteThisFile", @"String"), attachmentGraphic.DocumentName);
                            log.ErrorFormat("Exception while deleting attached file {0}. Exception is {1}", attachmentGraphic.DocumentName, ex.ToString());
                            IWMessageBoxView.Show(
                                messageBoxErrorRemoveAttachmentQuestion,
                                LanguageDictionary.Current.Translate<string>(@"Windows.Common.Text.InteractionWorkspace", @"Text"),
                                IWMessageBoxButtons.Ok,
                                MessageBoxIcon.Error);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// The download's AsyncState is expected to be the concrete AttachmentGraphic, and any
        /// other state is ignored. Invoke blocks the callback thread until the re-run action has
        /// finished on the UI thread, where the loaded state is checked again.
        /// </summary>
        private void openDocument(IAsyncResult ar)
        {
            AttachmentGraphic attachmentGraphic = ar.AsyncState as AttachmentGraphic;
            if (attachmentGraphic != null)
            {
                Dispatcher uiDisp = System.Windows.Application.Current.Dispatcher;
                uiDisp.Invoke((Action)(() =>
                {
                    this.ProcessActionToSingleAttachment("OpenAction", attachmentGraphic);
                }));
            }
        }

        /// <summary>
        /// Same re-entry pattern as openDocument, running the save-as branch.
        /// </summary>
        private void saveAsDocument(IAsyncResult ar)
        {
            AttachmentGraphic attachmentGraphic = ar.AsyncState as AttachmentGraphic;
            if (attachmentGraphic != null)
            {
                Dispatcher uiDisp = System.Windows.Application.Current.Dispatcher;
                uiDisp.Invoke((Action)(() =>
                {
                    this.ProcessActionToSingleAttachment("SaveAsAction", attachmentGraphic);
                }));
            }
        }

        /// <summary>
        /// Same re-entry pattern as openDocument, running the print branch.
        /// </summary>
        private void printDocument(IAsyncResult ar)
        {
            AttachmentGraphic attachmentGraphic = ar.AsyncState as AttachmentGraphic;
            if (attachmentGraphic != null)
            {
                Dispatcher uiDisp = System.Windows.Application.Current.Dispatcher;
                uiDisp.Invoke((Action)(() =>
                {
                    this.ProcessActionToSingleAttachment("PrintAction", attachmentGraphic);
                }));
            }
        }

        /// <summary>
        /// Handles whole-list actions. A null or empty list, or an unknown action name, does
        /// nothing.
        /// </summary>
        public void ProcessActionToAllAttachments(string actionType, IList<IAttachmentGraphic> attachments)
        {
            switch (actionType)
            {
                case "SaveAllAction":
                    if (attachments != null)
                    {
                        int downloadTimeoutInSeconds = -1;
                        if (DownloadTimeout != -1) { downloadTimeoutInSeconds = DownloadTimeout / 1000; }
                        int attachmentsCount = attachments.Count;
                        if (attachmentsCount > 0)
                        {
                            // Picks a single target folder for all items. It starts in the last
                            // chosen folder or the Documents folder, and the new folder button is
                            // enabled.
                            FolderBrowserDialog AttachmentsDialog =
                                new FolderBrowserDialog();
                            if (String.IsNullOrEmpty(SaveAsDirectory))
                            {
                                AttachmentsDialog.SelectedPath =
                                    System.Environment.GetFolderPath(
                                        System.Environment.SpecialFolder.Personal);
                            }
                            else
                            {
                                AttachmentsDialog.SelectedPath = SaveAsDirectory.ToString();
                            }
                            AttachmentsDialog.ShowNewFolderButton = true;
                            if (AttachmentsDialog.ShowDialog() == DialogResult.OK)
                            {
                                string directoryName = AttachmentsDialog.SelectedPath;
                                SaveAsDirectory = AttachmentsDialog.SelectedPath;
                                // Each item is cast to the concrete AttachmentGraphic and saved
                                // with a -1 timeout. Failures are caught per item, so the
                                // remaining items are still saved, and each failure shows its own
                                // dialog.
                                foreach (IAttachmentGraphic attachment in attachments)
                                {
                                    try
                                    {
                                        string validFileName = attachment.GetValidFileName();
                                        string fileName = System.IO.Path.Combine(directoryName, validFileName);

                                        log.DebugFormat("[AttachmentViewer] Save {0} to {1}",
                                            attachment.DocumentName, fileName);

                                        ((AttachmentGraphic)attachment).SaveDocument(fileName, -1);
                                    }
                                    catch (Exception ex)
                                    {
                                        string messageBoxErrorSaveAttachmentQuestion = null;
                                        if (DownloadTimeout == -1)
                                        {
                                            messageBoxErrorSaveAttachmentQuestion = String.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToSaveThisFile", @"String"), attachment.DocumentName);
                                        }
                                        else
                                        {
                                            messageBoxErrorSaveAttachmentQuestion = String.Format(LanguageDictionary.Current.Translate<string>(@"Windows.ErrorAttachmentViewer.FailToSaveThisFileTimeout", @"String"), attachment.DocumentName, downloadTimeoutInSeconds);
                                        }
                                        
                                        log.Error(messageBoxErrorSaveAttachmentQuestion + " " + ex.ToString());
                                        
                                        IWMessageBoxView.Show(
                                            messageBoxErrorSaveAttachmentQuestion,
                                            LanguageDictionary.Current.Translate<string>(@"Windows.Common.Text.InteractionWorkspace", @"Text"),
                                            IWMessageBoxButtons.Ok,
                                            MessageBoxIcon.Error);
                                    }
                                }
                            }
                            // The folder dialog is disposed only on this normal path. An exception
                            // escaping the save loop would skip it.
                            AttachmentsDialog.Dispose();
                            AttachmentsDialog = null;
                        }
                    }
                    break;

                case "DeleteAllAction":
                    if (attachments != null)
                    {
                        int attachmentsCount = attachments.Count;
                        if (attachmentsCount > 0)
                        {
                            // Clears this model's own list whatever list was passed in, which only
                            // acts as a non-empty gate. Clear raises a Reset, so the handler
                            // reruns but raises no total-size or count alerts.
                            this.ListAttachmentGraphic.Clear();
                        }
                    }
                    break;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged on the calling thread, so bindings observe changes made from any
        /// thread only as the binding engine allows.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this,
                    new PropertyChangedEventArgs(name));
            }
        }
    }
}
