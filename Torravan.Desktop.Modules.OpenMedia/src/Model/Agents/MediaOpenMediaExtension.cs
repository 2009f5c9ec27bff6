/*
 * Connects open-media channels such as email, chat, SMS and work items to the agent desktop.
 * PossibleMedia builds the selectable media for a place from built-in, predefined, extended and
 * bundle identities, filtered by task permissions. InitializeMedia then registers each chosen
 * media's channel and wires it to a single IAgentMultimedia that the media share, creating and
 * registering a place device when needed. ReleaseMedia undoes this, logging off the media and
 * freeing the shared device once no media uses it. The remaining members supply icons, resource
 * keys, auto-ready settings and sort order for these media.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Windows;
using System.Windows.Media.Imaging;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using Torravan.Desktop.Modules.Core.IWException;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Model.Channel;

using Torravan.Desktop.WPFCommon;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Enterprise.Model.Device;
using Torravan.Desktop.Infrastructure;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
  /// <summary>
  /// Only media that are IMediaOpenMedia are handled; every member returns early, null, false or ""
  /// for other media.
  /// </summary>
  internal class MediaOpenMediaExtension : IMediaExtension
    {
        #region Member variables
        private ILogger log;
        readonly IUnityContainer container;
        readonly IConfigurationService configurationService;
        IConfigManager configManager;
        IAgent agent;
        /// <summary>
        /// Maps a media identity to the permission task that must be enabled for it, with mms
        /// reusing the SMS task. PossibleMedia adds one entry for each predefined identity and
        /// never removes any, so entries from one call remain for later calls.
        /// </summary>
        Dictionary<string, string> Tasks = new Dictionary<string, string>
        {
           {"email","InteractionWorkspace.Email.canUse"},
           {"chat","InteractionWorkspace.Chat.canUse"},
           {"sms","InteractionWorkspace.SMS.canUse"},
           {"mms","InteractionWorkspace.SMS.canUse"},
        };

        /// <summary>
        /// Seeds the identity list in PossibleMedia, so email and chat are always considered before
        /// any other identity.
        /// </summary>
        string[] predefinedOpenMedia ={"email", "chat"};

        #endregion
        #region Constructor
        public MediaOpenMediaExtension(ILogger log, IUnityContainer container, IConfigurationService configurationService, IAgent agent)
        {
            // Resolving the config manager here means one instance serves every bundle lookup in
            // PossibleMedia.
            this.log = log.CreateChildLogger("MediaOpenMediaExtension");

            this.container = container;
            this.configurationService = configurationService;
            this.agent = agent;

            this.configManager = container.Resolve<IConfigManager>();

        }
        #endregion

        #region Properties
        #endregion


        /// <summary>
        /// Created on the first InitializeMedia call and then reused, so every media initialized by
        /// this extension shares one agent, channel and device place.
        /// </summary>
        private IAgentMultimedia AgentMultimedia { get; set; }


        #region Gestion des services
        /// <summary>
        /// Resolved by name from the agent's enterprise services on each access, not cached.
        /// </summary>
        private Torravan.Enterprise.Services.IDeviceService DeviceService
        {
            get { return agent.EntrepriseService.Resolve<Torravan.Enterprise.Services.IDeviceService>("deviceService"); }
        }
        #endregion

        #region IMediaExtension Members
        /// <summary>
        /// No custom data template or view activator is supplied, and RefineMedia leaves both media
        /// unchanged.
        /// </summary>
        public DataTemplate MediaDataDataTemplate
        {
            get { return null; }
        }
        public string DynamicViewNameActivator
        {
            get
            {
                return null;
            }
        }
        public void RefineMedia(IMedia realMedia, IMedia possibleMedia)
        {
        }

        /// <summary>
        /// Any media that is not IMediaOpenMedia is logged and skipped. Failures surface as
        /// InteractionWorkspaceException: EservicesBroken when the channel could not be opened,
        /// InvalidServiceCredentials when device registration fails on an open channel.
        /// </summary>
        public void InitializeMedia(IMedia media, IEnterpriseServiceProvider enterpriseServiceProvider)
        {
            bool isError = false;
            if (log.IsDebugEnabled) log.Debug("InitializeMediaMultimedia(" + media.Name + ")");

            IMediaOpenMedia mediaOpenMedia = media as IMediaOpenMedia;
            if (mediaOpenMedia == null)
            {
                log.Error("InitializeMediaMultimedia, the media :'" + media.Name + "' is not IMediaOpenMedia");
                return;
            }

            if (log.IsDebugEnabled) log.Debug("Get Channel '" + mediaOpenMedia.InteractionServer.Name); 
            // The channel is registered under the interaction server and the media identity, the
            // same pair ReleaseMedia later uses to unregister it.
            var channelManager = container.Resolve<IChannelManager>();
            IClientChannel channel = channelManager.Register(mediaOpenMedia.InteractionServer, mediaOpenMedia.Identity);
            UtilsMediaOpenMedia.AddESDKProtocol(channel, log);

            IPSTService pstService = enterpriseServiceProvider.Resolve<PSTServiceImpl>("PSTService");
            mediaOpenMedia.PSTService = pstService;
            mediaOpenMedia.Channel = channel;

            IOpenMediaService openmediaService = enterpriseServiceProvider.Resolve<IOpenMediaService>("openmediaService");
            openmediaService.AddChannel(mediaOpenMedia.Channel);

            // Initialize the media.
            mediaOpenMedia.Initialize();
            
            // Starts unsignalled, so the WaitOne further down blocks until the event is set
            // somewhere else.
            mediaOpenMedia.ConnectedEvent = new System.Threading.ManualResetEvent(false);
            mediaOpenMedia.ConnectedEvent.Reset();

            // Récupération du service Chanel
            IChannelService channelService = enterpriseServiceProvider.Resolve<IChannelService>("channelService");
            // Récupération du service Identity

            IIdentityService identityService = enterpriseServiceProvider.Resolve<IIdentityService>("identityService");

            // The shared agent is filled in only once. An empty mode becomes Media, and Management
            // becomes ManagementAndMedia so that media work is enabled as well.
            if (this.AgentMultimedia == null)
            {
                this.AgentMultimedia = container.Resolve<IAgentMultimedia>();
                if (this.AgentMultimedia.EntrepriseAgent == null)
                    this.AgentMultimedia.EntrepriseAgent = identityService.CreateIdentity(agent.ConfPerson.EmployeeID, null) as Torravan.Enterprise.Agent.IAgent;
                this.AgentMultimedia.IdentityService = identityService;
                this.AgentMultimedia.ChannelService = channelService;
                this.AgentMultimedia.DeviceService = DeviceService;

                if (string.IsNullOrEmpty(this.AgentMultimedia.Mode)) this.AgentMultimedia.Mode = UtilsMediaOpenMedia.Media;
                if (this.AgentMultimedia.Mode == UtilsMediaOpenMedia.Management) this.AgentMultimedia.Mode = UtilsMediaOpenMedia.ManagementAndMedia;
            }
            // The first channel initialized becomes the shared agent's channel; later media do not
            // replace it.
            if (this.AgentMultimedia.Channel == null)
            {
                this.AgentMultimedia.Channel = channel;
            }

            mediaOpenMedia.EntrepriseAgent = this.AgentMultimedia.EntrepriseAgent;
            mediaOpenMedia.IdentityService = identityService;
            mediaOpenMedia.AgentMultimedia = this.AgentMultimedia;
            mediaOpenMedia.DeviceService = DeviceService;

            identityService.RegisterEvents(mediaOpenMedia.EntrepriseAgent, mediaOpenMedia.AgentEvent);

            // A device is built only when none is registered or the registered place name differs
            // from this media's place; the old device is removed first so only one place device is
            // held.
            if (this.AgentMultimedia.DevicePlace == null || (this.AgentMultimedia.DevicePlace != null && this.AgentMultimedia.DevicePlace.Name != mediaOpenMedia.PlaceName))
            {
                // le Media diffère du Device utilisée, il faut recréer le device
                if (this.AgentMultimedia.DevicePlace != null) identityService.RemoveDevice(this.AgentMultimedia.EntrepriseAgent, this.AgentMultimedia.DevicePlace);
                identityService.RegisterEvents(this.AgentMultimedia.EntrepriseAgent, this.AgentMultimedia.AgentEvent);

                // True when the media is selected, or when the shared agent is not in
                // disconnect-on-logoff mode. It is false only for an unselected media while that
                // mode is on, and then no device is created or registered.
                bool isDisconnectOnLogoff = false;
                if (mediaOpenMedia.IsSelected) isDisconnectOnLogoff = true; 
                else if (!this.AgentMultimedia.IsEservicesDisconnectOnLogoffMode) isDisconnectOnLogoff = true;
                else isDisconnectOnLogoff = false;
                if (isDisconnectOnLogoff)
                {

                    // The place device is created under the media's place name and the agent's
                    // tenant DBID.
                    var device = DeviceService.CreateDevice(
                        mediaOpenMedia.PlaceName,
                        "TenantName",
                        agent.Tenant.DBID,
                        DeviceType.Place);

                    // Opens the channel synchronously and waits for the connected signal. If the
                    // channel is still not Opened afterwards, the error is recorded instead of
                    // thrown at once, so device registration is still attempted.
                    if (ChannelState.Opened != channel.State)
                    {
                        channel.OpenStraightWay();
                        mediaOpenMedia.ConnectedEvent.WaitOne();
                        if (ChannelState.Opened != channel.State) isError = true;
                    }

                    // A failed registration throws at once, reporting EservicesBroken if the
                    // channel never opened and InvalidServiceCredentials otherwise.
                    if (!this.AgentMultimedia.RegisterDevicePlace(device))
                    {
                        if (isError) throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.EservicesBroken, mediaOpenMedia.Name);
                        else
                        {
                            log.ErrorFormat("Impossible to register the channel  '{0}'", media.LogSet);
                            throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.InvalidServiceCredentials, mediaOpenMedia.Name);
                        }
                    }

                }
            }
            // Covers the case where the device registered but the channel never opened, or where
            // the device step was skipped for this media.
            if (isError) throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.EservicesBroken, mediaOpenMedia.Name);
            
        }

        /// <summary>
        /// Release runs in a fixed order. The media is released, its connected event closed and the
        /// media logged off. Events and the shared device are then detached, and last the channel
        /// is unregistered.
        /// </summary>
        public void ReleaseMedia(IMedia media, IEnterpriseServiceProvider enterpriseServiceProvider)
        {
            if (log.IsDebugEnabled)
                log.Debug("ReleaseMediaMultimedia(" + media.Name + ")");

            var mediaOpenMedia = media as IMediaOpenMedia;
            if (mediaOpenMedia == null)
            {
                log.Error("ReleaseMediaMultimedia, the media '" + media.Name + "' is not IMediaOpenMedia");
                return;
            }
            mediaOpenMedia.Release();

            if (mediaOpenMedia.ConnectedEvent != null)
            {
                mediaOpenMedia.ConnectedEvent.Close();
            }
            // LogOff is skipped when the media is already logged off or out of service.
            if (!mediaOpenMedia.IsOutOfService && !mediaOpenMedia.IsLogOff)
            {
                mediaOpenMedia.LogOff();
            }
            // Any exception from here on is published as a login alert and logged, not rethrown,
            // so the caller continues its release sequence.
            try
            {


                if (media.IdentityService != null)
                    media.IdentityService.UnRegisterEvents(media.EntrepriseAgent, mediaOpenMedia.AgentEvent);
                IChannelService channelService = enterpriseServiceProvider.Resolve<IChannelService>("channelService");
                if (channelService != null)
                {
                    // The channel reference is kept before the media's own field is cleared, so it
                    // can still be unregistered at the end.
                    IClientChannel tmp = mediaOpenMedia.Channel;
                    mediaOpenMedia.Channel = null;
                    // An empty device group is taken to mean no media still uses the shared place
                    // device. The shared agent is logged off and the place unregistered only when
                    // the agent is not in disconnect-on-logoff mode.
                    if ((mediaOpenMedia.AgentMultimedia != null) && (mediaOpenMedia.AgentMultimedia.DevicePlace != null) && (mediaOpenMedia.AgentMultimedia.DevicePlace.Group.Count == 0))
                    {
                        // il n'y a plus de media utilisant le Device il est donc temps de le libérer.
                        if (media.IdentityService != null)
                            media.IdentityService.UnRegisterEvents(mediaOpenMedia.EntrepriseAgent, mediaOpenMedia.AgentMultimedia.AgentEvent);
                        if (!mediaOpenMedia.AgentMultimedia.IsEservicesDisconnectOnLogoffMode)
                        {
                            mediaOpenMedia.AgentMultimedia.LogOff();
                            mediaOpenMedia.AgentMultimedia.UnregisterDevicePlace();
                        }
                    }

                    var channelManager = container.Resolve<IChannelManager>();

                    // Uses the channel name and media identity, matching the registration done in
                    // InitializeMedia.
                    if(tmp != null) channelManager.Unregister(tmp.Name, mediaOpenMedia.Identity );
                }
            }
            catch (Exception e)
            {
                string[] parameters = { e.Message };
                container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(
            new AlertError("login") { Id = "Windows.ErrorLoginView.Error", Target = "Text", Parameters = parameters });
                log.Error("Exception in ReleaseMediaMultimedia", e);
            }

        }

        public string Type
        {
            get { return "MediaOpenMedia"; }
        }

        /// <summary>
        /// Capacities are checked in order email, chat, then the SMS family. Any other media looks
        /// up an image URL in the language dictionary keyed by its identity and falls back to the
        /// generic work-item image when the lookup is empty or throws.
        /// </summary>
        public BitmapImage GetMediaBitmapImage(IMedia media)
        {
            var mediaOpenMedia = media as IMediaOpenMedia;
            if (mediaOpenMedia == null) return null;
            BitmapImage image;
            if (media.IsMediaCapacity("email"))
                image = new BitmapImage(new Uri("pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/email.png")); 
            else if (media.IsMediaCapacity("chat"))
                image = new BitmapImage(new Uri("pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/chat.png"));
            else if (media.IsMediaCapacity("sms") || media.IsMediaCapacity("smssession") || media.IsMediaCapacity("mms"))
                image = new BitmapImage(new Uri("pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/sms.png")); 
            else
            {
                try
                    {
                        string translateid = "Channel.OpenMedia.WorkItem.Image.{0}";
                        string imgtranslate = LanguageDictionary.Current.Translate<String>(string.Format(translateid, mediaOpenMedia.Identity), "ImageUrl");
                        if (string.IsNullOrEmpty(imgtranslate))
                            imgtranslate = "pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/workitem.png";
                   
                        image = new BitmapImage(new Uri(imgtranslate));

                    }
                    catch (Exception e)
                    {
                        log.Warn("GetMediaBitmapImage " + media.LogSet + ", Exception", e);
                        image = new BitmapImage(new Uri("pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/Media/workitem.png"));
                    }

            }
            
            // A frozen BitmapImage can be used from threads other than the one that created it.
            if ((image != null) && (image.CanFreeze))
            {
                image.Freeze();
            }
            return image;
        }

     
        /// <summary>
        /// Email, chat, SMS-family and web callback media get fixed keys. For any other identity,
        /// such as "fax", the key "Channel.OpenMedia.WorkItem.Image.fax" is returned when the
        /// dictionary holds an ImageUrl or ResourceKey for it, and the Default key otherwise.
        /// </summary>
        public string GetMediaImageDefinitionKey(IMedia media)
        {
            IMediaOpenMedia mediaOpenMedia = media as IMediaOpenMedia;
            if (mediaOpenMedia == null) return null;
			if (media.IsMediaCapacity("email"))
			{
                    return "Common.Images.Media.Email";
			}
			if (media.IsMediaCapacity("chat"))
			{
                return  "Common.Images.Media.Chat";
			}
            if (media.IsMediaCapacity("sms") || media.IsMediaCapacity("smssession") || media.IsMediaCapacity("mms"))
			{
                return  "Common.Images.Media.SMS";
			}
			if (media.IsMediaCapacity("webcallback"))
			{
                return  "Common.Images.Media.WebCallBack";
			}
            
            string translateid = "Channel.OpenMedia.WorkItem.Image.{0}";
            string imgtranslate = LanguageDictionary.Current.Translate<String>(string.Format(translateid, mediaOpenMedia.Identity), "ImageUrl");
            string resourcetranslate = LanguageDictionary.Current.Translate<String>(string.Format(translateid, mediaOpenMedia.Identity), "ResourceKey");
            
            if ( !string.IsNullOrEmpty(imgtranslate) || !string.IsNullOrEmpty(resourcetranslate) )  
                return string.Format(translateid, mediaOpenMedia.Identity);

            return  "Channel.OpenMedia.WorkItem.Image.Default"; 

        }
        /// <summary>
        /// Auto-ready is read from the options for the media's identity; other media types are
        /// never auto-ready.
        /// </summary>
        public bool IsAutoReady(IMedia media)
        {
            var mediaMultimediaCallback = media as IMediaOpenMedia;
            if (mediaMultimediaCallback == null)
                return false;
         
            return OpenMediaOptions.Default.LoginWorkItemAutoReady(mediaMultimediaCallback.Identity);

        }

        public string AutoNotReadyReason(IMedia media)
        {
            var mediaMultimediaCallback = media as IMediaOpenMedia;
            if (mediaMultimediaCallback != null)
                return OpenMediaOptions.Default.LoginWorkItemAutoNotReadyReason(mediaMultimediaCallback.Identity);
            return "";
        }
       

        /// <summary>
        /// Returns the four permission tasks this extension can depend on, one of them the generic
        /// work-item task. Subclasses may override it.
        /// </summary>
        public virtual string[] MediaTask()
        {
            return new string[]
                       {
                           "InteractionWorkspace.Chat.canUse",
                           "InteractionWorkspace.Email.canUse",
                           "InteractionWorkspace.SMS.canUse",
                           "InteractionWorkspace.WorkItem.canUse"
                       };
        }


 

        /// <summary>
        /// An identity counts as a bundle only when it appears in the configured bundle list; a
        /// missing list means no bundles.
        /// </summary>
        private bool IsBundle(string openMedia)
        {
            string[] array = OpenMediaOptions.Default.OpenMediaBundles;
            if (array == null)
            {
                return false;
            }
            return array.Contains(openMedia);
        }

        /// <summary>
        /// An exception part-way through is logged, and the media built so far are still sorted and
        /// returned. A place without a template or an interaction server returns an empty list.
        /// </summary>
        public IList<IMedia> PossibleMedia(IPlace place)
        {
            var result = new List<IMedia>();
         
            try
            {
                if (place.ConfPlaceTemplate == null)
                {
                    return result;
                }
                
                int? iTenant = place.ConfPlaceTemplate.GetTenantDBID();
                string name = place.ConfPlaceTemplate.Name;
                // All open media of the place share the interaction server application found
                // through the available connection.
                var connection = configurationService.GetAvailableConnection(CfgAppType.CFGInteractionServer);
                CfgApplication cfgApplication = null;
                if (connection != null)
                {
                    if (log.IsDebugEnabled)
                        log.DebugFormat("Get InxServer from {0}", connection);

                    cfgApplication = connection.ReferenceApplication;
                }
                
                if (cfgApplication == null)
                {
                    log.Warn("Not found application type CFGInteractionServer");
                    return result;
                }
                 // Identité des médias 
                var mediaIdentity = new List<string>(predefinedOpenMedia);
               // Identéto des Médias pré installés 
                var mediaIdn = new List<IPredefinedMediaOpenMedia>(container.ResolveAll<IPredefinedMediaOpenMedia>());

                // Predefined identities that repeat one already in the list are logged and
                // skipped. Their tasks are added to Tasks unless an entry for that identity
                // exists.
                foreach (var mediaItem in mediaIdn)
                {
                    if (mediaItem.Identity != null)
                        foreach (var mediaId in mediaItem.Identity)
                        {
                            if (mediaIdentity.Contains(mediaId))
                                log.WarnFormat("Predefined identity {0} already exists", mediaId);
                            else 
                                mediaIdentity.Add(mediaId);

                            if (Tasks.Keys.Contains(mediaId)) log.WarnFormat("Tasks[{0}] already exists", mediaId);
                            else Tasks.Add(mediaId, mediaItem.GetTask(mediaId));
                        }
                }

                 // Extended and bundle identities are appended without a duplicate check, so an
                 // identity given twice produces two media.
                 var mediaIdtype = OpenMediaOptions.Default.OpenMediaChannelExtended;
                if(mediaIdtype != null)
                     foreach (var mediaId in mediaIdtype)
                     mediaIdentity.Add(mediaId);

                 var mediaIdBundle = OpenMediaOptions.Default.OpenMediaBundles;
                if (mediaIdBundle != null)
                    foreach (var mediaId in mediaIdBundle)
                        mediaIdentity.Add(mediaId);

                foreach (string s in mediaIdentity)
                {
                    // Identities without a Tasks entry fall back to the work-item task. A media is
                    // built only when the options enable that task.
                    string task = "InteractionWorkspace.WorkItem.canUse";
                    if(Tasks.ContainsKey(s)) task = Tasks[s];

                    if (OpenMediaOptions.Default.Task[task])
                    {
			 		     if (IsBundle(s))
					        {
					            // Le media est un bundle.
					            string[] openmediaChannels =  null;
                            // sms and mms take their sub-channels from the SMS bundle option.
                            // Other bundles read a string array from the config key formed by
                            // appending the identity to OpenMediaBundle. An empty or missing array
                            // means no bundle is added.
                            if (("sms" == s) || ("mms" == s))
                                openmediaChannels = OpenMediaOptions.Default.OpenMediaBundleSms;
                            else 
                                openmediaChannels = configManager.GetValueAsStringArray(OpenMediaOptions.OpenMediaBundle + s, null);
					            
                            if (openmediaChannels != null && openmediaChannels.Length != 0)
					            {
					                var bundle = container.Resolve<IMediaBundleOpenMedia>();
					                bundle.Name = s;
					                bundle.Identity = s;
					                foreach (string ot in openmediaChannels)
					                {
					                    // Sous media de la sms-mms-twitter
					                    var openMedia = container.Resolve<IMediaOpenMedia>();
					                    openMedia.PlaceName = name;
					                    openMedia.Identity = ot; 
					                    openMedia.InteractionServer = cfgApplication;
					                    // Each sub-channel gets its own ACDQueue device named by
					                    // its identity and is added to the bundle as an available
					                    // media.
					                    openMedia.Device = DeviceService.CreateDevice(openMedia.Identity,DeviceType.ACDQueue);
					                    openMedia.AddMediaCapacity(openMedia.Identity);
					                    openMedia.Name = place.GetMediaName(openMedia.Identity);
					                    openMedia.IsAvailbleMedia = true;

					                    bundle.AddMedia(openMedia);
					                    
					                }

                                    var mediaPlaceBundle = bundle as IMedia;
                                    if (mediaPlaceBundle != null)
                                    {
                                        if (mediaPlaceBundle.IsSelectable)
                                        {
                                            bool mediaSelected = true;
                                            // The login.{identity}.isselected option sets
                                            // selection; any missing or non-boolean value leaves a
                                            // selectable media selected.
                                            if (bool.TryParse(OpenMediaOptions.Default[string.Format("login.{0}.isselected", bundle.Identity)] as string, out mediaSelected))
                                            {
                                                mediaPlaceBundle.IsSelected = mediaSelected;
                                            }
                                            else
                                                mediaPlaceBundle.IsSelected = true;
                                        }
                                        result.Add(bundle as IMedia);
                                    }
					            }
					        }
					        else
					        {
					            // A plain identity becomes a single media, built the same way as a
					            // bundle sub-channel and added directly to the result.
					            var openMedia = container.Resolve<IMediaOpenMedia>();
					            openMedia.PlaceName = name;
					            openMedia.Identity = s;
					            openMedia.InteractionServer = cfgApplication;
                                openMedia.Device = DeviceService.CreateDevice(openMedia.Identity, DeviceType.ACDQueue);	 
					            openMedia.AddMediaCapacity(openMedia.Identity);
					            openMedia.Name = place.GetMediaName( openMedia.Identity);
					            openMedia.IsAvailbleMedia = true;
                                if (openMedia.IsSelectable)
                                {
                                    bool mediaSelected = false;
                                    if (bool.TryParse(OpenMediaOptions.Default[string.Format("login.{0}.isselected", openMedia.Identity)] as string, out mediaSelected))
                                   {
                                      openMedia.IsSelected = mediaSelected;
                                   }
                                    else
                                       openMedia.IsSelected = true;
                                }
					            result.Add(openMedia as IMedia);
					        }

             		}

				}
			
			} 
            catch (Exception ex)
            {
                log.Error("SetPossibleOpenMedia , Exception", ex);
            }

		    result.Sort(new MediaOpenMediaComparer());

            return result;
        } 
      #endregion

	/// <summary>
	/// The checks run in order. Non-open media sort after open media. Equal identities compare as
	/// equal. A chat on the left sorts first. An email on the left sorts first unless the right is
	/// chat. Anything else compares by Name.
	/// </summary>
	protected class MediaOpenMediaComparer : IComparer<IMedia>
	{
		public int Compare(IMedia x, IMedia y)
		{
			IMediaOpenMedia xMMO = x as IMediaOpenMedia;
			IMediaOpenMedia yMMO = y as IMediaOpenMedia;

			if (xMMO == null && yMMO == null) return 0;
			if (xMMO == null) return 1;
		    if (yMMO == null) return -1;
 
 			   if (xMMO.Identity == yMMO.Identity) return 0;
				  // For x = chat, y = email the result is -1; for x = email, y = chat it is 1.
				  if (xMMO.Identity == "chat")  return -1;    
			   if (xMMO.Identity == "email") 
                     {
				          if (yMMO.Identity == "chat") {return 1;} 
                        return -1; 
                     }
               // Reached also when the right-hand identity is chat or email, in which case the
               // order comes from the names alone.
               return xMMO.Name.CompareTo(yMMO.Name);
		}
    }
   }
}
