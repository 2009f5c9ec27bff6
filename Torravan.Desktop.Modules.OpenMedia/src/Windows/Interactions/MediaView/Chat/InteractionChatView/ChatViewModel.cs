/*
 * Chat view model for one open-media interaction: it turns the interaction's chat events into
 * groups of display messages, sends text, URLs and typing notices through named command chains,
 * and drives the interaction's alarm. Initialize assigns Interaction, whose setter subscribes to
 * the interaction's property, event, user-data and chat-event notifications and replays every
 * transcript already held. New transcripts then arrive through ChatEvents_CollectionChanged.
 * Release undoes the subscriptions and clears the history. PublishTranscript runs every event
 * through ManageTyping, then CreateChatMessage, and appends the non-null results as one group to
 * Messages. Transcript publishing and the join, attempt and reconnect notices take the
 * monitorPublish lock before appending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.PushedUrl;
using Torravan.Desktop.Modules.Windows;
using Torravan.Desktop.Modules.Windows.Event;
using Torravan.Desktop.Modules.Windows.Interactions;
using Torravan.Desktop.Modules.Windows.Views.Common.AttachmentView;
using Torravan.Desktop.Modules.Windows.Views.Common.DragDropManager;
using Torravan.Desktop.Modules.Windows.Views.Common.Editor.HTMLConverter;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using DataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;
using EnterpriseChat = Torravan.Enterprise.Model.Chat;
using IChatMessage = Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView.Message.IChatMessage;
using Visibility = Torravan.Enterprise.Model.ComponentModel.Visibility;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Chat.InteractionChatView
{
    /// <summary>
    /// Display state lives in Messages, the attachment collection in the interaction's ViewData,
    /// and typing, preview and alarm bookkeeping in private fields shared by ManageTyping and
    /// CreateChatMessage.
    /// </summary>
    internal class ChatViewModel : IChatViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Attachments reads and writes its collection through the interaction's ViewData under
        /// this key, not through a field of this class, so whatever else holds that ViewData sees
        /// the same collection.
        /// </summary>
        private const string ViewDataKey_Attachments = "ChatView_Attachments";
        /// <summary>
        /// Compared with a chat message's TreatAs. The supervision room hides all-visibility
        /// messages treated this way. The normal view shows only these among all-visibility
        /// messages. A client message treated this way is relabelled as coming from the System
        /// party.
        /// </summary>
        private const string SYSTEM = "SYSTEM";
        /// <summary>
        /// Fallback pattern used by GetTitle only when HTML parsing throws. The lookbehind requires
        /// an opening title tag, with attributes allowed, and the lookahead the closing tag, so the
        /// match holds only the text between them. Matching ignores case. For "&lt;title
        /// lang=en&gt; Docs &lt;/title&gt;" the match is " Docs ", trimmed to "Docs".
        /// </summary>
        private const string REGEX_TITLE = @"(?<=<title.*>)([\s\S\w]*)(?=</title>)";

        #region Properties

        /// <summary>
        /// Date of the client or other-agent message that armed a deferred alarm while the agent's
        /// own visibility is All. A later re-enter event from the agent's own user that yields a
        /// message starts the alarm with the time elapsed since this date. That re-enter event
        /// always clears the field, message or not.
        /// </summary>
        private DateTime? silentAlarm;
        /// <summary>
        /// Cached session start in local time. Each display date is this value plus the event's
        /// TimeShift in seconds. It stays null until first needed and is reset to null on
        /// reconnection, so the next event reads the start date again.
        /// </summary>
        private DateTime? sessionStartDate;
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IPushedUrlManager pushedUrlManager;
        /// <summary>
        /// Lock object that serializes transcript replay, transcript publishing and the system
        /// notices appended by the status methods.
        /// </summary>
        private readonly object monitorPublish;
        /// <summary>
        /// Tracks the parties currently being invited. It is fed by the IsInvitingParties
        /// collection handler and produces the count and the name list shown in invite notices.
        /// </summary>
        private readonly ManageInviteParties manageInviteParty = new ManageInviteParties();
        /// <summary>
        /// Each element is one group of display messages. A group is either one published
        /// transcript or a single status notice such as join, attempts, reconnect failure or
        /// invite.
        /// </summary>
        private readonly ObservableCollection<IList<IChatMessage>> messagesCollection;
        /// <summary>
        /// User ids currently shown as typing. ManageTyping adds an id on TypingOn and removes it
        /// on TypingOff, a message, a system command, a party leaving or a re-enter. A typing
        /// message is published only when this set changes or the preview text changes.
        /// </summary>
        private readonly HashSet<string> typingParticipants;
        /// <summary>
        /// Kept so Release unsubscribes from the same collection instance that Initialize
        /// subscribed to.
        /// </summary>
        private INotifyCollectionChanged isInvitingPartiesNotifyCollectionChanged;
        /// <summary>
        /// Set only by the two-argument Initialize. When true, incoming messages do not start or
        /// stop the alarm, and the supervision room keeps messages dated before the consult join.
        /// </summary>
        private bool isSourceMouseOver;

        /// <summary>
        /// Preview text of the one customer whose in-progress text is shown, with that customer's
        /// id in noticeUserId. Both are cleared together when that user sends a message, leaves,
        /// re-enters or issues a system command.
        /// </summary>
        private string noticeText;
        private string noticeUserId;

        private IInteractionOpenMedia interactionOpenMedia;
        /// <summary>
        /// Mirrors whether the interaction's MyVisibility equals Visibility.All. It is updated when
        /// Interaction is assigned and again on each MyVisibility change notification.
        /// </summary>
        private bool isMyVisibilityInt;

        private bool isObserver;
        /// <summary>
        /// The four command chains are looked up by name once, in the constructor, and reused by
        /// SendMessage, TypingStarted, TypingStopped and PushUrl.
        /// </summary>
        private IChainOfCommand sendMessageCommand { get; set; }
        private IChainOfCommand typingStartedCommand { get; set; }
        private IChainOfCommand typingStoppedCommand { get; set; }
        private IChainOfCommand pushUrlCommand { get; set; }

        private string pushedUrl;
        private IAutoCompleteProvider urlAutoCompletion;

        /// <summary>
        /// Recomputed by RefreshPossibles from the interaction's online, mark-done and join state.
        /// Send and push availability can differ only in supervision rooms.
        /// </summary>
        private bool itIsPossibleToSendMessage;
        private bool itIsPossibleToPushUrl;
        /// <summary>
        /// Backing values for the attachment quotas, first set from the chat attachment options in
        /// the constructor.
        /// </summary>
        private int sessionNumberOfFilesToAttachRemaining { get; set; }
        private double sessionNumberOfMegaBytesToAttachRemaining { get; set; }
        /// <summary>
        /// Remaining number of files that may still be attached in this session. The setter raises
        /// a change notification only when the value actually differs.
        /// </summary>
        public int SessionNumberOfFilesToAttachRemaining
        {
            get
            {
                return sessionNumberOfFilesToAttachRemaining;
            }
            set
            {
                if (sessionNumberOfFilesToAttachRemaining != value)
                {
                    sessionNumberOfFilesToAttachRemaining = value;
                    OnPropertyChanged("SessionNumberOfFilesToAttachRemaining");
                }
            }
        }
        /// <summary>
        /// Remaining attachment size in megabytes, compared exactly as a double. A change
        /// notification is raised only when the stored value differs.
        /// </summary>
        public double SessionNumberOfMegaBytesToAttachRemaining
        {
            get
            {
                return sessionNumberOfMegaBytesToAttachRemaining;
            }
            set
            {
                if (sessionNumberOfMegaBytesToAttachRemaining != value)
                {
                    sessionNumberOfMegaBytesToAttachRemaining = value;
                    OnPropertyChanged("SessionNumberOfMegaBytesToAttachRemaining");
                }
            }
        }

        #endregion

        /// <summary>
        ///   Initializes a new instance of the <see cref="ChatViewModel" /> class.
        /// </summary>
        public ChatViewModel(ILogger log, IUnityContainer container, ICommandManager commandManager, IPushedUrlManager pushedUrlManager)
        {
            this.container = container;
            // The child logger is used for every later log call, but the proxy warning below still
            // goes through the parent logger passed in.
            this.log = log.CreateChildLogger("ChatViewModel");
            this.log.Debug("ChatViewModel()");

            this.pushedUrlManager = pushedUrlManager;

            // Lock object must exist before Interaction is assigned, because the setter replays
            // transcripts while holding it.
            monitorPublish = new object();
            AmITerminator = false;

            messagesCollection = new ObservableCollection<IList<IChatMessage>>();
            typingParticipants = new HashSet<string>();

            // Missing chain names are not checked here; the chains are invoked later without a
            // null test.
            sendMessageCommand = commandManager.GetChainOfCommandByName(@"InteractionChatSendMessage");
            typingStartedCommand = commandManager.GetChainOfCommandByName(@"InteractionChatTypingStarted");
            typingStoppedCommand = commandManager.GetChainOfCommandByName(@"InteractionChatTypingStopped");
            pushUrlCommand = commandManager.GetChainOfCommandByName(@"InteractionChatPushUrl");

            // Init of attributes drag and drop header area
            AttributDragDropHeaderArea = new AttributesDragDrop();
            // The header area accepts dropped files as copies but never acts as a drag source, and
            // its temporary folder is the user's temp path.
            AttributDragDropHeaderArea.AllowDrag = DragDropEffects.None;
            AttributDragDropHeaderArea.AllowDrop = DragDropEffects.Copy;
            AttributDragDropHeaderArea.ReadOnly = false;
            AttributDragDropHeaderArea.TempFolder = Path.GetTempPath();


            // A proxy for title fetching is built only when an address is configured. With no
            // address the proxy property stays null and GetTitle uses the default request
            // settings.
            string addr = WindowsOptions.Default.WebProxyAddress;

            if (!string.IsNullOrEmpty(addr))
            {
                try
                {
                    // The Uri constructor throws on a malformed address. The catch below logs it
                    // and leaves the proxy null instead of failing construction.
                    Uri uri = new Uri(addr);
                    WebProxy theProxy = new WebProxy();
                    theProxy.Address = uri;

                    string username = WindowsOptions.Default.WebProxyUsername;
                    string password = WindowsOptions.Default.WebProxyPassword;
                    // Credentials are attached when either value is present, so a username with an
                    // empty password, or the reverse, still produces a NetworkCredential.
                    if (!string.IsNullOrEmpty(username) || !string.IsNullOrEmpty(password))
                    {
                        theProxy.Credentials = new NetworkCredential(username, password);
                    }

                    proxy = theProxy;
                }
                catch (Exception ex)
                {
                    log.Warn("The proxy parameters are not available", ex);
                    proxy = null;
                }
            }
            // Both quotas start at the configured maximums. Going through the properties raises
            // change notifications even during construction.
            SessionNumberOfMegaBytesToAttachRemaining = OpenMediaOptions.Default.ChatMaxAttachmentsSize;
            SessionNumberOfFilesToAttachRemaining = OpenMediaOptions.Default.ChatMaxAttachmentsNumber;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [am i terminator].
        /// </summary>
        /// <value><c>true</c> if [am i terminator]; otherwise, <c>false</c>.</value>
        public bool AmITerminator { get; set; }

        /// <summary>
        ///   The interaction attached to this chat view
        /// </summary>
        /// <value>The interaction.</value>
        public IInteractionOpenMedia Interaction
        {
            get { return interactionOpenMedia; }
            set
            {
                // The setter acts only when a different instance is assigned. Assigning the same
                // interaction again neither resubscribes nor replays transcripts.
                if (!ReferenceEquals(interactionOpenMedia, value))
                {
                    interactionOpenMedia = value;
                    // A consult interaction turns this view into a supervision room. This is the
                    // only place the flag is set, so it stays true once set. It changes visibility
                    // filtering, typing display, URL pushing and alarm handling.
                    if (interactionOpenMedia is IInteractionChatConsult)
                    {
                        IsSupervisionRoom = true;
                    }
                    if (InteractionChatCommon != null)
                    {
                        // Initial value of IsMyVisibilityInt. Later MyVisibility changes are
                        // handled in interactionOpenMedia_PropertyChanged.
                        if (InteractionChatCommon.MyVisibility == Visibility.All)
                        {
                            IsMyVisibilityInt = true;
                        }
                        else
                        {
                            IsMyVisibilityInt = false;
                        }
                    }
                    if (Interaction != null)
                    {
                        // Goes through the IsObserver setter, so the notepad actions are published
                        // here when the user data holds a contact interaction id and the observer
                        // state changes.
                        IsObserver = Interaction.IsObserver;
                    }

                    if (InteractionChat != null)
                    {
                        // A reconnection clears the cached session start date and raises
                        // ResetMessageEvent, so dates of republished events are computed from the
                        // start date read again.
                        InteractionChat.ReconnectedEvent += InteractionChat_ResetMessageEvent;
                    }

                    OnPropertyChanged("Interaction");
                    // PropertiesNameInteractionType depends on Interaction's media name, so its
                    // binding must be refreshed with Interaction.
                    OnPropertyChanged("PropertiesNameInteractionType");

                    if (interactionOpenMedia != null)
                    {
                        // PropertyChanged drives visibility, attempts, observer and join-status
                        // handling. InteractionEvent refreshes the send and push flags. UserData
                        // changes make a newly added notepad read-only for observers. ChatEvents
                        // additions publish new transcripts. The ChatEvents subscription requires
                        // the interaction to implement IInteractionChatCommon.
                        interactionOpenMedia.PropertyChanged += interactionOpenMedia_PropertyChanged;
                        interactionOpenMedia.InteractionEvent += interactionChat_InteractionEvent;
                        ((INotifyCollectionChanged)interactionOpenMedia.UserData).CollectionChanged += UserData_CollectionChanged;

                        (interactionOpenMedia as IInteractionChatCommon).ChatEvents.CollectionChanged += ChatEvents_CollectionChanged;

                        try
                        {
                            try
                            {
                                // Entering inside the try pairs every Enter with the Exit in
                                // finally. Holding the lock keeps ChatEvents_CollectionChanged
                                // from appending while the existing transcripts are replayed.
                                // ToList replays a snapshot, so additions during the replay do not
                                // disturb the loop.
                                Monitor.Enter(monitorPublish);
                                IList<ICollection<IChatEvent>> transcripts = (interactionOpenMedia
                                                                              as IInteractionChatCommon).ChatEvents.
                                    ToList();
                                foreach (ICollection<IChatEvent> transcript in transcripts)
                                {
                                    log.Debug("SetInteraction");
                                    // Every transcript already held by the interaction is
                                    // published in order. Each becomes one message group, unless
                                    // no event in it produces a display message.
                                    PublishTranscript(transcript);
                                }
                            }
                            finally
                            {
                                Monitor.Exit(monitorPublish);
                            }
                        }
                        catch (SynchronizationLockException ex)
                        {
                            // Monitor.Exit throws this exception when the current thread does not
                            // hold the lock. It is logged instead of being propagated out of the
                            // property setter.
                            log.Error("A SynchronizationLockException occurred ,Exception:", ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the interaction chat common.
        /// </summary>
        /// <value>The interaction chat common.</value>
        private IInteractionChatCommon InteractionChatCommon { get { return Interaction as IInteractionChatCommon; } }
        /// <summary>
        /// Gets the interaction chat.
        /// </summary>
        /// <value>The interaction chat.</value>
        private IInteractionChat InteractionChat { get { return Interaction as IInteractionChat; } }

        


        /// <summary>
        /// Gets a value indicating whether this instance is supervision room.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supervision room; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupervisionRoom { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is my visibility int.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is my visibility int; otherwise, <c>false</c>.
        /// </value>
        public bool IsMyVisibilityInt
        {
            // Raises a change notification only on an actual change, so repeated visibility
            // notifications with the same value are silent.
            get { return isMyVisibilityInt; }
            private set
            {
                if (value != isMyVisibilityInt)
                {
                    isMyVisibilityInt = value;
                    OnPropertyChanged("IsMyVisibilityInt");
                }
            }
        }

        public string PushedUrl
        {
            get
            {
                // Holds the URL text being typed or the one last completed. It is written by
                // UrlPushedAutoCompleteProvider.
                return pushedUrl;
            }
            set
            {
                if (value != pushedUrl)
                {
                    pushedUrl = value;
                    OnPropertyChanged("PushedUrl");
                }
            }
        }
        public IAutoCompleteProvider UrlAutoCompletion
        {
            // Created on a background thread by Initialize outside supervision rooms, and set back
            // to null by Release.
            get { return urlAutoCompletion; }
            private set
            {
                if (!ReferenceEquals(urlAutoCompletion, value))
                {
                    urlAutoCompletion = value;
                    OnPropertyChanged("UrlAutoCompletion");
                }
            }
        }

        /// <summary>
        ///   Get the message history of this chat
        /// </summary>
        /// <value>The messages.</value>
        public ObservableCollection<IList<IChatMessage>> Messages
        {
            // The collection instance never changes. Release clears it instead of replacing it, so
            // bindings stay attached.
            get { return messagesCollection; }
        }

        /// <summary>
        ///   Send a message on the chat, this method is asynchronous and will return immediately 
        ///   if successfully queued in the asynchronous processing, the message parameter will be sent
        ///   async. The caller should not assume (or be aware) in what thread this will be invoked in, and
        ///   should implement any required synchronization if needed.
        /// </summary>
        ///<param name="message">Message to be sent.</param>
        public bool SendMessage(string message)
        {
            // If there is a pending alarm then stop it.
            StopAlarm();

            // The same dictionary is handed to the command chain and then read back in the
            // callback. A chain step signals failure by adding the "IsSendMessageFailed" key.
            IDictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("CommandParameter", Interaction);
            parameters.Add("CaseId", Interaction.CaseId);
            parameters.Add("Message", message);
            parameters.Add("ContentType", @"text/plain");
            // In a supervision room the message is sent with the Visibility value "int". Outside
            // one, no Visibility entry is added.
            if (IsSupervisionRoom)
            {
                parameters.Add("Visibility", @"int");
            }

            // The callback can run on any thread. It marshals the result to the UI dispatcher
            // synchronously, and without a current Application no PublishedMessageEvent is raised
            // at all.
            Action completedCallback =
                delegate
                {
                    bool success = !parameters.ContainsKey("IsSendMessageFailed");

                    if (Application.Current != null)
                    {
                        Application.Current.Dispatcher.Invoke(() => OnMessageNoficationHandler(success));
                    }
                };
            Utils.ExecuteAsynchronousCommand(sendMessageCommand, parameters, null, completedCallback);
            // True only means the command was handed to asynchronous execution; success or failure
            // arrives later through PublishedMessageEvent.
            return true;
        }

        /// <summary>
        /// Push an url.
        /// </summary>
        /// <param name="url">The url.</param>
        public void PushUrl(string url)
        {
            // If there is a pending alarm then stop it.
            StopAlarm();

            // Unlike SendMessage, no failure flag is read back, so PublishedURLEvent carries no
            // success status.
            IDictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("CommandParameter", Interaction);
            parameters.Add("Url", url);

            Action completedCallback = delegate
                                           {
                                               if (Application.Current != null)
                                               {
                                                   Application.Current.Dispatcher.Invoke(
                                                       () => OnURLSentHandler());
                                               }
                                           };

            Utils.ExecuteAsynchronousCommand(pushUrlCommand, parameters, null, completedCallback);
        }

        /// <summary>
        ///   Use this method to inform others the agent is currently typing
        /// </summary>
        public void TypingStarted()
        {
            // Typing notices are sent only when the chat typing option is enabled. Supervision
            // rooms send them with the "int" visibility, like SendMessage.
            if (OpenMediaOptions.Default.ChatTypingIsEnabled)
            {
                IDictionary<string, object> parameters = null;

                parameters = new Dictionary<string, object>();
                parameters.Add("CommandParameter", Interaction);
                if (IsSupervisionRoom)
                {
                    parameters.Add("Visibility", @"int");
                }
                // Fire-and-forget: EndExecute is called from the completion callback so the
                // asynchronous call is completed, and its result is not used.
                typingStartedCommand.BeginExecute(parameters, ar => typingStartedCommand.EndExecute(ar), null);
            }
        }

        /// <summary>
        ///   Use this method to inform others the agent stopped typing
        /// </summary>
        public void TypingStopped()
        {
            // Also skipped when the interaction is idle, so no stop notice is sent for an idle
            // interaction.
            if (OpenMediaOptions.Default.ChatTypingIsEnabled && !Interaction.IsIdle)
            {
                IDictionary<string, object> parameters = null;

                parameters = new Dictionary<string, object>();
                parameters.Add("CommandParameter", Interaction);
                if (IsSupervisionRoom)
                {
                    parameters.Add("Visibility", @"int");
                }
                typingStoppedCommand.BeginExecute(parameters, ar => typingStoppedCommand.EndExecute(ar), null);
            }
        }

        /// <summary>
        /// Initializes the specified interaction open media.
        /// </summary>
        /// <param name="interactionOpenMedia">The interaction open media.</param>
        /// <param name="isSourceMouseOver">if set to <c>true</c> the use of new text chat window.</param>
        public void Initialize(IInteractionOpenMedia interactionOpenMedia, bool isSourceMouseOver)
        {
            // Must be stored before the Interaction assignment, because the transcript replay in
            // the setter calls CreateChatMessage, which reads this flag for alarm handling and
            // supervision-room filtering.
            this.isSourceMouseOver = isSourceMouseOver;
            Initialize(interactionOpenMedia);
        }

        /// <summary>
        /// Initializes the specified interaction open media.
        /// </summary>
        /// <param name="interactionOpenMedia">The interaction open media.</param>
        public void Initialize(IInteractionOpenMedia interactionOpenMedia)
        {
            // Assigning Interaction subscribes to the interaction's events and replays its
            // existing transcripts before the checks below run.
            Interaction = interactionOpenMedia;
            if (!IsSupervisionRoom)
            {
                // The provider is built off the caller's thread. Its constructor re-posts loading
                // to the UI dispatcher when needed, and the URL history then loads on a
                // low-priority background thread.
                Thread th = new Thread(InitPushedUrlAutoCompleteProvider);
                th.Start();
            }
            if (InteractionChat != null)
            {
                // Invite notices are tracked only when the inviting-parties collection exists and
                // raises change notifications.
                if (InteractionChat.IsInvitingParties != null)
                {
                    isInvitingPartiesNotifyCollectionChanged = (InteractionChat.IsInvitingParties as INotifyCollectionChanged);
                    if (isInvitingPartiesNotifyCollectionChanged != null)
                    {
                        isInvitingPartiesNotifyCollectionChanged.CollectionChanged += isInvitingPartiesNotifyCollectionChanged_CollectionChanged;
                    }
                }
                // A chat never opened gets a "Join" attempts-in-progress notice. Otherwise the
                // current join status is shown, and UpdateStatusActionJoin appends nothing for
                // states other than in progress, error and success.
                if (!InteractionChat.IsOpenedOneTime)
                {
                    UpdateIsOpenedOneTime();
                }
                else
                {
                    UpdateStatusActionJoin();
                }

                // Each failed reconnection appends a system notice. Release removes this
                // subscription.
                InteractionChat.FailedReconnectEvent += InteractionChat_FailedReconnectEvent;

            }
        }
        /// <summary>
        /// Releases this instance.
        /// </summary>
        public void Release()
        {
            // Handlers are detached from the same instances they were attached to; the interaction
            // reference itself is kept.
            if (isInvitingPartiesNotifyCollectionChanged != null)
            {
                isInvitingPartiesNotifyCollectionChanged.CollectionChanged -= isInvitingPartiesNotifyCollectionChanged_CollectionChanged;
            }
            if (Interaction != null)
            {
                if (InteractionChat != null)
                {
                    InteractionChat.FailedReconnectEvent -= InteractionChat_FailedReconnectEvent;
                }
                // Detaches the handlers the Interaction setter attached. The cast of UserData
                // mirrors the one in the setter.
                interactionOpenMedia.PropertyChanged -= interactionOpenMedia_PropertyChanged;
                Interaction.InteractionEvent -= interactionChat_InteractionEvent;
                ((INotifyCollectionChanged)Interaction.UserData).CollectionChanged -= UserData_CollectionChanged;
                if (interactionOpenMedia is IInteractionChatCommon)
                {
                    (interactionOpenMedia as IInteractionChatCommon).ChatEvents.CollectionChanged
                        -= ChatEvents_CollectionChanged;
                }
                else
                {
                    // Logged as a warning instead of thrown, so Release still finishes the
                    // remaining clean-up for an interaction without chat events.
                    log.WarnFormat("Could not release handler ChatEvents_CollectionChanged - interactionOpenMedia is not a IInteractionChatCommon: {0}", interactionOpenMedia);
                }

            }

            if (InteractionChat != null)
            {
                InteractionChat.ReconnectedEvent -= InteractionChat_ResetMessageEvent;
            }

            // Pushed URLs are saved only outside supervision rooms, matching Initialize, which
            // creates the URL provider only there.
            if (!IsSupervisionRoom)
            {
                pushedUrlManager.SavePushedUrls();
            }
            UrlAutoCompletion = null;

            // Clearing instead of replacing keeps views bound to Messages attached while dropping
            // the history.
            messagesCollection.Clear();
        }
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        public string GetTitle(string url)
        {
            // The Unknown party type means the fetched title is never recorded in the pushed URL
            // history.
            return GetTitle(url, ChatMessagePartyType.Unknown);
        }
        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns></returns>
        public string GetTitle(string url, ChatMessagePartyType chatMessagePartyType)
        {
            // Declared outside the try so the finally block can close the response on every path
            // after the request was made.
            WebResponse response = null;
            try
            {
                // A title already known to the pushed URL manager is returned without any network
                // access. A null or empty title falls through to fetching the page.
                string title = pushedUrlManager.GetTitle(url);
                if (!String.IsNullOrEmpty(title))
                {
                    return title;
                }
                title = "";
                string pageSource = "";
                // WebRequest.Create throws for a scheme it cannot handle. The outer catch turns
                // that into an empty title and, for agent pushes, an entry recorded with no title.
                WebRequest request = WebRequest.Create(url);
                if (proxy != null)
                {
                    request.Proxy = proxy;
                }
                response = request.GetResponse();
                // The cast assumes an HTTP response; any exception here ends in the outer catch. A
                // status other than OK leaves the page source empty and the title "".
                if (((HttpWebResponse)response).StatusCode == HttpStatusCode.OK)
                {
                    Stream dataStream = response.GetResponseStream();
                    StreamReader sreader = new StreamReader(dataStream);
                    pageSource = sreader.ReadToEnd();
                    sreader.Close();
                }
                if (!String.IsNullOrEmpty(pageSource))
                {
                    try
                    {
                        // The first title element's trimmed inner text is used. If parsing throws,
                        // the regex fallback is tried on the raw page source.
                        var doc = HtmlParser.ParseHtml(pageSource);
                        if (doc != null)
                        {
                            var titles = doc.GetElementsByTagName("title");
                            if (titles != null && titles.Count > 0)
                            {
                                var xmlTitle = titles.Item(0);
                                if (!String.IsNullOrEmpty(xmlTitle.InnerText))
                                {
                                    title = xmlTitle.InnerText.Trim();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (log.IsWarnEnabled)
                        {
                            log.WarnFormat("Use the fallback method to retrieve the title of '{0}'\nCause:{1}", url, ex.Message);
                        }
                        Regex regexTitle = new Regex(REGEX_TITLE, RegexOptions.IgnoreCase);
                        if (regexTitle.IsMatch(pageSource))
                        {
                            title = regexTitle.Match(pageSource).Value.Trim();
                        }
                    }
                }
                // Only URLs pushed by the agent are recorded, with the fetched title or "" when
                // none was found, so later calls for the same URL can use the cached title.
                if (chatMessagePartyType == ChatMessagePartyType.Agent)
                {
                    pushedUrlManager.AddPushedUrl(url, title);
                }

                return title;
            }
            catch (Exception ex)
            {
                if (log.IsWarnEnabled)
                {
                    log.Warn("Impossible to get the title of url '" + url + "'", ex);
                }
                // A failed fetch is still recorded for agent pushes, with an empty title. A later
                // call for the same URL then finds no cached title and tries the network again.
                if (chatMessagePartyType == ChatMessagePartyType.Agent)
                {
                    pushedUrlManager.AddPushedUrl(url, "");
                }
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            // Reached only after an exception, so a failed fetch always yields an empty string,
            // never null.
            return "";
        }
        /// <summary>
        /// Gets a value indicating whether [it is possible to send message].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [it is possible to send message]; otherwise, <c>false</c>.
        /// </value>
        public bool ItIsPossibleToSendMessage
        {
            get
            {
                // Bound by the view to enable sending. RefreshPossibles is its only writer.
                return itIsPossibleToSendMessage;
            }
            private set
            {
                if (value != itIsPossibleToSendMessage)
                {
                    itIsPossibleToSendMessage = value;
                    OnPropertyChanged("ItIsPossibleToSendMessage");
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether [it is possible to push URL].
        /// </summary>
        public bool ItIsPossibleToPushUrl
        {
            get
            {
                // Always false in a supervision room, and otherwise equal to the send flag.
                return itIsPossibleToPushUrl;
            }
            private set
            {
                if (value != itIsPossibleToPushUrl)
                {
                    itIsPossibleToPushUrl = value;
                    OnPropertyChanged("ItIsPossibleToPushUrl");
                }
            }
        }

        /// <summary>
        /// Gets the name of the properties name interaction type.
        /// </summary>
        /// <value>The name of the properties name interaction type.</value>
        public string PropertiesNameInteractionType
        {
            get
            {
                // "?" stands in when there is no interaction or media. With the default text and a
                // media named "chat" the result is "Interaction: chat".
                var name = "?";
                if (Interaction != null)
                {
                    if (Interaction.Media != null)
                    {
                        name = Interaction.Media.Name;
                    }
                }
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.BundleViewParty.InteractionType", "Name", "Interaction: {0}", typeof(string)), name);
            }
        }

        /// <summary>
        /// Occurs when [reset message event].
        /// </summary>
        public event EventHandler<EventArgs> ResetMessageEvent;

        /// <summary>
        /// Occurs when [published message event].
        /// </summary>
        public event EventHandler<EventPublishedMessageArgs> PublishedMessageEvent;

        /// <summary>
        /// Occurs when [published URL event].
        /// </summary>
        public event EventHandler<EventPublishedURLArgs> PublishedURLEvent;

        /// <summary>
        /// Called when [message noficication handler].
        /// </summary>
        private void OnMessageNoficationHandler(bool success)
        {
            // Runs on the UI thread, because SendMessage's completion callback invokes it through
            // the dispatcher.
            if (PublishedMessageEvent != null)
            {
                EventPublishedMessageArgs e = new EventPublishedMessageArgs();
                e.IsSuccess = success;
                PublishedMessageEvent(this, e);
            }
        }

        /// <summary>
        /// Called when [URL sent handler].
        /// </summary>
        private void OnURLSentHandler()
        {
            // Raised on the UI thread after a URL push completes. The event arguments carry no
            // result.
            if (PublishedURLEvent != null)
            {
                EventPublishedURLArgs e = new EventPublishedURLArgs();
                PublishedURLEvent(this, e);
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Stops the alarm.
        /// </summary>
        private void StopAlarm()
        {
            // If there is a silent alarm then stop it.
            Interaction.Alarm.Stop();

            // Keep the current state for when interactions containers move between scope.
            if (Interaction.ViewData != null
                && Interaction.ViewData.ContainsKey("ChatView_AlarmInProgress"))
            {
                // An alarm flag is overwritten only when ViewData already holds the key; it is
                // never created here. StopAlarm then publishes a StopAlarm action to the container
                // view with the interaction id, so the container's alarm display closes too. All
                // three steps require a non-null Interaction.
                Interaction.ViewData["ChatView_AlarmInProgress"] = Boolean.FalseString;
            }

            // Close the Alarm in the interaction container
            (container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>()).Publish(new GenericEvent() { SourceId = null, Target = "ContainerView", TargetId = null, Context = Interaction.InteractionId, Action = new GenericAction[] { new GenericAction() { Action = "StopAlarm", Parameters = new object[] { new Dictionary<string, object>() { { "InteractionId", Interaction.InteractionId } } } } } });
        }

        /// <summary>
        /// Gets a value indicating whether this instance is observer.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is observer; otherwise, <c>false</c>.
        /// </value>
        private bool IsObserver
        {
            get { return isObserver; }
            set
            {
                if (value != isObserver)
                {
                    // Notepad actions are published only when the user data holds a contact
                    // interaction id, but the field below is updated either way.
                    if (Interaction.UserData.ContainsKey("Contact.InteractionUCSId"))
                    {
                        if (!value)
                        {
                            // Leaving observer mode makes the notepad writable and reloads it.
                            // Entering observer mode, in the branch below, makes it read-only.
                            if (isObserver)
                            {
                                var idInteraction = Interaction.UserData["Contact.InteractionUCSId"] as string;
                                List<GenericAction> actions = new List<GenericAction>();
                                actions.Add(new GenericAction() { Action = "NotePadWriteRead" });
                                actions.Add(new GenericAction() { Action = "NotePadReload" });

                                (container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>()).Publish(new GenericEvent() { SourceId = null, Target = "ContainerView", TargetId = idInteraction, Action = actions.ToArray() });
                            }
                        }
                        else
                        {
                            var idInteraction = Interaction.UserData["Contact.InteractionUCSId"] as string;
                            List<GenericAction> actions = new List<GenericAction>();

                            actions.Add(new GenericAction() { Action = "NotePadRead" });
                            (container.Resolve<IEventAggregator>().GetEvent<GenericViewEvent>()).Publish(new GenericEvent() { SourceId = null, Target = "ContainerView", TargetId = idInteraction, Action = actions.ToArray() });
                        }
                    }
                    // Assigned after publishing, so the nested check above still sees the previous
                    // value.
                    isObserver = value;
                }
            }
        }

        /// <summary>
        /// Refreshes the possibles.
        /// </summary>
        private void RefreshPossibles()
        {
            // Chat-specific blocking states win. While reconnection attempts run, the chat was
            // never opened, or a join is in progress or required, both flags are false.
            if (InteractionChat != null)
            {
                if (InteractionChat.IsInProgressAttemps
                    || !InteractionChat.IsOpenedOneTime
                    || InteractionChat.StatusActionJoin == StateActionJoin.InProgress
                    || InteractionChat.StatusActionJoin == StateActionJoin.IsRequired)
                {
                    this.ItIsPossibleToSendMessage = false;
                    this.ItIsPossibleToPushUrl = false;
                    return;
                }
            }

            // Sending needs the interaction online and not yet markable as done. For example,
            // online with mark-done not possible and join succeeded gives send true, and push true
            // except in a supervision room.
            this.ItIsPossibleToSendMessage = !Interaction.IsItPossibleToMarkDone && Interaction.IsOnline;

            if (IsSupervisionRoom)
            {
                this.ItIsPossibleToPushUrl = false;
            }
            else
            {
                this.ItIsPossibleToPushUrl = !Interaction.IsItPossibleToMarkDone && Interaction.IsOnline;
            }
        }

        /// <summary>
        /// Updates the is opened one time.
        /// </summary>
        private void UpdateIsOpenedOneTime()
        {
            // Only the common chat contract is needed, since the notice shows just the "Join"
            // attempts state.
            if (InteractionChatCommon != null)
            {
                try
                {
                    Monitor.Enter(monitorPublish);

                    // Notices are built from container-resolved message and party objects with
                    // party type System, so the view renders them as system rows instead of chat
                    // text.
                    IChatMessage message = container.Resolve<IChatMessage>();
                    IChatMessageParty party = container.Resolve<IChatMessageParty>();
                    party.PartyType = ChatMessagePartyType.System;
                    message.Party = party;
                    message.Content = "Join";
                    message.Type = ChatMessageType.AttempsInProgress;

                    IList<IChatMessage> messages = new List<IChatMessage>();
                    messages.Add(message);

                    // Each notice is its own single-item group in Messages.
                    Messages.Add(messages);
                }
                finally
                {
                    Monitor.Exit(monitorPublish);
                }
            }
        }

        /// <summary>
        /// Interactions the chat_ failed reconnect event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void InteractionChat_FailedReconnectEvent(object sender, EventArgs e)
        {
            try
            {
                // Subscribed only for IInteractionChat interactions in Initialize, so no null
                // check on the chat contract is done here.
                Monitor.Enter(monitorPublish);

                IChatMessage message = container.Resolve<IChatMessage>();
                IChatMessageParty party = container.Resolve<IChatMessageParty>();
                party.PartyType = ChatMessagePartyType.System;
                message.Party = party;
                message.Content = "FailedReconnect";
                message.Type = ChatMessageType.FailedReconnect;

                IList<IChatMessage> messages = new List<IChatMessage>();
                messages.Add(message);

                Messages.Add(messages);
            }
            finally
            {
                Monitor.Exit(monitorPublish);
            }
        }
        /// <summary>
        /// Updates the attemps.
        /// </summary>
        private void UpdateAttemps()
        {
            // Fired when IsInProgressAttemps changes. Opened and in progress gives "Attemps" with
            // AttempsInProgress. Opened and finished gives "Attemps" with ResetAttemps. Never
            // opened uses the "Join" content with the same type rule.
            if (InteractionChatCommon != null)
            {
                try
                {
                    Monitor.Enter(monitorPublish);

                    IChatMessage message = container.Resolve<IChatMessage>();
                    IChatMessageParty party = container.Resolve<IChatMessageParty>();
                    party.PartyType = ChatMessagePartyType.System;
                    message.Party = party;
                    if (InteractionChatCommon.IsOpenedOneTime)
                    {
                        message.Content = "Attemps";
                    }
                    else
                    {
                        message.Content = "Join";
                    }
                    if (InteractionChatCommon.IsInProgressAttemps)
                    {
                        message.Type = ChatMessageType.AttempsInProgress;
                    }
                    else
                    {
                        message.Type = ChatMessageType.ResetAttemps;
                    }

                    IList<IChatMessage> messages = new List<IChatMessage>();
                    messages.Add(message);

                    Messages.Add(messages);
                }
                finally
                {
                    Monitor.Exit(monitorPublish);
                }
            }
        }

        /// <summary>
        /// Updates the status action join.
        /// </summary>
        private void UpdateStatusActionJoin()
        {
            if (InteractionChat != null)
            {
                try
                {
                    Monitor.Enter(monitorPublish);

                    // Only in progress, error and success produce a notice. Any other join state
                    // appends nothing.
                    if (InteractionChat.StatusActionJoin == StateActionJoin.InProgress
                        || InteractionChat.StatusActionJoin == StateActionJoin.Error
                        || InteractionChat.StatusActionJoin == StateActionJoin.Succes)
                    {
                        IChatMessage message = container.Resolve<IChatMessage>();
                        IChatMessageParty party = container.Resolve<IChatMessageParty>();
                        party.PartyType = ChatMessagePartyType.System;
                        message.Party = party;
                        message.Content = "Join";
                        // In progress gives JoinInProgress. Error and success both give ResetJoin,
                        // which ends the in-progress display.
                        if (InteractionChat.StatusActionJoin == StateActionJoin.InProgress)
                        {
                            message.Type = ChatMessageType.JoinInProgress;
                        }
                        if (InteractionChat.StatusActionJoin == StateActionJoin.Error
                        || InteractionChat.StatusActionJoin == StateActionJoin.Succes)
                        {
                            message.Type = ChatMessageType.ResetJoin;
                        }

                        IList<IChatMessage> messages = new List<IChatMessage>();
                        messages.Add(message);

                        Messages.Add(messages);
                    }
                }
                finally
                {
                    Monitor.Exit(monitorPublish);
                }
            }
        }

        /// <summary>
        /// Handles the InteractionEvent event of the interactionChat control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="InteractionEventArgs"/> instance containing the event data.</param>
        private void interactionChat_InteractionEvent(object sender, InteractionEventArgs e)
        {
            // Any interaction event can change the online or mark-done state, so the send and push
            // flags are recomputed.
            RefreshPossibles();
        }

        /// <summary>
        /// Chats the events_ collection changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void ChatEvents_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are published. Removals, replacements and resets of the chat events
            // are ignored here.
            if (NotifyCollectionChangedAction.Add.Equals(e.Action))
            {
                try
                {
                    try
                    {
                        log.Debug("ChatEvents_CollectionChanged");
                        Monitor.Enter(monitorPublish);
                        // Each new item is expected to be a whole transcript, a collection of chat
                        // events, and is published as its own group.
                        foreach (ICollection<IChatEvent> transcript in e.NewItems)
                        {
                            PublishTranscript(transcript);
                        }
                    }
                    finally
                    {
                        Monitor.Exit(monitorPublish);
                    }
                }
                catch (SynchronizationLockException ex)
                {
                    log.Error("A SynchronizationLockException occurred ,Exception:", ex);
                }
            }
        }

        /// <summary>
        /// Interactions the chat_ reset message event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void InteractionChat_ResetMessageEvent(object sender, EventArgs e)
        {
            sessionStartDate = null;
            OnResetMessageEvent();
        }

        /// <summary>
        /// Called when [reset message event].
        /// </summary>
        private void OnResetMessageEvent()
        {
            if (ResetMessageEvent != null)
            {
                ResetMessageEvent(this, null);
            }
        }

        /// <summary>
        /// Single entry point from chat events to the message history. It builds one group from the
        /// transcript, and an empty result adds nothing to Messages.
        /// </summary>
        private void PublishTranscript(ICollection<IChatEvent> transcript)
        {
            IList<IChatMessage> messages = new List<IChatMessage>();

            log.Debug("PublishTranscript...");

            // Tells CreateChatMessage whether the last relevant speaker was the customer, so a
            // client message received before the agent joined can still start the alarm.
            bool waitingAgentResponse = false;
            // A single-event transcript skips the scan and leaves the flag false.
            if (transcript.Count > 1)
            {
                // The scan goes backwards and stops at the first customer or agent message, or the
                // first agent system command. For events [agent message, customer message, typing
                // notice], the typing notice is skipped and the customer message sets the flag
                // true.
                IChatEvent[] events = transcript.ToArray();

                // reverse iteration because we are only looking for 
                // the most recent event concerning messages or participants count
                for (int i = events.Length - 1; i >= 0; i--)
                {
                    IChatEvent chatEvent = events[i];

                    if (chatEvent is EnterpriseChat.IChatMessage)
                    {
                        // Parties that cannot be resolved, and parties of other types, are skipped
                        // so the scan keeps looking further back.
                        IChatParty chatParty = InteractionChatCommon.GetChatParty(chatEvent.UserId);
                        if (chatParty == null)
                        {
                            continue; // can happen if chatParty is a System "chatbot"
                        }
                        if (chatParty.InteractionPartyType == InteractionPartyType.Customer)
                        {
                            waitingAgentResponse = true;
                            break;
                        }
                        if (chatParty.InteractionPartyType == InteractionPartyType.Agent)
                        {
                            waitingAgentResponse = false;
                            break;
                        }
                    }
                    else if (chatEvent is INoticeInfo)
                    {
                        INoticeInfo noticeIno = chatEvent as INoticeInfo;
                        if (noticeIno.Type == NoticeType.SystemCommand)
                        {
                            // A system command such as a pushed URL from an agent counts as an
                            // agent answer and ends the wait.
                            IChatParty chatParty = InteractionChatCommon.GetChatParty(chatEvent.UserId);
                            if (chatParty != null
                                && chatParty.InteractionPartyType == InteractionPartyType.Agent)
                            {
                                waitingAgentResponse = false;
                                break;
                            }
                        }
                    }
                }
            }

            // Each event can add two entries, a typing-state update first and then the event's own
            // display message. The order matches the events in the transcript.
            foreach (IChatEvent chatEvent in transcript)
            {
                 IChatMessage typing = ManageTyping(chatEvent);
                 if (typing != null)
                 {
                     messages.Add(typing);
                 }
                 IChatMessage message = CreateChatMessage(chatEvent, waitingAgentResponse);
                 if (message != null)
                {
                    messages.Add(message);
                }
            }

            if (messages.Count > 0)
            {
                Messages.Add(messages);
            }
        }

        /// <summary>
        /// Manages the typing.
        /// </summary>
        /// <param name="chatEvent">The chat event.</param>
        /// <returns></returns>
        private IChatMessage ManageTyping(IChatEvent chatEvent)
        {
            // Builds the typing-indicator message for an event, or null when nothing visible
            // changed. It is called for every event before CreateChatMessage and keeps
            // typingParticipants, noticeText and noticeUserId in step.
            bool needPublish = false;

            // Events from this agent's own user id never change the typing display.
            if (chatEvent.UserId == InteractionChatCommon.MyUserId)
            {
                return null; // don't display typing event for ourselves
            }
            if (IsSupervisionRoom)
            {
                // Visibility filtering is the reverse of the normal view. The supervision room
                // reacts only to all-visibility events and re-enter events, while the normal view
                // ignores all-visibility events.
                if (chatEvent.Visibility != Visibility.All
                    && !(chatEvent is IReenterInfo))
                {
                    return null; // supervision room do not display typing events that are not sent to ALL
                }
            }
            else
            {
                if (chatEvent.Visibility == Visibility.All)
                {
                    return null; //  chat view do not display typing events that are sent to ALL
                }
            }

            if (chatEvent is INoticeInfo)
            {
                INoticeInfo noticeIno = chatEvent as INoticeInfo;

                switch (noticeIno.Type)
                {
                    case NoticeType.SystemCommand:
                        // needPublish is true only if the user was actually in the set. Clearing
                        // that user's preview also forces a publish.
                        needPublish = typingParticipants.Remove(chatEvent.UserId);
                        if (noticeUserId != null && noticeUserId == chatEvent.UserId)
                        {
                            needPublish = true;
                            noticeText = null;
                            noticeUserId = null;
                        }
                        break;
                    case NoticeType.TypingOn:
                        // Add returns false for a duplicate TypingOn, so a repeated notice
                        // publishes only when the preview text changes.
                        needPublish = typingParticipants.Add(chatEvent.UserId);
                        IChatParty chatParty = InteractionChatCommon.GetChatParty(chatEvent.UserId);
                        if (chatParty != null
                            && chatParty.InteractionPartyType == InteractionPartyType.Customer
                            && OpenMediaOptions.Default.Task["InteractionWorkspace.Chat.canPreviewCustomerTyping"])
                        {
                            // This local shadows the field; the field is assigned through
                            // this.noticeText below. The message text is preferred over the notice
                            // text when both are present.
                            string noticeText = null;
                            if (!String.IsNullOrEmpty(noticeIno.MessageText))
                            {
                                noticeText = noticeIno.MessageText;
                            }
                            else if (!String.IsNullOrEmpty(noticeIno.NoticeText))
                            {
                                noticeText = noticeIno.NoticeText;
                            }
                            if (noticeText != null)
                            {
                                needPublish = true;
                                this.noticeText = noticeText;
                                noticeUserId = chatEvent.UserId;
                            }
                            else
                            {
                                // A TypingOn without text from the customer clears any existing
                                // preview. With no preview present, this case changes nothing.
                                if (noticeUserId != null)
                                {
                                    needPublish = true;
                                    this.noticeText = null;
                                    noticeUserId = null;
                                }
                            }
                        }
                        break;
                    case NoticeType.TypingOff:
                        needPublish = typingParticipants.Remove(chatEvent.UserId);
                        break;
                    default:
                        // Other notice types never affect the typing display.
                        return null;
                }
            }
            else if (chatEvent is EnterpriseChat.IChatMessage)
            {
                needPublish = typingParticipants.Remove(chatEvent.UserId);
                if (noticeUserId != null && noticeUserId == chatEvent.UserId)
                {
                    needPublish = true;
                    noticeText = null;
                    noticeUserId = null;
                }
            }
            else if (chatEvent is IPartyLeft)
            {
                needPublish = typingParticipants.Remove(chatEvent.UserId);
                if (noticeUserId != null && noticeUserId == chatEvent.UserId)
                {
                    needPublish = true;
                    noticeText = null;
                    noticeUserId = null;
                }
            }
            else if (chatEvent is IReenterInfo)
            {
                needPublish = typingParticipants.Remove(chatEvent.UserId);
                if (noticeUserId != null && noticeUserId == chatEvent.UserId)
                {
                    needPublish = true;
                    noticeText = null;
                    noticeUserId = null;
                }
            }

            // When nothing changed, null is returned and the caller adds no typing message.
            if (!needPublish)
            {
                return null;
            }

            IChatMessage message = container.Resolve<IChatMessage>();
            // Dated like display messages, from the session start plus the event's time shift.
            message.Date = GetSessionDate(chatEvent);

            StringBuilder stringBuilder = new StringBuilder();
            int i = 0;
            // Lists the typing users in set order, separated by ", ", counting them in i. The user
            // whose preview text is shown is left out of the list.
            foreach (string userId in typingParticipants)
            {
                if (noticeUserId != null && noticeUserId == userId)
                {
                    // don't diplay participant if declared in "with text"
                }
                else
                {
                    if (i > 0)
                    {
                        stringBuilder.Append(", ");
                    }
                    IChatParty chatParty = InteractionChatCommon.GetChatParty(userId);
                    // A participant that cannot be resolved is named by its raw user id, as in
                    // CreateChatMessage.
                    string name = chatParty != null ? chatParty.FormattedObject.FormattedString : userId;
                    stringBuilder.Append(name);
                    i++;
                }
            }

            // Worked case: typing {A, B} with A's preview gives i = 1, so the type is
            // MultipleTypingOn with B as the party name and A's text as the typing preview. Typing
            // {A, B, C} without a preview gives i = 3 and the names as content.
            if (typingParticipants.Count > 1)
            {
                message.Type = ChatMessageType.MultipleTypingOn;
                if (i == 1)
                {
                    // only show participant if not declared as "with text"
                    message.Party = container.Resolve<ChatMessageParty>();
                    message.Party.NickName = stringBuilder.ToString();
                }
                else
                {

                    message.Content = stringBuilder.ToString();
                }
                if (noticeUserId != null)
                {
                    IChatParty chatParty = InteractionChatCommon.GetChatParty(noticeUserId);
                    // i equals the set size only when the preview owner is not in the set, meaning
                    // that customer stopped typing but the text is still shown, so the
                    // stopped-typing wording is used.
                    if (i == typingParticipants.Count)
                    {
                        message.PreviewText = LanguageDictionary.Current.TranslateFormat("Windows.ChatView.StoppedTypingMessageText", "Text", chatParty.FormattedObject.FormattedString, noticeText);
                    }
                    else
                    {
                        message.PreviewText = LanguageDictionary.Current.TranslateFormat("Windows.ChatView.TypingMessageText", "Text", chatParty.FormattedObject.FormattedString, noticeText);
                    }
                }
            }
            else if (typingParticipants.Count == 1)
            {
                // i is 0 only when the single typing user is the preview owner, so only the
                // preview text is shown.
                if (i == 0)
                {
                    IChatParty chatParty = InteractionChatCommon.GetChatParty(noticeUserId);
                    message.Type = ChatMessageType.TypingOn;
                    message.PreviewText = LanguageDictionary.Current.TranslateFormat("Windows.ChatView.TypingMessageText", "Text", chatParty.FormattedObject.FormattedString, noticeText);
                }
                else
                {
                    // only show participant if not declared as "with text"
                    message.Party = container.Resolve<ChatMessageParty>();
                    message.Party.NickName = stringBuilder.ToString();

                    // Worked case: typing {B} with A's preview still held gives B as the party and
                    // A's text with the stopped-typing wording, marked MultipleTypingOn.
                    if (noticeUserId == null)
                    {
                        message.Type = ChatMessageType.TypingOn;
                    }
                    else
                    {
                        IChatParty chatParty = InteractionChatCommon.GetChatParty(noticeUserId);
                        message.Type = ChatMessageType.MultipleTypingOn;
                        message.PreviewText = LanguageDictionary.Current.TranslateFormat("Windows.ChatView.StoppedTypingMessageText", "Text", chatParty.FormattedObject.FormattedString, noticeText);
                    }
                }
            }
            else if (typingParticipants.Count == 0)
            {
                // Nobody typing and no preview gives TypingOff, which clears the indicator. A
                // remaining preview is still shown with the stopped-typing wording.
                if (noticeUserId == null)
                {
                    message.Type = ChatMessageType.TypingOff;
                }
                else
                {
                    IChatParty chatParty = InteractionChatCommon.GetChatParty(noticeUserId);
                    message.Type = ChatMessageType.TypingOn;
                    message.PreviewText = LanguageDictionary.Current.TranslateFormat("Windows.ChatView.StoppedTypingMessageText", "Text", chatParty.FormattedObject.FormattedString, noticeText);
                }
            }
            return message;
        }

        /// <summary>
        /// Gets the session date.
        /// </summary>
        /// <param name="chatEvent">The chat event.</param>
        /// <returns></returns>
        private DateTime GetSessionDate(IChatEvent chatEvent)
        {
            // Worked case: a start of 10:00:00 local and a TimeShift of 75 give 10:01:15. A
            // non-local start is converted with ToLocalTime before caching, and the interaction
            // must provide a start date.
            if (!sessionStartDate.HasValue)
            {
                sessionStartDate = InteractionChatCommon.SessionStartDate;
                if (sessionStartDate.Value.Kind != DateTimeKind.Local)
                {
                    sessionStartDate = sessionStartDate.Value.ToLocalTime();
                }
            }

            return sessionStartDate.Value.Add(new TimeSpan(0, 0, chatEvent.TimeShift));
        }

        /// <summary>
        /// Creates the chat message.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="waitingAgentResponse">the chat is waiting for an agent to response, used to raise alarm</param>
        private IChatMessage CreateChatMessage(IChatEvent source, bool waitingAgentResponse)
        {
            // Filters by visibility before building anything. The supervision room drops
            // all-visibility messages treated as SYSTEM and every non-all event except re-enters.
            // The normal view keeps non-all events but, among all-visibility events, only
            // SYSTEM-treated messages and re-enters.
            if (IsSupervisionRoom)
            {
                if (source.Visibility == Visibility.All)
                {
                    if (source is EnterpriseChat.IChatMessage)
                    {
                        EnterpriseChat.IChatMessage chatMessage = source as EnterpriseChat.IChatMessage;
                        if (chatMessage.TreatAs == SYSTEM)
                        {
                            return null;
                        }
                    }
                }
                else if (!(source is IReenterInfo))
                {
                    return null;
                }
            }
            else
            {
                if (source.Visibility == Visibility.All)
                {
                    if (source is EnterpriseChat.IChatMessage)
                    {
                        EnterpriseChat.IChatMessage chatMessage = source as EnterpriseChat.IChatMessage;
                        if (chatMessage.TreatAs != SYSTEM)
                        {
                            // only messages sent as system are supposed to be displayed
                            return null;
                        }
                    }
                    else if (!(source is IReenterInfo))
                    {
                        return null;
                    }
                }
            }

            IChatMessage message = container.Resolve<IChatMessage>();

            // Same caching as GetSessionDate: the start date is read once, converted to local time
            // and reused until a reconnection clears it.
            if (!sessionStartDate.HasValue)
            {
                sessionStartDate = InteractionChatCommon.SessionStartDate;
                if (sessionStartDate.Value.Kind != DateTimeKind.Local)
                {
                    sessionStartDate = sessionStartDate.Value.ToLocalTime();
                }
            }
            message.Date = sessionStartDate.Value.Add(new TimeSpan(0, 0, source.TimeShift));
            // The event id is carried over so the view can tie the display row to its source
            // event.
            message.EventId = source.EventId;

            IChatParty chatParty = InteractionChatCommon.GetChatParty(source.UserId);
            IChatMessageParty party = container.Resolve<IChatMessageParty>();

            if (chatParty != null)
            {
                party.NickName = chatParty.FormattedObject.FormattedString;
                switch (chatParty.PartyType)
                {
                    case ChatPartyType.Agent:
                    case ChatPartyType.Supervisor:
                        party.PartyType = ChatMessagePartyType.Agent;
                        // An agent or supervisor counts as this agent when either the name matches
                        // MyUserId or the person id matches MyPersonId; only when both differ is
                        // the sender OtherAgent.
                        if (chatParty.Name != InteractionChatCommon.MyUserId && chatParty.PersonId != InteractionChatCommon.MyPersonId)
                        {
                            party.PartyType = ChatMessagePartyType.OtherAgent;
                        }
                        break;
                    case ChatPartyType.Client:
                        party.PartyType = ChatMessagePartyType.Client;
                        break;
                    case ChatPartyType.Unknown:
                    case ChatPartyType.External:
                    case ChatPartyType.System:
                        party.PartyType = ChatMessagePartyType.System;
                        break;
                }
            }
            else
            {
                // An unresolved sender shows its raw user id as nickname.
                party.NickName = source.UserId;
                // an unknown participant is taken as the agent
                party.PartyType = ChatMessagePartyType.Agent;
            }
            message.Party = party;

            // Party joins use a content key the view resolves. A supervisor joining with Only
            // visibility is "NewPartyBarged", and with Own visibility "NewPartyMonitoring".
            // External and system parties produce no message at all.
            if (source is INewParty)
            {
                message.Content = "NewParty";
                message.Type = ChatMessageType.System;
                if (chatParty != null)
                {
                    if (chatParty.Visibility == Visibility.Only && chatParty.IsSupervisor)
                    {
                        message.Content = "NewPartyBarged";
                    }
                    if (chatParty.Visibility == Visibility.Own && chatParty.IsSupervisor)
                    {
                        message.Content = "NewPartyMonitoring";
                    }
                    if (ChatPartyType.External == chatParty.PartyType || ChatPartyType.System == chatParty.PartyType)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("No publish NewParty, the party '{0}' is {2} ,{1}", source.UserId, Interaction, chatParty.PartyType);
                        }
                        message = null;
                    }
                }
            }
            else if (source is IPartyLeft)
            {
                IPartyLeft partyLeft = source as IPartyLeft;

                // Marks this agent as the one who ended the chat when it asked for the leave and
                // the interaction is not yet closed.
                if (InteractionChat != null
                    && partyLeft.AskerId == InteractionChat.MyUserId
                    && InteractionChat.State != InteractionStateType.Closed)
                {
                    AmITerminator = true;
                }

                message.Content = "PartyLeft";
                message.Type = ChatMessageType.System;

                if (InteractionChat != null
                    && partyLeft.AskerId == InteractionChat.MyUserId
                    && InteractionChat.State != InteractionStateType.Closed)
                {
                    AmITerminator = true;
                }

                // Leaves of external or system parties are logged and not displayed, as for their
                // joins.
                if (chatParty != null && (ChatPartyType.External == chatParty.PartyType || ChatPartyType.System == chatParty.PartyType))
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("No publish PartyLeft, the party '{0}' is {2} ,{1}", source.UserId, Interaction, chatParty.PartyType);
                    }
                    message = null;
                }
            }
            else if (source is IReenterInfo)
            {
                // Re-enter events describe a visibility change, read from the party's previous
                // visibility to the event's visibility. In the normal view, a supervisor going
                // from Own or Only to All shows "NewPartyCoaching", one going to Own shows
                // "NewPartyMonitoring", and one going to Only shows "NewPartyBarged".
                // Non-supervisors show "PartyLeft" or "NewParty", and unchanged or unresolved
                // cases show nothing.
                if (!IsSupervisionRoom)
                {
                    switch (source.Visibility)
                    {
                        case Visibility.All:
                            if (chatParty != null)
                            {
                                switch (chatParty.PreviousVisibility)
                                {
                                    case Visibility.Only:
                                    case Visibility.Own:
                                        message.Type = ChatMessageType.System;
                                        if (chatParty.IsSupervisor)
                                        {
                                            message.Content = "NewPartyCoaching";
                                        }
                                        else
                                        {
                                            message.Content = "PartyLeft";
                                        }
                                        break;
                                    default:
                                        message = null;
                                        break;
                                }
                            }
                            else
                            {
                                message = null;
                            }
                            break;
                        case Visibility.Own:
                            if (chatParty != null)
                            {
                                switch (chatParty.PreviousVisibility)
                                {
                                    case Visibility.Only:
                                    case Visibility.All:
                                        message.Type = ChatMessageType.System;
                                        if (chatParty.IsSupervisor)
                                        {
                                            message.Content = "NewPartyMonitoring";
                                        }
                                        else
                                        {
                                            message.Content = "PartyLeft";
                                        }
                                        break;
                                    default:
                                        message = null;
                                        break;
                                }
                            }
                            else
                            {
                                message = null;
                            }
                            break;
                        case Visibility.Only:
                            if (chatParty != null)
                            {
                                switch (chatParty.PreviousVisibility)
                                {
                                    case Visibility.All:
                                        message.Type = ChatMessageType.System;
                                        if (chatParty.IsSupervisor)
                                        {
                                            message.Content = "NewPartyBarged";
                                        }
                                        else
                                        {
                                            message.Content = "NewParty";
                                        }
                                        break;
                                    case Visibility.Own:
                                        message.Type = ChatMessageType.System;
                                        if (chatParty.IsSupervisor)
                                        {
                                            message.Content = "NewPartyBarged";
                                        }
                                        else
                                        {
                                            // A non-supervisor moving from Own to Only produces no
                                            // visible message.
                                            message = null;
                                        }
                                        break;
                                    default:
                                        message = null;
                                        break;
                                }
                            }
                            else
                            {
                                message = null;
                            }
                            break;
                        default:
                            message = null;
                            break;
                    }
                }
                else
                {
                    // The supervision room only sees entries into and exits from the
                    // all-visibility conversation. Leaving All shows "PartyLeft", entering All
                    // shows "NewParty", and any other change is hidden.
                    switch (source.Visibility)
                    {
                        case Visibility.Own:
                        case Visibility.Only:
                            if (chatParty != null)
                            {
                                if (chatParty.PreviousVisibility == Visibility.All)
                                {
                                    message.Type = ChatMessageType.System;
                                    message.Content = "PartyLeft";
                                }
                                else
                                {
                                    message = null;
                                }
                            }
                            else
                            {
                                message = null;
                            }
                            break;
                        case Visibility.All:
                            if (chatParty != null)
                            {
                                if (chatParty.PreviousVisibility != Visibility.All)
                                {
                                    message.Type = ChatMessageType.System;
                                    message.Content = "NewParty";
                                }
                                else
                                {
                                    message = null;
                                }
                            }
                            else
                            {
                                message = null;
                            }
                            break;
                        default:
                            message = null;
                            break;
                    }
                }

                // Consumes the deferred alarm when this agent's own re-enter yields a message. If
                // it was armed at 10:00:00 and the re-enter is dated 10:00:45, the alarm starts
                // with 45 seconds already elapsed. The deferred alarm is cleared even when no
                // message results.
                if (!IsSupervisionRoom
                    && !isSourceMouseOver
                    && source.UserId == InteractionChatCommon.MyUserId
                    && silentAlarm != null)
                {
                    if (message != null)
                    {
                        // start the silent alarm
                        Interaction.Alarm.Start(message.Date - silentAlarm.Value);
                    }
                    silentAlarm = null;
                }
            }
            else if (source is EnterpriseChat.IChatMessage)
            {
                EnterpriseChat.IChatMessage chatMessage = source as EnterpriseChat.IChatMessage;

                // Alarm handling depends on the sender. Client messages can start the alarm, and
                // messages from other agents can stop it.
                if (message.Party.PartyType == ChatMessagePartyType.Client)
                {

                    if (source.Visibility == Visibility.All)
                    {
                        string treatAs = chatMessage.TreatAs;
                        if (SYSTEM == treatAs)
                        {
                            // party is the same object as message.Party, so this relabels the
                            // displayed sender as System.
                            party.PartyType = ChatMessagePartyType.System;
                        }
                    }
                    else if (InteractionChatCommon.MyVisibility != Visibility.All)
                    {
                        // there is no alarm currently running
                        if (Interaction.Alarm.CurrentValue == 0 && !isSourceMouseOver)
                        {
                            // Runs only while no alarm is running and outside mouse-over mode, and
                            // relies on the join date having a value. A message after the join
                            // starts the alarm from zero.
                            if (message.Date > InteractionChatCommon.MyJoinedDate.Value)
                            {
                                Interaction.Alarm.Start();
                            }
                            // Try to catch up the alarm for a message received before joining
                            else if (waitingAgentResponse)
                            {
                                // Catching up: a message at 10:02 with a join at 10:05 starts the
                                // alarm with 3 minutes already counted, but only while the
                                // customer is still waiting for an agent.
                                Interaction.Alarm.Start(
                                    InteractionChatCommon.MyJoinedDate.Value - message.Date);
                            }
                        }
                    }
                    else if (!IsSupervisionRoom && !isSourceMouseOver)
                    {
                        // start silent alarm (no sound/blink/toast)
                        if (message.Date > InteractionChatCommon.MyJoinedDate.Value)
                        {
                            // With the agent's own visibility All, the alarm is not started but
                            // only deferred by remembering the message date, and only outside
                            // supervision rooms.
                            silentAlarm = message.Date;
                        }
                        else if (waitingAgentResponse)
                        {
                            silentAlarm = message.Date;
                        }
                    }
                }
                else if (message.Party.PartyType == ChatMessagePartyType.OtherAgent && !isSourceMouseOver)
                {                                       
                    // stop current alarm
                    if (InteractionChatCommon.MyVisibility != Visibility.All)
                    {                                         
                        // Another agent answering after this agent joined stops a running alarm,
                        // since the customer has been answered.
                        if (Interaction.Alarm.CurrentValue != 0)
                        {                            
                            if (message.Date > InteractionChatCommon.MyJoinedDate.Value)
                            {
                                StopAlarm();
                            }
                        }
                    }
                    else if (!IsSupervisionRoom)
                    {
                        // With own visibility All, another agent's message toggles the deferred
                        // alarm: it is armed when none is pending and cleared when one is.
                        if (silentAlarm == null)
                        {
                            silentAlarm = message.Date;
                        }
                        else
                        {
                            silentAlarm = null;
                        }
                    }
                }

                // Text and type are set for every chat message, whatever the alarm handling above
                // decided.
                message.Content = chatMessage.MessageText;
                message.Type = ChatMessageType.Message;
            }
            else if (source is INoticeInfo)
            {
                INoticeInfo notice = source as INoticeInfo;
                NoticeInfo iwNotice = source as NoticeInfo;
                switch (notice.Type)
                {
                    case NoticeType.SystemCommand:
                        message.Content = notice.NoticeText;
                        // A system command is shown as a pushed URL. One dated after this agent
                        // joined stops the alarm, except in mouse-over mode.
                        message.Type = ChatMessageType.PushUrl;
                        if (message.Date > InteractionChatCommon.MyJoinedDate.Value
                            && !isSourceMouseOver)
                        {
                            StopAlarm();
                        }
                        break;
                    case NoticeType.IdleControlAlert:
                        message.Content = notice.NoticeText;
                        message.Type = ChatMessageType.IdleControlAlert;
                        break;
                    case NoticeType.IdleControlClose:
                        message.Content = notice.NoticeText;
                        message.Type = ChatMessageType.IdleControlClose;
                        break;
                    case NoticeType.IdleControlSet:
                        message.Content = notice.NoticeText;
                        message.Type = ChatMessageType.IdleControlSet;
                        break;
                    case NoticeType.TypingOn:
                        // Typing notices are handled entirely by ManageTyping, so they return null
                        // here without logging.
                        message = null;
                        return message;
                    case NoticeType.TypingOff:
                        message = null;
                        return message;
                    case NoticeType.IsTyping:
                        message = null;
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("No publish NoticeInfo {0},{1}", notice.Type.ToString(), Interaction);
                        }
                        break;
                    case NoticeType.SystemCommandIW:
                        // Only "file-uploaded" system notices are shown. Their user data uses the
                        // same keys that SendFileToChat writes, so uploads from either side render
                        // the same way.
                        if (notice.NoticeText == "file-uploaded")
                        {
                            // Download attachment
                            if (iwNotice != null)
                            {
                                // The event must be the concrete NoticeInfo for its user data to
                                // be read. Any other implementation shows only the notice text.
                                KeyValueCollection kvc = iwNotice.UserData;

                                IAttachmentGraphic ag = container.Resolve<IAttachmentGraphic>();
                                ag.DataSourceType = DataSourceType.Main;
                                ag.DocumentId = kvc.GetAsString("file-document-id");
                                ag.DocumentName = kvc.GetAsString("file-name");
                                ag.DocumentComments = kvc.GetAsString("file-comments");
                                ag.AttachmentSource = kvc.GetAsString("file-upload-type");
                                ag.OriginalSource = kvc.GetAsString("file-upload-path");
                                // The upload type falls back to "CLIENT" when the key is absent.
                                ag.AttachmentSource = kvc.GetAsString("file-upload-type") ?? "CLIENT";
                                ag.DocumentSize = "?????";

                                // The size stays at its placeholder value unless the notice
                                // carries "file-size".
                                if (kvc.ContainsKey("file-size"))
                                {
                                    ag.DocumentSize = kvc.GetAsString("file-size");
                                }
                                // Save and save-as are both governed by the single
                                // canSaveAttachedFiles task permission.
                                bool attachmentPossible = OpenMediaOptions.Default.Task["InteractionWorkspace.Chat.canSaveAttachedFiles"];
                                ag.IsPossibleToSaveAll = attachmentPossible;
                                ag.IsPossibleToSaveAs = attachmentPossible;
                               
                                message.BinnaryContext = ag;
                                message.Content = "";

                                // Only customer uploads are registered as attachments of the
                                // current enterprise chat interaction through the contact service,
                                // over a channel registered for the contact service application.
                                if (message.Party.PartyType == ChatMessagePartyType.Client)  //downLoad only from customer
                                {
                                    var sp = container.Resolve<IEnterpriseServiceProvider>();
                                    var cs = sp.Resolve<Torravan.Enterprise.Services.IContactService>("contactService");
                                    var contactService = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Contact.IContactService>();
                                    var service = container.Resolve<IChannelManager>();

                                    var channel = service.Register(contactService.UCSApp, "IW@ContactService");

                                    cs.AddAttachment( channel, InteractionChat.EntrepriseChatInteractionCurrent.Id, ag.DocumentId);
                                }
                            }
                            else
                            {
                                message.Content = notice.NoticeText;
                            }
                            message.Type = ChatMessageType.FileUploaded;
                        }
                        else
                        {
                            message = null;
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("No publish NoticeInfo {0},{1}", notice.Type.ToString(), Interaction);
                            }
                        }
                        break;
                    default:
                        message = null;
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("No publish NoticeInfo {0},{1}", notice.Type.ToString(), Interaction);
                        }
                        break;
                }
            }
            else
            {
                // Event types not matched above still produce a visible system row with this
                // content.
                message.Content = "Message unknown";
                message.Type = ChatMessageType.System;
            }

            // Outside mouse-over mode the supervision room drops every message dated before the
            // consult join, so the supervisor sees only the part of the conversation after
            // joining. The join date must have a value.
            if (IsSupervisionRoom && !isSourceMouseOver && message != null)
            {
                if (message.Date < (Interaction as IInteractionChatConsult).MyJoinedDate.Value)
                {
                    message = null;
                }
            }

            return message;
        }

        /// <summary>
        /// Users the data_ collection changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void UserData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Items are cast as string-keyed pairs. A notepad added or replaced while this agent
            // observes is made read-only immediately.
            if (NotifyCollectionChangedAction.Add.Equals(e.Action) || NotifyCollectionChangedAction.Replace.Equals(e.Action))
            {
                foreach (object item in e.NewItems)
                {
                    var f = (KeyValuePair<string, object>)item;
                    if ("NotepadViewModel".Equals(f.Key))
                    {
                        var notepad = f.Value as INotepadViewModel;

                        if (IsObserver && notepad != null)
                        {
                            notepad.IsReadOnly = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event of the interactionOpenMedia control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void interactionOpenMedia_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The interaction's property changes are dispatched by name. Visibility updates the
            // "int" flag, attempts and join status refresh the send and push flags and append a
            // notice, and observer changes go through the IsObserver setter.
            if ("MyVisibility".Equals(e.PropertyName))
            {
                var interactionChatCommon = Interaction as IInteractionChatCommon;
                if (interactionChatCommon != null)
                {
                    if (interactionChatCommon.MyVisibility == Visibility.All)
                    {
                        IsMyVisibilityInt = true;
                    }
                    else
                    {
                        IsMyVisibilityInt = false;
                    }
                }
                else
                {
                    IsMyVisibilityInt = false;
                }
            }
            else if ("IsInProgressAttemps".Equals(e.PropertyName))
            {
                RefreshPossibles();
                UpdateAttemps();
            }
            else if ("IsObserver".Equals(e.PropertyName))
            {
                if (Interaction != null)
                {
                    IsObserver = Interaction.IsObserver;
                }
                else
                {
                    IsObserver = false;
                }
            }
            else if ("StatusActionJoin".Equals(e.PropertyName))
            {
                RefreshPossibles();
                UpdateStatusActionJoin();
            }
        }

        /// <summary>
        /// Inits the pushed URL auto complete provider.
        /// </summary>
        protected void InitPushedUrlAutoCompleteProvider()
        {
            // Runs on the thread started by Initialize, so the UrlAutoCompletion change
            // notification is raised from that thread.
            UrlAutoCompletion = new UrlPushedAutoCompleteProvider(this, log, pushedUrlManager);
        }

        /// <summary>
        /// Handles the CollectionChanged event of the isInvitingPartiesNotifyCollectionChanged control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        void isInvitingPartiesNotifyCollectionChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A call from another thread is re-dispatched synchronously at Send priority to this
            // same handler, so the rest always runs on the UI thread when an Application exists.
            if (Application.Current != null && Application.Current.Dispatcher != null
                && !Application.Current.Dispatcher.CheckAccess())
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new NotifyCollectionChangedEventHandler(isInvitingPartiesNotifyCollectionChanged_CollectionChanged), sender, new object[] { e });
                return;
            }

            string content = "";
            int parties = 0;
            // Only additions and removals update the tracked parties. After several items, parties
            // and content reflect the last call, which returns the full current state anyway.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (KeyValuePair<string, string> kvp in e.NewItems)
                {
                    parties = manageInviteParty.AddParty(kvp.Key, kvp.Value, out content);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (KeyValuePair<string, string> kvp in e.OldItems)
                {
                    parties = manageInviteParty.RemoveParty(kvp.Key, kvp.Value, out content);
                }
            }
            // Any other action leaves parties at 0 and content "", which produces a ResetInvite
            // notice. Invite notices are appended without the monitorPublish lock.
            IChatMessage message = ManageInvite(parties, content);
            if (message != null)
            {
                IList<IChatMessage> messagesGroup = new List<IChatMessage>() { message };
                Messages.Add(messagesGroup);
            }
        }

        /// <summary>
        /// Manages the invite.
        /// </summary>
        /// <param name="parties">The parties.</param>
        /// <param name="content">The content.</param>
        private IChatMessage ManageInvite(int parties, string content)
        {
            // The type depends on the current number of invited parties: 0 gives ResetInvite, 1
            // gives Invite, and more give MultipleInvite. For two invites named X and Y the
            // content is "X, Y".
            IChatMessage message = container.Resolve<IChatMessage>();
            message.Content = content;
            switch (parties)
            {
                case 0:
                    message.Type = ChatMessageType.ResetInvite;
                    break;
                case 1:
                    message.Type = ChatMessageType.Invite;
                    break;
                default:
                    message.Type = ChatMessageType.MultipleInvite;
                    break;
            }
            return message;
        }

        /// <summary>
        /// Cleans up attachment viewer when error on uplaod
        /// </summary>
        public void CleanUpAttachmentViewerOnUploading()
        {
            // Iterating a copy allows removal from the live list. Every attachment not currently
            // uploading is removed, and in-progress uploads stay visible.
            ObservableCollection<IAttachmentGraphic> attach = new ObservableCollection<IAttachmentGraphic>(AttachmentModel.ListAttachmentGraphic);
            try
            {
                foreach (IAttachmentGraphic ag in attach)
                {
                    if (!ag.IsUploading)
                    {
                        AttachmentModel.ListAttachmentGraphic.Remove(ag);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception:", ex);
            }
        }
        #region drag and drop and attachment
        public string ToolTipOpenAttachmentArea
        {
            get
            {
                // Translated with a default English text when no translation exists.
                return (string)LanguageDictionary.Current.Translate("Windows.ChatView.OpenAttachment", "Content", "Double click to open file", typeof(string));
            }
        }
        public IAttributesDragDrop AttributDragDropHeaderArea
        {
            get
            {
                return _AttributDragDropHeaderArea;
            }
            set
            {
                // Raises a change notification on every assignment, even when the same instance is
                // assigned again.
                _AttributDragDropHeaderArea = value;
                OnPropertyChanged("AttributDragDropHeaderArea");
            }
        }
        private IAttributesDragDrop _AttributDragDropHeaderArea;

        public string ToolTipButtonAddAttachments
        {
            get
            {
                // The configured add-attachment shortcut is converted to text and appended to the
                // translated tooltip.
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ChatView.ButtonAddAttachments", "ToolTip", "Add Attachments {0}", typeof(string)), (new ShortcutToStringConverter()).Convert(OpenMediaOptions.Default.ShortcutInteractionChatAddAttachments, null, null, null));
            }
        }
        public string PropertiesNameButtonAddAttachments
        {
            get
            {
                return string.Format((string)LanguageDictionary.Current.Translate("Windows.ChatView.ButtonAddAttachments", "Name", "Add Attachments to the email{0}", typeof(string)), (new ShortcutToStringConverter()).Convert(OpenMediaOptions.Default.ShortcutInteractionChatAddAttachments, null, null, null));
            }
        }

        private delegate void AsyncUploadAttachmentGraphic(IAttachmentGraphic ag);

        public IAttachmentViewModel AttachmentModel
        {
            get { return attachmentModel; }
            set
            {
                // Change notification only when a different instance is assigned.
                if (!ReferenceEquals(attachmentModel, value))
                {
                    attachmentModel = value;
                    OnPropertyChanged("AttachmentModel");
                }
            }
        }
        private IAttachmentViewModel attachmentModel;
        /// <summary>
        /// Temporary folder in which must be copied the attachments
        /// To be sent.
        /// </summary>
        /// <value>The temp folder to copy in.</value>
        public string AttachmentsTempFolder
        {
            get { return attachmentsTempFolder; }
            set
            {
                // Raises a change notification on every assignment, including an unchanged value.
                attachmentsTempFolder = value;
                OnPropertyChanged("AttachmentsTempFolder");
            }
        }
        private string attachmentsTempFolder;

        private void SendFileToChat(IAsyncResult res)
        {
            // Completion callback of the upload started by Chat_Notice_AttachFile. The async state
            // carries the attachment graphic.
            IAttachmentGraphic ag = res.AsyncState as IAttachmentGraphic;
            if (ag != null)
            {
                // No document id means the upload to the contact storage did not produce a
                // document, so an error alert is published for the case and nothing is announced
                // to the chat.
                if (String.IsNullOrEmpty(ag.DocumentId))
                {
                    (container.Resolve<IEventAggregator>().GetEvent<AlertEvent>()).Publish(new AlertError(InteractionChat.CaseId) { Id = "Windows.ChatView.ErrorFileUCSUpload", Target = "Text" });
                    return;
                }
                IDictionary<string, object> parameters = new Dictionary<string, object>();
                // These keys are the ones CreateChatMessage reads from "file-uploaded" notices, so
                // the announcement renders on both sides as a downloadable file.
                KeyValueCollection kvc = new KeyValueCollection();
                kvc.Add("file-name", ag.DocumentName);
                kvc.Add("file-size", ag.DocumentSizeBytes);
                kvc.Add("file-document-id", ag.DocumentId);
                kvc.Add("file-source", "ucs");
                kvc.Add("file-upload-type", ag.AttachmentSource);
                kvc.Add("file-upload-path", ag.OriginalSource);

                parameters.Add("CommandParameter", InteractionChat);
                // The file notice is sent with visibility "All" as a SystemCommand carrying
                // "file-uploaded", on the current enterprise interaction's session.
                parameters.Add("Visibility", "All");
                parameters.Add("NoticeType", "SystemCommand");
                parameters.Add("NoticeText", "file-uploaded");
                parameters.Add("MessageText", "");
                parameters.Add("MessageType", "");
                parameters.Add("NoticeData", kvc);
                parameters.Add("SessionId", Interaction.EntrepriseInteractionCurrent.Id);

                IChainOfCommand command = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatNotify");
                // Executed synchronously on the callback's thread. Only the attachment clean-up
                // afterwards is marshalled to the UI dispatcher.
                command.Execute(parameters);
                Application.Current.Dispatcher.Invoke(() => CleanUpAttachmentViewerOnUploading());
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("SendFileToChat attachment is null");
                }
            }
        }

        /// <summary>
        /// Requires the concrete AttachmentGraphic. SendFileToChat runs when the upload finishes
        /// and announces the file to the chat.
        /// </summary>
        public void Chat_Notice_AttachFile(IAttachmentGraphic attachment)
        {
            ((AttachmentGraphic)attachment).ChatUploadAttachmentAsynchrone(SendFileToChat, InteractionChat.EntrepriseInteractionCurrent.Id);
        }
        #endregion
        #region attachment standard responses

        /// <summary>
        /// Adds the standard response an attachment.
        /// </summary>
        /// <param name="srName">The Standard response name of the attachment component to be added.</param>
        /// <param name="srId">The Standard response Id.</param>
        /// <param name="id">The id of the document into the storage.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <param name="mimeType">Type of the mime.</param>
        /// <param name="description">The description.</param>
        public void AddStandardResponseAttachment(string srName, string srId, string id, string fileName, string fileSize, string mimeType, string description)
        {
            // Adds the attachment as one coming from a standard response; the work is done by
            // AddAttachmentGraphic.
            AddAttachmentGraphic(srName, srId, id, fileName, fileSize, mimeType, description);
        }
        /// <summary>
        /// Helper for adding an attachment.
        /// </summary>
        /// <param name="srName">The Standard response name of the attachment component to be added.</param>
        /// <param name="srId">The Standard response Id.</param>
        /// <param name="id">The id of the document into the storage.</param>
        /// <param name="name">The name of the document.</param>
        /// <param name="size">The size of the document.</param>
        /// <param name="mimeType">Type of the mime.</param>
        /// <param name="description">The description.</param>
        public void AddAttachmentGraphic(string srName, string srId, string id, string name, string size, string mimeType, string description)
        {
            // The graphic is resolved from the container and added to the ViewData-backed
            // Attachments collection. That collection must already exist for the interaction.
            IAttachmentGraphic ag = container.Resolve<IAttachmentGraphic>();
            ag.DocumentId = id;
            ag.DataSourceType = DataSourceType.Main;
            ag.DocumentName = name;
            ag.DocumentSize = size;
            ag.DocumentComments = description;
            ag.DocumentMimeType = mimeType;
            // The braces are passed as format arguments because literal braces in the format
            // string would need escaping. An id "12" with name "Greeting" gives
            // {"Id":"12","Name":"Greeting"}.
            ag.OriginalSource = string.Format(@"{2}""Id"":""{0}"",""Name"":""{1}""{3}", srId, srName, "{", "}");
            ag.AttachmentSource = "standard-response";
            // Saving follows the same task permission as files uploaded by the customer.
            bool attachmentPossible = OpenMediaOptions.Default.Task["InteractionWorkspace.Chat.canSaveAttachedFiles"];
            ag.IsPossibleToSaveAll = attachmentPossible;
            ag.IsPossibleToSaveAs = attachmentPossible;
            Attachments.Add(ag);
        }

        public ObservableCollection<IAttachmentGraphic> Attachments
        {
            get
            {
                // Without an interaction or ViewData the getter returns null. An entry that is not
                // an attachment collection also reads as null because of the as cast.
                if (Interaction == null || Interaction.ViewData == null)
                {
                    return null;
                }
                return Interaction.ViewData[ViewDataKey_Attachments] as ObservableCollection<IAttachmentGraphic>;
            }
            set
            {
                if (Interaction == null || Interaction.ViewData == null)
                {
                    return;
                }
                // A change notification is raised only when a different value is stored. Without
                // an interaction or ViewData, assignment is silently ignored.
                if (Interaction.ViewData[ViewDataKey_Attachments] != value)
                {
                    Interaction.ViewData[ViewDataKey_Attachments] = value;
                    OnPropertyChanged("Attachments");
                }
            }
        }

        #endregion

        /// <summary>
        /// A simple helper class which aims to help keep track on members of the chat.
        /// Basically by processing add/remove events and composing a message which is showed in the chat
        /// indicating which users are being inivited into the chat.
        /// </summary>
        private class ManageInviteParties
        {
            /// <summary>
            /// Invited parties in insertion order, keyed by Id. Every access goes through the
            /// list's SyncRoot lock.
            /// </summary>
            private IList<InviteParty> InviteParties { get; set; }
            public ManageInviteParties()
            {
                InviteParties = new List<InviteParty>();
            }
            /// <summary>
            /// Adding an Id already present keeps the first display name. The count and the
            /// comma-joined names are returned either way, read inside the same lock.
            /// </summary>
            public int AddParty(string id, string displayName, out string content)
            {
                content = "";
                int parties = 0;

                lock (((ICollection)InviteParties).SyncRoot)
                {
                    InviteParty party = GetParty(id);
                    if (party == null)
                    {
                        InviteParties.Add(new InviteParty()
                        {
                            Id = id,
                            DisplayName = displayName
                        });
                    }
                    parties = InviteParties.Count;
                    content = Content();
                }
                return parties;
            }
            /// <summary>
            /// Removing an unknown Id changes nothing but still returns the current count and
            /// names. Adding "a" as X and "b" as Y, then removing "a", returns 1 and "Y".
            /// </summary>
            public int RemoveParty(string id, string displayname, out string content)
            {
                content = "";
                int parties = 0;

                lock (((ICollection)InviteParties).SyncRoot)
                {
                    InviteParty party = GetParty(id);
                    if (party != null)
                    {
                        InviteParties.Remove(party);
                    }
                    parties = InviteParties.Count;
                    content = Content();
                }
                return parties;
            }
            /// <summary>
            /// Linear search with ordinal string equality; it returns null when the Id is not
            /// tracked.
            /// </summary>
            private InviteParty GetParty(string Id)
            {
                foreach (InviteParty invite in InviteParties)
                {
                    if (invite.Id == Id)
                    {
                        return invite;
                    }
                }
                return null;
            }
            /// <summary>
            /// Joins the display names with ", " in insertion order, giving "" when nobody is
            /// invited. It is only called while the lock is held.
            /// </summary>
            private string Content()
            {
                StringBuilder sb = new StringBuilder();
                int i = 0;
                foreach (InviteParty invite in InviteParties)
                {
                    if (i > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(invite.DisplayName);
                    i++;
                }
                return sb.ToString();
            }
            private class InviteParty
            {
                public string Id { get; set; }
                public string DisplayName { get; set; }
            }
        }
        /// <summary>
        /// Autocompletion source for the URL box. It searches the pushed URL history and writes the
        /// typed or chosen text back into the owning view model's PushedUrl.
        /// </summary>
        private class UrlPushedAutoCompleteProvider : IAutoCompleteProvider
        {
            ChatViewModel model;
            ILogger log;
            IPushedUrlManager pushedUrlManager;

            public UrlPushedAutoCompleteProvider(ChatViewModel model, ILogger log, IPushedUrlManager pushedUrlManager)
            {
                this.log = log.CreateChildLogger("UrlPushedAutoCompleteProvider");
                this.model = model;
                this.pushedUrlManager = pushedUrlManager;
                // Loading starts in the constructor, so the history begins to load as soon as
                // Initialize creates the provider.
                LoadAllElements();
            }

            #region " loading management"
            private void LoadAllElements()
            {
                // Off the UI thread, loading is re-posted at ContextIdle priority and this call
                // returns at once. Application.Current must exist at this point.
                if (!Application.Current.Dispatcher.CheckAccess())
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(LoadAllElements));
                    return;
                }
                // The history loads on a background thread of lowest priority, so it does not
                // delay the UI or keep the process alive.
                Thread thr = new Thread(LoadAllElementsAction);
                thr.IsBackground = true;
                thr.Priority = ThreadPriority.Lowest;
                thr.Start();
            }
            private void LoadAllElementsAction()
            {
                try
                {
                    pushedUrlManager.LoadPushedUrls();
                    // Loaded is raised only after a successful load. A failure is logged and no
                    // Loaded event follows.
                    OnLoadedEvent();
                }
                catch (Exception ex)
                {
                    log.Error("LoadAllElementsAction, Exception ", ex);
                }
            }

            public event EventHandler<EventArgs> Loaded;

            /// <summary>
            /// Called when [loaded event].
            /// </summary>
            public void OnLoadedEvent()
            {
                if (Loaded != null)
                {
                    // Without an Application the event is not raised at all. Off the UI thread it
                    // is invoked synchronously on the dispatcher.
                    if (Application.Current == null)
                    {
                        return;
                    }
                    if (Application.Current.Dispatcher != null && !Application.Current.Dispatcher.CheckAccess())
                    {
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, Loaded, this, new EventArgs());
                        return;
                    }
                    Loaded(this, new EventArgs());
                }
            }
            #endregion

            #region IAutoCompleteProvider implementation
            public object Tag { get; set; }

            public void RequestCompletion(string wordToAutoComplete, IList<object> autoCompleteList, out bool isAutoCompleted)
            {
                // The manager fills the supplied list with matches. The word is always reported as
                // auto-completed and stored as the current PushedUrl, even when no match was
                // found.
                pushedUrlManager.Search(wordToAutoComplete, autoCompleteList);
                isAutoCompleted = true;
                model.PushedUrl = wordToAutoComplete;
            }
            public void AutoCompleted(string autoCompletedWord)
            {
                // The chosen completion replaces whatever text PushedUrl held.
                model.PushedUrl = autoCompletedWord;
            }
            #endregion
        }
        #region Proxy
        /// <summary>
        /// Null when no proxy address is configured or the configured one could not be parsed. In
        /// that case GetTitle leaves the request's proxy unchanged.
        /// </summary>
        private IWebProxy proxy { get; set; }
        #endregion
    }
}
