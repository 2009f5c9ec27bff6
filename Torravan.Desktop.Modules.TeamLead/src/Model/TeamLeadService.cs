/*
 * Coordinates a team lead's supervision of other agents over voice and chat. Voice monitoring goes
 * through the supervisor service with attached mode, scope and location keys, and later mode
 * switches reuse the voice service's mute calls on the monitored interaction. Chat monitoring
 * registers the client as a supervisor on the interaction server and starts place reporting for
 * each supervised agent. It then intrudes into chats that the monitored-interaction events
 * announce. State shared between the public calls and the event handlers lives in dictionaries
 * keyed by employee id and by place id. Initialize must be called to subscribe to agent events,
 * whose handlers restore supervisor registration, place reporting and auto-started voice
 * monitoring when a server's media comes back.
 */
using System;
using System.Threading;
using System.ComponentModel;
using Torravan.Platform.Commons.Logging;
using System.Collections.Generic;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Protocols;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Desktop.Infrastructure.Commands;


namespace Torravan.Desktop.Modules.TeamLead.Model
{
    public class TeamLeadService : ITeamLeadService
    {
        #region AttachedPropertyString

        /// <summary>
        /// Keys of the attached data sent with voice monitoring requests. The mode and scope keys
        /// go with StartMonitoring and with the barge-in and coach switches, while the location key
        /// is added only when the target lies on another switch.
        /// </summary>
        private const string MONITOR_MODE = "MonitorMode", MONITOR_SCOPE = "MonitorScope", LOCATION = "Location";
        /// <summary>
        /// Scope values for MONITOR_SCOPE. SwitchToBargeIn sends the call scope and SwitchToCoach
        /// sends the agent scope, whatever scope monitoring was started with.
        /// </summary>
        private const string AGENT = "agent", CALL = "call";
        /// <summary>
        /// Mode values for MONITOR_MODE, chosen in StartMonitoring from SupervisionVisibility:
        /// BargeIn maps to connect, Coach maps to coach, and any other value maps to mute.
        /// </summary>
        private const string COACH = "coach", CONNECT = "connect", MUTE = "mute";
        /// <summary>
        /// Media capacity name used both to find the supervisor's chat media and to recognise chat
        /// events by their media type.
        /// </summary>
        private const string CHAT = "chat";

        #endregion

        private readonly Torravan.Platform.Commons.Logging.ILogger log;

        private readonly Desktop.Modules.Core.Model.Agents.IAgent agent;
        /// <summary>
        /// Several services are resolved from this container each time they are needed rather than
        /// injected: the team lead config, the multimedia agent, the stat server, the command
        /// manager and the service provider.
        /// </summary>
        private readonly Microsoft.Practices.Unity.IUnityContainer container;
        private readonly Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator;
        private readonly Torravan.Desktop.Modules.Core.SDK.Configurations.IConfigurationService configurationService;

        /// <summary>
        /// Set to true only after RegisterClientAsSupervisor succeeds. It is cleared on a place
        /// change, and also just before a re-registration once the chat media returns, so later
        /// checks of the flag know that registration is needed.
        /// </summary>
        private bool isRegisteredAsSupervisorOnIxnServer = false;
        /// <summary>
        /// The chat media on which the last successful supervisor registration was made. It is
        /// dropped when the agent's place changes.
        /// </summary>
        private Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia registeredMediaOpenMedia = null;

        /// <summary>
        /// Becomes true once a TServer application is found for the voice media, which stops
        /// IsSIPServerIntrusionEnabled from reading options again. As long as no voice media or
        /// TServer is found, every read of the property retries.
        /// </summary>
        private bool isSIPServerOptionsRead = false;

        /// <summary>
        /// Voice media of the last StartMonitoring call, kept even when that request failed. A
        /// non-null value is what makes capacity changes check the voice side, and
        /// RestartVoiceMonitoring restarts monitoring on this media.
        /// </summary>
        private Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice teamLeadMediaVoice = null;

        /// <summary>
        /// Down flags are raised when the held media reports OutOfService. They are lowered once
        /// the same media object is available again, and that is the moment recovery is triggered.
        /// </summary>
        private bool isSIPServerDown = false;
        private bool isIxnServerDown = false;
        /// <summary>
        /// Set by the LoggedIn handler and not reset anywhere in this class. Media lookups in the
        /// capacity handler run only once it is true.
        /// </summary>
        private bool agentLoggedIn = false;

        /// <summary>
        /// Separate lock objects, so the interaction handler and the info handler each serialise
        /// only with later calls of themselves. They do not serialise with each other or with the
        /// public methods.
        /// </summary>
        private object esdkMonitoredInteractionEventSyncObject = new Object();
        private object esdkMonitoredInfoEventSyncObject = new Object();

        /// <summary>
        /// Maps an employee id to the visibility chosen in chat StartMonitoring. An entry means new
        /// chats at that agent's place are intruded automatically with that visibility.
        /// </summary>
        private IDictionary<string, SupervisionVisibility> startedMonitoredChat = new Dictionary<string, SupervisionVisibility>();

        /// <summary>
        /// Maps a place id to the chats seen at that place, keyed by interaction id. It is filled
        /// by the interaction events, emptied when reporting restarts, and the place entry is
        /// removed by info event 138.
        /// </summary>
        private IDictionary<string, Dictionary<string, Torravan.Enterprise.Model.Interaction.IMonitoredInteraction>> activeChatInteractions = new Dictionary<string, Dictionary<string, Torravan.Enterprise.Model.Interaction.IMonitoredInteraction>>();
        /// <summary>
        /// Interaction ids this supervisor has intruded into, or is intruding into.
        /// GetActiveInteractionsForAgent hides them from its result.
        /// </summary>
        private List<string> intrudedInteractions = new List<string>();

        /// <summary>
        /// Maps the employee id of each supervised agent to the place found for them when reporting
        /// started. The values are the places reported again after the interaction server comes
        /// back, and the interaction handler maps a place back to its key.
        /// </summary>
        private IDictionary<string, string> placesForAgents = new Dictionary<string, string>();

        /// <summary>
        /// Chat and voice media currently used by the supervisor. Both are looked up lazily and
        /// refreshed by the capacity and login handlers.
        /// </summary>
        private Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia chatMedia = null;
        private Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice voiceMedia = null;


        /// <summary>
        /// Only stores the dependencies and creates a child logger. No event subscription happens
        /// until Initialize is called.
        /// </summary>
        public TeamLeadService(Microsoft.Practices.Unity.IUnityContainer container, ILogger logger,
                                Desktop.Modules.Core.Model.Agents.IAgent agent,
                                Microsoft.Practices.Composite.Events.IEventAggregator eventAggregator,
                                Torravan.Desktop.Modules.Core.SDK.Configurations.IConfigurationService configurationService)
        {
            this.agent = agent;
            this.container = container;
            this.eventAggregator = eventAggregator;
            this.configurationService = configurationService;

            log = logger.CreateChildLogger("TeamLeadService");
            log.Debug("TeamLeadService()");

            isRegisteredAsSupervisorOnIxnServer = false;
        }

