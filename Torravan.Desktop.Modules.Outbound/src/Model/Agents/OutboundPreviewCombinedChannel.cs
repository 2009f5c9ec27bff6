/*
 * Ties one open-media channel per push-preview media type to the agent's voice medium so the
 * preview channels follow its state. Initialize subscribes to the campaign manager only when the
 * push-preview task is granted and the combined-channel option is on. The first NewMediaEvent
 * stores the voice medium and starts a thread that builds the preview media, then publishes them
 * under syncRoot, registers them, attaches to the voice state and pushes the current state. Voice
 * state changes are mapped to thread-pool work items that log a preview medium on, waiting up to
 * five seconds, before applying Ready, NotReady or LogOff, while forced status on a preview medium
 * is pushed back to the voice medium. ResetMediaEvent and Release tear the set down under the same
 * lock.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Outbound.Model.Campaign;

namespace Torravan.Desktop.Modules.Outbound.Model.Agents
{
    internal class OutboundPreviewCombinedChannel : IOutboundPreviewCombinedChannel
    {
        /// <summary>
        /// The state a queued work item applies to one preview medium;
        /// UpdateOuboundPreviewMediaState only produces LogOff, Ready, NotReady and
        /// NotReadyActionCode, mapping after-call work on the voice medium to NotReady.
        /// </summary>
        private enum UpdateStatus
        {
            LogOn,
            LogOff,
            Ready,
            PartialReady,
            NotReady,
            NotReadyActionCode,
            NotReadyAfterCallWork
        }

        /// <summary>
        /// Payload handed to the thread pool: the target state, the action code name (read only for
        /// NotReadyActionCode) and the preview context whose medium and log-on event the work item
        /// uses.
        /// </summary>
        private class UpdateStateContext
        {
            public UpdateStatus State { get; set; }
            public string ActionCode { get; set; }
            public ContextMediaPreview PushPreviewMedia { get; set; }
        }

        /// <summary>
        /// Pairs a preview medium with a manual-reset event that
        /// mediaOutboundPreview_PropertyChanged sets once the medium reports a state other than
        /// Unknown or Logout, and that WaitingLogOnOpenMedia resets and waits on.
        /// </summary>
        private class ContextMediaPreview
        {
            public ContextMediaPreview(IMediaOpenMedia openMedia)
            {
                MediaOpenMedia = openMedia;
                LogonEvent = new ManualResetEvent(false);
            }

            public IMediaOpenMedia MediaOpenMedia { get; private set; }
            public ManualResetEvent LogonEvent { get; private set; }
        }

        #region Declarations

        private readonly ILogger log;
        private readonly IUnityContainer container;
        private readonly IIWOutboundService iwOutboundService;
        /// <summary>
        /// Set only after Initialize attached the campaign manager handlers, so Release detaches
        /// only what was attached.
        /// </summary>
        private bool sucribeEventCampaignManager;
        /// <summary>
        /// The voice medium the preview media follow; null until the first NewMediaEvent and again
        /// after ResetEvent or Release. A null value makes NewMediaEvent start a build and makes a
        /// finishing build discard its media.
        /// </summary>
        private IMedia mediaVoice;
        /// <summary>
        /// One context per push-preview type whose context was created, including media whose
        /// initialization threw and were marked OutOfService; changed only under syncRoot.
        /// </summary>
        private IList<ContextMediaPreview> mediaOutboundPreviewList;
        private IAgent agent;
        /// <summary>
        /// True while the preview media are registered and their handlers attached; a build thread
        /// that finds it already true discards its own media.
        /// </summary>
        private bool registerMediaOutboundPreview;
        /// <summary>
        /// One flag shared by all preview media: any medium reporting OutOfService sets it, and the
        /// next status change on any medium that is not OutOfService clears it and triggers a
        /// resync.
        /// </summary>
        private bool mediaOutboundPreviewWasOutOfService;
        /// <summary>
        /// True while MediaState_PropertyChanged is attached to mediaVoice; keeps the handler from
        /// being attached twice or detached from a medium it was never attached to.
        /// </summary>
        private bool registerMediaVoice;
        /// <summary>
        /// Guards the list, mediaVoice and the registration flags between the campaign event
        /// handlers, the build thread and Release.
        /// </summary>
        private readonly object syncRoot = new object();

        #endregion
        #region Constructor 

        public OutboundPreviewCombinedChannel(IUnityContainer container, ILogger log, IIWOutboundService iwOutboundService)

        {
            this.container = container;
            this.log = log.CreateChildLogger("OutboundPreviewCombinedChannel");
            this.iwOutboundService = iwOutboundService;
            if (log.IsDebugEnabled)
            {
                log.Debug("OutboundPreviewCombinedChannel");
            }
            // Created up front so Release and ResetEvent can iterate it even when no preview media
            // were ever built.
            this.mediaOutboundPreviewList = new List<ContextMediaPreview>();
        }

        #endregion
        #region IOutboundPreviewCombinedChannel implement

        public void Initialize()
        {

            // Without both the task and the combined-channel option no handlers are attached, no
            // preview media are built, and Release only clears empty state.
            if (OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canUsePushPreview"]
                && OutboundOptions.Default.OutboundPushPreviewUseCombinedChannel)
            {

                this.container.Resolve<ICampaignManager>().ResetMediaEvent += new EventHandler<EventArgs>(OutboundPreviewCombinedChannel_ResetMediaEvent);
                this.container.Resolve<ICampaignManager>().NewMediaEvent += new EventHandler<CampaignMediaEventArgs>(OutboundPreviewCombinedChannel_NewMediaEvent);
                sucribeEventCampaignManager = true;
            }
        }

        void OutboundPreviewCombinedChannel_ResetMediaEvent(object sender, EventArgs e)
        {
            ResetEvent();
        }


        /// <summary>
        /// Detaches the campaign handlers, then under the lock drops the voice link and the
        /// registrations, logs off and releases every preview medium, and empties the list. Unlike
        /// ResetEvent it logs each medium off before releasing it; a failed release is logged and
        /// the loop moves on to the next medium.
        /// </summary>
        public void Release()
        {
            if (sucribeEventCampaignManager)
            {
                // Removing a newly created delegate works because delegates compare equal when
                // their target and method match.
                this.container.Resolve<ICampaignManager>().ResetMediaEvent -= new EventHandler<EventArgs>(OutboundPreviewCombinedChannel_ResetMediaEvent);
                this.container.Resolve<ICampaignManager>().NewMediaEvent -= new EventHandler<CampaignMediaEventArgs>(OutboundPreviewCombinedChannel_NewMediaEvent);
            }
            lock (syncRoot)
            {
                UnregisterMediaVoice();
                // Cleared under the lock so a build thread that finishes afterwards sees null and
                // releases its media instead of registering them.
                this.mediaVoice = null;

                // Must run before the list is cleared, because it walks the list to detach the
                // per-medium handlers and remove their volatile keys.
                UnregisterMediaOutboundPreview();
                IMediaExtension iMediaFactory = container.Resolve<IMediaExtension>("MediaOpenMedia");
                foreach (ContextMediaPreview contextMedia in this.mediaOutboundPreviewList)
                {
                    IMediaOpenMedia media = contextMedia.MediaOpenMedia;
                    media.LogOff();
                    try
                    {
                        iMediaFactory.ReleaseMedia(media, Agent.EntrepriseService);
                    }
                    catch (Exception exp)
                    {
                        this.log.Error("UnregisterMediaOutboundPreview, Exception", exp);
                    }
                }
                this.mediaOutboundPreviewList.Clear();
            }
        }

        #endregion
        #region Enumeration

        /// <summary>
        /// Resolved from the container on first use and cached for the lifetime of this instance.
        /// </summary>
        private IAgent Agent
        {
            get
            {
                if (agent == null)
                {
                    agent = container.Resolve<IAgent>();
                }
                return agent;
            }
        }

        /// <summary>
        /// Called from NewMediaEvent while it holds syncRoot. It reads the interaction server from
        /// the available connection; without one it warns and returns with mediaVoice still null,
        /// so the next NewMediaEvent tries again. Otherwise it stores the voice medium and builds
        /// the preview media on a new thread.
        /// </summary>
        private void InitializeMedia(IMedia media)
        {
            IConfigurationService configService = container.Resolve<IConfigurationService>();

            CfgApplication interactionServer = null;

            IConnectionDefinition connectionDefinition = configService.GetAvailableConnection(CfgAppType.CFGInteractionServer);
            if (connectionDefinition != null)
            {
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("[OutboundPreviewCombinedChannel] Get InxServer from {0}", connectionDefinition);
                }
                interactionServer = connectionDefinition.ReferenceApplication;
            }

            if (interactionServer == null)
            {
                this.log.Warn("InitializeMedia, Not found application type CFGInteractionServer");
                return;
            }

            // Captured before the thread starts; a null list builds nothing, and the locked step
            // then registers an empty set and still attaches to the voice medium.
            IList<string> identityPushPrewievMedia = this.container.Resolve<IIWOutboundService>().PushPreviewMediaTypes;

            // Set before the thread starts, so a further NewMediaEvent for the same medium starts
            // no second build, and one for a different medium takes the disaster-recovery branch.
            mediaVoice = media;

            var newThread = new System.Threading.Thread(() =>
            {


                // Media are gathered in a local list and reach the shared list only under the
                // lock, so other threads see either no new media or the whole set.
                var builtMediaList = new List<ContextMediaPreview>();

                if (identityPushPrewievMedia != null)
                {
                    IMediaExtension iMediaFactory = container.Resolve<IMediaExtension>("MediaOpenMedia");
                    IDeviceService deviceService = Agent.EntrepriseService.Resolve<IDeviceService>("deviceService");
                    foreach (string identity in identityPushPrewievMedia)
                    {
                        // A new medium per identity; for an identity chat the name becomes
                        // PushPrewievMedia_chat, with a user-defined device and a media capacity
                        // for that identity.
                        IMediaOpenMedia media_1 = container.Resolve<IMediaOpenMedia>();

                        media_1.Identity = identity;
                        media_1.Name = string.Format("PushPrewievMedia_{0}", identity);
                        media_1.InteractionServer = interactionServer;
                 
                        media_1.PlaceName = Agent.Place.TechnicalPlaceName;
                        media_1.Device = deviceService.CreateDevice(media_1.Identity, DeviceType.UserDefined);
                        media_1.AddMediaCapacity(media_1.Identity);

                        if (log.IsDebugEnabled)
                        {
                            this.log.DebugFormat("Combine {0} to {1}", media_1.Name, media.LongName);
                        }

                        try
                        {
                            // Sets the volatile option "<identity>.enable-publish-alert" to false
                            // before the medium is initialized; the same key is removed when the
                            // medium is discarded or unregistered. If this assignment throws, the
                            // medium is never added to the list.
                            this.ConfigVolatile[string.Format("{0}.enable-publish-alert", identity)] = "false";

                            // The context is added before InitializeMedia, so a medium whose
                            // initialization throws still stays in the built list.
                            var mediaAux = new ContextMediaPreview(media_1);
                            builtMediaList.Add(mediaAux);

                            iMediaFactory.InitializeMedia(media_1, Agent.EntrepriseService);

                        }
                        catch (Exception exp)
                        {
                            // Marked OutOfService rather than dropped, so it is registered and
                            // later released with the others.
                            media_1.MediaState.State = Status.OutOfService;
                            this.log.Error("InitializeMedia MediaType:'" + identity + "', Exception", exp);
                        }
                    }
                }

                // Waits until the NewMediaEvent that started this thread has released syncRoot.
                lock (syncRoot)
                {
                    // The build is stale if ResetEvent or Release cleared mediaVoice meanwhile, or
                    // another build already registered its media; in that case each new medium has
                    // its volatile key removed and is released, with failures only logged.
                    if (this.mediaVoice == null || this.registerMediaOutboundPreview)
                    {
                        foreach (ContextMediaPreview stale in builtMediaList)
                        {
                            try
                            {
                                ConfigVolatile.RemoveImpl(string.Format("{0}.enable-publish-alert", stale.MediaOpenMedia.Identity));
                                container.Resolve<IMediaExtension>("MediaOpenMedia").ReleaseMedia(stale.MediaOpenMedia, Agent.EntrepriseService);
                            }
                            catch (Exception exp)
                            {
                                this.log.Error("InitializeMedia, Exception", exp);
                            }
                        }
                        return;
                    }
                    foreach (ContextMediaPreview built in builtMediaList)
                    {
                        mediaOutboundPreviewList.Add(built);
                    }
                    RegisterMediaOutboundPreview();
                    // A disaster-recovery switch that ran before this thread got the lock has
                    // already attached to the replacement voice medium, and attaching again would
                    // double its handler.
                    if (!this.registerMediaVoice)
                    {
                        RegisterMediaVoice();
                    }
                    // First sync of the new preview media with the voice medium's current state.
                    UpdateOuboundPreviewMediaState();
                }

            });
            newThread.Start();
        }

        void OutboundPreviewCombinedChannel_NewMediaEvent(object sender, CampaignMediaEventArgs e)
        {
            lock (syncRoot)
            {
                if (this.mediaVoice == null)
                {
                    InitializeMedia(e.Media);
                }
                else if (this.mediaVoice != e.Media)
                {
                    //Disaster Recovery
                    IMediaVoice mediaVoiceOrigen = mediaVoice as IMediaVoice;
                    // A different medium is taken only when the current voice medium has disaster
                    // recovery enabled and the new one is also a voice medium; in every other case
                    // it is ignored.
                    if (mediaVoiceOrigen != null && mediaVoiceOrigen.disasterRecovery != null && mediaVoiceOrigen.disasterRecovery.IsEnabled)
                    {
                        IMediaVoice mediaVoiceRecoveryMedia = e.Media as IMediaVoice;
                        if (mediaVoiceRecoveryMedia != null)
                        {
                            if (log.IsDebugEnabled)
                            {
                                this.log.DebugFormat("[DisasterRecovery] SwitchOver {0} to {1}", this.mediaVoice.LongName, mediaVoiceRecoveryMedia.LongName);
                            }

                            // The state handler moves from the old voice medium to the new one
                            // before the resync, so later changes come only from the replacement.
                            UnregisterMediaVoice();
                            mediaVoice = mediaVoiceRecoveryMedia;
                            RegisterMediaVoice();
                            UpdateOuboundPreviewMediaState();
                        }

                    }
                }
            }
        }

        #endregion
        #region IMediaOpenMedia

        /// <summary>
        /// Runs on the build thread under syncRoot. Only the first medium in the list is registered
        /// with the interaction manager and with the outbound service's multimedia channel for its
        /// place; every medium gets the status-change and forced-status handlers. With an empty
        /// list it only sets the flag.
        /// </summary>
        private void RegisterMediaOutboundPreview()
        {
            var indentityOpenMedia = false;

            foreach (ContextMediaPreview contextMedia in this.mediaOutboundPreviewList)
            {
                IMediaOpenMedia mediaPushPreview = contextMedia.MediaOpenMedia;

                if (!indentityOpenMedia)
                {
                    container.Resolve<IInteractionManager>().Register(mediaPushPreview);

                    iwOutboundService.RegisterMultimedia(mediaPushPreview.Channel, mediaPushPreview.AgentMultimedia.DevicePlace);
                    indentityOpenMedia = true;
                }
                mediaPushPreview.MediaState.PropertyChanged += new PropertyChangedEventHandler(mediaOutboundPreview_PropertyChanged);
                mediaPushPreview.ForcedChannelStatusEvent += new EventHandler<ForcedChannelStatusEventArgs>(mediaOutboundPreview_ForcedChannelStatusEvent);
            }
            this.registerMediaOutboundPreview = true;
        }

        /// <summary>
        /// Does nothing unless registered. Unregistration from the interaction manager and the
        /// multimedia channel is tried once, on the first medium whose place is not null; a failure
        /// is logged, so handlers are still detached and every volatile key removed.
        /// </summary>
        private void UnregisterMediaOutboundPreview()
        {
            if (this.registerMediaOutboundPreview)
            {

                var indentityOpenMedia = false;

                foreach (ContextMediaPreview contextMedia in this.mediaOutboundPreviewList)
                {
                    IMediaOpenMedia mediaPushPreview = contextMedia.MediaOpenMedia;

                    if (!indentityOpenMedia && mediaPushPreview.AgentMultimedia.DevicePlace != null)
                    {
                        try
                        {
                            container.Resolve<IInteractionManager>().Unregister(mediaPushPreview);
                            iwOutboundService.UnregisterMultimedia(mediaPushPreview.Channel, mediaPushPreview.AgentMultimedia.DevicePlace);
                        }
                        catch (Exception exp)
                        {
                            log.Error("UnregisterMediaOutboundPreview , Exception", exp);

                        }

                        indentityOpenMedia = true;
                    }
                    ConfigVolatile.RemoveImpl(string.Format("{0}.enable-publish-alert", mediaPushPreview.Identity));
                    mediaPushPreview.MediaState.PropertyChanged -= new PropertyChangedEventHandler(mediaOutboundPreview_PropertyChanged);
                    mediaPushPreview.ForcedChannelStatusEvent -= new EventHandler<ForcedChannelStatusEventArgs>(mediaOutboundPreview_ForcedChannelStatusEvent);
                }
                this.registerMediaOutboundPreview = false;
            }
        }

        /// <summary>
        /// Reacts only to MediaStatus changes. It signals the log-on event of the context that owns
        /// the changed state once that state is neither Unknown nor Logout, which releases a work
        /// item waiting in WaitingLogOnOpenMedia.
        /// </summary>
        private void mediaOutboundPreview_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MediaStatus")
            {
                var mediaChannelState = sender as IMediaState;
                if (mediaChannelState != null)
                {
                    // The lock covers only the foreach; the flag handling below runs outside it,
                    // and UpdateOuboundPreviewMediaState takes the lock itself.
                    lock (syncRoot)
                    foreach (ContextMediaPreview contextMedia in this.mediaOutboundPreviewList)
                    {
                        if (contextMedia.MediaOpenMedia.MediaState == mediaChannelState)
                        {
                            if (mediaChannelState.State != Status.Unknown && mediaChannelState.State != Status.Logout)
                            {
                                contextMedia.LogonEvent.Set();
                                break;
                            }
                        }

                    }

                    // For example, a medium goes OutOfService and then NotReady: the first change
                    // sets the flag, and the second clears it and resyncs every preview medium
                    // with the voice medium.
                    if (Status.OutOfService.Equals(mediaChannelState.State))
                    {
                        this.mediaOutboundPreviewWasOutOfService = true;
                    }
                    else
                    {
                        if (this.mediaOutboundPreviewWasOutOfService)
                        {
                            this.mediaOutboundPreviewWasOutOfService = false;

                            UpdateOuboundPreviewMediaState();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pushes a forced Ready, NotReady or NotReadyActionCode (with the preview medium's action
        /// code) on a preview medium to the voice medium; other statuses are ignored. The voice
        /// change then comes back through MediaState_PropertyChanged to all preview media.
        /// </summary>
        private void mediaOutboundPreview_ForcedChannelStatusEvent(object sender, ForcedChannelStatusEventArgs e)
        {
            Status mediaChannelStatus = e.MediaState.State;
            switch (mediaChannelStatus)
            {
                case Status.Ready:
                    mediaVoice.Ready();
                    break;
                case Status.NotReady:
                    mediaVoice.NotReady();
                    break;
                case Status.NotReadyActionCode:
                    mediaVoice.NotReady(e.MediaState.ActionCode);
                    break;
            }
        }

        #endregion
        #region Enumeration

        /// <summary>
        /// Caller must have set mediaVoice; from then on its status and action code changes feed
        /// UpdateOuboundPreviewMediaState.
        /// </summary>
        private void RegisterMediaVoice()
        {
            mediaVoice.MediaState.PropertyChanged += new PropertyChangedEventHandler(MediaState_PropertyChanged);
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("OutboundPreview create relation to {0}", mediaVoice.LongName);
            }
            this.registerMediaVoice = true;
        }

        /// <summary>
        /// Like Release, but it keeps the campaign subscriptions and does not log media off;
        /// afterwards mediaVoice is null, so the next NewMediaEvent builds a fresh set.
        /// </summary>
        private void ResetEvent()
        {
            lock (syncRoot)
            {
                UnregisterMediaVoice();

                UnregisterMediaOutboundPreview();

                IMediaExtension iMediaFactory = container.Resolve<IMediaExtension>("MediaOpenMedia");
                foreach (ContextMediaPreview contextMedia in this.mediaOutboundPreviewList)
                {
                    IMediaOpenMedia media = contextMedia.MediaOpenMedia;

                    try
                    {
                        iMediaFactory.ReleaseMedia(media, Agent.EntrepriseService);
                    }
                    catch (Exception exp)
                    {
                        this.log.Error("UnregisterMediaOutboundPreview, Exception", exp);
                    }
                }

                this.mediaOutboundPreviewList.Clear();
                this.mediaVoice = null;
            }
        }

        /// <summary>
        /// The flag check lets Release and ResetEvent call this before any voice medium was set.
        /// </summary>
        private void UnregisterMediaVoice()
        {
            if (this.registerMediaVoice)
            {
                mediaVoice.MediaState.PropertyChanged -= new PropertyChangedEventHandler(MediaState_PropertyChanged);
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("OutboundPreview remove relation to {0}", mediaVoice.LongName);
                }
                this.registerMediaVoice = false;
            }
        }

        private void MediaState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // ActionCode changes also resync, so a switch from one not-ready code to another
            // reaches the preview media.
            if (e.PropertyName == "MediaStatus" || e.PropertyName == "ActionCode")
            {
                UpdateOuboundPreviewMediaState();
            }

        }

        /// <summary>
        /// Runs on the thread pool. For every state except LogOff it first makes sure the medium is
        /// logged on, then applies the state.
        /// </summary>
        private void UpdatOuboundPreviewMediaStateWorkItem(Object state)
        {
            UpdateStateContext updateState = state as UpdateStateContext;
            if (updateState == null)
                return;

            IMediaOpenMedia media = updateState.PushPreviewMedia.MediaOpenMedia;
            if (media == null)
                return;

            if (updateState.State != UpdateStatus.LogOff)
            {
                WaitingLogOnOpenMedia(updateState.PushPreviewMedia);
            }

            switch (updateState.State)
            {
                case UpdateStatus.LogOn:
                    media.LogOn();
                    break;
                case UpdateStatus.LogOff:
                    media.LogOff();
                    break;
                case UpdateStatus.Ready:
                    media.Ready();
                    break;
                case UpdateStatus.NotReady:
                    media.NotReady();
                    break;
                case UpdateStatus.NotReadyActionCode:
                    // For NotReadyActionCode the voice medium's code name is looked up in the
                    // agent's not-ready action codes; for example a name Lunch with code L1 gives
                    // NotReady("L1"), while no match or no list falls back to plain NotReady.
                    string codeValue = "";
                    IList<CfgActionCode> notReadyActionCodes = Agent.NotReadyActionCodes;
                    if (notReadyActionCodes != null)
                    {
                        foreach (CfgActionCode code in notReadyActionCodes)
                        {
                            if (code.Name == updateState.ActionCode)
                            {
                                codeValue = code.Code;
                                break;
                            }
                        }
                    }

                    if (string.IsNullOrEmpty(codeValue))
                    {
                        media.NotReady();
                    }
                    else
                    {
                        media.NotReady(codeValue);
                    }
                    break;
            }
        }

        /// <summary>
        /// Logs on only when the medium is logged off or in Logout. The event is reset before LogOn
        /// so a signal from an earlier log-on cannot end this wait early. After a 5000 ms timeout
        /// it only logs, and the caller applies the state anyway.
        /// </summary>
        private void WaitingLogOnOpenMedia(ContextMediaPreview context)
        {
            IMediaOpenMedia media = context.MediaOpenMedia;
            if (media.IsLogOff || media.MediaState.State == Status.Logout)
            {
                context.LogonEvent.Reset();
                media.LogOn();

                if (context.LogonEvent.WaitOne(5000) == false)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("WaitingLogOnOpenMedia timeout on {0}", media.LogSet);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the voice state onto each preview medium that is not out of service, one
        /// thread-pool work item per action, so the log-on wait never runs under syncRoot. A
        /// logged-off voice medium with a logged-on preview medium gives LogOff. Otherwise voice
        /// OutOfService gives LogOff, Ready gives Ready, NotReady or NotReadyAfterCallWork gives
        /// NotReady, and NotReadyActionCode passes its code on; any other voice state queues
        /// nothing.
        /// </summary>
        private void UpdateOuboundPreviewMediaState()
        {
            // syncRoot is reentrant, so callers that already hold it, such as the build thread and
            // NewMediaEvent, do not block here.
            lock (syncRoot)
            foreach (ContextMediaPreview contextMedia in this.mediaOutboundPreviewList)
            {
                IMediaOpenMedia mediaPushPreview = contextMedia.MediaOpenMedia;

                if (!mediaPushPreview.IsOutOfService)
                {
                    if (mediaVoice.IsLogOff && !mediaPushPreview.IsLogOff)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(UpdatOuboundPreviewMediaStateWorkItem),
                                          new UpdateStateContext
                                          {
                                              State = UpdateStatus.LogOff,
                                              PushPreviewMedia = contextMedia
                                          });
                    }
                    else
                    {
                        if (mediaVoice.IsOutOfService)
                        {
                            ThreadPool.QueueUserWorkItem(new WaitCallback(UpdatOuboundPreviewMediaStateWorkItem),
                                              new UpdateStateContext
                                              {
                                                  State = UpdateStatus.LogOff,
                                                  PushPreviewMedia = contextMedia
                                              });
                        }

                        if (mediaVoice.MediaState.State == Status.Ready)
                        {
                            ThreadPool.QueueUserWorkItem(new WaitCallback(UpdatOuboundPreviewMediaStateWorkItem),
                                   new UpdateStateContext
                                   {
                                       State = UpdateStatus.Ready,
                                       PushPreviewMedia = contextMedia
                                   });
                        }

                        if (mediaVoice.MediaState.State == Status.NotReadyAfterCallWork || mediaVoice.MediaState.State == Status.NotReady)
                        {
                            ThreadPool.QueueUserWorkItem(new WaitCallback(UpdatOuboundPreviewMediaStateWorkItem),
                                   new UpdateStateContext
                                   {
                                       State = UpdateStatus.NotReady,
                                       PushPreviewMedia = contextMedia
                                   });
                        }

                        if (mediaVoice.MediaState.State == Status.NotReadyActionCode)
                        {
                            // Captured at queue time, so the work item applies this code even if
                            // the voice medium changes again before it runs.
                            string actionCode = mediaVoice.MediaState.ActionCode;

                            ThreadPool.QueueUserWorkItem(new WaitCallback(UpdatOuboundPreviewMediaStateWorkItem),
                                   new UpdateStateContext
                                   {
                                       State = UpdateStatus.NotReadyActionCode,
                                       ActionCode = actionCode,
                                       PushPreviewMedia = contextMedia
                                   });
                        }
                    }
                }
            }
        }



        #endregion


        #region Enumeration

        /// <summary>
        /// Find the item on the collection.
        /// </summary>
        /// <param name="dbid"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        internal static bool ContainsTenant(ICollection<CfgTenant> collection, int dbid)
        {
            // A zero dbid or a null collection returns false without scanning; otherwise it
            // compares DBIDs one by one.
            if (dbid == 0 || collection == null) { return false; }

            foreach (CfgTenant tenant in collection)
            {
                if (dbid == tenant.DBID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the configuration container
        /// </summary>
        /// <value>The configuration container.</value>
        protected IConfigDictionary ConfigVolatile
        {
            get
            {
                // Looked up once by name in the config manager's dictionary chain; if no
                // dictionary has that name the result stays null and the lookup is repeated on the
                // next read.
                if (configVolatile == null)
                {
                    IConfigManager configurationContainer = container.Resolve<IConfigManager>();
                    configVolatile = configurationContainer.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigVolatile");
                }
                return configVolatile;
            }
        }

        #endregion



        /// <summary>
        /// Static, so every instance shares the dictionary found by the first lookup.
        /// </summary>
        private static IConfigDictionary configVolatile;
    }

}
