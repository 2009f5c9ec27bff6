/*
 * Tracks whether the logged-in agent's screen and voice are being recorded, and sends recording
 * commands over the voice and Interaction Server protocols. On agent login, Initialize finds an
 * opened Interaction Server channel and registers a proxy client on it through the channel
 * manager. It then listens for that protocol's messages and subscribes to "screen-capture@" topics
 * for the agent's place and each of its DNs. Interaction Server user events update the IXN screen
 * state, while T-Server user events passed to HandleTUserEvents update the SIP screen state. A
 * per-interaction dictionary feeds the aggregate IsSomeVoiceRecording flag. On logoff the topics
 * are unsubscribed and the proxy client is unregistered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Channel;
using Torravan.Platform.Voice.Protocols.TServer;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Special;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.ActiveRecording.Model.Control
{
    /// <summary>
    /// Raises PropertyChanged for the two screen-state properties and IsSomeVoiceRecording so bound
    /// views can follow them. Channel work is driven by the agent login and logoff handlers hooked
    /// in the constructor.
    /// </summary>
    internal class ActiveRecordingControl : IActiveRecordingControl
    {
        #region Member data
        private readonly ILogger log;
        private readonly IAgent Agent;
        /// <summary>
        /// Voice recording state per interaction id. Passing -1 to SetVoiceRecordingState removes
        /// an entry, and GetCurrentVoiceRecordingState returns -1 for any id that is absent.
        /// </summary>
        private IDictionary<string, int> globalVoiceRecordingState;
        private IConfigurationService configurationService;
        private readonly IChannelManager channelManager;
        /// <summary>
        /// Holds the channel returned by the channel manager's Register call, not the raw channel
        /// listed by the enterprise channel service. Nothing in this class resets it to null.
        /// </summary>
        private IClientChannel IxnChannel;
        private IProtocol IxnProtocol;
        /// <summary>
        /// Makes Initialize return early once it has succeeded. It is set only when GetChannel left
        /// IxnChannel non-null, and cleared by Deinitialize and Dispose.
        /// </summary>
        private bool IsInitialized;
        /// <summary>
        /// Zero means no proxy client id has been captured yet. The first EventAck sets it, and
        /// later acks leave it unchanged.
        /// </summary>
        private int SessionProxyId;
        #endregion

        #region private data
        /// <summary>
        /// Screen state from Interaction Server "record" events, stored as an ActiveRecordingState
        /// value cast to int.
        /// </summary>
        private int recordingStateScreenIXN = (int)ActiveRecordingState.NotRecording;
        /// <summary>
        /// Screen state from T-Server "screen-capture-indication" user data, stored the same way as
        /// the IXN value.
        /// </summary>
        private int recordingStateScreenSIP = (int)ActiveRecordingState.NotRecording;
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        private readonly IUnityContainer container;
        private IInteractionManager interactionManager;
        /// <summary>
        /// The setter notifies only on a real change, so assigning the current state again raises
        /// no PropertyChanged.
        /// </summary>
        public int RecordingStateScreenIXN
        {
            get { return recordingStateScreenIXN; }
            set
            {
                if(recordingStateScreenIXN != value)
                {
                    recordingStateScreenIXN = value;
                    OnPropertyChanged("RecordingStateScreenIXN");
                }
            }
        }

        /// <summary>
        /// Same change-only notification as RecordingStateScreenIXN, for the state derived from
        /// T-Server user events.
        /// </summary>
        public int RecordingStateScreenSIP
        {
            get { return recordingStateScreenSIP; }
            set
            {
                if (recordingStateScreenSIP != value)
                {
                    recordingStateScreenSIP = value;
                    OnPropertyChanged("RecordingStateScreenSIP");
                }
            }
        }
        /// <summary>
        /// Walks every channel known to the enterprise channel service and logs the closed ones.
        /// Each opened channel whose protocol name is "InteractionServer" is registered under the
        /// ActiveRecordingScreen client name. IxnChannel is then switched to the registered
        /// channel, the message handler is attached and topics are subscribed. With several such
        /// channels, each is handled in turn and the last one stays in IxnChannel and IxnProtocol.
        /// Exceptions are logged at debug level and the loop carries on.
        /// </summary>
        public void GetChannel()
        {
            IChannelService channelService = Agent.EntrepriseService.Resolve<IChannelService>(ServiceAccessors.channelService);
            
            var list = channelService.ListChannels();
            foreach (Torravan.Enterprise.Model.Channel.IClientChannel client in list)
            {
                if(client.State== Torravan.Platform.Commons.Protocols.ChannelState.Opened) {

                    log.DebugFormat("Channel {0} with protocol {1}protocol_name({2}) found", client.Name,
                                client.Protocol.ProtocolDescription.SdkName,
                                client.Protocol.ProtocolDescription.ProtocolName);

                    if (client.Protocol.ProtocolDescription.ProtocolName == "InteractionServer")
                    {
                        try
                        {
                            IxnChannel = client;
                            // This local, resolved from the container, shadows the injected
                            // channelManager field.
                            IChannelManager channelManager = container.Resolve<IChannelManager>();
                            IxnChannel = channelManager.Register(IxnChannel.Name, Constants.ActiveRecordingScreen);

                            IxnProtocol = IxnChannel.Protocol;
                            log.Debug("OMActiveRecording: Setup UserEvent listener");
                            // OnUnsubscribtionRequestSent detaches the same method later. This
                            // works because delegates of the same target and method compare equal
                            // on removal.
                            IxnChannel.Protocol.Received += new EventHandler(EventHandlerIxnUserEvents);
                            log.Debug("OMActiveRecording: Listener is Set");
                            // The handler is attached before subscribing, so user events published
                            // on the new topics can reach EventHandlerIxnUserEvents.
                            OnRegistered();
                        }
                        catch (Exception e)
                        {
                            log.DebugFormat("ActiveRecording Initialize Exception:{0}", e.Message.ToString());
                        }

                    }
                }
                else
                {
                    log.DebugFormat("Disconnected Channel {0} with protocol {1}protocol_name({2}) found", client.Name,
                            client.Protocol.ProtocolDescription.SdkName,
                            client.Protocol.ProtocolDescription.ProtocolName);
                }
            }
        }
            

        private void OnRegistered()
        {
            log.Debug("Client registered");
            SubscribeTopics();
        }


        /// <summary>
        /// This one collection is sent in both the subscribe and the unsubscribe requests.
        /// SubscribeTopics adds to it on every call, and nothing here removes entries.
        /// </summary>
        private KeyValueCollection subscribingTopics = new KeyValueCollection();

        /// <summary>
        /// Only creates the child logger, resolves the interaction manager and hooks login and
        /// logoff. No channel is touched until the agent logs in. The debug check reads the parent
        /// logger's flag.
        /// </summary>
        public ActiveRecordingControl(IUnityContainer container, ILogger log, IAgent agent, IConfigurationService configurationService, IChannelManager channelManager)
        {
            this.container = container;
            this.log = log.CreateChildLogger(Constants.ActiveRecording);
            if (log.IsDebugEnabled)
                this.log.Debug("ActiveRecordingControl()");

            Agent = agent;
            this.configurationService = configurationService;

            interactionManager = container.Resolve<IInteractionManager>();
            globalVoiceRecordingState = new Dictionary<string, int>();
            this.channelManager = channelManager;

            Agent.LoggedIn += Agent_LoggedIn;
            Agent.LoggedOff += Agent_LoggedOff;
        }

        /// <summary>
        /// Clears the initialized flag and unhooks the agent events. It neither unsubscribes topics
        /// nor unregisters the proxy client.
        /// </summary>
        public void Dispose()
        {
            IsInitialized = false;
            if(Agent != null)
            {
                log.Debug("~ActiveRecordingModule()- Remove event handlers");
                Agent.LoggedIn -= Agent_LoggedIn;
                Agent.LoggedOff -= Agent_LoggedOff;    
            }
            else
            {
                log.Debug("~ActiveRecordingModule()- Agent is not initilized");
            }
        }
        /// <summary>
        /// Example: state 1 for "A" adds an entry, a later -1 for "A" removes it, and -1 for an
        /// unknown id changes nothing. Every call then recomputes IsSomeVoiceRecording.
        /// </summary>
        public void SetVoiceRecordingState(string interactionId, int state)
        {
            if(globalVoiceRecordingState.Keys.Contains(interactionId))
            {
                if(state == -1)
                    globalVoiceRecordingState.Remove(interactionId);
                else
                    globalVoiceRecordingState[interactionId] = state;

            }
            else if(state != -1)
            {
                globalVoiceRecordingState.Add(interactionId, state);
            }
            SetVoiceGlobalState();
            
        }
        /// <summary>
        /// Stops at the first entry equal to Recording and sets the flag true. An empty dictionary,
        /// or one holding only other states, sets it false.
        /// </summary>
        private void SetVoiceGlobalState()
        {
            foreach (string key in globalVoiceRecordingState.Keys)
            {
                if (globalVoiceRecordingState[key] == (int)ActiveRecordingState.Recording)
                {
                    IsSomeVoiceRecording = true;
                    return;
                }
            }
            IsSomeVoiceRecording = false;
        }

        private void Agent_LoggedIn(object sender, EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// Unsubscribes first, while the protocol may still be opened, then Deinitialize
        /// unregisters the proxy client. Both steps can end in Unregister for the same channel.
        /// </summary>
        private void Agent_LoggedOff(object sender, EventArgs e)
        {
            log.Debug("ActiveRecordingModule. Agent_LoggedOff event fired");
            UnsubscribeTopics();
            Deinitialize();
        }

        private void Place_Unloaded(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Same entry point as login. Initialize returns early if it has already succeeded.
        /// </summary>
        private void Place_Loaded(object sender, EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// Returns early unless screen control or monitoring is enabled, the control is not yet
        /// initialized, and Interaction Server use is allowed. IsInitialized is set only if a
        /// channel was found, so a later call retries GetChannel.
        /// </summary>
        public void Initialize()
        {
            if (!ActiveRecordingOptions.Default.ActiveRecordingScreenCanControl &&
                !ActiveRecordingOptions.Default.ActiveRecordingScreenCanMonitor)
                return;

            if (IsInitialized)
                return;       

            if (!ActiveRecordingOptions.Default.CanUseInteractionServer)
                return;

            log.Debug("OMActiveRecording: Initialize()");
            GetChannel();
            if (IxnChannel != null)
            {
                log.DebugFormat("OMActiveRecording: ActiveRecordingControl() will use channel {0} ", IxnChannel.Name);
                IsInitialized = true;
            }
        }

        /// <summary>
        /// Unregisters the proxy client only while the channel is still opened. IxnChannel itself
        /// is kept.
        /// </summary>
        private void Deinitialize()
        {
            log.Debug("OMActiveRecording: Deinitialize()");
            IsInitialized = false;
            if (IxnChannel != null && IxnChannel.State == ChannelState.Opened)
            {
                IChannelManager channelManager = container.Resolve<IChannelManager>();
                if (channelManager != null)
                {
                    log.Debug("OMActiveRecording: Close ProxyChannel \"AciveRecordingScreen\"");
                    channelManager.Unregister(IxnChannel.Name, Constants.ActiveRecordingScreen);

                }
            }
        }

        /// <summary>
        /// Builds topics of the form "screen-capture@&lt;name&gt;" with value "Y": one for the
        /// place name plus one per DN number. Example: place P1 with DNs 1001 and 1002 yields three
        /// topics. The subscription is sent asynchronously. If the channel is not opened, this only
        /// logs and does not retry. It needs Agent.Place and its ConfPlace to be set.
        /// </summary>
        private void SubscribeTopics()
        {
            if (IxnChannel.State == ChannelState.Opened)
            {

                RequestSubscribe request = RequestSubscribe.Create();
                subscribingTopics.Add("screen-capture@" + Agent.Place.ConfPlace.Name, "Y");

                foreach (CfgDN dn in Agent.Place.ConfPlace.DNs)
                {
                    subscribingTopics.Add("screen-capture@" + dn.Number, "Y");
                }


                request.PsTopicList = subscribingTopics;

                log.DebugFormat("OMActiveRecording: Subscribe for topics:\n{0}", request.ToString());
                try
                {
                    IxnProtocol.BeginRequest(request, OnSubscribtionRequestSent, this);
                }
                catch (Exception e)
                {
                    log.DebugFormat("ActiveRecording SubscribeTopics Exception:{0}", e.Message.ToString());
                }
            }
            else
                log.Debug("connection is opening, waiting ... ");
        }


        /// <summary>
        /// When the protocol is missing or not opened, the callback is invoked directly with null.
        /// That way the handler is still detached and the client unregistered; the callback never
        /// reads its argument.
        /// </summary>
        private void UnsubscribeTopics()
        {
            if (IxnProtocol != null && IxnProtocol.State == ChannelState.Opened)
            {
                RequestUnsubscribe request = RequestUnsubscribe.Create();

                request.PsTopicList = subscribingTopics;
                log.DebugFormat("ActiveRecording: UnSubscribe for topics:\n{0}", request.ToString());

                try
                {
                    IxnProtocol.BeginRequest(request, OnUnsubscribtionRequestSent, this);
                }
                catch (Exception e)
                {
                    log.DebugFormat("ActiveRecording UnsubscribeTopics Exception:{0}", e.Message.ToString());
                }
            } 
            else 
                 OnUnsubscribtionRequestSent(null);
        }

        /// <summary>
        /// Reads IsCompleted and does nothing else with it.
        /// </summary>
        private void OnSubscribtionRequestSent(IAsyncResult asyncResult)
        {
            bool isComplete = asyncResult.IsCompleted;
        }

        /// <summary>
        /// Runs either as the unsubscribe completion or directly from UnsubscribeTopics. It
        /// detaches the message handler from IxnChannel's protocol and unregisters the proxy
        /// client.
        /// </summary>
        private void OnUnsubscribtionRequestSent(IAsyncResult asyncResult)
        {
            log.Debug("OMActiveRecording Unsubscribed topics Unlinking UserEventHandler");
            if (IxnChannel != null)
            {
                IxnChannel.Protocol.Received -= new EventHandler(EventHandlerIxnUserEvents);
                IChannelManager channelManager = container.Resolve<IChannelManager>();

                log.DebugFormat("OMActiveRecording Remove Client \"ActiveRecordingScreen\" from Channel \"{0}\"", IxnChannel.Name);
                channelManager.Unregister(IxnChannel.Name, Constants.ActiveRecordingScreen);
            }
        }

        /// <summary>
        /// Maps the user data key "screen-capture-indication", compared in lower case: enabled
        /// gives Recording, disabled gives NotRecording, paused gives Paused. Any other value
        /// leaves the SIP state unchanged. Notification comes from the property setter.
        /// </summary>
        public void HandleTUserEvents(Torravan.Platform.Voice.Protocols.TServer.Events.EventUserEvent eue)
        {
            if (eue != null)
            {
                KeyValueCollection data = eue.UserData;
                if (data != null)
                {
                    if (data.ContainsKey("screen-capture-indication"))
                    {
                        string value = data.GetAsString("screen-capture-indication").ToLowerInvariant();
                        switch (value)
                        {
                            case "enabled":
                                RecordingStateScreenSIP = (int)ActiveRecordingState.Recording;
                                break;
                            case "disabled":
                                RecordingStateScreenSIP = (int)ActiveRecordingState.NotRecording;
                                break;
                            case "paused":
                                RecordingStateScreenSIP = (int)ActiveRecordingState.Paused;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles every message on the registered Interaction Server protocol. An EventUserEvent
        /// whose content has "record" set to true, false or paused updates the IXN state. An
        /// EventAck supplies the proxy client id once. Any other message is only logged by name.
        /// </summary>
        private void EventHandlerIxnUserEvents(object sender, EventArgs e)
        {
            MessageEventArgs mea = e as MessageEventArgs;
            if (mea != null && mea.Message != null)
            {

                if (mea.Message.Id == EventUserEvent.MessageId)
                {
                    EventUserEvent msg = mea.Message as EventUserEvent;
                    if (msg != null)
                    {
                        log.DebugFormat("HandlingUserEvent:\n{0} via proxy:{1}", msg.ToString(), msg.ProxyClientId.ToString());
                        string eventType = msg.PsTopic;
                        KeyValueCollection data = msg.PsEventContent;
                        // State before the switch, compared afterwards to raise a change
                        // notification whenever the "record" value moved it.
                        int prevState = RecordingStateScreenIXN;
                        if (data != null)
                        {
                            if (data.ContainsKey("record"))
                            {
                                string value = data.GetAsString("record").ToLowerInvariant();
                                switch (value)
                                {
                                    case "true":
                                        RecordingStateScreenIXN = (int)ActiveRecordingState.Recording;
                                        break;
                                    case "false":
                                        RecordingStateScreenIXN = (int)ActiveRecordingState.NotRecording;
                                        break;
                                    case "paused":
                                        RecordingStateScreenIXN = (int)ActiveRecordingState.Paused;
                                        break;
                                    default:
                                        break;
                                }
                            }

                            if (RecordingStateScreenIXN != prevState)
                                OnPropertyChanged("RecordingStateScreenIXN");
                        }
                    }
                }
                else if (mea.Message.Id == EventAck.MessageId)
                {
                    EventAck msg = mea.Message as EventAck;
                    // Only the first ack fills SessionProxyId, because the check requires it to
                    // still be zero.
                    if (msg != null && SessionProxyId == 0)
                    {
                        SessionProxyId = msg.ProxyClientId;
                        log.DebugFormat("OMActiveRecording: EVENTAck received new Session ProxyId set to {0}", SessionProxyId);
                    }

                }
                else
                {
                    log.Debug("IxnServer Event :" + mea.Message.Name);
                }

            }

        }

        /// <summary>
        /// The string passed must match a property name for bindings to pick up the change.
        /// </summary>
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Returns the stored state for the id, or -1 when the id has no entry.
        /// </summary>
        public int GetCurrentVoiceRecordingState(string interactionID)
        {
            if(globalVoiceRecordingState.Keys.Contains(interactionID))
                return globalVoiceRecordingState[interactionID];

            return -1;
        }
        /// <summary>
        /// The SIP state wins unless it is NotRecording. Example: SIP Paused with IXN Recording
        /// returns Paused, while SIP NotRecording with IXN Recording returns Recording.
        /// </summary>
        public int GetCurrentScreenRecordingState()
        {
            return (RecordingStateScreenSIP == (int)ActiveRecordingState.NotRecording) ? RecordingStateScreenIXN : RecordingStateScreenSIP;
        }

        #region Backing Values
        private bool isSomeVoiceRecording;

        public bool IsSomeVoiceRecording
        {
            get { return isSomeVoiceRecording; }
            set
            {
                if(value != isSomeVoiceRecording)
                {
                    isSomeVoiceRecording = value;
                    OnPropertyChanged("IsSomeVoiceRecording");
                }
            }
        }


        #endregion

    
        #region Keep ActiveRecording connection if it is only Controlling
        /// <summary>
        /// Returns early for non-SIP media. Otherwise it builds a user event carrying the call's
        /// connection id, the first device's DN and user data "screen-capture" set to cmd. It
        /// distributes this through the interaction's active channel, with cmd as async state for
        /// the completion log. Exceptions are logged with the interaction ids.
        /// </summary>
        public void SendRequestUserEventForScreenRecording(IInteractionVoice iv, string cmd)
        {
            if (!iv.Media.IsSIPMedia)
                return;

            IMediaVoice mediaVoice = iv.Media as IMediaVoice;                
            log.DebugFormat("Screen Capturing {0} command is sending", cmd);

            try
            {
                CommonProperties udata = CommonProperties.Create();
                udata.ConnID = new ConnectionId(iv.TConnectionId);
                udata.ThisDN = iv.Device[0].Name;
                udata.UserEvent = Torravan.Platform.Voice.Protocols.TServer.Events.EventUserEvent.MessageId;
                udata.UserData = new KeyValueCollection();
                udata.UserData.Add("screen-capture", cmd);
      
                // mediaVoice is null when the media is not an IMediaVoice, and then nothing is
                // attached. Otherwise the agent login id goes under the configured outbound key
                // for a Target party and under the inbound key for a Connected party. Each key is
                // added at most once, however many parties match.
                if (ActiveRecordingOptions.Default.ActiveRecordingAttachExternalData && mediaVoice != null)
                {
                    foreach (Party party in iv.Parties)
                    {
                        if (party.PartyInfoType == PartyInfoType.Target &&
                            !udata.UserData.ContainsKey(ActiveRecordingOptions.Default.ActiveRecordingAttachToOutbound))
                        {
                            udata.UserData.Add(ActiveRecordingOptions.Default.ActiveRecordingAttachToOutbound,
                                                mediaVoice.LoginId);
                        }
                        else if (party.PartyInfoType == PartyInfoType.Connected &&
                            !udata.UserData.ContainsKey(ActiveRecordingOptions.Default.ActiveRecordingAttachToInbound))
                        {
                            udata.UserData.Add(ActiveRecordingOptions.Default.ActiveRecordingAttachToInbound,
                                                mediaVoice.LoginId);
                        }
                    }
                }

            RequestDistributeUserEvent request = RequestDistributeUserEvent.Create(iv.Device[0].Name, udata);
                log.DebugFormat("RequestDistributeUserEvent created:\n{0}", request.ToString());
                iv.EntrepriseInteractionCurrent.ActiveChannel.Protocol.BeginRequest(request, OnSCCommandCompleted, cmd);
            }
            catch (Exception e)
            {
                log.Error("ScreenRecordingCallCommand " + cmd.ToString() + ", Exception [" + iv.InteractionId + "/" + (iv.EntrepriseInteractionCurrent == null ? "" : iv.EntrepriseInteractionCurrent.Id) + "]", e);
            }
        }

        /// <summary>
        /// AsyncState is the cmd string that SendRequestUserEventForScreenRecording passed to
        /// BeginRequest.
        /// </summary>
        private void OnSCCommandCompleted(IAsyncResult asyncResult)
        {
            string request = (string)asyncResult.AsyncState;
            bool isComplete = asyncResult.IsCompleted;
            log.DebugFormat("Request Screen Capture-{0} is {1}", request, isComplete ? "Completed" : "Not Completed");
        }
        #endregion

        #region Keep ActiveRecording connection if it is only Controlling
        /// <summary>
        /// Non-SIP media sends a RequestNetworkPrivateService with a HomeLocation set; SIP media
        /// sends a RequestPrivateService. Both carry the connection id, the first device's DN and
        /// PrivateMsgID as the cmd enum value. Both add a "dest" extension only when the configured
        /// recorder URI is not empty.
        /// </summary>
        public void SendRequestPrivateServiceForVoiceRecording(IInteractionVoice iv, SIPActiveRecord cmd)
        {
            string dest = ActiveRecordingOptions.Default.ActiveVoiceRecordingRecorderURI;
            try
            {
                if (!iv.Media.IsSIPMedia)
                {
                    RequestNetworkPrivateService request = RequestNetworkPrivateService.Create();
                    request.ConnID = new ConnectionId(iv.TConnectionId);
                    request.ThisDN = iv.Device[0].Name;
                    request.HomeLocation = "ToBeChanged@SomeSipSwitch";
                    if (dest != "")
                    {
                        request.Extensions = new KeyValueCollection();
                        request.Extensions.Add("dest", dest);
                    }
                    request.PrivateMsgID = (int)cmd;
                    iv.EntrepriseInteractionCurrent.ActiveChannel.Protocol.BeginRequest(request, OnCommandCompleted, cmd);
                }
                else
                {
					RequestPrivateService request = RequestPrivateService.Create();
                    request.ConnID = new ConnectionId(iv.TConnectionId);
                    request.ThisDN = iv.Device[0].Name;
                    if (dest != "")
                    {
                        request.Extensions = new KeyValueCollection();
                        request.Extensions.Add("dest", dest);
                    }
                    request.PrivateMsgID = (int)cmd;
                    iv.EntrepriseInteractionCurrent.ActiveChannel.Protocol.BeginRequest(request, OnCommandCompleted, cmd);
                }
            }
            catch (Exception e)
            {
                log.Error("RecordCallCommand " + cmd + ", Exception [" + iv.InteractionId + "/" + (iv.EntrepriseInteractionCurrent == null ? "" : iv.EntrepriseInteractionCurrent.Id) + "]", e);
            }
        }

        private void OnCommandCompleted(IAsyncResult asyncResult)
        {
            // Casts the async state back to the SIPActiveRecord passed to BeginRequest, for
            // logging.
            SIPActiveRecord request = (SIPActiveRecord)asyncResult.AsyncState;
            bool isComplete = asyncResult.IsCompleted;
            log.DebugFormat("Request Voice Recording-{0} is {1}", request, isComplete ? "Completed" : "Not Completed");
        }
        #endregion

        #region Keep ActiveRecording connection if it is only Controlling
        /// <summary>
        /// The loop leaves dn at the last DN of the place, so the topic is "screen-capture@" plus
        /// that DN's number. A place with no DNs sends nothing. The request goes through
        /// IxnProtocol, which GetChannel must have set. Failures are logged at info level.
        /// </summary>
        public void SendOMRequestUserEventForScreenRecording(IInteractionOpenMedia iom, string cmd)
        {
            try
            {
                CfgDN dn = null;

                foreach (CfgDN tmp in Agent.Place.ConfPlace.DNs)
                {
                    dn = tmp;
                }

                if (dn != null)
                {
                    string PsTopic = "screen-capture@" + dn.Number;

                    RequestPublish request = RequestPublish.Create();
                    request.PsTopic = PsTopic;
                    request.PsEventContent = new KeyValueCollection();
                    request.PsEventContent.Add("screen-capture", cmd);

                    log.Info("RequestSendEvent created:\n" + request.ToString());

                    IxnProtocol.BeginRequest(request, OnRequestSent, this);
                }
            }
            catch (Exception e)
            {
                log.Info("RecordOMScreen request " + cmd.ToString() + ", Exception:" + e);
            }
        }

        /// <summary>
        /// Logs only, whatever the outcome of the request.
        /// </summary>
        private void OnRequestSent(IAsyncResult res)
        {
            log.Info("Request Sent to Ixn Server");
        }
        #endregion

        #region Keep ActiveRecording connection if it is only Controlling
        /// <summary>
        /// Returns early unless the media is an IMediaVoice. It wraps an EventNetworkPrivateInfo
        /// with the connection id, DN and PrivateMsgID in a RequestSendEvent. The request goes out
        /// with Send rather than BeginRequest, so no completion callback runs.
        /// </summary>
        public void SendExplicitEventNetworkPrivateInfo(IInteractionVoice iv, SIPActiveRecord cmd)
        {
            if (!(iv.Media is IMediaVoice))
                return;

            IMediaVoice mediaVoice = iv.Media as IMediaVoice;
            log.DebugFormat("Explicit NetworkPrivateMessage  {0} command is sending", cmd);

            try
            {

                CommonProperties ep = CommonProperties.Create();
                ep.ConnID = new ConnectionId(iv.TConnectionId);
                ep.UserEvent = Torravan.Platform.Voice.Protocols.TServer.Events.EventNetworkPrivateInfo.MessageId;
                ep.ThisDN = iv.Device[0].Name;
                ep.PrivateMsgID = (int)cmd;

                RequestSendEvent request = RequestSendEvent.Create();
                request.UserEvent = ep;
                request.ReferenceID = -2;

                log.DebugFormat("RequestSendEvent(EventNetworkPrivateInfo) created:\n{0}", request.ToString());
                iv.EntrepriseInteractionCurrent.ActiveChannel.Protocol.Send(request);
            }
            catch (Exception e)
            {
                log.Error("EventNetworkPrivateInfof msgID" + cmd + ", Exception [" + iv.InteractionId + "/" + (iv.EntrepriseInteractionCurrent == null ? "" : iv.EntrepriseInteractionCurrent.Id) + "]", e);
            }
        }

        #endregion

    }
}