        /// <summary>
        /// Recovers supervision after any media changes capacity, first for voice and then for
        /// chat. Voice example, after monitoring was started: the SIP media goes OutOfService,
        /// GetVoiceMedia then skips it and returns null, so only the down flag is set. On a later
        /// event the same media object comes back in service, the flag is still set and the objects
        /// match, so the flag is cleared and auto-monitoring restarts. Exceptions are logged and
        /// not rethrown.
        /// </summary>
        private void agent_MediaCapacityChangedEvent(object sender, EventArgs e)
        {
            log.Debug("agent_MediaCapacityChangedEvent Begin");

            try
            {
                // Check if SIP Server is still Down !
                if (teamLeadMediaVoice != null)
                {
                    // Before login voiceMedia is left as it is, so the comparison below uses
                    // whatever voice media was found earlier.
                    if (agentLoggedIn == true)
                    {
                        // Check if another voice media is available (in the agent place) after losing the previous one
                        voiceMedia = GetVoiceMedia();
                    }

                    // A media without a MediaState never raises the down flag.
                    if (teamLeadMediaVoice != null && teamLeadMediaVoice.MediaState != null && teamLeadMediaVoice.MediaState.State == Desktop.Modules.Core.Model.Agents.Status.OutOfService)
                    {
                        isSIPServerDown = true;
                    }

                    // The comparison is by object identity, so a different voice media appearing
                    // in the place does not restart monitoring. In that case the down flag stays
                    // set until the original media returns.
                    if (isSIPServerDown && voiceMedia != null && voiceMedia == teamLeadMediaVoice) // Restart monitoring only on the same media
                    {
                        isSIPServerDown = false;
                        RestartVoiceMonitoring();
                    }
                }

                // Chat recovery runs only after login, and it runs even when voice monitoring was
                // never started.
                if (agentLoggedIn == true)
                {
                    // Check if IXn Server is still Down !
                    OpenMedia.Model.Agents.IMediaOpenMedia mediaOpenMedia = GetChatMedia();

                    // The state is checked on the chat media already held, not on the one just
                    // looked up, so a media that has dropped out of the available list can still
                    // be marked down.
                    if (chatMedia != null && chatMedia.MediaState != null && chatMedia.MediaState.State == Desktop.Modules.Core.Model.Agents.Status.OutOfService)
                    {
                        isIxnServerDown = true;
                    }

                    // Recovery also runs the first time any chat media is found while chatMedia is
                    // still null, and that media is adopted. A different chat media appearing
                    // while one is already held is ignored.
                    if (mediaOpenMedia != null &&
                        ((chatMedia == mediaOpenMedia && isIxnServerDown == true) || chatMedia == null)) // It's the same media which has changed status or we didn't find any mediaOpenMedia before !
                    {
                        chatMedia = mediaOpenMedia;

                        isIxnServerDown = false;

                        // Re-registration and re-reporting happen only when the agent has
                        // supervised agents configured.
                        if (agent.MonitoredAgents != null && agent.MonitoredAgents.Count > 0)
                        {
                            // Cleared first, so after the call below the flag reflects only that
                            // call's outcome.
                            isRegisteredAsSupervisorOnIxnServer = false;

                            // First Register back the client as a supervisor
                            RegisterAsSupervisorOnIxnServer(chatMedia);

                            // Then restart all reporting
                            if (placesForAgents != null)
                            {
                                // Only places already stored are reported again. Agents whose
                                // place was never found are picked up later by
                                // IsItPossibleToMonitor or by chat StartMonitoring.
                                foreach (String pl in placesForAgents.Values)
                                {
                                    RestartReportingOnIxnServer(chatMedia, pl);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in agent_MediaCapacityChangedEvent(). Exception is " + ex.ToString());
            }
            log.Debug("agent_MediaCapacityChangedEvent End");
        }

        /// <summary>
        /// Restarts voice monitoring on the remembered media for each configured object marked
        /// auto-monitor with voice and a non-empty DN. Every restart uses All mode and the scope
        /// from the default options. A failed StartMonitoring only returns false and is not
        /// retried, while an exception stops the loop and is logged.
        /// </summary>
        private void RestartVoiceMonitoring()
        {
            try
            {
                Model.Core.ITeamLeadConfig teamLeadConfig = container.Resolve<Model.Core.ITeamLeadConfig>("TeamLeadConfig");
                
                if (teamLeadConfig != null)
                {
                    System.Collections.ObjectModel.ObservableCollection<Model.Core.ITeamLeadObject> objectsToMonitor = teamLeadConfig.GetListObjectMonitored();
                    foreach (Model.Core.ITeamLeadObject teamLeadObject in objectsToMonitor)
                    {
                        if (teamLeadObject.IsAutoMonitor && teamLeadObject.IsMonitoredVoice && !String.IsNullOrEmpty(teamLeadObject.MonitoredVoiceDN))
                        {
                            // Visibility comes from each object's MonitoringStartMode. The
                            // location is the object's DN location, which StartMonitoring drops
                            // when it matches the media's switch.
                            StartMonitoring(teamLeadMediaVoice, teamLeadObject.MonitoredVoiceDN, teamLeadObject.LocationMonitoredDN,
                                            SupervisionMode.All, teamLeadObject.MonitoringStartMode, TeamLeadOptions.Default.TeamLeadMonitoringScope);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exception in RestartVoiceMonitoring().", ex);
            }
        }

        /// <summary>
        /// Must run before any supervision event can be handled, since it subscribes to the agent's
        /// property changes, capacity changes and login. Each call adds another subscription for
        /// every handler.
        /// </summary>
        public void Initialize()
        {
            agent.PropertyChanged += new PropertyChangedEventHandler(agent_PropertyChanged);
            agent.MediaCapacityChangedEvent += new EventHandler(agent_MediaCapacityChangedEvent);
            agent.LoggedIn += new EventHandler(agent_LoggedIn);
        }

        /// <summary>
        /// On login, finds the chat media when none is held and the agent has a place, then
        /// registers as supervisor when there are supervised agents and no registration yet. A chat
        /// media already held skips the whole chat branch, registration included. The voice media
        /// is looked up when none is held.
        /// </summary>
        void agent_LoggedIn(object sender, EventArgs e)
        {
            agentLoggedIn = true;

            if (chatMedia == null)
            {
                if (agent.Place != null)
                {
                    chatMedia = GetChatMedia();
                    if (chatMedia != null && agent.MonitoredAgents != null && agent.MonitoredAgents.Count > 0 &&
                        isRegisteredAsSupervisorOnIxnServer == false)
                    {
                        RegisterAsSupervisorOnIxnServer(chatMedia);
                    }
                }
            }

            if (voiceMedia == null)
            {
                voiceMedia = GetVoiceMedia();
            }
        }


        void agent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A place change invalidates the supervisor registration, which was made with the old
            // place device, and clears the team lead's monitored-object list. No request goes to
            // the server here.
            if ("Place" == e.PropertyName)
            {
                if (registeredMediaOpenMedia != null)
                {
                    registeredMediaOpenMedia = null;
                }

                isRegisteredAsSupervisorOnIxnServer = false;

                Model.Core.ITeamLeadConfig teamLeadConfig = container.Resolve<Model.Core.ITeamLeadConfig>("TeamLeadConfig");

                teamLeadConfig.ClearListObjectMonitored();
            }
        }


        public void Release()
        {

        }

        /// <summary>
        /// Returns the first media in the place's list that has type MediaVoice and voice capacity,
        /// implements the voice media interface, is SIP or Cisco CallManager media, and is neither
        /// out of service nor logged off; otherwise it returns null. The agent here is resolved
        /// from the container rather than taken from the injected field, and its Place must be set.
        /// </summary>
        private Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice GetVoiceMedia()
        {
            IList<Torravan.Desktop.Modules.Core.Model.Agents.IMedia> result = container.Resolve<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>().Place.ListOfMedia;
            foreach (Torravan.Desktop.Modules.Core.Model.Agents.IMedia med in result)
            {
                if ("MediaVoice" == med.Type && med.IsMediaCapacity("voice"))
                {
                    Voice.Model.Agents.IMediaVoice mediaVoice = med as Voice.Model.Agents.IMediaVoice;
                    if (mediaVoice != null)
                    {
                        if (mediaVoice.IsSIPMedia || mediaVoice.IsCiscoCallManagerMedia)
                        {
                            // At least check that media is not out of service or logoff !
                            if (!med.IsOutOfService && !med.IsLogOff)
                            {
                                return med as Voice.Model.Agents.IMediaVoice;
                            }
                        }
                        
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads intrusion-enabled from the TServer section of the options of the voice media's
        /// TServer application. The result defaults to true and becomes false only for the text
        /// false, with case and surrounding spaces ignored: " FALSE " gives false, while "no" or a
        /// missing key gives true. A non-string value throws on the cast, is logged, and leaves the
        /// value true.
        /// </summary>
        private void ReadSIPServerIntrusionValue()
        {
            isSIPServerIntrusionEnabled = true;

            try
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("ReadSIPServerIntrusionValue");
                }

                // First Get a Voice Media
                if (voiceMedia == null)
                {
                    // A voice media already held is reused, so the options come from that media's
                    // switch even if the media is now out of service.
                    voiceMedia = GetVoiceMedia();
                }

                // Read Options from SIP Server if we have a media Voice 
                if (voiceMedia != null)
                {
                    Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgApplication tserv = null;

                    // The switch's TServer is preferred. The media's own TServer is used only when
                    // the switch or its TServer is missing.
                    if (voiceMedia.Switch != null && voiceMedia.Switch.TServer != null)
                    {
                        tserv = voiceMedia.Switch.TServer;
                    }
                    else
                    {
                        tserv = voiceMedia.TServer; // Directly on place
                    }

                    if (tserv != null)
                    {
                        // Marked as read as soon as an application is found, even if its options
                        // lack the key, so a missing option is not looked up again.
                        isSIPServerOptionsRead = true;

                        Torravan.Platform.Commons.Collections.KeyValueCollection sipServerOptions = tserv.Options;

                        if (sipServerOptions != null && sipServerOptions.ContainsKey("TServer"))
                        {
                            Torravan.Platform.Commons.Collections.KeyValueCollection tServerOptions = sipServerOptions["TServer"] as Torravan.Platform.Commons.Collections.KeyValueCollection;
                            if (tServerOptions != null && tServerOptions.ContainsKey("intrusion-enabled"))
                            {
                                object result = tServerOptions["intrusion-enabled"];

                                // Here we have normally the value
                                string intrusionEnabled = (string)result;
                                if (intrusionEnabled != null && intrusionEnabled.Trim().ToLower() == "false")
                                {
                                    isSIPServerIntrusionEnabled = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("ReadSIPServerIntrusionValue - Exception", ex);
            }

            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Sip Server Intrusion enabled? : {0}", isSIPServerIntrusionEnabled);
            }
        }

        #region ITeamLeadService Members
        private bool isSIPServerIntrusionEnabled = false;
        /// <summary>
        /// Reads the option on first access, and again after any read that found no TServer. Later
        /// reads return the cached value.
        /// </summary>
        public bool IsSIPServerIntrusionEnabled
        {
            get
            {
                if (!isSIPServerOptionsRead)
                {
                    ReadSIPServerIntrusionValue();
                }

                return isSIPServerIntrusionEnabled;
            }
        }

        /// <summary>
        /// Returns the agent's own list object, not a copy.
        /// </summary>
        public List<String> ConfiguredMonitoredAgents
        {
            get
            {
                return agent.MonitoredAgents;
            }
        }

        /// <summary>
        /// Returns true when the employee id is among the agent's configured supervised agents. As
        /// a side effect, for an agent whose place is not yet stored, it fetches the chat media if
        /// needed and registers as supervisor if not yet registered. When the canMonitorCurrentChat
        /// task is granted, it also starts place reporting. The result does not depend on whether
        /// those steps succeed.
        /// </summary>
        public bool IsItPossibleToMonitor(string agentEmployeeId)
        {
            if (agent.MonitoredAgents == null || agent.MonitoredAgents.Count == 0)
                return false;

            if (String.IsNullOrEmpty(agentEmployeeId))
                return false;

            if (agent.MonitoredAgents.Contains(agentEmployeeId))
            {
                // Here we assume that even if we are not able to retrieve the media Open Media on startup
                // since the place is down, it's because as soon as the Ixn Server / OpenMedia comes up, we
                // will be able to proceed !

                if (!placesForAgents.ContainsKey(agentEmployeeId))
                {
                    if (chatMedia == null)
                    {
                        chatMedia = GetChatMedia();
                    }
                    if (chatMedia != null)
                    {
                        if (isRegisteredAsSupervisorOnIxnServer == false)
                        {
                            RegisterAsSupervisorOnIxnServer(chatMedia);
                        }

                        // Reporting starts only when this task is granted. Without it the agent is
                        // still reported as monitorable, but no place is stored.
                        if (TeamLeadOptions.Default.Task["InteractionWorkspace.TeamLead.canMonitorCurrentChat"])
                        {
                            StartReportingOnIxnServer(chatMedia, agentEmployeeId);
                        }
                    }
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Starts voice monitoring of a DN through the supervisor service. The DN is wrapped as an
        /// ACD queue device in the working tenant, mode and scope are mapped to attached data, and
        /// the location is sent only for another switch. mediaVoice must not be null. Returns true
        /// only when an envelope comes back and its header, if present, has state 0.
        /// </summary>
        public bool StartMonitoring(Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice mediaVoice, string destination, string location,
                                    SupervisionMode supervisorMode, SupervisionVisibility supervisorVisibility, SupervisionScope supervisionScope)
        {
            log.Debug("StartMonitoring Voice");

            if (String.IsNullOrEmpty(destination))
            {
                log.Debug("Destination DN is null or empty. Don't try to monitor such a DN !");
                return false;
            }

            // Example: location SW1 with the media on SW1 clears the location, so no Location key
            // is sent, while location SW2 is kept. An empty media switch name keeps the location
            // as given.
            if (!String.IsNullOrEmpty(location) && !String.IsNullOrEmpty(mediaVoice.SwitchName))
            {
                if (location.Equals(mediaVoice.SwitchName, StringComparison.Ordinal))
                {
                    location = ""; // Do not consider location, since target DN belongs to the same switch than the agent
                }
            }

            Torravan.Enterprise.Model.Device.IDevice device = DeviceService.CreateDevice(destination, configurationService.WorkingTenantName, Torravan.Enterprise.Model.Device.DeviceType.ACDQueue);

            Torravan.Platform.Commons.Collections.KeyValueCollection data = new Torravan.Platform.Commons.Collections.KeyValueCollection();

            string mode = "";
            string scope = "";

            // Enum values not listed fall to the default branches: All mode, mute visibility and
            // agent scope.
            Torravan.Enterprise.Services.SupervisorModeType sm;
            switch (supervisorMode)
            {
                case SupervisionMode.Single:
                    sm = Torravan.Enterprise.Services.SupervisorModeType.Single;
                    break;
                case SupervisionMode.All:
                default:
                    sm = Torravan.Enterprise.Services.SupervisorModeType.All;
                    break;
            }            

            switch (supervisorVisibility)
            {
                case SupervisionVisibility.BargeIn:
                    mode = CONNECT;
                    break;
                case SupervisionVisibility.Coach:
                    mode = COACH;
                    break;
                case SupervisionVisibility.Mute:
                default:
                    mode = MUTE;
                    break;
            }            

            switch (supervisionScope)
            {
                case SupervisionScope.Call:
                    scope = CALL;
                    break;
                case SupervisionScope.Agent:
                default:
                    scope = AGENT;
                    break;
            }            
            
            data.Add(MONITOR_MODE, mode);
            data.Add(MONITOR_SCOPE, scope);

            if (!String.IsNullOrEmpty(location))
            {
                data.Add(LOCATION, location);
            }

            if (MonitorService != null)
            {
                log.Debug("Before monitorService.StartMonitoring");

                IEnvelope<ISupervisorInfo> envelope = MonitorService.StartMonitoring(
                    mediaVoice.Channel,
                    mediaVoice.Device,
                    device,
                    sm,
                    null,
                    data);

                // Remembered before the result is checked, so a failed start still makes the
                // capacity handler watch this media.
                teamLeadMediaVoice = mediaVoice;

                // Failure means no envelope, or a header with a non-zero state. An envelope
                // without a header counts as success.
                if (envelope == null || (envelope != null && envelope.Header != null && envelope.Header.State != 0))
                {
                    if (envelope != null && envelope.Header != null && !String.IsNullOrEmpty(envelope.Header.Message))
                    {
                        log.ErrorFormat("Error when Starting Monitoring of Voice: {0}", envelope.Header.Message);
                    }
                    else
                    {
                        log.Error("Error when Starting Monitoring of Voice");
                    }
                    return false;
                }
                log.Debug("monitorService.StartMonitoring success");

                return true;
            }
            else
            {
                log.Error("MonitorService is null. So, it's impossible to start the monitoring for voice");
            }

            return false;
        }

        /// <summary>
        /// Turns ongoing voice monitoring into barge-in by calling SetMuteOff on the monitored
        /// interaction, with connect mode and call scope in the attached data. It refuses, with no
        /// alert, when the interaction is in Coaching mode. A server failure publishes the
        /// SwitchToBargeInError alert and returns false.
        /// </summary>
        public bool SwitchToBargeIn(Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice interactionVoice)
        {
            log.Debug("SwitchToBargeIn Voice");

            if (interactionVoice != null && interactionVoice.MonitoringMode == Desktop.Modules.Core.Model.Interactions.SupervisorMode.Coaching)
            {
                log.Error("It's not possible to switch from Coaching to BargeIn. SIP Server limitation.");
                return false;
            }

            Torravan.Platform.Commons.Collections.KeyValueCollection data = new Torravan.Platform.Commons.Collections.KeyValueCollection();

            data.Add(MONITOR_MODE, CONNECT);
            data.Add(MONITOR_SCOPE, CALL);

            if (VoiceService != null && interactionVoice != null)
            {
                log.Debug("Before voiceService.SetMuteOff");

                // Use SetMuteOff on the non-muted DN but change on the fly the mode by specifying a new Supervision Mode !!!
                IEnvelope<Enterprise.Model.Interaction.IInteraction> envelope = VoiceService.SetMuteOff(
                    interactionVoice.EntrepriseInteractionCurrent,
                    null,
                    data);

                if (envelope == null || (envelope != null && envelope.Header != null && envelope.Header.State != 0))
                {
                    log.Debug("voiceService.SetMuteOff error");

                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                    alertError.Id = "TeamLead.SwitchToBargeInError";
                    alertError.Target = "Text";
                    alertError.Parameters = new object[0];

                    alert.Publish(alertError);                        

                    return false;
                }

                log.Debug("voiceService.SetMuteOff success");

                return true;
            }
            else
            {
                log.Error("VoiceService or InteractionVoice is null. So, it's impossible to switch to BargeIn");
            }

            return false;
        }

        /// <summary>
        /// Follows the same path as SwitchToBargeIn but sends coach mode with agent scope. It has
        /// no guard on the current mode, so it runs from barge-in or from mute alike.
        /// </summary>
        public bool SwitchToCoach(Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice interactionVoice)
        {
            log.Debug("SwitchToCoach Voice");

            Torravan.Platform.Commons.Collections.KeyValueCollection data = new Torravan.Platform.Commons.Collections.KeyValueCollection();

            data.Add(MONITOR_MODE, COACH);
            data.Add(MONITOR_SCOPE, AGENT);

            if (VoiceService != null && interactionVoice != null)
            {
                log.Debug("Before voiceService.SetMuteOff");

                // Use SetMuteOff on the non-muted DN but change on the fly the mode !
                IEnvelope<Enterprise.Model.Interaction.IInteraction> envelope = VoiceService.SetMuteOff(
                    interactionVoice.EntrepriseInteractionCurrent,
                    null,
                    data);

                if (envelope == null || (envelope != null && envelope.Header != null && envelope.Header.State != 0))
                {
                    log.Debug("voiceService.SetMuteOff error");

                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                    alertError.Id = "TeamLead.SwitchToCoachError";
                    alertError.Target = "Text";
                    alertError.Parameters = new object[0];

                    alert.Publish(alertError);

                    return false;
                }

                log.Debug("voiceService.SetMuteOff success");

                return true;
            }
            else
            {
                log.Error("VoiceService or InteractionVoice is null. So, it's impossible to switch to Coaching");
            }

            return false;
        }

        /// <summary>
        /// Returns the supervisor to silent monitoring by calling SetMuteOn on the monitored
        /// interaction with no attached data. A server failure publishes an alert and returns
        /// false.
        /// </summary>
        public bool SwitchToMute(Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice interactionVoice)
        {
            log.Debug("SwitchToMute Voice");

            if (VoiceService != null && interactionVoice != null)
            {
                log.Debug("Before voiceService.SetMuteOn");

                // Use SetMuteOn on the non-muted DN !
                IEnvelope<Enterprise.Model.Interaction.IInteraction> envelope = VoiceService.SetMuteOn(
                    interactionVoice.EntrepriseInteractionCurrent,
                    null,
                    null);

                if (envelope == null || (envelope != null && envelope.Header != null && envelope.Header.State != 0))
                {
                    log.Debug("voiceService.SetMuteOn error");

                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                    alertError.Id = "TeamLead.SwitchToMuteErroTr";
                    alertError.Target = "Text";
                    alertError.Parameters = new object[0];

                    alert.Publish(alertError);

                    return false;
                }
                
                log.Debug("voiceService.SetMuteOn success");

                return true;
            }
            else
            {
                log.Error("VoiceService or InteractionVoice is null. So, it's impossible to switch to Mute");
            }

            return false;
        }

        /// <summary>
        /// Ends monitoring of one voice interaction by releasing the call through the voice
        /// service. A failure raises the EndMonitoringError alert and logs the server's message
        /// when there is one.
        /// </summary>
        public bool StopMonitoring(Torravan.Desktop.Modules.Voice.Model.Interactions.IInteractionVoice interactionVoice)
        {
            log.Debug("StopMonitoring - Voice - Interaction");

            if (VoiceService != null && interactionVoice != null)
            {
                log.Debug("Before voiceService.ReleaseCall");

                IEnvelope<Enterprise.Model.Interaction.IInteraction> envelope = VoiceService.ReleaseCall(
                    interactionVoice.EntrepriseInteractionCurrent,
                    null,
                    null);

                if (envelope == null || (envelope != null && envelope.Header != null && envelope.Header.State != 0))
                {
                    log.Debug("voiceService.ReleaseCall error");

                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                    alertError.Id = "TeamLead.EndMonitoringError";
                    alertError.Target = "Text";
                    alertError.Parameters = new object[0];

                    alert.Publish(alertError);                        

                    if (envelope != null && envelope.Header != null && !String.IsNullOrEmpty(envelope.Header.Message))
                    {
                        log.ErrorFormat("Error when Stopping Monitoring of Voice (Interaction): {0}", envelope.Header.Message);
                    }
                    else
                    {
                        log.Error("Error when Stopping Monitoring of Voice");
                    }


                    return false;
                }

                log.Debug("voiceService.ReleaseCall success");

                return true;
            }
            else
            {
                log.Error("VoiceService or InteractionVoice is null. So, it's impossible to stop the monitoring of voice interaction");
            }

            return false;
        }

        /// <summary>
        /// Stops voice monitoring of a DN through the supervisor service. A null media falls back
        /// to the held voice media, and with neither it returns false with no alert and no log. The
        /// location is attached only when it is non-empty and differs from the media's switch name,
        /// which matches the data StartMonitoring sends for the same DN and location.
        /// </summary>
        public bool StopMonitoring(Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice mediaVoice, string destination, string location)
        {
            log.Debug("StopMonitoring - Voice - General");

            if (mediaVoice == null)
            {
                mediaVoice = voiceMedia; // Only for fixed case
            }

            // Created before the null checks, so DeviceService is resolved even when no request is
            // sent.
            Torravan.Enterprise.Model.Device.IDevice device = DeviceService.CreateDevice(destination, configurationService.WorkingTenantName, Torravan.Enterprise.Model.Device.DeviceType.ACDQueue);

            if (MonitorService != null && mediaVoice != null)
            {
                Torravan.Platform.Commons.Collections.KeyValueCollection data = null;
                if (!String.IsNullOrEmpty(location) && !String.IsNullOrEmpty(mediaVoice.SwitchName) && !location.Equals(mediaVoice.SwitchName, StringComparison.Ordinal))
                {
                    data = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                    data.Add(LOCATION, location);
                }

                IEnvelope<ISupervisorInfo> resultStop = MonitorService.StopMonitoring(
                    mediaVoice.Channel,
                    mediaVoice.Device,
                    device,
                    null,
                    data);

                if (resultStop == null || (resultStop != null && resultStop.Header != null && resultStop.Header.State != 0))
                {
                    if (resultStop != null && resultStop.Header != null)
                    {
                        // Header state 43 is logged as monitoring already stopped and returned as
                        // success without an alert. Any other failure publishes
                        // StopMonitoringError with the DN as its parameter.
                        if (resultStop.Header.State == 43)
                        {
                            log.Debug("The monitoring is already stopped for this agent. No need to show any errors");
                            return true;
                        }
                        else if (!String.IsNullOrEmpty(resultStop.Header.Message))
                        {
                            log.ErrorFormat("Error when Stopping Monitoring of Voice (General): {0}", resultStop.Header.Message);
                        }
                        else
                        {
                            log.ErrorFormat("Error when Stopping Monitoring of Voice (General). Error state = {0}", resultStop.Header.State);
                        }
                    }
                    else
                    {
                        log.Error("Error when Stopping Monitoring of Voice (General)");
                    }

                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                    alertError.Id = "TeamLead.StopMonitoringError";
                    alertError.Target = "Text";
                    alertError.Parameters = new object[] { destination };

                    alert.Publish(alertError);                        

                    return false;
                }

                return true;
            }

            return false;
        }


        /// <summary>
        /// Returns the first available chat media if it implements the open media interface,
        /// otherwise null. An empty list also gives null. The agent is resolved from the container,
        /// not taken from the injected field.
        /// </summary>
        Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia GetChatMedia()
        {
            IList<Desktop.Modules.Core.Model.Agents.IMedia> result = container.Resolve<Torravan.Desktop.Modules.Core.Model.Agents.IAgent>().GetAvailableMedia(CHAT);
            if (result.Count > 0)
            {
                return result[0] as Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia;
            }
            return null;
        }

        /// <summary>
        /// Registers this client as supervisor on the interaction server, using the chat channel
        /// and the multimedia agent's place device. A null place device returns false with only a
        /// warning. A server failure publishes RegisterSupervisorError and leaves the flag and the
        /// remembered media as they were. Success sets both.
        /// </summary>
        private bool RegisterAsSupervisorOnIxnServer(Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia mediaOpenMedia)
        {
            log.Debug("Register Client As Supervisor");

            Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia agent = container.Resolve<Torravan.Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia>();
            if (agent.DevicePlace == null)
            {
                log.Warn("The Place is null");
                return false;
            }

            IEnvelope<Enterprise.Model.Interaction.IInteraction> envelope = OpenMediaService.RegisterClientAsSupervisor(
                mediaOpenMedia.Channel,
                agent.DevicePlace,
                null);

            if (envelope == null || (envelope != null && envelope.Header != null && envelope.Header.State != 0))
            {
                Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                alertError.Id = "TeamLead.RegisterSupervisorError";
                alertError.Target = "Text";
                alertError.Parameters = new object[0];

                alert.Publish(alertError);                        

                if (envelope != null && envelope.Header != null && !String.IsNullOrEmpty(envelope.Header.Message))
                {
                    log.ErrorFormat("Error when Registering client as supervisor: {0}", envelope.Header.Message);
                }
                else
                {
                    log.Error("Error when Registering client as supervisor");
                }

                return false;
            }

            // Remember that RegisterAsSupervisor has been called
            isRegisteredAsSupervisorOnIxnServer = true;
            registeredMediaOpenMedia = mediaOpenMedia;

            return true;
        }

        /// <summary>
        /// Restarts place reporting for a place id already stored in placesForAgents, and is used
        /// after the interaction server comes back. Unlike StartReportingOnIxnServer, it neither
        /// looks the place up nor changes placesForAgents. On success it registers the event
        /// handlers again and empties the tracked chats for the place. It returns true without
        /// doing anything when OpenMediaService is null.
        /// </summary>
        public bool RestartReportingOnIxnServer(Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia mediaOpenMedia, string placeId)
        {
            log.DebugFormat("RestartReportingOnIxnServer for place {0}", placeId);

            Torravan.Enterprise.Model.Device.IDevice device = DeviceService.CreateDevice(placeId, configurationService.WorkingTenantName, configurationService.WorkingTenant, Torravan.Enterprise.Model.Device.DeviceType.Place);

            if (OpenMediaService != null)
            {
                log.Debug("Start Place Reporting");

                Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia agent = container.Resolve<Torravan.Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia>();

                // Reporting uses the supervisor's own place device as origin and the reported
                // place device as target.
                IEnvelope<Enterprise.Model.Interaction.IInteraction> envelopeStartPlaceReporting = OpenMediaService.StartPlaceReporting(mediaOpenMedia.Channel, agent.DevicePlace, device, null, null);

                if (envelopeStartPlaceReporting == null || (envelopeStartPlaceReporting != null && envelopeStartPlaceReporting.Header != null && envelopeStartPlaceReporting.Header.State != 0))
                {
                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                    alertError.Id = "TeamLead.StartMonitoringError";
                    alertError.Target = "Text";
                    alertError.Parameters = new object[] { placeId };

                    alert.Publish(alertError);                        

                    if (envelopeStartPlaceReporting != null && envelopeStartPlaceReporting.Header != null && !String.IsNullOrEmpty(envelopeStartPlaceReporting.Header.Message))
                    {
                        log.ErrorFormat("Error when Starting Place Reporting: {0}", envelopeStartPlaceReporting.Header.Message);
                    }
                    else
                    {
                        log.Error("Error when Starting Place Reporting");
                    }

                    return false;
                }

                log.DebugFormat("Register to events from IxnServer for this place");

                // Register to returned events for this supervisor (it will always receive chat statistics
                //  and when it will supervise someone, it will send these 2 kind of events
                OpenMediaService.RegisterEvents(mediaOpenMedia.Channel, ESDKMonitoredInteractionEvent);
                OpenMediaService.RegisterEvents(mediaOpenMedia.Channel, ESDKMonitoredInfoEvent);

                if (activeChatInteractions.ContainsKey(placeId))
                {
                    activeChatInteractions[placeId].Clear(); // Clean any chat interactions since we are restarting just now
                }
            }

            return true;
        }


        /// <summary>
        /// Looks up the supervised agent's place from the stat server and starts place reporting
        /// for it. On success it stores the place for the employee, gives the place a fresh empty
        /// chat dictionary and registers the two event handlers. When no place is found it returns
        /// true without reporting, so callers that need the place must check placesForAgents
        /// afterwards. A server failure publishes StartMonitoringError and returns false.
        /// </summary>
        public bool StartReportingOnIxnServer(Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia mediaOpenMedia, string agentSupervisedEmployeeId)
        {
            log.DebugFormat("RegisterForAgentOnIxnServer Chat ({0})", agentSupervisedEmployeeId);

            Desktop.Modules.Core.SDK.StatServers.IStatServerService statServer = container.Resolve<Desktop.Modules.Core.SDK.StatServers.IStatServerService>();

            // The lookup uses the working tenant name and password from configuration. An empty
            // result is treated as the agent having no place.
            string place = statServer.GetPlaceFromAgent(agentSupervisedEmployeeId , configurationService.WorkingTenantName, configurationService.WorkingTenantPassword);
            if (!String.IsNullOrEmpty(place))
            {
                log.DebugFormat("Monitored place is {0}", place);

                Torravan.Enterprise.Model.Device.IDevice device = DeviceService.CreateDevice(place, configurationService.WorkingTenantName, configurationService.WorkingTenant, Torravan.Enterprise.Model.Device.DeviceType.Place);

                if (OpenMediaService != null)
                {
                    log.Debug("Start Place Reporting");

                    Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia agent = container.Resolve<Torravan.Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia>();

                    IEnvelope<Enterprise.Model.Interaction.IInteraction> envelopeStartPlaceReporting = OpenMediaService.StartPlaceReporting(mediaOpenMedia.Channel, agent.DevicePlace, device, null, null);
                    
                    if (envelopeStartPlaceReporting == null || (envelopeStartPlaceReporting != null && envelopeStartPlaceReporting.Header != null && envelopeStartPlaceReporting.Header.State != 0))
                    {
                        Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                        Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                        alertError.Id = "TeamLead.StartMonitoringError";
                        alertError.Target = "Text";
                        alertError.Parameters = new object[] { agentSupervisedEmployeeId };

                        alert.Publish(alertError);                        

                        if (envelopeStartPlaceReporting != null && envelopeStartPlaceReporting.Header != null && !String.IsNullOrEmpty(envelopeStartPlaceReporting.Header.Message))
                        {
                            log.ErrorFormat("Error when Starting Place Reporting: {0}", envelopeStartPlaceReporting.Header.Message);
                        }
                        else
                        {
                            log.Error("Error when Starting Place Reporting");
                        }

                        return false;
                    }

                    log.DebugFormat("Register to events from IxnServer for this place");

                    // Stored only after reporting succeeded, so a failed start leaves the agent
                    // unknown and the next IsItPossibleToMonitor or StartMonitoring call tries
                    // again.
                    placesForAgents[agentSupervisedEmployeeId] = place;

                    // Any interactions tracked earlier for this place are discarded.
                    activeChatInteractions[place] = new Dictionary<string, Enterprise.Model.Interaction.IMonitoredInteraction>();

                    // Register to returned events for this supervisor (it will always receive chat statistics
                    //  and when it will supervise someone, it will send these 2 kind of events
                    OpenMediaService.RegisterEvents(mediaOpenMedia.Channel, ESDKMonitoredInteractionEvent);
                    OpenMediaService.RegisterEvents(mediaOpenMedia.Channel, ESDKMonitoredInfoEvent);

                    return true;
                }
            }

            // Task 8489: If no place found, assume agent is position to "Not Ready" or "Missing" and don't report an error
            log.Debug("No place to be monitored for this agent. He is probably not logged in on IxnServer. So don't start Chat monitoring");
            return true;

        }

        /// <summary>
        /// Starts chat monitoring for one agent. It makes sure the agent's place is known, starting
        /// reporting if not, then records the visibility so that chats announced later at that
        /// place are intruded automatically. Returns false when no place can be found, for example
        /// when the stat server has none for the agent. Chats already tracked are not intruded
        /// here; IntrudeInteraction handles those.
        /// </summary>
        public bool StartMonitoring(Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia mediaOpenMedia, string agentSupervisedEmployeeId,
                                    SupervisionMode supervisorMode, SupervisionVisibility supervisorVisibility, SupervisionScope supervisionScope)
        {
            log.Debug("StartMonitoring Chat");

           
            if (placesForAgents != null)
            {
                if (!placesForAgents.ContainsKey(agentSupervisedEmployeeId))
                {
                    // Then start reporting
                    StartReportingOnIxnServer(mediaOpenMedia, agentSupervisedEmployeeId);
                }

                if (placesForAgents.ContainsKey(agentSupervisedEmployeeId))  // Check again, since at the beginning the place may not be already available !
                {
                    string place = placesForAgents[agentSupervisedEmployeeId];
                    log.DebugFormat("Place {0} monitored with visibility {1}", place, supervisorVisibility.ToString());

                    // Overwrites any visibility recorded earlier, so calling again changes the
                    // visibility used for later auto-intrusions.
                    startedMonitoredChat[agentSupervisedEmployeeId] = supervisorVisibility;

                    return true;
                }
            }

            return false; // Impossible to monitor since no place !
        }


        /// <summary>
        /// Handles chat interaction events from the interaction server for the reported places. Ids
        /// 132 and 173 both auto-intrude when the place maps to an agent whose monitoring was
        /// started, then track the interaction. Ids 133 and 134 stop tracking it and drop it from
        /// the intruded list. Other ids, and events of other media types, pass through after the
        /// debug log.
        /// </summary>
        protected void ESDKMonitoredInteractionEvent(IEnvelope<Enterprise.Model.Interaction.IMonitoredInteraction> tsp)
        {
            // Waits for the lock in 10-second steps. Each timeout is logged and the wait goes on,
            // so the handler always runs holding the lock.
            while (!Monitor.TryEnter(esdkMonitoredInteractionEventSyncObject, TimeSpan.FromSeconds(10)))
            {
                log.ErrorFormat("ESDKMonitoredInteractionEvent XXXXXXXXXXXXXXXXXXXX Timeout waiting for lock");
            }

            try
            {
                // A body-less event is logged with whatever context its header has. A failure
                // while building that log line is caught on its own, so it does not reach the
                // outer catch.
                if (tsp.Body == null)
                {
                    try
                    {
                        IMessage request = (tsp.Header != null ? tsp.Header.CurrentContext.msg : null);
                        log.ErrorFormat("[InteractionMonitoredEvent] received No Body ContextState:{0} Event:{1} CorrelatorData:{2}",
                            tsp.Header != null ? tsp.Header.CurrentContext.ContextState.ToString() : "???",
                            request != null ? request.Name : "???",
                            tsp.Header != null ? tsp.Header.CorrelatorData : "None");
                    }
                    catch (Exception e)
                    {
                        log.Error("[InteractionMonitoredEvent] received log error: ", e);
                    }
                }
                else
                {
                    log.DebugFormat("[MonitoredInteractionEvent] InteractionId:'{0}' MediaType:{1} PlaceId:'{2}'", tsp.Body.InteractionId, tsp.Body.MediaType, tsp.Body.PlaceId);

                    #region [InteractionChatJoinedCall]

                    String interId = tsp.Body.InteractionId;
                    String placeId = tsp.Body.PlaceId;
                    String mediaType = tsp.Body.MediaType;

                    // Only chat events are acted on.
                    if (mediaType == CHAT)
                    {
                        if (tsp.Header != null && tsp.Header.CurrentContext != null)
                        {
                            IMessage request = tsp.Header.CurrentContext.msg;
                            if (request != null)
                            {
                                switch (request.Id)
                                {
                                    case 132:
                                        // Intrude interaction if needed !
                                        string employeeID = "";
                                        // Reverse lookup from place to employee id. The first
                                        // employee mapped to the place wins, and an unknown place
                                        // leaves the id empty so no intrusion happens.
                                        foreach (string key in placesForAgents.Keys)
                                        {
                                            if (placesForAgents[key] == placeId)
                                            {
                                                employeeID = key;
                                                break;
                                            }
                                        }

                                        if (!String.IsNullOrEmpty(employeeID) && startedMonitoredChat.ContainsKey(employeeID))
                                        {
                                            // Uses the first chat media of the injected agent. If
                                            // that media is not open media, the cast gives null
                                            // and Intrude returns false.
                                            IList<Desktop.Modules.Core.Model.Agents.IMedia> result = agent.GetAvailableMedia(CHAT);

                                            if (result.Count > 0)
                                            {
                                                Intrude(result[0] as Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia,
                                                           interId, startedMonitoredChat[employeeID]);

                                            }
                                        }

                                        if (activeChatInteractions.ContainsKey(placeId))
                                        {
                                            // Register all InteractionIds coming from the IxnServer, so even if
                                            // reporting has not been restarted, those interactions are tracked
                                            activeChatInteractions[placeId].Add(interId, tsp.Body);
                                        }
                                        break;
                                    // Both ids end tracking: the interaction leaves the place's
                                    // active list and the intruded list, so
                                    // GetActiveInteractionsForAgent stops returning it.
                                    case 133:
                                    case 134:
                                        if (activeChatInteractions.ContainsKey(placeId) && activeChatInteractions[placeId].ContainsKey(interId))
                                        {
                                            activeChatInteractions[placeId].Remove(interId);
                                        }

                                        if (intrudedInteractions.Contains(interId))
                                        {
                                            intrudedInteractions.Remove(interId);
                                        }
                                        break;
                                    // Handled the same way as 132: auto-intrusion for an agent
                                    // whose monitoring was started, then tracking.
                                    case 173:
                                        String correlatePlaceId = "";
                                        foreach (string key in placesForAgents.Keys)
                                        {
                                            if (placesForAgents[key] == placeId)
                                            {
                                                correlatePlaceId = key;
                                                break;
                                            }
                                        }

                                        if (!String.IsNullOrEmpty(correlatePlaceId) && startedMonitoredChat.ContainsKey(correlatePlaceId))
                                        {
                                            IList<Desktop.Modules.Core.Model.Agents.IMedia> result = agent.GetAvailableMedia(CHAT);

                                            if (result.Count > 0)
                                            {
                                                Intrude(result[0] as Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia,
                                                            interId, startedMonitoredChat[correlatePlaceId]);
                                            }
                                        }

                                        // The interaction is tracked under its place even when no
                                        // auto-intrusion took place, so it can still be intruded
                                        // manually later.
                                        if (activeChatInteractions.ContainsKey(placeId))
                                        {
                                            activeChatInteractions[placeId].Add(interId, tsp.Body);
                                        }

                                        break;
                                }
                            }
                        }
                        else
                        {
                            log.Error("[InteractionMonitoredEvent] received No Header Current Context");
                        }
                    }
                    #endregion
                }
            }
            catch (Exception e) { log.Error("ESDKMonitoredInteractionEvent Error: " + e.Message, e); }
            finally
            {
                // The lock is always held here, since the wait above only ends once it is taken.
                Monitor.Exit(esdkMonitoredInteractionEventSyncObject);
            }
        }

        /// <summary>
        /// Joins a chat as supervisor with the requested visibility through IntrudeInteraction,
        /// attaching IW_SUPERVISOR_INTRUSION=true. The id goes into intrudedInteractions before the
        /// request and is taken out again if the request fails. Returns false when the service or
        /// the media is null.
        /// </summary>
        private bool Intrude(Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia mediaOpenMedia, String interactionId, SupervisionVisibility supervisorVisibility)
        {
            log.Debug("Intrude");

            if (OpenMediaService != null && mediaOpenMedia != null)
            {
                IEnvelope<Enterprise.Model.Interaction.IOpenMediaInteraction> envelope;

                Torravan.Platform.Commons.Collections.KeyValueCollection accessReady = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                accessReady.Add("IW_SUPERVISOR_INTRUSION", "true");
                Torravan.Enterprise.Model.ComponentModel.Visibility vi = Visibility.Connect;

                // There is no default branch, so a visibility outside the three cases keeps the
                // Connect value set above.
                switch (supervisorVisibility)
                {
                    case SupervisionVisibility.BargeIn:
                        vi = Visibility.Connect;
                        break;
                    case SupervisionVisibility.Coach:
                        vi = Visibility.Coach;
                        break;
                    case SupervisionVisibility.Mute:
                        vi = Visibility.Mute;
                        break;
                }

                log.DebugFormat("Visibility for intrusion is {0}", vi.ToString());

                Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia agent = container.Resolve<Torravan.Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia>();

                if (!intrudedInteractions.Contains(interactionId))
                {
                    intrudedInteractions.Add(interactionId);
                }

                envelope = OpenMediaService.IntrudeInteraction(
                   mediaOpenMedia.Channel,
                   agent.DevicePlace,
                   interactionId,
                   vi,
                   accessReady,
                   -1);

                if (envelope == null || (envelope != null && envelope.Header != null && envelope.Header.State != 0))
                {
                    if (intrudedInteractions.Contains(interactionId))
                    {
                        intrudedInteractions.Remove(interactionId);
                    }

                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Manual intrusion into one chat. It checks, in order, that the agent has a stored place,
        /// that the place has tracked chats and that the interaction is among them; at the first
        /// failed check it logs and returns false. Otherwise it hands over to Intrude.
        /// </summary>
        public bool IntrudeInteraction(Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia mediaOpenMedia, string intrudedAgentEmployeeId, String interactionId, SupervisionVisibility supervisorVisibility)
        {
            log.Debug("IntrudeInteraction");

            if (placesForAgents == null || !placesForAgents.ContainsKey(intrudedAgentEmployeeId))
            {
                log.ErrorFormat("No place found for {0}", intrudedAgentEmployeeId);
                return false;
            }

            string place = placesForAgents[intrudedAgentEmployeeId];

            // An empty stored place is also treated as having no active interactions.
            if (String.IsNullOrEmpty(place) || !activeChatInteractions.ContainsKey(place))
            {
                log.ErrorFormat("No active interactions found for {0}", intrudedAgentEmployeeId);
                return false;
            }

            if (!activeChatInteractions[place].ContainsKey(interactionId))
            {
                log.ErrorFormat("Interaction {0} not found in the list of active chat interactions for agent {1}", interactionId, intrudedAgentEmployeeId);
                return false;
            }

            return Intrude(mediaOpenMedia, interactionId, supervisorVisibility);
        }

        /// <summary>
        /// Handles monitoring info events under its own lock, waiting the same way as the
        /// interaction handler. Only id 138 changes state: it drops the tracked chats for the
        /// event's place and the placesForAgents entry keyed by the event's agent id.
        /// </summary>
        protected void ESDKMonitoredInfoEvent(IEnvelope<Enterprise.Model.Interaction.IMonitoredInfo> tsp)
        {
            while (!Monitor.TryEnter(esdkMonitoredInfoEventSyncObject, TimeSpan.FromSeconds(10)))
            {
                log.ErrorFormat("ESDKMonitoredInfoEvent XXXXXXXXXXXXXXXXXXXX Timeout waiting for lock");
            }

            try
            {
                if (tsp.Body == null)
                {
                    try
                    {
                        IMessage request = (tsp.Header != null ? tsp.Header.CurrentContext.msg : null);
                        log.ErrorFormat("[InteractionMonitoredEvent] received No Body ContextState:{0} Event:{1} CorrelatorData:{2}",
                            tsp.Header != null ? tsp.Header.CurrentContext.ContextState.ToString() : "???",
                            request != null ? request.Name : "???",
                            tsp.Header != null ? tsp.Header.CorrelatorData : "None");
                    }
                    catch (Exception e)
                    {
                        log.Error("[InfoMonitoredEvent] received log error: ", e);
                    }
                }
                else
                {
                    log.DebugFormat("[MonitoredInfoEvent] AgentId:'{0}' PlaceId:'{1}' State:'{2}'", tsp.Body.AgentId, tsp.Body.PlaceId, tsp.Body.State);

                    if (tsp.Header != null && tsp.Header.CurrentContext != null)
                    {
                        IMessage request = tsp.Header.CurrentContext.msg;
                        if (request != null)
                        {
                            // Other info event ids change nothing.
                            switch (request.Id)
                            {
                                case 138:
                                    string placeId = tsp.Body.PlaceId;
                                    string agentId = tsp.Body.AgentId;

                                    if (activeChatInteractions.ContainsKey(placeId))
                                    {
                                        activeChatInteractions.Remove(placeId);
                                    }

                                    if (placesForAgents.ContainsKey(agentId))
                                    {
                                        placesForAgents.Remove(agentId);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            log.Error("[InfoMonitoredEvent] Header does not contain any request");
                        }
                    }
                    else
                    {
                        log.Error("[InfoMonitoredEvent] received No Header Current Context");
                    }
                }
            }
            catch (Exception e) { log.Error("ESDKMonitoredInfoEvent Error: " + e.Message, e); }
            finally
            {
                Monitor.Exit(esdkMonitoredInfoEventSyncObject);
            }
        }

        /// <summary>
        /// The chat switches join the interaction again through the chat service with the new
        /// visibility, Connect here, and empty trailing strings. A failure publishes the matching
        /// alert and logs the server message when there is one. The chat's current enterprise
        /// interaction must be set.
        /// </summary>
        public bool SwitchToBargeIn(Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat interactionChat)
        {
            log.Debug("SwitchToBargeIn Chat");

            if (ChatService != null && interactionChat != null)
            {
                log.Debug("Before chatService.Join");

                IEnvelope<Enterprise.Model.Interaction.IChatInteraction> envelope = ChatService.Join(
                    interactionChat.EntrepriseInteractionCurrent.Id,
                    interactionChat.ChatChannel,
                    Visibility.Connect,
                    "", "");

                if (envelope == null || (envelope != null && envelope.Header != null && envelope.Header.State != 0))
                {
                    log.Debug("chatService.Join error");

                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                    alertError.Id = "TeamLead.SwitchToBargeInError";
                    alertError.Target = "Text";
                    alertError.Parameters = new object[0];

                    alert.Publish(alertError);

                    if (envelope != null && envelope.Header != null && !String.IsNullOrEmpty(envelope.Header.Message))
                    {
                        log.ErrorFormat("Error when Switching to Barge-In Chat: {0}", envelope.Header.Message);
                    }
                    else
                    {
                        log.Error("Error when Switching to Barge-In Chat");
                    }


                    return false;
                }

                log.Debug("chatService.Join success");

                return true;
            }
            else
            {
                log.Error("ChatService or InteractionChat is null. So, it's impossible to switch to BargeIn");
            }

            return false;
        }

        /// <summary>
        /// Same as the chat SwitchToBargeIn but with Coach visibility. Unlike the voice switch, it
        /// has no guard on the current mode.
        /// </summary>
        public bool SwitchToCoach(Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat interactionChat)
        {
            log.Debug("SwitchToCoach Chat");

            if (ChatService != null && interactionChat != null)
            {
                log.Debug("Before chatService.Join");

                IEnvelope<Enterprise.Model.Interaction.IChatInteraction> envelope = ChatService.Join(
                    interactionChat.EntrepriseInteractionCurrent.Id,
                    interactionChat.ChatChannel,
                    Visibility.Coach,
                    "", "");

                if (envelope == null || (envelope != null && envelope.Header != null && envelope.Header.State != 0))
                {
                    log.Debug("chatService.Join error");

                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                    alertError.Id = "TeamLead.SwitchToCoachError";
                    alertError.Target = "Text";
                    alertError.Parameters = new object[0];

                    alert.Publish(alertError);

                    if (envelope != null && envelope.Header != null && !String.IsNullOrEmpty(envelope.Header.Message))
                    {
                        log.ErrorFormat("Error when Switching to Coaching Chat: {0}", envelope.Header.Message);
                    }
                    else
                    {
                        log.Error("Error when Switching to Coaching Chat");
                    }

                    return false;
                }

                log.Debug("chatService.Join success");

                return true;
            }
            else
            {
                log.Error("ChatService or InteractionChat is null. So, it's impossible to switch to Coaching");
            }

            return false;
        }

        /// <summary>
        /// Same as the chat SwitchToBargeIn but with Mute visibility.
        /// </summary>
        public bool SwitchToMute(Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat interactionChat)
        {
            log.Debug("SwitchToMute Chat");

            if (ChatService != null && interactionChat != null)
            {
                log.Debug("Before chatService.Join");

                IEnvelope<Enterprise.Model.Interaction.IChatInteraction> envelope = ChatService.Join(
                    interactionChat.EntrepriseInteractionCurrent.Id,
                    interactionChat.ChatChannel,
                    Visibility.Mute,
                    "", "");

                if (envelope == null || (envelope != null && envelope.Header != null && envelope.Header.State != 0))
                {
                    log.Debug("chatService.Join error");

                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                    alertError.Id = "TeamLead.SwitchToMuteError";
                    alertError.Target = "Text";
                    alertError.Parameters = new object[0];

                    alert.Publish(alertError);

                    if (envelope != null && envelope.Header != null && !String.IsNullOrEmpty(envelope.Header.Message))
                    {
                        log.ErrorFormat("Error when Switching to Mute Chat: {0}", envelope.Header.Message);
                    }
                    else
                    {
                        log.Error("Error when Switching to Mute Chat");
                    }


                    return false;
                }

                log.Debug("chatService.Join success");

                return true;
            }
            else
            {
                log.Error("ChatService or InteractionChat is null. So, it's impossible to switch to Mute");
            }

            return false;
        }

        /// <summary>
        /// Ends monitoring of one chat by running a named command chain asynchronously, picking the
        /// coach chain when the interaction is in Coaching mode. It then drops the id from
        /// intrudedInteractions, so GetActiveInteractionsForAgent lists the chat again. It returns
        /// before the chain completes, and interactionChat must not be null.
        /// </summary>
        public void StopMonitoring(Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat.IInteractionChat interactionChat)
        {
            log.Debug("StopMonitoring - Chat - Interaction");

            ICommandManager manager = container.Resolve<ICommandManager>();
            if (interactionChat.MonitoringMode == Desktop.Modules.Core.Model.Interactions.SupervisorMode.Coaching)
            {
                log.DebugFormat("Stop Monitoring for chat interaction with Visibility=Coaching");
                Torravan.Desktop.WPFCommon.Utils.ExecuteAsynchronousCommand(manager.GetChainOfCommandByName("InteractionChatDisconnectMonitoredCoachChat"),
                        new Dictionary<string, object>() { { "CommandParameter", interactionChat } });
            }
            else
            {
                log.DebugFormat("Stop Monitoring for chat interaction with Visibility not Coaching");
                Torravan.Desktop.WPFCommon.Utils.ExecuteAsynchronousCommand(manager.GetChainOfCommandByName("InteractionChatDisconnectMonitoredChat"),
                        new Dictionary<string, object>() { { "CommandParameter", interactionChat } });
            }

            if (interactionChat.EntrepriseInteractionCurrent != null && !String.IsNullOrEmpty(interactionChat.EntrepriseInteractionCurrent.Id))
            {
                String interactionId = interactionChat.EntrepriseInteractionCurrent.Id;

                // The interaction is no more intruded
                if (intrudedInteractions.Contains(interactionId))
                {
                    intrudedInteractions.Remove(interactionId);
                }
            }
        }

        /// <summary>
        /// Stops place reporting for a supervised agent. On success it forgets the agent's chat
        /// visibility so no more auto-intrusions happen. When no place is found it returns true
        /// without a request, and a server failure publishes StopMonitoringError and returns false.
        /// </summary>
        public bool UnregisterForAgentOnIxnServer(Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia mediaOpenMedia, string agentSupervisedEmployeeId)
        {
            log.Debug("UnregisterForAgentOnIxnServer Chat");

            Desktop.Modules.Core.SDK.StatServers.IStatServerService statServer = container.Resolve<Desktop.Modules.Core.SDK.StatServers.IStatServerService>();

            // The place is looked up again rather than read from placesForAgents, so the stop
            // targets the place the stat server reports now.
            string place = statServer.GetPlaceFromAgent(agentSupervisedEmployeeId, configurationService.WorkingTenantName, configurationService.WorkingTenantPassword);          
            if (!String.IsNullOrEmpty(place))
            {
                log.DebugFormat("Monitored place is {0}", place);

                Torravan.Enterprise.Model.Device.IDevice device = DeviceService.CreateDevice(place, configurationService.WorkingTenantName, configurationService.WorkingTenant, Torravan.Enterprise.Model.Device.DeviceType.Place);

                if (OpenMediaService != null)
                {
                    log.Debug("Stop Place Reporting");

                    Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia agent = container.Resolve<Torravan.Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia>();

                    IEnvelope<Enterprise.Model.Interaction.IInteraction> envelopeStartPlaceReporting = OpenMediaService.StopPlaceReporting(mediaOpenMedia.Channel, agent.DevicePlace, device, null, null);

                    if (envelopeStartPlaceReporting == null || (envelopeStartPlaceReporting != null && envelopeStartPlaceReporting.Header != null && envelopeStartPlaceReporting.Header.State != 0))
                    {
                        Torravan.Desktop.Infrastructure.Events.AlertEvent alert = eventAggregator.GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                        Torravan.Desktop.Infrastructure.Events.AlertError alertError = new Torravan.Desktop.Infrastructure.Events.AlertError(Torravan.Desktop.Infrastructure.Events.AlertSection.Public);
                        alertError.Id = "TeamLead.StopMonitoringError";
                        alertError.Target = "Text";
                        alertError.Parameters = new object[] { agentSupervisedEmployeeId };

                        alert.Publish(alertError);                        

                        if (envelopeStartPlaceReporting != null && envelopeStartPlaceReporting.Header != null && !String.IsNullOrEmpty(envelopeStartPlaceReporting.Header.Message))
                        {
                            log.ErrorFormat("Error when Stopping Place Reporting: {0}", envelopeStartPlaceReporting.Header.Message);
                        }
                        else
                        {
                            log.Error("Error when stopping place reporting");
                        }


                        return false;
                    }

                    // The agent is not monitored anymore
                    if (startedMonitoredChat != null && startedMonitoredChat.ContainsKey(agentSupervisedEmployeeId))
                    {
                        startedMonitoredChat.Remove(agentSupervisedEmployeeId);
                    }

                    return true;
                }
            }

            // Task 8489: If no place found, assume agent is position to "Not Ready" or "Missing" and don't report an error
            log.Debug("No place to be unmonitored for this agent. He is probably not logged in on IxnServer. So don't start Chat monitoring");
            return true;
        }

        /// <summary>
        /// Only forgets the visibility recorded by chat StartMonitoring, which stops automatic
        /// intrusion for the agent. Place reporting and tracked chats stay active, and the result
        /// is always true.
        /// </summary>
        public bool StopMonitoring(Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia mediaOpenMedia, string agentSupervisedEmployeeId)
        {
            log.Debug("StopMonitoring Chat");

            if (startedMonitoredChat != null && startedMonitoredChat.ContainsKey(agentSupervisedEmployeeId))
            {
                startedMonitoredChat.Remove(agentSupervisedEmployeeId); // Stop monitoring and nobody is really monitored, so no visibility needed
            }

            return true;
        }


        private void UnregisterAsSupervisorOnIxnServer()
        {
            log.Debug("Unregister Client as supervisor");

            Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia agent = container.Resolve<Torravan.Desktop.Modules.OpenMedia.Model.Agents.IAgentMultimedia>();

            if (agent != null && registeredMediaOpenMedia != null)
            {
                IEnvelope<Enterprise.Model.Interaction.IInteraction> envelope = OpenMediaService.UnregisterClientAsSupervisor(
                    registeredMediaOpenMedia.Channel,
                    agent.DevicePlace,
                    null);
            }
        }


        #region accessors

        /// <summary>
        /// Each enterprise service is resolved by name from the service provider on first use and
        /// cached. A null resolution is tried again on the next access.
        /// </summary>
        private ISupervisorService monitorService = null;
        private IDeviceService deviceService = null;
        private IVoiceService voiceService = null;
        private IChatService chatService = null;
        private IOpenMediaService openMediaService = null;

        private Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider enterpriseServiceProvider = null;
        /// <summary>
        /// Resolved from the container on first use and kept for the service accessors below.
        /// </summary>
        private Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider EnterpriseServiceProvider
        {
            get
            {
                if (enterpriseServiceProvider == null)
                {
                    enterpriseServiceProvider = container.Resolve<Torravan.Enterprise.Model.ServiceModel.IEnterpriseServiceProvider>();
                }
                return enterpriseServiceProvider;
            }
        }

        private ISupervisorService MonitorService
        {
            get
            {
                if (monitorService == null)
                {
                    monitorService = EnterpriseServiceProvider.Resolve<ISupervisorService>("supervisorService");
                }
                return monitorService;
            }
        }

        private IDeviceService DeviceService
        {
            get
            {
                if (deviceService == null)
                {
                    deviceService = EnterpriseServiceProvider.Resolve<IDeviceService>("deviceService");
                }
                return deviceService;
            }
        }

        private IVoiceService VoiceService
        {
            get
            {
                if (voiceService == null)
                {
                    voiceService = EnterpriseServiceProvider.Resolve<IVoiceService>("voiceService");
                }
                return voiceService;
            }
        }

        private IChatService ChatService
        {
            get
            {
                if (chatService == null)
                {
                    chatService = EnterpriseServiceProvider.Resolve<IChatService>("chatService");
                }
                return chatService;
            }
        }

        private IOpenMediaService OpenMediaService
        {
            get
            {
                if (openMediaService == null)
                {
                    openMediaService = EnterpriseServiceProvider.Resolve<IOpenMediaService>("openmediaService");
                }
                return openMediaService;
            }
        }

        #endregion



        /// <summary>
        /// Returns the tracked chats at the agent's place that this supervisor has not intruded
        /// into. When nothing is intruded at all it returns the tracked dictionary itself, so
        /// changes made by the caller alter the tracked set; otherwise it builds a new filtered
        /// dictionary. Example: with place chats A and B and B intruded, the result is {A}. Returns
        /// null when the agent or its place is not tracked.
        /// </summary>
        public Dictionary<string, Torravan.Enterprise.Model.Interaction.IMonitoredInteraction> GetActiveInteractionsForAgent(string employeeID)
        {
            if (!placesForAgents.ContainsKey(employeeID)) return null;
            string place = placesForAgents[employeeID];
            if (!activeChatInteractions.ContainsKey(place)) return null;
            if (intrudedInteractions == null || intrudedInteractions.Count == 0) return activeChatInteractions[place];
            Dictionary<string, Torravan.Enterprise.Model.Interaction.IMonitoredInteraction> results = new Dictionary<string, Torravan.Enterprise.Model.Interaction.IMonitoredInteraction>();

            foreach (string key in activeChatInteractions[place].Keys)
            {
                if (!intrudedInteractions.Contains(key)) results.Add(key, activeChatInteractions[place][key]);
            }

            return results;
        }

        #endregion
    }
}
