/*
 * Resolves an agent's working place, or a place group, from the configuration server and builds
 * the list of medias the agent can use there. Setting PlaceName with AutoLoad on, or calling Load
 * directly, unloads any previous state and reads the place through ReadConfPlace. If nothing is
 * found it throws, unless the environment is placeless. Otherwise it subscribes to notifications
 * for the application object and rebuilds ListOfPossibleMedia from every media extension of the
 * agent. Application server changes and disaster-recovery switchovers reported by the
 * configuration service later refresh the medias or reread the place. Unload undoes the
 * subscriptions and clears the lists.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Platform.ApplicationBlocks.Commons.Protocols;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

using Torravan.Enterprise.Model;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Services;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Desktop.Infrastructure.ExceptionAnalyze;
using Torravan.Desktop.Infrastructure.Configuration;

using Torravan.Desktop.Modules.Core.IWException;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.Model.Configuration;
using Torravan.Desktop.Modules.Core.SDK.Configurations;

using Torravan.Desktop.Modules.Core.Configurations;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// Also serves as the IPredicate filter passed when subscribing to notifications, so Invoke
    /// decides which configuration events reach ConfigServiceHandler.
    /// </summary>
    class Place : IPlace, System.ComponentModel.INotifyPropertyChanged, IPredicate<ConfEvent>
    {
        #region Private
        private delegate void SetPossibleMediasDelegate();

        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IConfigManager configManager;
        private readonly IConfigurationService configurationService;
        private readonly IConfigurationHelper configurationHelper;

        private bool? isPlaceLessEnvironment = null;

        private Subscription subscriptionApplication;

        /// <summary>
        /// Static, so it is shared by every Place and filled lazily by the first SetPossibleMedias
        /// of any instance; it is never refreshed afterwards, and GetMediaName reads it.
        /// </summary>
        static IDictionary<string, IBusinessAttributeValue> mediaControllerName;
        private CfgPlace confPlace;

        private string placeName = "";
        private bool isLoaded;
        private bool autoLoad;

        /// <summary>
        /// Starts true so a new place reports that it needs loading until Load completes and sets
        /// it to false.
        /// </summary>
        private bool mustReload = true;
        private CfgPlace confPlaceTemplate;
        private CfgPlaceGroup confPlaceGroup;

        /// <summary>
        /// Keys added by Reserve, with no duplicate check; cleared on each Load and Unload, so a
        /// reservation lasts only for one loaded session.
        /// </summary>
        private IList<string> ReservedPlace = new List<string>();

        #endregion


        #region Constructor

        /// <summary>
        /// Hooks DRSwitchover at construction, before any load, and resolves the dictionary
        /// registered under the name "ConfigPlace"; ConfPlace and ReadConfPlace fill that
        /// dictionary later.
        /// </summary>
        public Place(IUnityContainer container,
                     ILogger log, IConfigManager configManager,
                     IConfigurationService configurationService,
                     IAgent agent,
                     IConfigurationHelper configurationHelper)
        {
            this.container = container;
            this.log = log.CreateChildLogger("Place");
            this.log.Debug("Place()");

            this.configManager         = configManager;
            this.configurationService  = configurationService;
            this.configurationService.DRSwitchover +=
                new EventHandler(configurationService_DRSwitchover);
            Agent                      = agent;
            this.configurationHelper   = configurationHelper;

            this.isPlaceLessEnvironment = null;

            ConfigDictionary =
                this.container.Resolve<IConfigDictionary>("ConfigPlace");
            ListOfPossibleMedia =
                new SortableObservableCollection<IMedia>();
            ListOfMedia =
                new SortableObservableCollection<IMedia>();
        }
        /// <summary>
        /// Only rereads the configuration objects; it does not rebuild the medias or raise Loaded.
        /// </summary>
        private void configurationService_DRSwitchover(object sender, EventArgs e)
        {
            ReadConfPlace();
        }
        #endregion

        /// <summary>
        /// Two sentinel names mark a placeless environment; for these Load skips every
        /// configuration server lookup and the unknown-place check.
        /// </summary>
        public bool IsPlaceForPlaceLessEnvironment
        {
            get
            {
                if (placeName == "#IsOnlyDataCenterSipClusterEnvironment#")
                {
                    return true;
                }
                if (placeName == "#IsNoRequiredPlace#")
                {
                    return true;
                }
                return false;
            }
        }
        public IConfigDictionary ConfigDictionary { get; set; }

        #region IPlace

        /// <summary>
        /// Name
        /// </summary>
        public string PlaceName
        {
            get
            {
                return placeName;
            }
            set
            {
                // The second condition lets reassigning the same name retry a load that failed or
                // never happened while AutoLoad is on; PropertyChanged is raised before Load, so
                // it still fires if Load throws.
                if (placeName != value ||
                    (AutoLoad && !IsLoaded))
                {
                    // Marks this as an ordinary change of place; only RefreshTechnicalPlace sets
                    // the flag to true.
                    IsTechnicalResfreshed = false;

                    placeName = value;
                    MustReload = true;
                    OnPropertyChanged("PlaceName");

                    if (AutoLoad)
                    {
                        Load();
                    }
                }
            }
        }
        public bool IsTechnicalResfreshed { get; private set; }
        /// <summary>
        /// Empty when no CfgPlace is held, for example before loading or after Unload.
        /// </summary>
        public string TechnicalPlaceName
        {
            get
            {
                if (ConfPlace != null)
                {
                    return ConfPlace.Name;
                }
                return "";
            }
        }

        public IAgent Agent { get; private set; }

        public bool AutoLoad
        {
            get
            {
                return autoLoad;
            }
            set
            {
                if (autoLoad != value)
                {
                    autoLoad = value;
                    OnPropertyChanged("AutoLoad");
                }
            }
        }
        public TypePlace TypePlace
        {
            get;
            set;
        }

        public ObservableCollection<IMedia> ListOfMedia { get; private set; }
        public ObservableCollection<IMedia> ListOfPossibleMedia { get; private set; }

        public CfgPlace ConfPlaceTemplate
        {
            get
            {
                return confPlaceTemplate;
            }
            set
            {
                if (confPlaceTemplate != value)
                {
                    confPlaceTemplate = value;
                    OnPropertyChanged("ConfPlaceTemplate");
                }
            }
        }

        public CfgPlaceGroup ConfPlaceGroup
        {
            get
            {
                return confPlaceGroup;
            }
            private set
            {
                if (confPlaceGroup != value)
                {
                    confPlaceGroup = value;
                    OnPropertyChanged("ConfPlaceGroup");
                }
            }
        }

        /// <summary>
        /// The setter fills the config dictionary from the new place before storing it, except when
        /// TypePlace is PlaceGroup, where ReadConfPlace loads the dictionary from the group itself;
        /// assigning null leaves the dictionary as it was.
        /// </summary>
        public CfgPlace ConfPlace
        {
            get
            {
                return confPlace;
            }
            private set
            {
                if (confPlace != value)
                {
                    if (value != null)
                    {
                        if (this.TypePlace != TypePlace.PlaceGroup)
                        {
                            var configPlace = ConfigDictionary as IConfigPlace;
                            if (configPlace != null)
                            {
                                configPlace.Load(value);
                            }
                        }
                    }

                    confPlace = value;
                    OnPropertyChanged("CfgPlace");
                }
            }
        }
        public bool IsLoaded
        {
            get
            {
                return isLoaded;
            }
            private set
            {
                if (isLoaded != value)
                {
                    isLoaded = value;
                    OnPropertyChanged("IsLoaded");
                }
            }
        }

        public bool MustReload
        {
            get
            {
                return mustReload;
            }
            private set
            {
                if (mustReload != value)
                {
                    mustReload = value;
                    OnPropertyChanged("MustReload");
                }
            }
        }

        public void Load()
        {
            Load(true, null);
        }
        /// <summary>
        /// With readConf true the place is queried again and the configuration server must be
        /// connected; with false, newPlace is taken as is and no query runs. A loaded place is
        /// unloaded first, so subscriptions and media lists are rebuilt from scratch.
        /// </summary>
        public void Load(bool readConf, CfgPlace newPlace)
        {
            log.Debug("Load() with PlaceName=" + PlaceName);

            ReservedPlace.Clear();
            if (IsLoaded)// invoke Unload first
            {
                Unload();
            }

            if (IsPlaceForPlaceLessEnvironment == false)
            {
                if (readConf)
                {
                    // Reload From CS
                    if (configurationService.IsConnected == false)
                    {
                        throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.ConfigServerNotConnected);
                    }

                    // With an empty name no query runs, so the check below depends on whatever
                    // ConfPlace and ConfPlaceTemplate already hold.
                    if (!string.IsNullOrEmpty(PlaceName))
                    {
                        ReadConfPlace();
                    }
                }
                else
                {
                    ConfPlace = newPlace;
                }

                // Both null means neither a place nor a template resolved; a found group whose
                // member place could not be read also ends here.
                if ((ConfPlace == null) && (ConfPlaceTemplate == null))
                {
                    log.WarnFormat("Not found the place='{0}'[{1}] in Configuration Server",
                                   placeName, TypePlace);

                    // The failure event carries Type "PlaceGroup" when a group was found, so
                    // listeners can tell a missing group member from a missing place name.
                    if (ConfPlaceGroup == null)
                    {
                        container.Resolve<IEventAggregator>().GetEvent<PlaceLoadingFailureEvent>()
                            .Publish(new PlaceLoadingFailure { Name = PlaceName });
                    }
                    else
                    {
                        container.Resolve<IEventAggregator>().GetEvent<PlaceLoadingFailureEvent>()
                            .Publish(new PlaceLoadingFailure { Name = PlaceName, Type = "PlaceGroup" });
                    }
                    throw new InteractionWorkspaceException(InteractionWorkspaceExceptionErrorCode.PlaceUnknown, new object[] { PlaceName });
                }
            }

            // Subscribe Notification
            SubscribeApplicationNotification();

            // Build MediaList
            SetPossibleMedias();

            // Reached even when SetPossibleMedias failed, since that method catches its own
            // exceptions; the place then counts as loaded with whatever medias were gathered.
            IsLoaded = true;

            MustReload = false;

            if (Loaded != null)
            {
                Loaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// Writes the template field directly, without a change notification, and lets every media
        /// store its technical login information before Load clears and rebuilds the media list.
        /// The flag is true only while this reload runs, so code reacting during Load can tell it
        /// apart from a normal one.
        /// </summary>
        public void RefreshTechnicalPlace(CfgPlace place)
        {
            IsTechnicalResfreshed = true;

            confPlaceTemplate = place;
            StoreTechnicalLoginInformation();

            this.Load(false, place);

            IsTechnicalResfreshed = false;
        }

        void StoreTechnicalLoginInformation()
        {
            foreach (IMedia media in ListOfPossibleMedia)
            {
                media.StoreTechnicalLoginInformation();
            }
        }

        public bool IsReserved(string key)
        {
            return ReservedPlace.Contains(key);
        }

        public void Reserve(string key)
        {
            ReservedPlace.Add(key);
        }

        public void RefreshPossibleMedias()
        {
            SetPossibleMedias();
        }


        /// <summary>
        /// Resolved on every access from the agent's enterprise service under the name
        /// "deviceService"; nothing is cached.
        /// </summary>
        public IDeviceService DeviceService
        {
            get
            {
                return Agent.EntrepriseService.Resolve<IDeviceService>("deviceService");
            }
        }

        /// <summary>
        /// Clears the list, then collects medias from each extension in order; a media already
        /// present, by the collection's Contains equality, is skipped and logged as an error. Any
        /// exception stops collecting: medias added so far stay, and the error goes to the Login
        /// alert section. Bundles are then reordered and a single change notification is raised.
        /// </summary>
        private void SetPossibleMedias()
        {
            log.Info("SetPossibleMedias Begin");
            ListOfPossibleMedia.Clear();
            try
            {
                // Filled once for all instances; later calls on any place reuse the same
                // dictionary.
                if (mediaControllerName == null)
                {
                    mediaControllerName = container.Resolve<IMediaController>().GetMediaControllerName();
                }

                IList<IMedia> list;

                foreach (var medExt in Agent.MediaExtensions)
                {
                    list = medExt.PossibleMedia(this);
                    if (list != null)
                    {
                        log.DebugFormat("SetPossibleMedias Extension {0} contains {1} medias",medExt.Type, list.Count);
                        foreach (var media in list)
                        {
                            if (!ListOfPossibleMedia.Contains(media))
                            {
                                log.DebugFormat("SetPossibleMedias Adding {0} ",media.Name);
                                ListOfPossibleMedia.Add(media);
                            }
                            else
                            {
                                log.ErrorFormat("SetPossibleMedias Media {0} already in a list", media.Name);
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                container.Resolve<IExceptionAnalyzerManager>().Publish(exp, AlertSection.Login);
                log.Error("SetPossibleMedias, Exception:", exp);
            }

            SortBundleMediaInOpenMedias(ListOfPossibleMedia);
            
            log.Info("SetPossibleMedias End");

            OnPropertyChanged("ListOfPossibleMedia");
        }
        /// <summary>
        /// Moves each IMediaBundle to sit before the first open media whose name sorts after it,
        /// ignoring case. Example: after removing bundle "email" the list is [chat, sms], both
        /// MediaOpenMedia; "email" is not below "chat" but is below "sms", so it is inserted at
        /// index 1, giving [chat, email, sms]. Bundles with no later name are appended.
        /// </summary>
        static private void SortBundleMediaInOpenMedias(ObservableCollection<IMedia> listOfMedia)
        {
            List<IMedia> mediaBundles = new List<IMedia>();
            foreach (IMedia media in listOfMedia)
            {
                if (media is IMediaBundle)
                {
                    mediaBundles.Add(media);
                }
            }
            // Also returns for an empty list, where both counts are zero; a list made only of
            // bundles keeps its order.
            if (mediaBundles.Count == listOfMedia.Count)
            {
                return;
            }

            foreach (IMedia media in mediaBundles)
            {
                listOfMedia.Remove(media);
            }

           
            string tmpMediaName;
            bool foundSortedResult;
            // Bundles are placed in their original order, and an already inserted bundle takes
            // part in later comparisons only if its Type is one of the two open-media types.
            for (int i = 0; i < mediaBundles.Count; i++)
            {
                tmpMediaName = mediaBundles[i].Name;
                //find a right place to store
                foundSortedResult = false;
                for (int j = 0; j < listOfMedia.Count; j++)
                {
                    IMedia mediaInOpenMedias = listOfMedia[j];

                    // Entries of other types are never compared, so a bundle is only ever inserted
                    // directly before an open media or at the end.
                    if (mediaInOpenMedias.Type == "MediaOpenMedia" || mediaInOpenMedias.Type == "MediaBundleOpenMedia")
                    {
                        // ToLower and CompareTo both follow the current culture, so the resulting
                        // order can differ between cultures.
                        if (tmpMediaName.ToLower().CompareTo(mediaInOpenMedias.Name.ToLower()) < 0)
                        {
                            listOfMedia.Insert(j, mediaBundles[i]);
                            foundSortedResult = true;
                            break;
                        }
                        
                    }
                }
                
                if (!foundSortedResult)
                {
                    listOfMedia.Add(mediaBundles[i]);
                }

            }
            mediaBundles.Clear();
        }

        /// <summary>
        /// Clears reservations, subscriptions, ConfPlace and both media lists, then raises
        /// Unloaded. MustReload, ConfPlaceTemplate and ConfPlaceGroup keep their values, and
        /// ReadConfPlace reads ConfPlaceGroup on the next load.
        /// </summary>
        public void Unload()
        {
            log.Debug("Unload()");
            ReservedPlace.Clear();
            UnsubscribeApplicationNotification();

            ConfPlace = null;
            ListOfMedia.Clear();
            ListOfPossibleMedia.Clear();

            IsLoaded = false;

            if (Unloaded != null)
            {
                Unloaded(this, new EventArgs());
            }
        }

        /// <summary>
        /// The clone goes through the constructor, so it also hooks DRSwitchover and resolves its
        /// own dictionary before taking this one's. AutoLoad is turned off first so assigning
        /// PlaceName does not load. TypePlace is copied before ConfPlace so the setter applies the
        /// PlaceGroup rule. The ConfPlace setter fills the clone's own dictionary, which is then
        /// replaced. ListOfMedia, the template, the group and all subscriptions are not carried
        /// over.
        /// </summary>
        public IPlace Clone()
        {
            Place returnClone = new Place(
                            container, log,
                            configManager, configurationService, Agent,
                            configurationHelper);
            returnClone.AutoLoad = false;
            returnClone.PlaceName = this.PlaceName;
            returnClone.TypePlace = this.TypePlace;

            foreach (var possibleMedia in ListOfPossibleMedia)
            {
                returnClone.ListOfPossibleMedia.Add(possibleMedia.Clone());
            }

            returnClone.ConfPlace = ConfPlace;
            returnClone.IsLoaded = IsLoaded;
            returnClone.MustReload = MustReload;

            returnClone.ConfigDictionary = ConfigDictionary;
            return returnClone;
        }

        #endregion//IPlace


        #region INotifyPropertyChanged Members

        public event EventHandler Loaded;
        public event EventHandler Unloaded;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(info));
            }
        }
        #endregion//INotifyPropertyChanged


        #region EventHandler From The Configuration Server

        /// <summary>
        /// The NecessaryNotificationAgain handler is attached on every call, connected or not,
        /// while registration and subscription happen at most once each and only when the
        /// configuration server is connected.
        /// </summary>
        void SubscribeApplicationNotification()
        {
            configurationService.NecessaryNotificationAgainEvent += new EventHandler(configurationService_NecessaryNotificationAgainEvent);

            if (configurationService.IsConnected)
            {
                if (isRegistered == false)
                {
                    configurationService.ConfigService.Register(ConfigServiceHandler, this);
                    isRegistered = true;
                }
                
                // Register to notification
                if (subscriptionApplication == null)
                {
                    subscriptionApplication = configurationService.SubscribeNotification(configurationService.MyApplication, this);
                }
            }
        }
        /// <summary>
        /// Guards against registering ConfigServiceHandler twice and lets Unsubscribe know whether
        /// there is anything to unregister.
        /// </summary>
        bool isRegistered = false;

        /// <summary>
        /// Errors while unregistering are logged and not rethrown, so Unload still clears its state
        /// and raises Unloaded.
        /// </summary>
        void UnsubscribeApplicationNotification()
        {
            configurationService.NecessaryNotificationAgainEvent -= new EventHandler(configurationService_NecessaryNotificationAgainEvent);

            if (configurationService.IsConnected)
            {
                try
                {
                    if (isRegistered)
                    {
                        configurationService.ConfigService.Unregister(ConfigServiceHandler);
                        isRegistered = false;
                    }

                    if (subscriptionApplication != null)
                    {
                        configurationService.UnsubscribeNotification(subscriptionApplication, this);
                        subscriptionApplication = null;
                    }

                }
                catch (Exception exp)
                {
                    log.Error("UnsubscribeApplicationNotification: Exception", exp);
                }
            }
        }

        /// <summary>
        /// Returns the business attribute display name for a known media key, otherwise the key
        /// itself. It needs the shared dictionary, which is filled by the first SetPossibleMedias
        /// of any Place.
        /// </summary>
        public string GetMediaName(string media)
        {
            if (mediaControllerName.ContainsKey(media))
            {
                IBusinessAttributeValue bizVal = mediaControllerName[media];
                if (bizVal != null)
                {
                    return bizVal.DisplayName;
                }
            }

            return media;
        }



#region IPredicate<ConfEvent> 方法

        /// <summary>
        /// This method can check an object to see if it satisfies a predicate method
        /// </summary>
        /// <param name="obj">The object to check</param>
        /// <returns>Returns true if the object satisfies the internal criteria.</returns>
        public bool Invoke(ConfEvent obj)
        {
            // Accepts only events whose ObjectId equals the DBID of the application object; with
            // no application every event is rejected.
            if (configurationService.MyApplication != null)
            {
                if (obj.ObjectId.Equals(configurationService.MyApplication.DBID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method will be invoked by Configuration Service when receive the notification event of Object in UC Configuration Object Model.
        /// </summary>
        /// <param name="message">UC Configuration Event message</param>
        private void ConfigServiceHandler(ConfEvent message)
        {
            // Medias are rebuilt only when application server connections were added, changed or
            // deleted; any other change to the application is ignored.
            CfgDeltaApplication deltaApplication = message.Delta as CfgDeltaApplication;

            if (deltaApplication != null)
            {
                if (deltaApplication.AddedAppServers != null && deltaApplication.AddedAppServers.Count > 0 ||
                    deltaApplication.ChangedAppServers != null && deltaApplication.ChangedAppServers.Count > 0 ||
                    deltaApplication.DeletedAppServers != null && deltaApplication.DeletedAppServers.Count > 0)
                {
                    SetPossibleMedias();
                }
            }
        }

#endregion


        /// <summary>
        /// The place location option decides the lookup. When it allows groups and the name is
        /// permitted ($All$ or listed), a group with that name is tried first within the working
        /// tenant. A found group fills the dictionary, sets the type, and switches the place query
        /// to the DBID of its first member, which stays 0 when there is none. Otherwise the place
        /// is looked up by name.
        /// </summary>
        void ReadConfPlace()
        {
            try
            {
                bool findPlace = true;
                int PlaceDBID = 0;

                if (CoreOptions.Default.PlaceLocationSelectionType.Contains("PlaceGroup"))
                {
                    if (CoreOptions.Default.LoginAvailblePlaceGroups().Contains("$All$") == true || CoreOptions.Default.LoginAvailblePlaceGroups().Contains(PlaceName) == true)
                    {
                        if (TypePlace == TypePlace.PlaceGroup || TypePlace == TypePlace.Unknown)
                        {
                            CfgPlaceGroupQuery planeGroupQuery = new CfgPlaceGroupQuery();
                            planeGroupQuery.Name = PlaceName;
                            planeGroupQuery.TenantDbid = configurationService.WorkingTenant;
                            ConfPlaceGroup = configurationService.RetrieveObject<CfgPlaceGroup>(planeGroupQuery);

                            if (ConfPlaceGroup != null)
                            {
                                IConfigPlace configPlace = ConfigDictionary as IConfigPlace;
                                if (configPlace != null)
                                {
                                    configPlace.Load(ConfPlaceGroup);
                                }
                                if (TypePlace == TypePlace.Unknown)
                                {
                                    TypePlace = TypePlace.PlaceGroup;
                                }

                                findPlace = false;
                                var placeDbids = ConfPlaceGroup.GetPlaceDBIDs();
                                if (placeDbids != null)
                                {
                                    PlaceDBID = placeDbids.FirstOrDefault();
                                }
                            }
                        }
                    }
                }

                if (CoreOptions.Default.PlaceLocationSelectionType.Contains("Place") == true || ConfPlaceGroup != null)
                {

                    // Retrieve Place by name
                    CfgPlaceQuery query = new CfgPlaceQuery();
                    if (findPlace == true)
                    {
                        if (ConfPlaceGroup != null)
                        {
                            // findPlace still true while ConfPlaceGroup is set means the group
                            // came from an earlier read, not this one; the method then returns
                            // without any place query, leaving ConfPlace as it is.
                            return;
                        }
                        query.Name = PlaceName;
                    }
                    else
                    {
                        query.Dbid = PlaceDBID;
                    }

                    query.TenantDbid = configurationService.WorkingTenant;
                    // Template and current place are the same object here; the ConfPlace setter
                    // then loads the dictionary from it unless the type is PlaceGroup.
                    ConfPlaceTemplate = configurationService.RetrieveObject<CfgPlace>(query);
                    ConfPlace = ConfPlaceTemplate;

                    // The type is inferred only while it is still Unknown; a type set earlier is
                    // kept.
                    if (TypePlace == TypePlace.Unknown)
                    {
                        TypePlace = TypePlace.Place;
                    }

                }
            }
            catch (System.InvalidOperationException exp)
            {
                log.Error("Error in Load, Error Query Place = '" + PlaceName + "' " + exp.Message, exp);

                // Only InvalidOperationException is caught; clearing both values makes Load report
                // the place as unknown, and other exceptions reach the caller.
                ConfPlace = null;
                ConfPlaceTemplate = null;
            }
        }
        /// <summary>
        /// Subscribes again only if a subscription already existed, replacing the stored one with
        /// the new one.
        /// </summary>
        private void configurationService_NecessaryNotificationAgainEvent(object sender, EventArgs e)
        {
            if (subscriptionApplication != null)
            {
                subscriptionApplication = configurationService.SubscribeNotification(configurationService.MyApplication, this);
            }
        }

        #endregion
    }
}
