/*
 * Models one chat interaction on the agent desktop. Update takes each ESDK interaction envelope
 * and applies join, release and offline results. It then rebuilds the visible party lists from the
 * transcript delta and recomputes the agent action flags through RefreshPossibles. When the chat
 * protocol channel held in ChatChannel closes, a reconnect cycle starts: a one-shot timer reopens
 * the channel, and the Opened handler sends a reconnect command tagged with a ReconnectChatContext
 * correlator and arms a watchdog timer; Update stops both timers when a reply carrying that
 * correlator arrives. The channel-close handler, the watchdog and the join-error branch of Update
 * share currentAttemtps and attemptsMax, so they count against one limit and end the cycle the
 * same way: an alert, IsDisconnected set to true and FailedReconnectEvent raised. Release frees
 * the parties and the watchdog and disconnects the channel asynchronously.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Text;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Configurations;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.DisplayFormat;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Invite;
using Torravan.Desktop.Modules.Windows.Views.Common.Emoticons;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.Chat;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.WebMedia.Protocols;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Events;
using Torravan.Platform.WebMedia.Protocols.BasicChat.Requests;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    /// <summary>
    /// Default Interaction implementation
    /// </summary>
    internal class InteractionChat : InteractionOpenMedia, IInteractionChat
    {
        #region HandlerChatServerError References

        // Error code sent by the Chat server just before it closes a chat session normally
        // when a chat client stops responding for a period of time as a result of a crash,
        // shut down, or timeout.
        private const int ReasonCodeInactivityTimeoutChatServer = 7;
        #endregion

        #region Private attributes

        private bool IgnoreCloseEvent = true;

        /// <summary>
        /// The chat parties.
        /// </summary>
        private IDictionary<string, IChatParty> chatParties;

        /// <summary>
        /// The FormatedParty for the first interaction
        /// </summary>
        private IFormattedParty initialFormattedParty;

        /// <summary>
        /// Object to save invite management
        /// Because this object is used to check if a new chat request is an auto-answer chat request.
        /// </summary>
        private IInteractionInternalConferenceInviteManager interactionChatInviteManager;

        /// <summary>
        /// Indicates if the UCS connection is opened or not
        /// </summary>
        private IUcsConnectionState ucsConnectionState;

        /// <summary>
        /// The emoticon manager service
        /// </summary>
        private IEmoticonManager emoticonManager;

        /// <summary>
        /// Backing field for EmbeddedBundleUid. It stays null until the first Held update received
        /// while online, when Update takes the value from the IW_EmbeddedBundleUid attached data
        /// or, if that is empty, creates a new GUID.
        /// </summary>
        private string embeddedBundleUid;

        /// <summary>
        /// Auto reconnect
        /// </summary>
        private bool isInProgressAttemps;
        /// <summary>
        /// Set to true by the first Opened event, by any update that reports the chat offline, and
        /// at the end of a failed reconnect cycle. In the shown code it is only ever set to true.
        /// While it is false, RefreshPossibles turns every agent action off.
        /// </summary>
        private bool isOpenedOneTime;

        /// <summary>
        /// Backing fields for the action flags that RefreshPossibles recomputes. Each matching
        /// property raises PropertyChanged only when the value really changes, so recomputing the
        /// same flags again does not flood the views with notifications.
        /// </summary>
        private bool isItPossibleToReleaseChat;
        private bool isIsDisconnected;
        private bool isItPossibleToInitTransfer = false;
        private bool isItPossibleToInitConference = false;
        private bool isItPossibleToCompleteTransferActiveConsultation = false;
        private bool isItPossibleToCompleteConferenceActiveConsultation = false;

        /// <summary>
        /// The chat protocol channel. It is meant to be assigned only through ChatChannel, whose
        /// setter moves the Opened, Error and Closed handlers, so assigning the field directly
        /// would leave handlers on the wrong channel.
        /// </summary>
        private IClientChannel chatChannel;

        /// <summary>
        /// Snapshot of IsItPossibleToSubmitNewCallback, taken by the first RefreshPossibles call
        /// before anything has turned it off. Later calls copy it back after reconnect, restoring
        /// or monitoring has forced the callback flag to false.
        /// </summary>
        private bool? submitNewCallbackPossibleInitialValue = null;

        /// <summary>
        /// Parties that joined in the current transcript delta, keyed by user id. Update clears it
        /// at the start of each transcript pass. orderNewParties keeps the arrival order, because
        /// iterating a Dictionary does not guarantee insertion order.
        /// </summary>
        private Dictionary<string, IChatParty> newParties = new Dictionary<string, IChatParty>();
        /// <summary>
        /// Parties received while this agent is an observer and not the monitoring supervisor.
        /// Update moves all of them into InteractionParties and clears the list once MyVisibility
        /// is no longer Observer.
        /// </summary>
        private IList<IInteractionParty> hiddenParties = new List<IInteractionParty>();
        private List<string> orderNewParties = new List<string>();
        /// <summary>
        /// User ids that left in this delta without having joined in the same delta. These are
        /// parties that may already be shown, so they must be removed from InteractionParties or
        /// hiddenParties.
        /// </summary>
        private List<string> newRemoveParties = new List<string>();
        /// <summary>
        /// User ids of the parties the ESDK currently reports. A new transcript party is shown only
        /// if its id appears here; otherwise a warning is logged and the party is skipped for this
        /// update.
        /// </summary>
        private List<string> esdkUserIdParties = new List<string>();

        /// <summary>
        /// Display names of parties with pending invites, keyed by id and exposed through
        /// IsInvitingParties. invitingPartiesReference holds how many invites are pending for each
        /// id, so the name stays until the last one is removed.
        /// </summary>
        private IDictionary<string, string> isInvitingParties = new ObservableDictionary<string, string>();
        private IDictionary<string, int> invitingPartiesReference = new Dictionary<string, int>();

        /// <summary>
        /// Set when the last visible parties leave. Nothing in the shown code resets it, so the
        /// auto-disconnect branch in Update runs at most once for this interaction.
        /// </summary>
        private bool isAlreadySendedAutoDisconnect;
        /// <summary>
        /// Chat server host and port last accepted from the attached data. Update sets them on a
        /// join and OnRefreshAttachedData compares against them, closing the channel when the
        /// attached values differ.
        /// </summary>
        private string currentHost;
        private string currentPort;
        /// <summary>
        /// Guards the one-time read of MyVisibility from the ESDK interaction in Update. Later
        /// visibility changes come only from transcript NewParty and ReenterInfo events for this
        /// agent's own user id.
        /// </summary>
        private bool visibilityInitialized;
        /// <summary>
        /// Set just before the auto-answer accept command starts. Further Ringing updates for the
        /// same interaction then skip the accept, so an interaction is accepted automatically at
        /// most once.
        /// </summary>
        private bool isAlreadyAutoAnswer;
        /// <summary>
        /// Recomputed on every update that has no pending change-properties request. isMonitored is
        /// true when any party has a supervisor role. isMonitoredByMe is true when that party is
        /// the owner and the team-lead option is on.
        /// </summary>
        private bool isMonitored;
        private bool isMonitoredByMe;
        private bool isItPossibleToCoach;
        /// <summary>
        /// Makes ConfigureAlarm run its body only once, even when the option is missing or cannot
        /// be parsed.
        /// </summary>
        private bool alarmConfigured;

        #region Private Events

        /// <summary>
        /// The attemps event private
        /// </summary>
        private event EventHandler<AttempsEventArgs> AttemptsConnection;

        #endregion Private Events

        /// <summary>
        /// Shared Objects for lock process
        /// </summary>
        private object lockTimer = new object();

        /// <summary>
        /// Timer to reopen the chat session
        /// </summary>
        private System.Threading.Timer timer = null;
        /// <summary>
        /// Copied from the options when a reconnect cycle starts. An option change made during a
        /// cycle therefore takes effect only on the next cycle.
        /// </summary>
        private int attemptsMax = 0;
        /// <summary>
        /// In seconds. The timers multiply it by 1000: a value of 10 gives a 10000 ms reopen delay
        /// and a 15000 ms watchdog delay.
        /// </summary>
        private int reconnectTimeout = 0;
        /// <summary>
        /// Number of the next attempt in the current cycle. It is reset to 0 only in
        /// chatChannel_Closed when a new cycle starts, and incremented by all three retry paths.
        /// </summary>
        private int currentAttemtps = 0;

        /// <summary>
        /// Filled lazily by ReopenCommand. If the lookup returns null, the field stays null and the
        /// lookup is repeated on the next access.
        /// </summary>
        private IChainOfCommand reopenCommand = null;

        /// <summary>
        /// Shared Objects for lock process
        /// </summary>
        private object lockWatchDogTimer = new object();

        /// <summary>
        /// Timer to reopen the chat session if it is stuck
        /// </summary>
        private System.Threading.Timer watchDogTimer = null;

        #endregion

        /// <summary>
        /// The formatted interaction gets a placeholder main party here; Update releases it and
        /// uses the first client party once one appears. IsDisconnected starts true, so
        /// connection-bound actions stay off until a join succeeds.
        /// </summary>
        public InteractionChat(IUnityContainer container, ILogger log, IInteractionManager interactionManager, IEnterpriseServiceProvider entrepriseService, IAgent agent, IConfigManager configManager, IConfigAttachedDataManager configAttachedDataManager)
            : base(container, interactionManager, entrepriseService, agent, configManager, configAttachedDataManager)
        {
            // All log lines of this model go through this child logger, and most of them append
            // this instance to identify the interaction.
            this.log = log.CreateChildLogger("InteractionChat");
            this.log.Debug("InteractionChat()");
            PersonIdsOnEventInvite = new List<string>();
            interactionChatInviteManager = container.Resolve<IInteractionInternalConferenceInviteManager>();
            emoticonManager = container.Resolve<IEmoticonManager>();
            // The emoticon manager is named after InteractionId and also placed in UserData under
            // "EmoticonManager", so it can be reached through the interaction's user data. Release
            // calls its Release.
            emoticonManager.Name = string.Format("EmoticonManager{0}", InteractionId);
            UserData["EmoticonManager"] = emoticonManager;
            ucsConnectionState = container.Resolve<IUcsConnectionState>();
            IFormattedInteractionChat formattedInteractionChat = container.Resolve<IFormattedInteractionChat>();
            // The formatted chat object reads its display options through the contextual
            // configuration of this interaction, not the global one.
            formattedInteractionChat.ConfigManager = ContextualConfigManager;
            FormattedObject = formattedInteractionChat;
            FormattedObject.Id = InteractionId;
            initialFormattedParty = container.Resolve<IFormattedParty>();
            (FormattedInteractionChat as IFormattedInteraction).MainPartyFormattedObject = initialFormattedParty;
            chatParties = new Dictionary<string, IChatParty>();
            // The backing field defaults to false, so this assignment goes through the setter and
            // raises a change notification for IsDisconnected.
            IsDisconnected = true;
            // Each entry is one transcript delta from one update; Update appends them in arrival
            // order under the collection's SyncRoot.
            ChatEvents = new ObservableCollection<ICollection<IChatEvent>>();
        }

        #region Public Properties

        public bool IsItPossibleToAddChatAttachments
        {
            // Computed on each read and never cached. Both the task option and an open UCS
            // connection are needed; no change notification is raised when either of them changes.
            get { return OpenMediaOptions.Default.Task["InteractionWorkspace.Chat.CanTransferFileFromFileSystem"] && ucsConnectionState.IsUcsConnectionOpened; }
        }

        public string EmbeddedBundleUid
        {
            get
            {
                return embeddedBundleUid;
            }
            set
            {
                // PropertyChanged is raised only for a real change, so repeated Held updates that
                // set the same value stay silent.
                if (value != embeddedBundleUid)
                {
                    embeddedBundleUid = value;
                    OnPropertyChanged("EmbeddedBundleUid");
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the Interaction is in progress attemps.
        /// </summary>
        public virtual bool IsInProgressAttemps
        {
            get { return isInProgressAttemps; }
            private set
            {
                // A change recomputes the action flags, the per-party release flags and the debug
                // dump, mirrors the value to the consult interaction and only then notifies, so
                // listeners see consistent flags.
                if (isInProgressAttemps != value)
                {
                    isInProgressAttemps = value;
                    RefreshPossibles(State);
                    this.UpdateIsItPossibleToReleasePartyFromConference();
                    DisplayPossibles("Attemps");
                    if (this.InteractionChatConsult != null)
                    {
                        this.InteractionChatConsult.IsInProgressAttemps = isInProgressAttemps;
                    }
                    OnPropertyChanged("IsInProgressAttemps");
                }
            }
        }

        public bool IsOpenedOneTime
        {
            get { return isOpenedOneTime; }
            private set
            {
                // Same sequence as IsInProgressAttemps: the action flags are refreshed before
                // IsOpenedOneTime is announced and copied to the consult interaction.
                if (isOpenedOneTime != value)
                {
                    isOpenedOneTime = value;
                    RefreshPossibles(State);
                    this.UpdateIsItPossibleToReleasePartyFromConference();
                    DisplayPossibles("IsOpenedOneTime");
                    if (this.InteractionChatConsult != null)
                    {
                        this.InteractionChatConsult.IsOpenedOneTime = isOpenedOneTime;
                    }
                    OnPropertyChanged("IsOpenedOneTime");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Interaction is in progress attemps.
        /// </summary>
        public override bool IsRestoring
        {
            // Uses the base class field isRestoring. Restoring turns off every action in
            // RefreshPossibles and every party release flag, and the value is passed on to the
            // consult interaction.
            get { return isRestoring; }
            set
            {
                if (isRestoring != value)
                {
                    isRestoring = value;
                    RefreshPossibles(State);
                    this.UpdateIsItPossibleToReleasePartyFromConference();
                    DisplayPossibles("IsRestoring");
                    if (this.InteractionChatConsult != null)
                    {
                        this.InteractionChatConsult.IsRestoring = isRestoring;
                    }
                    OnPropertyChanged("IsRestoring");
                }
            }
        }

        public virtual bool IsItPossibleToReleaseChat
        {
            get
            {
                // Written by RefreshPossibles. It is on only while the chat is online and
                // connected, the state allows it and the canRelease option is set.
                return isItPossibleToReleaseChat;
            }
            set
            {
                if (isItPossibleToReleaseChat != value)
                {
                    isItPossibleToReleaseChat = value;
                    OnPropertyChanged("IsItPossibleToReleaseChat");
                }
            }
        }

        public virtual bool IsDisconnected
        {
            get
            {
                // Only this class can change it: join and release results in Update, an offline
                // accept, and the end of a failed reconnect cycle. The setter does not call
                // RefreshPossibles; the flags pick up the value on the next refresh.
                return isIsDisconnected;
            }
            private set
            {
                if (value != isIsDisconnected)
                {
                    isIsDisconnected = value;
                    OnPropertyChanged("IsDisconnected");
                }
            }
        }


        public bool IsItPossibleToInitTransfer
        {
            // Two-step transfer flag, computed with the same state, online and connection checks
            // as one-step transfer but gated by the canTwoStepTransfer option.
            get { return isItPossibleToInitTransfer; }
            set
            {
                if (isItPossibleToInitTransfer != value)
                {
                    isItPossibleToInitTransfer = value;
                    OnPropertyChanged("IsItPossibleToInitTransfer");
                }
            }
        }

        public bool IsItPossibleToInitConference
        {
            get { return isItPossibleToInitConference; }
            set
            {
                if (isItPossibleToInitConference != value)
                {
                    isItPossibleToInitConference = value;
                    OnPropertyChanged("IsItPossibleToInitConference");
                }
            }
        }

        public bool IsItPossibleToCompleteTransferActiveConsultation
        {
            // Only turned off by RefreshPossibles during blocking states; nothing in the shown
            // code turns it on.
            get { return isItPossibleToCompleteTransferActiveConsultation; }
            set
            {
                if (isItPossibleToCompleteTransferActiveConsultation != value)
                {
                    isItPossibleToCompleteTransferActiveConsultation = value;
                    OnPropertyChanged("IsItPossibleToCompleteTransferActiveConsultation");
                }
            }
        }

        public bool IsItPossibleToCompleteConferenceActiveConsultation
        {
            get { return isItPossibleToCompleteConferenceActiveConsultation; }
            set
            {
                if (isItPossibleToCompleteConferenceActiveConsultation != value)
                {
                    isItPossibleToCompleteConferenceActiveConsultation = value;
                    OnPropertyChanged("IsItPossibleToCompleteConferenceActiveConsultation");
                }
            }
        }


        /// <summary>
        /// Gets the interaction chat.
        /// </summary>
        public IChatInteraction EntrepriseChatInteractionCurrent
        {
            // Null when the current enterprise interaction is not a chat interaction. Update reads
            // it without a check once EntrepriseInteractionCurrent is known to be set.
            get { return EntrepriseInteractionCurrent as IChatInteraction; }
        }

        public IClientChannel ChatChannel
        {
            get
            {
                return chatChannel;
            }
            set
            {
                // The handlers are moved from the old channel to the new one, so only one channel
                // at a time reports to this model.
                if (chatChannel != value)
                {
                    // Assigning null detaches the handlers from the old channel. Release and
                    // Update do that before they start the asynchronous disconnect.
                    if (chatChannel != null)
                    {
                        chatChannel.Opened -= this.chatChannel_Opened;
                        chatChannel.Error -= this.chatChannel_Error;
                        chatChannel.Closed -= this.chatChannel_Closed;
                    }
                    chatChannel = value;
                    if (chatChannel != null)
                    {
                        chatChannel.Opened += this.chatChannel_Opened;
                        chatChannel.Error += this.chatChannel_Error;
                        chatChannel.Closed += this.chatChannel_Closed;
                    }
                }
            }
        }

        #endregion

        #region Override Methods

        #region Private Methods

        /// <summary>
        /// Refreshes Possibles Actions
        /// </summary>
        private void RefreshPossibles(InteractionStateType state)
        {
            // The callback option is saved on the first refresh so it can be restored after
            // monitoring or reconnect has turned it off.
            if (!submitNewCallbackPossibleInitialValue.HasValue)
            {
                submitNewCallbackPossibleInitialValue = IsItPossibleToSubmitNewCallback;
            }
            // While reconnecting, before the first open, while restoring, or while a join is
            // pending or required, every agent action is turned off.
            if (IsInProgressAttemps || !IsOpenedOneTime || StatusActionJoin == StateActionJoin.InProgress || StatusActionJoin == StateActionJoin.IsRequired || IsRestoring)
            {
                IsItPossibleToMarkDone = false;
                IsItPossibleToReleaseChat = false;
                IsItPossibleToOneStepTransfer = false;
                IsItPossibleToOneStepConference = false;
                IsItPossibleToConsult = false;
                IsItPossibleToInsertStandardResponse = false;
                IsItPossibleToCoach = false;
                IsItPossibleToInitTransfer = false;
                IsItPossibleToInitConference = false;
                IsItPossibleToCompleteTransferActiveConsultation = false;
                IsItPossibleToCompleteConferenceActiveConsultation = false;
                IsItPossibleToSubmitNewCallback = false;
            }
            else
            {
                // Coaching needs the team-lead chat coaching option, and it is offered only in
                // Classic or BargeIn monitoring mode and only while connected.
                if (!CoreOptions.Default.Task["InteractionWorkspace.TeamLead.canCoachChat"])
                {
                    IsItPossibleToCoach = false;
                }
                else
                {
                    // Teamlead AND Monitoring Mode classic or barge - in
                    if ((MonitoringMode == SupervisorMode.Classic) || (MonitoringMode == SupervisorMode.BargeIn))
                    {
                        IsItPossibleToCoach = !isIsDisconnected;
                    }
                    else
                    {
                        IsItPossibleToCoach = false;
                    }
                }
                // An observer can never release, transfer, conference, consult or submit
                // callbacks; only mark done depends on the chat's state.
                if (MyVisibility == Visibility.Observer)
                {
                    IsItPossibleToReleaseChat = false;
                    IsItPossibleToOneStepTransfer = false;
                    IsItPossibleToOneStepConference = false;
                    IsItPossibleToConsult = false;
                    IsItPossibleToSubmitNewCallback = false;
                    // An observer may mark done only when the chat is idle, offline or has no
                    // joined connection.
                    if ((IsIdle == true) || (!IsOnline) || (StatusActionJoin == StateActionJoin.NoConnectionEstablished))
                    {
                        IsItPossibleToMarkDone = true;
                    }
                    else
                    {
                        IsItPossibleToMarkDone = false;
                    }

                }
                else
                {
                    // Transfer, conference and release are offered only in these states and only
                    // while online and connected.
                    bool isFullState = (state == InteractionStateType.Held) || (state == InteractionStateType.None) ||
                                       (state == InteractionStateType.Talking) || (state == InteractionStateType.Ringing) ||
                                       (state == InteractionStateType.Reserved);
                    // Example: in Talking, online, connected and with canRelease on, the flag is
                    // true. In Ended it is false whatever the option says, because Ended is not in
                    // isFullState.
                    this.IsItPossibleToReleaseChat = isFullState
                                                         ? (IsOnline && !isIsDisconnected) &&
                                                           openMediaOptions.Task[
                                                               "InteractionWorkspace.Chat.canRelease"]
                                                         : false;
                    this.IsItPossibleToOneStepTransfer = isFullState
                                                             ? (IsOnline && !isIsDisconnected) &&
                                                               openMediaOptions.Task[
                                                                   "InteractionWorkspace.Chat.canOneStepTransfer"]
                                                             : false;
                    this.IsItPossibleToOneStepConference = isFullState
                                                               ? (IsOnline && !isIsDisconnected) &&
                                                                 openMediaOptions.Task[
                                                                     "InteractionWorkspace.Chat.canOneStepConference"]
                                                               : false;

                    this.IsItPossibleToInitTransfer = isFullState
                                                          ? (IsOnline && !isIsDisconnected) &&
                                                            openMediaOptions.Task[
                                                                "InteractionWorkspace.Chat.canTwoStepTransfer"]
                                                          : false;
                    this.IsItPossibleToInitConference = isFullState
                                                            ? (IsOnline && !isIsDisconnected) &&
                                                              openMediaOptions.Task[
                                                                  "InteractionWorkspace.Chat.canTwoStepConference"]
                                                            : false;
                    // Held counts as finished only when disconnected. With other states not listed
                    // here, mark done keeps its earlier value.
                    if (((state == InteractionStateType.Held) && isIsDisconnected) || (state == InteractionStateType.Ended))
                    {
                        IsItPossibleToMarkDone = true;
                    }
                    if ((state == InteractionStateType.Held) && !isIsDisconnected)
                    {
                        IsItPossibleToMarkDone = false;
                    }
                    // In BargeIn mode, or with no monitoring, consult follows the mark-done flag
                    // that was just computed.
                    if ((MonitoringMode == SupervisorMode.Classic) || (MonitoringMode == SupervisorMode.MonitoringCoaching))
                    {
                        IsItPossibleToConsult = false;
                        IsItPossibleToSubmitNewCallback = false;
                    }
                    else
                    {
                        // Consult is allowed only while the chat is not finished. Classic and
                        // coaching monitors can never consult or submit callbacks.
                        IsItPossibleToConsult = !IsItPossibleToMarkDone;
                        if (submitNewCallbackPossibleInitialValue.HasValue)
                        {
                            IsItPossibleToSubmitNewCallback = submitNewCallbackPossibleInitialValue.Value;
                        }
                    }
                }
                // Standard responses need an unfinished, online and connected chat. Example: an
                // Ended state sets IsItPossibleToMarkDone, which turns this flag off.
                IsItPossibleToInsertStandardResponse = !IsItPossibleToMarkDone && (IsOnline) && !isIsDisconnected;
            }
        }

        /// <summary>
        /// Raises AttemptsConnection with the number of the attempt being started. The numbers
        /// start at 0 in each cycle.
        /// </summary>
        private void OnAttempts(int attemps)
        {
            if (AttemptsConnection != null)
            {
                this.AttemptsConnection(this, new AttempsEventArgs(attemps));
            }
        }

        /// <summary>
        /// The first close starts a reconnect cycle by creating the reopen timer. Any close while
        /// that timer exists counts as a failed attempt: the timer is re-armed, or the cycle ends
        /// once currentAttemtps exceeds attemptsMax.
        /// </summary>
        private void chatChannel_Closed(object sender, EventArgs e)
        {
            // When e is not ClosedEventArgs, nothing is logged, but the reconnect logic below
            // still runs.
            ClosedEventArgs args = e as ClosedEventArgs;
            if (args != null)
            {
                if (args.Cause != null)
                {
                    if (args.Cause is ProtocolException)
                    {
                        ProtocolException pe = args.Cause as ProtocolException;
                        // An authentication failure is logged as an error in addition to the
                        // warning below; the reconnect cycle still starts.
                        if (pe != null && pe.InnerException is System.Security.Authentication.AuthenticationException)
                        {
                            log.ErrorFormat("AuthenticationException: {0}, the channel is closed, {1}",
                                pe.InnerException.Message, this);
                        }
                    }
                    log.WarnFormat("Protocol Closed  message:'{0}' Previous Channel State:'{1}, {2}'",
                        args.Cause, args.PreviousChannelState.ToString(), this);
                }
                else
                {
                    log.WarnFormat("Protocol Closed  message:'{0}' Previous Channel State:'{1}, {2}'",
                        args.Cause != null ? args.Cause.Message : "", args.PreviousChannelState.ToString(), this);
                }
            }
            // This only logs. The timer is still created, so with zero attempts configured one
            // reopen still fires, and the next close ends the cycle because 1 exceeds 0.
            if (openMediaOptions.ChatReconnectTimeout < 1 || openMediaOptions.ChatReconnectAttempts < 1)
            {
                log.WarnFormat("Reconnect, the configuration denied reconnect attemps, {0}", this);
            }

            // A null timer marks the start of a reconnect cycle; a non-null timer means a cycle is
            // already running and this close counts as one more failed attempt.
            if (timer == null)
            {
                reconnectTimeout = openMediaOptions.ChatReconnectTimeout;
                attemptsMax = openMediaOptions.ChatReconnectAttempts;
                log.InfoFormat("Reconnect Start timeout:'{0}'in second(s), Attempts:'{1}', {2}", reconnectTimeout, attemptsMax, this);
                if (this.ChatChannel != null && this.ChatChannel.Protocol != null)
                {
                    // The counter is reset only here, so each new cycle starts again from attempt
                    // 0.
                    currentAttemtps = 0;
                    IsInProgressAttemps = true;
                    // No need to do it again for other attempts which use the same timer
                    lock (lockTimer)
                    {
                        // Due time 0 and period 0 fire TimerCallbackEvent once, at once, on a
                        // thread-pool thread. Without a channel or protocol, no timer is created,
                        // and the next close tries to start a cycle again.
                        timer = new System.Threading.Timer(TimerCallbackEvent, null, 0, 0);
                    }
                }
            }
            else
            {
                // A null channel means Release or an idle disconnect has dropped it. The close is
                // then ignored and the timer keeps its last schedule.
                if (this.ChatChannel != null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Attempts current:'{0}' max:'{1}' [Reconnect Channel] ,{2}", currentAttemtps, attemptsMax, this);
                    }
                    // The comparison is <=, so with attemptsMax = 3 attempts numbered 0 to 3 are
                    // reported before giving up, four re-arms in all.
                    if (currentAttemtps <= attemptsMax)
                    {
                        // ReopenCommand this time The Commands OpenInteraction.ReOpenChatChannelCommand is not supported (Form Chat Channel close Notify)
                        // because Reopen is just the open command but It needs particular command (Connect)
                        // (This open command is dedicated for OpenAsync the channel). 
                        if (this.ChatChannel.Protocol != null)
                        {
                            OnAttempts(currentAttemtps);
                            currentAttemtps++;

                            lock (lockTimer)
                            {
                                if (timer != null)
                                {
                                    // The period is 0, so the timer fires once, reconnectTimeout
                                    // seconds from now. A timeout of 10 gives a due time of 10000
                                    // ms.
                                    timer.Change(reconnectTimeout * 1000, 0);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Close Attemps
                        lock (lockTimer)
                        {
                            if (timer != null)
                            {
                                // Change(-1, -1) stops the timer before Dispose. Setting it to
                                // null lets the next close start a fresh cycle.
                                timer.Change(-1, -1);
                                timer.Dispose();
                                timer = null;
                            }
                        }

                        // Publishes a join-error alert for this case. The same alert ends the
                        // watchdog and join-error retry paths.
                        container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(CaseId) { Id = "Windows.ChatView.ErrorMessageJoin", Target = "Text" });
                        IsDisconnected = true;
                        // A join that was still required can no longer be completed, so actions
                        // blocked by IsRequired move to the NoConnectionEstablished branch of
                        // RefreshPossibles.
                        if (this.StatusActionJoin == StateActionJoin.IsRequired)
                        {
                            this.StatusActionJoin = StateActionJoin.NoConnectionEstablished;
                        }
                        // State itself did not change; the notification makes bound views read the
                        // state and flags again after the failure.
                        OnPropertyChanged("State");
                        IsInProgressAttemps = false;
                        // IsOpenedOneTime is set so that RefreshPossibles stops treating the chat
                        // as never opened and re-enables mark done and similar actions.
                        IsOpenedOneTime = true;

                        if (log.IsInfoEnabled)
                        {
                            log.DebugFormat("Attempts is finished [Reconnect Channel], {0}", this);
                        }

                        // FailedReconnectEvent is raised last, after the flags have been updated,
                        // so handlers see the chat as disconnected.
                        OnFailedReconnectEvent();
                    }
                }
            }
        }

        /// <summary>
        /// Only logs. Reconnect is driven by the Closed event, not by Error.
        /// </summary>
        private void chatChannel_Error(object sender, EventArgs e)
        {
            IProtocol protocol = sender as IProtocol;
            if (protocol != null)
            {
                log.InfoFormat("Protocol {0} Error {1}, {2}", protocol.Endpoint, e.ToString(), this);
            }
            else
            {
                log.InfoFormat("Protocol Error {0}, {1}", e.ToString(), this);
            }
        }

        private void chatChannel_Opened(object sender, EventArgs e)
        {
            // Setting this the first time triggers RefreshPossibles through the setter, turning on
            // the actions that depend on an opened channel.
            IsOpenedOneTime = true;
            string strEndpoint = "";
            OpenedEventArgs args = e as OpenedEventArgs;
            if (args != null)
            {
                // The endpoint is read only for the debug log; it stays empty for other event
                // argument types.
                strEndpoint = args.Endpoint.ToString();
            }
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Opened {0}[{1}],{2}", ChatChannel.Name, strEndpoint, this);
            }
            // IgnoreCloseEvent is cleared here, but chatChannel_Closed never reads it.
            IgnoreCloseEvent = false;
            // A live timer means this open ends a reconnect cycle. The reopen timer is swapped for
            // a one-shot timer that runs the reconnect command on a pool thread at once.
            if (timer != null)
            {
                log.InfoFormat("Try to reconnect to chat session {0}", this);
                lock (lockTimer)
                {
                    timer.Change(-1, -1);
                    timer.Dispose();
                    timer = null;
                    // The replacement is created disabled and then started with due time 0, so
                    // TimerCallbackReconnectEvent runs once, at once. The timer field then holds
                    // this one-shot timer, which Update disposes when the reconnect reply arrives.
                    timer = new System.Threading.Timer(TimerCallbackReconnectEvent, null, Timeout.Infinite, Timeout.Infinite);
                    timer.Change(0, 0);
                }
            }
        }
        /// <summary>
        /// Cached lookup of the chain named InteractionChatReopenChannel; TimerCallbackEvent passes
        /// this interaction to it.
        /// </summary>
        private IChainOfCommand ReopenCommand
        {
            get
            {
                if (reopenCommand == null)
                {
                    reopenCommand = this.container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatReopenChannel");
                }
                return reopenCommand;
            }
        }

        /// <summary>
        /// This runs on a thread-pool thread. It reopens the channel when the protocol is Closed; an
        /// open that fails closes it again, which re-arms the timer for the next attempt.
        /// </summary>
        private void TimerCallbackEvent(object state)
        {
            //Check if this is closed
            if (this.ChatChannel != null && this.ChatChannel.Protocol != null && this.ChatChannel.Protocol.State == ChannelState.Closed)
            {
                // Only a BasicChatProtocol channel is reopened; with any other protocol the
                // callback does nothing and the cycle waits for another close.
                BasicChatProtocol chatprotocol = this.ChatChannel.Protocol as BasicChatProtocol;
                if (chatprotocol != null && ReopenCommand != null)
                {
                    // Runs synchronously on the timer's pool thread. If the reopen fails, the
                    // channel's Closed event feeds the next attempt back into chatChannel_Closed.
                    ReopenCommand.Execute(this);
                }
            }
        }
        /// <summary>
        /// The watchdog is armed before the reconnect command starts. If no response with the
        /// ReconnectChatContext correlator arrives in time, the watchdog retries.
        /// </summary>
        private void TimerCallbackReconnectEvent(object state)
        {
            // Resolved by name on each call. If no such chain exists, neither the watchdog nor the
            // command is started.
            IChainOfCommand reconnectChatCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatReconnect");
            if (reconnectChatCommand != null)
            {
                lock (lockWatchDogTimer)
                {
                    if (watchDogTimer == null)
                    {
                        // Init Watch Dog timer (has not been Fired yet)
                        watchDogTimer = new System.Threading.Timer(WatchDogTimerCallbackReconnectEvent, null, Timeout.Infinite, Timeout.Infinite);
                    }
                    // The watchdog waits 5 s beyond the reconnect timeout. A timeout of 10 gives
                    // (10 + 5) * 1000 = 15000 ms, one shot.
                    watchDogTimer.Change((this.reconnectTimeout + 5) * 1000, 0);
                }
                // The context id is sent as CorrelatorData. Update finds it under
                // "ReconnectChatContext" to recognise the reconnect response and stop the
                // watchdog.
                string context = container.Resolve<IContextManager>().AddContext(null, "ReconnectChatContext", "ReconnectChatCommand");
                // BeginExecute runs the command asynchronously and EndExecute completes it in the
                // callback. The reply is matched in Update through the correlator context.
                reconnectChatCommand.BeginExecute(new Dictionary<string, object> { { "CommandParameter", this }, { "CorrelatorData", context } }, 
                    ar => reconnectChatCommand.EndExecute(ar), null);
            }
        }

        /// <summary>
        /// This fires when a reconnect produced no matching event in time. It shares
        /// currentAttemtps with the channel-close path, so both paths together are limited by
        /// attemptsMax.
        /// </summary>
        private void WatchDogTimerCallbackReconnectEvent(object state)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Attempts current:'{0}' max:'{1}' [Reconnect WatchDog Session] ,{2}", currentAttemtps, attemptsMax, this);
            }
            if (currentAttemtps <= attemptsMax)
            {
                // The attempt is counted before the command is sent, so attempt numbers stay in
                // step with the close path when both paths retry.
                OnAttempts(currentAttemtps);
                currentAttemtps++;

                lock (lockWatchDogTimer)
                {
                    // The watchdog is re-armed for another (reconnectTimeout + 5) seconds before
                    // the retry is sent, so a lost retry also triggers the next attempt.
                    watchDogTimer.Change((this.reconnectTimeout + 5) * 1000, 0);
                }

                // hit the chat connection again 
                IChainOfCommand reconnectChatCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatReconnect");
                if (reconnectChatCommand != null)
                {
                    // Each retry registers a new context id. Update stops the watchdog when a
                    // reply carries a matching id.
                    string context = container.Resolve<IContextManager>().AddContext(null, "ReconnectChatContext", "ReconnectChatCommand");
                    reconnectChatCommand.BeginExecute(new Dictionary<string, object> { { "CommandParameter", this }, { "CorrelatorData", context } }, 
                        ar => reconnectChatCommand.EndExecute(ar), null);
                }
            }
            else
            {
                // The watchdog is only paused here, not disposed; Release disposes it.
                lock (lockWatchDogTimer)
                {
                    watchDogTimer.Change(-1, -1);
                }

                // The same end-of-cycle sequence as in chatChannel_Closed: alert, disconnected
                // flag, join status, State notification, then FailedReconnectEvent.
                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(CaseId) { Id = "Windows.ChatView.ErrorMessageJoin", Target = "Text" });
                IsDisconnected = true;
                if (this.StatusActionJoin == StateActionJoin.IsRequired)
                {
                    this.StatusActionJoin = StateActionJoin.NoConnectionEstablished;
                }
                OnPropertyChanged("State");
                IsInProgressAttemps = false;
                IsOpenedOneTime = true;

                if (log.IsInfoEnabled)
                {
                    log.DebugFormat("Attempts is finished [Reconnect WatchDog Session], {0}", this);
                }

                OnFailedReconnectEvent();
            }
        }

        #region ReconnectedAttemptsHandlers

        /// <summary>
        /// Occurs when Chat is Reconnected.
        /// </summary>
        public event EventHandler<EventArgs> ReconnectedEvent;

        /// <summary>
        /// Raises the <see cref="E:Reconnected"/> event.
        /// </summary>
        private void OnResetMessageEvent()
        {
            // Raised by Update after a reconnect reply that is not a join error. By then the party
            // lists are cleared for the transcript to rebuild them. The event arguments are null.
            if (ReconnectedEvent != null)
            {
                this.ReconnectedEvent(this, null);
            }
        }

        public event EventHandler<EventArgs> FailedReconnectEvent;

        /// <summary>
        /// Raised by each of the three paths that give up after more than attemptsMax attempts. The
        /// event arguments are null.
        /// </summary>
        private void OnFailedReconnectEvent()
        {
            if (FailedReconnectEvent != null)
            {
                this.FailedReconnectEvent(this, null);
            }
        }

        #endregion ReconnectedAttemptsHandlers
        #endregion Private Methods

        public DateTime SessionStartDate
        {
            // Read from the ESDK chat interaction. Update adds a party's TimeShift seconds to it
            // to get MyJoinedDate.
            get { return EntrepriseChatInteractionCurrent.SessionStartDate; }
        }

        /// <summary>
        /// Each element is the transcript collection of one update. Release clears it.
        /// </summary>
        public ObservableCollection<System.Collections.Generic.ICollection<IChatEvent>> ChatEvents { get; private set; }

        /// <summary>
        /// An observer cannot set a disposition code when the ESDK visibility is Observer or
        /// Principal; in any other case the base rules apply.
        /// </summary>
        public override bool CreateDispositionCode()
        {
            // With the option off, the method returns false and leaves
            // IsItPossibleToCreateDispositionCode unchanged.
            if (coreOptions.Task["InteractionWorkspace.Chat.canSetInteractionDisposition"] == true)
            {
                if (EntrepriseChatInteractionCurrent.VisibilityMode == Visibility.Observer ||
                    EntrepriseChatInteractionCurrent.VisibilityMode == Visibility.Principal)
                {
                    if (MyVisibility == Visibility.Observer)
                    {
                        // An observer in an Observer- or Principal-mode chat gets the flag
                        // cleared, and the method then falls through to return false.
                        IsItPossibleToCreateDispositionCode = false;
                    }
                    else
                    {
                        return base.CreateDispositionCode();
                    }
                }
                else
                {
                    return base.CreateDispositionCode();
                }
            }

            return false;
        }

        public override void Release()
        {
            // The base class is released first; the chat-specific parts, the watchdog and the
            // channel follow.
            base.Release();
            ChatEvents.Clear();
            if (this.emoticonManager != null)
            {
                emoticonManager.Release();
            }
            // The loop casts each value to ChatParty; Update stores only ChatParty instances in
            // chatParties.
            foreach (ChatParty party in chatParties.Values)
            {
                //---- Release Formated Params ---
                if (party.FormattedObject != null)
                {
                    party.FormattedObject.Release();
                }
            }
            chatParties.Clear();
            invitingPartiesReference.Clear();
            PersonIdsOnEventInvite.Clear();

            // The watchdog is disposed before the channel is dropped so a late callback cannot
            // reconnect a released interaction.
            lock (lockWatchDogTimer)
            {
                if (watchDogTimer != null)
                {
                    watchDogTimer.Change(-1, -1);
                    watchDogTimer.Dispose();
                    watchDogTimer = null;
                }
            }

            if (this.ChatChannel != null)
            {
                IClientChannel channel;

                channel = this.ChatChannel;
                // Clearing the property detaches this model's handlers, so closing the channel
                // during the disconnect does not start a reconnect cycle.
                this.ChatChannel = null;

                IChainOfCommand disconnectChatSessionChannelCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatDisconnectChatSessionChannel");
                if (disconnectChatSessionChannelCommand != null)
                {
                    // The disconnect runs asynchronously with the detached channel as its
                    // parameter; Release does not wait for it.
                    disconnectChatSessionChannelCommand.BeginExecute(new
                                                  Dictionary
                                                      <string, object>
                                              { { "CommandParameter", channel } },
                                          x => disconnectChatSessionChannelCommand.EndExecute(x), null);
                }
            }
        }

        protected override void OnRefreshAttachedData()
        {
            base.OnRefreshAttachedData();

            // A host or port change is ignored while reconnect attempts run. Otherwise it closes
            // the channel, which starts the reconnect cycle in chatChannel_Closed.
            if (!IsInProgressAttemps)
            {
                // Reads ChatServerHost and ChatServerPort from the full attached data.
                KeyValueCollection collection = this.GetAllAttachedData();
                if (collection != null)
                {
                    string switchServerHost = collection.GetAsString("ChatServerHost");
                    string switchServerPort = collection.GetAsString("ChatServerPort");

                    // The first value seen becomes the baseline, so the first attached data never
                    // triggers a close.
                    if (string.IsNullOrEmpty(currentHost))
                    {
                        currentHost = switchServerHost;
                    }
                    if (string.IsNullOrEmpty(currentPort))
                    {
                        currentPort = switchServerPort;
                    }
                    // if there has any change
                    if (switchServerPort != currentPort || currentHost != switchServerHost)
                    {
                        if (log.IsWarnEnabled)
                        {
                            log.WarnFormat("Information Chat Server has been changed , Close the Channel {0} {1}", ChatChannel.Name, this);
                        }
                        ChatChannel.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Application ids of the parties on the last incoming Ringing event. The list is cleared
        /// and refilled for each such event, and Release clears it.
        /// </summary>
        public IList<string> PersonIdsOnEventInvite
        {
            get;
            protected set;
        }

        /// <summary>
        /// Set when a party leaves with the inactivity reason code. Nothing in the shown code
        /// clears it.
        /// </summary>
        protected bool IsInactivityTimeoutChatServer { get; set; }

        /// <summary>
        /// Update function is called when a new TServer event arrives on the Interaction
        /// </summary>
        /// <param name="tsp">TServer event</param>
        public override void Update(IEnvelope<Torravan.Enterprise.Model.Interaction.IInteraction> tsp)
        {
            #region N18.02 - Handle Attemps

            // Incomplete envelopes are logged and dropped before base.Update, so the model is not
            // changed.
            if (tsp == null)
            {
                log.WarnFormat("InteractionChat.Update - tsp is null {0}", this);
                return;
            }
            if (tsp.Header == null)
            {
                log.WarnFormat("InteractionChat.Update - tsp.Header is null {0}", this);
                return;
            }
            if (tsp.Body == null)
            {
                log.WarnFormat("InteractionChat.Update - tsp.Body is null {0}", this);
                return;
            }

            // The base class processes the envelope first. The chat logic below reads
            // EntrepriseInteractionCurrent afterwards.
            base.Update(tsp);

            // Used only in log lines. It keeps this text when the envelope has no context message.
            string messageName = "uncomplete event";

            if (tsp.Header.CurrentContext != null && tsp.Header.CurrentContext.msg != null)
            {

                messageName = tsp.Header.CurrentContext.msg.Name;
            }
            if (tsp.Header.CurrentContext != null)
            {
                // An incoming Ringing event is an invite, so its party list replaces the previous
                // one.
                if (tsp.Header.CurrentContext.ContextState == ContextStateType.Incoming && tsp.Body != null && tsp.Body.State == InteractionStateType.Ringing)
                {
                    PersonIdsOnEventInvite.Clear();
                    foreach (IParty party in tsp.Body.Parties)
                    {
                        // Parties without an application id are skipped.
                        string personId = party.Translate(PartyTranslationType.ApplicationId);
                        if (!string.IsNullOrEmpty(personId))
                        {
                            PersonIdsOnEventInvite.Add(personId);
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("The party (personId) {0} is present on EventInvite", personId);
                            }
                        }
                    }
                }
            }

            // Runs its body only on the first update.
            ConfigureAlarm();

            if (EntrepriseInteractionCurrent != null)
            {
                // An empty user id from the ESDK leaves the previous MyUserId in place.
                if (!string.IsNullOrEmpty(EntrepriseChatInteractionCurrent.UserId))
                {
                    MyUserId = EntrepriseChatInteractionCurrent.UserId;
                }

                // Get the Visibility of the Interaction  
                //This value could not be set to us for all events, invite events     
                //for example. Therefore we added this condition to get only one time the value                            
                if (!visibilityInitialized)
                {
                    visibilityInitialized = true;
                    MyVisibility = EntrepriseOpenMediaInteractionCurrent.VisibilityMode;
                }

                // IsOnline is copied on every update. An offline chat has no session to open;
                // without the next step the !IsOpenedOneTime check in RefreshPossibles would keep
                // all actions off.
                IsOnline = EntrepriseChatInteractionCurrent.IsOnline;
                if (!this.IsOnline)
                {
                    this.IsOpenedOneTime = true;
                }
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("IsOnline :'{0}',{1}", IsOnline, this);
                }

                // isJoinAction marks a join that returned EventError. isChangeProperties marks a
                // pending change-properties request; the party roles are then left unchanged for
                // this update.
                bool isJoinAction = false;
                bool isChangeProperties = false;

                // The request is reachable only on the concrete Envelope type. For any other
                // envelope the request-based checks below are skipped.
                Envelope<Torravan.Enterprise.Model.Interaction.IInteraction> tEnvelope = tsp as Envelope<Torravan.Enterprise.Model.Interaction.IInteraction>;
                // An accept that comes back offline means no chat session can be joined. The chat
                // is marked disconnected and a critical alert is published.
                if (tEnvelope != null && tEnvelope.request != null && tEnvelope.request.Msg != null && tEnvelope.request.Msg.Name == "RequestAccept" && !this.IsOnline)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("AcceptInteraction returns IsOnline :'{0}', No join sessions ,{1}", IsOnline, this);
                    }
                    // Setting this through the property recomputes the action flags with the
                    // current state.
                    this.StatusActionJoin = StateActionJoin.NoConnectionEstablished;

                    IsDisconnected = true;
                    container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new Infrastructure.Events.Alert
                    {
                        Section = CaseId, 
                        Severity = SeverityType.Critical,
                        Id = "Windows.ChatView.ErrorMessageIsOffLine",
                        Target = "Text"
                    });

                }


                if (tEnvelope != null && tEnvelope.request != null && tEnvelope.request.Msg != null)
                {
                    if (tEnvelope.request.Msg.Name == "RequestJoin" && tsp.Header.CurrentContext != null)
                    {
                        IMessage msg = tsp.Header.CurrentContext.msg;
                        KeyValueCollection collection = this.GetAllAttachedData();
                        if (msg.Name == "EventError")
                        {
                            isJoinAction = true;
                            // ErrorId 8200 on a join is treated as a join that is already in
                            // place, so the chat is marked connected and the server host and port
                            // are saved.
                            if (tsp.Header.CurrentContext.msg["ErrorId"].ToString() == "8200")
                            {
                                if (collection != null)
                                {
                                    currentHost = collection.GetAsString("ChatServerHost");
                                    currentPort = collection.GetAsString("ChatServerPort");
                                }
                                // Confirmed
                                IsDisconnected = false;
                            }
                            else
                            {
                                IsDisconnected = true;
                            }
                        }
                        else
                        {
                            // A successful join records the host and port actually joined as the
                            // baseline for OnRefreshAttachedData.
                            if (collection != null)
                            {
                                currentHost = collection.GetAsString("ChatServerHost");
                                currentPort = collection.GetAsString("ChatServerPort");
                            }
                            IsDisconnected = false;
                        }
                    }
                    if (tEnvelope.request.Msg.Name == "RequestReleaseParty")
                    {
                        // The cast fails for another message type. request is then null and the
                        // chat is marked connected.
                        RequestReleaseParty request = tEnvelope.request.Msg as RequestReleaseParty;
                        // Only a release of this agent's own user id disconnects the chat;
                        // releasing any other party leaves it connected.
                        if (request != null && request.UserId == this.MyUserId)
                        {
                            IsDisconnected = true;
                        }
                        else
                        {
                            IsDisconnected = false;
                        }
                    }
                    if (tEnvelope.request.Msg.Name == "RequestChangeProperties")
                    {
                        // Only remembered here; it decides below whether party roles and
                        // monitoring flags are recomputed.
                        isChangeProperties = true;
                    }
                }

                if (log.IsDebugEnabled && EntrepriseChatInteractionCurrent.Transcript != null)
                {
                    log.DebugFormat("The transcript contains {0} ChatEvent(s), {1}", EntrepriseChatInteractionCurrent.Transcript.Count, messageName);
                }

                // State takes the ESDK state before the checks below, which read it.
                State = EntrepriseInteractionCurrent.State;

                // Once Held, the interaction is answered, so its auto-answer mark is removed and
                // it is no longer pending.
                if (EntrepriseInteractionCurrent.State == InteractionStateType.Held)
                {
                    interactionChatInviteManager.RemoveIsAutoAnswerInteraction(EntrepriseInteractionCurrent.Id);
                    this.IsPending = false;
                    if (IsOnline)
                    {
                        if (string.IsNullOrEmpty(EmbeddedBundleUid))
                        {
                            string embeddedBundleUidString = GetAttachedData("IW_EmbeddedBundleUid") as string;
                            if (string.IsNullOrEmpty(embeddedBundleUidString))
                            {
                                Guid g = Guid.NewGuid();
                                EmbeddedBundleUid = g.ToString();
                                // The new id goes into the IW_DelegateAttachedData collection in
                                // UserData. The collection is created if missing, so the id is
                                // kept with the other delegated attached data.
                                KeyValueCollection dataCollection = UserData.TryGetValue<string, object>("IW_DelegateAttachedData") as KeyValueCollection;
                                if (dataCollection == null)
                                {
                                    dataCollection = new KeyValueCollection();
                                    UserData["IW_DelegateAttachedData"] = dataCollection;
                                }
                                dataCollection["IW_EmbeddedBundleUid"] = EmbeddedBundleUid;
                            }
                            else
                            {
                                EmbeddedBundleUid = embeddedBundleUidString;
                            }
                        }
                    }
                }

                // This reads State just after it was set, so oldState equals the current ESDK
                // state, not the state before this event.
                InteractionStateType oldState = this.State;
                if (EntrepriseInteractionCurrent.State == InteractionStateType.Ringing)
                {
                    #region N18.02 - Handle Attemps
                    // An online incoming Ringing event requires a join. IsRequired keeps every
                    // action off in RefreshPossibles until the join finishes or fails.
                    if ((IsOnline && tsp.Header.CurrentContext != null && tsp.Header.CurrentContext.ContextState == ContextStateType.Incoming))
                    {
                        StatusActionJoin = StateActionJoin.IsRequired;
                    }
                    #endregion
                    // Auto-answer starts only with no auto-answer timer (<= 0) and only on an
                    // incoming or system event. isAlreadyAutoAnswer keeps repeated Ringing events
                    // from accepting twice.
                    if (IsAutoAnwser())
                    {
                        if (this.coreOptions.MediaTypeAutoAnswerTimer("chat") <= 0)
                        {
                            if (tsp.Header.CurrentContext != null)
                            {
                                if ((tsp.Header.CurrentContext.Reason & EventInfoReasonType.System) == EventInfoReasonType.System
                                    || tsp.Header.CurrentContext.ContextState == ContextStateType.Incoming)
                                {
                                    // In case of Auto-Answer the Owner is not reserved yet
                                    if (!isAlreadyAutoAnswer)
                                    {
                                        // The accept chain is started asynchronously with this
                                        // interaction as its parameter; the flag is set first so a
                                        // concurrent update cannot start a second accept.
                                        IChainOfCommand acceptChatCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatAcceptChat");
                                        if (acceptChatCommand != null)
                                        {
                                            isAlreadyAutoAnswer = true;
                                            if (log.IsDebugEnabled)
                                            {
                                                log.DebugFormat("auto-answer executes the chain of command InteractionChatAcceptChat {0}", this);
                                            }
                                            acceptChatCommand.BeginExecute(new Dictionary<string, object> { 
                                                { "CommandParameter", this } }, 
                                                ar => acceptChatCommand.EndExecute(ar), null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                #region N18.02 - Restore implementation
                // A correlator found in ReconnectChatContext means this event answers a reconnect
                // or join issued by the timers above.
                if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
                {
                    IContextManager contextManager = container.Resolve<IContextManager>();
                    object ctx = contextManager.GetContext(tsp.Header.CorrelatorData, "ReconnectChatContext");
                    if (ctx != null)
                    {
                        lock (lockWatchDogTimer)
                        {
                            if (watchDogTimer != null)
                            {
                                watchDogTimer.Change(-1, -1);
                            }
                        }
                        // remove
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "ReconnectChatContext");

                        // A restored session also stops the SLA alarm.
                        if (Alarm != null)
                        {
                            Alarm.Stop();
                        }
                        // A reply that is not a join error means the session was restored: all
                        // retries stop and the party lists are cleared so the transcript rebuilds
                        // them.
                        if (!isJoinAction)
                        {
                            this.IsInProgressAttemps = false;
                            lock (lockTimer)
                            {
                                if (timer != null)
                                {
                                    timer.Change(-1, -1);
                                    timer.Dispose();
                                    timer = null;
                                }
                            }
                            // Both party stores are emptied so the restored transcript can add
                            // every party again as new.
                            InteractionParties.Clear();
                            OnPropertyChanged("InteractionPartiesChanged");

                            lock (((ICollection)chatParties).SyncRoot)
                            {
                                chatParties.Clear();
                            }
                            OnResetMessageEvent();
                        }
                        else
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("Attempts current:'{0}' max:'{1}' [Reconnect Session] ,{2}", currentAttemtps, attemptsMax, this);
                            }
                            // A join error during reconnect counts as a failed attempt and re-arms
                            // the reopen timer, using the same <= limit as the channel-close path.
                            if (currentAttemtps <= attemptsMax)
                            {
                                //Send the notification 
                                OnAttempts(currentAttemtps);
                                currentAttemtps++;

                                lock (lockTimer)
                                {
                                    // Unlike the other paths, timer is not null-checked here. It
                                    // is assumed live because a reconnect context exists only
                                    // after a reopen cycle began.
                                    timer.Change(reconnectTimeout * 1000, 0);
                                }
                            }
                            else
                            {
                                lock (lockTimer)
                                {
                                    if (timer != null)
                                    {
                                        timer.Change(-1, -1);
                                        timer.Dispose();
                                        timer = null;
                                    }
                                }

                                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(CaseId) { Id = "Windows.ChatView.ErrorMessageJoin", Target = "Text" });
                                IsDisconnected = true;
                                if (this.StatusActionJoin == StateActionJoin.IsRequired)
                                {
                                    this.StatusActionJoin = StateActionJoin.NoConnectionEstablished;
                                }
                                OnPropertyChanged("State");
                                this.IsInProgressAttemps = false;

                                if (log.IsInfoEnabled)
                                {
                                    log.DebugFormat("Attempts is finished [Reconnect Session], {0}", this);
                                }

                                OnFailedReconnectEvent();
                            }
                        }
                    }
                }
                #endregion N18.02 - Restore implementation

                // These lists hold only this event's transcript delta; they are rebuilt on every
                // update.
                newParties.Clear();
                orderNewParties.Clear();
                esdkUserIdParties.Clear();
                newRemoveParties.Clear();
                // Note: the order of parties depends on what ESDK has computed
                // (as last time got from server)  
                // The list of parties is sent only when ESDK considered there are some changes.

                if (EntrepriseChatInteractionCurrent.Transcript != null)
                {
                    foreach (IChatEvent te in EntrepriseChatInteractionCurrent.Transcript)
                    {
                        if (te is INewParty)
                        {
                            INewParty npArgs = te as INewParty;

                            // A new ChatParty is built for every INewParty event, including events
                            // for a party that is already known.
                            ChatParty party = new ChatParty();

                            party.NickName = npArgs.Nickname;

                            // A generic formatted party is used first; for an agent with a
                            // configuration record it is replaced below.
                            IFormattedParty displayParty = container.Resolve<IFormattedParty>();
                            displayParty.RelatedInteraction = this;
                            party.FormattedObject = displayParty;

                            if (displayParty != null)
                            {
                                displayParty.DisplayName = party.NickName;
                            }
                            party.Name = te.UserId;
                            party.RelatedInteraction = this;
                            party.Visibility = npArgs.Visibility;
                            // TimeShift is the number of seconds between the session start and the
                            // join.
                            party.JoinTimeShift = te.TimeShift;

                            switch (npArgs.Type)
                            {
                                case PartyType.Unknown:
                                    party.PartyType = ChatPartyType.Unknown;
                                    break;
                                case PartyType.Client:
                                    party.PartyType = ChatPartyType.Client;
                                    party.InteractionPartyType = InteractionPartyType.Customer;
                                    // A client party is typed as Customer, takes the customer
                                    // party format options and gets the ContactId attached data.
                                    SetCustomerInformation(party);

                                    party.FormattedObject.OptionId = CoreOptions.Default.FormatCustomerParty;
                                    party.FormattedObject.DefaultOptionFormat = CoreOptions.Default.FormatCustomerPartyDefaultOptionFormat;
                                    //----------------- Build ContactID ---------------
                                    party.UserData["ContactId"] = GetAttachedData("ContactId") as string;

                                    break;
                                // Agents and supervisors both become ChatPartyType.Agent;
                                // supervisors differ only by IsSupervisor, which excludes them
                                // from release from conference.
                                case PartyType.Agent:
                                case PartyType.Supervisor:
                                    party.PartyType = ChatPartyType.Agent;
                                    party.PersonId = npArgs.PersonId;

                                    #region Build the Associated Agent

                                    if (!string.IsNullOrEmpty(npArgs.PersonId))
                                    {
                                        CfgPerson associatedAgent =
                                            container.Resolve<IEvaluateOpenMediaParty>().EvaluteParty(npArgs.PersonId);
                                        if (associatedAgent != null)
                                        {
                                            IFormattedChatAgentParty customAgent = container.Resolve<IFormattedChatAgentParty>();
                                            customAgent.RelatedInteraction = this;
                                            customAgent.LastName = associatedAgent.LastName;
                                            customAgent.FirstName = associatedAgent.FirstName;
                                            customAgent.EmployeeId = associatedAgent.EmployeeID;
                                            customAgent.UserName = associatedAgent.UserName;
                                            customAgent.Nickname = party.NickName;

                                            party.AssociatedAgent = associatedAgent;

                                            party.InteractionPartyType = InteractionPartyType.Agent;

                                            if (party.FormattedObject != null)
                                            {
                                                // The generic formatted party is released before it
                                                // is replaced, so each party keeps one formatted
                                                // object.
                                                party.FormattedObject.Release();
                                            }

                                            party.FormattedObject = customAgent;
                                            if (npArgs.Visibility != Visibility.Observer)
                                            {
                                                // Observer agents are kept out of the formatted
                                                // interaction's party list.
                                                FormattedInteractionChat.AddParty(customAgent);
                                            }
                                        }
                                    }
                                    #endregion Build the Associated Agent

                                    if (npArgs.Type == PartyType.Supervisor)
                                    {
                                        party.IsSupervisor = true;
                                    }
                                    break;
                                case PartyType.External:
                                    party.PartyType = ChatPartyType.External;
                                    break;
                                case PartyType.System:
                                    party.PartyType = ChatPartyType.System;
                                    break;
                            }
                            log.InfoFormat("New party: {0}", party);
                            // External, system, observer and own parties are never listed as new,
                            // so they never appear in InteractionParties. They are still stored in
                            // chatParties.
                            if (npArgs.Type != PartyType.External && npArgs.Type != PartyType.System
                                && MyUserId != party.Name && party.Visibility != Visibility.Observer)
                            {
                                log.InfoFormat("Find party: {0}", party);
                                newParties.Add(party.Name, party);
                                orderNewParties.Add(party.Name);
                            }
                            // For this agent's own join: example, with SessionStartDate at 10:00
                            // UTC and a TimeShift of 90, MyJoinedDate is 10:01:30 UTC converted to
                            // local time.
                            if (MyUserId == party.Name)
                            {
                                MyVisibility = te.Visibility;
                                MyJoinedDate = SessionStartDate.ToLocalTime().Add(new TimeSpan(0, 0, te.TimeShift));
                                MyJoinTimeShift = te.TimeShift;
                            }

                            lock (((ICollection)chatParties).SyncRoot)
                            {
                                // The indexer overwrites, so a party that rejoins under the same
                                // user id replaces the earlier entry instead of throwing.
                                chatParties[party.Name] = party;
                            }
                        }
                        else if (te is IPartyLeft)
                        {
                            // A left party is handled as an inactivity close when its reason
                            // carries the inactivity code, and as a forced exit of this agent when
                            // another user asked for it.
                            var partyLeft = te as IPartyLeft;

                            #region N20.02 - Inactivity Timeout ChatServer
                            // Reason code 7 marks a server inactivity close. The flag stays set
                            // for the rest of the interaction and stops later party removals and
                            // auto-disconnect.
                            if (partyLeft.Reason != null && partyLeft.Reason.GetAsInt("ReasonCode") == ReasonCodeInactivityTimeoutChatServer)
                            {
                                if (log.IsWarnEnabled)
                                {
                                    log.WarnFormat("Detect Inactivity Timeout ChatServer {0}", this);
                                }
                                IsInactivityTimeoutChatServer = true;
                            }
                            #endregion
                            // Only a removal of this agent requested by someone else leads to
                            // leaving or disconnecting here.
                            if (MyUserId == partyLeft.UserId)
                            {
                                // So, the interaction has been removed from myself
                                // by another conference actions (transfer, init...)
                                // I must close the interaction
                                if (!string.IsNullOrEmpty(partyLeft.AskerId) &&
                                    partyLeft.AskerId != MyUserId)
                                {
                                    // A silent monitor that owns the supervision keeps the
                                    // interaction and sends no leave request.
                                    if(isMonitoredByMe && this.MonitoringMode == SupervisorMode.Classic){
                                        log.Debug("This Chat Interaction is monitored by me in silent monitoring. So, don't leave the interaction from IxnServer");
                                    }
                                    else{
                                        IsDisconnected = true;

                                        bool isInactivityTimeoutChatLeave = true;
                                        #region N20.02 - Inactivity Timeout ChatServer
                                        // On an inactivity timeout only the agent that is not the
                                        // master party sends the leave, so two agents in one
                                        // conference do not both close it.
                                        if (IsInactivityTimeoutChatServer && AmIMasterPartyInactivityTimeout())
                                        {
                                            // if I was/still Agent AND is Comming from masterparty (parties with higher visibility - roletype agent).
                                            // If we have the case of  2 agents on same conferences, 
                                            // 2 close attempt won't be send. (one for each agent released)
                                            isInactivityTimeoutChatLeave = false;
                                        }
                                        #endregion
                                        if (isInactivityTimeoutChatLeave)
                                        {
                                            // Started asynchronously with this interaction as its
                                            // parameter.
                                            IChainOfCommand leaveInteractionChatCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatLeaveInteractionFromConference");
                                            if (leaveInteractionChatCommand != null)
                                            {
                                                leaveInteractionChatCommand.BeginExecute(new Dictionary<string, object> { { "CommandParameter", this } },
                                                    ar => leaveInteractionChatCommand.EndExecute(ar), null);
                                            }
                                        }
                                    }
                                }
                            }

                            // A party that joined and left within the same transcript is simply
                            // dropped from the new list. Otherwise it must be removed from the
                            // parties already shown.
                            if (newParties.ContainsKey(te.UserId))
                            {
                                log.InfoFormat("Remove found party: {0}", newParties[te.UserId]);
                                newParties.Remove(te.UserId);
                                orderNewParties.Remove(te.UserId);
                            }
                            else
                            {
                                newRemoveParties.Add(te.UserId);
                            }
                        }
                        else if (te is IReenterInfo)
                        {
                            // ReenterInfo reports a visibility change for a known party. Unknown
                            // ids are ignored.
                            IChatParty party = GetChatParty(te.UserId);
                            if (party != null)
                            {
                                party.PreviousVisibility = party.Visibility;
                                party.Visibility = te.Visibility;
                                party.JoinTimeShift = te.TimeShift;
                                if (MyUserId != te.UserId)
                                {
                                    // A re-entered party is put back into newParties, so the
                                    // visibility check below shows or hides it again.
                                    newParties[te.UserId] = party;
                                    if (!orderNewParties.Contains(te.UserId))
                                    {
                                        orderNewParties.Add(te.UserId);
                                    }
                                }
                                else
                                {
                                    // For this agent, only its own visibility fields are updated.
                                    MyPreviousVisibility = MyVisibility;
                                    MyVisibility = te.Visibility;
                                    MyJoinTimeShift = te.TimeShift;
                                }
                            }
                        }
                    }
                }
                #region RequestChangeProperties
                // With a pending change-properties request the party roles are not recalculated,
                // so a role set by a dispatcher is kept until the server confirms it.
                if (!isChangeProperties)
                {
                    // Gets party information only if there is no chage properties request. 
                    // It is to preserve a role change done by a dispacther.
                    bool isSilentMonitoring = false;
                    // The monitoring flags are reset and then rebuilt from the ESDK parties on
                    // each pass.
                    isMonitored = false;
                    isMonitoredByMe = false;
                    if (EntrepriseChatInteractionCurrent.Parties != null)
                    {
                        foreach (IParty e_party in EntrepriseChatInteractionCurrent.Parties)
                        {
                            // DisplayParty is called for every ESDK party in ESDK order.
                            DisplayParty("", e_party);

                            // ESDK user ids are gathered only when there are new parties to check
                            // against them.
                            if (orderNewParties.Count > 0)
                            {
                                string partyPersonId = e_party.Translate(PartyTranslationType.UserId);
                                if (!string.IsNullOrEmpty(partyPersonId))
                                {
                                    esdkUserIdParties.Add(partyPersonId);
                                }
                            }
                            if (CoreOptions.Default.Task["InteractionWorkspace.Chat.Monitoring.ShowSilentMonitoring"])
                            {
                                if (e_party.Role != null && e_party.Role.Visibility == Visibility.Invisible)
                                {
                                        // Silent monitoring is reported only when the option is on
                                        // and some party has the Invisible role visibility.
                                        isSilentMonitoring = true;                                    
                                }
                            }

                            if (e_party.Role != null)
                            {
                                if (e_party.Role.RoleProfile == PartyType.Supervisor)
                                {
                                    isMonitored = true;
                                    if (OpenMediaOptions.Default.Task["InteractionWorkspace.TeamLead.canUse"])
                                    {
                                        if (e_party.IsOwner)
                                        {
                                            isMonitoredByMe = true;
                                            // Principal or Public maps to BargeIn, Observer to
                                            // MonitoringCoaching, Invisible to Classic. Any other
                                            // visibility keeps the previous MonitoringMode.
                                            switch (e_party.Role.Visibility)
                                            {
                                                case Visibility.Principal:
                                                case Visibility.Public:
                                                    this.MonitoringMode = SupervisorMode.BargeIn;
                                                    break;
                                                case Visibility.Observer:
                                                    this.MonitoringMode = SupervisorMode.MonitoringCoaching;
                                                    break;
                                                case Visibility.Invisible:
                                                    this.MonitoringMode = SupervisorMode.Classic;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (orderNewParties.Count > 0)
                    {
                        foreach (string id in orderNewParties)
                        {
                            if (esdkUserIdParties.Contains(id))
                            {
                                // An observer that is not the monitoring supervisor keeps new
                                // parties hidden. They are shown later if this agent stops being
                                // an observer.
                                if ((MyVisibility != Visibility.Observer) || 
                                    (isMonitoredByMe && (MyVisibility == Visibility.Observer)))
                                {
                                    // The cast works because newParties holds ChatParty instances.
                                    IInteractionParty party = newParties[id] as IInteractionParty;
                                    // Only Public parties are shown. A party that re-entered with
                                    // another visibility is taken off the visible list.
                                    if (party.Visibility == Visibility.Public)
                                    {
                                        log.InfoFormat("Add party: {0}", party);
                                        InteractionParties.Add(party);
                                        OnPropertyChanged("InteractionPartiesChanged");
                                    }
                                    else
                                    {
                                        if (InteractionParties.Contains(party))
                                        {
                                            InteractionParties.Remove(party);
                                            log.InfoFormat("Remove party: {0}", party);
                                            OnPropertyChanged("InteractionPartiesChanged");
                                        }
                                    }
                                }
                                else
                                {
                                    log.InfoFormat("Add Hidden party: {0}", newParties[id]);
                                    hiddenParties.Add(newParties[id]);
                                }
                            }
                            else
                            {
                                // A party the ESDK does not report is neither shown nor hidden for
                                // this update.
                                log.WarnFormat("Esdk doesn't known the party: {0}", newParties[id]);
                            }
                        }
                    }

                    // Parties are removed only while connected. After a disconnect the list keeps
                    // showing the last parties.
                    if (!isIsDisconnected)
                    {
                        bool isAllowedToRemoveParty = true;
                        #region N20.02 Detect ChatServer inactivity
                        if (IsInactivityTimeoutChatServer)
                        {
                            isAllowedToRemoveParty = false;
                        }
                        else
                        {
                            // When every visible party has left, auto-disconnect is sent once.
                            // Removal is skipped so the list still shows the last parties.
                            if ((newRemoveParties.Count > 0) && (IsLastParties(newRemoveParties)))
                            {
                                isAllowedToRemoveParty = false;
                                if (!isAlreadySendedAutoDisconnect)
                                {
                                    isAlreadySendedAutoDisconnect = true;
                                    if (this.isMonitoredByMe && this.MonitoringMode == SupervisorMode.Classic)
                                    {
                                        log.Debug("This Chat Interaction is monitored by me in silent monitoring. So, need to close Channel, Set IsDisconnected to true");
                                        IsDisconnected = true;
                                    }
                                    else
                                    {
                                        // A coaching supervisor never auto-disconnects; a silent
                                        // monitor only marks the chat disconnected.
                                        if (this.MonitoringMode != SupervisorMode.MonitoringCoaching)
                                        {
                                            if (!IsInactivityTimeoutChatServer)
                                            {
                                                log.DebugFormat("Auto Disconnect ", this);
                                                IChainOfCommand interactionChatAutoRelease = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatAutoDisconnect");
                                                if (interactionChatAutoRelease != null)
                                                {
                                                    interactionChatAutoRelease.BeginExecute(new Dictionary<string, object> 
                                                    { { "CommandParameter", this },
                                                      { "AfterActionMode", "ForceClose" } }, 
                                                      ar => interactionChatAutoRelease.EndExecute(ar), null);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (isAllowedToRemoveParty)
                            {
                                foreach (string id in newRemoveParties)
                                {
                                    IChatParty party = null;
                                    // Observers keep parties in hiddenParties, so a party that
                                    // left is removed from the list it was placed in.
                                    if ((MyVisibility != Visibility.Observer) || (this.MonitoringMode == SupervisorMode.MonitoringCoaching))
                                    {
                                        // Non-observers and coaching supervisors remove from the
                                        // visible list; other observers remove from hiddenParties.
                                        party = GetPartyByName(id, InteractionParties);
                                        if (party != null)
                                        {
                                            InteractionParties.Remove(party);
                                            log.InfoFormat("Remove party: {0}", party);
                                            OnPropertyChanged("InteractionPartiesChanged");
                                        }
                                    }
                                    else
                                    {
                                        party = GetPartyByName(id, hiddenParties);
                                        if (party != null)
                                        {
                                            hiddenParties.Remove(party);
                                            log.InfoFormat("Remove hidden party: {0}", party);
                                        }
                                    }
                                }
                            }
                        }
                        #endregion N20.02 Detect ChatServer inactivity
                    }

                    // The properties are assigned after all parties have been read, so each of
                    // them notifies at most once per update.
                    IsSilentMonitoring = isSilentMonitoring;
                    IsMonitored = isMonitored;
                    IsMonitoredByMe = isMonitoredByMe;

                    //special case: The actions we can do couldn't not be same if the interaction has been monitoried or not.

                    if ((MyVisibility != Visibility.Observer) && hiddenParties.Count > 0)
                    {
                        // Once the agent is no longer an observer, every hidden party is shown and
                        // the hidden list is emptied.
                        foreach (IInteractionParty party in hiddenParties)
                        {
                            InteractionParties.Add(party);
                            log.InfoFormat("Change Visibility, Show party: {0}", party);
                            OnPropertyChanged("InteractionPartiesChanged");
                        }
                        hiddenParties.Clear();
                    }

                }
                #endregion RequestChangeProperties

                // IsIdle follows the current ESDK state, because oldState was read after State was
                // assigned.
                IsIdle = oldState == InteractionStateType.None || oldState == InteractionStateType.Ended ||
                        oldState == InteractionStateType.Done || oldState == InteractionStateType.Aborted;

                // Refresh agent captions 
                if (oldState == InteractionStateType.Ended && !EntrepriseOpenMediaInteractionCurrent.IsInWorkflow)
                {
                    // Outside a workflow, an Ended chat makes its case data read-only on idle
                    // through the volatile configuration dictionary, if that dictionary exists.
                    IConfigDictionary merged = ContextualConfigManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "IWInxVolatile");
                    if (merged != null)
                    {
                        merged["interaction.case-data.is-read-only-on-idle"] = "true";
                    }
                    if (this.DispositionCode != null)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("[.Dispo.DC.] SetDispositionCodeIdle {0}", this);
                        }
                        // The disposition code becomes idle, read-only and optional once the chat
                        // has ended.
                        this.DispositionCode.IsIdle = true;
                        this.DispositionCode.IsReadOnlyOnIdle = true;
                        this.DispositionCode.IsMandatory = false;
                        OnPropertyChanged("DispositionCode");
                    }
                }

                // An idle chat stops the SLA alarm.
                if (IsIdle && Alarm != null)
                {
                    Alarm.Stop();
                }

                // RefreshPossibles must run before the mark-done check below, because it computes
                // IsItPossibleToMarkDone.
                RefreshPossibles(oldState);
                DisplayPossibles("Event");
                if (IsItPossibleToMarkDone)
                {
                    // When the chat can be marked done, the pending invites for this interaction
                    // are aborted through the invite manager.
                    container.Resolve<IInteractionInternalConferenceInviteManager>().AbortInvites(EntrepriseInteractionCurrent.Id);
                }

                // The channel field is cleared before the asynchronous disconnect so no further
                // channel events reach this model.
                if (IsIdle && IsDisconnected && ChatChannel != null)
                {
                    IClientChannel channel;
                    channel = this.ChatChannel;
                    this.ChatChannel = null;

                    IChainOfCommand disconnectChatSessionChannelCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatDisconnectChatSessionChannel");
                    if (disconnectChatSessionChannelCommand != null)
                    {
                        disconnectChatSessionChannelCommand.BeginExecute(new
                                                  Dictionary
                                                      <string, object>
                                                  { { "CommandParameter", channel } },
                                              x => disconnectChatSessionChannelCommand.EndExecute(x), null);
                    }
                }

                // Runs after RefreshPossibles because it reads IsItPossibleToConsult.
                this.UpdateIsItPossibleToReleasePartyFromConference();


                if (EntrepriseChatInteractionCurrent.Transcript != null && EntrepriseChatInteractionCurrent.Transcript.Count > 0)
                {
                    lock (((ICollection)ChatEvents).SyncRoot)
                    {
                        // Each update adds its transcript delta as a new batch, so ChatEvents
                        // holds every delta received, in order.
                        ChatEvents.Add(EntrepriseChatInteractionCurrent.Transcript);
                    }
                }

                #region N26.02 - Customer should receive an error message when the 3rd party joins (uses the event error received)
                if (tsp.Header.CurrentContext != null && tsp.Header.CurrentContext.msg != null)
                {
                    IMessage msg = tsp.Header.CurrentContext.msg;

                    switch (msg.Name)
                    {
                        case "EventError":

                            var eventError = msg as EventError;
                            if (eventError != null)
                            {
                                // The error id and description are logged. The error is published
                                // unless a reconnect cycle is running.
                                string errorId = eventError.Id.ToString(),
                                       errorDescription = "";
                                if (eventError.Description != null)
                                {
                                    errorDescription = eventError.Description.Text;
                                }
                                log.ErrorFormat("[ESDKInteractionEvent][Chat] ReferenceId:{0} ErrorId:{1} Description:{2}", msg["ReferenceId"], errorId, errorDescription);
                                bool isShowAlarmError = true;
                                // No popup while reconnect attempts are in progress
                                if (this.IsInProgressAttemps)
                                {
                                    isShowAlarmError = false;
                                }
                                if (isShowAlarmError)
                                {
                                    container.Resolve<IErrorCodeManager>().PublishError("Channel.ChatErrorEvent", errorId, errorDescription, CaseId);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                #endregion N26.02 - Customer should receive an error message when the 3rd party joins (uses the event error received)
            }
            (this.FormattedInteractionChat as IFormattedInteraction).CaseId = this.CaseId;

            // Status text is set after the party and visibility fields are up to date.
            SetInteractionStatusChat();

            // Reads a snapshot of the visible client parties. The first one becomes the main party
            // shown for the interaction.
            var clients = GetPartyByType(ChatPartyType.Client);
            if (clients.Count > 0)
            {
                // The placeholder party from the constructor is released only the first time a
                // client is found; after that the main party follows the first client.
                if ((this.FormattedInteractionChat as IFormattedInteraction).MainPartyFormattedObject == initialFormattedParty)
                {
                    initialFormattedParty.Release();
                    initialFormattedParty = null;
                }
                (this.FormattedInteractionChat as IFormattedInteraction).MainPartyFormattedObject = clients[0].FormattedObject;
            }

            // A consult interaction is created only once, while the chat is active and an agent or
            // supervisor observer is present.
            if (!IsIdle && !string.IsNullOrEmpty(CaseId) && InteractionChatConsult == null && IsContainedIntVisibilityParty())
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("[InteractionEvent][.Update.] Create InteractionChatConsult on '{0}', {1}", messageName, this);
                }
                // The consult interaction gets the same media type, direction, internal flag,
                // subtype and sub-media type as this chat.
                IInteractionType type = new InteractionType(EntrepriseInteractionCurrent.IdType.MediaType,
                                                            EntrepriseInteractionCurrent.IdType.Direction,
                                                            EntrepriseInteractionCurrent.IdType.Internal,
                                                            EntrepriseInteractionCurrent.IdType.Subtype,
                                                            EntrepriseInteractionCurrent.IdType.SubMediaType);

                var userData = new Dictionary<string, object>();
                // The user data marks it as a supervision consult and points back to this
                // interaction as Parent.
                userData.Add("IsSupervisionConsult", "true");
                userData.Add("Parent", this);

                this.InteractionChatConsult =
                   container.Resolve<IInteractionManager>().CreateInteraction(type, userData) as IInteractionChatConsult;
            }

            // The emoticon business attribute is reapplied on every update.
            emoticonManager.SetBusinessAttributte(openMediaOptions.ChatEmoticonsBA);

            if (this.InteractionChatConsult != null)
            {
                IInteractionChatConsult consult = this.InteractionChatConsult;
                consult.EntrepriseInteractionCurrent = EntrepriseChatInteractionCurrent;
                // The consult shares this interaction's ESDK object and gets every update after
                // the parent has processed it.
                consult.Update(tsp);
            }

            //Don't merge Private OpenMediaInteraction context with ChatInteraction
            if (!string.IsNullOrEmpty(tsp.Header.CorrelatorData))
            {
                IContextManager contextManager = container.Resolve<IContextManager>();
                // A CommandChatContext correlator carries a follow-up command; it is evaluated and
                // then removed.
                object ctx = contextManager.GetContext(tsp.Header.CorrelatorData, "CommandChatContext");
                if (ctx != null)
                {
                    CommandChatContext commandctx = ctx as CommandChatContext;
                    if (commandctx != null)
                    {
                        EvaluateContextCommand(commandctx, this);
                        contextManager.RemoveContext(tsp.Header.CorrelatorData, "CommandChatContext");
                    }
                }
            }


            if (MonitoringMode == SupervisorMode.MonitoringCoaching)
            {
                // Coaching mode makes team-lead views refresh their possible actions after each
                // update.
                OnPropertyChanged("RefreshPossibleInTeamLead");
            }
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("MonitoringMode:{0} on {1}, {2} ", MonitoringMode, messageName, this);
            }
            // The base correlator handling runs last, after all chat-specific processing.
            InteractionOpenMediaCorrelatorDataCommand(tsp.Header.CorrelatorData);
            #endregion N18.02 - Handle Attemps
        }

        public IDictionary<string, string> IsInvitingParties 
        {
            get
            {
                return isInvitingParties;
            }
        }

        /// <summary>
        /// Add the reference counting for all inviting but not confirmed party
        /// </summary>
        public void AddInvitingParty(string id, string displayName)
        {
            // Invites are reference-counted per id, so the display entry stays until every
            // matching invite has been removed.
            lock (((ICollection)invitingPartiesReference).SyncRoot)
            {
                // Example: two invites for id X give a count of 2; the display entry is added only
                // by the first invite.
                if (invitingPartiesReference.ContainsKey(id))
                {
                    invitingPartiesReference[id]++;
                }
                else
                {
                    invitingPartiesReference[id] = 1;
                    IsInvitingParties[id] = displayName;
                }

            }
        }

        /// <summary>
        /// Remove the reference counting for all inviting but not confirmed party
        /// </summary>
        public void RemoveInvitingParty(string id)
        {
            lock (((ICollection)invitingPartiesReference).SyncRoot)
            {
                if (invitingPartiesReference.ContainsKey(id))
                {
                    invitingPartiesReference[id]--;
                    // An id that is not present is ignored, and the count never stays at zero or
                    // below.
                    if (invitingPartiesReference[id] <= 0)
                    {
                        invitingPartiesReference.Remove(id);
                        IsInvitingParties.Remove(id);
                    }
                }
            }
        }
        #region N20.02 - Inactivity Timeout ChatServer

        /// <summary>
        /// Returns whether this agent is the Public agent with the earliest join. Example: my
        /// TimeShift 30 and another Public agent at 10 gives false; equal shifts give true.
        /// </summary>
        private bool AmIMasterPartyInactivityTimeout()
        {
            // Only a Public agent can be the master. An earlier Public agent or supervisor, one
            // with a smaller join time shift, takes the role instead.
            if (MyVisibility != Visibility.Public)
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("AmIMasterPartyInactivityTimeout false {0}", this);
                }

                return false;
            }
            // Only Public agent or supervisor parties other than this agent are compared.
            lock (((ICollection)InteractionParties).SyncRoot)
            {
                foreach (IChatParty party in InteractionParties)
                {
                    if (party.Visibility == Visibility.Public
                        && party.Name != this.MyUserId)
                    {
                        if (party.PartyType == ChatPartyType.Agent
                            || party.PartyType == ChatPartyType.Supervisor)
                        {
                            if (log.IsDebugEnabled)
                            {
                                log.DebugFormat("AmIMasterPartyInactivityTimeout {0} {1} {2}", party.JoinTimeShift, party.NickName, this);
                            }

                            if (this.MyJoinTimeShift > party.JoinTimeShift)
                            {
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("AmIMasterPartyInactivityTimeout false {0}", this);
                                }
                                return false;
                            }
                        }
                    }
                }
            }

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("AmIMasterPartyInactivityTimeout true {0}", this);
            }
            return true;
        }

        /// <summary>
        /// Are all left parties in list not exist in my interaction parties list
        /// </summary>
        private bool IsLastParties(IList<string> removeParties)
        {
            // In silent monitoring the check ignores the auto-disconnect option; in every other
            // mode that option must be on.
            if (this.MonitoringMode != SupervisorMode.Classic)
            {
                if (!OpenMediaOptions.Default.ChatEnableAutoDisconnect)
                {
                    return false;
                }
            }
            // Left parties count as the last ones only when they match the visible parties
            // exactly; a single party still present returns false.
            if (removeParties.Count != InteractionParties.Count)
            {
                return false;
            }
            foreach (string id in removeParties)
            {
                IChatParty party = GetPartyByName(id, InteractionParties);
                if (party == null)
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        protected override void SetInteractionStatus()
        {
            // Use SetInteractionStatusChat instead of this method
        }

        /// <summary>
        /// An observer in coaching mode gets the coaching status. Any other observer gets the
        /// standard status with an empty profile. An invisible agent in Classic mode gets the
        /// silent monitoring status. Everyone else gets the standard status with the ESDK profile.
        /// </summary>
        protected void SetInteractionStatusChat()
        {
            if (EntrepriseInteractionCurrent != null)
            {
                if (this.MyVisibility == Visibility.Observer)
                {
                    if (this.MonitoringMode == SupervisorMode.MonitoringCoaching)
                    {
                        FormattedInteraction.SetInteractionStatusCoaching();
                    }
                    else
                    {
                        FormattedInteraction.SetInteractionStatus(EntrepriseInteractionCurrent.IdType,
                                                              EntrepriseInteractionCurrent.State, ProfileType.Empty, IsMarkedConsultation);
                    }
                }
                else
                {
                    if (MyVisibility == Visibility.Invisible && MonitoringMode == SupervisorMode.Classic)
                    {
                        FormattedInteraction.SetInteractionStatusSilentMonitoring();
                    }
                    else
                    {
                        FormattedInteraction.SetInteractionStatus(EntrepriseInteractionCurrent.IdType,
                                                          EntrepriseInteractionCurrent.State,
                                                          EntrepriseInteractionCurrent.Profile, IsMarkedConsultation);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list filled under the collection's SyncRoot, so callers can iterate it
        /// without holding the lock.
        /// </summary>
        private IList<IChatParty> GetPartyByType(ChatPartyType type)
        {
            IList<IChatParty> parties = new List<IChatParty>();
            lock (((ICollection)InteractionParties).SyncRoot)
            {
                foreach (IChatParty party in InteractionParties)
                {
                    if (party.PartyType == type)
                    {
                        parties.Add(party);
                    }
                }
            }
            return parties;
        }

        /// <summary>
        /// Linear search that returns the first party with this name, or null. Each item is cast to
        /// IChatParty.
        /// </summary>
        private IChatParty GetPartyByName(string name, IList<IInteractionParty> list)
        {
            lock (((ICollection)list).SyncRoot)
            {
                foreach (IChatParty party in list)
                {
                    if (party.Name == name)
                    {
                        return party;
                    }
                }
            }
            return null;
        }

        public StateActionJoin StatusActionJoin 
        {
            get
            {
                return statusActionJoin;
            }
            set
            {
                // A change recomputes the action flags with the current State, so IsRequired and
                // InProgress turn every action off at once.
                if (value != statusActionJoin)
                {
                    statusActionJoin = value;
                    RefreshPossibles(State);
                    DisplayPossibles("StatusActionJoin");
                    OnPropertyChanged("StatusActionJoin");
                }
            }
        }
        private StateActionJoin statusActionJoin;

        public string MyNickName { get; set; }

        public string MyPersonId { get; set; }

        public string MyUserId { get; private set; }

        /// <summary>
        /// Set my joined date requested by backend (WFM).
        /// Must be a local date and time.
        /// </summary>
        public DateTime? MyJoinedDate
        {
            get { return myJoinedDate; }
            set
            {
                if (value != myJoinedDate)
                {
                    myJoinedDate = value;
                    OnPropertyChanged("MyJoinedDate");
                }
            }
        }
        private DateTime? myJoinedDate;

        /// <summary>
        /// Seconds between the session start and this agent's join; AmIMasterPartyInactivityTimeout
        /// compares it with other agents.
        /// </summary>
        private int MyJoinTimeShift { get; set; }

        public Visibility MyVisibility
        {
            get { return myVisibility; }
            set
            {
                if (value != myVisibility)
                {
                    // Starts as Principal. IsObserver is kept in step on every change.
                    myVisibility = value;
                    OnPropertyChanged("MyVisibility");
                    // Both Observer and Invisible count as observer for IsObserver.
                    if (myVisibility == Visibility.Observer || myVisibility == Visibility.Invisible)
                    {
                        IsObserver = true;
                    }
                    else
                    {
                        IsObserver = false;
                    }
                }
            }
        }
        private Visibility myVisibility = Visibility.Principal;

        public Visibility MyPreviousVisibility
        {
            get { return myPreviousVisibility; }
            set
            {
                if (value != myPreviousVisibility)
                {
                    myPreviousVisibility = value;
                    OnPropertyChanged("MyPreviousVisibility");
                }
            }
        }
        private Visibility myPreviousVisibility = Visibility.Principal;

        #endregion
        #region Private and Public Methods
        /// <summary>
        /// Determines whether Interaction is AutoWaiting
        /// </summary>
        /// <returns>
        /// True if the interaction is AutoWaiting
        /// </returns>
        public bool IsAutoAnwser()
        {
            if (this.EntrepriseChatInteractionCurrent != null)
            {
                if (interactionChatInviteManager != null)
                {
                    // A missing invite manager is only logged; the option check below still
                    // decides.
                    if (interactionChatInviteManager.IsAutoAnswerInteraction(this.EntrepriseInteractionCurrent.Id))
                    {
                        return true;
                    }
                }
                else
                {
                    //Log only for the Auto-Answer scenario
                    if (log.IsWarnEnabled)
                    {
                        log.WarnFormat("IsAutoAnwser is corrrupted, interactionChatInviteManager is null, {0}", this);
                    }
                }
            }

            // The chat is auto-answered if the invite manager marks this interaction or if the
            // chat auto-answer option is set.
            return this.openMediaOptions != null && this.openMediaOptions.ChatAutoAnswer;
        }
        public IChatParty GetChatParty(string id)
        {
            // ContainsKey and the indexer run inside the same lock, so a concurrent Clear cannot
            // remove the entry between the two calls. Unknown ids return null.
            lock (((ICollection)chatParties).SyncRoot)
            {
                if (chatParties.ContainsKey(id))
                {
                    return chatParties[id];
                }
            }
            return null;
        }
        /// <summary>
        /// Returns no formatted object for any party; chat formatted parties are built while Update
        /// reads the transcript.
        /// </summary>
        public override IFormattedObject EvaluateParty(IParty party)
        {
            return null;
        }

        /// <summary>
        /// Used to set the icon of the Control or the control class.
        /// </summary>
        /// <returns>InteractionChat</returns>
        public override string Type
        {
            get
            {
                return "InteractionChat";
            }
        }
        #endregion

        #region Public Properties
        private IFormattedInteractionChat FormattedInteractionChat
        {
            get
            {
                // Null when FormattedObject is not a chat formatted object.
                IFormattedInteractionChat fom = FormattedObject as IFormattedInteractionChat;
                return fom;
            }
        }

        /// <summary>
        /// Created once by Update. The IsInProgressAttemps, IsOpenedOneTime and IsRestoring setters
        /// copy their values to it.
        /// </summary>
        public IInteractionChatConsult InteractionChatConsult 
        {
            get; set;
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Determines whether an agent or supervisor party with the visibility observer is contained in the chat
        /// </summary>
        /// <returns>
        ///   <c>true</c> if an agent or supervisor party with the visibility observer is contained in the chat otherwise, <c>false</c>.
        /// </returns>
        private bool IsContainedIntVisibilityParty()
        {
            // True as soon as one agent or supervisor role with Observer visibility is found;
            // false when the ESDK interaction or its parties are missing.
            if ((EntrepriseChatInteractionCurrent != null) && (EntrepriseChatInteractionCurrent.Parties != null))
            {
                foreach (IParty party in EntrepriseChatInteractionCurrent.Parties)
                {
                    if (party.Role != null)
                    {
                        if (((PartyType.Agent == party.Role.RoleProfile) || (PartyType.Supervisor == party.Role.RoleProfile)) &&
                            party.Role.Visibility == Visibility.Observer)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is monitored.
        /// </summary>
        public bool IsMonitored
        {
            get { return isMonitored; }
            set
            {
                if (isMonitored != value)
                {
                    isMonitored = value;
                    OnPropertyChanged("IsMonitored");
                }
            }
        }

        public bool IsItPossibleToCoach
        {
            get { return isItPossibleToCoach; }
            set
            {
                if (isItPossibleToCoach != value)
                {
                    isItPossibleToCoach = value;
                    OnPropertyChanged("IsItPossibleToCoach");
                }
            }
        }

        #endregion

        #region N26.01 SLA Implementation
        /// <summary>
        /// Get Options for alarm error configuration (if it was not done)
        /// </summary>
        protected void ConfigureAlarm()
        {
            // Configuration runs once, on the first update, even when the option is missing or
            // invalid.
            if (alarmConfigured)
            {
                return;
            }
            alarmConfigured = true;
            // Null or fewer than two entries leave the alarm unconfigured.
            string[] option = this.openMediaOptions.ChatPendingResponseToCustomer;
            if (option == null || option.Length < 2)
            {
                return;
            }
            try
            {
                // Both values are in seconds and int.Parse throws on bad text; that is caught and
                // leaves the alarm unconfigured. With "60,120", Threshold = 60/120*100 = 50
                // percent and MaxTime is 120 s.
                int threshold = int.Parse(option[0]);
                TimeSpan fullThreshold = new TimeSpan(0, 0, threshold);

                int max = int.Parse(option[1]);
                TimeSpan maxThreshold = new TimeSpan(0, 0, max);

                // If max is not above threshold the alarm is left unconfigured; this also keeps
                // the division from producing a percentage of 100 or more.
                if (maxThreshold > fullThreshold)
                {
                    base.Alarm.Threshold = (int)(fullThreshold.TotalSeconds / maxThreshold.TotalSeconds * 100);
                    base.Alarm.MaxTime = maxThreshold;
                }

            }
            catch (Exception exc)
            {
                log.Error("ConfigureAlarm, Exception", exc);
            }


        }
        #endregion

        /// <summary>
        /// Runs a follow-up command only if the interaction is still in the state recorded in the
        /// context.
        /// </summary>
        private void EvaluateContextCommand(CommandChatContext context, Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction interaction)
        {
            if (context == null)
            {
                return;
            }
            switch (context.Command)
            {
                case CommandChatContextCommand.CloseInteraction:
                    // The requested command runs only if the interaction is still in the state it
                    // was requested for; otherwise it is dropped.
                    if (context.State == this.State)
                    {
                        IChainOfCommand chatCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatAutoCloseInteraction");
                        if (chatCommand != null)
                        {
                            log.DebugFormat("Launch InteractionChatAutoCloseInteraction Command {0}", interaction);
                            //Start close thread after 350 milliseconds ( to leave the time of the UI to draw the control
                            ThreadStart del = () => 
                                {
                                    // Closing is delayed 350 ms on a background thread so the UI
                                    // can draw the control first.
                                    Thread.Sleep(350);
                                    chatCommand.Execute(new Dictionary<string, object> { { "CommandParameter", interaction } });
                                };
                            // A background thread does not keep the process alive at shutdown.
                            new Thread(del) { IsBackground = true }.Start();
                        }
                    }
                    break;
                case CommandChatContextCommand.JoinChat:
                    if (context.State == this.State)
                    {
                        IInteractionChat chat = interaction as IInteractionChat;
                        if (chat != null)
                        {
                            if (chat.IsOnline)
                            {
                                var contextManager = container.Resolve<IContextManager>();
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("PostAction [Join] [Thread] InteractionChatJoinChat,{0}", interaction);
                                }
                                // The join runs later as a "PostAction" context. It connects the
                                // channel and joins once Opened fires; the one-time handlers
                                // unhook themselves when the channel opens or closes.
                                Action action = () =>
                                    {
                                        // The stored action starts a new thread that connects the
                                        // channel; the join itself runs in the Opened handler.
                                        Thread threadProcess = new Thread(state =>
                                        {
                                            if (log.IsDebugEnabled)
                                            {
                                                log.DebugFormat("PostAction [Join] [Thread] [Processing] InteractionChatJoinChat,{0}", interaction);
                                            }

                                            // The channel service is resolved from the agent's
                                            // enterprise services under the name "channelService".
                                            var channelService = this.Agent.EntrepriseService.Resolve<IChannelService>("channelService");
                                            if (this.ChatChannel != null)
                                            {
                                                EventHandler chatChannelOpened = null;
                                                EventHandler chatChannelClosed = null;
                                                chatChannelOpened = (sender, e) =>
                                                {
                                                    try
                                                    {
                                                        IChainOfCommand joinChatCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("InteractionChatJoinChat");
                                                        if (chat.ChatChannel != null)
                                                        {
                                                            chat.ChatChannel.Opened -= chatChannelOpened;
                                                            chat.ChatChannel.Closed -= chatChannelClosed;
                                                        }
                                                        if (joinChatCommand != null)
                                                        {
                                                            if (log.IsDebugEnabled)
                                                            {
                                                                log.DebugFormat("PostAction [Join] [Thread] [Command] InteractionChatJoinChat,{0}", chat);
                                                            }
                                                            joinChatCommand.Execute(new Dictionary<string, object> { { "CommandParameter", chat } });
                                                        }
                                                    }
                                                    catch (Exception exc)
                                                    {
                                                        log.Error(string.Format("PostAction [Join] [Thread] [Command] InteractionChatJoinChat,{0}, Exception", interaction), exc);
                                                    }
                                                };
                                                chatChannelClosed = (sender, e) =>
                                                    {
                                                        try
                                                        {
                                                            if (chat.ChatChannel != null)
                                                            {
                                                                chat.ChatChannel.Opened -= chatChannelOpened;
                                                                chat.ChatChannel.Closed -= chatChannelClosed;
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {
                                                        }
                                                    };
                                                // The handlers are attached before Connect, so an
                                                // Opened raised during Connect is still seen.
                                                this.ChatChannel.Opened += chatChannelOpened;
                                                this.ChatChannel.Closed += chatChannelClosed;
                                                // The join state is set before Connect, so actions
                                                // use the NoConnectionEstablished rules until the
                                                // join command finishes.
                                                chat.StatusActionJoin = StateActionJoin.NoConnectionEstablished;
                                                try
                                                {
                                                    channelService.Connect(this.ChatChannel);
                                                }
                                                catch (Exception exc)
                                                {
                                                    log.Error(string.Format("PostAction [Join] [Thread] [Processing] [Connect] InteractionChatJoinChat,{0}, Exception", interaction), exc);
                                                }
                                            }
                                        });
                                        threadProcess.Start();
                                    };
                                // The action is stored under InteractionId in the "PostAction"
                                // context and runs when that context is consumed.
                                contextManager.AddContext(InteractionId, "PostAction", action);
                            }
                            else
                            {
                                // An offline chat cannot be joined. The status change disables
                                // actions through RefreshPossibles.
                                StatusActionJoin = StateActionJoin.NoConnectionEstablished;
                                log.WarnFormat("Action Request JoinChat is ignored, the interaction is not online {0}", this);
                            }
                        }
                    }
                    break;
                // Accepted, but nothing is done for this command here.
                case CommandChatContextCommand.CloseInteractionConsult:
                    break;
            }
        }


     
        #region Private Methods 

        /// <summary>
        /// The dump is built only when debug logging is on.
        /// </summary>
        private void DisplayPossibles(string source)
        {
            if (log.IsDebugEnabled)
            {
                StringBuilder sb = new StringBuilder();
                AddIsPossibleToString("IsRestoring", sb);
                AddIsPossibleToString("IsOnline", sb);
                AddIsPossibleToString("IsDisconnected", sb);
                AddIsPossibleToString("IsItPossibleToReleaseChat", sb);
                AddIsPossibleToString("IsItPossibleToOneStepTransfer", sb);
                AddIsPossibleToString("IsItPossibleToInitTransfer", sb);
                AddIsPossibleToString("IsItPossibleToOneStepConference", sb);
                AddIsPossibleToString("IsItPossibleToInitConference", sb);
                AddIsPossibleToString("IsItPossibleToMarkDone", sb);
                AddIsPossibleToString("IsPending", sb);
                AddIsPossibleToString("IsInProgressAttemps", sb);
                AddIsPossibleToString("IsItPossibleToCoach", sb);
                AddIsPossibleToString("IsItPossibleToCreateDispositionCode", sb);
                
                log.DebugFormat("Computed possibles, source:'{0}' Interaction:'" + this + "': " + sb, source);

                StringBuilder sb2 = new StringBuilder();
                AddStateToString("StatusActionJoin", sb2);
                log.DebugFormat("Current State , source:'{0}' Interaction:'" + this + "': " + sb2, source);
            }
        }

        /// <summary>
        /// Example: two visible parties and consult allowed give true for the non-supervisor and
        /// false for the supervisor. A single party gives false.
        /// </summary>
        private void UpdateIsItPossibleToReleasePartyFromConference()
        {
            foreach (IChatParty partyItem in InteractionParties)
            {
                // Releasing a party from the conference needs more than one party and permission
                // to consult; supervisors can never be released this way.
                if (this.IsInProgressAttemps || this.IsRestoring)
                {
                    partyItem.IsItPossibleToReleasePartyFromConference = false;
                }
                else
                {
                    if (InteractionParties.Count >
                        1 && this.IsItPossibleToConsult)
                    {
                        if (!partyItem.IsSupervisor)
                        {
                            partyItem.IsItPossibleToReleasePartyFromConference = true;
                        }
                        else
                        {
                            partyItem.IsItPossibleToReleasePartyFromConference = false;
                        }
                    }
                    else
                    {
                        partyItem.IsItPossibleToReleasePartyFromConference = false;
                    }
                }
            }
        }
        #endregion
    }
}
