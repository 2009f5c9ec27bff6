/*
 * Links desktop voice and push-preview interactions to outbound chain records held by an outbound
 * service. The constructor hooks the interaction manager's created, event and closed
 * notifications. Initialize builds the chain-id map, attaches OutboundEventHandler to the agent's
 * voice channels and, optionally, to a push-preview open-media channel, and then collects
 * call-processing port DNs per switch from configuration. The interaction handlers attach chain
 * records, store them by chain id, and remove a chain on abandon or close unless another
 * interaction in the same bundle still uses it. Release undoes the registrations and sets the
 * shared map and channel list back to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Outbound.Model;
using Torravan.Desktop.Modules.Outbound.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Desktop.Modules.Windows.Views.Toaster;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using IInteraction = Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.Outbound
{
    /// <summary>
    /// Handlers that run before Initialize or after Release see a null InteractionsForOutboundChain
    /// and skip the map, but they still query and remove chains through outboundService.
    /// </summary>
    public class IWOutboundService : IIWOutboundService
    {
        private readonly ILogger log;
        private readonly IOutboundService outboundService;
        private readonly IAgent agent;
        private readonly ICommandManager commandManager;
        private readonly IOutboundFields outboundFields;
        private readonly IAgentMultimedia agentMultimedia;
        private readonly IInteractionManager interactionManager;
        private readonly IConfigurationService configurationService;
        private readonly IViewManager viewManager;
        private readonly IUnityContainer container;
        private readonly IEventAggregator eventAggregator;
        /// <summary>
        /// Maps a chain id to the interaction that last carried that chain, so a later interaction
        /// with the same id overwrites the earlier entry. Updated messages swap the chain record on
        /// the mapped interaction, and a Deleted message removes the entry.
        /// </summary>
        private Dictionary<int,IInteraction> InteractionsForOutboundChain;
        /// <summary>
        /// Set during Initialize when any media of type MediaVoice with a channel is seen. Release
        /// needs this flag and a non-null voiceChannels before it unregisters the voice channels.
        /// </summary>
        private bool HasRegisteredOutboundEvents;
        /// <summary>
        /// Set only when the push-preview channel was registered. Release then unregisters
        /// pushPreviewChannel and devicePlaceMultimedia, which are the values captured at
        /// registration.
        /// </summary>
        private bool HasSubscribedTopic;
        private IClientChannel pushPreviewChannel;
        /// <summary>
        /// Filled in Initialize with one entry per IMediaVoice channel. Release walks it to detach
        /// OutboundEventHandler and to unregister from the channel manager by name.
        /// </summary>
        private IList<ChannelInformation> voiceChannels;
        private IDevice devicePlaceMultimedia;
        private IChannelManager channelManager;
        /// <summary>
        /// Lazily created by PushPreviewMediaTypes. Each read adds newly configured types and never
        /// removes any.
        /// </summary>
        private IList<string> pushPreviewMediaTypes;
        /// <summary>
        /// Switch DBIDs whose configuration DN reads are still pending.
        /// SendCallProcessingPortDNsToESDK recreates it, and EndGetCallProcessingPortDNs drains it.
        /// </summary>
        private IList<int> callProcessingPortSwitches;
        /// <summary>
        /// Distinct DN numbers gathered from every switch read. The read callback also uses this
        /// list as its Monitor lock object.
        /// </summary>
        private IList<string> callProcessingPorts;

        /// <summary>
        /// Keeps a voice channel together with its name, because Release needs the channel to
        /// detach the handler and the name to unregister from the channel manager.
        /// </summary>
        private class ChannelInformation
        {
            public IClientChannel ClientChannel { get; set; }

            public string Name { get; set; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IWOutboundService"/> class.
        /// </summary>
        /// <param name="container">The container for this module.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="agent">The agent.</param>
        /// <param name="enterpriseServiceProvider">The enterprise service provider.</param>
        /// <param name="commandManager">The command manager.</param>
        /// <param name="outboundFields">The outbound fields.</param>
        /// <param name="interactionManager">The interaction manager</param>
        public IWOutboundService(IUnityContainer container, ILogger logger, IConfigurationService configurationService, IAgent agent, IEnterpriseServiceProvider enterpriseServiceProvider, ICommandManager commandManager, IOutboundFields outboundFields, IInteractionManager interactionManager, IViewManager viewManager, IEventAggregator eventAggregator, IChannelManager channelManager)
        {
            this.agent = agent;
            this.commandManager = commandManager;
            this.outboundFields = outboundFields;
            this.configurationService = configurationService;
            this.viewManager = viewManager;
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.channelManager = channelManager;

            // All messages from this class go through a child logger named after the class.
            log = logger.CreateChildLogger("IWOutboundService");
            log.Debug("IWOutboundService()");

            // With no provider, outboundService stays null. The three interaction handlers check
            // for this and skip their chain work.
            if (enterpriseServiceProvider != null)
            {
                outboundService = enterpriseServiceProvider.Resolve<IOutboundService>("outboundService");
            }

            this.interactionManager = interactionManager;
            // The multimedia agent is resolved from the container rather than injected. It is used
            // for push-preview registration and for resubscribing the topic after a place logon.
            agentMultimedia = container.Resolve<IAgentMultimedia>();

            // Release detaches these handlers with new delegates for the same methods. Removal
            // works because delegate equality compares the target and the method.
            interactionManager.InteractionCreated += new EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionCreated);
            interactionManager.InteractionEvent += new EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionEvent);
            interactionManager.InteractionClosed += new EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionClosed);
        }

        #region EventManager handlers

        /// <summary>
        /// Attaches an outbound chain record to each new voice or push-preview interaction by
        /// asking the outbound service for it with the enterprise interaction. It may trigger a
        /// deferred field load, records ASM status, and stores the interaction in the chain map.
        /// For voice interactions it also copies the reschedule state and the task permissions.
        /// Pull-preview interactions only get registered in the map.
        /// </summary>
        void interactionManager_InteractionCreated(object sender, Infrastructure.EventArgs<IInteraction> e)
        {
            IInteraction interaction = e.Value;
            if (interaction == null)
            {
                return;
            }

            // Interaction types are compared as exact strings, so any other type falls through to
            // the pull-preview branch or is ignored.
            if ((interaction.Type == "InteractionVoice")||(interaction.Type == "InteractionPushPreview"))
            {
                // Both the service and an enterprise interaction are required because the lookup
                // and IsASM use them. Without them, a voice interaction also gets no reschedule
                // state or permissions.
                if(outboundService != null && interaction.EntrepriseInteractionCurrent != null)
                {  
                    try
                    {
                        log.Debug("[.Outbound.] interactionManager_InteractionCreated(" + interaction.InteractionId + ")... calls outboundService.GetChainRecord()");
                        // GetChainRecord may return null. The following steps check for that
                        // before touching the chain.
                        interaction.OutboundChainRecord = outboundService.GetChainRecord(interaction.EntrepriseInteractionCurrent);
                        if (interaction.OutboundChainRecord != null)
                        {
                            log.Debug("[.Outbound.] ... outboundService.GetChainRecord() returns chainId : " + interaction.OutboundChainRecord.ChainID);
                            // When fields are not loaded at startup, they are loaded per chain
                            // through the "ChainRecordFieldsLoad" chain of command. It runs
                            // asynchronously, and the callback completes it with EndExecute.
                            if (!OutboundOptions.Default.OutboundLoadAtStartup)
                            {
                                log.Debug("[.Outbound.] interactionManager_InteractionCreated... OutboundLoadAtStartup = false");
                                IChainOfCommand loadChainRecordFieldsCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("ChainRecordFieldsLoad");
                                if(loadChainRecordFieldsCommand != null)
                                {
                                  loadChainRecordFieldsCommand.BeginExecute(
                                	 new Dictionary<string, Object> 
                                        {
                                            { "CommandParameter", interaction.OutboundChainRecord }
                                        },
                                        ar => { loadChainRecordFieldsCommand.EndExecute(ar); },
                                        null);
                                }
                            }
                            else
                            {
                                log.Debug("[.Outbound.] interactionManager_InteractionCreated... OutboundLoadAtStartup = true");
                            }
                        }
                        else
                        {
                            log.Debug("[.Outbound.] ... outboundService.GetChainRecord() returns null!");
                        }
                        // IsASM is queried even when no chain record was found.
                        interaction.IsOutboundASM = outboundService.IsASM(interaction.EntrepriseInteractionCurrent);
                        log.Debug("[.Outbound.] ... outboundService.IsASM() returns : " + interaction.IsOutboundASM);

                        // The map exists only between Initialize and Release, and only
                        // interactions with a chain are stored there.
                        if (InteractionsForOutboundChain != null && interaction.OutboundChainRecord != null)
                        {
                            InteractionsForOutboundChain[interaction.OutboundChainRecord.ChainID] = interaction;
                        }
                    }
                    catch (NullReferenceException exc)
                    {
                        log.Error("[.Outbound.] NullReferenceException in interactionManager_InteractionCreated while getting the outbound chain.", exc);    
                    }
                    catch (Exception ex)
                    {
                        log.Error("[.Outbound.] Exception in interactionManager_InteractionCreated while getting the outbound chain.", ex);
                    }
                    // Only voice interactions get the reschedule flag and the task permissions.
                    // Push-preview interactions skip this block.
                    if (interaction.Type == "InteractionVoice")
                    {
                        if (interaction.OutboundChainRecord != null)
                        {
                            try
                            {
                                if (interaction.OutboundChainRecord.Records != null && interaction.OutboundChainRecord.Records.Count > 0)
                                {

                                    // Only the first record is read. The Count > 0 check above
                                    // guarantees that MoveNext succeeds, so Current is valid.
                                    IEnumerator<IRecord> se = interaction.OutboundChainRecord.Records.GetEnumerator();
                                    se.MoveNext();
                                    IRecord record = se.Current;
                                    // An IsRescheduled value that is already true is kept, so only
                                    // a false value can be replaced by the record's IsScheduled.
                                    if (!interaction.IsRescheduled)
                                    {
                                        interaction.IsRescheduled = record.IsScheduled;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("[.Outbound.] Exception in interactionManager_InteractionCreated while looking if record is rescheduled.", ex);
                            }
                            //ON Outbound Task Configuration
                            interaction.IsItPossibleToMarkDoNotCall = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canMarkDoNotCall"];
                            // These four flags are copied only when a chain record exists, so
                            // voice interactions without a chain do not get them set here.
                            interaction.IsItPossibleToSetCallResult = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canSetCallResult"];
                            interaction.IsItPossibleToReschedule = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canReschedule"];
                            interaction.IsItPossibleToRescheduleOnNewNumber = OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canRescheduleOnNewNumber"];
                        }
                    }
                }
            }
            else if (interaction.Type == "InteractionPullPreview")
            {
                // No service lookup is made for a pull-preview interaction. Only a chain record
                // that is already attached is recorded in the map.
                if ((interaction.OutboundChainRecord != null) && (InteractionsForOutboundChain != null))
                {
                    InteractionsForOutboundChain[interaction.OutboundChainRecord.ChainID] = interaction;
                }
            }
        }


        /// <summary>
        /// Watches interaction events for voice and push-preview interactions whose enterprise
        /// state has become Abandonned. For those it removes the chain from the outbound service
        /// and detaches it from the interaction. Other states and types are only logged.
        /// </summary>
        void interactionManager_InteractionEvent(object sender, Infrastructure.EventArgs<IInteraction> e)
        {
            IInteraction interaction = e.Value;
            if (interaction == null)
            {
                return;
            }
            // State is read from the enterprise interaction, so events without one are ignored.
            if (interaction.EntrepriseInteractionCurrent == null)
            {
                return;
            }

            // The log line is built only at debug level. The last event name is shown as "None"
            // when no event is recorded.
            if ((interaction != null )&& (log.IsDebugEnabled))
            {
                string state = "None";
                if (interaction.EntrepriseLastInteractionEvent != null)
                {
                    state = interaction.EntrepriseLastInteractionEvent.Name;
                }
                log.DebugFormat
                (
                    "[.Outbound.] interactionManager_InteractionEvent({0} {1} {2} {3})",
                    interaction.InteractionId,
                    interaction.Type,
                    interaction.State,
                    state
                );
            }
            if ((interaction.Type == "InteractionVoice") || (interaction.Type == "InteractionPushPreview"))
            {
                // All three conditions are needed. A null chain means the chain was never attached
                // or was already removed.
                if ((outboundService != null) && (interaction.OutboundChainRecord != null) && (interaction.EntrepriseInteractionCurrent.State == InteractionStateType.Abandonned))
                {
                    try
                    {
                        log.Debug("[.Outbound.] interactionManager_InteractionEvent(" + interaction.InteractionId + ")... State = Abandonned after a toaster time-out... OutboundChainRecord != null : calls outboundService.RemoveChaine(id:" + interaction.OutboundChainRecord.ChainID + ")");
                        outboundService.RemoveChain(interaction.OutboundChainRecord);
                        // Clearing the reference stops InteractionClosed from calling RemoveChain
                        // again, because it requires a non-null chain record. The map entry is
                        // kept; only a Deleted message or Release clears it.
                        interaction.OutboundChainRecord = null;
                    }
                    catch (NullReferenceException exc)
                    {
                        log.Error("[.Outbound.] NullReferenceException in interactionManager_InteractionEvent while removing the outbound chain.", exc);
                    }
                    catch (Exception ex)
                    {
                        log.Error("[.Outbound.] Exception in interactionManager_InteractionEvent while removing the outbound chain.", ex);
                    }
                }
            }
        }


        /// <summary>
        /// Decides whether the closing interaction is the last holder of its chain, and removes the
        /// chain only then. Example: in a bundle with a push preview P and a voice V, closing P
        /// returns early because V is present. When V closes later with no preview in its bundle
        /// and no other voice carrying a chain, RemoveChain is called.
        /// </summary>
        void interactionManager_InteractionClosed(object sender, Infrastructure.EventArgs<IInteraction> e)
        {
            IInteraction interaction = e.Value;
            if (interaction != null)
            {
                if ((interaction.Type == "InteractionVoice") || (interaction.Type == "InteractionPushPreview"))
                {
                    if ((outboundService != null) && (interaction.OutboundChainRecord != null))
                    {
                        if (interaction.Type == "InteractionPushPreview")
                        {
                            // The bundle is read by id to find sibling interactions that share the
                            // chain.
                            IInteractionsBundle bundlePP = interactionManager.GetBundleById(interaction.BundleId);
                            if (bundlePP != null && bundlePP.Interactions != null)
                            {
                            if(log.IsDebugEnabled){
                                log.Debug("[.Outbound.] interactionManager_InteractionClosed(" + interaction.InteractionId + ")... PushPreview interaction... bundle.Interactions.Count = " + bundlePP.Interactions.Count);
                                }
                                // A push preview alone in its bundle skips the loop. When there
                                // are siblings, any voice interaction defers removal, whether or
                                // not that voice has a chain of its own.
                                if (bundlePP.Interactions.Count >= 2)
                                {
                                    foreach (IInteraction pp in bundlePP.Interactions)
                                    {
                                        if (pp is IInteractionVoice)
                                        {
                                            log.Debug("[.Outbound.] interactionManager_InteractionClosed(" + interaction.InteractionId + ")... end of workflow when not declined nor time-out in toaster... OutboundChainRecord != null but this is a PushPreview interaction associted to a Voice interaction DO NOT CALL outboundService.RemoveChain(id:" + interaction.OutboundChainRecord.ChainID + ")... it will be called later with the voice interaction !");
                                            return;
                                        }
                                    }
                                }
                            }
                            // Reaching here means a push preview with no voice partner, and it
                            // continues to the removal path below.
                            log.Debug("[.Outbound.] interactionManager_InteractionClosed(" + interaction.InteractionId + ")... end of workflow when not declined nor time-out in toaster... OutboundChainRecord != null, this is a PushPreview interaction BUT NOT associted to a Voice interaction !");
                        }
                        // Consultation interactions never remove the chain; they return before the
                        // removal logic.
                        if (interaction.IsMarkedConsultation)
                        {
                            log.Debug("[.Outbound.] interactionManager_InteractionClosed(" + interaction.InteractionId + ")... end of workflow when not declined nor time-out in toaster... OutboundChainRecord != null but this interaction is a Consultation... so DO NOT CALL outboundService.RemoveChain(id:" + interaction.OutboundChainRecord.ChainID + ")... it will be called later with the main interaction !");
                            return;
                        }
                        try
                        {
                            // Removal happens only when UserData holds "OutboundRecordViewModel".
                            // Without it, the chain stays with the service and the reference stays
                            // on the interaction.
                            if (interaction.UserData.ContainsKey("OutboundRecordViewModel") == true)
                            {
                                if (interaction.Type == "InteractionVoice")
                                {
                                    IInteractionsBundle bundleVoice = interactionManager.GetBundleById(interaction.BundleId);
                                    if (bundleVoice != null && bundleVoice.Interactions != null)
                                    {
                                        log.Debug("[.Outbound.] interactionManager_InteractionClosed(" + interaction.InteractionId + ")... Voice interaction... bundle.Interactions.Count = " + bundleVoice.Interactions.Count);
                                    }
                                    // For a voice close with at least two interactions in the
                                    // bundle, any preview sibling defers removal. So does another
                                    // voice that still carries a chain. A sibling voice without a
                                    // chain does not block removal.
                                    if (bundleVoice != null && bundleVoice.Interactions != null && bundleVoice.Interactions.Count >= 2)
                                    {
                                        foreach (IInteraction pp in bundleVoice.Interactions)
                                        {
                                            if (pp is IInteractionPreview)
                                            {
                                                log.Debug("[.Outbound.] interactionManager_InteractionClosed(" + interaction.InteractionId + ")... end of workflow when not declined nor time-out in toaster... a voice interaction is closed but the bundle still contains a Preview interaction... so DO NOT CALL outboundService.RemoveChain(id:" + interaction.OutboundChainRecord.ChainID + ")... it will be called later with a next voice interaction !");
                                                return;
                                            }
                                            // The reference comparison leaves out the closing
                                            // interaction itself, which is also a member of its
                                            // bundle.
                                            if ((pp is IInteractionVoice) && (pp != interaction))
                                            {
                                                if (pp.OutboundChainRecord != null)
                                                {
                                                    log.Debug("[.Outbound.] interactionManager_InteractionClosed(" + interaction.InteractionId + ")... end of workflow when not declined nor time-out in toaster... OutboundChainRecord != null but the bundle contains an other Voice interaction associted to OutboundChain DO NOT CALL outboundService.RemoveChain(id:" + interaction.OutboundChainRecord.ChainID + ")... it will be called later with the other voice interaction !");
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                                log.Debug("[.Outbound.] interactionManager_InteractionClosed(" + interaction.InteractionId + ")... end of workflow when not declined nor time-out in toaster... OutboundChainRecord != null : calls outboundService.RemoveChain(id:" + interaction.OutboundChainRecord.ChainID + ")");
                                // Push previews reach this line too, because the voice-only bundle
                                // check above is skipped for them.
                                outboundService.RemoveChain(interaction.OutboundChainRecord);
                                interaction.OutboundChainRecord = null;
                            }
                            else
                            {
                                log.Debug("[.Outbound.] interactionManager_InteractionClosed(" + interaction.InteractionId + ")... end of workflow when not declined nor time-out in toaster... OutboundChainRecord != null BUT no 'OutboundRecordViewModel' in UserData... so DO NOT CALL outboundService.RemoveChain(id:" + interaction.OutboundChainRecord.ChainID + ")");
                            }
                        }
                        catch (NullReferenceException exc)
                        {
                            log.Error("[.Outbound.] NullReferenceException in interactionManager_InteractionClosed while removing the outbound chain.", exc);
                        }
                        catch (Exception ex)
                        {
                            log.Error("[.Outbound.] Exception in interactionManager_InteractionClosed while removing the outbound chain.", ex);
                        }
                    }
                }
            }
        }
        #endregion

        #region IOutboundService interface Methods

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // Sets up the chain map and field behaviour, then registers outbound events on the
            // agent's voice channels and, if enabled, on the push-preview channel. Finally it
            // starts the call-processing port collection. Any exception is logged and leaves
            // whatever was registered before the failure in place.
            log.Debug("Initialize");
            try
            {
                // A new map replaces any earlier one. From this point the interaction handlers
                // start recording chains.
                InteractionsForOutboundChain = new Dictionary<int, IInteraction>();

                //Intialize the behavior for the OCS Fields 
                if (outboundFields != null)
                {
                    outboundFields.Initialize();
                }
                log.Debug("Initialize - OutboundField initialized");

                // With no agent, only the map and field initialization happen: no channels are
                // registered and no ports are collected.
                if (agent != null)
                {
                    log.Debug("Initialize - Agent is not null");
                    if (agent.Place != null)
                    {
                        log.Debug("Initialize - Place is not null");
                        if (agent.Place.ListOfMedia != null && agent.Place.ListOfMedia.Count > 0)
                        {
                            log.Debug("Agent has media");
                            // voiceChannels is created only when the place has at least one media,
                            // so it can stay null.
                            voiceChannels = new List<ChannelInformation>();
                            // first register event handler for the outbound channels                            
                            foreach (IMedia mediaOutbound in agent.Place.ListOfMedia)
                            {
                                if (mediaOutbound.Type == "MediaVoice" && mediaOutbound.Channel != null)
                                {
                                    if (!String.IsNullOrEmpty(mediaOutbound.LongName) && !String.IsNullOrEmpty(mediaOutbound.Channel.Name))
                                    {
                                        log.DebugFormat("Register to outbound events for Voice Media {0} on Channel {1}", mediaOutbound.LongName, mediaOutbound.Channel.Name);
                                    }
                                    else
                                    {
                                        log.Debug("Register to outbound events");
                                    }
                                    // The flag is set for any matching media, even one that is not
                                    // IMediaVoice and so adds no channel.
                                    HasRegisteredOutboundEvents = true;
                                    IMediaVoice mediaVoice = mediaOutbound as IMediaVoice;
                                    if (mediaVoice != null)
                                    {
                                        voiceChannels.Add(new ChannelInformation
                                        {
                                            ClientChannel = mediaVoice.Channel,
                                            Name = mediaVoice.Channel.Name
                                        });
                                        // The media's TServer is registered with the channel
                                        // manager under the client name "OutboundService", and
                                        // then the event handler is attached to the voice channel.
                                        channelManager.Register(mediaVoice.TServer, "OutboundService");
                                        outboundService.RegisterEvents(mediaVoice.Channel, OutboundEventHandler);
                                    }
                                }
                            }
                        }
                    }


                    // Push preview is used only when the task allows it and the combined-channel
                    // option is off. In that case an open-media channel carries the push-preview
                    // messages.
                    if (OutboundOptions.Default.Task["InteractionWorkspace.Outbound.canUsePushPreview"] && !OutboundOptions.Default.OutboundPushPreviewUseCombinedChannel)
                    {
                        // PushPreview can only be handled if the agent has a media OpenMedia which handles push preview
                        IMedia mediaPushPreview = FindMediaPushPreview();

                        if (agentMultimedia != null && mediaPushPreview != null)
                        {
                            // The channel and device are captured here so that Release unregisters
                            // the same pair that was registered.
                            HasSubscribedTopic = true;
                            pushPreviewChannel = mediaPushPreview.Channel;
                            devicePlaceMultimedia = agentMultimedia.DevicePlace;
                            RegisterMultimedia(pushPreviewChannel, agentMultimedia.DevicePlace);
                        }
                    }
                    // Runs whenever an agent exists, whether or not any voice media was found.
                    SendCallProcessingPortDNsToESDK();
                }
                log.Debug("Initialize - Initialize end");
            }
            catch (Exception ex)
            {
                log.Error("Exception while initializing service.", ex);
            }
        }

        /// <summary>
        /// Initializes the fields of the campaign parameter
        /// </summary>
        /// <param name="campaign"></param>
        public void InitializeFields(ICampaign campaign)
        {
            // Fields are initialized per campaign only when they are not loaded at startup. A null
            // campaign is ignored.
            if ((!OutboundOptions.Default.OutboundLoadAtStartup) && (campaign != null))
            {
                log.Debug("OutboundOptions.Default.OutboundLoadAtStartup False : InitializeFields for campaign " + campaign.Name);

                if (outboundFields != null)
                {
                    outboundFields.Initialize(campaign);
                }
            }
        }

        /// <summary>
        /// Initializes the fields of the chainRecord parameter
        /// </summary>
        /// <param name="chainRecord"></param>
        public void InitializeFields(IChainRecord chainRecord)
        {
            // This is the same rule as the campaign overload, applied to a single chain record.
            if ((!OutboundOptions.Default.OutboundLoadAtStartup) && (chainRecord != null))
            {
                log.Debug("OutboundOptions.Default.OutboundLoadAtStartup False : InitializeFields for ChainRecord " + chainRecord.ChainID);

                if (outboundFields != null)
                {
                    outboundFields.Initialize(chainRecord);
                }
            }
        }

        /// <summary>
        /// Registers the multimedia.
        /// </summary>
        /// <param name="multimediaChannel">The multimedia channel.</param>
        /// <param name="place">The place.</param>
        public void RegisterMultimedia(IClientChannel multimediaChannel, IDevice place)
        {

            // Events are attached before the topic subscription, and the two extra arguments are
            // passed as null.
            outboundService.RegisterEvents(multimediaChannel, OutboundEventHandler);
            outboundService.SubscribeTopic(multimediaChannel, place, null, null);

            if (agentMultimedia != null)
            {
                // Each place logon then resubscribes the topic. Every call to this method adds
                // another handler.
                agentMultimedia.PlaceLoggedOn += new EventHandler<Infrastructure.EventArgs<IDevice>>(agentMultimedia_PlaceLoggedOn);
            }

        }

        /// <summary>
        /// Unregisters the multimedia.
        /// </summary>
        /// <param name="multimediaChannel">The multimedia channel.</param>
        /// <param name="place">The place.</param>
        public void UnregisterMultimedia(IClientChannel multimediaChannel, IDevice place)
        {
            // The logon handler is detached first, so a PlaceLoggedOn raised after this point no
            // longer resubscribes the topic being dropped.
            if (agentMultimedia != null)
            {
                agentMultimedia.PlaceLoggedOn -= new EventHandler<Infrastructure.EventArgs<IDevice>>(agentMultimedia_PlaceLoggedOn);
            }

            outboundService.UnRegisterEvents(multimediaChannel, OutboundEventHandler);
            outboundService.UnsubscribeTopic(multimediaChannel, place, null, null);
        }

        #endregion

        /// <summary>
        /// Each read merges the configured push-preview media types into the cached list without
        /// duplicates. Example: options ["a","b"] with a cache of ["a"] gives ["a","b"]. A type
        /// later removed from the options stays in the list.
        /// </summary>
        public IList<string> PushPreviewMediaTypes
        {
            get
            {
                if (pushPreviewMediaTypes == null)
                {
                    pushPreviewMediaTypes = new List<string>();
                }
                string[] tabPushPreviewMediaTypes = CoreOptions.Default.OutboundPushPreviewMediaTypes;
                if (tabPushPreviewMediaTypes != null)
                {
                    foreach (string smt in tabPushPreviewMediaTypes)
                    {
                        if (!pushPreviewMediaTypes.Contains(smt))
                        {
                            pushPreviewMediaTypes.Add(smt);
                        }
                    }
                }
                return pushPreviewMediaTypes;
            }
        }


        /// <summary>
        /// Returns the first OpenMedia media whose capacities contain any push-preview type, or
        /// null if there is none. It dereferences agent.Place, so both must be non-null.
        /// </summary>
        public IMedia  FindMediaPushPreview()
        {
            foreach (IMedia mp in agent.Place.ListOfMedia)
            {
                if ("MediaOpenMedia" == mp.Type)
                {
                    foreach (string pupt in PushPreviewMediaTypes)
                    {
                        if (mp.MediaCapacities != null && mp.MediaCapacities.Contains(pupt))
                        {
                            return mp;
                        }
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Selects media of type MediaVoice that also have the "voice" capacity. Their switches
        /// define which DN reads are started.
        /// </summary>
        private IList<IMediaVoice> GetMediaVoices()
        {
            IList<IMediaVoice> ret = new List<IMediaVoice>();
            foreach (IMedia mv in agent.Place.ListOfMedia)
            {

                if(("MediaVoice" == mv.Type) && mv.IsMediaCapacity("voice"))
                {
                    ret.Add(mv as IMediaVoice);
                }
            }
            return ret;
        }
 



        /// <summary>
        /// Marks one switch read as done. When the last pending switch is removed, the collected
        /// ports go to the outbound service. Example: with pending [10,20], finishing 10 leaves
        /// [20], and finishing 20 empties the list and calls SetASMCallProcessingPort. Ids that are
        /// not pending are ignored.
        /// </summary>
        private void EndGetCallProcessingPortDNs(int switchDBID)
        {
            log.InfoFormat("EndGetCallProcessingPortDNs switchDBID '{0}'", switchDBID);

            if (callProcessingPortSwitches.Contains(switchDBID))
            {
                callProcessingPortSwitches.Remove(switchDBID);
                if (callProcessingPortSwitches.Count == 0)
                {
                    log.InfoFormat("GetCallProcessingPorts is finished");
                    outboundService.SetASMCallProcessingPort(callProcessingPorts);
                }
            }
        }

        /// <summary>
        /// Requests the configured call-processing DNs of one switch and appends their numbers to
        /// callProcessingPorts. The callback receives the results and ends the switch when the read
        /// reports IsFinished. When the configuration service is not connected, the switch stays
        /// pending, so SetASMCallProcessingPort is not reached in that run.
        /// </summary>
        private void GetCallProcessingPortDNs(int switchDBID)
        {
            log.InfoFormat("GetCallProcessingPortDNs Begin switchDBID '{0}'", switchDBID);

            if (configurationService.IsConnected)
            {
                try
                {
                    log.Info("Retrieve Config Server Dns Begin ");
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("RequestReadObjects CfgDN CfgDNType.CFGCP switchDBID '{0}'", switchDBID);
                    }

                    // The query filter holds the working tenant, the CFGCP DN type (stored as an
                    // int), a state value and the switch DBID.
                    KeyValueCollection data = new KeyValueCollection();
                    data["tenant_dbid"] = configurationService.WorkingTenant;
                    data["dn_type"] = (int)CfgDNType.CFGCP;
                    data["state"] = 1;
                    data["switch_dbid"] = switchDBID;

                    configurationService.RequestReadObjects
                    (
                        (eventCom) =>
                        {
                            try
                            {
                                // Monitor on callProcessingPorts serializes callback batches and
                                // the pending-switch bookkeeping. The finally block releases the
                                // lock even when parsing throws.
                                System.Threading.Monitor.Enter(callProcessingPorts);
                                if (eventCom.Elements != null)
                                {
                                    string number;
                                    foreach (System.Xml.Linq.XElement element in eventCom.Elements)
                                    {
                                        // Each element's "number" property is added only once, so
                                        // repeated DNs across switches appear a single time.
                                        number = HelperConfReadObjects.GetProperty(element, "number");
                                        if (!callProcessingPorts.Contains(number))
                                        {
                                            callProcessingPorts.Add(number);
                                        }
                                    }
                                }
                                if (eventCom.IsFinished)
                                {
                                    log.InfoFormat("RequestReadObjects CfgDN CfgDNType.CFGCP switchDBID '{0}' is Finished", switchDBID);
                                    EndGetCallProcessingPortDNs(switchDBID);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Warn("RequestReadObjects CfgDN CfgDNType.CFGCP switchDBID '" + switchDBID + "', Exception", ex);
                            }
                            finally 
                            {
                                System.Threading.Monitor.Exit(callProcessingPorts);
                            }
                        },
                        CfgObjectType.CFGDN, data, false
                    );
                }
                catch (Exception ex)
                {
                    log.Error("RequestReadObjects CfgDN CfgDNType.CFGCP Exception", ex);
                    // If the request itself fails, the switch is still ended, so the other
                    // switches can complete the collection.
                    EndGetCallProcessingPortDNs(switchDBID);
                }
            }
            else
            {
                log.InfoFormat("GetCallProcessingPortDNs switchDBID '{0}', the configuration server is not connected", switchDBID);
            }

            log.InfoFormat("GetCallProcessingPortDNs End  switchDBID '{0}'", switchDBID);

        }

        /// <summary>
        /// Resets both lists and collects the distinct switch DBIDs of the agent's voice media plus
        /// the switches reachable through their access codes. It then starts one DN read per
        /// switch. Example: media A on switch 101 with access codes to 102 and 103 gives pending
        /// [101,102,103].
        /// </summary>
        private void SendCallProcessingPortDNsToESDK()
        {
            callProcessingPorts = new List<string>();
            callProcessingPortSwitches = new List<int>();
            if (configurationService.IsConnected)
            {
                try
                {
                    IList<IMediaVoice> mediaVoices = GetMediaVoices();
                    // The summary text is always built, but detail lines are added only at info or
                    // debug level.
                    StringBuilder strb = new StringBuilder();
                    strb.AppendFormat("SendCallProcessingPortDNsToESDKDNsToESDK");
                    foreach (IMediaVoice mv in mediaVoices)
                    {
                        if (log.IsInfoEnabled)
                        {
                            strb.AppendFormat("\n\tUse MediaVoice:'{0}'", mv.LogSet);
                        }
                        // If a switch was already added, for example as another switch's access
                        // code, its own access codes are not scanned.
                        if (!callProcessingPortSwitches.Contains(mv.Switch.DBID))
                        {
                            callProcessingPortSwitches.Add(mv.Switch.DBID);
                            if (log.IsDebugEnabled)
                            {
                                strb.AppendFormat("\n\t\tAdd Switch:'{0}'", mv.Switch.DBID);
                            }

                            if (mv.Switch.SwitchAccessCodes != null)
                            {
                                foreach (CfgSwitchAccessCode accesscode in mv.Switch.SwitchAccessCodes)
                                {
                                    // A null switch DBID becomes 0, which is then queued and
                                    // queried like any other id.
                                    int accessoSWitchDBID = accesscode.GetSwitchDBID() ?? 0;
                                    if (!callProcessingPortSwitches.Contains(accessoSWitchDBID))
                                    {
                                        callProcessingPortSwitches.Add(accessoSWitchDBID);
                                        if (log.IsDebugEnabled)
                                        {
                                            strb.AppendFormat("\n\t\tAdd Accessible Switch:'{0}'", accessoSWitchDBID);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (log.IsInfoEnabled)
                    {
                        log.Info(strb.ToString());
                    }
                    else if (log.IsDebugEnabled)
                    {
                        log.Debug(strb.ToString());
                    }
                    // Iterating a ToList snapshot matters because EndGetCallProcessingPortDNs
                    // removes ids from callProcessingPortSwitches. That can happen inside this
                    // loop on the exception path or when the callback runs synchronously.
                    foreach (int switchDBID in callProcessingPortSwitches.ToList())
                    {
                        GetCallProcessingPortDNs(switchDBID);
                    }

                }
                catch (Exception ex)
                {
                    log.Error("SendCallProcessingPortDNsToESDK, Excpetion", ex);
                }
            }
            else
            {
                log.Warn("SendCallProcessingPortDNsToESDK, Config Server is not connected");
            }
        }
        /// <summary>
        /// Outbounds the service event handler.
        /// </summary>
        /// <param name="message">The message.</param>
        private void OutboundEventHandler(IEnvelope<IChainRecord> message)
        {
            // Processes outbound chain messages one at a time under a lock on this instance.
            // Created starts either a pull-preview toaster or a preview command. Updated refreshes
            // the chain on the mapped interaction. Deleted drops the map entry, and Error logs
            // messages whose state is not Ok.
            lock (this)
            {
                log.Debug("OutboundEventHandler");

                if (message != null && message.Header != null && message.Header.CurrentContext != null)
                {

                    switch (message.Header.CurrentContext.ContextState)
                    {
                        case ContextStateType.Created:
                            log.Debug("OutboundEventHandler - Created");
                            try
                            {
                                IChainRecord chainRecord = message.Body;
                                // As in InteractionCreated, a deferred field load for the chain is
                                // started asynchronously when fields are not loaded at startup.
                                if (!OutboundOptions.Default.OutboundLoadAtStartup)
                                {
                                    log.Debug("[.Outbound.] OutboundEventHandler... OutboundLoadAtStartup = false");
                                    IChainOfCommand loadChainRecordFieldsCommand = container.Resolve<ICommandManager>().GetChainOfCommandByName("ChainRecordFieldsLoad");
                                    if (loadChainRecordFieldsCommand != null)
                                    {
                                        loadChainRecordFieldsCommand.BeginExecute(
                                            new Dictionary<string, Object> {{ "CommandParameter", chainRecord }},
                                                ar => { loadChainRecordFieldsCommand.EndExecute(ar); },
                                            null);
                                    }
                                }
                                else
                                {
                                    log.Debug("[.Outbound.] OutboundEventHandler... OutboundLoadAtStartup = true");
                                }


                                if (chainRecord != null && chainRecord.Records != null && chainRecord.Records.Count >0)
                                {
                                    // Only the first record decides the path, and Count > 0
                                    // guarantees that MoveNext succeeds.
                                    IEnumerator<IRecord> se = message.Body.Records.GetEnumerator();
                                    se.MoveNext();
                                    IRecord record = se.Current;
                                    if (record != null)
                                    {
                                        log.Debug("OutboundEventHandler... record.IsScheduled = " + record.IsScheduled); 
                                        // Example: IsScheduled true with IsSolicited false shows
                                        // the toaster. IsScheduled true with IsSolicited true, or
                                        // IsScheduled false, runs "StartPreviewRecordOutbound".
                                        if (record.IsScheduled && !record.IsSolicited)
                                        {
                                            ShowToasterPullPreview(message.Body, record);
                                        }
                                        else
                                        {
                                              var parameters = new Dictionary<string, object>();
                                              parameters.Add("OutboundChainRecord", message.Body);
                                              IChainOfCommand command = commandManager.GetChainOfCommandByName("StartPreviewRecordOutbound");
                                            if (command != null)
                                            {
                                                command.Execute(parameters);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Exception in OutboundServiceEventHandler - Created.", ex);
                            }
                            break;
                        case ContextStateType.Updated:
                            log.Debug("OutboundEventHandler - Updated");
                            try
                            {
                                IChainRecord chainRecord = message.Body;
                                // Only chains already stored by the interaction handlers are
                                // updated. Updates for unknown chain ids are dropped.
                                if(chainRecord != null && InteractionsForOutboundChain != null && InteractionsForOutboundChain.ContainsKey(chainRecord.ChainID))
                                {
                                    log.DebugFormat("Update the outbound chain with id {0}", chainRecord.ChainID);
                                    if(chainRecord.Records != null)
                                    {
                                        log.DebugFormat("Number of outbound records in the outbound chain : {0}", chainRecord.Records.Count);
                                    }
                                    // The new chain record replaces the old one on the
                                    // interaction, so later close or abandon handling works with
                                    // the updated records.
                                    InteractionsForOutboundChain[chainRecord.ChainID].OutboundChainRecord = chainRecord;
                                    
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Exception in OutboundServiceEventHandler - Updated.", ex);
                            }
                            break;
                        case ContextStateType.Deleted:
                            log.Debug("OutboundEventHandler - Deleted");
                            try
                            {
                                IChainRecord chainRecord = message.Body;
                                // Deleting removes only the map entry. It does not clear
                                // OutboundChainRecord on the interaction.
                                if (chainRecord != null && InteractionsForOutboundChain != null && InteractionsForOutboundChain.ContainsKey(chainRecord.ChainID))
                                {
                                    log.DebugFormat("Remove the outbound chain with id {0}", chainRecord.ChainID);
                                    InteractionsForOutboundChain.Remove(chainRecord.ChainID);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Exception in OutboundServiceEventHandler - Deleted.", ex);
                            }
                            break;
                        case ContextStateType.Error:
                            log.Debug("OutboundEventHandler - Error");
                            try
                            {
                                // An Error context is logged only when the header state is not Ok.
                                if (message.Header.State != MessageState.Ok)
                                {
                                    log.ErrorFormat("Error message received by OCS: {0}", message.Header.Message);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("Exception in OutboundServiceEventHandler - Deleted.", ex);
                            } 
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Resubscribes the outbound topic after each multimedia place logon, using the multimedia
        /// agent's current channel and device place. Errors are logged and swallowed.
        /// </summary>
        private void agentMultimedia_PlaceLoggedOn(object sender, Infrastructure.EventArgs<IDevice> e)
        {
            try
            {
                if (agentMultimedia != null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("Resubscribe to Topic");
                    }
                    outboundService.SubscribeTopic(agentMultimedia.Channel, agentMultimedia.DevicePlace, null, null);
                }
                else if (log.IsWarnEnabled)
                {
                    log.WarnFormat("It is not possible to resubscribe to Topic, agentMultimedia is null");

                }
            }
            catch (Exception ex)
            {
                log.Error("SubscribeTopic ,Exception", ex);
            }

        }


        /// <summary>
        /// Releases this instance.
        /// </summary>
        public void Release()
        {
            // Unregistration needs the service and relies on the flags set in Initialize, so it
            // touches only what was actually registered.
            if(outboundService != null)
            {
                //Multimedia
                if (HasSubscribedTopic)
                {
                    UnregisterMultimedia(pushPreviewChannel, devicePlaceMultimedia);
                }
                //Voice
                if(HasRegisteredOutboundEvents && voiceChannels != null)
                {
                    foreach(ChannelInformation voiceChannel in voiceChannels)
                    {
                        outboundService.UnRegisterEvents(voiceChannel.ClientChannel, OutboundEventHandler);
                        // Unregistration is by channel name with the same "OutboundService" client
                        // name used at registration.
                        channelManager.Unregister(voiceChannel.Name, "OutboundService");
                    }
                }
            }

            // Setting the map to null makes the interaction and outbound handlers stop recording
            // or updating chains.
            if (InteractionsForOutboundChain != null)
            {
                InteractionsForOutboundChain.Clear();
                InteractionsForOutboundChain = null;
            }
            if (voiceChannels != null)
            {
                voiceChannels.Clear();
                voiceChannels = null;
            }

            // The interaction handlers are detached last, after the map is gone, so any event
            // raised in between skips the map.
            interactionManager.InteractionCreated -= new EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionCreated);
            interactionManager.InteractionEvent -= new EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionEvent);
            interactionManager.InteractionClosed -= new EventHandler<Infrastructure.EventArgs<IInteraction>>(interactionManager_InteractionClosed);
        }

        /// <summary>
        /// Creates a pull-preview interaction for a scheduled record and shows it in a toaster
        /// window. The work runs synchronously on the WPF dispatcher, so the outbound handler's
        /// lock is held until it finishes. Without a current Application nothing is shown.
        /// </summary>
        private void ShowToasterPullPreview(IChainRecord chainRecord,IRecord record)
        {
            if (Application.Current != null)
            {
                Dispatcher dispatcher = Application.Current.Dispatcher;
                dispatcher.Invoke(new Action(() =>
                {
                    IInteractionPullPreview interactionPullPreview = container.Resolve<IInteractionPullPreview>();
                    interactionPullPreview.OutboundChainRecord = chainRecord;
                    // The pull preview is marked as rescheduled and given its chain record before
                    // Initialize runs.
                    interactionPullPreview.IsRescheduled = true;
                    interactionPullPreview.Initialize();


                    var userData = new Dictionary<string, object>();
                    userData.Add("Interaction", interactionPullPreview);
                    userData.Add("OutboundChain", chainRecord);
                    userData.Add("OutboundRecord", record);
                    // The chain id is used as the instance name of both the shell and its content
                    // view, so each chain gets its own toaster.
                    var toasterShell = viewManager.InstantiateShell("RootToasterRegion", "ToasterWindow", chainRecord.ChainID.ToString(), interactionPullPreview).View as IToasterWindow;
                    viewManager.InstantiateDynamicViewInRegion(toasterShell, "ToasterContentRegion", "ToasterPullPreviewContentView", chainRecord.ChainID.ToString(), userData);

                    var w = toasterShell as Window;
                    // The window takes focus when shown.
                    w.ShowActivated = true;
                    w.Show();
                }));
            }
        }

    }
}
