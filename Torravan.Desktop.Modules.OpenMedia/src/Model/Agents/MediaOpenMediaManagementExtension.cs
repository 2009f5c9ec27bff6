/*
 * Sets up an interaction server connection for the agent when the shared multimedia agent has no
 * device place yet, and tears it down again on release. Initialize reads the place and an
 * available interaction server from configuration, registers a channel, stores the enterprise
 * services and agent identity on the multimedia agent, then blocks until the channel's Opened or
 * Closed handler signals ConnectionEvent before registering the place device and logging on. The
 * Mode string it writes to the multimedia agent is what Release later reads, so only a
 * "Management" setup is undone. Release works in the reverse order and only once the place group
 * is empty.
 */
using System;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Platform.Commons.Protocols;
using Torravan.Enterprise.Protocols;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Device;
using Torravan.Platform.Configuration.Protocols.Types;
using IAgent = Torravan.Desktop.Modules.Core.Model.Agents.IAgent;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    /// <summary>
    /// Connects agents who only manage work queues to the interaction server when no media place
    /// already did.
    /// </summary>
    class MediaOpenMediaManagementExtension : IMediaManagementExtension
    {
        /// <summary>
        /// Serves both as the child logger name and as the owner name for the channel manager, so
        /// Register and Unregister must keep using this same value.
        /// </summary>
        private const string ExtensionName = "MediaOpenMediaManagementExtension";
        private ILogger log;
        private readonly IUnityContainer container;
        private IAgent agent;
        /// <summary>
        /// Stays null until Initialize runs, which is why Release checks it before reading Mode.
        /// </summary>
        private IAgentMultimedia AgentMultimedia { get; set; }
        /// <summary>
        /// Shared between Initialize and the two channel handlers; it only exists during the
        /// connection step of Initialize.
        /// </summary>
        private System.Threading.ManualResetEvent ConnectionEvent { get; set; }

        private readonly IConfigurationService configurationService;

        public MediaOpenMediaManagementExtension(ILogger log, IUnityContainer container, IAgent agent, IConfigurationService configurationService)
        {
            this.log = log.CreateChildLogger(ExtensionName);
            this.container = container;
            this.agent = agent;

            this.configurationService = configurationService;
        
        }

        public void Initialize()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Initialize");
            }

            // The Mode and DevicePlace stored on this object decide which branch runs here and
            // whether Release does anything.
            AgentMultimedia = container.Resolve<IAgentMultimedia>();
            // A null device place means no media login created the multimedia agent, so this
            // extension must build the connection itself.
            if (AgentMultimedia.DevicePlace == null)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("AgentMultimedia is not defined");
                }

                // Without a configured place there is no name for the place device, so setup stops
                // and DevicePlace stays null.
                if (agent.Place.ConfPlace == null)
                {
                    log.Warn("No place is defined");
                    return;
                }

                // The returned value is discarded.
                agent.Place.ConfPlace.GetTenantDBID();

                var placeNumber = agent.Place.ConfPlace.Name;
                
                CfgApplication applicationCfgServer = null;
                // Both a missing connection and a connection without a reference application end
                // in the warning below.
                var availableConnection = configurationService.GetAvailableConnection(CfgAppType.CFGInteractionServer);
                if (availableConnection != null)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat(
                            "[MediaOpenMediaManagementExtension] Get InxServer from {0}",
                            availableConnection);
                    }
                    applicationCfgServer = availableConnection.ReferenceApplication;
                }

                if (applicationCfgServer == null)
                {
                    log.Warn("Not found application type CFGInteractionServer");
                    return;
                }

                var openmediaProtocolManager = container.Resolve<IChannelManager>();
                // Release unregisters this channel by its name together with the same owner name.
                IClientChannel openmediaChannel = openmediaProtocolManager.Register(applicationCfgServer, ExtensionName);

                var entrepriseService = agent.EntrepriseService;
                // Release resolves the service under the same name to unregister the channel from
                // the interaction manager.
                IOpenMediaService openmediaService = entrepriseService.Resolve<IOpenMediaService>("openmediaService");
                openmediaService.AddChannel(openmediaChannel);
                UtilsMediaOpenMedia.AddESDKProtocol(openmediaChannel, log);
                var deviceService = entrepriseService.Resolve<IDeviceService>("deviceService");
                var channelService = entrepriseService.Resolve<IChannelService>("channelService");
                var identityService = entrepriseService.Resolve<IIdentityService>("identityService");

                // "Management" marks the connection as owned by this extension; Release tears down
                // only in this mode.
                AgentMultimedia.Mode = "Management";

                // The as cast gives null when the created identity is not an enterprise agent.
                AgentMultimedia.EntrepriseAgent = identityService.CreateIdentity(agent.ConfPerson.EmployeeID) as Torravan.Enterprise.Agent.IAgent;
                AgentMultimedia.IdentityService = identityService;
                AgentMultimedia.ChannelService = channelService;
                AgentMultimedia.DeviceService = deviceService;
                AgentMultimedia.Channel = openmediaChannel;

                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Register the Channel to InteractionManager {0}", ExtensionName);
                }

                // Release reverses both this registration and the event registration below,
                // removing events first.
                container.Resolve<IInteractionManager>().RegisterExternalChannel(AgentMultimedia.Channel, openmediaService);
                identityService.RegisterEvents(AgentMultimedia.EntrepriseAgent, AgentMultimedia.AgentEvent);
                // The place device is created using this place's name and tenant identifier.
                var devicePlace = deviceService.CreateDevice(placeNumber, "TenantName", (int)agent.Tenant.DBID, DeviceType.Place);

                // Created unsignaled so that WaitOne blocks until one of the channel handlers sets
                // it.
                ConnectionEvent = new System.Threading.ManualResetEvent(false);

                openmediaChannel.Opened += channel_Opened;
                openmediaChannel.Closed += channel_Closed;

                // An already opened channel needs neither the open call nor the wait, so the event
                // is closed right away.
                if (!ChannelState.Opened.Equals(openmediaChannel.State))
                {
                    openmediaChannel.OpenStraightWay();
                    // Blocks until the channel reports either Opened or Closed; both handlers set
                    // the event, so a failed open also releases the wait.
                    ConnectionEvent.WaitOne();
                }

                // Handlers are detached after the wait so later channel events do not touch the
                // closed wait handle.
                ConnectionEvent.Close();
                openmediaChannel.Opened -= channel_Opened;
                openmediaChannel.Closed -= channel_Closed;
                // Gives the multimedia agent its device place, which Release requires to be
                // non-null before tearing anything down.
                AgentMultimedia.RegisterDevicePlace(devicePlace);
                // Logs on only if no logon is already in progress.
                if (AgentMultimedia.IsLoggedOut && !AgentMultimedia.IsLoggingInProgress)
                {
                    AgentMultimedia.LogOn();
                }
            }
            else
            {
                // A media login already set things up; switching to this mode keeps Release from
                // tearing down a connection it does not own.
                if (AgentMultimedia.Mode != "ManagementAndMedia")
                {
                    // The inequality check avoids writing the mode again when it already holds
                    // this value.
                    AgentMultimedia.Mode = "ManagementAndMedia";
                }

                if (log.IsDebugEnabled)
                {
                    log.Debug("AgentMultimedia is already defined");
                }
            }
        }

        public void Release()
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("Release");
            }

            // Tears down only the connection this extension created.
            if ((AgentMultimedia != null) && (AgentMultimedia.Mode == "Management"))
            {
                // Stays null when the place still has group members, so the channel manager
                // unregistration below is skipped too.
                IClientChannel openmediaChannel = null;
                // Skipped while place group members remain, so media still using the place keep
                // the connection.
                if ((AgentMultimedia.DevicePlace != null) && (AgentMultimedia.DevicePlace.Group.Count == 0))
                {
                    // Mirrors RegisterEvents from Initialize, using the same identity and event
                    // handler stored on the multimedia agent.
                    AgentMultimedia.IdentityService.UnRegisterEvents(AgentMultimedia.EntrepriseAgent, AgentMultimedia.AgentEvent);

                    // A logged out agent is not logged off again.
                    if (!AgentMultimedia.IsLoggedOut)
                    {
                        AgentMultimedia.LogOff();
                    }

                    IOpenMediaService openmediaService = agent.EntrepriseService.Resolve<IOpenMediaService>("openmediaService");
                    // The unregistration from the interaction manager is skipped when the service
                    // cannot be resolved, but the device place is still unregistered.
                    if (openmediaService != null)
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.DebugFormat("Unregister the Channel to InteractionManager {0}", ExtensionName);
                        }

                        container.Resolve<IInteractionManager>().UnregisterExternalChannel(AgentMultimedia.Channel, openmediaService);
                    }

                    // The channel is read before the device place is unregistered, so it is still
                    // at hand for the channel manager step afterwards.
                    openmediaChannel = AgentMultimedia.Channel;
                    AgentMultimedia.UnregisterDevicePlace();
                }

                if (openmediaChannel != null)
                {
                    // Unregistering from the channel manager comes last, after the agent is logged
                    // off and the channel is removed from the interaction manager.
                    var openmediaProtocolManager = container.Resolve<IChannelManager>();
                    // Unregisters under the same owner name used when registering.
                    openmediaProtocolManager.Unregister(openmediaChannel.Name, ExtensionName);
                }
            }
        }

        /// <summary>
        /// Permissions that make this management extension applicable.
        /// </summary>
        public string[] ManagementTask()
        {
            // Two workbin permissions and one interaction management permission.
            return new[] { "InteractionWorkspace.Workbins.canUse", "InteractionWorkspace.Workbins.canUseMyTeamWorkbins", "InteractionWorkspace.InteractionManagement.canUse" };
        }

        private void channel_Opened(object sender, EventArgs e)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(ExtensionName + " Channel is Opened");
            }

            // Releases the WaitOne in Initialize once the channel is open.
            ConnectionEvent.Set();
        }

        private void channel_Closed(object sender, EventArgs e)
        {
            if (log.IsWarnEnabled)
            {
                log.Warn(ExtensionName + " Channel is Closed");
            }

            // Also releases the WaitOne, so a closed channel does not leave Initialize blocked;
            // setup continues and the place device is still registered.
            ConnectionEvent.Set();
        }
    }
}
