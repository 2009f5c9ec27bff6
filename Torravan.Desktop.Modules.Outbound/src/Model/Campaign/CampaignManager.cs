/*
 * Tracks the outbound campaigns reported for the agent's voice channels and shows them as a
 * bindable list of IWCampaign items. Initialize registers each voice media with the campaign
 * service and asks for its campaign status, then follows the place's media list and each media's
 * state so status is asked for again when a channel comes back from logout or out of service.
 * Campaign events arriving in HandleCampaignEvent add, update or remove list items and publish
 * alerts. It also runs the negotiated logout: SetLogOutTime starts a countdown, and a matching
 * acknowledge or unload event makes the voice media not ready or logs them off. Initialize and
 * Reset share lockInit, and the media lists are guarded by their own SyncRoot locks.
 */
using System;
using System.ComponentModel;
using System.Timers;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using System.Collections.Specialized;

using Microsoft.Practices.Unity;
using System.Windows;
using Torravan.Desktop.Infrastructure.Events;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Outbound.Properties;
using Torravan.Desktop.Modules.Outbound.Model.Campaign.Broadcast;
using Tomers.WPF.Localization;

// eSDK Outbound
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Device;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Outbound.Model.Campaign
{
    /// <summary>
    /// Besides managing campaigns, it answers IUsedMediaInformation and IRefineChannelExtension
    /// queries about the agent's channels.
    /// </summary>
    internal class CampaignManager : ICampaignManager, INotifyPropertyChanged, Torravan.Desktop.Modules.Core.Model.Alerts.IUsedMediaInformation, IRefineChannelExtension
    {
        /// <summary>
        /// These strings are compared with ICampaign.CampaignEvent to choose how each incoming
        /// campaign event changes the list and which toaster it shows.
        /// </summary>
        internal static readonly string CAMPAIGN_LOADED = "CampaignLoaded";
        internal static readonly string CAMPAIGN_STARTED = "CampaignStarted";
        internal static readonly string CAMPAIGN_MODE_CHANGED = "CampaignModeChanged";
        internal static readonly string CAMPAIGN_STOPPED = "CampaignStopped";
        internal static readonly string CAMPAIGN_UNLOAD = "CampaignUnloaded";
        internal static readonly string CAMPAIGN_LOG_OUT_TIME = "LogOutTime";
        internal static readonly string CAMPAIGN_LOG_OUT_ACKNOWLEGDE = "LogOutAcknowledge";
        /// <summary>
        /// Services supplied through the constructor; campaignService is resolved from the agent's
        /// enterprise service and stays fixed for the life of the manager.
        /// </summary>
        private IUnityContainer container;
        private ILogger log;
        private IEventAggregator aggregator;
        private IAgent agent;
        private ICampaignService campaignService;
        private IViewManager viewManager;

        /// <summary>
        /// Serializes Initialize and Reset, so registration and teardown of the media handlers
        /// cannot interleave.
        /// </summary>
        private Object lockInit = new Object();

        /// <summary>
        /// Set at the end of Initialize and cleared by UnloadIWCampaigns, so it is false again
        /// after Release or Reset.
        /// </summary>
        protected bool IsInitialized { get; private set; }

        /// <summary>
        /// Lets the timer callback RemoveUnloadedCampaignWithDelay post itself to the dispatcher
        /// through BeginInvoke.
        /// </summary>
        private delegate void RemoveUnloadedCampaignWithDelayDelegate(object state);
        /// <summary>
        /// Lazily initializes on first read, so reading the list also registers the agent's voice
        /// media and asks for campaign status. After Reset the next read runs Initialize again and
        /// a new collection instance replaces the cleared one.
        /// </summary>
        public SortableObservableCollection<IWCampaign> IWCampaigns
        {
            get
            {
                // This check is not under lockInit; Initialize repeats it inside the lock, so
                // concurrent first reads still initialize only once.
                if (!IsInitialized)
                {
                    Initialize();
                }

                return iWCampaigns;
            }

            private set
            {
                if (iWCampaigns != value)
                {
                    iWCampaigns = value;
                }
            }
        }

        /// <summary>
        /// Resolved from the container in the constructor; it only calls elapseTimer_Tick while a
        /// logout countdown is running.
        /// </summary>
        private ISecondTimer elapseTimer = null;
        /// <summary>
        /// Remaining seconds of the negotiated logout countdown; -1 means no countdown is running,
        /// which is what SetLogOutTime checks before registering the tick handler.
        /// </summary>
        private int logoutTime = -1;
        /// <summary>
        /// Name of the campaign whose negotiated logout is pending. An acknowledge or unload event
        /// for that name authorizes logoff and resets this to empty.
        /// </summary>
        private string logoutTimeCampaign = "";
        /// <summary>
        /// Duration published in LogOutTimeDuration when the countdown ends.
        /// </summary>
        private static TimeSpan zero = new TimeSpan(0, 0, 0);
        /// <summary>
        /// Id of the media information currently published for logout; empty means none, and
        /// RemoveMessageInformation only sends a remove event when it is set.
        /// </summary>
        private string mediaInformationId = "";

        /// <summary>
        /// Voice media registered for campaign events; GetMedia searches it to map a device or
        /// media state back to its media.
        /// </summary>
        private IList<IMedia> Medias;
        /// <summary>
        /// Voice media whose campaign status could not be requested yet, or whose channel went to
        /// logout or out of service. MediaState_PropertyChanged retries the request when such a
        /// media changes to another state.
        /// </summary>
        private IList<IMedia> mediasToRequestCampaignStatus;
        /// <summary>
        /// Media already announced through NewMediaEvent, so each media is announced only once
        /// until it is removed or Reset clears the list.
        /// </summary>
        private IList<IMedia> mediaOnCampaign;

        public SortableObservableCollection<IWCampaign> iWCampaigns;

        #region Constructor
        /// <summary>
        /// Only stores dependencies and creates the empty media lists; no events are registered
        /// until Initialize runs.
        /// </summary>
        public CampaignManager(IUnityContainer container, ILogger log, IEventAggregator aggregator, IAgent agent, IViewManager viewManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger("CampaignManager");
            this.log.Debug("CampaignManager()");

            this.aggregator = aggregator;
            this.agent = agent;
            this.viewManager = viewManager;

            // Resolved by the name "campaignService"; every register, unregister and status
            // request goes through this instance.
            this.campaignService = this.agent.EntrepriseService.Resolve<ICampaignService>("campaignService");

            this.elapseTimer = container.Resolve<ISecondTimer>();

            Medias = new List<IMedia>();
            mediasToRequestCampaignStatus = new List<IMedia>();
            mediaOnCampaign = new List<IMedia>();
        }
        #endregion

        #region Initialize/Release
        /// <summary>
        /// Runs at most once per initialized period. It registers every current media, subscribes
        /// to changes of the place's media list so later media are registered too, and creates the
        /// empty campaign list. When the agent, place or media list is null, only the campaign list
        /// is created.
        /// </summary>
        public void Initialize()
        {
            lock (lockInit)
            {
                // Second check inside the lock catches a caller that initialized while this thread
                // waited.
                if (IsInitialized) return;

                log.Debug("Initialize()");

                #region agent.Place.ListOfMedia
                if ((agent != null) && (agent.Place != null) && (agent.Place.ListOfMedia != null))
                {
                    foreach (IMedia media in agent.Place.ListOfMedia)
                    {
                        RegisterMediaForCampaignEvents(media);
                    }

                    // Added after the existing media are registered, so media added later go
                    // through AgentListOfMedia_CollectionChanged instead.
                    agent.Place.ListOfMedia.CollectionChanged += new NotifyCollectionChangedEventHandler(AgentListOfMedia_CollectionChanged);
                }
                #endregion

                #region Initialize IWCampaigns
                // Uses the private setter, not the getter, so it does not re-enter Initialize.
                LoadIWCampaigns();
                #endregion

                // Set last, so a read of IWCampaigns from inside this method would start
                // initialization again.
                IsInitialized = true;
            }
        }

        /// <summary>
        /// Undoes Initialize: unregisters each media, detaches the media list handler, disposes and
        /// clears the campaigns. It does not take lockInit, unlike Initialize and Reset.
        /// </summary>
        public void Release()
        {
            log.Debug("Release()");

            if (IsInitialized)
            {
                if ((agent != null) && (agent.Place != null))
                {
                    foreach (IMedia media in agent.Place.ListOfMedia)
                    {
                        UnRegisterMediaForCampaignEvents(media);
                    }

                    agent.Place.ListOfMedia.CollectionChanged -= new NotifyCollectionChangedEventHandler(AgentListOfMedia_CollectionChanged);
                }

                #region Release IWCampaigns
                // UnloadIWCampaigns already clears IsInitialized; the assignment below repeats it.
                UnloadIWCampaigns();
                #endregion

                IsInitialized = false;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised once per media, the first time a campaign is linked to it through
        /// SetMediaOnCampaign.
        /// </summary>
        public virtual event EventHandler<CampaignMediaEventArgs> NewMediaEvent;
        private void OnNewMediaEvent(IMedia media)
        {
            if (NewMediaEvent != null)
            {
                // Without a running WPF application no handler is called at all.
                if (Application.Current == null)
                    return;

                // Off the UI thread the handlers run synchronously on the dispatcher at Send
                // priority, so the caller waits until they finish.
                if (Application.Current.Dispatcher != null && Application.Current.Dispatcher.CheckAccess() == false)
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, NewMediaEvent, this, new CampaignMediaEventArgs(media));
                }
                else
                {
                    NewMediaEvent(this, new CampaignMediaEventArgs(media));
                }
            }
        }

        /// <summary>
        /// Raised at the end of Reset so listeners can drop what they built from NewMediaEvent; it
        /// is marshaled to the UI thread in the same way.
        /// </summary>
        public virtual event EventHandler<EventArgs> ResetMediaEvent;
        private void OnResetMediaEvent()
        {
            if (ResetMediaEvent != null)
            {
                if (Application.Current == null)
                    return;

                if (Application.Current.Dispatcher != null && Application.Current.Dispatcher.CheckAccess() == false)
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, ResetMediaEvent, this, new EventArgs());
                }
                else
                {
                    ResetMediaEvent(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Status can only be requested for a media that has a device and is neither logged off nor
        /// out of service.
        /// </summary>
        private bool IsItPossibleToResquestCampaignStatus(IMedia media)
        {
            if ((media.Device != null) && !media.IsLogOff && !media.IsOutOfService)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false without contacting the service when the media is not usable, so callers
        /// can queue it in mediasToRequestCampaignStatus for a later retry.
        /// </summary>
        private bool RequestCampaignStatus(IMedia media)
        {
            if (IsItPossibleToResquestCampaignStatus(media))
            {
                log.Debug("[.Camp.] RequestCampaignStatus:: media[" + media.Name + "].MediaState = " + media.MediaState.State + "... RegisterEvents + RequestCampaignStatus !!");

                // Registers HandleCampaignEvent for the device before asking for status, so the
                // status answer and later campaign events reach this manager.
                campaignService.RegisterEvents(media.Device, HandleCampaignEvent);
                campaignService.RequestCampaignStatus(media.Device, null);

                return true;
            }

            return false;
        }

        #region MediaState_PropertyChanged
        /// <summary>
        /// Handles state changes of registered voice media. Going to Logout or OutOfService queues
        /// the media for a new status request and drops its campaigns; any other state retries the
        /// request for a queued media. Other property names are ignored.
        /// </summary>
        private void MediaState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MediaStatus")
            {
                IMediaState mediaState = sender as IMediaState;
                if (mediaState == null) return;

                if (log.IsDebugEnabled)
                {
                    log.Debug("[.Camp.] media_PropertyChanged:: e.PropertyName = MediaStatus, State = " + mediaState.State + "...");
                }

                // Maps the state object back to its media through Medias; a state from a media
                // that was already unregistered finds nothing and is ignored.
                IMedia thisMedia = GetMedia(mediaState);
                if (thisMedia == null)
                {
                    log.Debug("[.Camp.] media_PropertyChanged:: changed media not found");
                    return;
                }

                log.Debug("[.Camp.] media_PropertyChanged:: property MediaStatus changed on media " + thisMedia.Name);

                // Status is compared by Equals with the two Status values; every other state is
                // handled as logon below.
                if ((Torravan.Desktop.Modules.Core.Model.Agents.Status.Logout.Equals(mediaState.State)) || (Torravan.Desktop.Modules.Core.Model.Agents.Status.OutOfService.Equals(mediaState.State)))
                {
                    log.Debug("[.Camp.] media_PropertyChanged:: The new state of the media is Logout or OutOfService...");

                    // The media is added only once, so a later logon triggers one status request
                    // for it.
                    lock (((ICollection)mediasToRequestCampaignStatus).SyncRoot)
                    {
                        if (mediasToRequestCampaignStatus.Contains(thisMedia))
                        {
                            log.Debug("[.Camp.] media_PropertyChanged:: the media is already in mediasToRequestCampaignStatus");
                        }
                        else
                        {
                            log.Debug("[.Camp.] media_PropertyChanged:: add the media to mediasToRequestCampaignStatus");
                            mediasToRequestCampaignStatus.Add(thisMedia);
                        }
                    }

                    // Campaigns with a LogoutTime value are kept because a negotiated logout is
                    // running for them; the others are disposed, removed from the list, and their
                    // media forgotten in mediaOnCampaign so a later campaign announces it again.
                    IList<IWCampaign> iWCampaigns = GetIWCampaignByMedia(thisMedia);
                    foreach (IWCampaign iWCampaign in iWCampaigns)
                    {
                        // LogoutTime is nullable; even a value of 0, as set after a LogOut error
                        // reply, keeps the campaign.
                        if (!iWCampaign.LogoutTime.HasValue)
                        {
                            log.Debug("[.Camp.] media_PropertyChanged:: remove campaign " + iWCampaign.Name + " associted to logout media");

                            iWCampaign.Dispose();
                            IWCampaigns.Remove(iWCampaign);

                            if (iWCampaign.Media != null)
                            {
                                lock (((ICollection)mediaOnCampaign).SyncRoot)
                                {
                                    if (mediaOnCampaign.Contains(iWCampaign.Media))
                                    {
                                        mediaOnCampaign.Remove(iWCampaign.Media);
                                    }
                                }
                            }
                        }
                        else
                        {
                            log.Debug("[.Camp.] media_PropertyChanged:: DO NOT remove campaign " + iWCampaign.Name + " associted to logout media because LogoutTime = " + iWCampaign.LogoutTime);
                        }
                    }
                }
                else
                {
                    // Runs for every state other than Logout and OutOfService.
                    log.Debug("[.Camp.] media_PropertyChanged:: The new state of the media is Logon... ");

                    lock (((ICollection)mediasToRequestCampaignStatus).SyncRoot)
                    {
                        if (mediasToRequestCampaignStatus.Contains(thisMedia))
                        {
                            // The media stays queued when the request is still not possible, for
                            // example when its device is null, so the next state change retries
                            // it.
                            if (RequestCampaignStatus(thisMedia))
                            {
                                log.Debug("[.Camp.] media_PropertyChanged:: The changed media is in mediasToRequestCampaignStatus... RequestCampaignStatus called... remove it from the list");
                                mediasToRequestCampaignStatus.Remove(thisMedia);
                            }
                            else
                            {
                                log.Debug("[.Camp.] media_PropertyChanged:: The changed media is in mediasToRequestCampaignStatus... RequestCampaignStatus returns false... do not remove it from the list");
                            }
                        }
                        else
                        {
                            log.Debug("[.Camp.] media_PropertyChanged:: The changed media is NOT in mediasToRequestCampaignStatus... NOTHING TO DO!");
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Only media of type "MediaVoice" with a device and the "voice" capacity take part; other
        /// media are ignored. Status is requested right away when possible, otherwise the media is
        /// queued, and its state handler is attached in both cases. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        private void RegisterMediaForCampaignEvents(IMedia media)
        {
            try
            {
                if ((media.Type == "MediaVoice") && (media.Device != null) && media.IsMediaCapacity("voice"))
                {
                    // Requested before the media is added to Medias and before the state handler
                    // is attached.
                    bool isStatusRequested = RequestCampaignStatus(media);

                    lock (((ICollection)Medias).SyncRoot)
                    {
                        Medias.Add(media);
                    }

                    // A media whose request succeeded is not queued, so no second request is sent
                    // on its next logon.
                    lock (((ICollection)mediasToRequestCampaignStatus).SyncRoot)
                    {
                        if (!isStatusRequested)
                        {
                            log.Debug("[.Camp.] RegisterMediaForCampaignEvents:: RequestCampaignStatus NOT called... add media[" + media.Name + "] to mediasToRequestCampaignStatus");
                            mediasToRequestCampaignStatus.Add(media);
                        }
                    }

                    // Attached once per registration; UnRegisterMediaForCampaignEvents removes it
                    // with the same test on type, device and capacity.
                    media.MediaState.PropertyChanged += new PropertyChangedEventHandler(MediaState_PropertyChanged);
                }
            }
            catch (Exception ex)
            {
                // A failing media is logged and skipped, so registering the remaining media in a
                // loop continues.
                log.Error("Exception in RegisterMediaForCampaignEvents", ex);
            }
        }

        /// <summary>
        /// Mirrors RegisterMediaForCampaignEvents: detaches the state handler, drops the media from
        /// both lists and unregisters HandleCampaignEvent for its device. Campaigns linked to the
        /// media are left in the list.
        /// </summary>
        private void UnRegisterMediaForCampaignEvents(IMedia media)
        {
            if ((media.Type == "MediaVoice") && (media.Device != null) && media.IsMediaCapacity("voice"))
            {
                // Detached first, so no state change arriving during cleanup can queue the media
                // again.
                media.MediaState.PropertyChanged -= MediaState_PropertyChanged;
                lock (((ICollection)Medias).SyncRoot)
                {
                    if (Medias.Contains(media))
                    {
                        Medias.Remove(media);
                    }
                }
                lock (((ICollection)mediasToRequestCampaignStatus).SyncRoot)
                {
                    if (mediasToRequestCampaignStatus.Contains(media))
                    {
                        mediasToRequestCampaignStatus.Remove(media);
                    }
                }
                // Must be given the same device and handler as in RequestCampaignStatus so the
                // service can match the registration.
                campaignService.UnRegisterEvents(media.Device, HandleCampaignEvent);
            }
        }

        #region Loading
        /// <summary>
        /// Creates an empty list; campaigns only appear when campaign events arrive.
        /// </summary>
        private void LoadIWCampaigns()
        {
            IWCampaigns = new SortableObservableCollection<IWCampaign>();
        }
        #endregion

        #region Unloading
        /// <summary>
        /// Disposes each campaign before clearing, then marks the manager uninitialized so the next
        /// read of IWCampaigns runs Initialize again.
        /// </summary>
        private void UnloadIWCampaigns()
        {
            if (IWCampaigns != null)
            {
                foreach (IWCampaign iWCampaign in IWCampaigns)
                {
                    iWCampaign.Dispose();
                }

                IWCampaigns.Clear();
            }

            // Done even when the list is null, so the next access always re-initializes.
            IsInitialized = false;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Linear search by exact, case-sensitive name; returns the first match, and null for a
        /// null or empty name or when no campaign matches.
        /// </summary>
        public IWCampaign GetIWCampaignByName(string campaignName)
        {
            if (!IsInitialized)
            {
                Initialize();
            }

            // Checked after initialization, so even a lookup with an empty name initializes the
            // manager.
            if (string.IsNullOrEmpty(campaignName)) return null;

            // Names are kept unique by AddIWCampaign, so the first match is the only one.
            foreach (IWCampaign iWCampaign in IWCampaigns)
            {
                if (iWCampaign.Name == campaignName)
                {
                    log.Debug("GetIWCampaign:: Campaign " + campaignName + " found in the list of campaigns");
                    return iWCampaign;
                }
            }

            log.Debug("GetIWCampaign:: Campaign " + campaignName + " not found in the list of campaigns");
            return null;
        }

        /// <summary>
        /// Compares media by reference and returns a new list, empty when no campaign uses the
        /// media. The caller may change the result without touching IWCampaigns.
        /// </summary>
        public IList<IWCampaign> GetIWCampaignByMedia(IMedia media)
        {
            IList<IWCampaign> mediaIWCampaigns = new List<IWCampaign>();

            // The Medias lock is taken while IWCampaigns is iterated, so this search is serialized
            // with the other users of that lock.
            lock (((ICollection)Medias).SyncRoot)
            {
                foreach (IWCampaign iWCampaign in IWCampaigns)
                {
                    if (iWCampaign.Media == media)
                    {
                        mediaIWCampaigns.Add(iWCampaign);
                    }
                }
            }

            return mediaIWCampaigns;
        }
        #endregion

        #region Command manager

        #region Logout properties

        /// <summary>
        /// True from SetLogOutTime until the countdown ends or the pending campaign's logout is
        /// acknowledged.
        /// </summary>
        private bool isAwaitingRequestLogOff;

		/// <summary>
		/// Setter raises PropertyChanged only when the value actually changes.
		/// </summary>
		public bool IsAwaitingRequestLogOff
        {
            get { return isAwaitingRequestLogOff; } 
            private set 
            { 
                if (isAwaitingRequestLogOff != value)
                {
                    isAwaitingRequestLogOff = value;
                    OnPropertyChanged( "IsAwaitingRequestLogOff");
                }
            }
        }
        #endregion

        #region AuthorizedLogOut properties
        /// <summary>
        /// Set to true when the pending campaign sends a logout acknowledge or unload, and set back
        /// to false by SetLogOutTime or ResetAuthorizedLogOff.
        /// </summary>
        private bool isAuthorizedLogOff;

		public bool IsAuthorizedLogOff
        {
            get { return isAuthorizedLogOff; } 
            private set 
            { 
                if (isAuthorizedLogOff != value)
                {
                    isAuthorizedLogOff = value;
                    OnPropertyChanged( "IsAuthorizedLogOff");
                }
            }
        }
        #endregion

        #region LogOutTimeDuration
        private TimeSpan logOutTimeDuration;

		/// <summary>
		/// Remaining countdown published by elapseTimer_Tick; the setter raises PropertyChanged on
		/// every assignment.
		/// </summary>
		public TimeSpan LogOutTimeDuration
        {
            get { return logOutTimeDuration; } 
            private set 
            { 
                if ( ( logOutTimeDuration != value ) || (value == logOutTimeDuration) )
                {
                    logOutTimeDuration = value;
                    OnPropertyChanged( "LogOutTimeDuration");
                }
            }
        }
        #endregion

		/// <summary>
		/// Fixed name returned for this component.
		/// </summary>
		public string Name
        {
            get { return "CampaignManager"; } 
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged on the calling thread, with no dispatcher marshaling.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
        }
        #endregion

        /// <summary>
        /// Starts or refreshes the negotiated logout countdown for a media. Only a time larger than
        /// the current remaining seconds restarts it; an equal time only repeats the toaster, and a
        /// smaller time changes nothing. For 90 seconds the toaster text is "01:30", and the
        /// countdown ends 90 seconds after the call.
        /// </summary>
        public void SetLogOutTime(int possiblelLogoutTime, string possibleLogoutTimeCampaign, IMedia media)
        {
            // logoutTime is -1 when idle, so any non-negative time starts a countdown; while
            // counting, only a longer time replaces it.
            if (possiblelLogoutTime > logoutTime)
            {
                // Only the Minutes and Seconds components go into the text, formatted with two
                // digits each.
                TimeSpan ts = new TimeSpan(0, 0, possiblelLogoutTime);

                // Generate an informational toaster
                // Don't care about reason: CampaignManager.CAMPAIGN_LOG_OUT_TIME, since it use Id instead...
                AlertWarning awlg = new AlertWarning(AlertSection.Public)
                {
                    Id = "Outbound.Campaign.LogOutTime",
                    Target = "Text",
                    Parameters = new object[] { string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds) }
                };

                container
                    .Resolve<IEventAggregator>()
                    .GetEvent<AlertEvent>()
                    .Publish(awlg);

                // The previous logout media information is withdrawn before a new one is
                // published, so one at most is shown.
                RemoveMessageInformation();

                // Generate a MediaInformation

                MediaInformation mediaInformation = new MediaInformation();
                mediaInformation.Media = media;
                mediaInformation.MessageId = "Outbound.Campaign.LogOutTime";
                mediaInformation.Target = "NoTimeText";
                container.Resolve<IMediaInformationManager>().Publish(mediaInformation);
                mediaInformationId = mediaInformation.Id;

                // The tick handler is registered only when no countdown runs; logoutTime itself is
                // updated by the first tick, not here.
                if (logoutTime < 0)
                {
                    elapseTimer.Register(elapseTimer_Tick);
                }

                // Remembered so ResetAuthorizedLogOff only reacts to the media that started this
                // logout.
                logoutMedia = media;
                IsAwaitingRequestLogOff = true;
                IsAuthorizedLogOff = false;
                logoutTimeCampaign = possibleLogoutTimeCampaign;

                // Absolute end time; each tick derives the remaining time from it.
                endLogoutDate = DateTime.Now.AddSeconds(possiblelLogoutTime);
            }

            // Separate if, not else: after the branch above logoutTime is unchanged, so both
            // branches never run for the same call.
            if (possiblelLogoutTime == logoutTime)
            {
                TimeSpan ts = new TimeSpan(0, 0, possiblelLogoutTime);

                // Generate an informational toaster
                // Don't care about reason: CampaignManager.CAMPAIGN_LOG_OUT_TIME, since it use Id instead...
                AlertWarning awlg = new AlertWarning(AlertSection.Public)
                {
                    Id = "Outbound.Campaign.LogOutTime",
                    Target = "Text",
                    Parameters = new object[] { string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds) }
                };

                container
                    .Resolve<IEventAggregator>()
                    .GetEvent<AlertEvent>()
                    .Publish(awlg);
            }
        }

        /// <summary>
        /// Publishes a remove event for the stored media information id and forgets it; does
        /// nothing when no id is stored.
        /// </summary>
        private void RemoveMessageInformation()
        {
            if (!String.IsNullOrEmpty(mediaInformationId))
            {
                container
                    .Resolve<IEventAggregator>()
                    .GetEvent<MediaInformationRemoveEvent>()
                    .Publish(mediaInformationId);
                mediaInformationId = "";
            }
        }

        /// <summary>
        /// Media passed to the last SetLogOutTime call that started or restarted the countdown.
        /// </summary>
        private IMedia logoutMedia;
        /// <summary>
        /// Wall-clock end of the countdown; elapseTimer_Tick subtracts DateTime.Now from it.
        /// </summary>
        private DateTime endLogoutDate;

        /// <summary>
        /// Called by the timer while a countdown runs. It recomputes the remaining time from
        /// endLogoutDate, so missed ticks do not drift the count, and on reaching zero it resets
        /// the logout state and unregisters itself.
        /// </summary>
        public void elapseTimer_Tick(object state)
        {
            TimeSpan ts = endLogoutDate - DateTime.Now;

            // The cast truncates: 2.7 seconds left gives 2, and 0.4 seconds gives 0, which ends
            // the countdown.
            logoutTime = (int)ts.TotalSeconds;
            if (logoutTime > 0)
            {              
                LogOutTimeDuration = ts;
            }
            else
            {
                // Ending the countdown does not authorize logoff; only the acknowledge or unload
                // event in HandleCampaignEvent does.
                IsAwaitingRequestLogOff = false;
                logoutTime = -1;
                LogOutTimeDuration = zero;
                // Unregistering here keeps logoutTime and the registration in step, so the next
                // SetLogOutTime registers the handler again.
                elapseTimer.Unregister(elapseTimer_Tick);
            }
        }

        /// <summary>
        /// Clears the authorization and the logout media information only for the media that
        /// started the logout; a null or other media leaves both in place.
        /// </summary>
        public void ResetAuthorizedLogOff(IMedia media)
        {
            if ((media != null) && (logoutMedia == media))
            {
                IsAuthorizedLogOff = false;
                RemoveMessageInformation();
            }
        }

        /// <summary>
        /// Tears down all registrations and campaigns without detaching from the agent, and raises
        /// ResetMediaEvent. Does nothing before Initialize. The next read of IWCampaigns
        /// re-initializes and registers the current media again.
        /// </summary>
        public void Reset()
        {
            lock (lockInit)
            {
                if (!IsInitialized) return;

                if (log.IsDebugEnabled)
                {
                    log.Debug("Reset()");
                }

                // Iterates a copy because UnRegisterMediaForCampaignEvents removes entries from
                // Medias while taking the same lock.
                List<IMedia> registeredMedias;
                lock (((ICollection)Medias).SyncRoot)
                {
                    registeredMedias = new List<IMedia>(Medias);
                }
                foreach (IMedia media in registeredMedias)
                {
                    UnRegisterMediaForCampaignEvents(media);
                }
                // Detached after the media handlers, so a media added during the reset is not
                // registered again.
                if ((agent != null) && (agent.Place != null) && (agent.Place.ListOfMedia != null))
                {
                    agent.Place.ListOfMedia.CollectionChanged -= new NotifyCollectionChangedEventHandler(AgentListOfMedia_CollectionChanged);
                }

                Medias.Clear();
                mediasToRequestCampaignStatus.Clear();
                lock (((ICollection)mediaOnCampaign).SyncRoot)
                {
                    mediaOnCampaign.Clear();
                }

                // Also clears IsInitialized, so this reset is reversed by the next Initialize.
                UnloadIWCampaigns();

                // Raised last, after all lists are empty.
                OnResetMediaEvent();
            }
        }

        /// <summary>
        /// Finds the registered media that owns a device by reference; returns null for unknown
        /// devices, which leaves a campaign without a media.
        /// </summary>
        private IMedia GetMedia(IDevice device)
        {
            IMedia rd = null;

            lock (((ICollection)Medias).SyncRoot)
            {
                foreach (IMedia media in Medias)
                {
                    if (device == media.Device)
                    {
                        rd = media;
                        break;
                    }
                }
            }

            return rd;
        }

        /// <summary>
        /// Finds the registered media owning a state object, matching by reference.
        /// </summary>
        private IMedia GetMedia(IMediaState mediaState)
        {
            IMedia rm = null;

            lock (((ICollection)Medias).SyncRoot)
            {
                foreach (IMedia media in Medias)
                {
                    if (media.MediaState == mediaState)
                    {
                        rm = media;
                        break;
                    }
                }
            }

            return rm;
        }

        /// <summary>
        /// Returns the campaign already listed under the same name, or builds a new IWCampaign from
        /// the event data and appends it. Returns null for a null campaign.
        /// </summary>
        private IWCampaign AddIWCampaign(ICampaign campaignToAdd, string eventTimeStamp)
        {
            if (!IsInitialized)
            {
                Initialize();
            }

            if (campaignToAdd == null) return null;

            // Names are the key: a second event with an existing name never creates a duplicate
            // item.
            IWCampaign iWCampaign = GetIWCampaignByName(campaignToAdd.Name);

            // test if exist or double campaign name
            if (iWCampaign != null)
            {
                return iWCampaign;
            }

            // Each item is resolved from the container, so it is a new object with its own
            // dependencies.
            iWCampaign = container.Resolve<IWCampaign>();
            iWCampaign.Name = campaignToAdd.Name;
            iWCampaign.Description = campaignToAdd.Description;
            iWCampaign.Mode = campaignToAdd.Mode;
            iWCampaign.State = campaignToAdd.State;
            iWCampaign.DateStr = eventTimeStamp;
            iWCampaign.LogoutTime = campaignToAdd.LogoutTime;
            iWCampaign.ESdkCampaign = campaignToAdd;
            // The media is looked up by the device reported with the campaign; it stays null when
            // that device is not registered.
            iWCampaign.Media = GetMedia(campaignToAdd.device);
            iWCampaign.CampaignUnloadedTime = null;

            // Announces the media through NewMediaEvent the first time any campaign uses it.
            SetMediaOnCampaign(iWCampaign.Media);
            // Computes IsItPossibleToRequestLogout from the event and mode just copied.
            UpdatePossible(iWCampaign);

            if (log.IsDebugEnabled)
            {
                string debugMsg = "AddIWCampaign:: Campaign " + campaignToAdd.Name + " added to the list of campaigns,";
                if (iWCampaign.Media != null)
                {
                    debugMsg = debugMsg + " associated to channel " + iWCampaign.Media.LogSet;
                    log.Debug(debugMsg);
                }
                else
                {
                    debugMsg = debugMsg + " no associated channel";
                    log.Debug(debugMsg);
                }
            }

            // Added last, so list observers only see a fully populated item.
            IWCampaigns.Add(iWCampaign);

            return iWCampaign;
        }

        /// <summary>
        /// Disposes and removes the campaign with the same name. Returns true when one was removed,
        /// which makes HandleCampaignEvent show a toaster for the event.
        /// </summary>
        private bool RemoveIWCampaign(ICampaign campaignToRemove)
        {
            if (!IsInitialized)
            {
                Initialize();
            }

            if (campaignToRemove == null)
                return false;

            // get and test if exist
            IWCampaign iWCampaign = GetIWCampaignByName(campaignToRemove.Name);
            if (iWCampaign == null)
            {
                log.Debug("RemoveIWCampaign:: Campaign " + campaignToRemove.Name + " not found in the list of campaigns... no need to remove it...");
                return false;
            }

            // remove it
            iWCampaign.Dispose();
            // Disposed before removal from the list.
            IWCampaigns.Remove(iWCampaign);

            log.Debug("RemoveIWCampaign:: Campaign " + campaignToRemove.Name + " removed from the list of campaigns");

            return true;
        }

        /// <summary>
        /// Timer callback for a delayed unload. It runs on a thread pool thread, so it posts itself
        /// to the dispatcher and on the UI thread shows the toaster for the stored event and
        /// removes the campaign.
        /// </summary>
        private void RemoveUnloadedCampaignWithDelay(object state)
        {
            // BeginInvoke does not wait, so the timer thread returns at once and the second call,
            // on the UI thread, takes the else branch.
            if ((Application.Current.Dispatcher != null) && (Application.Current.Dispatcher.CheckAccess() == false))
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new RemoveUnloadedCampaignWithDelayDelegate(RemoveUnloadedCampaignWithDelay), state);
            }
            else
            {
                // The timer state is the IWCampaign given when the timer was created.
                IWCampaign campaignSelectedItem = state as IWCampaign;
                if (campaignSelectedItem != null)
                {
                    log.Debug("RemoveUnloadedCampaignWithDelay:: Campaign " + campaignSelectedItem.Name + " removed from the list of campaigns");

                    // The toaster is chosen from the event held in ESdkCampaign at the time of
                    // removal.
                    DisplayCampaignToaster(campaignSelectedItem.ESdkCampaign);

                    campaignSelectedItem.Dispose();
                    IWCampaigns.Remove(campaignSelectedItem);
                }
            }
        }

        /// <summary>
        /// Updates the listed campaign with the same name, or adds it when it is missing. Returns
        /// true when the campaign was added or its state changed, which makes the caller show a
        /// toaster; the delayed-unload path always returns false.
        /// </summary>
        private bool UpdateIWCampaign(ICampaign campaignToUpdate, string eventTimeStamp)
        {
            if (campaignToUpdate == null)
                return false;

            IWCampaign iWCampaign = GetIWCampaignByName(campaignToUpdate.Name);

            if (iWCampaign == null)
            {
                // A new campaign counts as a change, so its event toaster is shown.
                iWCampaign = AddIWCampaign(campaignToUpdate, eventTimeStamp);
                return true;
            }

            bool isCampStateChanged = false;

            // With a positive clean timeout an unload keeps the item and schedules its removal;
            // with zero or less, UpdateIWCampaignsList removes it instead and this method is not
            // called for it.
            if (campaignToUpdate.CampaignEvent == CAMPAIGN_UNLOAD && OutboundOptions.Default.CampaignUnloadedCleanTimeout > 0)
            {
                // DO NOT REMOVE CAMPAIGN!!! BUT: 
                // - KEEP ACTIVE ICON BUT WITH TOOLTIP 'UNLOAD DELAYED'
                // - REMOVE CAMPAIGN IN OutboundOptions.Default.CampaignUnloadedCleanTimeout MN
                
                log.Debug("UpdateIWCampaign:: Campaign " + iWCampaign.Name + " (CampaignEvent == CAMPAIGN_UNLOAD && OutboundOptions.Default.CampaignUnloadedCleanTimeout > 0) << campaign NOT removed but updated... keep Active icon but with tooltip Unload delayed");

                AlertWarning awd = new AlertWarning(AlertSection.Public)
                {
                    Id = "Outbound.Campaign.UnloadedDelayed",
                    Target = "Text",
                    Parameters = new object[] {
                        iWCampaign.Name,
                        OutboundOptions.Default.CampaignUnloadedCleanTimeout
                    }
                };

                container
                    .Resolve<IEventAggregator>()
                    .GetEvent<AlertEvent>()
                    .Publish(awd);

                // Marks the item as unloaded; a later CAMPAIGN_LOADED event uses it to tell the
                // user the campaign was loaded before the delay ran out.
                iWCampaign.CampaignUnloadedTime = DateTime.Now;
                // Only the first unload creates a timer; another unload before it fires keeps the
                // original due time.
                if (iWCampaign.CampaignUnloadedTimer == null)
                {
                    // The timeout is in minutes: 5 gives 5 * 60 * 1000 = 300000 ms. A period of -1
                    // makes the timer fire only once.
                    iWCampaign.CampaignUnloadedTimer = new System.Threading.Timer(new TimerCallback(RemoveUnloadedCampaignWithDelay),
                        iWCampaign,
                        (OutboundOptions.Default.CampaignUnloadedCleanTimeout * 60 * 1000),
                        -1);
                }
            }
            else
            {
                // Only a changed state counts as a change; a mode change alone gives false.
                if (iWCampaign.State != campaignToUpdate.State)
                {
                    isCampStateChanged = true;
                }

                // A reload with the same state after a delayed unload shows the
                // LoadedBeforeUnloadDelay alert instead of a toaster.
                if (!isCampStateChanged && campaignToUpdate.CampaignEvent == CAMPAIGN_LOADED)
                {
                    // Not null only after a delayed unload that has not been followed by another
                    // update.
                    if (iWCampaign.CampaignUnloadedTime != null)
                    {
                        AlertWarning awe = new AlertWarning(AlertSection.Public)
                        {
                            Id = "Outbound.Campaign.LoadedBeforeUnloadDelay",
                            Target = "Text",
                            Parameters = new object[] { iWCampaign.Name }
                        };

                        container
                            .Resolve<IEventAggregator>()
                            .GetEvent<AlertEvent>()
                            .Publish(awe);
                    }
                }

                // Any non-unload event clears the delayed-unload mark.
                iWCampaign.CampaignUnloadedTime = null;

                // Saved before Mode is overwritten below, so UpdatePossible can judge a stopped
                // campaign by the mode it had while running.
                if (campaignToUpdate.CampaignEvent == CAMPAIGN_STOPPED)
                {
                    iWCampaign.ModeBeforeStopped = iWCampaign.Mode;
                }
                else
                {
                    iWCampaign.ModeBeforeStopped = null;
                }

                // ESdkCampaign is replaced with the new event, so UpdatePossible and later
                // toasters read the newest data.
                iWCampaign.Description = campaignToUpdate.Description;
                iWCampaign.Mode = campaignToUpdate.Mode;
                iWCampaign.State = campaignToUpdate.State;
                iWCampaign.ESdkCampaign = campaignToUpdate;
                iWCampaign.LogoutTime = campaignToUpdate.LogoutTime;
            }

            // Both paths store the event time and recompute the logout flag.
            iWCampaign.DateStr = eventTimeStamp;
            UpdatePossible(iWCampaign);

            log.Debug("UpdateIWCampaign:: Campaign " + campaignToUpdate.Name + " updated in the list of campaigns");

            // Stays false on the delayed-unload path, so no toaster is shown then.
            return isCampStateChanged;
        }

        /// <summary>
        /// Adds the media to mediaOnCampaign and raises NewMediaEvent only the first time; a null
        /// media or one already listed does nothing.
        /// </summary>
        private void SetMediaOnCampaign(IMedia media)
        {
            if (media == null) return;

            lock (((ICollection)mediaOnCampaign).SyncRoot)
            {
                // The event is raised while the lock is held.
                if (!mediaOnCampaign.Contains(media))
                {
                    mediaOnCampaign.Add(media);
                    OnNewMediaEvent(media);
                }
            }
        }

        /// <summary>
        /// Sets IsItPossibleToRequestLogout from the campaign's last event. A logout acknowledge
        /// always clears it. A running or just stopped campaign allows it unless the mode is POWER
        /// or AUTO_CALLBACK or no mode is known. Every other case clears it.
        /// </summary>
        private void UpdatePossible(IWCampaign campaign)
        {
            // After an acknowledge the logout has been granted, so no new request is offered.
            if ((campaign.ESdkCampaign.CampaignEvent == CAMPAIGN_LOG_OUT_ACKNOWLEGDE))
            {
                campaign.IsItPossibleToRequestLogout = false;
                return;
            }

            // A stopped event is accepted even when the state is no longer RUNNING, using the mode
            // saved before the stop.
            if ((campaign.ESdkCampaign.State == CampaignState.RUNNING) || (campaign.ESdkCampaign.CampaignEvent == CAMPAIGN_STOPPED))
            {
                // Example: RUNNING in POWER mode gives false; a CAMPAIGN_STOPPED event with
                // ModeBeforeStopped of any other mode gives true.
                CampaignMode? modeBeforeLogout = campaign.ESdkCampaign.Mode;
                // For a stopped event the current mode is not used, only the one saved by
                // UpdateIWCampaign.
                if (campaign.ESdkCampaign.CampaignEvent == CAMPAIGN_STOPPED)
                {
                    modeBeforeLogout = campaign.ModeBeforeStopped;
                }

                if (modeBeforeLogout != null)
                {
                    // POWER and AUTO_CALLBACK are the two modes that forbid the request; any other
                    // non-null mode allows it.
                    switch (modeBeforeLogout)
                    {
                        case CampaignMode.POWER:
                        case CampaignMode.AUTO_CALLBACK:
                            campaign.IsItPossibleToRequestLogout = false;
                            break;

                        default:
                            campaign.IsItPossibleToRequestLogout = true;
                            break;
                    }
                }
                else
                {
                    campaign.IsItPossibleToRequestLogout = false;
                }

                return;
            }

            // Reached when the campaign is neither running nor just stopped, for example after
            // loading or a delayed unload.
            campaign.IsItPossibleToRequestLogout = false;
        }

		// Return true if the campaign state has change
        private bool UpdateIWCampaignsList(ICampaign campaignToRefresh, string eventTimeStamp)
        {
            // Returns true when the campaign state changed. An unload without clean timeout and a
            // logout acknowledge remove the item; an unload with a positive timeout and the
            // loaded, started, mode-changed, stopped and logout-time events update it. Any other
            // event is ignored and returns false.
            if ((campaignToRefresh.CampaignEvent == CAMPAIGN_UNLOAD && OutboundOptions.Default.CampaignUnloadedCleanTimeout <= 0)
                || campaignToRefresh.CampaignEvent == CAMPAIGN_LOG_OUT_ACKNOWLEGDE)
            {
                if (campaignToRefresh.CampaignEvent == CAMPAIGN_LOG_OUT_ACKNOWLEGDE)
                {
                    log.Debug("[.Camp.] UpdateIWCampaignsList:: remove campaign " + campaignToRefresh.Name + " on CAMPAIGN_LOG_OUT_ACKNOWLEGDE");
                }
                return RemoveIWCampaign(campaignToRefresh);
            }
            else if ((campaignToRefresh.CampaignEvent == CAMPAIGN_UNLOAD && OutboundOptions.Default.CampaignUnloadedCleanTimeout > 0)
                  || campaignToRefresh.CampaignEvent == CAMPAIGN_LOADED
                  || campaignToRefresh.CampaignEvent == CAMPAIGN_STARTED
                  || campaignToRefresh.CampaignEvent == CAMPAIGN_MODE_CHANGED
                  || campaignToRefresh.CampaignEvent == CAMPAIGN_STOPPED
                  || campaignToRefresh.CampaignEvent == CAMPAIGN_LOG_OUT_TIME)
            {
                // Also creates the item when the campaign is not listed yet.
                return UpdateIWCampaign(campaignToRefresh, eventTimeStamp);
            }

            return false;
        }
        #endregion

        #region Event handle methods
        /// <summary>
        /// Keeps registrations in step with the place's media list: added media are registered and
        /// removed ones unregistered.
        /// </summary>
        private void AgentListOfMedia_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Replace, Move and Reset actions change nothing here.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (IMedia media in e.NewItems)
                    {
                        RegisterMediaForCampaignEvents(media);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (IMedia media in e.OldItems)
                    {
                        UnRegisterMediaForCampaignEvents(media);
                    }
                    break;

                default:
                    return;
            }
        }

        /// <summary>
        /// Handler given to the campaign service for each registered device. Errors can publish an
        /// alert or complete a pending logout request; normal events run the logout handling,
        /// optionally load campaign fields, update the list, and show a toaster when the campaign
        /// state changed. A null envelope or a null campaign name in a normal event is ignored.
        /// </summary>
        private void HandleCampaignEvent(IEnvelope<ICampaign> tsp)
        {
            if (tsp != null)
            {
                // The correlation id is only used in log messages.
                int refId = tsp.Header.CorrelationId;
                string campaignName = tsp.Body.Name;

                // Error replies do not change the campaign list.
                if (tsp.Header.CurrentContext.ContextState == ContextStateType.Error)
                {
                    log.Debug("[HandleCampaignEvent ERROR (RefId: " + refId 
                        + ")] Name = " + tsp.Body.Name
                        + ", Code = " + tsp.Header.State
                        + ", Message = " + tsp.Header.Message
                        );

                    // State 0x6c publishes an alert with the translated NoRecordAvailable text for
                    // the campaign name.
                    if (tsp.Header.State == 0x6c)
                    {
                        AlertInformation noRecordAvailableForDevice = new AlertInformation(AlertSection.Public) 
                            { 
                                Id = "Outbound.Campaign.MyCampaignsView.Error", 
                                Target = "Text", 
                                Parameters = new object[] { 
                                    LanguageDictionary.Current.TranslateFormat("Outbound.Campaign.MyCampaignsView.NoRecordAvailable", "Text", new object[] { tsp.Body.Name }) 
                                } 
                            };
                            aggregator.GetEvent<AlertEvent>().Publish(noRecordAvailableForDevice);
                    }
                    else if (tsp.Header.State == 0x65 && campaignName != null)
                    {
                        // For state 0x65 on a LogOut request, the logout time becomes 0 and the
                        // request is allowed again. Setting RequestLogoutTimeSynchroEvent wakes
                        // whoever waits for the logout request's answer.
                        ICampaign iCampaign = tsp.Body;
                        if (iCampaign.CampaignAgentRequestType == "LogOut")
                        {
                            IWCampaign campaign = GetIWCampaignByName(iCampaign.Name);
                            if (campaign != null)
                            {
                                // 0 has a value, so MediaState_PropertyChanged keeps this campaign
                                // when its media logs out.
                                campaign.LogoutTime = 0;
                                campaign.IsItPossibleToRequestLogout = true;
                                campaign.RequestLogoutTimeSynchroEvent.Set();
                            }
                        }
                    }
                }
                else if (campaignName != null) 
                {
                	// Read from the envelope body; the name was checked for null above.
                	ICampaign iCampaign = tsp.Body;
                    log.Debug("[.Camp.] " + "[HandleCampaignEvent (RefId: " + refId 
                        + ")] Device = " + tsp.Body.device
                        + ", Name = " + tsp.Body.Name
                        + ", Event = " + tsp.Body.CampaignEvent
                        + ", Mode = " + tsp.Body.Mode
                        );

                    // Analyze campaign event and act on it, GetLogoutTime is Done Here
                    if (iCampaign.CampaignEvent == CAMPAIGN_LOG_OUT_TIME)
                    {
                        // Logout-time events are only applied to a listed campaign that has a
                        // media; otherwise nothing is stored and no waiter is signalled.
                        IWCampaign campaign = GetIWCampaignByName(iCampaign.Name);

                        if (campaign != null && campaign.Media != null)
                        {
                            // A null LogoutTime is stored as 0 below; only a non-zero value starts
                            // or refreshes the countdown through SetLogOutTime.
                            if (iCampaign.LogoutTime != null)
                            {
                                campaign.LogoutTime = iCampaign.LogoutTime;

                                if (iCampaign.LogoutTime != 0)
                                {
                                    SetLogOutTime(
                                        iCampaign.LogoutTime.Value,
                                        iCampaign.Name,
                                        campaign.Media);
                                }
                            }
                            else
                            {
                                // Null is turned into 0 so the campaign still counts as having a
                                // logout time.
                                campaign.LogoutTime = 0;
                            }

                            // Set in both branches so any waiter on the logout time request is
                            // released.
                            campaign.RequestLogoutTimeSynchroEvent.Set();
                        }
                    }
                    else if ((iCampaign.CampaignEvent == CAMPAIGN_LOG_OUT_ACKNOWLEGDE) || (iCampaign.CampaignEvent == CAMPAIGN_UNLOAD))
                    {
                        // Only the campaign named in the pending logout authorizes it;
                        // acknowledges and unloads of other campaigns skip this block.
                        if (!string.IsNullOrEmpty(logoutTimeCampaign) && logoutTimeCampaign == iCampaign.Name)
                        {
                            // Clearing logoutTimeCampaign makes this block run only once per
                            // negotiated logout.
                            IsAwaitingRequestLogOff = false;
                            IsAuthorizedLogOff = true;
                            logoutTimeCampaign = "";

                            AlertInformation awe = new AlertInformation(AlertSection.Public)
                            {
                                Id = "Outbound.Campaign.LogOutAuthorized",
                                Target = "Text"
                            };
                            container
                                .Resolve<IEventAggregator>()
                                .GetEvent<AlertEvent>()
                                .Publish(awe);

                            // The option chooses between logging the voice media off and setting
                            // them not ready.
                            if (OutboundOptions.Default.OutboundIsLogoffOnNegociatedLogoutAck)
                            {
                                SetAgentOutboundCampaignMediaLogoff();
                            }
                            else
                            {
                                SetAgentOutboundCampaignMediaNotReady();
                            }

                            // Generate a MediaInformation
                            IWCampaign campaign = GetIWCampaignByName(iCampaign.Name);
                            // The logout-time media information is replaced by a LogOutAuthorized
                            // one on the campaign's media.
                            if (campaign != null)
                            {
                                // Remove the LogoutTime MediaIformation notification
                                RemoveMessageInformation();

                                // The stored id lets RemoveMessageInformation or
                                // ResetAuthorizedLogOff withdraw this notice later.
                                MediaInformation mediaInformation = new MediaInformation();
                                mediaInformation.Media = campaign.Media;
                                mediaInformation.MessageId = "Outbound.Campaign.LogOutAuthorized";
                                mediaInformation.Target = "Text";
                                container.Resolve<IMediaInformationManager>().Publish(mediaInformation);
                                mediaInformationId = mediaInformation.Id;
                            }
                        }
                    }

                    // The event time is taken locally, not from the envelope.
                    DateTime tempDateTime = DateTime.Now;
                    try
                    {
                        // DateTime.ToString() uses the "G" pattern, so this parse round-trips the
                        // current time and drops its fractional seconds. On failure the unparsed
                        // DateTime.Now is kept and the exception logged.
                        tempDateTime = DateTime.ParseExact(tempDateTime.ToString(), "G", System.Threading.Thread.CurrentThread.CurrentCulture);
                    }
                    catch (Exception dtEx)
                    {
                        log.Error("DateTime.Parse use DateTime.Now, Exception", dtEx);
                    }

                    string date = tempDateTime.ToString("G");

                    // When campaign data is not loaded at startup, each campaign event starts the
                    // "CampaignFieldsLoad" command with the campaign as parameter.
                    if (!OutboundOptions.Default.OutboundLoadAtStartup)
                    {
                        log.Debug("[.Outbound.] HandleCampaignEvent... OutboundLoadAtStartup = false");
                        // Nothing is loaded when no command with that name exists.
                        IChainOfCommand loadCampaignFieldsCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("CampaignFieldsLoad");
                        if (loadCampaignFieldsCommand != null)
                        {
                            // Runs asynchronously; the callback only completes the call with
                            // EndExecute, and the list update below does not wait for it.
                            loadCampaignFieldsCommand.BeginExecute(new Dictionary<string, object>() { { "CommandParameter", iCampaign } }, ar =>
                            {
                                loadCampaignFieldsCommand.EndExecute(ar);
                            }, null);
                        }
                    }
                    else
                    {
                        log.Debug("[.Outbound.] HandleCampaignEvent... OutboundLoadAtStartup = true");
                    }

                    // Runs after the logout handling above, so the authorization state is already
                    // updated when the list changes.
                    if (UpdateIWCampaignsList(iCampaign, date))
                    {
                        DisplayCampaignToaster(iCampaign);
                    }
                }
            }
        }

        /// <summary>
        /// Publishes a campaign toaster for the loaded, started, stopped and unloaded events; for
        /// any other event, mode changed included, the id stays empty and nothing is published.
        /// </summary>
        private void DisplayCampaignToaster(ICampaign esdkCampaign)
        {
            string toasterTextId = "";
            object[] toasterTextparameters = null;

            // Each case sets a resource id and its format parameters; started also passes the
            // dialing mode converted to its delivery mode text.
            if (esdkCampaign.CampaignEvent == CAMPAIGN_LOADED)
            {
                toasterTextId = "Outbound.Campaign.Loaded";
                toasterTextparameters = new object[] { esdkCampaign.Name };

            }
            else if (esdkCampaign.CampaignEvent == CAMPAIGN_STARTED)
            {
                toasterTextId = "Outbound.Campaign.Started";
                toasterTextparameters = new object[] { esdkCampaign.Name, Torravan.Desktop.Modules.Outbound.Windows.Campaign.CampaignViewModelItem.CampaignDialingModeToDeliveryModeString(esdkCampaign.Mode) };

            }
            else if (esdkCampaign.CampaignEvent == CAMPAIGN_MODE_CHANGED)
            {

            }
            else if (esdkCampaign.CampaignEvent == CAMPAIGN_STOPPED)
            {
                toasterTextId = "Outbound.Campaign.Stopped";
                toasterTextparameters = new object[] { esdkCampaign.Name };

            }
            else if (esdkCampaign.CampaignEvent == CAMPAIGN_UNLOAD)
            {

                toasterTextId = "Outbound.Campaign.Unloaded";
                toasterTextparameters = new object[] { esdkCampaign.Name };
            }

            // Mode changed and logout events reach this with an empty id and return.
            if (String.IsNullOrEmpty(toasterTextId))
                return;

            // The campaign and its event travel with the alert as well as the text id and
            // parameters.
            AlertCampaign ac = new AlertCampaign(AlertSection.Public, esdkCampaign, esdkCampaign.CampaignEvent)
            {
                Id = toasterTextId,
                Target = "Text",
                Parameters = toasterTextparameters
            };

            container
                .Resolve<IEventAggregator>()
                .GetEvent<AlertEvent>()
                .Publish(ac);
        }

        #endregion

        /// <summary>
        /// Sets every voice media of the place not ready, using the same type, device and capacity
        /// test as registration. Used when a negotiated logout is authorized and the logoff option
        /// is off.
        /// </summary>
        protected void SetAgentOutboundCampaignMediaNotReady()
        {
            if ((agent != null) && (agent.Place != null) && (agent.Place.ListOfMedia != null)
                && (agent.Place.ListOfMedia.Count > 0))
            {
                foreach (IMedia media in agent.Place.ListOfMedia)
                {
                    // Each media has its own try, so a failure is logged and the remaining media
                    // are still handled.
                    try
                    {
                        if ((media.Type == "MediaVoice") && (media.Device != null) && media.IsMediaCapacity("voice"))
                        {
                            media.NotReady();
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Exception in SetAgentOutboundCampaignMediaNotReady", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Logs off every voice media of the place, with the same per-media test and error handling
        /// as SetAgentOutboundCampaignMediaNotReady.
        /// </summary>
        protected void SetAgentOutboundCampaignMediaLogoff()
        {
            if ((agent != null) && (agent.Place != null) && (agent.Place.ListOfMedia != null)
                && (agent.Place.ListOfMedia.Count > 0))
            {
                foreach (IMedia media in agent.Place.ListOfMedia)
                {
                    try
                    {
                        if ((media.Type == "MediaVoice") && (media.Device != null) && media.IsMediaCapacity("voice"))
                        {
                            media.LogOff();
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("Exception in SetAgentOutboundCampaignMediaLogoff", ex);
                    }
                }
            }
        }

        #region IRefineChannelExtension Members

        /// <summary>
        /// Returns true with no reason when the media is logged off or out of service, or when none
        /// of its campaigns allows a logout request. Otherwise it returns false with a warning
        /// alert naming the media.
        /// </summary>
        public bool IsItPossibleToRefineChannel(IMedia media, out Torravan.Desktop.Infrastructure.Events.Alert reason)
        {
            reason = null;

            // Checked before any campaign lookup, so campaigns kept for an inactive media do not
            // matter here.
            if (media.IsLogOff || media.IsOutOfService)
            {
                return true;
            }

            // Matched by media reference through GetIWCampaignByMedia.
            IList<IWCampaign> mediaIWCampaign = GetIWCampaignByMedia(media);
            foreach (IWCampaign campaign in mediaIWCampaign)
            {
                // The first campaign that allows a logout request decides; the rest are not
                // checked.
                if (campaign.IsItPossibleToRequestLogout)
                {
                    reason = new Torravan.Desktop.Infrastructure.Events.Alert() 
                    {
						Id = "Outbound.Campaign.RefineMedia.Reason", 
						Target = "Text", 
						Parameters = new object[] { media.Name }, 
						Severity = SeverityType.Warning
                    }; 
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
