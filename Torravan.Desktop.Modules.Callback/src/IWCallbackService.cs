/*
 * Connects the agent's voice media and, when the task permission allows it, one open-media channel
 * to the enterprise callback service, and keeps voice calls tied to the callback interactions they
 * belong to. The constructor resolves the callback service and subscribes to interaction creation
 * and closing. Initialize then registers CallbackEventHandler on each voice channel and on the web
 * callback channel, and records what it registered so Release can undo the same registrations.
 * Voice interactions are watched through PropertyChanged from creation until closing: they are
 * linked to their parent callback, closed once idle, and their callback's customer session is
 * completed when they close. Closing a callback in turn adjusts the voice call left in its bundle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Callback.Model.Interactions;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.WPFCommon;
using Torravan.Desktop.Modules.Core;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;

namespace Torravan.Desktop.Modules.Callback
{
    public class IWCallbackService : IIWCallbackService
    {
        #region Private members

        private readonly ILogger log;
        private readonly ICallbackService callbackService;
        private readonly IAgent agent;
        private readonly ICommandManager commandManager;
        private readonly IAgentMultimedia agentMultimedia;
        private readonly IInteractionManager interactionManager;
        private readonly IViewManager viewManager;
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Set by Initialize once any voice channel is registered; Release walks voiceChannels for
        /// unregistration only when it is true.
        /// </summary>
        private bool HasRegisteredCallbackEvents = false;
        /// <summary>
        /// True only after the web callback channel was registered; callbackChannel and
        /// devicePlaceMultimedia then hold the values Release passes to UnregisterMultimedia.
        /// </summary>
        private bool HasSubscribedTopic = false;
        private IClientChannel callbackChannel;
        /// <summary>
        /// Every voice channel Initialize registered, so Release can unregister the same channels;
        /// null before Initialize finds media and again after Release.
        /// </summary>
        private IList<IClientChannel> voiceChannels;
        private IDevice devicePlaceMultimedia;

        /// <summary>
        /// Cache behind CallbackMediaTypes; it only grows, because the getter adds configured types
        /// but never removes any.
        /// </summary>
        private IList<string> callbackMediaTypes;

        #endregion

        #region Constructor

        /// <summary>
        /// Subscribing here rather than in Initialize means voice interactions created before
        /// Initialize runs are still watched. callbackService stays null when no enterprise service
        /// provider is given, and in that case Release skips all unregistration.
        /// </summary>
        public IWCallbackService(IUnityContainer container, ILogger logger, IAgent agent, IEnterpriseServiceProvider enterpriseServiceProvider,
            ICommandManager commandManager, IInteractionManager interactionManager, IViewManager viewManager, IEventAggregator eventAggregator)
        {
            log = logger.CreateChildLogger("IWCallbackService");
            log.Debug("IWCallbackService()");

            this.agent = agent;
            this.commandManager = commandManager;
            this.viewManager = viewManager;
            this.container = container;
            this.eventAggregator = eventAggregator;

            if (enterpriseServiceProvider != null)
            {
                callbackService = enterpriseServiceProvider.Resolve<ICallbackService>("callbackService");
            }

            this.interactionManager = interactionManager;
            agentMultimedia = container.Resolve<IAgentMultimedia>();

            interactionManager.InteractionCreated += interactionManager_InteractionCreated;
            interactionManager.InteractionClosed += interactionManager_InteractionClosed;
        }
        #endregion

        #region Interface IIWCallbackService implementation

        /// <summary>
        /// Exceptions are logged and swallowed, so a failure part way through leaves the earlier
        /// registrations in place; the flags and voiceChannels record exactly those for Release.
        /// </summary>
        public void Initialize()
        {
            log.Debug("Initialize");

            try
            {
                if (agent != null)
                {
                    log.Debug("Initialize - Agent is not null");

                    if (agent.Place != null)
                    {
                        log.Debug("Initialize - Place is not null");

                        if ((agent.Place.ListOfMedia != null) && (agent.Place.ListOfMedia.Count > 0))
                        {
                            log.Debug("Agent has media");

                            // Created fresh on each call, so only channels found in this pass are
                            // recorded.
                            voiceChannels = new List<IClientChannel>();

                            foreach (IMedia media in agent.Place.ListOfMedia)
                            {
                                // Only voice media that have a channel are registered; the names
                                // change just the log text.
                                if (media.Type == "MediaVoice" && media.Channel != null)
                                {
                                    if (!string.IsNullOrEmpty(media.LongName) && !string.IsNullOrEmpty(media.Channel.Name))
                                    {
                                        log.DebugFormat("Register to callback events for Voice Media {0} on Channel {1}", media.LongName, media.Channel.Name);
                                    }
                                    else
                                    {
                                        log.Debug("Register to callback events");
                                    }

                                    // The channel is recorded before RegisterEvents, so Release
                                    // will still try to unregister it even if this registration
                                    // throws.
                                    HasRegisteredCallbackEvents = true;
                                    voiceChannels.Add(media.Channel);
                                    callbackService.RegisterEvents(media.Channel, CallbackEventHandler);
                                }
                            }
                        }
                    }

                    // The web callback channel is registered only when the agent holds this task,
                    // the same task name that CallbackChannelDefinition reports.
                    if (CallbackOptions.Default.Task["InteractionWorkspace.WebCallback.canUse"])
                    {
                        IMedia webCallbackChannel = FindMediaCallback();

                        if (agentMultimedia != null && webCallbackChannel != null)
                        {
                            HasSubscribedTopic = true;
                            callbackChannel = webCallbackChannel.Channel;
                            devicePlaceMultimedia = agentMultimedia.DevicePlace;
                            // Channel and device are stored first so that Release can pass the
                            // same values to UnregisterMultimedia.
                            RegisterMultimedia(callbackChannel, agentMultimedia.DevicePlace);
                        }
                    }
                }

                log.Debug("Initialize - Initialize end");
            }
            catch (Exception ex)
            {
                log.Error("Exception while initializing service.", ex);
            }
        }

        /// <summary>
        /// Undoes Initialize in two steps, the web callback channel first and then every recorded
        /// voice channel, passing the same handler so the service can match the earlier
        /// registrations. Without a prior Initialize it only checks the flags and voiceChannels,
        /// which are false and null, and does nothing.
        /// </summary>
        public void Release()
        {
            if (callbackService != null)
            {
                if (HasSubscribedTopic)
                {
                    UnregisterMultimedia(callbackChannel, devicePlaceMultimedia);
                }

                if (HasRegisteredCallbackEvents && voiceChannels != null)
                {
                    foreach (IClientChannel voiceChannel in voiceChannels)
                    {
                        callbackService.UnRegisterEvents(voiceChannel, CallbackEventHandler);
                    }
                }
            }

            if (voiceChannels != null)
            {
                voiceChannels.Clear();
                voiceChannels = null;
            }
        }

        /// <summary>
        /// Attaches CallbackEventHandler to an open-media channel; only the channel is handed to
        /// the callback service.
        /// </summary>
        public void RegisterMultimedia(IClientChannel multimediaChannel, IDevice place)
        {
            callbackService.RegisterEvents(multimediaChannel, CallbackEventHandler);
        }

        public void UnregisterMultimedia(IClientChannel multimediaChannel, IDevice place)
        {
            callbackService.UnRegisterEvents(multimediaChannel, CallbackEventHandler);
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Returns the first open-media entry of the place whose capacities include any configured
        /// callback media type, scanning media in place order and types in CallbackMediaTypes
        /// order, or null when none matches. Example: with configured types A and B, a media whose
        /// capacities list only B is returned once the inner loop reaches B. Requires
        /// agent.Place.ListOfMedia to be non-null.
        /// </summary>
        private IMedia FindMediaCallback()
        {
            foreach (IMedia media in agent.Place.ListOfMedia)
            {
                if ("MediaOpenMedia" == media.Type)
                {
                    foreach (string mediaCapacity in CallbackMediaTypes)
                    {
                        if ((null != media.MediaCapacities) && (media.MediaCapacities.Contains(mediaCapacity)))
                        {
                            return media;
                        }
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Catch parentIWCallbackId in linked voice interaction
        /// </summary>
        /// <param name="e"></param>
        void interactionManager_InteractionCreated(object sender, EventArgs<IInteraction> e)
        {
            IInteraction interaction = e.Value;
            if (interaction != null)
            {
                // Only voice interactions are watched; the handler stays attached until
                // InteractionClosed removes it.
                if (interaction.Type == "InteractionVoice")
                {
                    // Called when the value in attached data or user data is changed, added or removed.
                    log.Debug("[.Callback.] interactionManager_InteractionCreated... interaction.Type = Voice... subscribe to PropertyChanged");
                    interaction.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(interaction_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Reacts to two property changes on a watched voice interaction: a new ParentIWCallbackId
        /// hands the voice to its callback, and becoming idle may close the voice. Nothing happens
        /// unless the parent id resolves to a callback interaction held by the interaction manager.
        /// </summary>
        void interaction_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ParentIWCallbackId")
            {
                IInteraction voiceInteraction = sender as IInteraction;
                if (voiceInteraction != null && voiceInteraction.HasParentCallback)
                {
                    IInteractionCallback parentCallback = interactionManager.GetInteractionById(voiceInteraction.ParentIWCallbackId) as IInteractionCallback;
                    if (parentCallback != null)
                    {
                        log.Debug("[.Callback.] interaction_PropertyChanged... voice added... SetVoiceInteraction...");
                        parentCallback.SetVoiceInteraction(voiceInteraction as IInteractionVoice);
                    }
                }
            }
            else
                if (e.PropertyName == "IsIdle")
                {
                    IInteraction voiceInteraction = sender as IInteraction;
                    // Goes on only for an idle voice that still has a parent callback.
                    if (voiceInteraction != null && voiceInteraction.Type == "InteractionVoice" && voiceInteraction.HasParentCallback && voiceInteraction.IsIdle)
                    {
                        IInteractionCallback parentCallback = interactionManager.GetInteractionById(voiceInteraction.ParentIWCallbackId) as IInteractionCallback;
                        if (parentCallback != null)
                        {
                            bool callCloseVoice = false;

                            // The voice is closed only when it sits in a bundle and carries no
                            // IW_WebcallbackInteractionId attached data; a voice outside a bundle,
                            // or one that carries that id, is left open.
                            if (!string.IsNullOrEmpty(voiceInteraction.BundleId))
                            {
                                log.Debug("[.Callback.] interaction_PropertyChanged... voice with Parent Callback is Idle... check if voice contains IWWebcallbackInteractionId in attached data (cf transfer)... ");
                                string webCallbackInteractionId = voiceInteraction.GetAttachedData("IW_WebcallbackInteractionId") as string;
                                if (string.IsNullOrEmpty(webCallbackInteractionId))
                                {
                                    log.Debug("[.Callback.] interaction_PropertyChanged... voice with Parent Callback is Idle... no IWWebcallbackInteractionId in attached data (cf transfer)... >> callCloseVoice = true");
                                    callCloseVoice = true;
                                }
                            }

                            if (callCloseVoice)
                            {
                                log.Debug("[.Callback.] interaction_PropertyChanged... voice with Parent Callback is Idle... calls ...InteractionVoiceIfPossibleCloseInteraction cmd");
                                var cmdClose = commandManager.GetChainOfCommandByName("InteractionVoiceIfPossibleCloseInteraction");
                                // Runs asynchronously, with EndExecute called in the completion
                                // callback; this handler returns without waiting.
                                cmdClose.BeginExecute(new Dictionary<string, object> { { "CommandParameter", voiceInteraction } }, (ar) => { cmdClose.EndExecute(ar); }, null);
                            }
                            else
                            {
                                log.Debug("[.Callback.] interaction_PropertyChanged... voice with Parent Callback is Idle... parent callback not found in the bundle... >> callCloseVoice = false");
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// For a closed voice, it stops watching the voice and, if its parent callback is found,
        /// updates what the callback allows after the disconnect and completes its customer
        /// session. For a closed callback in a bundle, it adjusts the voice interaction that names
        /// that callback as parent.
        /// </summary>
        void interactionManager_InteractionClosed(object sender, EventArgs<IInteraction> e)
        {
            IInteraction interaction = e.Value;
            if (interaction != null)
            {
                if (interaction.Type == "InteractionVoice")
                {
                    // Called when the value in attached data or user data is changed, added or removed.
                    log.Debug("[.Callback.] interactionManager_InteractionClosed... interaction.Type = Voice... unsubscribe to PropertyChanged");
                    // A new delegate for the same instance method compares equal, so this removes
                    // the handler added on creation.
                    interaction.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(interaction_PropertyChanged);

                    if (interaction.HasParentCallback)
                    {
                        IInteractionCallback parentCallback = interactionManager.GetInteractionById(interaction.ParentIWCallbackId) as IInteractionCallback;
                        if (parentCallback != null)
                        {
                            log.Debug("[.Callback.] interactionManager_InteractionClosed... voice with Parent Callback... calls ...parentCallback.UpdatePossiblesAfterCallDisconnected");
                            // Null is passed on when the voice has no disposition code.
                            IDispositionCodeValue dispositionCode = null;
                            if (interaction.DispositionCode != null)
                                dispositionCode = interaction.DispositionCode.SelectedDispositionCodeValue;

                            parentCallback.UpdatePossiblesAfterCallDisconnected(dispositionCode);

                            log.Debug("[.Callback.] interactionManager_InteractionClosed... voice with Parent Callback... calls ...InteractionCallbackCompleteCustomerSession cmd");
                            var cmdComp = commandManager.GetChainOfCommandByName("InteractionCallbackCompleteCustomerSession");
                            // Runs with the parent callback as CommandParameter, after the
                            // callback's possibilities were updated; this handler does not wait
                            // for the result.
                            Utils.ExecuteAsynchronousCommand(cmdComp, new Dictionary<String, Object> { { "CommandParameter", parentCallback } }, null);
                        }
                    }
                }
                else
                    if (interaction.Type == "InteractionCallback" && !string.IsNullOrEmpty(interaction.BundleId))
                    {
                        // Managing the crash in the case of Release Call in the CCA (in the client application workspace crashes because the interaction callback isn't show again)
                        log.Debug("[.Callback.] interactionManager_InteractionClosed... interaction.Type = Callback... search for voice interaction... ");
                        IInteractionsBundle bundle = interactionManager.GetBundleById(interaction.BundleId);
                        if (bundle != null)
                        {
                            foreach (IInteraction bundleInteraction in bundle.Interactions)
                            {
                                // Only the first voice in the bundle whose ParentIWCallbackId
                                // equals the closing callback's id is handled; the break at the
                                // end stops the search.
                                if ((bundleInteraction is IInteractionVoice) && (bundleInteraction.ParentIWCallbackId == interaction.InteractionId))
                                {
                                    IInteractionVoice voiceParented = bundleInteraction as IInteractionVoice;

                                    string webCallbackInteractionIdParented = voiceParented.GetAttachedData("IW_WebcallbackInteractionId") as string;
                                    string webWebcallbackErrorParented = voiceParented.UserData.TryGetValue("IW_WebcallbackError") as string;

                                    log.Debug("[.Callback.] interactionManager_InteractionClosed... interaction.Type = Callback... voice interaction found...  try to get ParentCallbackId in Attached Data... AD[IW_WebcallbackInteractionId] = " + webCallbackInteractionIdParented + ", callbackError = " + webWebcallbackErrorParented);
                                    // The parked parent id is pulled back only when the attached
                                    // id is present and the user data error flag is exactly
                                    // "ERROR". The flag is then removed, so a later close cannot
                                    // meet this condition again.
                                    if (!string.IsNullOrEmpty(webCallbackInteractionIdParented) && webWebcallbackErrorParented != null && webWebcallbackErrorParented == "ERROR")
                                    {
                                        log.Debug("[.Callback.] interactionManager_InteractionClosed... interaction.Type = Callback... voice interaction found and parentCallbackId != null && callbackError == ERROR...  >> run InteractionCallbackPullParent [ParentIWCallbackId] = " + webCallbackInteractionIdParented);
                                        voiceParented.PullParkedParentCallbackId(webCallbackInteractionIdParented);

                                        log.Debug("[.Callback.] interactionManager_InteractionClosed... interaction.Type = Callback... voice interaction found and parentCallbackId == ERROR...  >> InteractionCallbackPullParent runned... remove UserData[InteractionUserData.IWWebcallbackError]");
                                        voiceParented.UserData.Remove("IW_WebcallbackError");
                                    }

                                    log.Debug("[.Callback.] interactionManager_InteractionClosed... interaction.Type = Callback... voice interaction found... update possible but keep ParentIWCallbackId");
                                    // Rescheduling is switched off on every matched voice, whether
                                    // or not the parent id was pulled, while its
                                    // ParentIWCallbackId is kept.
                                    voiceParented.IsItPossibleToReschedule = false;
                                    voiceParented.IsItPossibleToRescheduleOnNewNumber = false;

                                    break;
                                }
                            }
                        }
                    }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Only logs the callback events it receives: the body's phone number for Created, Updated
        /// and Deleted, and the header message for an Error whose state is not Success. Messages
        /// that lack a header or context, and any other state, are ignored. The lock on this
        /// instance makes deliveries from the registered channels run one at a time.
        /// </summary>
        private void CallbackEventHandler(IEnvelope<ICallbackInteraction> message)
        {
            lock (this)
            {
                log.Debug("CallbackEventHandler");
                if (message != null && message.Header != null && message.Header.CurrentContext != null)
                {
                    switch (message.Header.CurrentContext.ContextState)
                    {
                        case ContextStateType.Created:
                            log.Debug("CallbackEventHandler - Created");

                            try
                            {
                                ICallbackInteraction esdkCallback = message.Body;
                                if (esdkCallback != null)
                                {
                                    log.Debug("CallbackEventHandler... callback created... phoneNumber = " + esdkCallback.CbPhoneNumber);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Exception in CallbackEventHandler - Created.", ex);
                            }
                            break;

                        case ContextStateType.Updated:
                            log.Debug("CallbackEventHandler - Updated");

                            try
                            {
                                ICallbackInteraction esdkCallback = message.Body;
                                if (esdkCallback != null)
                                {
                                    log.Debug("CallbackEventHandler... callback updated... phoneNumber = " + esdkCallback.CbPhoneNumber);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Exception in CallbackEventHandler - Updated.", ex);
                            }
                            break;

                        case ContextStateType.Deleted:
                            log.Debug("CallbackEventHandler - Deleted");

                            try
                            {
                                ICallbackInteraction esdkCallback = message.Body;
                                if (esdkCallback != null)
                                {
                                    log.Debug("CallbackEventHandler... callback deleted... phoneNumber = " + esdkCallback.CbPhoneNumber);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Exception in CallbackEventHandler - Deleted.", ex);
                            }
                            break;

                        case ContextStateType.Error:
                            log.Debug("CallbackEventHandler - Error");

                            try
                            {
                                if (message.Header.State != MessageResponseState.Success)
                                {
                                    log.ErrorFormat("Error message received: {0}", message.Header.Message);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Exception in CallbackEventHandler - Error.", ex);
                            }
                            break;
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each read merges the types currently configured in CoreOptions into the cached list,
        /// skipping any already present, and returns the cached list itself. Example: if A and B
        /// are configured on the first read, the list is [A, B]; if the configuration later lists B
        /// and C, the next read gives [A, B, C]. When no types are configured, the list is returned
        /// unchanged and may be empty.
        /// </summary>
        public IList<string> CallbackMediaTypes
        {
            get
            {
                if (callbackMediaTypes == null)
                {
                    callbackMediaTypes = new List<string>();
                }

                string[] availablemediatypes = Torravan.Desktop.Modules.Core.CoreOptions.Default.CallbackMediaTypes;
                if (availablemediatypes != null)
                {
                    foreach (string mediatype in availablemediatypes)
                    {
                        if (!callbackMediaTypes.Contains(mediatype))
                        {
                            callbackMediaTypes.Add(mediatype);
                        }
                    }
                }
                return callbackMediaTypes;
            }
        }
        #endregion
    }
}
