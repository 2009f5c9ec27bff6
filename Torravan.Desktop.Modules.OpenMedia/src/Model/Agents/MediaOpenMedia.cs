/*
 * Represents one OpenMedia channel of the agent and keeps its MediaState: logged out, ready, not
 * ready with or without an action code, after call work, out of service, and DND. LogOnEx makes
 * sure the shared AgentMultimedia has a registered place and an open channel. It then logs the
 * place on, or adds this media's device to the place; when a place login is already under way, the
 * add waits for the PlaceLoggedOn event. Ready, NotReady, DndOn, DndOff and LogOff fill a
 * parameter dictionary and run a named chain from the command manager, and none of them sets
 * MediaState directly. AgentEvent maps server agent states for this device onto MediaState. When
 * the place becomes unreachable, AgentEvent saves the current state and marks the media out of
 * service; the first ready or not ready report after that lets RestoreLastState reapply the saved
 * state once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    /// <summary>
    /// Multimedia representing OpenMedia
    /// </summary>
    internal class MediaOpenMedia : Core.Model.Agents.Media, IMediaOpenMedia
    {
        /// <summary>
        /// Shared by all instances and passed unchanged, in this order, to PublishChannelError each
        /// time an EventError for this device raises an alert.
        /// </summary>
        private static readonly IErrorCodeManagerHelper[] errorCodeManagerHelper =
            new IErrorCodeManagerHelper[] {IErrorCodeManagerHelper.ServerSide,
                                           IErrorCodeManagerHelper.SdkSide,
                                           IErrorCodeManagerHelper.AgentSide,
                                           IErrorCodeManagerHelper.Unknown}; 

        /// <summary>
        /// Backing list returned as-is by MediaCapacities, so callers see and change the same
        /// instance; Copy reads it to fill a clone's capacities.
        /// </summary>
        private IList<string> newCapacity;
        private List<IDeviceMultimedia> deviceMultimediaList;
        /// <summary>
        /// Source of the named command chains (for example "MediaOpenMediaReady") that send every
        /// state change for this channel.
        /// </summary>
        private ICommandManager commandManager;
        /// <summary>
        /// Serializes AgentEvent so that two agent events never update MediaState or the saved
        /// pre-outage state at the same time on this instance.
        /// </summary>
        private object agentEventLock = new object();
        /// <summary>
        /// Set by LogOnEx when it must wait for a place login that is already in progress;
        /// AgentMultimedia_PlaceLoggedOn reads it to decide whether to add the device, and LogOff
        /// clears it to cancel a pending add.
        /// </summary>
        bool addDeviceOnPlaceLoggedOn = false;

        /// <summary>
        /// Takes its dependencies from the container; AgentMultimedia, Identity, PlaceName, Device
        /// and Channel are not set here and must be assigned before LogOn, the state commands or
        /// AgentEvent are used.
        /// </summary>
        public MediaOpenMedia(IUnityContainer container, Core.Model.Agents.IAgent agent, ILogger log, ICommandManager commandManager) :
            base(container, agent)
        {
            
                // Every message from this instance goes through a child logger named
                // "MediaOpenMedia", and most of them append LogSet so each line identifies the
                // channel.
                this.log = log.CreateChildLogger("MediaOpenMedia");
            
            

            this.log.Debug("MediaOpenMedia()");

            this.commandManager = commandManager;
            
            newCapacity = new List<string>();
            deviceMultimediaList = new List<IDeviceMultimedia>();

            // DND on is allowed from the start, while DND off becomes allowed only once an agent
            // event reports DND on for this device.
            IsItPossibleDndOn = true;

            // Name is looked up in the current language dictionary, so a language change raises a
            // Name property change through Instance_PropertyChanged and bindings pick up the new
            // translation.
            Tomers.WPF.Localization.LanguageContext.Instance.PropertyChanged += Instance_PropertyChanged;

            // Nothing is pending restore at start; AgentEvent sets this to false when the channel
            // goes out of service, and RestoreLastState acts only while it is false.
            IsEnabledToRestoreLastMediaState = true;
        }

        public override void Initialize()
        {
            base.Initialize();
        }
        
        public override void Release()
        {
            base.Release();
        }

        public override IMedia Clone()
        {
            // The clone is a new instance from the container, not a copy made with new, so it gets
            // its own dependencies; only login-related data is copied over afterwards.
            var clone = Container.Resolve<IMediaOpenMedia>();
            base.Copy(clone);
            Copy(clone);
            return clone;
        }

        #region String for logger

        /// <summary>
        /// Channel tag added to log lines, built from Identity and the display Name; for Identity
        /// "chat" and Name "Chat" it yields "[chat(Chat)]".
        /// </summary>
        public override string LogSet
        {
            get { return "[" + Identity + "(" + Name + ")]"; }
        }

        #endregion

        /// <summary>
        /// Copies the identity, the interaction server, the place name, the capacities and the
        /// device onto another OpenMedia media. Channel state and event subscriptions are not
        /// copied.
        /// </summary>
        protected void Copy(IMediaOpenMedia mediaMultimedia)
        {
            base.Copy(mediaMultimedia);
            mediaMultimedia.Identity = Identity;
            mediaMultimedia.InteractionServer = InteractionServer;
            mediaMultimedia.PlaceName = PlaceName;

            // Capacities are appended one by one through AddMediaCapacity, so they add to any the
            // target already holds rather than replacing them.
            foreach (string mediaCapacity in MediaCapacities)
            {
                mediaMultimedia.AddMediaCapacity(mediaCapacity);
            }

            // The device reference itself is assigned, so the clone and this media point at the
            // same device object.
            mediaMultimedia.Device = Device;
        }

        /// <summary>
        /// Two OpenMedia medias are equal when their Name values are equal. Name returns the
        /// translated display name when one exists, so equality follows what the user sees rather
        /// than Identity.
        /// </summary>
        public override bool Equals(object obj)
        {
            var val = obj as IMediaOpenMedia;
            return ((val != null) && (this.Name.Equals(val.Name)));
        }

        /// <summary>
        /// Hashes the same Name used by Equals, so equal medias give equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Name.GetHashCode();
        }

        /// <summary>
        /// OpenMedia channels never ask the user to confirm login details.
        /// </summary>
        public override bool IsNeedToConfirmLoginInformation
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The login prompt shows this channel only when the options allow the user to deactivate
        /// it.
        /// </summary>
        public override bool IsPromptInformation
        {
            get
            {
                return IsSelectable;
            }
        }

        /// <summary>
        /// Any other OpenMedia media counts as having the same login information; a null or
        /// non-OpenMedia media does not.
        /// </summary>
        public override bool IsSameLoginInformation(IMedia media)
        {
            IMediaOpenMedia mediaOpenMedia = media as IMediaOpenMedia;
            return mediaOpenMedia != null;
        }

        /// <summary>
        /// Releases the shared place login mutex taken in LogOnEx. Any exception from the release
        /// is logged at debug level and not rethrown.
        /// </summary>
        void ReleaseMutex()
        {
            try
            {
                AgentMultimedia.LogOnMutex.ReleaseMutex();
            }
            catch (Exception e)
            {
                log.Debug("ReleaseMutex " + this.LogSet + " Exception", e);
            }
        }
        /// <summary>
        /// Boolean form of LogOnEx that drops the IsStoppedFailure detail.
        /// </summary>
        public override bool LogOn()
        {
            MediaCommandReturn media_commandReturn = LogOnEx();
            return media_commandReturn.IsSuccess;
        }

        /// <summary>
        /// Logs this channel on in steps: out-of-service check, settling an Unknown state, the
        /// first-time skip, place registration with channel opening, then adding this media's
        /// device to the place. IsSuccess reports the outcome. IsStoppedFailure is also set when
        /// place registration fails, when AgentMultimedia is missing, or when the place login
        /// reports a stopped failure.
        /// </summary>
        public override MediaCommandReturn LogOnEx()
        {
            MediaCommandReturn media_commandReturn = new MediaCommandReturn();
            
            if (log.IsDebugEnabled == true)
            {
                log.DebugFormat("LogOn(),{0}", LogSet);
            }
            
            // An out-of-service channel is not logged on, and IsStoppedFailure stays false.
            if (IsOutOfService == true)
            {
                
                    log.InfoFormat("The media is Out Of Service, {0}", LogSet);
                
                media_commandReturn.IsSuccess = false;
                return media_commandReturn;
            }

            // An Unknown state is settled before logging on. When the place does not hold this
            // device, the state becomes OutOfService if the whole AgentMultimedia is out of
            // service, and Logout otherwise. A missing AgentMultimedia also gives Logout.
            if (MediaState.State == Status.Unknown)
            {
                if (AgentMultimedia != null)
                {
                    if (AgentMultimedia.ContainDevice(Device) == false)
                    {
                        if (AgentMultimedia.IsOutOfService == true)
                        {
                            MediaState.ActionCode = string.Empty;
                            MediaState.State = Status.OutOfService;
                        }
                        else
                        {
                            MediaState.ActionCode = string.Empty;
                            MediaState.State = Status.Logout;
                        }
                    }
                }
                else
                {
                    MediaState.ActionCode = string.Empty;
                    MediaState.State = Status.Logout;
                }
            }

            // When this inherited flag is set, the first call only clears it and reports success
            // without contacting the server; later calls go through the full log-on.
            if (isNotLogOnAtFisrtTime == true)
            {
                log.Debug("Not LogOn at the first time");
                isNotLogOnAtFisrtTime = false;
                media_commandReturn.IsSuccess = true;
                return media_commandReturn;
            }

            if (AgentMultimedia != null)
            {
                // A place is registered when there is none yet or the existing one is not bound.
                // An existing DevicePlace is reused; otherwise a place device is created from
                // PlaceName and the tenant DBID.
                if (AgentMultimedia.DevicePlace == null || AgentMultimedia.IsUnBoundDevice == true)
                {
                    IDevice devicePlace = AgentMultimedia.DevicePlace;
                    if (devicePlace == null)
                    {
                        devicePlace = DeviceService.CreateDevice(PlaceName, "TenantName", Agent.Tenant.DBID, DeviceType.Place);
                    }

                    if (ChannelState.Opened.Equals(Channel.State) == false)
                    {
                        // This blocks the caller until ConnectedEvent is signalled, with no
                        // timeout. It is reset before the open, so a connection that completes at
                        // once still releases the wait. Registering the place is pointless if the
                        // channel is still not open afterwards.
                        ConnectedEvent.Reset();
                        Channel.OpenStraightWay();
                        ConnectedEvent.WaitOne();
                        if (ChannelState.Opened.Equals(Channel.State) == false)
                        {
                            media_commandReturn.IsSuccess = false;
                            return media_commandReturn;
                        }
                    }

                    // A failed registration is reported as a stopped failure, and the device is
                    // not added.
                    if (AgentMultimedia.RegisterDevicePlace(devicePlace) == false)
                    {
                        log.ErrorFormat("Impossible to register the channel  '{0}'", LogSet);
                        media_commandReturn.IsSuccess = false;
                        media_commandReturn.IsStoppedFailure = true;
                        return media_commandReturn;
                    }
                }
            }
            
            // Reached only when there was no AgentMultimedia to register the place on.
            if (AgentMultimedia == null)
            {
                
                    log.ErrorFormat("AgentMultimedia is null {0}", LogSet);
                
                media_commandReturn.IsSuccess = false;
                media_commandReturn.IsStoppedFailure = true;
                return media_commandReturn;
            }
            
            // A device already on the place is only logged as a warning, and the call still
            // reports success.
            if (AgentMultimedia.ContainDevice(Device) == false)
            {
                // The result of the 500 ms wait is not checked, so the code goes on after the
                // timeout whether or not the mutex was obtained.
                AgentMultimedia.LogOnMutex.WaitOne(500);
                // The handler is subscribed before IsLoggingInProgress is read, so a place login
                // that finishes between the check and the subscription still calls the handler.
                AgentMultimedia.PlaceLoggedOn += AgentMultimedia_PlaceLoggedOn;
                
                // Another place login is running, so the device is added later by
                // AgentMultimedia_PlaceLoggedOn rather than here, and the mutex is released at
                // once.
                if (AgentMultimedia.IsLoggingInProgress)
                {
                    addDeviceOnPlaceLoggedOn = true;
                    ReleaseMutex();
                }
                else
                {
                    // No login is in progress, so the handler is not needed and the device is
                    // added in this call.
                    AgentMultimedia.PlaceLoggedOn -= AgentMultimedia_PlaceLoggedOn;
                
                    // When the place is not logged in yet, it is logged on first; a stopped
                    // failure from that login ends this log-on. Otherwise the mutex is released
                    // before the device is added.
                    if (AgentMultimedia.IsLoggedIn == false)
                {
                    var ret = AgentMultimedia.LogOnEx();
                    if (ret.IsStoppedFailure == true)
                    {
                        media_commandReturn.IsStoppedFailure = true;
                        media_commandReturn.IsSuccess = false;
                        return media_commandReturn;
                    }
                }
                else
                ReleaseMutex();
                
                    // Adds this channel's device to the place's multimedia devices on the open
                    // channel, with the final argument set to true.
                    DeviceService.AddDeviceMultimedia(Channel, Device, AgentMultimedia.DevicePlace, true);
                }
            }
            else
            {
                if (log.IsWarnEnabled == true)
                {
                    log.WarnFormat("The MultimediaDevice {0} is already logged on, {1}", Device.Name, LogSet);
                }
            }

            media_commandReturn.IsSuccess = true;

            return media_commandReturn;
        }

        /// <summary>
        /// Runs when the place finishes logging in. It acts only if LogOnEx deferred the add and
        /// LogOff has not cleared the flag since. It clears the flag and unsubscribes before adding
        /// the device, so a second PlaceLoggedOn does not add it again.
        /// </summary>
        private void AgentMultimedia_PlaceLoggedOn(object sender, Torravan.Desktop.Infrastructure.EventArgs<IDevice> e)
        {
            if(addDeviceOnPlaceLoggedOn)
            {
                addDeviceOnPlaceLoggedOn = false;
                AgentMultimedia.PlaceLoggedOn -= AgentMultimedia_PlaceLoggedOn;
                DeviceService.AddDeviceMultimedia(Channel, Device, AgentMultimedia.DevicePlace, true); 
            }
        }

        /// <summary>
        /// Runs LogOff, then reports true when the place no longer holds this device or there is no
        /// AgentMultimedia. It returns false when the device is still on the place, for example
        /// because LogOff was blocked by active interactions.
        /// </summary>
        public override bool LogOffEx()
        {
            LogOff();
            if (AgentMultimedia != null)
            {
                if (AgentMultimedia.ContainDevice(Device) == true)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Emergency logoff acts on the whole AgentMultimedia, not only this channel's device, and
        /// does nothing without one.
        /// </summary>
        public override void EmergencyLogoff()
        {
            if (AgentMultimedia == null)
            {
                return;
            }

            AgentMultimedia.EmergencyLogOff();
        }

        /// <summary>
        /// Logs this channel's device off the place through the "MediaOpenMediaLogOff" chain. It
        /// does nothing without AgentMultimedia, when the channel is out of service, or when the
        /// device is not on the place. In disconnect-on-logoff mode, open interactions can block
        /// it.
        /// </summary>
        public override void LogOff()
        {
            // Cancels any device add still waiting for PlaceLoggedOn, so a place login that
            // finishes later does not put the device back.
            addDeviceOnPlaceLoggedOn = false;
            if (log.IsDebugEnabled == true)
            {
                log.DebugFormat("LogOff(),{0}", LogSet);
            }

            if (AgentMultimedia == null)
            {
                return;
            }

            if (IsOutOfService == true)
            {
                
                    log.InfoFormat("The media is Out Of Service, {0}", LogSet);
                
                return;
            }

            if (AgentMultimedia.ContainDevice(Device) == true)
            {
                if (AgentMultimedia.IsEservicesDisconnectOnLogoffMode == true)
                {
                    // The interaction check runs only when this device is the only member of the
                    // place group, or when this media has active interactions.
                    if (AgentMultimedia.DevicePlace.Group.Count == 1 || MediaState.ActiveInteractions > 0)
                    {
                        // ToList takes a snapshot, so the loop is not affected by changes to the
                        // interaction manager's collection while it iterates.
                        foreach (IInteraction interaction in Container.Resolve<IInteractionManager>().Interactions.ToList())
                        {
                            var interactionOM = interaction as IInteractionOpenMedia;
                            if (interactionOM != null)
                            {
                                // With active interactions on this media, only an OpenMedia
                                // interaction whose MediaType equals Identity blocks the logoff.
                                // Otherwise, when this is the last device of the place, any
                                // OpenMedia interaction blocks it.
                                if (MediaState.ActiveInteractions > 0)
                                {
                                    if (interactionOM.MediaType == Identity)
                                    {
                                        
                                            log.WarnFormat("It is not possible to logOff channel {0} with active interactions on this channel", LogSet);
                                        
                                        // The warning is attached to the blocking interaction's
                                        // case, and the return skips the logoff chain entirely.
                                        Container.Resolve<IEventAggregator>()
                                            .GetEvent<AlertEvent>()
                                            .Publish(new AlertWarning(interactionOM.CaseId)
                                            {
                                                Id = "Channel.Warning.Impossible.Logoff",
                                                Target = "Text",
                                                Parameters = new object[] { Name }
                                            });
                                        return;
                                    }
                                }
                                else
                                {
                                    
                                        log.WarnFormat("It is not possible to logOff channel {0} with active interactions", LogSet);
                                    
                                    // Same warning, attached to the case of the first OpenMedia
                                    // interaction found, and the logoff is skipped.
                                    Container.Resolve<IEventAggregator>()
                                        .GetEvent<AlertEvent>()
                                        .Publish(new AlertWarning(interactionOM.CaseId)
                                        {
                                            Id = "Channel.Warning.Impossible.Logoff",
                                            Target = "Text",
                                            Parameters = new object[] { Name }
                                        });
                                    return;
                                }
                            }
                        }
                    }
                }
                
                // Keys read by the logoff chain. "Media" is passed only here, so the chain can
                // reach this instance.
                var commandParameters = new Dictionary<string, object>();
                commandParameters["EnterpriseAgent"] = EntrepriseAgent;
                commandParameters["Channel"] = Channel;
                commandParameters["DevicePlace"] = AgentMultimedia.DevicePlace;
                commandParameters["Device"] = Device;
                commandParameters["Media"] = this;
                commandManager.GetChainOfCommandByName("MediaOpenMediaLogOff").Execute(commandParameters);
            }
            else
            {
                if (log.IsWarnEnabled == true)
                {
                    log.WarnFormat("The MultimediaDevice {0} is already logged off, {1}", Device.Name, LogSet);
                }
            }
        }

        /// <summary>
        /// Ready from the outside always turns DND off first.
        /// </summary>
        public override void Ready()
        {
            Ready(false);
        }

        /// <summary>
        /// Makes the channel ready through the "MediaOpenMediaReady" chain. When skippedDnd is
        /// true, DND is left as it is; RestoreLastState uses this to restore a state without
        /// changing DND.
        /// </summary>
        public void Ready(bool skippedDnd)
        {
            if (log.IsDebugEnabled == true)
            {
                log.DebugFormat("Ready(), {0}", LogSet);
            }

            if (IsOutOfService == true)
            {
                
                    log.InfoFormat("The media is Out Of Service, {0}", LogSet);
                
                return;
            }

            if (IsLogOff == true)
            {
                
                    log.InfoFormat("The media is LogOff, {0}", LogSet);
                
                return;
            }
            
            // DND is turned off before the already-ready check, so a call on a channel that is
            // already ready can still clear DND.
            if (skippedDnd == false)
            {
                DndOff();
            }
                                
            // Skips the chain when already ready. MediaState itself changes only when AgentEvent
            // later reports Available.
            if (Status.Ready == MediaState.State)
            {
                log.DebugFormat("The openMedia is already Ready, {0}", LogSet);
                return;
            }

            var commandParameters = new Dictionary<string, object>();
            commandParameters["EnterpriseAgent"] = EntrepriseAgent;
            commandParameters["Channel"] = Channel;
            commandParameters["DevicePlace"] = AgentMultimedia.DevicePlace;
            commandParameters["Device"] = Device;
            commandManager.GetChainOfCommandByName("MediaOpenMediaReady").Execute(commandParameters);
        }

        public override void NotReady()
        {
            NotReady(false);
        }

        /// <summary>
        /// Sets plain not ready without an action code.
        /// </summary>
        public void NotReady(bool skippedDnd)
        {
            if (log.IsDebugEnabled == true)
            {
                log.DebugFormat("NotReady(), {0}", LogSet);
            }

            if (IsOutOfService == true)
            {
                
                    log.InfoFormat("The media is Out Of Service, {0}", LogSet);
                
                return;
            }

            if (IsLogOff == true)
            {
                
                    log.InfoFormat("The media is LogOff, {0}", LogSet);
                
                return;
            }
            
             if (skippedDnd == false)
            {
                DndOff();
            }
                

            // Skips only when the channel is already plain NotReady. NotReady with an action code
            // goes on, so the reason can be cleared.
            if ((Status.NotReady == MediaState.State) && (string.IsNullOrEmpty(MediaState.ActionCode) == true))
            {
                log.DebugFormat("The openMedia is already NotReady, {0}", LogSet);
                return;
            }

            var commandParameters = new Dictionary<string, object>();
            commandParameters["EnterpriseAgent"] = EntrepriseAgent;
            commandParameters["Channel"] = Channel;
            commandParameters["DevicePlace"] = AgentMultimedia.DevicePlace;
            commandParameters["Device"] = Device;

            // When already not ready, with or without an action code, the
            // "MediaOpenMediaChangeStateReason" chain is used instead of "MediaOpenMediaNotReady";
            // no "Reason" key is passed, so it carries no reason.
            if ((MediaState.State == Status.NotReady) || (MediaState.State == Status.NotReadyActionCode))
            {
                commandManager.GetChainOfCommandByName("MediaOpenMediaChangeStateReason").Execute(commandParameters);
            }
            else
            {
                commandManager.GetChainOfCommandByName("MediaOpenMediaNotReady").Execute(commandParameters);
            }
        }

        /// <summary>
        /// OpenMedia channels have no after call work request; the call only logs.
        /// </summary>
        public override void NotReadyAfterCallWork()
        {
            if (log.IsDebugEnabled == true)
            {
                log.Debug("NotReadyAfterCallwork(), do nothing" + LogSet);
            }
        }

        public override void NotReady(string actionCode)
        {
            NotReady(actionCode, false);
        }

        /// <summary>
        /// Sets not ready with an action code given by its Code. When the code matches a configured
        /// action code, its code and name are sent in the "Reason" collection.
        /// </summary>
        public void NotReady(string actionCode, bool skippedDnd)
        {
            if (log.IsDebugEnabled == true)
            {
                log.DebugFormat("NotReady('" + actionCode + "'), {0}", LogSet);
            }

            if (IsOutOfService == true)
            {
                
                    log.Info("The media is Out Of Service" + LogSet);
                
                return;
            }

            if (IsLogOff == true)
            {
                
                    log.Info("The media is LogOff" + LogSet);
                
                return;
            }
            
            if (skippedDnd == false)
            {
                DndOff();
            }


            // Finds the configured action code whose Code equals actionCode. With no match, the
            // reason collection stays empty and the command is sent without reason entries.
            CfgActionCode notReadyActioncode = GetActionCode(Agent.NotReadyActionCodes, actionCode);

            var reason = new KeyValueCollection();
            if (notReadyActioncode != null)
            {
                int n = 0;
                // TryParse leaves n at 0 for a non-numeric code. Code "12" gives ReasonCode 12 and
                // ReasonName "12"; Code "LUNCH" gives ReasonCode 0 and ReasonName "LUNCH". The
                // action code's Name becomes ReasonDescription.
                int.TryParse(notReadyActioncode.Code, out n);
                reason["ReasonCode"] = n;
                reason["ReasonName"] = notReadyActioncode.Code;
                reason["ReasonDescription"] = notReadyActioncode.Name;
            }

            var commandParameters = new Dictionary<string, object>();
            commandParameters["EnterpriseAgent"] = EntrepriseAgent;
            commandParameters["Channel"] = Channel;
            commandParameters["Reason"] = reason;
            commandParameters["DevicePlace"] = AgentMultimedia.DevicePlace;
            commandParameters["Device"] = Device;
            
            
            // As in NotReady(bool), a channel that is already not ready changes its reason rather
            // than sending a new not ready request.
            if ((MediaState.State == Status.NotReady) || (MediaState.State == Status.NotReadyActionCode))
            {
                commandManager.GetChainOfCommandByName("MediaOpenMediaChangeStateReason").Execute(commandParameters);
            }
            else
            {
                commandManager.GetChainOfCommandByName("MediaOpenMediaNotReady").Execute(commandParameters);
            }

        }

        /// <summary>
        /// Sends "MediaOpenMediaDNDOff" when DND is allowed and not already off on this media or on
        /// AgentMultimedia. Success is read back from the "ReturnCommandValue" entry the chain
        /// leaves in the dictionary. Any exception, including one from reading IsItCapableDnd, is
        /// logged and not rethrown.
        /// </summary>
        public override void DndOff()
        {
            try
            {
                if ((IsItCapableDnd == true) && (IsItPossibleDndOff == true))
                {

                    if (MediaState.DndStatus == DndStatus.DndOff)
                    {
                        log.InfoFormat("The media is already DNDOff, {0}", LogSet);
                        return;
                    }

                    // DND is shared through AgentMultimedia, so when another channel has already
                    // turned it off, no command is sent for this one.
                    if (AgentMultimedia.MediaState.DndStatus == DndStatus.DndOff)
                    {
                        log.InfoFormat("The AgentMultimedia is already DNDOff, {0}", LogSet);
                        return;
                    }

                    log.InfoFormat("SetDndOff {0}", LogSet);


                    var commandParameters = new Dictionary<string, object>();
                    commandParameters["EnterpriseAgent"] = EntrepriseAgent;
                    commandParameters["Channel"] = Channel;
                    commandManager.GetChainOfCommandByName("MediaOpenMediaDNDOff").Execute(commandParameters);

                    // Only a string that Boolean.TryParse reads as true, such as "True" or "true",
                    // updates the status. A missing entry, a non-string value or false leaves it
                    // unchanged. Only AgentMultimedia's status is set here; this media's own
                    // DndStatus follows later agent events.
                    if (commandParameters.ContainsKey("ReturnCommandValue"))
                    {
                        bool val = false;
                        if (Boolean.TryParse(commandParameters["ReturnCommandValue"] as string, out val))
                        {
                            if (val == true)
                            {
                                AgentMultimedia.MediaState.DndStatus = DndStatus.DndOff;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("DndOff, Exception " + LogSet, e);
            }

        }

        /// <summary>
        /// Mirror of DndOff: sends "MediaOpenMediaDNDOn" and records DndOn on AgentMultimedia when
        /// the chain returns "ReturnCommandValue" as a true string.
        /// </summary>
        public override void DndOn()
        {
            try
            {
                if ((IsItCapableDnd == true) && (IsItPossibleDndOn == true))
                {
                    if (MediaState.DndStatus == DndStatus.DndOn)
                    {
                        log.InfoFormat("The media is already DNDOn, {0}", LogSet);
                        return;
                    }

                    if (AgentMultimedia.MediaState.DndStatus == DndStatus.DndOn)
                    {
                        log.InfoFormat("The AgentMultimedia is already DNDOn, {0}", LogSet);
                        return;
                    }

                    log.InfoFormat("SetDndOn {0}", LogSet);

                    var commandParameters = new Dictionary<string, object>();
                    commandParameters["EnterpriseAgent"] = EntrepriseAgent;
                    commandParameters["Channel"] = Channel;
                    commandManager.GetChainOfCommandByName("MediaOpenMediaDNDOn").Execute(commandParameters);

                    if (commandParameters.ContainsKey("ReturnCommandValue"))
                    {
                        bool val = false;
                        if (Boolean.TryParse(commandParameters["ReturnCommandValue"] as string, out val))
                        {
                            if (val == true)
                            {
                                AgentMultimedia.MediaState.DndStatus = DndStatus.DndOn;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("DndOn, Exception " + LogSet, e);
            }
        }
        
        /// <summary>
        /// Used to link the state of the channel on the state of agent
        /// </summary>
        public override bool IsItCapableDnd
        {
            get
            {
                    // DND can be changed only while the place is logged in and no interaction
                    // restore is running.
                    return AgentMultimedia.IsLoggedIn && !AgentMultimedia.IsRestoringInteraction; 
            }
        }

        /// <summary>
        /// True only for the Logout state. Unknown or OutOfService do not count as logged off.
        /// </summary>
        public override bool IsLogOff
        {
            get
            {
                if (Status.Logout.Equals(MediaState.State) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public override bool IsOutOfService
        {
            get
            {
                if (Status.OutOfService.Equals(MediaState.State) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Used to know if a user can unactivate this channel
        /// </summary>
        public override bool IsSelectable
        {
            // Read from the options for this Identity, each time the property is read.
            get
            {
                return OpenMediaOptions.Default.LoginIdentityCanUnactivateChannel(Identity);
            }
        }

        public override void StoreLoginInformation()
        {
            // Saves the selection under the key "login.<Identity>.isselected" as "True" or
            // "False"; for Identity "email" the key is "login.email.isselected".
            OpenMediaOptions.Default[string.Format("login.{0}.isselected", Identity)] = IsSelected.ToString();
        }

        public override string Type
        {
            get { return "MediaOpenMedia"; }
        }

        /// <summary>
        /// Returns the live newCapacity list rather than a copy.
        /// </summary>
        public override IList<string> MediaCapacities
        {
            get { return newCapacity; }
        }

        #region Private fields

        private string mediaName;

        #endregion

        public string Identity { get; set; }

        public string PlaceName { get; set; }
        
        #region Handle Event Staff

        /// <summary>
        /// Logs the start and end of a device event with the message name, ReferenceId and device
        /// state when a message is present. It changes no state.
        /// </summary>
        public void DeviceEvent(IEnvelope<IDevice> eventDevice)
        {
            if (eventDevice.Header.CurrentContext.msg != null)
            {
                
                    log.InfoFormat("[DeviceEvent Begin] event:{0} ReferenceId:{1} State:{2} " + LogSet, eventDevice.Header.CurrentContext.msg.Name, eventDevice.Header.CurrentContext.msg["ReferenceId"], eventDevice.Body.State);
                
            }
            else
            {
                
                    log.InfoFormat("[DeviceEvent Begin] State:{0} {1}", eventDevice.Body.State, LogSet);
                
            }

            if (eventDevice.Header.CurrentContext.msg == null)
            {
                
                    log.InfoFormat("[DeviceEvent End] {0}", LogSet);
                
                return;
            }

            log.InfoFormat("[DeviceEvent End] ReferenceId:{0} {1}", eventDevice.Header.CurrentContext.msg["ReferenceId"], LogSet);
        }

        /// <summary>
        /// Applies an agent event from the server to this channel. Under agentEventLock it logs the
        /// event, and for reasons that pass a bit test it updates out-of-service, logout and DND,
        /// then applies the device state. It then reports an EventError for this device as a
        /// channel alert. Every exception is logged and not rethrown, so one bad event does not
        /// stop later ones.
        /// </summary>
        public void AgentEvent(IEnvelope<Torravan.Enterprise.Agent.IAgent> eventAgent)
        {
            try
            {
                lock (agentEventLock)
                {
                    bool needToReOpen = false;
                    // The source device is known only when the envelope also implements
                    // IDeviceResolver. Without it, sourceDevice is null, the per-device state
                    // switch below is skipped and EventError is not alerted.
                    var val = eventAgent as IDeviceResolver;
                    IDevice sourceDevice = val != null ? val.FindDevice() : null;
                    string targetId = "";
                    if (sourceDevice != null)
                    {
                        targetId = sourceDevice.Name;
                    }

                    // Channel can be null at this point, so the log text then shows the media name
                    // instead of the channel state.
                    if (Channel != null)
                    {
                        if (eventAgent.Header.CurrentContext.msg != null)
                        {
                            
                                log.InfoFormat("[AgentEvent Begin] event:{0} ReferenceId:{1} State:{2} DndState:{4}  SourceDevice:{3}" + LogSet, eventAgent.Header.CurrentContext.msg.Name, eventAgent.Header.CurrentContext.msg["ReferenceId"], eventAgent.Body.State(Channel), targetId, eventAgent.Body.DndState(Channel));
                            
                        }
                        else
                        {
                            
                                log.InfoFormat("[AgentEvent Begin] State:{0} {1} SourceDevice:{2}", eventAgent.Body.State(Channel), LogSet, targetId);
                            
                        }
                    }
                    else
                    {
                        if (eventAgent.Header.CurrentContext.msg != null)
                        {
                            
                                log.InfoFormat("[AgentEvent Begin] event:{0} ReferenceId:{1} State:[null channel {2}]  SourceDevice:{3}" + LogSet, eventAgent.Header.CurrentContext.msg.Name, eventAgent.Header.CurrentContext.msg["ReferenceId"], Name, targetId);
                            
                        }
                        else
                        {
                            
                                log.InfoFormat("[AgentEvent Begin] State:[null channel {0}] {1} SourceDevice:{2}", Name, LogSet, targetId);
                            
                        }
                    }

                    // State is updated only when the context Reason has bit 0x1 set, or has all
                    // four of 0x2, 0x4, 0x8 and 0x100 set together. Reason 0x10E passes on the
                    // second test, 0x0E fails it because 0x100 is missing, and 0x01 passes on the
                    // first.
                    if (((int)(eventAgent.Header.CurrentContext.Reason) & 0x1) == 0x1
                        || ((int)(eventAgent.Header.CurrentContext.Reason) & (0x2 | 0x4 | 0x8 | 0x100)) == (0x2 | 0x4 | 0x8 | 0x100))
                    {
                        // While out of service, any device state other than Unreachable,
                        // LogoutEnded or Unknown means the channel answers again; a
                        // "Channel.BackInService" alert is published when alerts are enabled for
                        // this Identity.
                        if (MediaState.State.Equals(Status.OutOfService) == true)
                        {
                            var stateOnOpenMedia = eventAgent.Body.State(Device);

                            if ((AgentStateType.Unreachable.Equals(stateOnOpenMedia)) == false
                                && (AgentStateType.LogoutEnded.Equals(stateOnOpenMedia)) == false
                                && (AgentStateType.Unknown.Equals(stateOnOpenMedia)) == false)
                            {
                                if (OpenMediaOptions.Default.OpenMediaEnablePublishAlert(Identity) == true)
                                {
                                    Container.Resolve<IEventAggregator>()
                                                       .GetEvent<AlertEvent>()
                                                       .Publish(new AlertWarning(AlertSection.Public)
                                                       {
                                                           Id = "Channel.BackInService",
                                                           Target = "Text",
                                                           Parameters = new object[] { Name }
                                                       });
                                }

                                if (AgentStateType.LogoutEnded.Equals(stateOnOpenMedia))
                                {
                                    if (StateBeforeOutOfService != Status.OutOfService && StateBeforeOutOfService != Status.Logout)
                                    {
                                        needToReOpen = true;
                                    }
                                }
                            }
                        }

                        // When the whole place is Unreachable, the channel goes out of service
                        // even if its own device reported something else.
                        if (AgentStateType.Unreachable.Equals(eventAgent.Body.State(AgentMultimedia.DevicePlace)) == true)
                        {
                            // The pre-outage state is saved only on the transition into
                            // OutOfService, so repeated Unreachable events do not overwrite it
                            // with OutOfService. Clearing IsEnabledToRestoreLastMediaState arms
                            // RestoreLastState for the next ready or not ready report.
                            bool oldMediaStateIsOutOfService = MediaState.State.Equals(Status.OutOfService);

                            if (oldMediaStateIsOutOfService == false)
                            {
                                StateBeforeOutOfService = MediaState.State;
                                LastMediaStateBeforeOutOfService.State = this.MediaState.State;
                                LastMediaStateBeforeOutOfService.ActionCode = this.MediaState.ActionCode;
                                LastMediaStateBeforeOutOfService.DndStatus = this.MediaState.DndStatus;
                                IsEnabledToRestoreLastMediaState = false;
                                // When DND was on before the outage, AgentMultimedia is flagged so
                                // DND can be asked for again on this channel's behalf.
                                if (LastMediaStateBeforeOutOfService.DndStatus == DndStatus.DndOn)
                                {
                                    AgentMultimedia.IsRequestedDndOnByChannel = true;
                                }
                            }

                            // Out of service always clears the action code and DND. The
                            // "Channel.OutOfService" alert is published only on the transition,
                            // not for every Unreachable event.
                            MediaState.ActionCode = string.Empty;
                            
                            MediaState.State = Status.OutOfService;
                            MediaState.DndStatus = DndStatus.DndOff;

                            if (oldMediaStateIsOutOfService == false)
                            {
                                if (OpenMediaOptions.Default.OpenMediaEnablePublishAlert(Identity) == true)
                                {
                                    Container.Resolve<IEventAggregator>()
                                                   .GetEvent<AlertEvent>()
                                                   .Publish(new AlertWarning(AlertSection.Public)
                                                   {
                                                       Id = "Channel.OutOfService",
                                                       Target = "Text",
                                                       Parameters = new object[] { Name }
                                                   });
                                }
                            }
                        }
                        else
                        {
                            // When the place is reachable but no longer holds this device, the
                            // channel is treated as logged out.
                            if (AgentMultimedia.ContainDevice(Device) == false)
                            {
                                MediaState.ActionCode = string.Empty;
                                MediaState.State = Status.Logout;
                            }
                        }

                        // DND follows the server's view of this device, and the flag that allows
                        // the opposite DND request is set. A DND-on report enables DndOff, and a
                        // DND-off report enables DndOn.
                        if (eventAgent.Body.DndState(Device) == true)
                        {
                            IsItPossibleDndOff = true;
                            MediaState.DndStatus = DndStatus.DndOn;
                        }
                        else
                        {
                            MediaState.DndStatus = DndStatus.DndOff;
                            IsItPossibleDndOn = true;
                        }

                        // Per-device state is applied only when the event's source device has the
                        // same Name as this channel's device; devices are matched by name even
                        // when the objects differ.
                        if ((sourceDevice != null) && (sourceDevice.Name == Device.Name))
                        {
                            if (sourceDevice != Device)
                            {
                                
                                    log.ErrorFormat("Same device but not equal", LogSet);
                                
                            }
                            switch (eventAgent.Body.State(Device))
                            {
                                // A successful login starts the channel in plain NotReady with no
                                // action code.
                                case AgentStateType.LoginSucceeded:
                                    {
                                        MediaState.ActionCode = string.Empty;
                                        MediaState.State = Status.NotReady;
                                    }
                                    break;

                                case AgentStateType.NotReady:
                                    {
                                        string reason = eventAgent.Body.ReasonState(Device);
                                        // The server reason is matched against the configured
                                        // action codes by Code, and the state keeps the action
                                        // code's Name. Reason "12" whose configured Name is
                                        // "Lunch" gives NotReadyActionCode with ActionCode
                                        // "Lunch". An unknown or missing reason gives plain
                                        // NotReady.
                                        string notReadyActionCode = ActionCode(Agent.NotReadyActionCodes, reason);
                                        if (string.IsNullOrEmpty(notReadyActionCode))
                                        {
                                            this.MediaState.ActionCode = string.Empty;
                                            this.MediaState.State = Status.NotReady;
                                        }
                                        else
                                        {
                                            this.MediaState.ActionCode = notReadyActionCode;
                                            this.MediaState.State = Status.NotReadyActionCode;
                                        }

                                        log.Info("[AgentEvent]  Media '" + Name + "' State NotReady (Action Code:" + notReadyActionCode + ")" + LogSet);
                                        ManageAutoReady();

                                        // After a not ready or ready report, RestoreLastState
                                        // reapplies the state saved before an outage, if one is
                                        // pending.
                                        RestoreLastState();
                                    }
                                    break;

                                case AgentStateType.Available:
                                    {
                                        MediaState.ActionCode = string.Empty;
                                        MediaState.State = Status.Ready;
                                        ManageAutoReady();

                                        RestoreLastState();
                                    }
                                    break;

                                // LogoutEnded sets Logout but leaves ActionCode as it was, unlike
                                // the other cases.
                                case AgentStateType.LogoutEnded:
                                    {
                                        MediaState.State = Status.Logout;
                                    }
                                    break;

                                case AgentStateType.AfterCallWork:
                                    {
                                        MediaState.ActionCode = string.Empty;
                                        MediaState.State = Status.NotReadyAfterCallWork;
                                    }
                                    break;

                                // Same out-of-service handling as the place-unreachable branch
                                // above, here for the device's own Unreachable state. The
                                // pre-outage state is saved and the alert published only on the
                                // transition.
                                case AgentStateType.Unreachable:
                                    {
                                        var oldMediaStateIsOutOfService = MediaState.State.Equals(Status.OutOfService);

                                        if (oldMediaStateIsOutOfService == false)
                                        {
                                            StateBeforeOutOfService = MediaState.State;
                                            LastMediaStateBeforeOutOfService.State = this.MediaState.State;
                                            LastMediaStateBeforeOutOfService.ActionCode = this.MediaState.ActionCode;
                                            LastMediaStateBeforeOutOfService.DndStatus = this.MediaState.DndStatus;
                                            if (LastMediaStateBeforeOutOfService.DndStatus == DndStatus.DndOn)
                                            {
                                                AgentMultimedia.IsRequestedDndOnByChannel = true;
                                            }
                                            IsEnabledToRestoreLastMediaState = false;
                                            if (OpenMediaOptions.Default.OpenMediaEnablePublishAlert(Identity) == true)
                                            {
                                                Container.Resolve<IEventAggregator>()
                                                               .GetEvent<AlertEvent>()
                                                               .Publish(new AlertWarning(AlertSection.Public)
                                                               {
                                                                   Id = "Channel.OutOfService",
                                                                   Target = "Text",
                                                                   Parameters = new object[] { Name }
                                                               });
                                            }
                                        }

                                        MediaState.ActionCode = string.Empty;
                                        MediaState.State = Status.OutOfService;
                                        MediaState.DndStatus = DndStatus.DndOff;
                                    }
                                    break;

                                default:
                                    {
                                    }
                                    break;
                            }
                            
                                log.InfoFormat("[AgentEvent] Agent{0} New State:'{1}'" + LogSet, this.EntrepriseAgent.Name,this.MediaState.State.ToString());
                            
                            if (needToReOpen == true)
                            {
                                needToReOpen = false;
                                log.InfoFormat("[AgentEvent], try to LogOn again the channel" + LogSet);
                                if (LogOn() == false)
                                {
                                    if (OpenMediaOptions.Default.OpenMediaEnablePublishAlert(Identity) == true)
                                    {
                                        Container.Resolve<IEventAggregator>()
                                                       .GetEvent<AlertEvent>()
                                                       .Publish(new AlertWarning(AlertSection.Public)
                                                       {
                                                           Id = "Channel.LogOnFailed",
                                                           Target = "Text",
                                                           Parameters = new object[] { Name }
                                                       });
                                    }
                                }
                            }

                            // When the context Reason has both 0x40 and 0x100 set, for example
                            // 0x141, a snapshot of the new state is raised as
                            // ForcedChannelStatusEvent. The snapshot comes from the container, so
                            // handlers do not get this media's live MediaState object.
                            if (((int)(eventAgent.Header.CurrentContext.Reason) & (0x40 | 0x100)) == (0x40 | 0x100))
                            {
                                var newState = Container.Resolve<IMediaState>();
                                newState.ActionCode = this.MediaState.ActionCode;
                                newState.State = this.MediaState.State;
                                newState.DndStatus = this.MediaState.DndStatus;
                                OnForcedChannelStatusEvent(this, newState);
                            }
                        }
                    }

                    IMessage msg = eventAgent.Header.CurrentContext.msg;
                    if (msg != null)
                    {
                        switch (msg.Name)
                        {
                            // Only "EventError" is handled. The error is logged and alerted only
                            // when it comes from this channel's device.
                            case "EventError":
                                if ((sourceDevice != null) && (sourceDevice.Name == Device.Name))
                                {
                                    log.ErrorFormat("[AgentEvent]  ReferenceId:{0} ErrorCode:{1} ErrorDescription:{2} ", msg["ReferenceId"], msg["ErrorCode"], msg["ErrorDescription"]);
                                    if (OpenMediaOptions.Default.OpenMediaEnablePublishAlert(Identity) == true)
                                    {
                                        // Errors answering a request whose Id is 130 are logged
                                        // but not raised as alerts; every other request, or no
                                        // request, is.
                                        if (eventAgent.Header.CurrentContext.RawRequest == null || eventAgent.Header.CurrentContext.RawRequest.Id != 130)
                                        {
                                            string errorDescription = "";
                                            if (msg["ErrorDescription"] != null)
                                            {
                                                errorDescription = msg["ErrorDescription"].ToString();
                                            }
                                            // When the message has no ErrorCode, "-1" is passed to
                                            // the error code manager, and a missing
                                            // ErrorDescription becomes an empty string.
                                            string errorCode = "-1";
                                            if (msg["ErrorCode"] != null)
                                            {
                                                errorCode = msg["ErrorCode"].ToString();
                                            }
                                            Container.Resolve<IErrorCodeManager>().PublishChannelError(
                                                Name,
                                                "Channel.OpenMediaChannelErrorEvent",
                                                errorCodeManagerHelper,
                                                errorCode,
                                                "Channel.OpenMediaInteractionErrorEvent",
                                                errorDescription,
                                                AlertSection.Public);
                                        }
                                    }
                                }
                                break;
                        }
                    }

                    if (eventAgent.Header.CurrentContext.msg == null)
                    {
                        
                            log.InfoFormat("[AgentEvent End] {0}", LogSet);
                        
                    }
                    else
                    {
                        
                            log.InfoFormat("[AgentEvent End] ReferenceId:{0} {1}", eventAgent.Header.CurrentContext.msg["ReferenceId"], LogSet);
                        
                    }
                }
            }
            catch (Exception exp)
            {
                log.Error("[AgentEvent], Exception", exp);
            }
        }

        /// <summary>
        /// Reapplies the state saved when the channel went out of service, once per outage. It runs
        /// only while the flag is false and sets it back to true first, so the Ready or NotReady it
        /// triggers cannot cause another restore. It acts only if the channel is active now,
        /// neither Logout, OutOfService nor Unknown.
        /// </summary>
        protected void RestoreLastState()
        {
            if (IsEnabledToRestoreLastMediaState == false)
            {
                IsEnabledToRestoreLastMediaState = true;
                if (this.MediaState.State != Status.Logout && this.MediaState.State != Status.OutOfService && this.MediaState.State != Status.Unknown)
                {
                    // For example, if the channel was Ready before the outage and comes back as
                    // NotReady, Ready(true) is sent without touching DND.
                    if (LastMediaStateBeforeOutOfService.State == Status.Ready && this.MediaState.State != Status.Ready)
                    {
                        log.InfoFormat("RestoreLastState, force the ready {0}", LogSet);
                        Ready(true);
                    }
                    else if (LastMediaStateBeforeOutOfService.State == Status.NotReadyActionCode && !string.IsNullOrEmpty(LastMediaStateBeforeOutOfService.ActionCode) && LastMediaStateBeforeOutOfService.ActionCode != this.MediaState.ActionCode)
                    {
                        // The saved ActionCode holds the action code Name, as set by AgentEvent,
                        // so it is turned back into its Code before NotReady, which looks codes up
                        // by Code. A saved "Lunch" with Code "12" is sent as NotReady("12", true).
                        // An unknown name gives "" and no reason.
                        var ActionCodeToUse = ActionCodeByName(Agent.NotReadyActionCodes, LastMediaStateBeforeOutOfService.ActionCode);
                        log.InfoFormat("RestoreLastState, force the not ready '{0}({1})' {2}", LastMediaStateBeforeOutOfService.ActionCode, ActionCodeToUse, LogSet);
                        NotReady(ActionCodeToUse, true);
                    }
                    else if (LastMediaStateBeforeOutOfService.State == Status.NotReady && this.MediaState.State != Status.NotReady)
                    {
                        // Plain NotReady is restored only when the channel is not already plain
                        // NotReady.
                        log.InfoFormat("RestoreLastState, force the not ready {0}", LogSet);
                        NotReady(true);
                    }
                }
            }
        }

        #endregion

        #region Accessors

        public CfgApplication InteractionServer { get; set; }

        public IAgentMultimedia AgentMultimedia { get; set; }

        #endregion

        #region Event OnForcedStatusEvent

        public virtual event EventHandler<ForcedChannelStatusEventArgs> ForcedChannelStatusEvent;

        /// <summary>
        /// Raises ForcedChannelStatusEvent on the WPF dispatcher thread. With no handlers or no
        /// current WPF Application, nothing is raised. From another thread, Dispatcher.Invoke at
        /// Send priority runs the handlers synchronously, and the caller waits for them.
        /// </summary>
        public virtual void OnForcedChannelStatusEvent(IMediaOpenMedia media, IMediaState mediaState)
        {
            if (ForcedChannelStatusEvent != null)
            {
                if (System.Windows.Application.Current == null)
                {
                    return;
                }
                if ((System.Windows.Application.Current.Dispatcher != null)
                     && (System.Windows.Application.Current.Dispatcher.CheckAccess() == false))
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, ForcedChannelStatusEvent, this, new ForcedChannelStatusEventArgs(media, mediaState));
                }
                else
                {
                    ForcedChannelStatusEvent(this, new ForcedChannelStatusEventArgs(media, mediaState));
                }
            }
        }

        #endregion


        #region Private Voice Implementation
        private static string ConvertToString(object value)
        {
            var val = value as string;
            if (val != null)
            {
                return val;
            }
            if (value is int)
            {
                return value.ToString();
            }
            return "";
        }

        /// <summary>
        /// Returns the first configured action code whose Code equals code, or null when none
        /// matches.
        /// </summary>
        private static CfgActionCode GetActionCode(IList<CfgActionCode> notReadyActionCodes, string code)
        {
            foreach (CfgActionCode actionCode in notReadyActionCodes)
            {
                if (actionCode.Code.Equals(code))
                {
                    return actionCode;
                }
            }
            return null;
        }

        private static string ActionCode(IList<CfgActionCode> notReadyActionCodes, InteractionData reason)
        {
            if (reason != null)
            {
                var elementByName = reason.GetElementAsString("ReasonName");
                foreach (CfgActionCode code in notReadyActionCodes)
                {
                    if (code.Code == elementByName)
                    {
                        return code.Name;
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Maps a server reason, which is an action code Code, to that action code's Name. A null
        /// reason or no match gives an empty string, which callers treat as no action code.
        /// </summary>
        private static string ActionCode(IList<CfgActionCode> notReadyActionCodes, string reason)
        {
            if (reason != null)
            {
                foreach (CfgActionCode code in notReadyActionCodes)
                {
                    if (code.Code == reason)
                    {
                        return code.Name;
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// Inverse of ActionCode: maps an action code Name back to its Code, or to an empty string
        /// when the name is null or unknown.
        /// </summary>
        private static string ActionCodeByName(IList<CfgActionCode> notReadyActionCodes, string name)
        {
            if (name != null)
            {
                foreach (CfgActionCode code in notReadyActionCodes)
                {
                    if (code.Name == name)
                    {
                        return code.Code;
                    }
                }
            }

            return "";
        }
        #endregion

        #region Event Voice Implementation

        /// <summary>
        /// Display name: the translation for key "Channel.OpenMedia.Name.&lt;Identity&gt;" and
        /// field "DisplayName" in the current language when it is non-empty, otherwise the name set
        /// through the setter. For Identity "email" the key is "Channel.OpenMedia.Name.email".
        /// </summary>
        public override string Name
        {
            get
            {
                var elem = Tomers.WPF.Localization.LanguageDictionary.Current.TranslateFormat(string.Format("Channel.OpenMedia.Name.{0}", Identity), "DisplayName");
                if (!string.IsNullOrEmpty(elem))
                {
                    return elem;
                }
                return mediaName;
            }
            set
            {
                mediaName = value;
            }
        }

        /// <summary>
        /// Any language property change raises a Name change, since Name depends on the current
        /// dictionary.
        /// </summary>
        void Instance_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Name");
        }

        #endregion

        /// <summary>
        /// Active interaction counts arrive for all media; only events whose MediaKey is a string
        /// equal to Identity update this channel's count.
        /// </summary>
        protected override void Media_ActiveInteractionEvent(object sender, ActiveInteractionEventArgs e)
        {
            string identity = e.MediaKey as string;
            if (string.IsNullOrEmpty(identity) == false && identity == Identity)
            {
                this.MediaState.RefreshNumberActiveInteraction(e.MediaTotalActive);
            }
        }
    }
}
