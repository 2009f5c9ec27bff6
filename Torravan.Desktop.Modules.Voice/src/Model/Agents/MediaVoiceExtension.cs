/*
 * Builds the voice and IM media an agent can log in with from configuration, then connects and
 * later disconnects each chosen media. PossibleMedia reloads the option sets from a configuration
 * snapshot that includes the place dictionary. It links connected TServers to switches and gathers
 * the place DNs, adding disaster-recovery paired DNs and, in SIP cluster mode, one generated DN.
 * It then creates devices and switch-policy virtual devices per switch and fills queue and login
 * choices for each media. InitializeMedia wires services, registers and opens a channel and
 * subscribes to DN and agent events for one media; ReleaseMedia undoes those steps. The option
 * fields and the DRList pair table are instance state that PossibleMedia writes and that the other
 * methods read afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Voice.Model.Interactions;
using Tomers.WPF.Localization;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Extensions;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.Utils.DataCenter;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Desktop.Modules.Core.IWException;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Microsoft.Practices.Composite;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.SwitchAbstraction;
using Torravan.Desktop.Infrastructure.Collections;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
	/// <summary>
	/// Media extension for MediaVoice objects; one media object can carry voice capacity, IM
	/// capacity or both, backed by a single DN and its virtual device.
	/// </summary>
	class MediaVoiceExtension : IMediaExtension
	{
        /// <summary>
        /// Key in the TServer application's "TServer" options section that GetSPLType checks for
        /// Alcatel A4400 DHS3 switches.
        /// </summary>
        private const string AgentSubstitue = "agent-substitute";

		/// <summary>
		/// Static, so one SimpleSwitchPolicy created by the SSP getter is shared by every instance
		/// of this extension.
		/// </summary>
		private static SimpleSwitchPolicy ssp;
		private ILogger log;
        private readonly IUnityContainer container;
		private readonly IConfigurationService configurationService;
		private readonly IEvaluateVoiceParty evaluateVoiceParty;
		/// <summary>
		/// Used by GetSPLType and by PossibleMedia to turn option strings such as "voice" and
		/// "multimedia" into a State value.
		/// </summary>
		private IConfigurationHelper configurationHelper;
		/// <summary>
		/// Starts as the default option set and is replaced by PossibleMedia; InitializeMedia,
		/// IsAutoReady and AutoNotReadyReason read whichever set was stored last.
		/// </summary>
		private CoreOptions coreOptions;
		private VoiceOptions voiceOptions;
		/// <summary>
		/// Filled on the first IsKnownSwitchConfigLabel call and kept; if ListRawSwitches returns
		/// null, it is asked again on the next call.
		/// </summary>
		private string[] listOfSwitches = null;
       

		public MediaVoiceExtension(ILogger log, IUnityContainer container, IConfigurationService configurationService, IEvaluateVoiceParty evaluateVoiceParty, IConfigurationHelper configurationHelper)
		{
			this.log = log.CreateChildLogger("MediaVoiceExtension");

			this.container = container;
			this.configurationService = configurationService;
			this.evaluateVoiceParty = evaluateVoiceParty;
			this.configurationHelper = configurationHelper;

            // Assigns a static property, so every VoiceParamView shares this container and each
            // new instance of this extension replaces it.
            Torravan.Desktop.Modules.Voice.Windows.MediaParam.VoiceParamView.Container = container;
			coreOptions = CoreOptions.Default;
			voiceOptions = VoiceOptions.Default;
		}

		#region " IMediaExtension Members"


		/// <summary>
		/// Each get builds a new template keyed to the MediaVoice data type, whose visual tree is a
		/// single VoiceParamView.
		/// </summary>
		public System.Windows.DataTemplate MediaDataDataTemplate
		{
			get
			{
                var dt = new DataTemplate(typeof(MediaVoice));
                var param = new FrameworkElementFactory(typeof(Torravan.Desktop.Modules.Voice.Windows.MediaParam.VoiceParamView));
                dt.VisualTree = param;
				return dt;
			}
		}

		/// <summary>
		/// Returns the same name as the Type property.
		/// </summary>
		public string DynamicViewNameActivator
		{
			get
			{
				return "MediaVoice";
			}
		}

		/// <summary>
		/// Connects one media after it has been built by PossibleMedia and chosen. The order is:
		/// services, cluster device swap, HA setup, media.Initialize, channel, protocol, events
		/// reset, connection wait, DN and agent event subscription, then a final check of the
		/// channel state. Blocks the calling thread while the channel opens.
		/// </summary>
		public void InitializeMedia(IMedia media, IEnterpriseServiceProvider enterpriseServiceProvider)
		{

            if (log.IsDebugEnabled)
                log.Debug("InitializeMediaVoice(" + media.Name + ")");
            // Any media that is not a MediaVoice is ignored without error.
            var mediaVoice = media as MediaVoice;
            if (mediaVoice == null)
                return;
            mediaVoice.DeviceService = enterpriseServiceProvider.Resolve<IDeviceService>("deviceService");
			// In cluster mode the configured DN may carry a different number from the SIP cluster
			// phone number. When it does, the DN is renamed to that number and the device is
			// rebuilt as an extension with a new virtual device on the switch.
			if (mediaVoice.IsSIPCluster && mediaVoice.SIPClusterPhoneNumber != mediaVoice.ConfDN.Number)
			{
				// A SwitchConfig with a single Extension entry; it matches the extension-only
				// policy that GetSPLType is asked for on the next line (containsExtension true,
				// position false).
				var stp = new SwitchConfig(new[] { DeviceType.Extension });
				var splType = GetSPLType(mediaVoice.ConfDN.Switch.Type, mediaVoice.TServer, configurationHelper, true, false);
				mediaVoice.ConfDN.Number = mediaVoice.SIPClusterPhoneNumber;
				mediaVoice.ConfDN.Name = mediaVoice.SIPClusterPhoneNumber;
				mediaVoice.ConfDN.DNLoginID = mediaVoice.SIPClusterPhoneNumber;
				var dvc = mediaVoice.DeviceService.CreateDevice(mediaVoice.SIPClusterPhoneNumber, configurationService.WorkingTenantName, DeviceType.Extension);
				// The new extension device is created before the old device is deleted, and the
				// new virtual device groups only that extension.
				mediaVoice.DeviceService.DeleteDevice(mediaVoice.Device);
				var vDevices = mediaVoice.DeviceService.CreateDevice(mediaVoice.ConfDN.Switch.Name, configurationService.WorkingTenantName, splType, stp, new[] { dvc });
				// Picks the virtual device named after the switch; if several share that name, the
				// last one enumerated is kept.
				foreach (var vDevice in vDevices)
				{
					if (vDevice.Name == mediaVoice.ConfDN.Switch.Name)
					{
						mediaVoice.Device = vDevice;
					}
				}
				log.DebugFormat("[Cluster]Created Device : {0} - {1}", dvc.Name, dvc.FQName);
			}
            // Both options on is a configuration conflict. A public warning alert naming
            // "media@TServer" is published and an error logged, but initialization goes on and the
            // HA branch below still runs.
            if (voiceOptions.ActiveReservedSipServerEnabled && coreOptions.DisasterRecoveryEnabled)
            {
                var alert = container
                    .Resolve<IEventAggregator>()
                    .GetEvent<AlertEvent>();

                alert.Publish(new AlertWarning(AlertSection.Public)
                {
                    Id = "ChannelException.HABCConflict",
                    Target = "Text",
                    Parameters = new object[] { media.Name + "@" + mediaVoice.TServer.Name }
                });
                log.Error("Configuration error: options\"disaster-recovery.enabled\" and \"active-reserved-sip-server.enabled\"cannot be set to \"True\" together");
            }
            // SIP Super HA is set up only for SIP media or IM-capable media when active-reserved
            // SIP server is enabled; otherwise SIPSuperHA is cleared to null.
            if (voiceOptions.ActiveReservedSipServerEnabled)
            {
                if (media.IsSIPMedia || mediaVoice.IsIMMediaCapacity)
                {
                    // When the HA object reports a TServer, that TServer replaces the media's
                    // configured one and is the one used for channel registration below.
                    mediaVoice.SIPSuperHA = container.Resolve<ISuperHA>();
                    mediaVoice.SIPSuperHA.Initialize(mediaVoice.ConfDN);
                    if (mediaVoice.SIPSuperHA.TServer != null)
                    {
                        mediaVoice.TServer = mediaVoice.SIPSuperHA.TServer;
                    }
                }
                else
                {
                    mediaVoice.SIPSuperHA = null;
                }
            }
            else
            {
                mediaVoice.SIPSuperHA = null;
            }

            if (log.IsDebugEnabled)
                log.Debug(string.Format("Get Channel '{0}'", mediaVoice.TServer.Name));
            media.Initialize();

            // Cluster media take their channel from the preferred data center; other media
            // register one with the channel manager by TServer and DN number, and ReleaseMedia
            // unregisters it by channel name and DN number.
            var channelManager = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>();
            IClientChannel channel;
            if (mediaVoice.IsSIPCluster)
            {
                channel = mediaVoice.ClusterDisasterRecovery.GetPreferredDataCenter().Channel;
                // A cluster without a channel on its preferred data center fails at once with
                // TserverNotDefined, before any event or service is wired.
                if ( channel == null)
                {
                    log.ErrorFormat("[Cluster] the channel of preferred DataCenter is null, {0}", media.LogSet);
                    throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.TserverNotDefined, new object[] { media.Name});
                }
            }
            else
            {
                channel = channelManager.Register(mediaVoice.TServer, mediaVoice.ConfDN.Number);
            }

            // The IM service is resolved only for IM-capable media that do not already have one.
            if (mediaVoice.IsIMMediaCapacity && mediaVoice.IMService == null)
            {
                mediaVoice.IMService = enterpriseServiceProvider.Resolve<IIMService>("IMService");
            }
            MediaVoiceHelper.AddESDKProtocol(channel, mediaVoice, log);

            var pstService = enterpriseServiceProvider.Resolve<PSTServiceImpl>("PSTService");
            mediaVoice.PSTService = pstService;

			media.Channel = channel;

            // The PrivateInfo handler is attached to the protocol only for SIP media whose
            // disaster recovery was enabled in PossibleMedia.
            if (media.IsSIPMedia && mediaVoice.disasterRecovery.IsEnabled)
            {
                media.Channel.Protocol.Received += mediaVoice.PrivateInfo;
            }
            var voiceService = enterpriseServiceProvider.Resolve<IVoiceService>("voiceService");
            mediaVoice.VoiceService = voiceService;
            // Cluster channels are not added to the voice service here; only directly registered
            // channels are.
            if (!mediaVoice.IsSIPCluster)
            {
                voiceService.AddChannel(media.Channel);
            }

            // With login errors suppressed under disaster recovery, the media starts in
            // ConnectionLost so a failed connection below leaves it in that state instead of
            // raising.
            if (coreOptions.BCSupressLoginErrors && mediaVoice.disasterRecovery.IsEnabled)
            {
                media.MediaState.State = Torravan.Desktop.Modules.Core.Model.Agents.Status.ConnectionLost;
            }

            // Both wait events are reset before the channel is opened, so the WaitOne calls below
            // block for a fresh signal rather than passing on an old one.
            if (mediaVoice.IsSIPCluster)
            {
                mediaVoice.ClusterLoginAvailabilityEvent.Reset();
            }

            media.ConnectedEvent.Reset();
            var channelService = enterpriseServiceProvider.Resolve<IChannelService>("channelService");
            // The channel is opened only if it is not already open. Both paths call WaitOne
            // without a timeout, so this thread waits until the event is set elsewhere.
            if (!ChannelState.Opened.Equals(media.Channel.State))
			{
                if (mediaVoice.IsSIPCluster)
                {
                    log.Debug("[Cluster]Opening Initial Connection");
                    // The search for an available data center starts from the one that owns the
                    // current channel.
                    mediaVoice.ClusterDisasterRecovery.ContinueSearchFrom(mediaVoice.ClusterDisasterRecovery.GetCurrentDataCenter(media.Channel));
                    log.Debug("[Cluster]Prefered site is monitored for connection");
                    mediaVoice.ClusterLoginAvailabilityEvent.WaitOne();
                    // After the cluster wait ends, MustReload aborts initialization with
                    // MediaMustReload instead of going on with a stale setup.
                    if (mediaVoice.MustReload)
                    {
                        throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.MediaMustReload, new object[] { media.Name });
                    }
                }
                else
                {
                    media.Channel.OpenStraightWay();
                    media.ConnectedEvent.WaitOne();
                    // A direct channel that still failed to open is only logged here; the check at
                    // the end of this method turns it into an exception after events are
                    // subscribed.
                    if (!ChannelState.Opened.Equals(media.Channel.State))
					{
						log.DebugFormat("[TServer Connection] Not HA Tserver({0}) cannot be contacted", media.Channel.Name);
					}
				}
			}
			log.Debug("SubscribeMediaVoice(" + media.Name + ") for DNEvents");



			// DN events are subscribed on the media's device before the agent identity is created.
			media.DeviceService.RegisterEvents(media.Device, mediaVoice.DnEvent);


            // If no identity service is resolved, the agent identity, agent events and device
            // registration are all skipped.
            var identityService = enterpriseServiceProvider.Resolve<IIdentityService>("identityService");
            if (identityService != null)
            {
                media.EntrepriseAgent = identityService.CreateIdentity(mediaVoice.LoginId, null) as Torravan.Enterprise.Agent.IAgent;

                log.Debug("SubscribeMediaVoice(" + media.Name + ") for AgentEvents");
                identityService.RegisterEvents(media.EntrepriseAgent, mediaVoice.AgentEvent);
                identityService.SetDevice(media.EntrepriseAgent, media.Device);
                media.IdentityService = identityService;

                // RegisterDevice with the channel service runs only for non-cluster media.
                if (mediaVoice.IsSIPCluster == false)
                {
                    mediaVoice.RegisterDevice(channelService);
                }

            }
            
			// Last check on the channel. In disaster-recovery mode with suppressed errors it
			// returns quietly with the media left in ConnectionLost; otherwise it throws
			// TserverNotDefined, naming "@All Datacenters" for a cluster.
			if (!ChannelState.Opened.Equals(media.Channel.State))
			{
                if (coreOptions.BCSupressLoginErrors && mediaVoice.disasterRecovery.IsEnabled)
                {
                    log.InfoFormat("[Initialize in DR mode]Warning Channel is closed ...");
                    return;
                }
                
                
                if (mediaVoice.IsSIPCluster)
                {
                    log.InfoFormat("[Initialize in Cluster mode]No Available Datacenters, waiting for avialability...");
                    throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.TserverNotDefined, new object[] { media.Name + "@All Datacenters" });
                } else
                {
                    throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.TserverNotDefined, new object[] { media.Name});
                }
			}
		}
		
		/// <summary>
		/// Tears down a media in roughly the reverse order of InitializeMedia. Release, closing
		/// ConnectedEvent and LogOff run outside the try block, so their exceptions reach the
		/// caller. Failures in the unsubscribe and unbind steps are logged and published as a login
		/// error alert, and are not rethrown.
		/// </summary>
		public void ReleaseMedia(IMedia media, IEnterpriseServiceProvider enterpriseServiceProvider)
		{
            if (log.IsDebugEnabled)
                log.Debug("ReleaseMediaVoice(" + media.Name + ")");

            var mediaVoice = media as IMediaVoice;
            if (mediaVoice == null)
                return;
            // A media without a channel was never connected or was already released, so nothing
            // else is done.
            if (mediaVoice.Channel == null)
            {
                log.Debug("ReleaseMediaVoice(" + media.Name + ") chanel is null");
                return;
            }


            media.Release();

			if (media.ConnectedEvent != null)
			{
				media.ConnectedEvent.Close();
			}

            // LogOff is sent only when the media is in service and not already logged off.
            if (!media.IsOutOfService && !media.IsLogOff)
            {
                media.LogOff();
            }

			try
			{
                if (media.IdentityService != null)
                {
                    media.IdentityService.UnRegisterEvents(media.EntrepriseAgent, mediaVoice.AgentEvent);
                    media.IdentityService.DeleteIdentity(media.EntrepriseAgent);
                }

                if (media.DeviceService != null)
                {
                    media.DeviceService.UnRegisterEvents(media.Device, mediaVoice.DnEvent);
                }
				// The device is unbound from the channel first, then the channel reference is
				// cleared from the media.
				var channelService = enterpriseServiceProvider.Resolve<IChannelService>("channelService");
                if (channelService != null)
                {
                    log.InfoFormat("UnbindDevice " + media.LogSet);

                    channelService.UnbindDevice(media.Device, media.Channel);
                    // Kept in a local because media.Channel is set to null before the channel is
                    // used for the device count and unregistration.
                    var releasedClientChannel = media.Channel;
                    media.Channel = null;


                    var devices = channelService.ListDevices(releasedClientChannel.Name);

                    // A channel is removed from the voice service only when no device remains
                    // bound to it, so a channel shared by several media stays in use until the
                    // last one is released.
                    if (devices == null || (devices != null && devices.Count() == 0))
                    {
                        if (mediaVoice.VoiceService != null)
                        {
                            mediaVoice.VoiceService.RemoveChannel(releasedClientChannel);
                        }
                    }

                    // The channel manager entry is removed by channel name and DN number, for
                    // every release that reaches this point, even when the channel still has other
                    // devices.
                    var chsm = container.Resolve<Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager>();
                    chsm.Unregister(releasedClientChannel.Name, mediaVoice.ConfDN.Number);

                }
			}
			catch (Exception e)
			{
				// The exception message is the only alert parameter, and the alert is shown under
				// the "login" section.
				var alert = container
					.Resolve<IEventAggregator>()
				    .GetEvent<AlertEvent>();

				object[] parameters = new object[] { e.Message };

				alert.Publish(new AlertError("login")
				{
					Id = "Windows.ErrorLoginView.Error",
					Target = "Text",
					Parameters = parameters
				});

				log.Error("Exception in ReleaseMediaVoice", e);
			}
		}

		public string Type
		{
			get
			{
				return "MediaVoice";
			}
		}

		/// <summary>
		/// The image source comes from the localized dictionary entry picked the same way as in
		/// GetMediaImageDefinitionKey. The combined voice-and-IM test runs first, so a media with
		/// both capacities gets the VoiceIM image and not the IM one.
		/// </summary>
		public BitmapImage GetMediaBitmapImage(IMedia media)
		{
			BitmapImage bitmapImage = null;
            if (media.IsMediaCapacities(new[] { "im", "voice" }))
			{
				bitmapImage = new BitmapImage(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.VoiceIM", "Source"), UriKind.RelativeOrAbsolute));
			}
            else if (media.IsMediaCapacity("im"))
            {
                bitmapImage = new BitmapImage(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.IM", "Source"), UriKind.RelativeOrAbsolute));
            }
            else
            {
                bitmapImage = new BitmapImage(new Uri(LanguageDictionary.Current.Translate<string>("Common.Images.Media.Voice", "Source"), UriKind.RelativeOrAbsolute));
            }
            // Freezing makes the WPF image read-only, so it can be shared and used from other
            // threads.
            if (bitmapImage != null && bitmapImage.CanFreeze)
            {
                bitmapImage.Freeze();
            }
			return bitmapImage;
		}

        /// <summary>
        /// Key selection must stay in step with GetMediaBitmapImage: combined voice and IM first,
        /// then IM alone, and Voice for everything else.
        /// </summary>
        public string GetMediaImageDefinitionKey(IMedia media)
        {
            if (media.IsMediaCapacities(new[] { "im", "voice" }))
            {
                return "Common.Images.Media.VoiceIM";
            }
            if (media.IsMediaCapacity("im"))
            {
                return "Common.Images.Media.IM";
            }
            return "Common.Images.Media.Voice";
        }


		/// <summary>
		/// For a voice-and-IM media, IM auto-ready wins when true, otherwise the voice setting
		/// decides; for example IM false and voice true gives true. Reads voiceOptions as last set
		/// by PossibleMedia.
		/// </summary>
		public bool IsAutoReady(IMedia media)
		{
			var switchLoginVoiceAutoReady = voiceOptions.LoginVoiceAutoReady;
			var switchLoginIMAutoReady = voiceOptions.LoginIMAutoReady;

			if (media.IsMediaCapacities(new[] { "im", "voice" }))
			{
				return switchLoginIMAutoReady ? true : switchLoginVoiceAutoReady;
			}

			if (media.IsMediaCapacity("im"))
			{
				return switchLoginIMAutoReady;
			}

			return switchLoginVoiceAutoReady;
		}

		/// <summary>
		/// For a voice-and-IM media, the voice reason is used unless it is null or empty, in which
		/// case the IM reason is returned, which may itself be empty.
		/// </summary>
		public string AutoNotReadyReason(IMedia media)
		{
			var switchLoginVoiceAutoNotReadyReason = voiceOptions.LoginVoiceAutoNotReadyReason;
			var switchLoginIMAutoNotReadyReason = voiceOptions.LoginIMAutoNotReadyReason;

			if (media.IsMediaCapacities(new[] { "im", "voice" }))
			{
				return string.IsNullOrEmpty(switchLoginVoiceAutoNotReadyReason) ? switchLoginIMAutoNotReadyReason : switchLoginVoiceAutoNotReadyReason;
			}

			if (media.IsMediaCapacity("im"))
			{
				return switchLoginIMAutoNotReadyReason;
			}

			return switchLoginVoiceAutoNotReadyReason;
		}

        /// <summary>
        /// The same two task names gate media creation in PossibleMedia.
        /// </summary>
        public virtual string[] MediaTask()
        {
            return new string[] { "InteractionWorkspace.Voice.canUse", "InteractionWorkspace.IM.canUse" };
        }
		#endregion

		/// <summary>
		/// A zero DBID or a null collection never matches; otherwise true as soon as any tenant has
		/// the same DBID.
		/// </summary>
		private static bool ContainsTenant(ICollection<CfgTenant> collection, int dbid)
		{
			if (dbid == 0 || collection == null) return false;

			foreach (var item in collection)
			{
				if (dbid == item.DBID)
					return true;
			}

			return false;
		}

        /// <summary>
        /// The hashtable maps TServer application objects to their switch; a TServer that is not a
        /// key gives null, because the Hashtable indexer returns null for a missing key.
        /// </summary>
        protected static CfgSwitch GetSwitch(Hashtable switchs, CfgApplication cfgTsrv)
        {
            return (CfgSwitch)switchs[cfgTsrv];
        }

        /// <summary>
        /// Reverse lookup by switch DBID. Hashtable enumeration order is not defined, so if two
        /// TServers share a switch, which one is returned is not fixed. Returns null when none
        /// match.
        /// </summary>
        protected static CfgApplication GetTServer(Hashtable switchs, CfgSwitch cfgSwtich)
        {
            foreach (var item in switchs.Keys)
            {
                if (((CfgSwitch)switchs[item]).DBID.Equals(cfgSwtich.DBID))
                {
                    return item as CfgApplication;
                }
            }

            return null;
        }

		/// <summary>
		/// Creates the shared SimpleSwitchPolicy on first use and returns it afterwards.
		/// </summary>
		private SimpleSwitchPolicy SSP
		{
			get
			{
				if (ssp == null)
				{
					ssp = new SimpleSwitchPolicy();
				}

				return ssp;
			}
		}

		/// <summary>
		/// Checks a label against the raw switch list from the policy. An unknown label is logged
		/// at warning level with the full list, one per line, and yields false, as does a null
		/// list.
		/// </summary>
		private bool IsKnownSwitchConfigLabel(string switchPolicyLabel)
		{
			if (listOfSwitches == null)
			{
				listOfSwitches = SSP.ListRawSwitches();
			}

			if (listOfSwitches != null)
			{
				if (listOfSwitches.Contains(switchPolicyLabel)) { return true; }

				var sb = new StringBuilder();
				foreach (var item in listOfSwitches)
				{
					sb.Append(item + "\n");
				}

				if (log.IsWarnEnabled)
					log.WarnFormat("switch policy '{0}' is unknown \n{1}", switchPolicyLabel, sb);
			}

			return false;
		}

        /// <summary>
        /// Maps a switch type to a switch policy label; containsExtension and ContainsPosition come
        /// from whether the switch's DNs include extensions or ACD positions. A null type and any
        /// type not listed both fall back to "LucentDefinityG3", with a warning.
        /// </summary>
        private string GetSPLType(CfgSwitchType? type, Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgApplication tserver, IConfigurationHelper configurationHelper, bool containsExtension, bool ContainsPosition)
		{
            if (type == null)
            {
                log.WarnFormat("GetSPLType CfgSwitchType is not defined Tserver:{0}", tserver.Name);
                return "LucentDefinityG3";
            }
            if (log.IsDebugEnabled)
                log.DebugFormat("GetSPLType CfgSwitchType:{0} Tserver:{1}", type.ToString(), tserver.Name);

            KeyValueCollection tserverAnnex;
           
			switch (type)
			{
				case CfgSwitchType.CFGAlcatelA4400DHS3:
                    // With no TServer the annex check is skipped and the choice below rests only
                    // on the DN kinds.
                    if (tserver != null)
					{
						tserverAnnex = (KeyValueCollection)tserver.Options["TServer"];

						if (tserverAnnex != null && tserverAnnex.ContainsKey(AgentSubstitue))
						{
                            
							// Any result other than State.False, including an unparsed value,
							// selects Substitute mode once the key is present.
							if (!configurationHelper.GetBoolean(tserverAnnex[AgentSubstitue] as string).Equals(Torravan.Desktop.Modules.Core.Model.Configuration.State.False))
							{
								return "AlcatelA4400DHS3::Substitute";
							}
						}
					}
					// Extensions without positions also select Substitute. For example
					// containsExtension true and ContainsPosition false gives
					// "AlcatelA4400DHS3::Substitute", and both true gives Classic.
					if (containsExtension && !ContainsPosition)
					{
						log.Info("Perhaps,it is an AlcatelA4400DHS3 in Emulated Mode. So choosen 'AlcatelA4400DHS3::Substitute' Mode");
						return "AlcatelA4400DHS3::Substitute";
					}
					return "AlcatelA4400DHS3::Classic";
				case CfgSwitchType.CFGAspectACD:
					return "AspectCallCenter";
                case CfgSwitchType.CFGEricssonMD110:
					return "EricssonMD110";
				// Cisco gets the MultiDN position policy only when the switch has both extensions
				// and ACD positions; otherwise "CiscoCM::8.1.2".
				case CfgSwitchType.CFGCiscoCallManager:
                    if (containsExtension)
                    {
                        if (ContainsPosition)
                        {
                            return "CiscoCM::MultiDN::Position";
                        }
                    }
					return "CiscoCM::8.1.2";

				case CfgSwitchType.CFGNECNEAX:
					return "NEC";
                case CfgSwitchType.CFGNortelMeridian:
                case CfgSwitchType.CFGNortelMeridianCallCenter:
                    return "NortelMeridianCallCenter::MLS";
                case CfgSwitchType.CFGSIPSwitch:
                case CfgSwitchType.CFGAlcatelA4400SIP:
                    return "SIPSwitch::8.0.4";
                case CfgSwitchType.CFGSiemensHicom300E:
					return "SiemensHicom300E";
                case CfgSwitchType.CFGSiemensHicom300H:
					return "SiemensHicom300H";
                case CfgSwitchType.CFGSiemensHiPath4000:
					return "SiemensHiPath4000";
                case CfgSwitchType.CFGRockwellSpectrum:
					return "RockwellSpectrum";
                case CfgSwitchType.CFGNortelDMS100:
					return "NortelDMS100";
				case CfgSwitchType.CFGEADSIntecomM6880:
					return "EADSIM6880";
				case CfgSwitchType.CFGNECSV7000:
					return "NECSV7000";
			}

			log.WarnFormat("GetSPLType, Use the default switch policy for CfgSwitchType:{0}", type.ToString());
			return "LucentDefinityG3";
		}

		/// <summary>
		/// Only ACD position and extension have device types; a null or any other DN type maps to
		/// Unknown.
		/// </summary>
		private static DeviceType TranslateDnType(CfgDNType? type)
		{
			if (type.HasValue)
			{
				CfgDNType cdnT = (CfgDNType)type;

				if (type.HasValue)
				{
					switch (cdnT)
					{
                        case CfgDNType.CFGACDPosition:
                            return DeviceType.Acdposition;
						case CfgDNType.CFGExtension:
							return DeviceType.Extension;
					}
				}
			}

			return DeviceType.Unknown;
		}

		/// <summary>
		/// Sets display formats only for a group of more than one media. A media whose DN number
		/// occurs more than once in the group shows its switch name too. For example DN 5001 on
		/// switches A and B both show "(5001@A)" and "(5001@B)", while a lone 6001 shows "(6001)".
		/// A group of zero or one media is left unchanged.
		/// </summary>
		private static void SetName(IEnumerable<IMediaVoice> medias)
		{
            string[] arrLocVal = new string[medias.Count()];
			string workDN = "";
			int caunt = 0;
			if (medias.Count() > 1)
			{
				foreach (IMediaVoice item in medias)
				{
					workDN = item.ConfDN.Number;
					arrLocVal[caunt] = workDN;
					caunt++;
				}

				foreach (IMediaVoice item in medias)
				{
					workDN = item.ConfDN.Number;
                    // Counts how many entries of the collected numbers equal this media's number;
                    // more than one means the number is ambiguous without the switch.
                    var filter = arrLocVal.Cast<string>().Where(value => value == item.ConfDN.Number);
					if (filter.Count() > 1)
					{
                        item.DisplayMediaVoice.DefaultOptionFormat = "$Media.Name$ ($Media.Number$@$Media.SwitchName$)";
					}
					else
					{
                        item.DisplayMediaVoice.DefaultOptionFormat = "$Media.Name$ ($Media.Number$)";
					}
				}
			}
		}


		/// <summary>
		/// Updates display formats for the voice, IM and voice-and-IM groups when there are at
		/// least two voice media. It then always sorts the whole list with MediaVoiceComparer.
		/// </summary>
		private static void UpdateMediaVoiceNameAndSort(List<IMedia> mediaList)
		{
			var res = mediaList.Cast<IMedia>().Where(media => (media is IMediaVoice));
			if (res.Count() > 1)
			{
				var item = res.First();

			    var voice = res.Cast<IMediaVoice>().Where(value => value.IsMediaCapacity("voice"));
			    var im = res.Cast<IMediaVoice>().Where(value => value.IsMediaCapacity("im"));
			    var voiceIM = res.Cast<IMediaVoice>().Where(value => value.IsMediaCapacities(new[] { "im", "voice" }));

			    SetName(voice);
                SetName(im);
                SetName(voiceIM);
			}

			mediaList.Sort(new MediaVoiceComparer());
		}

		/// <summary>
		/// Orders media so that IMediaVoice entries come before any other media. Voice entries with
		/// the same capacity set are ordered by switch name, ignoring case when deciding equality,
		/// and then by DN number.
		/// </summary>
		protected class MediaVoiceComparer : IComparer<IMedia>
		{

			public int Compare(IMedia x, IMedia y)
			{
				IMediaVoice vx = x as IMediaVoice;
				IMediaVoice vy = y as IMediaVoice;

				// Two non-voice media compare equal; a voice media against a non-voice one is -1,
				// and a non-voice x against anything else falls through to 1.
				if (vy == null && vx == null)
				{
					return 0;
				}
				if (vx != null)
				{
					if (vy == null)
					{
						return -1;
					}
					// Same capacities as y: switch names equal without regard to case go by DN
					// number, otherwise by switch name with CompareTo.
					if (vx.IsMediaCapacities(vy.MediaCapacities.ToArray()))
					{
						if (vx.SwitchName.Equals(vy.SwitchName, StringComparison.OrdinalIgnoreCase))
						{
							return vx.ConfDN.Number.CompareTo(vy.ConfDN.Number);
						}
						return vx.SwitchName.CompareTo(vy.SwitchName);
					}

					// A voice-capable x sorts first when capacity sets differ; otherwise x goes
					// after a voice-capable y and before one without voice.
					if (vx.IsVoiceMediaCapacity)
					{
						return -1;
					}

					if (vx.MediaCapacities.Contains("Voice"))
					{
						if (vy.IsVoiceMediaCapacity)
						{
							return 1;
						}
						return -1;
					}

					if (vy.IsVoiceMediaCapacity)
					{
						return 1;
					}
                    return -1;
				}

				return 1;
			}
		}

		/// <summary>
		/// Finds the other TServer of this TServer's disaster-recovery pair in DRList. The
		/// TServer's "interaction-workspace" options give the pair name ("default" when absent) and
		/// the site. A preferred site looks up "dr-peer", a peer site looks up "preferred". Returns
		/// null for a missing section, an unknown site, an unknown pair or a missing role.
		/// </summary>
		private CfgApplication GetPairTServer(CfgApplication tsrv)
		{
			if (tsrv != null && tsrv.Options != null)
			{
				var ivr = tsrv.Options.GetAsKeyValueCollection("interaction-workspace");
				if (ivr == null)
				{
					log.DebugFormat("[DisasterRecovery] TServer {0} is not configured for DisacterRecovery", tsrv.Name);
					return null;
				}

				var drname = ivr.GetAsString("disaster-recovery.name");
				if (drname == null)
				{
					drname = "default";  // By default there is one pair per environment. Use this option to define several pairs.
				}
				// A null site skips the lookup, so the method returns null.
				var site = ivr.GetAsString("disaster-recovery.site");
				string role = null;
				if (site != null)
				{
					/// Deternime, which counterpart we want to find
					if (site == coreOptions.DisasterRecoveryPreferred)
					{
						role = "dr-peer";
					}
					else if (site == coreOptions.DisasterRecoveryPeer)
					{
						role = "preferred";
					}
					else
					{
						log.DebugFormat("[DisasterRecovery] TServer {0} is wrongly configured for DisacterRecovery", tsrv.Name);
						return null;
					}

					// Example: site equal to the preferred option and no pair name gives
					// DRList["default"]["dr-peer"] if that role was registered by
					// AddDisasterRecovery.
					SortedList<string, CfgApplication> tservers;

					if (DRList.ContainsKey(drname))
					{
						tservers = DRList[drname];
					}
					else
					{
						log.DebugFormat("[DisasterRecovery] TServer {0} pair is not configured for DisacterRecovery. PairID=\"{1}\"", tsrv.Name, drname);
						return null;
					}

					if (tservers.ContainsKey(role))
					{
						return tservers[role];
					}
				}
			}
			return null;
		}


		/// <summary>
		/// Finds a TServer by comparing switch objects with ==, unlike GetTServer which compares
		/// DBIDs. Returns the first match in enumeration order or null.
		/// </summary>
		private CfgApplication GetTServerFromSwitch(Hashtable switchs, CfgSwitch sw)
		{
			foreach (var tsrv in switchs.Keys)
			{
				if ((CfgSwitch)(switchs[tsrv]) == sw)
				{
					log.DebugFormat("[DisasterRecovery]Voice:: found  TServer  {0} from switch {1} ", ((CfgApplication)(tsrv)).Name, sw.Name);
                    return tsrv as CfgApplication;
				}
			}
			log.DebugFormat("[DisasterRecovery]Voice:: Impossible to match TServer with switch '{0}'", sw != null ? sw.Name: "null");
			return null;
		}

		/// <summary>
		/// Finds the DN with the same number on the paired switch for a place DN. Requires disaster
		/// recovery to be enabled and at least one registered pair.
		/// </summary>
		private CfgDN GetDisasterRecoveryDN(Hashtable switchs, CfgDN primDN)
		{
			if (!(coreOptions.DisasterRecoveryEnabled && DRList.Count >= 1))
			{
				return null;
			}

			// Tries the TServer set on the DN's switch first, then the TServer linked to that
			// switch in the table built from connected applications.
			var tsrv = GetPairTServer(primDN.Switch.TServer);
			if (tsrv == null)
			{
				tsrv = GetPairTServer(GetTServerFromSwitch(switchs, primDN.Switch));
			}

			if (tsrv != null)
			{
				var sw = GetSwitch(switchs, tsrv);
				if (sw != null)
				{
					// The paired DN is looked up by number and switch DBID, so both sites must use
					// the same DN number.
					var qry = new CfgDNQuery();
					qry.DnNumber = primDN.Number;
					qry.SwitchDbid = sw.DBID;
					var pairedDN = configurationService.RetrieveObject<CfgDN>(qry);

					if (pairedDN != null)
					{
						log.DebugFormat("[DisasterRecovery] Found paired DN {0}@{1} for {2}@{3}", pairedDN.Number, pairedDN.Switch.Name, primDN.Number, primDN.Switch.Name);
						return pairedDN;
					}
				}
				else
				{
					log.DebugFormat("[DisasterRecovery] Switch not Found for TSerevr {0}", tsrv.Name);
				}
			}
			return null;
		}

		/// <summary>
		/// Registers a connected TServer in DRList under its pair name and role. Each role keeps
		/// the first TServer registered. A TServer already in the pair is not added again under the
		/// other role.
		/// </summary>
		private void AddDisasterRecovery(CfgApplication tsrv)
		{
			if (coreOptions.DisasterRecoveryEnabled)
			{
				var ivr = tsrv.Options.GetAsKeyValueCollection("interaction-workspace");
				if (ivr == null)
				{
					log.DebugFormat("TServer {0} is not configured for DisacterRecovery", tsrv.Name);
					return;
				}

				var site = ivr.GetAsString("disaster-recovery.site");
				// A missing pair name falls back to "default", matching GetPairTServer so both use
				// the same key.
				var drname = ivr.GetAsString("disaster-recovery.name");
				if (drname == null)
				{
					drname = "default";  // By default there is one pair per environment. Use this option to define several pairs.
				}
				if (site != null)
				{
					// A TServer with a site adds its pair to DRList even if its site matched
					// neither option, so the pair can exist with fewer than two roles.
					SortedList<string, CfgApplication> tservers;

					if (DRList.ContainsKey(drname))
					{
						tservers = DRList[drname];
					}
					else
					{
						tservers = new SortedList<string, CfgApplication>(2);
					}

					// Site strings are compared with the preferred and peer options by exact
					// string equality.
					if (site == coreOptions.DisasterRecoveryPreferred)
					{
						if (!tservers.ContainsKey("preferred"))
						{
							if (tservers.Values.Contains(tsrv))
							{
								log.InfoFormat("[DisasterRecovery] already added tserver {0} as preferred to pair \"{1}\" double configuration?", tsrv.Name, drname);
							}
							else
							{
								log.DebugFormat("[DisasterRecovery] add tserver {0} as preferred to pair \"{1}\"", tsrv.Name, drname);
								tservers.Add("preferred", tsrv);
							}
						}
						else
						{
							log.DebugFormat("[DisasterRecovery] Preferred site {0} is already defined for DR-Pair with ID {1};", site, drname);
						}
					}
					else if (site == coreOptions.DisasterRecoveryPeer)
					{
						if (!tservers.ContainsKey("dr-peer"))
						{
							if (tservers.Values.Contains(tsrv))
							{
								log.InfoFormat("[DisasterRecovery] already added tserver {0} as dr-peer to pair \"{1}\" double configuration?", tsrv.Name, drname);
							}
							else
							{
								log.DebugFormat("[DisasterRecovery] add tserver {0} as dr-peer to pair \"{1}\"", tsrv.Name, drname);
								tservers.Add("dr-peer", tsrv);
							}
						}
						else
						{
							log.DebugFormat("[DisasterRecovery]DR-peer site {0} is already defined for DR-Pair with ID {1};", site, drname);
						}
					}
					else
					{
						log.DebugFormat("TServer {0} has  misconfigured site {1} for DisacterRecovery", tsrv.Name, site);
					}
					if (!DRList.ContainsKey(drname))
					{
						DRList.Add(drname, tservers);
					}
				}
			}
		}

		/// <summary>
		/// Compares by DBID; a null collection or DN is never contained. The generated cluster DN
		/// has DBID 0 and is added without this check.
		/// </summary>
		private bool IsCfgDNContained(ICollection<CfgDN> placeDNsExtended, CfgDN dn)
		{
			if (placeDNsExtended != null && dn != null)
			{
				foreach (var item in placeDNsExtended)
				{
					if (item.DBID == dn.DBID)
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Pair name to a role map ("preferred", "dr-peer") to TServer. It is filled by
		/// AddDisasterRecovery during PossibleMedia and read by GetPairTServer and
		/// GetDisasterRecoveryDN, and nothing in this class removes entries.
		/// </summary>
		private SortedList<string, SortedList<string, CfgApplication>> DRList = new SortedList<string, SortedList<string, CfgApplication>>();

		/// <summary>
		/// Picks the SIP cluster phone number. An empty option falls back to the recent number
		/// stored for the switch, and to "" if none. The literal "$Agent.EmployeeId$" is replaced
		/// by the agent's employee ID, or "" if that is null. Any other value is used as is.
		/// </summary>
		private string GetphoneNumberDNLess(IAgent agent, string switchName)
		{
			var phoneNumber = voiceOptions.LoginSIPClusterPhoneNumber;
			if (string.IsNullOrEmpty(phoneNumber))
			{
				phoneNumber = voiceOptions.GetLoginSIPClusterRecentPhoneNumber(switchName);
				if (phoneNumber == null)
				{ return ""; }
				return phoneNumber;
			}
			else if ("$Agent.EmployeeId$" == phoneNumber)
			{
				phoneNumber = agent.ConfPerson.EmployeeID;
				if (phoneNumber == null) { return ""; }
			}

			return phoneNumber;
		}

		/// <summary>
		/// Builds DN user properties from every configuration key starting with "cluster.dn.", with
		/// the prefix stripped. For example, key "cluster.dn.foo" becomes "foo". The value is read
		/// as a string with "" as default.
		/// </summary>
		private KeyValueCollection CreateDNUserProperties()
		{
			var configManager = container.Resolve<IConfigManager>();
			var keystr = "cluster.dn.";
			KeyValueCollection kv = new KeyValueCollection();
			foreach (var key in configManager.AllKeys)
			{
				if (key.StartsWith(keystr))
				{
					var keyname = key.Substring(keystr.Length);
					kv.Add(keyname, configManager.GetValueAsString(key, ""));
				}
			}
			return kv;
		}

        /// <summary>
        /// Returns the media the agent may log in with for this place. Any exception inside the
        /// main block is logged and ends the build early, and the media built so far are still
        /// returned after the login fallback below. Also replaces coreOptions and voiceOptions and
        /// adds to DRList.
        /// </summary>
        public IList<IMedia> PossibleMedia(IPlace place)
		{
			// The option sets are rebuilt from a fresh snapshot that includes the place's
			// dictionary and stored in fields, so later calls to InitializeMedia, IsAutoReady and
			// AutoNotReadyReason use these values.
			var snapshot = container.Resolve<IConfigManager>().TakeSnapshot().InsertAfter(place.ConfigDictionary, "Nothing");
			coreOptions = CoreOptions.CreateNewInstance(snapshot);
			voiceOptions = VoiceOptions.CreateNewInstance(snapshot);

			var listSipPhone = new List<string>();
            var mediaSipPhone = new List<IMediaVoice>();

            var medias = new List<IMedia>();

            // Cluster mode starts on when data center locations are configured. It is turned off
            // later if no SIP TServer matches them, or if the place already has a regular DN on
            // the cluster switch.
            bool isSipCluster = false;
			CfgApplication tsrvSipCluster = null;
			var locations = coreOptions.SipClusterDataCenterLocations;
			if (locations != null && locations.Count() > 0)
				isSipCluster = true;

			try
			{
				// Without either task nothing is built and an empty list is returned.
				if ((coreOptions.Task["InteractionWorkspace.Voice.canUse"]) || (coreOptions.Task["InteractionWorkspace.IM.canUse"]))
				{
					var switchs = new Hashtable();

					//Get the tenant name
					var workingTenantDbidint = configurationService.WorkingTenant;
					try
					{
						var workingTenantName = configurationService.RetrieveObject<CfgTenant>(new CfgTenantQuery { Dbid = workingTenantDbidint }).Name;
					}
					catch { }

					//This foreach works with TServer applications connected to IW and creates a new hashtable storing SWITCH objects and TSERVER objects if they have the same dbid
					foreach (CfgApplication tsrv in configurationService.ReadableConnectedApplications)
					{
						// Only TServer applications whose tenants include the working tenant DBID
						// are used; TServers of other tenants are logged and skipped, and other
						// application types are ignored.
						if (tsrv != null && tsrv.Type == CfgAppType.CFGTServer
							&& ContainsTenant(tsrv.Tenants, workingTenantDbidint))
						{
							log.Info("TServer '" + tsrv.Name + "' is connected to " + configurationService.MyApplication.Name);
							AddDisasterRecovery(tsrv);

							// The TServer's CONN_INFO/CFGSwitch properties are keyed by switch
							// DBID. int.Parse throws on a non-numeric key, which the outer catch
							// turns into an early end of the build.
							var connInfo = (KeyValueCollection)tsrv.FlexibleProperties["CONN_INFO"];
							if (connInfo == null) continue;
							var cfgSwitchAttr = (KeyValueCollection)connInfo["CFGSwitch"];
							if (cfgSwitchAttr == null) continue;

							// Disaster-recovery registration above runs before these checks, so a
							// TServer without switch connection info can still join a pair.
							foreach (var objectDbid in cfgSwitchAttr.AllKeys)
							{
								var qry = new CfgSwitchQuery();
								qry.Dbid = int.Parse(objectDbid);
								var sw = configurationService.RetrieveObject<CfgSwitch>(qry);
								if (sw != null)
								{
									if (log.IsDebugEnabled)
										log.DebugFormat("For TServer {0} Add the Switch:{1}, DBID:{2}", tsrv.Name, sw.Name,sw.DBID);
									// The table is keyed by TServer, so only the first switch of
									// a TServer is kept; later ones are skipped with a warning.
									if (switchs.ContainsKey(tsrv))
									{
										log.WarnFormat("TServer {0} is already linked to a switch, Switch:{1} is skipped", tsrv.Name, sw.Name);
										continue;
									}
									switchs.Add(tsrv, sw);

									if (isSipCluster)
									{
										// Only SIP-type switches can be the cluster TServer; if
										// several qualify, the last one checked wins.
										if (sw.Type == CfgSwitchType.CFGAlcatelA4400SIP ||
											sw.Type == CfgSwitchType.CFGSIPSwitch)
										{
											if (IsTServerCluster(tsrv, locations))
											{
												tsrvSipCluster = tsrv;
											}
										}
									}
								}
								else
								{
									log.ErrorFormat("For TServer {0} no found switch, TServer Tenant {1}", tsrv.Name, tsrv.Tenants.ToString());
								}
							}
						}
						else if (tsrv != null && tsrv.Type == CfgAppType.CFGTServer)
						{
							log.WarnFormat("TServer '{0}' is not connected to {1}. The TServer '{0}' is not in the same tenant of the place", tsrv.Name, configurationService.MyApplication.Name);
						}
					}
					// No matching TServer turns cluster mode off for the rest of this call.
					if (isSipCluster)
					{
						if (tsrvSipCluster == null)
						{
							log.Error("No TServer matching Sip Cluster Data Center Locations");
							isSipCluster = false;
						}
					}

					// dnss groups Dn entries by switch DBID, swhh keeps one switch per DBID, and
					// dnhh maps "number@switch" names to their Dn for the virtual-device lookup.
					var dnss = new Dictionary<int, List<Dn>>();
					var swhh = new Dictionary<int, CfgSwitch>();
					var dnhh = new Dictionary<string, Dn>();

					var cfgPlace = place.ConfPlaceTemplate;
					ICollection<CfgDN> placeDNList;

					// A place with no template or no DNs continues with an empty DN list, so only
					// a cluster DN can produce media.
					if ((cfgPlace != null) && (cfgPlace.DNs != null))
					{
						placeDNList = cfgPlace.DNs.ToList();
					}
					else
					{
						//Create an annex empty collection in order to put a supplementary check later
						//We need to check if the agent is tenant connected to IW, but doesn't have a place the capabilities readable
						placeDNList = new Collection<CfgDN>();
					}

					var placeDNsExtended = new Collection<CfgDN>();

					// Place DNs are deduplicated by DBID, and with disaster recovery each DN is
					// followed by its paired DN from the other site when one exists.
					foreach (var dn in placeDNList)
					{

						if (!IsCfgDNContained(placeDNsExtended, dn))
						{
							log.DebugFormat("[PlaceResources] added DN {0}@{1} linked to the Place", dn.Number,dn.GetSwitchDBID() ?? 0);
							placeDNsExtended.Add(dn);
						}
						else
						{
							log.DebugFormat("[PlaceResources] DN {0}@{1}  linked to the Place is already defined, skipping ...", dn.Number, dn.GetSwitchDBID() ?? 0);
						}
						if (coreOptions.DisasterRecoveryEnabled)
						{
							var dr = GetDisasterRecoveryDN(switchs, dn);
							if (dr != null)
							{
								if (!IsCfgDNContained(placeDNsExtended, dr))
								{
									log.DebugFormat("[PlaceResources][DisasterRecovery] added DN {0}@{1} found on DR-peer Switch ", dr.Number, dr.GetSwitchDBID() ?? 0);
									placeDNsExtended.Add(dr);
								}
								else
								{
									log.DebugFormat("[PlaceResources][DisasterRecovery] DN {0}@{1} found on DR-peer Switch is already defined, skipping ...", dr.Number, dr.GetSwitchDBID() ?? 0);
								}
							}
							else
							{
								log.DebugFormat("[PlaceResources] DN paired with {0}@{1}  not found ...", dn.Number, dn.GetSwitchDBID() ?? 0);
							}
						}
					}

					//Check for Cluster Switch and AddDN
					if (isSipCluster)
					{
						// A place that already holds a DN on the cluster switch cannot also use
						// the generated cluster DN, so cluster mode is turned off.
						var tServerSwitch = GetSwitch(switchs, tsrvSipCluster);
						if (tServerSwitch != null)
						{
							foreach (var ii in placeDNsExtended)
							{
								if (ii.Switch.DBID == tServerSwitch.DBID)
								{
									log.ErrorFormat("[SipCluster][PlaceResources] place already contains regular Dn for TServer/Switch {0}/{1}", tsrvSipCluster.Name, tServerSwitch.Name);
									isSipCluster = false;
									break;
								}
							}
							if (isSipCluster)
							{
								var agent = container.Resolve<IAgent>();
								var phoneNumber = GetphoneNumberDNLess(agent, tServerSwitch.Name);
								if (string.IsNullOrEmpty(phoneNumber))
								{
									if (log.IsDebugEnabled)
										log.DebugFormat("[SipCluster] [DNLess] the sip-phone number is not defined");
								}

								// The generated DN has DBID 0 and an extension type. Its number
								// may be empty when no phone number is configured; its login ID is
								// the employee ID and its properties come from the "cluster.dn."
								// options.
								var dn = new CfgDN(configurationService.ConfigService);
								dn.DBID = 0;
								dn.DNLoginID = agent.ConfPerson.EmployeeID;
								dn.Number = phoneNumber;
								dn.Name = phoneNumber;
								dn.Tenant = agent.Tenant;
								dn.Type = CfgDNType.CFGExtension;
								dn.Switch = tServerSwitch;
								dn.UserProperties = CreateDNUserProperties();
								log.DebugFormat("[PlaceResources][DNLessPlaceLess] added DN {0}@{1} found on Cluster Switch ", dn.Number, dn.Switch.Name);
								placeDNsExtended.Add(dn);
							}
						}
					}


					// Creates a device for each place DN whose switch has a connected TServer.
					// Once a switch DBID has been seen, the stored switch object is reused for
					// later DNs of that DBID.
					foreach (var cfgDn in placeDNsExtended)
					{
						var dbidint32 = cfgDn.GetSwitchDBID() ?? 0;
						CfgSwitch cfgSwtich;
						if (swhh.ContainsKey(dbidint32))
						{
							cfgSwtich = swhh[dbidint32];
						}
						else
						{
							cfgSwtich = cfgDn.Switch;
						}

						if (log.IsDebugEnabled)
							log.DebugFormat("Lookup TServer for the switch:{0} ,DBID{1}", cfgSwtich.Name, cfgSwtich.DBID);
						var cfgTsrv = GetTServer(switchs, cfgSwtich);

						if (cfgTsrv != null)
						{
							// The switch policy label comes from the DN's "interaction-workspace"
							// annex first, then from the switch's annex.
							string switchPolicyLabel = null;
							var dn = new Dn(cfgDn, cfgTsrv, cfgSwtich.Name);

							if (isSipCluster && cfgTsrv.DBID == tsrvSipCluster.DBID)
							{
								dn.IsSipCluster = true;
							}
							if (cfgDn.UserProperties != null)
							{
								var cfgkv = cfgDn.UserProperties.GetAsKeyValueCollection("interaction-workspace");
								if (cfgkv != null)
								{
									switchPolicyLabel = cfgkv.GetAsString("spl.switch-policy-label");
								}
							}
							
							if (string.IsNullOrEmpty(switchPolicyLabel)&& (cfgSwtich.UserProperties != null))
							{
								var cfgkv = cfgSwtich.UserProperties.GetAsKeyValueCollection("interaction-workspace");
								if (cfgkv != null)
								{
									switchPolicyLabel = cfgkv.GetAsString("spl.switch-policy-label");
								}
							}
							dn.SwitchPolicyLabel = switchPolicyLabel;

							log.InfoFormat("Create Device :'{0}@{1}({2})'", cfgDn.Number, cfgSwtich.Name, cfgDn.Type.ToString());
							var dvc = place.DeviceService.CreateDevice(cfgDn.Number, place.Agent.Tenant.Name, TranslateDnType(cfgDn.Type));
							log.DebugFormat("Created Device : {0} - {1}", dvc.Name, dvc.FQName);
							dn.Device = dvc;
							// Add throws on a repeated "number@switch" name, which ends the build
							// through the outer catch.
							dnhh.Add(dn.Name, dn);
							if (dnss.ContainsKey(cfgSwtich.DBID))
							{
								dnss[cfgSwtich.DBID].Add(dn);
							}
							else
							{
								var lstdn = new List<Dn>();
								lstdn.Add(dn);
								dnss.Add(cfgSwtich.DBID, lstdn);
								swhh.Add(cfgSwtich.DBID, cfgSwtich);
							}
						}
						else
						{
							log.WarnFormat("Not found TServer application for the Dn:{0}@{1}", cfgDn.Number, cfgSwtich.Name);
						}
					}


					//Special SIP Server Case because more that one CallID association by login 
					//Replace all association  Device - Dn  to  Virtual Device - Dn
					var newDnsWithVD = new List<Dn>();
					// Per switch, all DN devices are grouped and the DN kinds noted. Extensions
					// set haveVoice and ACD positions set haveMM. Only the first DN's label is
					// consulted; GetSPLType is used when it is empty.
					foreach (var cfgsw in dnss.Keys)
					{
						string switchName = swhh[cfgsw].Name;
						var haveVoice = false;
						var haveMM = false;
						var lstDn = dnss[cfgsw];
						var dvs = new IDevice[lstDn.Count];
						var count = 0;
						foreach (var dn in lstDn)
						{
							dvs[count] = dn.Device;
							count++;
							if (dn.CfgDn.Type.Equals(CfgDNType.CFGExtension)) haveVoice = true;
							if (dn.CfgDn.Type.Equals(CfgDNType.CFGACDPosition)) haveMM = true;
						}
						var dn0 = lstDn[0];
						string switchPolicyLabel;
						if (!string.IsNullOrEmpty(dn0.SwitchPolicyLabel))
						{
							log.Info("Switch Policy Label provided by the Switch or Dn annex");
							switchPolicyLabel = dn0.SwitchPolicyLabel;
						}
						else
						{
							switchPolicyLabel = GetSPLType(swhh[cfgsw].Type, dn0.TServerApplication, configurationHelper, haveVoice, haveMM);
						}

						if (IsKnownSwitchConfigLabel(switchPolicyLabel))
						{
							// With one config it is used as is. With several, a two-entry config
							// is taken only when both kinds are present, and the loop stops there.
							// Single-entry configs are taken when their first entry matches a kind
							// present. Example: only extensions, with configs [Extension],
							// [Acdposition], [Extension, Acdposition], selects just [Extension].
							SwitchConfig[] scs = SSP.GetSwitchConfig(switchPolicyLabel);
							List<SwitchConfig> ll = new List<SwitchConfig>();
							if (scs.Length != 0)
							{
								if (scs.Length == 1)
								{
									ll.Add(scs[0]);
								}
								else
								//Two choices are possible , Voice or IM (should be improved as future maybe if a  E-ISDN switch with MLS + Voice + 4 MM will be define)
								{
									foreach (var sc in scs)
									{
										if (sc.entry.Length == 2)
										{
											if (haveMM && haveVoice)
											{
												ll.Add(sc);
												break;
											}
											continue;
										}

										if (sc.entry[0].Equals(DeviceType.Extension))
										{
											if (haveVoice)
											{
												ll.Add(sc);
											}
										}
										if (sc.entry[0].Equals(DeviceType.Acdposition))
										{
											if (haveMM)
											{
												ll.Add(sc);
											}
										}
									}
								}

								if (ll.Count > 0)
								{
									var stb = new StringBuilder();
									stb.AppendFormat("For the switch policy label {0}", switchPolicyLabel);

									foreach (var sc in ll)
									{
										string name = "";
										foreach (var entry in sc.entry)
										{
											if (string.IsNullOrEmpty(name))
											{
												name = entry.ToString();
											}
											else
											{
												name = name + ", " + entry.ToString();
											}
										}
										stb.AppendLine();
										stb.AppendFormat("\t choosen the  switch config {0}", name);
									}

									log.InfoFormat(stb.ToString());

									foreach (var sc in ll)
									{
										// One call per chosen config. Each virtual device is
										// mapped back to the first of its group members whose
										// "name@switch" is in dnhh. Only DNs reached this way get
										// a virtual device and go on to become media.
										var vdevices = place.DeviceService.CreateDevice(switchName, place.Agent.Tenant.Name, switchPolicyLabel, sc, dvs);
										if ((vdevices != null))
										{
											foreach (var vDevice in vdevices)
											{
												foreach (var vDevice1 in vDevice.Group.Values)
												{
													var dnDevice = string.Format("{0}@{1}", vDevice1.Name, switchName);
													if (dnhh.ContainsKey(dnDevice))
													{
														dnhh[dnDevice].SwitchPolicyLabel = switchPolicyLabel;
														dnhh[dnDevice].VirtualDevice = vDevice;
														newDnsWithVD.Add(dnhh[dnDevice]);
														break;
													}
												}
											}
										}
									}
								}
							}
							else
							{
                                log.Error("Error SPL SwitchConfig for the " + switchPolicyLabel);
							}
						}
						else
						{
							log.Error("Error SPL switch policy label for the " + switchPolicyLabel);
						}
					}


					//COMPUTE POSSIBLE MEDIA FROM DN
					foreach (var dn in newDnsWithVD)
					{
						// Capacities come from the DN's "TServer" annex. Voice is on unless
						// "voice" parses as False; IM is on only when "multimedia" parses as True.
						// With no annex the DN is voice only. For example voice "false" and
						// multimedia "true" gives only "im". Capacities whose task is not granted
						// are then dropped.
						var userpropts = (KeyValueCollection)dn.CfgDn.UserProperties["TServer"];
						string voice = null;
						string multimedia = null;
						var medtmp = new List<string>();
						if (userpropts != null)
						{
							voice = (string)userpropts["voice"];
							multimedia = (string)userpropts["multimedia"];
							if (voice != null)
							{
								if (!configurationHelper.GetBoolean(voice).Equals(Torravan.Desktop.Modules.Core.Model.Configuration.State.False))
								{
									medtmp.Add("voice");
								}
							}
							else
								medtmp.Add("voice");

							if (multimedia != null)
							{
								if (configurationHelper.GetBoolean(multimedia).Equals(Torravan.Desktop.Modules.Core.Model.Configuration.State.True))
								{
									medtmp.Add("im");
								}
							}
						}
						else
						{
							medtmp.Add("voice");
						}

                        if (!coreOptions.Task["InteractionWorkspace.Voice.canUse"] && medtmp.Contains("voice"))
                        {
                            medtmp.Remove("voice");
                        }
                        if (!coreOptions.Task["InteractionWorkspace.IM.canUse"] && medtmp.Contains("im"))
                        {
                            medtmp.Remove("im");
                        }

						if (medtmp.Count != 0)
						{
                            // One new media is resolved per DN that kept a capacity; DNs left with
                            // none produce no media.
                            var mdsp = container.Resolve<IMediaVoice>();
							mdsp.TServer = dn.TServerApplication;
							mdsp.ConfDN = dn.CfgDn;
							mdsp.DNMailBox = GetAssociatedMailBox(dn.CfgDn);
							mdsp.Device = dn.VirtualDevice;
							mdsp.SwitchPolicyLabel = dn.SwitchPolicyLabel;
							// SIP and Cisco flags follow the switch type and are cleared further
							// down when the media has no voice capacity.
							mdsp.IsSIPMedia = (mdsp.SwitchType == CfgSwitchType.CFGAlcatelA4400SIP || mdsp.SwitchType == CfgSwitchType.CFGSIPSwitch);
							mdsp.SetConfigDictionaryPlace(place.ConfigDictionary);
							mdsp.IsSIPCluster = dn.IsSipCluster;
                            mdsp.IsCiscoCallManagerMedia = (mdsp.SwitchType == CfgSwitchType.CFGCiscoCallManager);
                            // Disaster-recovery flags apply only to non-cluster SIP media. A
                            // preferred site marks the media current and preferred; a peer site
                            // marks it not current and sets MediaState inactive. A site matching
                            // neither still sets IsEnabled but leaves these flags unchanged.
                            if (mdsp.IsSIPMedia && (!isSipCluster) && coreOptions.DisasterRecoveryEnabled)
                            {
                                var kv = mdsp.TServer.Options.GetAsKeyValueCollection("interaction-workspace");
                                if (kv != null)
                                {
                                    var site = kv.GetAsString("disaster-recovery.site");
                                    var drname = kv.GetAsString("disaster-recovery.name");
                                    var sitePreffered = coreOptions.DisasterRecoveryPreferred;
                                    var sitePeer = coreOptions.DisasterRecoveryPeer;
                                    if (site != null && sitePreffered != null && sitePeer != null)
                                    {

                                        mdsp.disasterRecovery.IsEnabled = true;
                                        mdsp.disasterRecovery.PairName = drname;
                                        mdsp.disasterRecovery.Site = site;
                                        if (site == sitePreffered)
                                        {
                                            mdsp.disasterRecovery.IsCurrent = true;
                                            mdsp.disasterRecovery.IsPreferred = true;
                                        }
                                        else if (site == sitePeer)
                                        {
                                            mdsp.disasterRecovery.IsCurrent = false;
                                            mdsp.disasterRecovery.IsPreferred = false;
                                            mdsp.MediaState.IsActive = false;
                                        }
                                    }
                                    else
                                    {
                                        log.Warn("Disaster Recovery options is not configured in environment");
                                    }
                                }
                            }

                            foreach (var s in medtmp)
							{
								mdsp.AddMediaCapacity(s);
							}


							if (!mdsp.IsMediaCapacity("voice"))
							{
								mdsp.IsSIPMedia = false;
                                mdsp.IsCiscoCallManagerMedia = false;
							}
							
                            if (mdsp.IsMediaCapacity("voice"))
                            {
                                mdsp.Name = place.GetMediaName("voice");
                            }
							if (mdsp.IsMediaCapacity("im"))
							{
								mdsp.NameFromDictionary("Media.IM.Name", "Text");
							}

							// For DN-less SIP login, the DN annex "request-uri" supplies the
							// initial SIP phone number.
							if (mdsp.IsSIPMedia && mdsp.IsPossibleDnLessLogin)
							{
                                if (userpropts != null && userpropts.ContainsKey("request-uri"))
                                {
                                    mdsp.InitialSIPPhoneNumber = (string)userpropts["request-uri"];
                                }
							}
                            medias.Add(mdsp);
						}
					}

					// Sorting puts media with the same capacities and switch next to each other,
					// which the numbering loop below relies on.
					UpdateMediaVoiceNameAndSort(medias);

					// lastQueue is the 1-based position of a media within a run of the same
					// capacities and switch, used in option keys. For example, two voice DNs on
					// switch SW1 read "login.SW1.voice.1.dn-queue" and
					// "login.SW1.voice.2.dn-queue".
					var lastQueue = 1;
					string[] lastMediaCapacities = null;
					var lastSwitchName = "";

					ICollection<CfgDN> acdQueueDns = null;
					ICollection<CfgDN> routingPointDns = null;
					ICollection<CfgDN> virtualQueueDns = null;

					var userAgentSwitchLogins = place.Agent.ConfPerson.AgentInfo.AgentLogins;

                    var isStop = false;

                    // After a technical refresh, the options are read under "login.technical."
                    // instead of "login.".
                    var technicalPrefix = "login.";
                    if (place.IsTechnicalResfreshed)
                    {
                        technicalPrefix = "login.technical.";
                    }

					foreach (var media in medias)
					{
                        var mediaVoice = media as IMediaVoice;
                        if (mediaVoice == null)
						{
							continue;
						}

						// A new run starts when capacities or the switch name, compared without
						// case, differ from the previous media; the counter is then reset to 1.
						// Queue DN lists are fetched again only when the switch name differs with
						// case, so media of another capacity on the same switch reuse the previous
						// lists.
						mediaVoice.IsAvailbleMedia = true;
						var loginQueues = new SortableObservableCollection<IFormattedObject>();

                        //List Queues
                        if (!mediaVoice.IsMediaCapacities(lastMediaCapacities) || (!mediaVoice.SwitchName.Equals(lastSwitchName, StringComparison.OrdinalIgnoreCase)))
						{
							lastMediaCapacities = mediaVoice.MediaCapacities.ToArray();
							lastQueue = 1;

							if (!mediaVoice.SwitchName.Equals(lastSwitchName))
							{
                                loginQueues = new SortableObservableCollection<IFormattedObject>();
								acdQueueDns = null;
								routingPointDns = null;
								virtualQueueDns = null;

								string[] queueTypes = null;

                                // Voice media use the voice queue types and IM-only media the IM
                                // types. A media with both uses the union of the two lists, but
                                // gets none at all if either list is empty.
                                if (mediaVoice.IsVoiceMediaCapacity)
								{
									queueTypes = voiceOptions.LoginVoiceAvailableQueues();
								}
                                else if (mediaVoice.IsIMMediaCapacity)
								{
									queueTypes = voiceOptions.LoginIMAvailableQueues();
								}
								else
								{
									var lvqt = voiceOptions.LoginVoiceAvailableQueues();
									var lcqt = voiceOptions.LoginIMAvailableQueues();
									if (lvqt.Length == 0 || lcqt.Length == 0)
									{
										queueTypes = null;
									}
									else
									{
										var alreadyIn= new List<string>();
										foreach (var voiceQueueType in lvqt)
										{
											alreadyIn.Add(voiceQueueType);
										}
										foreach (var imQueueType in lcqt)
										{
											if (! alreadyIn.Contains(imQueueType))
											{
												alreadyIn.Add(imQueueType);
											}
										}
										queueTypes = alreadyIn.ToArray();
									}
								}

                                isStop = false;

								// No queue types sets isStop, which later switches the queue
								// picker to the typed list from options.
								if (queueTypes == null || (queueTypes != null && queueTypes.Length == 0))
								{
									isStop = true;
								}

								if (!isStop)
								{
                                    // Each queue kind is queried for the media's switch; a failed
                                    // query is logged and leaves that list null, since the lists
                                    // were cleared above.
                                    if (queueTypes.Contains("ACDQueue"))
									{
										try
										{
											var qry = new CfgDNQuery();
											qry.DnType = CfgDNType.CFGACDQueue;
											qry.SwitchDbid = mediaVoice.SwitchDbid;
											if (log.IsDebugEnabled)
                                                log.Debug("RetrieveMultipleObjects Begin CfgACDQueue");
                                            acdQueueDns = configurationService.RetrieveMultipleObjects<CfgDN>(qry);
											if (log.IsDebugEnabled)
                                                log.Debug("RetrieveMultipleObjects End CfgACDQueue");
											
										}
										catch (Exception ex)
										{
											log.Error("RetrieveMultipleObjects CfgACDQueue, Exception", ex);
										}
									}
                                    if (queueTypes.Contains("RoutingPoint"))
									{
										try
										{
											var qry = new CfgDNQuery();
											qry.DnType = CfgDNType.CFGRoutingPoint;
											qry.SwitchDbid = mediaVoice.SwitchDbid;
											if (log.IsDebugEnabled)
                                                log.Debug("RetrieveMultipleObjects Begin CfgRoutingPoint");
											routingPointDns = configurationService.RetrieveMultipleObjects<CfgDN>(qry);
											if (log.IsDebugEnabled)
                                                log.Debug("RetrieveMultipleObjects End CfgRoutingPoint");
										}
										catch (Exception ex)
										{
											log.Error("RetrieveMultipleObjects CfgRoutingPoint, Exception", ex);
										}
									}
                                    if (queueTypes.Contains("VirtualQueue"))
									{
										try
										{
											var qry = new CfgDNQuery();
											qry.DnType = CfgDNType.CFGVirtACDQueue;
											qry.SwitchDbid = mediaVoice.SwitchDbid;
											if (log.IsDebugEnabled)
                                                log.Debug("RetrieveMultipleObjects Begin CfgVirtualQueue");
											virtualQueueDns = configurationService.RetrieveMultipleObjects<CfgDN>(qry);
											if (log.IsDebugEnabled)
                                                log.Debug("RetrieveMultipleObjects End CfgVirtualQueue");
										}
										catch (Exception ex)
										{
											log.Error("RetrieveMultipleObjects CfgVirtualQueue, Exception", ex);
										}
									}
								}

								lastSwitchName = mediaVoice.SwitchName;
							}
						}
						else
						{
							lastQueue++;
						}

						mediaVoice.InternalIndex = lastQueue;

						string typename = "";
                        if (mediaVoice.IsVoiceMediaCapacity)
						{
							typename = "voice";
                            if (mediaVoice.IsPossibleDnLessLogin)
                            {
                                // DN-less SIP media read their phone number from the
                                // "dn-sip-phone-number" option of their run position.
                                mediaVoice.SIPPhoneNumber = coreOptions[technicalPrefix + mediaVoice.SwitchName + ".voice." + lastQueue + ".dn-sip-phone-number"] as string;
                            }
							if (mediaVoice.IsSIPCluster)
							{
								var agent = container.Resolve<IAgent>();
                                mediaVoice.SIPClusterPhoneNumber = GetphoneNumberDNLess(agent, mediaVoice.SwitchName);
							}
						}
                        else if (mediaVoice.IsIMMediaCapacity)
						{
							typename = "im";
						}
						else
						{
							typename = "voice.im";
						}

                        // Queue and agent login come from options keyed by prefix, switch,
                        // capacity name and run position; cluster media use the agent's employee
                        // ID as login instead.
                        mediaVoice.Queue = coreOptions[technicalPrefix + mediaVoice.SwitchName + "." + typename + "." + lastQueue + ".dn-queue"] as string;
						string queueLogin = coreOptions[technicalPrefix + mediaVoice.SwitchName + "." + typename + "." + lastQueue + ".dn-agent-login"] as string;
						if (mediaVoice.IsSIPCluster)
						{
							var agent = container.Resolve<IAgent>();
							queueLogin = agent.ConfPerson.EmployeeID;
						}
						else
						{
							queueLogin = coreOptions[technicalPrefix + mediaVoice.SwitchName + "." + typename + "." + lastQueue + ".dn-agent-login"] as string;
						}


                        // Selectable media take IsSelected from "dn-isselected"; a missing or
                        // unparseable value selects the media.
                        if (mediaVoice.IsSelectable)
						{
							bool isselected = true;
                            if (bool.TryParse((string)coreOptions[technicalPrefix + mediaVoice.SwitchName + "." + typename + "." + lastQueue + ".dn-isselected"], out isselected))
							{
								mediaVoice.IsSelected = isselected;
							}
							else
							{
								mediaVoice.IsSelected = true;
							}
						}


						
						// The queue picker is built only outside a technical refresh. With queue
						// types it starts with a "None" entry, then enabled ACD queues, virtual
						// queues and routing points. Without them it uses the typed list.
						if (!place.IsTechnicalResfreshed)
						{
							bool isQueueInList = false;
							if (!isStop)
							{
								var objav = container.Resolve<IFormattedCfgACDQueue>();
								objav.Id = "";
								objav.Number = objav.Alias = LanguageDictionary.Current.Translate<string>("Windows.Common.Label.None", "Text");
								loginQueues.Add(objav);

								if (acdQueueDns != null)
								{
									foreach (var item in acdQueueDns)
									{
										if (item.State == CfgObjectState.CFGEnabled)
										{
											if (item.Number.Equals(mediaVoice.Queue))
											{
												isQueueInList = true;
											}
											var obj = container.Resolve<IFormattedCfgACDQueue>();
											obj.Alias = item.Name;
											obj.Id = obj.Number = item.Number;
                                            obj.Location = mediaVoice.SwitchName;
											obj.AnnexValue = obj.GetAnnexValue(item.UserProperties);
											obj.DefaultOptionFormat = "$ACDQueue.Alias$|$ACDQueue.Number$";
											loginQueues.Add(obj);
										}
									}
								}
								if (virtualQueueDns != null)
								{
									foreach (var item in virtualQueueDns)
									{
										if (item.State == CfgObjectState.CFGEnabled)
										{
											if (item.Number.Equals(mediaVoice.Queue))
											{
												isQueueInList = true;
											}
											var obj = container.Resolve<IFormattedCfgVirtualQueue>();
											obj.Alias = item.Name;
											obj.Id = obj.Number = item.Number;
											obj.Location = mediaVoice.SwitchName;
											obj.DefaultOptionFormat = "$VirtualQueue.Alias$|$VirtualQueue.Number$";
											obj.AnnexValue = obj.GetAnnexValue(item.UserProperties);
											loginQueues.Add(obj);
										}
									}
								}
								if (routingPointDns != null)
								{
									foreach (var item in routingPointDns)
									{
										if (item.State == CfgObjectState.CFGEnabled)
										{
											if (item.Number.Equals(mediaVoice.Queue))
											{
												isQueueInList = true;
											}
											var obj = container.Resolve<IFormattedCfgRoutingPoint>();
											obj.Alias = item.Name;
											obj.Id = obj.Number = item.Number;
											obj.Location = mediaVoice.SwitchName;
											obj.AnnexValue = obj.GetAnnexValue(item.UserProperties);
											obj.DefaultOptionFormat = "$RoutingPoint.Alias$|$RoutingPoint.Number$";
											loginQueues.Add(obj);
										}
									}
								}
							}
							else
							{
								// The typed list is always read under the "login." prefix and
								// split on , ; | / or \. For example "100;200" gives two labels,
								// and a configured queue of "200" counts as found.
								string queueList = coreOptions["login." + mediaVoice.SwitchName + "." + typename + "." + lastQueue + ".dn-queue-typed"] as string;
								if (queueList != null)
								{
									var queues = queueList.Split(new[] { ',', ';', '|', '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
									for (int i = 0; i < queues.Length; i++)
									{
										var obj = container.Resolve<IFormattedDisplayLabel>();
										obj.DefaultOptionFormat = "$Label.Id$";
										obj.OptionId = "Label";
										obj.Id = queues[i].Trim();
										loginQueues.Add(obj);
										if (obj.Id.Equals(mediaVoice.Queue))
										{
											isQueueInList = true;
										}
									}
								}
							}

							mediaVoice.LoginQueue = loginQueues;
							// A configured queue not found in the picker is cleared to an empty
							// string.
							if (!isQueueInList)
							{
                                mediaVoice.Queue = "";
                            }
						}



						// The login choices stay empty unless the agent has several logins on this
						// switch.
						var queueLogins = new ObservableCollection<string>();
                        mediaVoice.AgentLoginId = queueLogins;

						// Cluster media log in with the employee ID. Otherwise the agent's logins
						// are filtered to this switch. A single login is used directly, and none
						// marks the media unselected and unavailable.
						if (mediaVoice.IsSIPCluster)
						{
							var agent = container.Resolve<IAgent>();
                            mediaVoice.LoginId = agent.ConfPerson.EmployeeID;
						}
						else if ((userAgentSwitchLogins != null) && (userAgentSwitchLogins.Count > 0))
						{
							var filteredAgentLogins = new List<CfgAgentLogin>();
							foreach (var tmpLogin in userAgentSwitchLogins)
							{
								var login = tmpLogin.AgentLogin;
								if ((login.GetSwitchDBID() == mediaVoice.SwitchDbid))
								{
									filteredAgentLogins.Add(login);
								}
							}
							var loginLength = filteredAgentLogins.Count;

							if (loginLength != 0)
							{
								if (loginLength == 1)
								{
                                    mediaVoice.LoginId = filteredAgentLogins[0].LoginCode;
                                    mediaVoice.AgentMailBox = GetAssociatedMailBox(filteredAgentLogins[0]);
								}
								else
								{
									// With several logins, the one equal to the configured
									// dn-agent-login and not yet claimed as "login@switch" by
									// another media is chosen. Every code is offered as a choice;
									// a media left without a login is handled by the fallback
									// after the loop.
									foreach (CfgAgentLogin switchLogin in filteredAgentLogins)
									{
										if (!string.IsNullOrEmpty(queueLogin) && queueLogin.Equals(switchLogin.LoginCode) && !listSipPhone.Contains(queueLogin + "@" + mediaVoice.SwitchName))
										{
                                            mediaVoice.LoginId = queueLogin;
                                            mediaVoice.AgentMailBox = GetAssociatedMailBox(switchLogin);
											listSipPhone.Add(queueLogin + "@" + mediaVoice.SwitchName);
                                        }

										queueLogins.Add(switchLogin.LoginCode);
									}

                                    if (mediaVoice.LoginId == null)
                                    {
                                        mediaSipPhone.Add(mediaVoice);
                                    }
								}
							}
							else
							{
				                mediaVoice.IsSelected = false;
				                mediaVoice.IsAvailbleMedia = false;
								log.Error("No Agent Login Id is defined for the switch '" + mediaVoice.SwitchName + "'");
							}
						}
						else
						{
				            mediaVoice.IsSelected = false;
				            mediaVoice.IsAvailbleMedia = false;
							log.Error("No Agent Login Id is defined for the switch '" + mediaVoice.SwitchName + "'");
						}

						//TServer - Handle Lack of access to TServer
						//Test TServer is consistent
						var tsrv = configurationService.RetrieveObject<CfgHost>(new CfgHostQuery { Dbid = mediaVoice.TServer.ServerInfo.GetHostDBID().Value });
                        // If the TServer's host cannot be read from configuration, the media stays
                        // in the list but is unselected and marked unavailable.
                        if (mediaVoice != null && tsrv == null)
						{
                            mediaVoice.IsSelected = false;
                            mediaVoice.IsAvailbleMedia = false;

							log.Error("Missing access rights for the host of the TServer '" + mediaVoice.TServer.Name + "'");
						}
					}
				}
                else
                {
                    log.WarnFormat(" No Tasks: {0}, {1}", 
                        "InteractionWorkspace.Voice.canUse",
                        "InteractionWorkspace.IM.canUse");
                }
			}
			catch (Exception e)
			{
				log.Error("SetPosibleMedia , Exception", e);
			}
			//Compatibility : Same behavior as previous ANI , Take the first login not use now
			foreach (var item in mediaSipPhone)
			{
				// Each deferred media takes the first of its login codes not yet claimed on its
				// switch; for example codes [a, b] with "a@SW" taken gives b. If all are claimed
				// it takes the first code. The list is never empty here because every deferred
				// media added two or more codes.
				string loginCode = "";
				foreach (string tmpLogin in item.AgentLoginId)
				{
					loginCode = tmpLogin + "@" + item.SwitchName;
					if (!listSipPhone.Contains(loginCode))
					{
						item.LoginId = tmpLogin;						
						listSipPhone.Add(loginCode);
						break;
					}
				}
				if (item.LoginId == null)
				{
					item.LoginId = item.AgentLoginId.First();
				}
			}	

			return medias;
		}



		/// <summary>
		/// Reads "gvm_mailbox" from the "TServer" section of an agent login's or DN's user
		/// properties; any other object, or a missing section, gives null.
		/// </summary>
		private string GetAssociatedMailBox(object inobj)
		{
			KeyValueCollection mutlUserPropts = null;
			var login = inobj as CfgAgentLogin;
			var dn = inobj as CfgDN;
            if (login != null)
			{
                mutlUserPropts = login.UserProperties;
			}
            else if(dn != null)
            {
                mutlUserPropts = dn.UserProperties;
            }
			if (mutlUserPropts != null)
			{
				var tServerSection = mutlUserPropts.GetAsKeyValueCollection("TServer");
				if (tServerSection != null)
				{
					return tServerSection.GetAsString("gvm_mailbox");
				}
			}
			return null;
		}

		/// <summary>
		/// Copies login ID, queue, password and SIP phone number from the possible media to the
		/// real one; nothing happens unless both are IMediaVoice.
		/// </summary>
		public void RefineMedia(IMedia realMedia, IMedia possibleMedia)
		{
			var realVoice = realMedia as IMediaVoice;
			var possibleVoice = possibleMedia as IMediaVoice;

			if (possibleVoice == null || realVoice == null)
				return;

			realVoice.LoginId = possibleVoice.LoginId;
			realVoice.Queue = possibleVoice.Queue;
			realVoice.Password = possibleVoice.Password;
			realVoice.SIPPhoneNumber = possibleVoice.SIPPhoneNumber;
		}

		private bool IsTServerCluster(CfgApplication application, string[] locations)
		{
			//If a SIP TServer is the set of server, so we will consider the media as SIP Cluster media
			if ((application != null) && (application.UserProperties != null)
				&& (application.Options.ContainsKey("interaction-workspace")))
			{
				// Requires UserProperties to be non-null and the "interaction-workspace" section
				// in Options. For each location name, "data-center.<name>.location" is checked
				// when present and non-empty. Any such location that is not enabled returns false
				// at once. The result is true only if at least one enabled location was found, and
				// absent keys are ignored.
				var ivr = application.Options.GetAsKeyValueCollection("interaction-workspace");
				if (ivr != null)
				{
					var dcHelper = container.Resolve<IDataCenterHelper>();
					bool isValidLocation = false;

					foreach (var item in locations)
					{
						var key = string.Format("data-center.{0}.location", item);
						if (ivr.ContainsKey(key))
						{
							var location = ivr.GetAsString(key);
							if (!string.IsNullOrEmpty(location))
							{
								if (dcHelper.IsEnableLocation(location))
								{
									isValidLocation = true;
									if (log.IsDebugEnabled)
										log.DebugFormat("[SipCluster] TServer SIP Cluster '{0}' , location {1} is valided ", application.Name, key);
								}
								else
								{
									if (log.IsDebugEnabled)
										log.DebugFormat("[SipCluster] TServer SIP Cluster '{0}' , location {1}({2}) isn't valided ", application.Name, key, location);
									return false;
								}
							}
						}
					}

					if (isValidLocation)
					{
						log.DebugFormat("[SipCluster] Find TServer SIP Cluster '{0}' ", application.Name);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// This class helps to aggregate IMedia by PossibleMedia() method
		/// </summary>
		protected class Dn
		{
			/// <summary>
			/// Name is "number@switch", the same form PossibleMedia builds from virtual device
			/// group members to find the Dn again.
			/// </summary>
			private string nameValue;

			public string Name
			{
				get { return nameValue; }
			}
			public CfgDN CfgDn { get; private set; }
			public CfgApplication TServerApplication { get; private set; }
			/// <summary>
			/// The real DN device; VirtualDevice is set only once switch-policy virtual device
			/// creation maps the DN, and only such DNs become media.
			/// </summary>
			public IDevice Device { get; set; }
			public IDevice VirtualDevice { get; set; }
			public string SwitchPolicyLabel { get; set; }
			public bool IsSipCluster { get; set; }


			public Dn(CfgDN cfgDn, CfgApplication tServerApplication, String switchName)
			{
				CfgDn = cfgDn;
				TServerApplication = tServerApplication;
				nameValue = string.Format("{0}@{1}", CfgDn.Number, switchName);
			}

		}

	}

}
