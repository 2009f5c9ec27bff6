/*
 * Builds the contact-history detail pane for one interaction. The pane has header values that the
 * view binds through PropertyChanged, a WPF FlowDocument that holds the message content, and an
 * observable list of attachment graphics. CreateDetailDocument is the entry point. It resets all
 * output and gathers attachments, then asks a named command chain for the interaction's live
 * state, which arrives later on the dispatcher. It may also fetch contact names synchronously
 * before branching to email-out, email-in, chat, SMS or generic work-item rendering. Chat
 * transcripts are parsed from XML and fed node by node through a BackgroundWorker whose progress
 * handler builds paragraphs. SMS content is decoded and rendered at once. Load and Unload attach
 * and detach the language-change handler that refreshes Header.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Modules.Contacts;
using Torravan.Desktop.Modules.Contacts.ContactDetail;
using Torravan.Desktop.Modules.Contacts.Decoder.Sms;
using Torravan.Desktop.Modules.Contacts.IWContact;
using Torravan.Desktop.Modules.Contacts.IWInteraction;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Parse;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Wpf.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using IconExtractor = Torravan.Desktop.WPFCommon.IconExtractor;
using ImageItem = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.ImageItem;
using InteractionInboundEmailView = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.InteractionInboundEmailView;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Contacts.ContactDetail
{
    /// <summary>
    /// OpenMediaContactDetailContentViewModel class.
    /// </summary>
    public class OpenMediaContactDetailContentViewModel : IOpenMediaContactDetailContentViewModel, INotifyPropertyChanged
    {
        // Fields
        private IContactHandling contactHandling;
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        private readonly ILogger log;
        /// <summary>
        /// Chat worker that is currently filling DetailDocument. CreateDetailChat replaces it on
        /// each call, and CreateDetailDocument cancels it and drops the reference. Progress reports
        /// are honoured only from the instance stored here, so output from an older transcript
        /// stops reaching the document.
        /// </summary>
        private BackgroundWorker _worker;
        /// <summary>
        /// Paragraph that received the most recent chat file-upload list. A further upload from the
        /// same nickname is appended into it instead of starting a new paragraph. Each chat
        /// "message" node resets it to null, so text between uploads breaks the grouping.
        /// </summary>
        private Paragraph CurentImageContainer;
        /// <summary>
        /// Used only by ConvertSizes to turn the emoji font size option into the size applied to
        /// emoji runs.
        /// </summary>
        private readonly RelativeSizeUsingFontSizeRatioOptionConverter converter =
            new RelativeSizeUsingFontSizeRatioOptionConverter();

        private IThemeManager theManager;
        /// <summary>
        /// Nickname of the last chat party whose prompt was written. File-upload entries compare
        /// against it to decide whether to repeat the name and time prompt and whether to reuse
        /// CurentImageContainer.
        /// </summary>
        private string LastSeenImagePartyNick = "";
        private string _TempFolderAttachment;
        /// <summary>
        /// When true the body is shown from TextHtml as HTML. When false it is shown from
        /// DetailDocument. Every branch of CreateDetailDocument sets it to false first, and only
        /// the two email branches can turn it back on.
        /// </summary>
        private bool _ModeHtml;
        private ObservableCollection<IAttachmentGraphic> _CollectionAttachmentGraphic;
        private string _TextHtml;
        private string plainText;
        /// <summary>
        /// Last content passed to CreateDetailDocument. The InteractionContent property exposes it,
        /// and the chat upload handler reads its media type to pick the download timeout.
        /// </summary>
        private IIWInteractionContent interactionContent;

        /// <summary>
        /// Method to convert MESSAGE-SIZE to a actual size.
        /// </summary>
        /// <param name="originalSize">original size (MESSAGE-SIZE)</param>
        /// <returns></returns>
        private double ConvertSizes(double originalSize)
        {
            // The initial value is overwritten at once. The result is whatever the relative-size
            // converter returns for the given size, cast to double, so a converter returning any
            // other type would throw InvalidCastException here.
            double newSize = originalSize;
            newSize = (double)converter.Convert(originalSize, null, null, null);
            return newSize;
        }

        /// <summary>
        /// Initializes a new instance of the OpenMediaContactDetailContentViewModel class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="log">The log</param>
        /// <param name="contactHandling">Contact Handling used to retrieve extra data</param>
        public OpenMediaContactDetailContentViewModel(IThemeManager theManager, IUnityContainer container,
            IEventAggregator eventAggregator, ILogger log, IContactHandling contactHandling)
        {
            // All messages from this instance go through a child logger named after the class.
            this.log = log.CreateChildLogger("OpenMediaContactDetailContentViewModel");
            this.log.Debug("OpenMediaContactDetailContentViewModel()");

            this.container = container;
            this.eventAggregator = eventAggregator;
            this.contactHandling = contactHandling;
            this.theManager = theManager;

            // The text fields start as empty strings rather than null so bindings see defined
            // values before the first CreateDetailDocument call.
            TextHtml = "";
            PlainText = "";
            // One FlowDocument is created for the lifetime of the view model. Later calls clear
            // its Blocks instead of replacing it, so a view bound to DetailDocument keeps the same
            // instance.
            DetailDocument = new FlowDocument();
            // The header detail object is resolved once here and reused. CreateDetailDocument
            // calls ClearAll on it rather than resolving a new one.
            GenericTopHeaderDetailGraphic = container.Resolve<IGenericTopHeaderDetail>();
            CollectionAttachmentGraphic = new ObservableCollection<IAttachmentGraphic>();
            // The temporary attachment path is read from the options once, at construction. A
            // later change to the option does not reach this instance.
            TempFolderAttachment = ContactsOptions.Default.PathTempAttachment;
        }

        /// <summary>
        /// Method to load data to this ViewModel.
        /// </summary>
        public void Load()
        {
            // Subscribes to the static language context. Unload must be called to remove the
            // handler, because until then the shared instance holds a reference to this view model
            // and keeps re-raising Header.
            LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;
        }

        /// <summary>
        /// Method to unload this ViewModel.
        /// </summary>
        public void Unload()
        {
            // Switches off the viewer on every attachment currently listed before the language
            // handler is detached.
            foreach (var attachmentGraphic in CollectionAttachmentGraphic)
            {
                attachmentGraphic.IsViewerActive = false;
            }

            LanguageContext.Instance.PropertyChanged -= Instance_PropertyChanged;
        }

        #region IWorkbinsContentViewModel Members

        /// <summary>
        /// Gets header.
        /// </summary>
        /// <value>Header string.</value>
        public string Header
        {
            get
            {
                // Translated on every read, using the dictionary for the current culture, with
                // "Detail" passed as the default text for the key.
                var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                return dictionary.Translate(
                        "Contacts.ContactHistoryView.HeaderContactDetail", "Text", "Detail", typeof(string)) as string;
            }
        }


        public string TempFolderAttachment
        {
            get
            {
                return _TempFolderAttachment;
            }
            set
            {
                _TempFolderAttachment = value;
                OnPropertyChanged("TempFolderAttachment");
            }
        }

        public IGenericTopHeaderDetail GenericTopHeaderDetailGraphic { get; set; }
        
        public IEmailHeaderGraphic HeaderEmailGraphic { get; set; }

        public IWorkItemHeaderGraphic WorkItemHeaderGraphic { get; set; }
        
        public bool ModeHtml
        {
            get
            {
                return _ModeHtml;
            }
            set
            {
                _ModeHtml = value;
                OnPropertyChanged("ModeHtml");
            }
        }

        public ObservableCollection<IAttachmentGraphic> CollectionAttachmentGraphic
        {
            get
            {
                return _CollectionAttachmentGraphic;
            }
            set
            {
                _CollectionAttachmentGraphic = value;
                OnPropertyChanged("CollectionAttachmentGraphic");
            }
        }

        #endregion IWorkbinsContentViewModel Members

        private void Instance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Culture and Dictionary changes trigger a refresh. Other property changes on the
            // language context are ignored.
            if (e.PropertyName.ToString() == "Culture" || e.PropertyName.ToString() == "Dictionary")
            {
                this.InitLabel();
            }
        }

        protected void InitLabel()
        {
           
            // Only Header is re-raised here. The other translated labels, such as LabelFrom or
            // LabelMediaType, raise no change notification when the culture changes.
            this.OnPropertyChanged("Header");
        }

        /// <summary>
        /// Resolves an employee id to a display name. GetAgentInfo runs a blocking configuration
        /// query, and a formatter resolved from the container builds the text before it is
        /// released. When no enabled agent matches, the result is "unknown" rather than empty, so a
        /// caller's empty-name branch is reached only when the formatter itself returns null or
        /// empty.
        /// </summary>
        private string GetAgentName(string agentId)
        {
            var cfgPerson = this.GetAgentInfo(agentId);
            string retVal = "unknown";
            if (cfgPerson != null)
            {
                var formatAgent = this.container.Resolve<IFormattedCfgAgent>();
                formatAgent.FirstName = cfgPerson.FirstName;
                formatAgent.LastName = cfgPerson.LastName;
                formatAgent.UserName = cfgPerson.UserName;
                formatAgent.EmployeeId = cfgPerson.EmployeeID;
                retVal = formatAgent.FormattedString;
                formatAgent.Release();
            }

            return retVal;
        }

        public void CreateDetailDocument(IIWInteractionContent ixnCnt, IIWContact iwContact)
        {
            // Passes a null context, so the synchronous contact lookup that depends on the context
            // dictionary is skipped. The chat and SMS branches can still fetch contact data when
            // no contact is given.
            CreateDetailDocument(ixnCnt, iwContact, null);
        }

        /// <summary>
        /// Create the flow document corresponding to the content.
        /// </summary>
        /// <param name="ixnCnt">WorkItem containing contact data</param>
        public void CreateDetailDocument(IIWInteractionContent ixnCnt, IIWContact iwContact, object context)
        {
            // Stored before anything else, so the InteractionContent property and the chat upload
            // handler refer to this call's content even if it is null.
            this.interactionContent = ixnCnt;
            // Cancels the previous chat worker and forgets it. Any progress it still reports is
            // ignored, because the handler compares the sender with the current _worker.
            if (_worker != null)
            {
                _worker.CancelAsync();
                _worker = null;
            }
            // Resets every output (HTML and plain text, document blocks, header, attachments and
            // work-item header) so that a null content leaves an empty pane.
            this.TextHtml = "";
            this.PlainText = "";
            this.DetailDocument.Blocks.Clear();
            this.GenericTopHeaderDetailGraphic.ClearAll();
            this.CollectionAttachmentGraphic.Clear();
            WorkItemHeaderGraphic = null;

            // With no content the pane stays empty and in plain mode, and no state query or
            // contact lookup is made.
            if (ixnCnt == null)
            {
                this.ModeHtml = false;
                return;
            }

            // Always use the contact of the interaction if defined instead of the specified one
            if (ixnCnt.IWContact != null)
            {
                iwContact = ixnCnt.IWContact;
            }

            // This dictionary is captured by the asynchronous state callback below, so the state
            // text uses the culture that was current when the call started, even if the language
            // changes before the result arrives.
            var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            var blueBrush = new SolidColorBrush(Color.FromArgb(255, 21, 66, 139));
            // At most one of these casts can succeed for a given entity object unless the types
            // are related. The branch order below is email out, then email in, then chat, then SMS
            // media, then a generic work item.
            EmailOutEntityAttributes emailOutEntity = ixnCnt.EntityAttributes as EmailOutEntityAttributes;
            EmailInEntityAttributes emailInEntity = ixnCnt.EntityAttributes as EmailInEntityAttributes;
            ChatEntityAttributes chatEntity = ixnCnt.EntityAttributes as ChatEntityAttributes;
            // Media type strings decide the SMS and chat flags. "sms", "smssession" and "mms"
            // count as SMS, and "chat" counts as chat. A chat entity whose media type is SMS is
            // later rendered by CreateDetailSms rather than CreateDetailChat.
            bool isMediaTypeIdSMS = false;
            bool isMediaTypeIdChat = false;

            if (ixnCnt.InteractionAttributes != null)
            {
                if (ixnCnt.InteractionAttributes.MediaTypeId == "sms"
                    || ixnCnt.InteractionAttributes.MediaTypeId == "smssession"
                    || ixnCnt.InteractionAttributes.MediaTypeId == "mms")
                {
                    isMediaTypeIdSMS = true;
                }
                else if (ixnCnt.InteractionAttributes.MediaTypeId == "chat")
                {
                    isMediaTypeIdChat = true;
                }
            }

            // Obtem a lista de anexos
            new List<IAttachmentGraphic>();
            // Chat interactions are excluded here because their files come from file-upload
            // notices in the transcript, which CreateDetailChat turns into attachment graphics.
            if (!isMediaTypeIdChat && ixnCnt.Attachments != null && ixnCnt.Attachments.Count > 0)
            {
                // Counts only the attachments that are kept, but it is compared with the total
                // attachment count. With three attachments and none embedded, the first two get a
                // visible separator and the third gets a hidden one.
                int i = 0;

                // Remove the embedded images from the attachment list
                var embeddedImagesDocumentIds = container.Resolve<IAttachmentsInfoHelper>().GetEmbeddedImagesDocumentId(ixnCnt);
                foreach (Attachment attachment in ixnCnt.Attachments)
                {
                    if (!embeddedImagesDocumentIds.Contains(attachment.DocumentId))
                    {
                        IAttachmentGraphic graphicAttachment = container.Resolve<IAttachmentGraphic>();
                        graphicAttachment.DocumentId = attachment.DocumentId;
                        graphicAttachment.DataSourceType = ixnCnt.DataSourceType;
                        graphicAttachment.DocumentName = attachment.TheName;
                        graphicAttachment.DocumentSize = attachment.TheSize.ToString();
                        if (++i < ixnCnt.Attachments.Count)
                        {
                            graphicAttachment.IsSeparator = Visibility.Visible;
                        }
                        else
                        {
                            graphicAttachment.IsSeparator = Visibility.Hidden;
                        }

                        // In the history detail view every listed attachment may be saved, while
                        // both delete options are always off.
                        bool IsPossibleToSave = true;
                        graphicAttachment.IsPossibleToSaveAll = IsPossibleToSave;
                        graphicAttachment.IsPossibleToSaveAs = IsPossibleToSave;
                        graphicAttachment.IsPossibleToDelete = false; 
                        graphicAttachment.IsPossibleToDeleteAll = false;
                        // Save-all stays off while only one attachment is listed. When a second
                        // one arrives, the first is switched on, and the second keeps the true
                        // value set above. With one attachment there is no save-all; with two or
                        // more, every item offers it.
                        if (CollectionAttachmentGraphic.Count == 0)
                        {
                            // First attachment
                            graphicAttachment.IsPossibleToSaveAll = false;

                        }
                        else if (CollectionAttachmentGraphic.Count == 1)
                        {
                            CollectionAttachmentGraphic[0].IsPossibleToSaveAll = IsPossibleToSave;
                        }

                        CollectionAttachmentGraphic.Add(graphicAttachment); 
                    }
                }
            }

            // A stopped interaction has no live state, so the command query below is skipped for
            // it and the state text stays cleared.
            bool fromStatHistory = false;
            if (ixnCnt.InteractionAttributes != null)
            {
                var status = ixnCnt.InteractionAttributes.Status;
                if (status != null && (Statuses)status == Statuses.Stopped)
                {
                    fromStatHistory = true;
                    log.DebugFormat("createDetailDocument: Interaction [{0}] is stopped. Not getting the state from " +
                        "Interaction Server.", ixnCnt.InteractionAttributes.Id);
                }
            }

            // The state query is skipped only for a phone-call entity whose attributes are missing
            // or whose media type is "voice". Everything else goes on to the inner check, which
            // also needs non-null attributes.
            if (!(ixnCnt.EntityAttributes is PhoneCallEntityAttributes) ||
                    (ixnCnt.InteractionAttributes != null && ixnCnt.InteractionAttributes.MediaTypeId != "voice"))
            {
                if (!fromStatHistory && ixnCnt.InteractionAttributes != null)
                {
                    var interactionId = ixnCnt.InteractionAttributes.Id;
                    var parameters = new Dictionary<string, object>();
                    // The chain is looked up by name. The interaction id goes in under
                    // "CommandParameter", and the chain is expected to put its answer under
                    // "result" in the same dictionary, which the callback reads.
                    var commandManager = container.Resolve<ICommandManager>();
                    var command =
                        commandManager.GetChainOfCommandByName("InteractionOpenMediaGetInteractionStateById");
                    IDictionary<string, string> ixnStateInfo = null;
                    parameters.Add("CommandParameter", interactionId);
                    // The completion callback may run off the UI thread. When no "result" key was
                    // added, nothing happens and the state text stays empty. Otherwise all header
                    // updates are marshalled to the application dispatcher.
                    command.BeginExecute(parameters, asyncResult =>
                    {
                        if (parameters.ContainsKey("result"))
                        {
                            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                                {
                                    try
                                    {
                                        // The answer is a string map. Its "state" value selects
                                        // the text: "handling" gives an assigned agent, "queued"
                                        // gives a workbin or queue, "cached" gives a queue,
                                        // "routing" gives delivery in progress, and any other
                                        // value gives an unknown state.
                                        ixnStateInfo = parameters["result"]
                                                           as IDictionary<string, string>;
                                        if (ixnStateInfo != null && ixnStateInfo.ContainsKey("state"))
                                        {
                                            // For a handling interaction the agent's formatted
                                            // name is used when "agentId" is present. Otherwise
                                            // the generic "assigned to an agent" text is shown.
                                            if (ixnStateInfo["state"].Equals("handling"))
                                            {
                                                if (ixnStateInfo.ContainsKey("agentId"))
                                                {
                                                    var agentName = GetAgentName(ixnStateInfo["agentId"]);
                                                    if (!string.IsNullOrEmpty(agentName))
                                                    {
                                                        GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                            string.Format(dictionary.Translate(
                                                                "Contacts.ContactDetailView.AssignedToAgentActivelyHandlingName",
                                                                "Text", "Assigned to {0} - Actively handling", typeof(string)) as string, agentName);
                                                    }
                                                    else
                                                    {
                                                        GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                            (dictionary.Translate(
                                                                "Contacts.ContactDetailView.AssignedToAgentActivelyHandling",
                                                                "Text", "Assigned to an agent - Actively handling", typeof(string)) as string);
                                                    }
                                                }
                                                else
                                                {
                                                    GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                        (dictionary.Translate(
                                                            "Contacts.ContactDetailView.AssignedToAgentActivelyHandling",
                                                            "Text", "Assigned to an agent - Actively handling", typeof(string)) as string);
                                                }
                                            }
                                            else if (ixnStateInfo["state"].Equals("queued"))
                                            {
                                                // Only queued items whose "type" is "workbin" get a
                                                // workbin-specific description. Other queued types
                                                // fall to the plain "In a queue" text.
                                                if (ixnStateInfo["type"].Equals("workbin"))
                                                {
                                                    if (ixnStateInfo.ContainsKey("queue"))
                                                    {
                                                        var queueName = ixnStateInfo["queue"];
                                                        // Looks up the enabled interaction-queue script of
                                                        // this name for the agent's tenant. When it is not
                                                        // found, the text becomes the generic "In a
                                                        // workbin".
                                                        var cfgScript = GetWorkbinInfo(queueName);
                                                        string workbinName = "";
                                                        if (cfgScript != null)
                                                        {
                                                            workbinName = cfgScript.Name;
                                                            // The display name comes from the "Name" entry of
                                                            // the script's "Namespace" user-property section
                                                            // when present, and otherwise from the script name.
                                                            // The formatter then builds the final string from
                                                            // the script name, that display name and an annex
                                                            // value taken from the same user properties.
                                                            var workbinNamespace =
                                                                cfgScript.UserProperties["Namespace"] as
                                                                KeyValueCollection;
                                                            if (workbinNamespace != null &&
                                                                workbinNamespace["Name"] != null)
                                                            {
                                                                workbinName = workbinNamespace["Name"].ToString();
                                                            }

                                                            var formatWorkbin = this.container.Resolve<IFormattedCfgInteractionWorkbin>();
                                                            formatWorkbin.Name = cfgScript.Name;
                                                            formatWorkbin.DisplayName = workbinName;
                                                            formatWorkbin.AnnexValue = formatWorkbin.GetAnnexValue(cfgScript.UserProperties);

                                                            workbinName = formatWorkbin.FormattedString;
                                                            formatWorkbin.Release();

                                                            // A group id for agents or places means a shared
                                                            // workbin. Otherwise the owner is an agent id (shown
                                                            // as a formatted name), a place id (shown raw), or
                                                            // neither, in which case generic text is shown and a
                                                            // warning is logged.
                                                            bool isQueue = ixnStateInfo.ContainsKey("agentGroupId") ||
                                                                           ixnStateInfo.ContainsKey("placeGroupId");
                                                            if (isQueue)
                                                            {
                                                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                                    string.Format(dictionary.Translate(
                                                                        "Contacts.ContactDetailView.InSharedWorkbin",
                                                                        "Text", "In shared workbin - {0}", typeof(string)) as string, workbinName);
                                                            }
                                                            else if (ixnStateInfo.ContainsKey("agentId"))
                                                            {
                                                                var agentName =
                                                                    GetAgentName(ixnStateInfo["agentId"]);
                                                                if (!string.IsNullOrEmpty(agentName))
                                                                {
                                                                    GenericTopHeaderDetailGraphic.IxnServerInteractionState
                                                                        = string.Format(dictionary.Translate(
                                                                            "Contacts.ContactDetailView.AssignedToAgentWorkbinName",
                                                                            "Text", "Assigned to {0} - {1} workbin", typeof(string)) as string, agentName, workbinName);
                                                                }
                                                                else
                                                                {
                                                                    GenericTopHeaderDetailGraphic.IxnServerInteractionState
                                                                        = string.Format(dictionary.Translate(
                                                                            "Contacts.ContactDetailView.AssignedToAgentWorkbin",
                                                                            "Text", "Assigned to an agent - {0} workbin", typeof(string)) as string, workbinName);
                                                                }
                                                            }
                                                            else if (ixnStateInfo.ContainsKey("placeId"))
                                                            {
                                                                var placeName = ixnStateInfo["placeId"];
                                                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                                    string.Format(dictionary.Translate(
                                                                        "Contacts.ContactDetailView.AssignedToPlaceWorkbinName",
                                                                        "Text", "Assigned to {0} place - {1} workbin", typeof(string)) as string, placeName, workbinName);
                                                            }
                                                            else
                                                            {
                                                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                                    string.Format(dictionary.Translate(
                                                                        "Contacts.ContactDetailView.AssignedToAgentWorkbin",
                                                                        "Text", "Assigned to an agent - {0} workbin", typeof(string)) as string, workbinName);
                                                                log.WarnFormat(
                                                                    "CreateDetailDocument: no agentId in Interaction State.");
                                                            }
                                                        }
                                                        else
                                                        {
                                                            GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                                dictionary.Translate(
                                                                    "Contacts.ContactDetailView.InAWorkbin",
                                                                    "Text", "In a workbin", typeof(string)) as string;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                            dictionary.Translate(
                                                                "Contacts.ContactDetailView.InAWorkbin",
                                                                "Text", "In a workbin", typeof(string)) as string;
                                                    }
                                                }
                                                else
                                                {
                                                    GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                        dictionary.Translate("Contacts.ContactDetailView.InAQueue",
                                                            "Text", "In a queue", typeof(string)) as string;
                                                }
                                            }
                                            else if (ixnStateInfo["state"].Equals("cached"))
                                            {
                                                // A cached interaction is described the same way as
                                                // a non-workbin queued one.
                                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                    dictionary.Translate("Contacts.ContactDetailView.InAQueue",
                                                        "Text", "In a queue", typeof(string)) as string;
                                            }
                                            else if (ixnStateInfo["state"].Equals("routing"))
                                            {
                                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                    dictionary.Translate(
                                                        "Contacts.ContactDetailView.DeliveryInProgress", "Text",
                                                        " delivery in progress", typeof(string)) as string;
                                            }
                                            else
                                            {
                                                GenericTopHeaderDetailGraphic.IxnServerInteractionState =
                                                    dictionary.Translate(
                                                        "Contacts.ContactDetailView.InUnknownState", "Text",
                                                        " in unknown state", typeof(string)) as string;
                                            }
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        log.Error("InteractionOpenMediaGetInteractionStateById  Exception", e);
                                    }
                                }));
                        }
                    }, null);
                }
            }
            // OpenMedia: no UI to retrieve contact data from UCS. Retrieve the contact data synchronously to ease
            // the update of the detail page
            if (context != null && iwContact == null)
            {
                // The synchronous lookup needs a context and no resolved contact. The context must
                // be a string-keyed dictionary, and its mode is read from "ContactMode" or, when
                // that is empty, from "WokbinsMode".
                log.Debug("[.defaultContactDisplayName.] CreateDetailDocument... context != null && iwContact == null");
                var parameters = context as IDictionary<string, object>;
                if (parameters != null)
                {
                    var workspaceMode = parameters.TryGetValue("ContactMode") as String;
                    if (string.IsNullOrEmpty(workspaceMode))
                    {
                        workspaceMode = parameters.TryGetValue("WokbinsMode") as String;
                    }
                    // Only the four listed modes qualify, and only when the interaction carries a
                    // non-empty contact id. Other modes leave iwContact null for the branches
                    // below.
                    if (("InteractionSearch" == workspaceMode || workspaceMode == "ContactMyHistory" || 
                         workspaceMode == "ContactMain" || workspaceMode == "WokbinsMain")
                        && ixnCnt.InteractionAttributes != null && !string.IsNullOrEmpty(ixnCnt.InteractionAttributes.ContactId))
                    {
                        bool retrievedData = false;
                        var contactHandleResponse = container.Resolve<IContactHandlingResponse>();
                        // A fresh contact object is filled in place by
                        // GetContactAttributesSynchronous through the response object, which holds
                        // a reference to it.
                        iwContact = container.Resolve<IIWContact>();
                        if (ixnCnt.InteractionAttributes != null)
                        {
                            iwContact.Id = ixnCnt.InteractionAttributes.ContactId;
                        }

                        contactHandleResponse.contact = iwContact;
                        string[] contactAttributeToRetrieve = null;
                        // OpenMedia: does not display the phone number field in the detailed contact view
                        if (emailOutEntity != null) // OpenMedia: displays the email address (internal or external) in the detail contact view
                        {
                            // Outbound email also fetches EmailAddress, because the email-out
                            // branch matches recipient addresses against the contact's addresses.
                            contactAttributeToRetrieve = new string[] { "LastName", "FirstName" , "EmailAddress" };
                        }
                        else
                        {
                            contactAttributeToRetrieve = new string[] { "LastName", "FirstName" };
                        }
                        log.Debug("[.defaultContactDisplayName.] CreateDetailDocument... GetContactAttributesSynchronous...");
                        retrievedData = contactHandling.GetContactAttributesSynchronous(contactAttributeToRetrieve, contactHandleResponse);
                        // On failure the partly built contact is discarded, so later branches
                        // behave exactly as if no contact had been supplied.
                        if (!retrievedData)
                        {
                            iwContact = null;
                        }
                    }
                }
            }
            else
            {
                log.Debug("[.defaultContactDisplayName.] CreateDetailDocument... context == null || iwContact != null ... do not call GetContactAttributesSynchronous");
            }
            if (emailOutEntity != null)
            {
                this.ModeHtml = false;
                var emailOutTitle = dictionary.Translate("Contacts.ContactDetailView.TitleEmailOut", "String", "Email out", typeof(string)) as string;
                GenericTopHeaderDetailGraphic.Title = emailOutTitle;
                var span = new Span();
                string strDate = "";
                if (ixnCnt.InteractionAttributes != null)
                {
                    // The sent date wins over the interaction start date. Either is converted to
                    // local time with TimeZone.CurrentTimeZone. Both are ignored when
                    // InteractionAttributes is null, leaving the date empty.
                    if (emailOutEntity.SentDate != null)
                    {
                        var zone = TimeZone.CurrentTimeZone;
                        var localTime = zone.ToLocalTime(emailOutEntity.SentDate.Value);
                        strDate = localTime.ToString();
                    }
                    else if (ixnCnt.InteractionAttributes.StartDate != null)
                    {
                        var zone = TimeZone.CurrentTimeZone;
                        var localTime = zone.ToLocalTime(ixnCnt.InteractionAttributes.StartDate.Value);
                        strDate = localTime.ToString();
                    }
                }
                GenericTopHeaderDetailGraphic.Date = strDate;


                HeaderEmailGraphic = container.Resolve<IEmailHeaderGraphic>();
                // For outbound mail the sender is shown as the raw address. Only the recipient
                // line is enriched with the contact's name.
                HeaderEmailGraphic.From = emailOutEntity.FromAddress; 

                // Builds the recipient text. With a name and two or more addresses split on ',' or
                // ';', the one matching a contact EmailAddress value gets the name inserted before
                // it, turning "A; B" into "A; Ann Lee (B)". With no match the whole list is
                // wrapped, as in "Ann Lee (A; B)". With one address the result is "Ann Lee (A)",
                // and with no name the raw list is kept.
                string contactInfo = GetEmailContactInformation(iwContact);
                if (!string.IsNullOrEmpty(contactInfo))
                {
                    string[] addrTo = null;
                    addrTo = emailOutEntity.ToAddresses.Split(new char[] { ',', ';' });
                    if (addrTo.Length >= 2)
                    {
                        string addrAgent = null;
                        for (int i = 0; i < addrTo.Length; i++)
                        {
                            // Each address is trimmed before comparison, so spaces after the
                            // separators do not prevent a match.
                            string agentAddr = addrTo[i].Trim();
                            foreach (IDataContact iDataContact in iwContact.ListDataContact)
                            {
                                if (iDataContact.Name.CompareTo("EmailAddress") == 0 &&
                                    iDataContact.attributeInfo.Count > 0)
                                {

                                    foreach (IContactAttributeInfo aInfo in iDataContact.attributeInfo)
                                    {
                                        if ((aInfo != null) && (aInfo.Value != null) && (aInfo.Value.ToString() == agentAddr))
                                        {
                                            addrAgent = agentAddr;
                                            break;
                                        }
                                    }
                                }
                                // Once a match has been found, the scan of the contact's data
                                // entries stops for the current address.
                                if (addrAgent != null)
                                {
                                    break;
                                }
                            }

                        }

                        if (addrAgent != null)
                        {
                            string tmp = string.Format("{0} ({1})", contactInfo, addrAgent);
                            // String.Replace swaps every occurrence of the matched address in the
                            // original list for the "name (address)" form.
                            contactInfo = emailOutEntity.ToAddresses.Replace(addrAgent, tmp);
                        }
                        else
                        {
                            contactInfo = string.Format("{0} ({1})", contactInfo, emailOutEntity.ToAddresses);
                        }
                    }
                    else
                    {
                        contactInfo = string.Format("{0} ({1})", contactInfo, emailOutEntity.ToAddresses);
                    }
                }
                else
                {
                    // Use email address.
                    contactInfo = emailOutEntity.ToAddresses;
                }

                HeaderEmailGraphic.To = contactInfo;
                HeaderEmailGraphic.CC = emailOutEntity.CcAddresses;
                HeaderEmailGraphic.BCC = emailOutEntity.BccAddresses;
                // The subject is read from the interaction attributes through ToString and falls
                // back to an empty string.
                HeaderEmailGraphic.Subject = ixnCnt.InteractionAttributes != null && ixnCnt.InteractionAttributes.Subject != null ? ixnCnt.InteractionAttributes.Subject.ToString()  : "";
                HeaderEmailGraphic.Date = strDate;
                // Only after every field has been filled is the email header attached to the
                // generic header as its detail section.
                GenericTopHeaderDetailGraphic.AddDetail = HeaderEmailGraphic;
                // PlainText is set whenever the body text is non-null. When structured text is
                // present it becomes the HTML source and switches the view to HTML mode. Otherwise
                // the plain text is added to DetailDocument as a single paragraph. The HTML path
                // is reached only when Text is also non-null.
                if (ixnCnt.InteractionContent != null && ixnCnt.InteractionContent.Text != null)
                {
                    this.PlainText = ixnCnt.InteractionContent.Text;
                    if (!string.IsNullOrEmpty(ixnCnt.InteractionContent.StructuredText))
                    {
                        this.TextHtml = ixnCnt.InteractionContent.StructuredText;
                        this.ModeHtml = true;
                    }
                    else if (!string.IsNullOrEmpty(ixnCnt.InteractionContent.Text))
                    {
                        var paragraph = new Paragraph(new Run(ixnCnt.InteractionContent.Text));
                        this.DetailDocument.Blocks.Add(paragraph);
                    }
                }
            }
            else if (emailInEntity != null)
            {
                this.ModeHtml = false;
                var emailInTitle = dictionary.Translate("Contacts.ContactDetailView.TitleEmailIn", "String", "Email in", typeof(string)) as string;
                GenericTopHeaderDetailGraphic.Title = emailInTitle;
                
                
                string strDate = "";
                if (ixnCnt.InteractionAttributes != null)
                {
                    if (emailInEntity.SentDate != null)
                    {
                        var zone = TimeZone.CurrentTimeZone;
                        var localTime = zone.ToLocalTime(emailInEntity.SentDate.Value);
                        strDate = localTime.ToString();
                    }
                    else if (ixnCnt.InteractionAttributes.StartDate != null)
                    {
                        var zone = TimeZone.CurrentTimeZone;
                        var localTime = zone.ToLocalTime(ixnCnt.InteractionAttributes.StartDate.Value);
                        strDate = localTime.ToString();
                    }
                }
                GenericTopHeaderDetailGraphic.Date = strDate;
                HeaderEmailGraphic = container.Resolve<IEmailHeaderGraphic>();
                string contactInfo = GetEmailContactInformation(iwContact);
                if (!string.IsNullOrEmpty(contactInfo))
                {
                    // For inbound mail the contact name decorates the sender, as in "Ann Lee (A)".
                    // Without a name, the raw sender address is shown.
                    contactInfo = string.Format("{0} ({1})", contactInfo, emailInEntity.FromAddress);
                }
                else
                {
                    contactInfo = emailInEntity.FromAddress;
                }
                HeaderEmailGraphic.From = contactInfo;
                HeaderEmailGraphic.To = emailInEntity.ToAddresses;
                HeaderEmailGraphic.CC = emailInEntity.CcAddresses;
                // Blind-copy recipients are not shown for inbound mail, so the field is set to
                // empty.
                HeaderEmailGraphic.BCC = "";
                HeaderEmailGraphic.Subject = ixnCnt.InteractionAttributes != null && ixnCnt.InteractionAttributes.Subject != null ? ixnCnt.InteractionAttributes.Subject.ToString()  : "";
                HeaderEmailGraphic.Date = strDate;
                GenericTopHeaderDetailGraphic.AddDetail = HeaderEmailGraphic;
                if (ixnCnt.InteractionContent != null && ixnCnt.InteractionContent.Text != null)
                {
                    this.PlainText = ixnCnt.InteractionContent.Text;
                    if (!string.IsNullOrEmpty(ixnCnt.InteractionContent.StructuredText))
                    {
                        this.TextHtml = ixnCnt.InteractionContent.StructuredText;
                        this.ModeHtml = true;
                    }
                    else if (!string.IsNullOrEmpty(ixnCnt.InteractionContent.Text))
                    {
                        var paragraph = new Paragraph(new Run(ixnCnt.InteractionContent.Text));
                        this.DetailDocument.Blocks.Add(paragraph);
                    }
                }
            }
            else if (chatEntity != null)
            {
                this.ModeHtml = false;
                // A chat with no resolved contact builds one from the interaction's contact id.
                // The names are always requested. Phone and email are requested as well, except
                // for SMS media carried in a chat entity.
                if (iwContact == null)
                {
                    //Both Right Pane and Wokbins
                    var retrievedKeys = new List<string> { "LastName", "FirstName" };
                    if (!isMediaTypeIdSMS)
                    {
                        retrievedKeys.Add("PhoneNumber");
                        retrievedKeys.Add("EmailAddress");
                    }

                    // When context is null, this is the details in the right pane:
                    // try to get agent's contact data
                    var contactHandleResponse = container.Resolve<IContactHandlingResponse>();
                    iwContact = container.Resolve<IIWContact>();
                    if (ixnCnt.InteractionAttributes != null)
                    {
                        // The lookup runs only for a non-empty contact id. A failed or skipped
                        // lookup still leaves a contact object, possibly with no data, rather than
                        // null.
                        iwContact.Id = ixnCnt.InteractionAttributes.ContactId;
                        if (!string.IsNullOrEmpty(iwContact.Id))
                        {
                            contactHandleResponse.contact = iwContact;
                            if (!contactHandling.GetContactAttributesSynchronous(retrievedKeys.ToArray(), contactHandleResponse))
                            {
                                log.Warn("Could not get the contact attributes from UCS.");
                            }
                        }
                        else
                        {
                            log.Warn("Could not get the contact attributes from UCS, ContactId is null.");
                        }

                        // OpenMedia: display the phone number even when the contact has been deleted, or for
                        // anonymous contacts
                        if (isMediaTypeIdSMS && ixnCnt.InteractionAttributes.AllAttributes.ContainsKey("PhoneNumber"))
                        {
                            string phoneNbString = ixnCnt.InteractionAttributes.AllAttributes.GetAsString("PhoneNumber");
                            var attributeInfos = new ObservableCollection<IContactAttributeInfo>();
                            var info = container.Resolve<IContactAttributeInfo>();
                            info.Value = phoneNbString;
                            attributeInfos.Add(info);
                            iwContact.AddContactAttribute("PhoneNumber", attributeInfos);
                        }
                    }

                    
                }

                // Chat entities are split by media type. SMS-type ones are decoded as SMS
                // messages, and all others are rendered as an XML chat transcript.
                if (!isMediaTypeIdSMS)
                {
                    CreateDetailChat(ixnCnt, iwContact);
                }
                else
                {
                    CreateDetailSms(ixnCnt, iwContact);
                }
            }
            else if (isMediaTypeIdSMS)
            {
                // An SMS without a chat entity follows the same contact-building path, but asks
                // only for the two name fields.
                if (iwContact == null)
                {
                    //Right panel
                    var retrievedKeys = new[] { "LastName", "FirstName" };

                    // When context is null, this is the details in the right pane:
                    // try to get agent's contact data
                    var contactHandleResponse = container.Resolve<IContactHandlingResponse>();
                    iwContact = container.Resolve<IIWContact>();
                    if (ixnCnt.InteractionAttributes != null)
                    {
                        iwContact.Id = ixnCnt.InteractionAttributes.ContactId;
                        // Unlike the chat branch, the response is linked to the contact even when
                        // the id is empty, although the lookup itself still runs only for a
                        // non-empty id.
                        contactHandleResponse.contact = iwContact;
                        if (!string.IsNullOrEmpty(iwContact.Id))
                        {
                            if (!contactHandling.GetContactAttributesSynchronous(retrievedKeys, contactHandleResponse))
                            {
                                log.Warn("Could not get the contact attributes from UCS.");
                            }
                        }
                        else
                        {
                            log.Warn("Could not get the contact attributes from UCS, ContactId is null.");
                        }


                        // OpenMedia: display the phone number even when the contact has been deleted, or for
                        // anonymous contacts
                        if (ixnCnt.InteractionAttributes.AllAttributes.ContainsKey("PhoneNumber"))
                        {
                            string phoneNbString = ixnCnt.InteractionAttributes.AllAttributes.GetAsString("PhoneNumber");
                            var attributeInfos = new ObservableCollection<IContactAttributeInfo>();
                            var info = container.Resolve<IContactAttributeInfo>();
                            info.Value = phoneNbString;
                            attributeInfos.Add(info);
                            iwContact.AddContactAttribute("PhoneNumber", attributeInfos);
                        }
                    }
                }

                // Reached both with a supplied contact and with one built above. CreateDetailSms
                // appends to DetailDocument, which was cleared at the top of this method.
                CreateDetailSms(ixnCnt, iwContact);
            }
            else
            {
                // Any other work item gets no body content. Its header shows media type,
                // interaction type and subtype when they are present, and the fields left unset
                // keep the header object's own defaults.
                this.ModeHtml = false;
                if (ixnCnt.InteractionAttributes != null)
                {
                    WorkItemHeaderGraphic = container.Resolve<IWorkItemHeaderGraphic>();
                    if (ixnCnt.InteractionAttributes.MediaTypeId != null)
                    {                        
                        WorkItemHeaderGraphic.MediaType = ixnCnt.InteractionAttributes.MediaTypeId;
                    }
                    if (ixnCnt.InteractionAttributes.TypeId != null)
                    {
                        WorkItemHeaderGraphic.InteractionType = ixnCnt.InteractionAttributes.TypeId;
                    }
                    if (ixnCnt.InteractionAttributes.SubtypeId != null)
                    {
                        WorkItemHeaderGraphic.InteractionSubType = ixnCnt.InteractionAttributes.SubtypeId;
                    }
                    
                    GenericTopHeaderDetailGraphic.AddDetail = WorkItemHeaderGraphic;
                }
            }
        }

        public void DrawSeparator(Thickness Margin)
        {
            // A two-unit-high bordered block that draws a horizontal line. It is appended at the
            // end of DetailDocument with the margin the caller gives.
            var Formating = new Border
            {
                Margin = Margin,
                Height = 2,
                BorderBrush = Brushes.DarkGray,
                BorderThickness = new Thickness(1)
            };

            var borderContainer = new BlockUIContainer(Formating);
            this.DetailDocument.Blocks.Add(borderContainer);
        }

        /// <summary>
        /// Scans the key/value collection by index. When a key repeats, its last occurrence wins,
        /// and values are converted with ToString. The names are then combined by
        /// FisrtNameLastNameToFormated.
        /// </summary>
        public bool GetUserIdFormated(KeyValueCollection collection, out string stringFormated)
        {
            int count = collection.Count;
            string firstName = null;
            string lastName = null;
            for (int count_i = 0; count_i < count; count_i++)
            {
                if (collection.AllKeys[count_i] == "FirstName")
                {
                    firstName = collection.AllValues[count_i].ToString();
                }

                if (collection.AllKeys[count_i] == "LastName")
                {
                    lastName = collection.AllValues[count_i].ToString();
                }
            }

            return FisrtNameLastNameToFormated(firstName, lastName, out stringFormated);
        }

        /// <summary>
        /// Reads the names from the participant's userData/item elements, matching on each item's
        /// "key" attribute. Without a userData element, both names stay null and the result is
        /// "Unknown" with false returned.
        /// </summary>
        public bool GetUserNickFormated(XmlNode node, out string stringFormated)
        {
            string firstName = null;
            string lastName = null;
            XmlNode userData = node.SelectSingleNode("userData");

            if (userData != null)
            {
                XmlNodeList items = userData.SelectNodes("item");

                if (items != null)
                {
                    foreach (XmlNode item in items)
                    {
                        if (item.Attributes["key"].Value == "FirstName")
                            firstName = item.InnerText;

                        if (item.Attributes["key"].Value == "LastName")
                            lastName = item.InnerText;
                    }
                }
            }

            return FisrtNameLastNameToFormated(firstName, lastName, out stringFormated);
        }

        /// <summary>
        /// Joins the names with a space when both are non-null. When one is null, the other is used
        /// alone. For example, ("Ann", "Lee") gives "Ann Lee", and (null, "Lee") gives "Lee"; both
        /// return true.
        /// </summary>
        public bool FisrtNameLastNameToFormated(string firstName, string lastName, out string stringFormated)
        {
            string fullNameFormat = "{0} {1}";
            if (firstName != null && lastName != null)
                stringFormated = string.Format(fullNameFormat, firstName, lastName);
            else if (firstName != null)
                stringFormated = firstName;
            else if (lastName != null)
                stringFormated = lastName;
            else
                stringFormated = "Unknown";

            // Returns false only when both names are null, with the output then set to "Unknown".
            // Empty strings count as present, so ("", "") gives a single space and returns true.
            if (firstName == null && lastName == null)
                return false;

            return true;
        }

        private delegate void UpdateDetailDocumentDelegate(Paragraph par);
        private void UpdateDetailDocument(Paragraph par)
        {
            // Calls from another thread are re-posted to the application dispatcher at Send
            // priority and return immediately. The paragraph is only added when running on the UI
            // thread.
            if (Application.Current.Dispatcher != null)
            {
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send,
                        new UpdateDetailDocumentDelegate(
                            this.UpdateDetailDocument),
                            par);
                    return;
                }
            }

            var WorkerReportsProgress = new Paragraph();
            var run = new Run("teste WorkerReportsProgress");
            WorkerReportsProgress.Inlines.Add(run);
            this.DetailDocument.Blocks.Add(WorkerReportsProgress);
        }

        private void GetMessageRender(string text, Brush brushText, Paragraph Paragraph)
        {
            // Two patterns drive the parser. Text matching the configured URL expression becomes a
            // URL piece, and the second entry, with an empty pattern, produces the custom-font
            // pieces. Each piece is then handled according to its type.
            IList<TranscriptContentPattern> expressions = new List<TranscriptContentPattern>();
            expressions.Add(new TranscriptContentPattern()
            {
                Pattern = CoreOptions.Default.ExpressionURL,
                Type = TranscriptContentType.URL
            });

            expressions.Add(new TranscriptContentPattern()
            {
                Pattern = "",
                Type = TranscriptContentType.PlainTextCustomFontSHORT
            });

            var parsedtext = ParseTranscript.Parse(text, expressions);
            foreach (var nl in parsedtext)
            {
                switch (nl.Type)
                {
                    // Plain pieces keep the caller's text colour and the paragraph's default font.
                    case TranscriptContentType.PlainText:
                        var plainRun = new Run(nl.Value);
                        plainRun.Foreground = brushText;
                        Paragraph.Inlines.Add(plainRun);
                        break;

                    // These pieces switch to the emoji font at the converted emoji size while
                    // keeping the text colour.
                    case TranscriptContentType.PlainTextCustomFontSHORT:
                        var customRun = new Run(nl.Value);
                        customRun.Foreground = brushText;
                        customRun.FontFamily = new FontFamily(EmojisHelper.FontName);
                        customRun.FontSize = ConvertSizes(EmojisHelper.FontSize);
                        Paragraph.Inlines.Add(customRun);
                        break;

                    // URL pieces become hyperlinks with no NavigateUri. The raw text is kept in
                    // Tag, so a click goes through link_Click to DisplayPushUrl, which checks the
                    // scheme before opening anything.
                    case TranscriptContentType.URL:
                        var height = new Run(nl.Value);
                        var hlink = new Hyperlink(height);
                        hlink.Click += link_Click;
                        hlink.NavigateUri = null;
                        hlink.Tag = nl.Value;
                        Paragraph.Inlines.Add(hlink);
                        break;
                    // Pieces of any other type are dropped and do not appear in the paragraph.
                    default: break;
                }
            }

        }

        /// <summary>
        /// Create the flow document corresponding to a chat content.
        /// </summary>
        /// <param name="ixnCnt">WorkItem containing chat data</param>
        public void CreateDetailChat(IIWInteractionContent ixnCnt, IIWContact iwContact)
        {
            var agent = container.Resolve<IAgent>();
            // The logged-in agent's employee id is used to tell this agent apart from other agents
            // in the transcript, so other agents get their own colours.
            string myEmployeeId = agent.ConfPerson.EmployeeID;
            // A token created for each call is captured by both handlers, and every progress
            // report carries it. Reports are ignored unless they come from the worker currently
            // stored in _worker and carry this call's token.
            string guidCurrent = Guid.NewGuid().ToString();
            // When CreateDetailChat is called while a worker exists, that worker is cancelled,
            // disposed and its output cleared before the new one starts. After
            // CreateDetailDocument the reference is already null, so this step is skipped.
            if (_worker != null)
            {
                _worker.CancelAsync();
                _worker.Dispose();
                if (DetailDocument.Blocks != null)
                {
                    DetailDocument.Blocks.Clear();
                }
            }

            this._worker = new BackgroundWorker();

            //
            // The example supports reporting the progress of the background task.
            // In order to do this, we need to set it up beforehand and check
            // for the execution in the execution event handler.
            this._worker.WorkerReportsProgress = true;
            this._worker.WorkerSupportsCancellation = true;
            
            // BackgroundWorker raises ProgressChanged through the synchronization context captured
            // by RunWorkerAsync, so this handler runs on the UI thread and can modify
            // DetailDocument directly. Each report describes one child node of a chatTranscript
            // element.
            this._worker.ProgressChanged += (s, args) =>
            {
                var nReport = (ReportDetail)args.UserState;
                var xmlMessage = nReport.xmlNode;
                var participantsMessage = nReport.nodeParticipants;
                var promptMessageFormat = nReport.promptMessageFormat;
                var promptSystemFormat = nReport.promptSystemFormat;
                var StartDate = nReport.startDate;
                if (guidCurrent != nReport.guidCurrent || s != this._worker)
                {
                   return;
                }
                int progressPercentage = args.ProgressPercentage;
                // The worker numbers reports from 1, so the first report clears the document
                // before the first message is drawn. This removes anything added between the reset
                // and the first message.
                if (progressPercentage == 1)
                {
                    DetailDocument.Blocks.Clear();
                }
                try 
                { 
                    // The time shift is a number of seconds after the transcript start, and a
                    // non-numeric value counts as 0. With a start of 10:00:00 and a shift of "75",
                    // the prompt shows 10:01:15.
                    string userId = xmlMessage.Attributes["userId"].Value;
                    string timeShift = xmlMessage.Attributes["timeShift"].Value;
                    int intTimeShift = 0;
                    if (!int.TryParse(timeShift, out intTimeShift))
                    {
                        intTimeShift = 0;
                    }
                    string visibility = xmlMessage.Attributes["visibility"].Value;
                    if (visibility == null)
                        visibility = "UNKNOWN";

                    // These defaults are used when the sender has no newParty entry. The nickname
                    // falls back to "N/A" and the text to " ??? ".
                    string userType = "UNKNOWN";
                    string strNickName = "N/A";
                    string msgText = " ??? ";
                    if (participantsMessage != null)
                    {
                        XmlNode nodeUserInfo = participantsMessage.SelectSingleNode("userInfo");
                        if (nodeUserInfo != null)
                        {
                            userType = nodeUserInfo.Attributes["userType"].Value;
                            strNickName = nodeUserInfo.Attributes["userNick"].Value;
                            // An agent entry whose personId differs from the logged-in agent's
                            // employee id is reclassified as OTHERAGENT. The colour lookups below
                            // then give it a different prompt and text colour from this agent's
                            // own lines.
                            if (userType.ToLower().Equals("agent"))
                            {
                                string personId = (string)nodeUserInfo.Attributes["personId"].Value;
                                if (!myEmployeeId.Equals(personId))
                                {
                                    userType = "OTHERAGENT";
                                }
                            }
                        }

                        // The message text is read only when the sender's participant node exists.
                        // For an unknown sender the placeholder text stays, even if the node has a
                        // msgText element.
                        XmlNode nodeMsgText = xmlMessage.SelectSingleNode("msgText");
                        if (nodeMsgText != null)
                        {
                            msgText = nodeMsgText.FirstChild.Value;
                        }

                        string strUserInfo = null;
                        // When the participant's userData supplies a first or last name, it
                        // replaces the userNick attribute as the displayed nickname.
                        if (GetUserNickFormated(participantsMessage, out strUserInfo))
                        {
                            strNickName = strUserInfo;
                        }
                    }

                    // Every node whose visibility is not "ALL" is dropped before rendering,
                    // whatever its kind, notices included.
                    if (visibility != "ALL")
                    {
                        return;
                    }

                    switch (xmlMessage.Name)
                    {

                        case "message":
                            {
                                // Prompt and text colours both come from the options, keyed by the
                                // sender's user type for chat media.
                                Brush brushPromptColor =
                                    ContactDetailGestColorOption.GetBrushPromptColor(
                                        userType, ContactDetailGestColorOption.Mediatype.chat);

                                Brush brushTextColor =
                                    ContactDetailGestColorOption.GetBrushTextColor(
                                        userType, ContactDetailGestColorOption.Mediatype.chat);

                                // A plain message ends any file-upload grouping, so the next
                                // upload starts its own paragraph.
                                CurentImageContainer = null;

                                var messageParagraph = new Paragraph() { LineHeight = 2d };
                                var timePromptMessage = StartDate.AddSeconds(intTimeShift);
                                // promptMessageFormat puts the nickname in {0} and the time in
                                // {1}. With time stamps on, this gives "[10:01:15] Ann: ", and
                                // with them off it gives "Ann: ".
                                var strPromptMessage =
                                    string.Format(promptMessageFormat, strNickName, timePromptMessage.ToLongTimeString());
                                LastSeenImagePartyNick = strNickName;
                                var runPromptMessage = new Run(strPromptMessage);
                                runPromptMessage.Foreground = brushPromptColor;
                                runPromptMessage.FontWeight = FontWeights.Bold;
                                messageParagraph.Inlines.Add(runPromptMessage);
                                GetMessageRender(msgText, brushTextColor, messageParagraph);
                                DetailDocument.Blocks.Add(messageParagraph);
                            }
                            break;

                        case "system":
                        case "newParty":
                        case "partyLeft":
                            // System, join and leave lines are not shown for EXTERNAL or SYSTEM
                            // user types. For every other type they are shown.
                            if (!(userType == "EXTERNAL") && !(userType == "SYSTEM"))
                            {
                                // The node name is capitalised to build the resource key, so
                                // "partyLeft" becomes "Windows.ChatView.System.PartyLeft". The
                                // nickname is passed as the format argument of the translated
                                // text.
                                string xmlMessageName = string.Format("{0}{1}", char.ToUpper(xmlMessage.Name[0]), xmlMessage.Name.Remove(0, 1)); ;
                                Brush brushPromptColor = ContactDetailGestColorOption.GetBrushPromptColor(userType, ContactDetailGestColorOption.Mediatype.chat);
                                var keySystemName = "Windows.ChatView.System." + xmlMessageName;
                                var messageParagraph = new Paragraph() { LineHeight = 2d };

                                var timePromptMessage = StartDate.AddSeconds(intTimeShift);
                                var strPromptMessage = string.Format(promptSystemFormat, timePromptMessage.ToLongTimeString());
                                var runPromptMessage = new Run(strPromptMessage);
                                runPromptMessage.FontWeight = FontWeights.Bold;
                                runPromptMessage.Foreground = brushPromptColor;
                                messageParagraph.Inlines.Add(runPromptMessage);
                                var nickNameRun = new Run(LanguageDictionary.Current.TranslateFormat(keySystemName, "Text", strNickName));
                                nickNameRun.Foreground = brushPromptColor;
                                messageParagraph.Inlines.Add(nickNameRun);
                                DetailDocument.Blocks.Add(messageParagraph);
                            }
                            break;

                        // A notice node can hold several noticeText children, and each is rendered
                        // on its own according to its noticeType attribute. Unknown types produce
                        // nothing.
                        case "notice":
                            var noticeTextList = xmlMessage.SelectNodes("noticeText");
                            foreach (XmlNode noticeNode in noticeTextList)
                            {
                                msgText = noticeNode.InnerText;
                                string noticeType = noticeNode.Attributes["noticeType"].Value;
                                var strAuxNoticeType = noticeNode.InnerText;
                                switch (noticeType)
                                {
                                    case "USER_PUSHED_URL":
                                        {
                                            Brush brushPromptColorUrl = ContactDetailGestColorOption.GetBrushPromptColor(userType, ContactDetailGestColorOption.Mediatype.chat);
                                            var urlParagraph = new Paragraph() { LineHeight = 2d };
                                            // Pushed URLs carry their own "[time] " prefix, and
                                            // only when the chat time-stamp option is on.
                                            if (ContactsOptions.Default.ChatTimeStamp)
                                            {
                                                var timeUrlMessage = StartDate.AddSeconds(intTimeShift);
                                                var runTimeStamp = new Run(string.Format("[{0}] ", timeUrlMessage.ToLongTimeString()));
                                                runTimeStamp.Foreground = brushPromptColorUrl;
                                                runTimeStamp.FontWeight = FontWeights.Bold;
                                                urlParagraph.Inlines.Add(runTimeStamp);
                                            }

                                            LastSeenImagePartyNick = strNickName;
                                            var runPushedUrl = new Run(LanguageDictionary.Current.TranslateFormat("Windows.ChatView.System.PushedUrl", "Text", strNickName));
                                            runPushedUrl.Foreground = brushPromptColorUrl;
                                            urlParagraph.Inlines.Add(runPushedUrl);
                                            // An empty pushed URL is replaced by a fixed default
                                            // before the link is built.
                                            if (string.IsNullOrEmpty(msgText))
                                            {
                                                msgText = "http://www.vendor.example/";
                                            }

                                            var urlLink = new Hyperlink(new Run(msgText));
                                            urlLink.ToolTip = msgText;
                                            urlLink.Click += link_Click;
                                            urlLink.NavigateUri = new Uri("http://www.vendor.example/");
                                            // The text in Tag, not NavigateUri, is what link_Click
                                            // passes on, so clicks are checked by DisplayPushUrl
                                            // like any other link.
                                            urlLink.Tag = msgText;
                                            urlParagraph.Inlines.Add(urlLink);
                                            DetailDocument.Blocks.Add(urlParagraph);
                                        }
                                        break;

                                    // Idle-control notices are drawn exactly like ordinary
                                    // messages, with the nickname prompt and the text parsed for
                                    // links and emoji.
                                    case "IDLE_CONTROL_ALERT":
                                    case "IDLE_CONTROL_CLOSE":
                                        {
                                            Brush brushPromptColor = ContactDetailGestColorOption.GetBrushPromptColor(userType, ContactDetailGestColorOption.Mediatype.chat);
                                            Brush brushTextColor = ContactDetailGestColorOption.GetBrushTextColor(userType, ContactDetailGestColorOption.Mediatype.chat);

                                            var messageParagraph = new Paragraph() { LineHeight = 2d };
                                            var timePromptMessage = StartDate.AddSeconds(intTimeShift);
                                            var strPromptMessage = string.Format(promptMessageFormat, strNickName, timePromptMessage.ToLongTimeString());
                                            var runPromptMessage = new Run(strPromptMessage);
                                            runPromptMessage.Foreground = brushPromptColor;
                                            runPromptMessage.FontWeight = FontWeights.Bold;
                                            messageParagraph.Inlines.Add(runPromptMessage);
                                            GetMessageRender(msgText, brushTextColor, messageParagraph);
                                            DetailDocument.Blocks.Add(messageParagraph);
                                        }
                                        break;

                                    case "SYS_COMMAND":
                                        Brush brushPromptColorCommand = ContactDetailGestColorOption.GetBrushPromptColor(userType, ContactDetailGestColorOption.Mediatype.chat);
                                        Brush brushTextColorCommand = ContactDetailGestColorOption.GetBrushTextColor(userType, ContactDetailGestColorOption.Mediatype.chat);  
                                        // Only system commands whose text is "file-uploaded" are
                                        // rendered. Each userData element under the notice then
                                        // produces one attachment entry from its keyed items.
                                        if (strAuxNoticeType.Equals("file-uploaded"))
                                        {
                                            var userDataList = xmlMessage.SelectNodes("userData");
                                            string fileName = "";
                                            string documentId = "";
                                            string fileSize = "";
                                            string fileComments = "";
                                            // The upload type defaults to "CLIENT" when no
                                            // "file-upload-type" item is present. The file-id and
                                            // file-source items are read but not used further.
                                            string attachType = "CLIENT";
                                            string fileUploadPath = "";
                                            foreach (XmlNode userDataItem in userDataList)
                                            {
                                                XmlNodeList items = userDataItem.SelectNodes("item");

                                                foreach (XmlNode item in items)
                                                {
                                                    string key = item.Attributes["key"].Value;
                                                    switch (key)
                                                    {
                                                        case "file-comments":
                                                            fileComments = item.InnerText;
                                                            break;

                                                        case "file-name":
                                                            fileName = item.InnerText;
                                                            break;

                                                        case "file-document-id":
                                                            documentId = item.InnerText;
                                                            break;

                                                        case "file-id":
                                                            string fileId = item.InnerText;
                                                            break;

                                                        case "file-source":
                                                            string fileSource = item.InnerText;
                                                            break;

                                                        case "file-upload-type":
                                                            attachType = item.InnerText;
                                                            break;

                                                        case "file-upload-path":
                                                            fileUploadPath = item.InnerText;
                                                            break;

                                                        case "file-size":
                                                            fileSize = item.InnerText;
                                                            break;
                                                    }
                                                }

                                                var messageParagraph = new Paragraph() { LineHeight = 2d };
                                                var timePromptMessage = StartDate.AddSeconds(intTimeShift);
                                                // The name and time prompt, followed by a line
                                                // break, is written only when the uploader differs
                                                // from the last party shown. Consecutive uploads by
                                                // one party therefore share a single prompt.
                                                if (LastSeenImagePartyNick != strNickName)
                                                {
                                                    var strPromptMessage = string.Format(promptMessageFormat, strNickName, timePromptMessage.ToLongTimeString());
                                                    var runPromptMessage = new Run(strPromptMessage);
                                                    runPromptMessage.Foreground = brushPromptColorCommand;
                                                    runPromptMessage.FontWeight = FontWeights.Bold;
                                                    messageParagraph.Inlines.Add(runPromptMessage);
                                                    // Push one more line break when start new paragraph
                                                    messageParagraph.Inlines.Add(new LineBreak());
                                                }

                                                //new images and attach
                                                var graphicAttachment = container.Resolve<IAttachmentGraphic>();
                                                // Chat uploads use the default data source type,
                                                // unlike email attachments, which take the
                                                // interaction's source type.
                                                graphicAttachment.DataSourceType = default(DataSourceType);
                                                graphicAttachment.DocumentId = documentId;
                                                graphicAttachment.DocumentName = fileName;
                                                graphicAttachment.OriginalSource = fileUploadPath;
                                                
                                                graphicAttachment.AttachmentSource = attachType;
                                                graphicAttachment.DocumentSize = fileSize;
                                                graphicAttachment.DocumentComments = fileComments;
                                                graphicAttachment.ChatOwnerId =  strNickName;
                                                graphicAttachment.IsPossibleToDelete = false; 
                                                graphicAttachment.IsPossibleToDeleteAll = false;
                                                // Saving chat uploads depends on the
                                                // "InteractionWorkspace.Chat.canSaveAttachedFiles"
                                                // task permission rather than always being allowed.
                                                bool IsPossibleToSave = OpenMediaOptions.Default.Task["InteractionWorkspace.Chat.canSaveAttachedFiles"];
                                                graphicAttachment.IsPossibleToSaveAll = IsPossibleToSave;
                                                graphicAttachment.IsPossibleToSaveAs = IsPossibleToSave;
                                                // Under a high-contrast theme the party colour is
                                                // not applied, so the theme's own colours stay in
                                                // effect.
                                                if (!theManager.CurrentTheme.IsHighContrast)
                                                {
                                                    graphicAttachment.Foreground = brushPromptColorCommand as SolidColorBrush;
                                                }

                                                if (!string.IsNullOrEmpty(fileSize))
                                                {
                                                    graphicAttachment.DocumentSize = fileSize;
                                                }

                                                // When history downloads are enabled, the file is
                                                // fetched asynchronously. The timeout is the chat
                                                // option for chat media and the email option
                                                // otherwise, and the media type is read from the
                                                // last content given to CreateDetailDocument.
                                                if (OpenMediaOptions.Default.ChatHistoryDownloadsEnabled)
                                                {
                                                    int timeout = -1;
                                                    if (InteractionContent.InteractionAttributes.MediaTypeId == "chat")
                                                    {
                                                        timeout = WindowsOptions.Default.Chatattachmentdownloadtimeout;
                                                    }
                                                    else
                                                    {
                                                        timeout = WindowsOptions.Default.Emailattachmentdownloadtimeout;
                                                    }

                                                    graphicAttachment.DownloadAttachmentAsynchrone(null, timeout);
                                                    log.DebugFormat("[GraphicAttachment] name {0} size {1}", graphicAttachment.DocumentName, graphicAttachment.DocumentSize);
                                                }

                                                try
                                                {
                                                    // The three resources are looked up from
                                                    // DetailDocument. If any is missing, no list is
                                                    // drawn, but the attachment is still added to
                                                    // CollectionAttachmentGraphic below.
                                                    var aTemplate =
                                                        DetailDocument.TryFindResource("AttachmentsListTemplate") as ControlTemplate;
                                                    var aDataTemplate =
                                                        DetailDocument.TryFindResource("AttachmentsListItemTemplateImage") as
                                                        DataTemplate;
                                                    var aListBoxItemStyle =
                                                        DetailDocument.TryFindResource("AttachmentsListItemContainerStyle") as
                                                        Style;

                                                    if (aTemplate != null && aDataTemplate != null && aListBoxItemStyle != null)
                                                    {
                                                        var lboxPresentation = new ListBox();
                                                        var imageItemList = new List<ListViewItem>();
                                                        // The item's icon is chosen from the file name.
                                                        ImageSource imageFile = IconExtractor.FindIconForFilename(graphicAttachment.DocumentName, true);
                                                        graphicAttachment.Icon = imageFile;
                                                        var im = new ListViewItem { Content = graphicAttachment, DataContext = graphicAttachment };
                                                        im.SetValue(AutomationProperties.AutomationIdProperty, graphicAttachment.DocumentName);
                                                        log.DebugFormat("Check AG.ImageURL == '{0}'", graphicAttachment.ImageURL != null ? graphicAttachment.ImageURL.AbsolutePath : "null");
                                                        imageItemList.Add(im);
                                                        lboxPresentation.ItemsSource = imageItemList;
                                                        lboxPresentation.SnapsToDevicePixels = true;
                                                        lboxPresentation.Template = aTemplate;
                                                        im.ContentTemplate = aDataTemplate;
                                                        lboxPresentation.ItemContainerStyle = aListBoxItemStyle;
                                                        // Appends to the current image paragraph only when
                                                        // it exists and belongs to the same nickname.
                                                        // Otherwise this paragraph becomes the new container
                                                        // and is added to the document.
                                                        if ((CurentImageContainer != null) && (strNickName == LastSeenImagePartyNick))
                                                        {
                                                            CurentImageContainer.Inlines.Add(lboxPresentation);
                                                        }
                                                        else
                                                        {
                                                            messageParagraph.Inlines.Add(lboxPresentation);
                                                            CurentImageContainer = messageParagraph;
                                                            LastSeenImagePartyNick = strNickName;
                                                            DetailDocument.Blocks.Add(messageParagraph);
                                                        }
                                                    }

                                                    // The same save-all rule as for email attachments
                                                    // applies: the first entry has it off until a second
                                                    // one arrives. Here the value comes from the chat
                                                    // save permission.
                                                    if (CollectionAttachmentGraphic.Count == 0)
                                                    {
                                                        // First attachment
                                                        graphicAttachment.IsPossibleToSaveAll = false;

                                                    }
                                                    else if (CollectionAttachmentGraphic.Count == 1)
                                                    {
                                                        CollectionAttachmentGraphic[0].IsPossibleToSaveAll = IsPossibleToSave;
                                                    }

                                                    // Finally, add the attachment graphic
                                                    CollectionAttachmentGraphic.Add(graphicAttachment);
                                                }
                                                catch (Exception ex)
                                                {
                                                    log.Error("Chat File Presentation Exception", ex);
                                                }
                                            }
                                        }

                                        break;
                                }
                            }

                            break;
                    }
                }
                catch (Exception e)
                {
                    log.Debug(e.ToString());
                }
            };

            this._worker.RunWorkerCompleted += (s, args) =>
            {
                return;
            };

            // The handlers are attached before this check, but with null content the worker is
            // never started and the header stays as reset.
            if (ixnCnt == null)
            {
                return;
            }

            var chatEntity = ixnCnt.EntityAttributes as ChatEntityAttributes;

            var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            var blueBrush = new SolidColorBrush(Color.FromArgb(255, 21, 66, 139));
            // The header is set up synchronously before the transcript starts streaming: title,
            // local start date and the summary below.
            var chatCallTitle = dictionary.Translate(
                "Contacts.ContactDetailView.TitleChatCall", "String", "Chat Session", typeof(string)) as string;
            GenericTopHeaderDetailGraphic.Title = chatCallTitle; 
            DateTime strhistoryDateLocalTime = new DateTime();

            string strDuration = "";
            string strUserInfo = "";

            if ((ixnCnt.InteractionAttributes != null) && (ixnCnt.InteractionAttributes.StartDate != null))
            {
                var zone = TimeZone.CurrentTimeZone;
                strhistoryDateLocalTime = zone.ToLocalTime(ixnCnt.InteractionAttributes.StartDate.Value);
                strDuration = strhistoryDateLocalTime.ToString();
                // The fallback nickname comes from FirstName and LastName in the interaction
                // attributes, and is set to empty when neither is present.
                if (!GetUserIdFormated(ixnCnt.InteractionAttributes.AllAttributes, out strUserInfo))
                {
                    strUserInfo = "";
                }
            }
            GenericTopHeaderDetailGraphic.Date=  strDuration;

            // A transcript is parsed only when structured text is present and its MIME type is
            // exactly "text/xml". Other content leaves the body empty.
            if ((ixnCnt.InteractionContent != null) &&
                (ixnCnt.InteractionContent.StructuredText != null) &&
                (ixnCnt.InteractionContent.StructTextMimeType == "text/xml"))
            {
                var participants = new SortedList<string, System.Xml.XmlNode>();
                var xDocContent = new XmlDocument();
                xDocContent.SelectSingleNode("/");
                try
                {
                    string NickNameFormat = "{0} {1}";
                    // With time stamps on, messages read "[time] nick: " and system lines "[time]
                    // ". With them off, the time is dropped from messages and system lines get no
                    // prefix at all.
                    string promptMessageFormat = "[{1}] {0}: ";
                    string promptSystemFormat = "[{0}] ";
                    if (!ContactsOptions.Default.ChatTimeStamp)
                    {
                        promptMessageFormat = "{0}: ";
                        promptSystemFormat = "";
                    }

                    xDocContent.LoadXml(ixnCnt.InteractionContent.StructuredText);
                    // All chatTranscript elements are collected for the worker. Participants are
                    // indexed by the userId of their newParty element, and the first entry for a
                    // given id wins.
                    var AllParties = xDocContent.SelectNodes("//chatTranscript");
                    XmlNodeList parties = xDocContent.SelectNodes("//newParty");
                    foreach (XmlNode party in parties)
                    {
                        if (!participants.ContainsKey(party.Attributes["userId"].Value))
                        {
                            participants.Add(party.Attributes["userId"].Value, party);
                        }
                    }

                    // The contact's data takes priority for the summary nickname. The interaction
                    // attributes are used only when the contact gives nothing.
                    string userNickname = GetChatHeaderUserNickname(iwContact);
                    if (string.IsNullOrEmpty(userNickname))
                    {
                        userNickname = strUserInfo;
                    }

                    NullableStatuses status = null;
                    if (ixnCnt.InteractionAttributes != null)
                    {
                        status = ixnCnt.InteractionAttributes.Status;
                    }

                    // An interaction still in process gets a summary without duration.
                    if (status != null && (Statuses)status == Statuses.InProcess)
                    {
                        var strSummaryNoDuration =
                            dictionary.Translate(
                                "Contacts.ContactDetailView.SummaryChatCallNoDuration",
                                "String",
                                "Chat session with {0}.",
                                typeof(string)) as string;

                        this.GenericTopHeaderDetailGraphic.Summary =
                            string.Format(strSummaryNoDuration, userNickname);
                    }
                    else
                    {
                        // The duration defaults to "0s", built from the seconds format with 0. It
                        // is replaced only by a positive span, taken from established to released
                        // time for chat entities, or from start to end date otherwise. For
                        // 10:00:00 to 10:03:05 the summary reads "3m5s".
                        var summaryFormat = string.Format(
                            dictionary.Translate(
                                "Contacts.ContactView.FormatSecond",
                                "String",
                                "{0}s", typeof(string)) as string, 0);
                        var summaryDuration = TimeSpan.Zero;
                        if (chatEntity != null)
                        {
                            if (chatEntity.EstablishedDate != null && chatEntity.ReleasedDate != null)
                            {
                                summaryDuration = chatEntity.ReleasedDate.Value - chatEntity.EstablishedDate.Value;
                            }
                        }
                        else if (ixnCnt.InteractionAttributes != null)
                        {
                            if (ixnCnt.InteractionAttributes.EndDate != null && ixnCnt.InteractionAttributes.StartDate != null)
                            {
                                summaryDuration = ixnCnt.InteractionAttributes.EndDate.Value - ixnCnt.InteractionAttributes.StartDate.Value;
                            }
                        }

                        if (summaryDuration.TotalSeconds > 0)
                        {
                            summaryFormat = FormatTimeSpanToString(summaryDuration);
                        }

                        var strSummary =
                            dictionary.Translate(
                                "Contacts.ContactDetailView.SummaryChatCall",
                                "String",
                                "Chat session with {0} during {1}.",
                                typeof(string)) as string;

                        this.GenericTopHeaderDetailGraphic.Summary =
                            string.Format(strSummary, userNickname, summaryFormat);
                    }

                    //
                    // assing the work as a lambda. Remember since this is a lambda
                    // if you need to access the current instance you need to use the property
                    // this.propertyInstance. Otherwise you would need to store the this pointer in a local variable
                    // for example: var instance = this;
                    // and then use this instance variable inside lambda.
                    _worker.DoWork += (s, args) =>
                    {
                        var currentGuid = guidCurrent;
                        BackgroundWorker worker = s as BackgroundWorker;

                        int count_i = 1;
                        foreach (XmlNode Conversation in AllParties)
                        {
                            XmlNodeList messages = Conversation.ChildNodes;
                            foreach (XmlNode message in messages)
                            {
                                if (worker.CancellationPending || currentGuid != guidCurrent)
                                {
                                    break;
                                }
                                
                                string userId = message.Attributes["userId"].Value;
                                XmlNode nodeParticipants;
                                // A sender without a newParty entry is reported with null
                                // participant data, and the progress handler then falls back to
                                // its default nickname and text.
                                if (!participants.TryGetValue(userId, out nodeParticipants))
                                {
                                    nodeParticipants = null;
                                }
                                // Simulates a lengthy process for the example. Don't do this!
                                Thread.Sleep(10);

                                ReportDetail reportDetail = new ReportDetail();
                                reportDetail.xmlNode = message;
                                reportDetail.NickNameFormat = NickNameFormat;
                                reportDetail.promptMessageFormat = promptMessageFormat;
                                reportDetail.promptSystemFormat = promptSystemFormat;
                                reportDetail.startDate = strhistoryDateLocalTime;
                                reportDetail.nodeParticipants = nodeParticipants;
                                reportDetail.guidCurrent = guidCurrent;
                                // Each report bundles the node, the prompt formats, the local
                                // start date, the participant node and this call's token, so the
                                // progress handler needs no other shared state from this call.
                                worker.ReportProgress(count_i++, reportDetail);
                            }
                        }
                    };

                    // Starting the worker ends the synchronous part. An exception from loading the
                    // XML or building the summary is logged at debug level, and the document stays
                    // empty.
                    _worker.RunWorkerAsync();
                }
                catch (Exception Error)
                {
                    log.Debug(Error.ToString());
                }
            }
        }

        /// <summary>
        /// Get user nick name for chat
        /// </summary>
        /// <param name="iwContact"></param>
        /// <returns></returns>
        private string GetChatHeaderUserNickname(IIWContact iwContact)
        {
            // Returns an empty string for a null contact. Otherwise it scans the contact's data
            // entries, where the last entry of each name wins.
            string nickName = "";
            string firstName = "";
            string lastName = "";
            string phoneNumber = "";
            string email = "";
            if (iwContact == null)
            {
                return "";
            }

            ObservableCollection<IDataContact> iDataContacts = iwContact.ListDataContact;
            var keyOrder = new List<string>();
            foreach (IDataContact iDataContact in iDataContacts)
            {
                if (iDataContact.Name == "FirstName")
                {
                    firstName = iDataContact.PrimaryValue;
                    continue;
                }

                if (iDataContact.Name == "LastName")
                {
                    lastName = iDataContact.PrimaryValue;
                    continue;
                }

                if (iDataContact.Name == "PhoneNumber")
                {
                    phoneNumber = iDataContact.PrimaryValue;
                    continue;
                }

                if (iDataContact.Name == "EmailAddress")
                {
                    email = iDataContact.PrimaryValue;
                    continue;
                }
            }

            // Priority is first and last name, then phone number, then email address. "Ann" and
            // "Lee" give "Ann Lee", and a contact holding only a phone number gives that number.
            nickName = firstName;
            if (!string.IsNullOrEmpty(lastName))
            {
                if (string.IsNullOrEmpty(nickName))
                {
                    nickName = lastName;
                }
                else
                {
                    nickName = nickName + " " + lastName;
                }
            }

            if (string.IsNullOrEmpty(nickName) && (!string.IsNullOrEmpty(phoneNumber)))
            {
                nickName = phoneNumber;
            }

            if (string.IsNullOrEmpty(nickName) && (!string.IsNullOrEmpty(email)))
            {
                nickName = email;
            }

            return nickName;
        }

        /// <summary>
        /// Builds the SMS party name. With a name, the phone number is appended in parentheses when
        /// requested and present, as in "Ann Lee (N)". Without a name, the contact's phone number
        /// is used.
        /// </summary>
        private string GetSmsUserNickname(IIWContact iwContact, bool includePhoneNumber, IIWInteractionContent ixnCnt)
        {
            string strRetNickname = "";
            string firstName = "";
            string lastName = "";
            string phoneNumber = "";

            if (iwContact != null)
            {
                var iDataContacts = iwContact.ListDataContact;
                var keyOrder = new List<string>();
                foreach (var iDataContact in iDataContacts)
                {
                    if (iDataContact.Name.CompareTo("FirstName") == 0)
                    {
                        firstName = iDataContact.PrimaryValue;
                    }

                    if (iDataContact.Name.CompareTo("LastName") == 0)
                    {
                        lastName = iDataContact.PrimaryValue;
                    }

                    if (iDataContact.Name.CompareTo("PhoneNumber") == 0)
                    {
                        phoneNumber = iDataContact.PrimaryValue;
                    }
                }
            }
            
            {
                string nickName = firstName;
                if (!string.IsNullOrEmpty(lastName))
                {
                    if (string.IsNullOrEmpty(nickName))
                    {
                        nickName = lastName;
                    }
                    else
                    {
                        nickName = nickName + " " + lastName;
                    }
                }

                if (!string.IsNullOrEmpty(nickName))
                {
                    if (includePhoneNumber && !string.IsNullOrEmpty(phoneNumber))
                    {
                        strRetNickname = nickName + " (" + phoneNumber + ")";
                    }
                    else
                    {
                        strRetNickname = nickName;
                    }
                }
                else
                {
                    // No contact name found, get the phone number from the interaction attributes
                    if (string.IsNullOrEmpty(phoneNumber) && (ixnCnt != null))
                    {
                        if (ixnCnt.InteractionAttributes.TypeId.Equals("Inbound"))
                        {
                            GetAttribute(ixnCnt.InteractionAttributes.AllAttributes, "_smsSrcNumber", out phoneNumber);
                        }
                        else if (ixnCnt.InteractionAttributes.TypeId.Equals("Outbound"))
                        {
                            GetAttribute(ixnCnt.InteractionAttributes.AllAttributes, "_smsDestNumber", out phoneNumber);
                        }
                    }
                    strRetNickname = phoneNumber;
                }

                return strRetNickname;
            }
        }

        /// <summary>
        /// Returns just the contact's "First Last" name, or one part alone, or an empty string. The
        /// caller treats an empty result as "show the raw address only".
        /// </summary>
        private string GetEmailContactInformation(IIWContact iwContact)
        {
            if (iwContact == null)
            {
                return string.Empty;
            }

            var iDataContacts = iwContact.ListDataContact;
            if (iDataContacts == null)
            {
                return string.Empty;
            }

            string firstName = "";
            string lastName = "";
            foreach (var iDataContact in iDataContacts)
            {
                if (iDataContact.Name.CompareTo("FirstName") == 0)
                {
                    firstName = iDataContact.PrimaryValue;
                    continue;
                }

                if (iDataContact.Name.CompareTo("LastName") == 0)
                {
                    lastName = iDataContact.PrimaryValue;
                }
            }

            {
                string nickName = firstName;
                if (!string.IsNullOrEmpty(lastName))
                {
                    if (string.IsNullOrEmpty(nickName))
                    {
                        nickName = lastName;
                    }
                    else
                    {
                        nickName = nickName + " " + lastName;                        
                    }
                }

                return nickName;
            }
        }

        /// <summary>
        /// Gets the attribute.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <param name="key">The key.</param>
        /// <param name="stringFormated">The ref string formated.</param>
        /// <returns></returns>
        public bool GetAttribute(KeyValueCollection collection, string key, out string stringFormated)
        {
            // Finds the first entry with exactly this key and returns its value through ToString.
            // An absent key gives false and an empty string.
            int count = collection.Count;
            stringFormated = "";
            for (int count_i = 0; count_i < count; count_i++)
            {
                if (collection.AllKeys[count_i] == key)
                {
                    stringFormated = collection.AllValues[count_i].ToString();
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Create the flow document from a list of sms messages.
        /// </summary>
        /// <param name="list">List of sms messages</param>
        /// <param name="paragraphs">List of paragraphs to be added to the flow document</param>
        public void RenderMessages(IList<ISmsMessage> list, out IList<Paragraph> paragraphs, IIWContact iwContact)
        {
            // Turns decoded SMS messages into paragraphs without touching DetailDocument. The
            // caller decides where to put them, and resources are still looked up through
            // DetailDocument.
            var agent = container.Resolve<IAgent>();
            string myEmployeeId = agent.ConfPerson.EmployeeID;

            string promptMessageFormat = "[{1}] {0}: ";
            string promptSystemFormat = "[{0}] ";


            paragraphs = new List<Paragraph>();
            foreach (var msg in list)
            {
                // Client messages, and any message with an empty nickname, are renamed from the
                // contact. The name never includes a phone number here and can end up empty, which
                // is only logged.
                if ((msg.PartyType == SmsMessagePartyType.Client) || string.IsNullOrEmpty(msg.NickName))
                {
                    msg.NickName = GetSmsUserNickname(iwContact, false, null);
                    if (string.IsNullOrEmpty(msg.NickName))
                    {
                        this.log.Debug("Could not get contact information.");
                    }
                }


                switch (msg.Type)
                {
                    case SmsMessageType.Message:
                        {
                            Brush brushPromptColor =
                                            ContactDetailGestColorOption.GetBrushPromptColor(
                                                msg.PartyType, ContactDetailGestColorOption.Mediatype.sms);

                            Brush brushTextColor =
                                ContactDetailGestColorOption.GetBrushTextColor(
                                    msg.PartyType, ContactDetailGestColorOption.Mediatype.sms);

                            // Regular messages show "[date] nick: " in bold prompt colour,
                            // followed by the content parsed for links and emoji.
                            var messageParagraph = new Paragraph() { LineHeight = 2d };
                            var strPromptMessage =
                                string.Format(promptMessageFormat, msg.NickName, msg.Date);
                            var runPromptMessage = new Run(strPromptMessage);
                            runPromptMessage.Foreground = brushPromptColor;
                            runPromptMessage.FontWeight = FontWeights.Bold;
                            messageParagraph.Inlines.Add(runPromptMessage);

                            GetMessageRender(msg.Content, brushTextColor, messageParagraph);

                            paragraphs.Add(messageParagraph);
                            // Images attached to a message are shown in a separate paragraph right
                            // after its text, as a list box built from three resources. If any
                            // resource is missing, the images are not shown.
                            if ((msg.ImagesContent != null) && (msg.ImagesContent.Count > 0))
                            {

                                try
                                {
                                    //new images and attach
                                    var mmsPresentationParagraph = new Paragraph();
                                    var aTemplate = DetailDocument.TryFindResource("ImageListTemplate") as ControlTemplate;
                                    var aDataTemplate = DetailDocument.TryFindResource("ImageListItemTemplate") as DataTemplate;
                                    var aListBoxItemStyle = DetailDocument.TryFindResource("ImageListItemContainerStyle") as Style;
                                    if ((aTemplate != null) && (aDataTemplate != null) && (aListBoxItemStyle != null))
                                    {
                                        var lboxPresentation = new ListBox();
                                        lboxPresentation.SnapsToDevicePixels = true;
                                        lboxPresentation.Template = aTemplate;
                                        lboxPresentation.ItemTemplate = aDataTemplate;
                                        lboxPresentation.ItemContainerStyle = aListBoxItemStyle;

                                        var imageItemList = new List<ImageItem>();
                                        foreach (var imageElement in msg.ImagesContent.Keys)
                                        {
                                            // Each image's bitmap is built by the MMS helper.
                                            // Images whose bitmap is null are left out, and the
                                            // save flag comes from the
                                            // "InteractionWorkspace.SMS.canSaveAttachedFile" task
                                            // permission.
                                            var imageSource = container.Resolve<IMmsHelper>().GetImageSource(msg.ImagesContent[imageElement]);

                                            var imageItem = new ImageItem();
                                            imageItem.BitmapImageSource = imageSource;
                                            imageItem.ImageContent = msg.ImagesContent[imageElement];
                                            imageItem.Name = imageElement;
                                            imageItem.CanSave = OpenMediaOptions.Default.Task["InteractionWorkspace.SMS.canSaveAttachedFile"];

                                            if (imageItem.BitmapImageSource != null)
                                            {
                                                imageItemList.Add(imageItem);
                                            }
                                        }

                                        lboxPresentation.ItemsSource = imageItemList;

                                        mmsPresentationParagraph.Inlines.Add(lboxPresentation);
                                        paragraphs.Add(mmsPresentationParagraph);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    log.Error("TranscriptContentType.ImageContent Exception", ex);
                                }
                            }
                        }

                        break;

                    // Sticker messages produce no paragraph at all.
                    case SmsMessageType.Sticker:
                        break;
                    // System messages and any unlisted type show "[date] " followed by the content
                    // as one plain run, without link or emoji parsing.
                    case SmsMessageType.System:
                    default:
                        {
                            Brush brushPromptColor =
                                            ContactDetailGestColorOption.GetBrushPromptColor(
                                                msg.PartyType, ContactDetailGestColorOption.Mediatype.sms);

                            Brush brushTextColor =
                                ContactDetailGestColorOption.GetBrushTextColor(
                                    msg.PartyType, ContactDetailGestColorOption.Mediatype.sms);

                            var messageParagraph = new Paragraph() { LineHeight = 2d };

                            var strPromptMessage = string.Format(promptSystemFormat, msg.Date);
                            var runPromptMessage = new Run(strPromptMessage);
                            runPromptMessage.Foreground = brushPromptColor;
                            runPromptMessage.FontWeight = FontWeights.Bold;
                            messageParagraph.Inlines.Add(runPromptMessage);

                            var strMsgBody = new Run(msg.Content);
                            strMsgBody.Foreground = brushTextColor;
                            messageParagraph.Inlines.Add(strMsgBody);

                            paragraphs.Add(messageParagraph);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Create the flow document corresponding to an sms content.
        /// </summary>
        /// <param name="ixnCnt">WorkItem containing sms data</param>
        public void CreateDetailSms(IIWInteractionContent ixnCnt, IIWContact iwContact)
        {
            // Decoding and rendering happen synchronously, and the paragraphs are appended in
            // message order after whatever DetailDocument already holds.
            var smsDecoder = container.Resolve<ISmsDecoder>();
            var list = smsDecoder.Decode(ixnCnt);

            IList<Paragraph> paragraphs;
            RenderMessages(list, out paragraphs, iwContact);
            foreach (var paragraph in paragraphs)
            {
                this.DetailDocument.Blocks.Add(paragraph);
            }

            var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            var blueBrush = new SolidColorBrush(Color.FromArgb(255, 21, 66, 139));
            var smsTitle = dictionary.Translate(
                "Contacts.ContactDetailView.TitleSms", "String", "SMS", typeof(string)) as string;
            GenericTopHeaderDetailGraphic.Title = smsTitle; 
            DateTime strhistoryDateLocalTime = new DateTime();
            string strhistoryDate = "";
            string strUserInfo = "";
            string strSummary;
            if ((ixnCnt != null) && (ixnCnt.InteractionAttributes != null) && (ixnCnt.InteractionAttributes.StartDate != null))
            {
                var zone = TimeZone.CurrentTimeZone;
                strhistoryDateLocalTime = zone.ToLocalTime(ixnCnt.InteractionAttributes.StartDate.Value);
                strhistoryDate = strhistoryDateLocalTime.ToString();
                // The party name, including the phone number when known, is computed only when a
                // start date exists. Otherwise the summary falls to the no-contact variants.
                strUserInfo = GetSmsUserNickname(iwContact, true, ixnCnt);
            }
            GenericTopHeaderDetailGraphic.Date = strhistoryDate;



            if (ixnCnt != null)
            {
                if (ixnCnt.InteractionAttributes != null)
                {
                    // Media types "sms" and "mms" are page mode. Any other media type reaching
                    // here, such as "smssession", gets the session-mode summary.
                    if ((ixnCnt.InteractionAttributes.MediaTypeId == "sms") ||
                        (ixnCnt.InteractionAttributes.MediaTypeId == "mms"))
                    {
                        {
                            string strIxnTypeTemp = "";
                            // Page mode phrases the summary by direction: from the party for
                            // Inbound, to the party for Outbound, and with the party for any other
                            // type id, which also logs a warning.
                            if (ixnCnt.InteractionAttributes.TypeId.Equals("Inbound"))
                            {
                                const string strSummaryNoDurationInboundCallFormat =
                                    "Contacts.ContactDetailView.SummarySmsPageInboundCallNoDuration";
                                strIxnTypeTemp = dictionary.Translate(
                                    strSummaryNoDurationInboundCallFormat,
                                    "String",
                                    "SMS Page Mode message from {0}.",
                                    typeof(string)) as string;
                            }
                            else if (ixnCnt.InteractionAttributes.TypeId.Equals("Outbound"))
                            {
                                const string strSummaryNoDurationOutboundCallFormat =
                                    "Contacts.ContactDetailView.SummarySmsPageOutboundCallNoDuration";
                                strIxnTypeTemp = dictionary.Translate(
                                    strSummaryNoDurationOutboundCallFormat,
                                    "String",
                                    "SMS Page Mode message to {0}.",
                                    typeof(string)) as string;
                            }
                            else
                            {
                                log.WarnFormat("CreateDetailSms: The type of the interaction is neither Inbound nor Outbound: {0}. Setting generic message.", ixnCnt.InteractionAttributes.TypeId);
                                const string strSummaryNoDurationCallFormat =
                                    "Contacts.ContactDetailView.SummarySmsPageCallNoDuration";
                                strIxnTypeTemp = dictionary.Translate(
                                    strSummaryNoDurationCallFormat,
                                    "String",
                                    "SMS Page Mode message with {0}.",
                                    typeof(string)) as string;
                            }

                            // When no party name is known, the direction-specific text is replaced
                            // by the generic no-contact text.
                            if (string.IsNullOrEmpty(strUserInfo))
                            {
                                log.WarnFormat("CreateDetailSms: No contact information. Setting generic message.", ixnCnt.InteractionAttributes.TypeId);
                                const string strSummaryNoDurationCallFormat =
                                    "Contacts.ContactDetailView.SummarySmsPageCallNoDurationNoContact";
                                strIxnTypeTemp = dictionary.Translate(
                                    strSummaryNoDurationCallFormat,
                                    "String",
                                    "SMS Page Mode message.",
                                    typeof(string)) as string;
                            }

                            // The no-contact texts contain no placeholder, so formatting them with
                            // an empty name leaves them unchanged.
                            strSummary = string.Format(strIxnTypeTemp, strUserInfo);
                        }
                    }
                    else
                    {
                        
                        string strSummaryNoDuration = null;
                        if (!string.IsNullOrEmpty(strUserInfo))
                        {
                            const string strSummaryNoDurationCallFormat =
                                 "Contacts.ContactDetailView.SummarySmsSessionCallNoDuration";
                            strSummaryNoDuration = dictionary.Translate(
                                                                      strSummaryNoDurationCallFormat,
                                                                      "String",
                                                                      "SMS Session Mode exchange with {0}.",
                                                                      typeof(string)) as string;
                        }
                        else
                        {
                            log.WarnFormat("CreateDetailSms: no contact information or phone number. Setting generic message.");
                            const string strSummaryNoDurationCallFormat =
                                "Contacts.ContactDetailView.SummarySmsSessionCallNoDurationNoContact";
                            strSummaryNoDuration = dictionary.Translate(
                                strSummaryNoDurationCallFormat,
                                "String",
                                "SMS Session Mode exchange.",
                                typeof(string)) as string;
                        }

                        strSummary = string.Format(strSummaryNoDuration, strUserInfo);
                    }

                    // The summary is set only when interaction attributes exist. Otherwise the
                    // header summary stays as cleared by CreateDetailDocument.
                    this.GenericTopHeaderDetailGraphic.Summary = strSummary;
                }
            }
        }

        /// <summary>
        /// Handle link events to check url created for push URL
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void link_Click(object sender, RoutedEventArgs e)
        {
            // Both message links and pushed-URL links keep their target text in Tag, and that text
            // is what gets opened.
            var link = sender as Hyperlink;

            if (link != null)
            {
                if (link.Tag != null)
                {
                    DisplayPushUrl(link.Tag.ToString());
                }
            }
        }

        /// <summary>
        /// Open url
        /// </summary>
        /// <param name="url"></param>
        private void DisplayPushUrl(string url)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    Uri.TryCreate("http://" + url, UriKind.Absolute, out uri);
                }

                // Any URI whose scheme is not http or https is refused with an exception, which
                // leads to the alert below instead of being launched.
                if (uri == null || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                {
                    throw new ArgumentException("Only http and https links can be opened.");
                }

                // Process.Start with the absolute URI hands it to the shell, which opens it in the
                // default handler.
                Process.Start(uri.AbsoluteUri);
            }
            catch (Exception exception)
            {
                // A failure is logged with the URL and reported to the user through an AlertEvent
                // in the contact-history section, with the URL as its parameter.
                log.Error("Impossible to check url:'" + url + "', Exception", exception);
                var eventAggregator = this.container.Resolve<IEventAggregator>();
                eventAggregator.GetEvent<AlertEvent>().Publish(
                    new AlertError(ContactAlertSection.ContactHistory)
                    {
                        Id = "Windows.ChatView.ErrorMessageCheckUrl",
                        Target = "Text",
                        Parameters = new object[] { url }
                    });
            }
        }

        /// <summary>
        /// Formats the title.
        /// </summary>
        /// <param name="ixnCnt">The interaction content.</param>
        /// <param name="strTitle">The title.</param>
        /// <returns></returns>
        private string FormatTitle(IWInteractionContent ixnCnt, string strTitle)
        {
            return "";
        }

        /// <summary>
        /// The largest non-zero unit picks the format. One day and 2h3m4s give "1day(s) 2h3m4s",
        /// 2h0m5s gives "2h0m5s", and 45 seconds gives "45s".
        /// </summary>
        private string FormatTimeSpanToString(TimeSpan timeValue)
        {
            var dictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            if (timeValue.Days != 0)
            {
                return
                    string.Format(
                        dictionary.Translate(
                            "Contacts.ContactView.FormatDaysHoursMinutesSecond",
                            "String",
                            "{0}day(s) {1}h{2}m{3}s", typeof(string)) as string, timeValue.Days, timeValue.Hours, timeValue.Minutes, timeValue.Seconds);
            }

            if (timeValue.Hours != 0)
            {
                return
                    string.Format(
                        dictionary.Translate(
                            "Contacts.ContactView.FormatHoursMinutesSecond",
                            "String",
                            "{0}h{1}m{2}s", typeof(string)) as string, timeValue.Hours, timeValue.Minutes, timeValue.Seconds);
            }

            if (timeValue.Minutes != 0)
            {
                return
                    string.Format(
                        dictionary.Translate(
                            "Contacts.ContactView.FormatMinutesSecond",
                            "String",
                            "{0}m{1}s", typeof(string)) as string, timeValue.Minutes, timeValue.Seconds);
            }

            return
                string.Format(dictionary.Translate(
                    "Contacts.ContactView.FormatSecond",
                    "String",
                    "{0}s", typeof(string)) as string, timeValue.Seconds);
        }

        /// <summary>
        /// Only CreateDetailDocument writes it. The view reads it only while ModeHtml is true.
        /// </summary>
        public string TextHtml
        {
            get
            {
                return _TextHtml;
            }
            private set
            {
                _TextHtml = value;
                this.OnPropertyChanged("TextHtml");
            }
        }

        /// <summary>
        /// Holds the body text of the last email shown, even when the HTML form is displayed.
        /// </summary>
        public string PlainText
        {
            get {
                return plainText;
            }
            private set
            {
                plainText = value; this.OnPropertyChanged("PlainText"); 
            }
        }
        

        /// <summary>
        /// The same FlowDocument throughout the view model's lifetime. Chat and SMS rendering, and
        /// every resource lookup, go through it.
        /// </summary>
        public FlowDocument DetailDocument { get; private set; }
        public string LabelState
        {
            get
            {
                // Like the other label properties, it is translated on each read from the current
                // dictionary, and no change notification is raised for it when the culture
                // changes.
                return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.StatusLabel", "Text", "State: ", typeof(string)) as string;
            }
        }
        #region HeaderEmailGraphic

        public string PropertiesNameSubject
        {
            get
            {
                // The subject is passed through the inbound email view's SubjectConverter before
                // being formatted in. An empty string is used when no email header exists.
                return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryEmailSubject", "Name", "Subject: {0}", typeof(string)) as string, new InteractionInboundEmailView.SubjectConverter().Convert(HeaderEmailGraphic != null ? HeaderEmailGraphic.Subject : string.Empty, null, null, null));
            }
        }


        public string LabelFrom
        {
            get
            {
                return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryEmailFrom", "Text", "From: ", typeof(string)) as string;
            }
        }

        public string ToolTipFrom
        {
            get
            {
                // Tooltip and name variants use the same resource key with different targets,
                // "ToolTip" and "Name", each filled with the current sender text.
                return
                    string.Format(
                        LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryEmailFrom",
                                                             "ToolTip", "From: {0}",
                                                             typeof(string)) as string,
                        (HeaderEmailGraphic != null ? HeaderEmailGraphic.From : string.Empty));
            }
        }

        public string PropertiesNameFrom
        {
            get
            {
                return string.Format(
                    LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryEmailFrom",
                                                         "Name", "From: {0}",
                                                         typeof(string)) as string,
                    (HeaderEmailGraphic != null ? HeaderEmailGraphic.From : string.Empty));
            }
        }


        public string PropertiesNameDate
        {
            get
            {
                // The date string set by the email branches goes through the same converter as the
                // subject before formatting.
                return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryEmailDate", "Name", "Date: {0}", typeof(string)) as string, new InteractionInboundEmailView.SubjectConverter().Convert(HeaderEmailGraphic != null ? HeaderEmailGraphic.Date : string.Empty, null, null, null));
            }
        }

        public string LabelTo
        {
            get
            {
                return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryEmailTo", "Text", "To: ", typeof(string)) as string;
            }
        }

        public string PropertiesNameTo
        {
            get
            {
                // Shows the recipient line as built in CreateDetailDocument, which for outbound
                // mail may include the contact's name.
                return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryEmailTo", "Name", "To: {0}", typeof(string)) as string, new InteractionInboundEmailView.SubjectConverter().Convert(HeaderEmailGraphic != null ? HeaderEmailGraphic.To : string.Empty, null, null, null));
            }
        }

        public string LabelCc
        {
            get
            {
                return LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryEmailCc", "Text", "Cc: ", typeof(string)) as string;
            }
        }

        public string PropertiesNameCc
        {
            get
            {
                return string.Format(LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryEmailCc", "Name", "cc: {0}", typeof(string)) as string, new InteractionInboundEmailView.SubjectConverter().Convert(HeaderEmailGraphic != null ? HeaderEmailGraphic.CC : string.Empty, null, null, null));
            }
        }

        public string LabelBcc
        {
            get
            {
                return LanguageDictionary.Current.Translate(
                    "Contacts.ContactDetailView.SummaryEmailBcc", "Text", "Bcc: ", typeof(string)) as string;
            }
        }
        public string PropertiesNameBcc
        {
            get
            {
                // For inbound mail the blind-copy field was set to an empty string, so this shows
                // only the label text.
                return string.Format(LanguageDictionary.Current.Translate(
                    "Contacts.ContactDetailView.SummaryEmailBcc", "Name", "Bcc: {0}", typeof(string)) as string, new InteractionInboundEmailView.SubjectConverter().Convert(HeaderEmailGraphic != null ? HeaderEmailGraphic.BCC : string.Empty, null, null, null));
            }
        }
        #endregion HeaderEmailGraphic

        #region WorkItemSpecificHeaders
        /// <summary>
        /// Returns the content from the last CreateDetailDocument call, which is null when that
        /// call received null.
        /// </summary>
        public Torravan.Desktop.Modules.Contacts.IWInteraction.IIWInteractionContent InteractionContent
        {
            get
            {
                return interactionContent;
            }
        }

        #region MediaType

        public string LabelMediaType
        {
            get
            {
                return LanguageDictionary.Current.Translate(
                    "Contacts.ContactDetailView.SummaryMediaType", "Text", "Media Type:", typeof(string)) as string;
            }
        }

        public string ToolTipMediaType
        {
            get
            {
                // The work-item properties read WorkItemHeaderGraphic at access time. The email,
                // chat and SMS branches leave it null, so these properties then show an empty
                // value.
                return
                    string.Format(
                        LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryMediaType",
                                                             "ToolTip", "From: {0}",
                                                             typeof(string)) as string,
                        (WorkItemHeaderGraphic != null ? WorkItemHeaderGraphic.MediaType : string.Empty));
            }
        }

        public string PropertiesNameMediaType
        {
            get
            {
                return string.Format(
                    LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryMediaType",
                                                         "Name", "From: {0}",
                                                         typeof(string)) as string,
                    (WorkItemHeaderGraphic != null ? WorkItemHeaderGraphic.MediaType : string.Empty));
            }
        }
        #endregion MediaType

        #region InteractionType

        public string LabelInteractionType
        {
            get
            {
                return LanguageDictionary.Current.Translate(
                    "Contacts.ContactDetailView.SummaryInteractionType", "Text", "Interaction Type:", typeof(string)) as string;
            }
        }

        public string ToolTipInteractionType
        {
            get
            {
                return
                    string.Format(
                        LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryInteractionType",
                                                             "ToolTip", "From: {0}",
                                                             typeof(string)) as string,
                        (WorkItemHeaderGraphic != null ? WorkItemHeaderGraphic.InteractionType : string.Empty));
            }
        }

        public string PropertiesNameInteractionType
        {
            get
            {
                return string.Format(
                    LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryInteractionType",
                                                         "Name", "From: {0}",
                                                         typeof(string)) as string,
                    (WorkItemHeaderGraphic != null ? WorkItemHeaderGraphic.InteractionType : string.Empty));
            }
        }
        #endregion InteractionType

        #region LabelInteractionSubType

        public string LabelInteractionSubType
        {
            get
            {
                return LanguageDictionary.Current.Translate(
                    "Contacts.ContactDetailView.SummaryInteractionSubType", "Text", "Interaction Sub-Type:", typeof(string)) as string;
            }
        }

        public string ToolTipInteractionSubType
        {
            get
            {
                return
                    string.Format(
                        LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryInteractionSubType",
                                                             "ToolTip", "From: {0}",
                                                             typeof(string)) as string,
                        (WorkItemHeaderGraphic != null ? WorkItemHeaderGraphic.InteractionSubType : string.Empty));
            }
        }

        public string PropertiesNameInteractionSubType
        {
            get
            {
                return string.Format(
                    LanguageDictionary.Current.Translate("Contacts.ContactDetailView.SummaryInteractionSubType",
                                                         "Name", "From: {0}",
                                                         typeof(string)) as string,
                    (WorkItemHeaderGraphic != null ? WorkItemHeaderGraphic.InteractionSubType : string.Empty));
            }
        }
        #endregion InteractionType

        #endregion WorkItemSpecificHeaders

        #region implements INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. Properties with automatic
        /// setters, such as HeaderEmailGraphic and WorkItemHeaderGraphic, do not go through this
        /// method.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion implements INotifyPropertyChanged

#region Private
        /// <summary>
        /// Gets the agent info.
        /// </summary>
        /// <param name="agentId">The agent id.</param>
        /// <returns></returns>
        private CfgPerson GetAgentInfo(string agentId)
        {
            // Blocking lookup of an enabled person in the logged-in agent's tenant, by employee
            // id. It returns the person only when the IsAgent flag is set and true. Otherwise it
            // returns null, which also happens when the service is disconnected or the query
            // throws.
            log.InfoFormat("GetAgentInfo Begin {0}", agentId);
            var keyPersonInfo = new Dictionary<string, string>();
            var configurationService = container.Resolve<IConfigurationService>();
            var agent = container.Resolve<IAgent>();
            var tenantDBID = agent.Tenant.DBID;
            if (configurationService.IsConnected)
            {
                try
                {
                    var cfgQuery = new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgPersonQuery();
                    cfgQuery.TenantDbid = tenantDBID;
                    cfgQuery.State = CfgObjectState.CFGEnabled;
                    cfgQuery.EmployeeId = agentId;

                    if (log.IsDebugEnabled)
                        log.Debug("Retrieve Begin CfgPerson");

                    var cfgPerson = configurationService.RetrieveObject<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgPerson>(cfgQuery);

                    if (log.IsDebugEnabled)
                        log.Debug("Retrieve End CfgPerson");

                    log.Info("Index Config Server Persons Begin ");

                    if (cfgPerson != null)
                    {
                        // A person found without the agent flag is treated the same as one not
                        // found.
                        if (cfgPerson.IsAgent.GetValueOrDefault() == CfgFlag.CFGTrue && cfgPerson.IsAgent.HasValue)
                            return cfgPerson;
                    }

                    log.Info("Index Config Server Persons End ");

                }
                catch (Exception exception)
                {
                    this.log.Error("GetAgentInfo: Exception", exception);
                }
            }
            else
            {
                log.Warn("GetAgentInfo, the configuration server is not connected");
            }

            log.InfoFormat("GetAgentInfo End {0}", agentId);
            return null;
        }

        /// <summary>
        /// Get interaction queue object using name
        /// </summary>
        /// <param name="queueName"></param>
        /// <returns></returns>
        private CfgScript GetWorkbinInfo(string queueName)
        {
            // Blocking lookup of an enabled interaction-queue script by name in the agent's
            // tenant. It returns null when nothing matches, when the configuration service is
            // disconnected, or when the query throws, with the exception logged.
            log.InfoFormat("GetWorkbinInfo Begin {0}", queueName);
            var keyPersonInfo = new Dictionary<string, string>();
            var configurationService = container.Resolve<IConfigurationService>();
            var agent = container.Resolve<IAgent>();
            var tenantDBID = agent.Tenant.DBID;
            if (configurationService.IsConnected)
            {
                try
                {
                    var cfgQuery = new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgScriptQuery();
                    cfgQuery.ScriptType = CfgScriptType.CFGInteractionQueue;
                    cfgQuery.TenantDbid = tenantDBID;
                    cfgQuery.State = CfgObjectState.CFGEnabled;
                    cfgQuery.Name = queueName;
                    if (log.IsDebugEnabled)
                        log.Debug("RetrieveObject Begin CfgScript(Interaction Queue)");

                    var objQueue = configurationService.RetrieveObject<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgScript>(cfgQuery);

                    if (log.IsDebugEnabled)
                        log.Debug("Retrieve End CfgPerson");

                    log.Info("Index Config Server Persons Begin ");

                    if (objQueue != null)
                    {
                        return objQueue;

                    }

                    log.Info("Index Config Server Persons End ");

                }
                catch (Exception exception)
                {
                    this.log.Error("GetWorkbinInfo: Exception", exception);
                }
            }
            else
            {
                log.Warn("GetWorkbinInfo, the configuration server is not connected");
            }

            log.InfoFormat("GetWorkbinInfo End {0}", queueName);
            return null;
        }
#endregion
    }

}
