/*
 * Groups several IMedia channels behind one IMedia, so that agent commands and queries act on the
 * whole group. Commands such as LogOn, Ready, NotReady, DndOn and SetForward go to each contained
 * media in list order. Capability and possibility checks are true as soon as one media answers
 * true. After Initialize, each status, action-code or DND change of a contained media makes
 * ComputeBundleStatus fold the children's states into the bundle's own MediaState and into the
 * IsOutOfService and IsLogOff flags, raising PropertyChanged when they change. Release detaches
 * those handlers by walking the same Medias list, and the selection and emergency-logon flags are
 * pushed down to the children when set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    /// <summary>
    /// A bundle of medias
    /// </summary>
    public abstract class MediaBundle : IMedia, INotifyPropertyChanged, IMediaBundle
    {
        #region Members

        #region Fields
        /// <summary>
        /// To log
        /// </summary>
        protected ILogger log;
        /// <summary>
        /// Used to resolve IMediaState in the constructor and IConfigManager in ConfigVolatile.
        /// </summary>
        protected IUnityContainer container;

        /// <summary>
        /// Serializes ComputeBundleStatus, which runs from the state-change handlers of several
        /// medias as well as from Initialize.
        /// </summary>
        private readonly object lockComputeBundleStatus = new Object();

        /// <summary>
        /// Is status selected
        /// </summary>
        private bool isSelectedValue;
        #endregion

        #region Constructor                

        /// <summary>
        /// Medias starts empty, so setting IsSelected to true here only changes the field and
        /// raises IsSelected. The bundle's MediaState comes from the container and keeps its
        /// initial values until Initialize computes it.
        /// </summary>
        public MediaBundle(ILogger log, IUnityContainer container)
        {
            this.container = container;
            Medias = new List<IMedia>();
            IsSelected = true;
            MediaState = container.Resolve<IMediaState>();
        }

        #endregion

        #region Properties              
        /// <summary>
        /// Get or Set if the bundle is the one of the agent
        /// </summary>
        public bool IsAgentOwner { get; set; }
               
        /// <summary>
        /// Emergency login
        /// </summary>
        private bool isEmergencyLogon;
        /// <summary>
        /// Unlike IsSelected, this setter pushes the value to every current media on each set, even
        /// when the value is unchanged.
        /// </summary>
        public bool IsEmergencyLogon
        {
            get
            {
                return isEmergencyLogon;
            }
            set
            {
                isEmergencyLogon = value;
                foreach (IMedia media in Medias)
                {
                    media.IsEmergencyLogon = value;
                }
            }
        }
              
        public bool AskReload
        {
            get { return false; }
        }
        #endregion

        #region Transformation

        /// <summary>
        /// Convert the media in summary text
        /// </summary>
        /// <returns>Return summary text</returns>
        public override string ToString()
        {
            string strToString = "";

            // Each field is tab-prefixed and left-aligned in a 30-character column; the state part
            // uses the MediaState's own ToString.
            strToString += string.Format("\tName:{0,-30}", Name);
            strToString += string.Format("\tIdentity:{0,-30}", Identity);
            strToString += string.Format("\tType:{0,-30}", Type);
            strToString += string.Format("\tState: {0}", MediaState);

            return strToString;
        }
        #endregion
        #endregion

        #region IMedia Implementation
        public abstract IMedia Clone();

        #region Properties
        public virtual string Identity { get; set; }

        #region Type
        public abstract string Type { get; }
        #endregion Type

        /// <summary>
        /// Media textual name (Voice, eMail, InstantMessaging, ...)
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// return Name property as a full name including information about bundle
        /// </summary>
        public virtual string LongName
        {
            get
            {
                // With bundle splitting enabled the child names are joined with commas. Name
                // "Agent" with medias "Voice" and "Mail" gives " Agent [Voice,Mail]", with a
                // leading space, and an empty bundle gives " Agent []".
                if (CoreOptions.Default.ChannelBundleSplitEnable)
                {
                    string channels = "";
                    foreach (IMedia media in Medias)
                    {
                        if (!string.IsNullOrEmpty(channels))
                        {
                            channels = channels + "," + media.Name;
                        }
                        else
                        {
                            channels += media.Name;
                        }
                    }
                    return string.Format(" {0} [{1}]", Name, channels);
                }

                return Name;
            }
        }

        /// <summary>
        /// channel proxy used to compute configuration
        /// </summary>
        public virtual IClientChannel Channel
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// device proxy used to compute configuration
        /// </summary>
        public IDevice Device
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }


        #endregion

        /// <summary>
        /// Media state
        /// </summary>
        public IMediaState MediaState
        {
            get;
            set;
        }

        /// <summary>
        /// Selection
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelectedValue;
            }
            set
            {
                // Children are updated and IsSelected is raised only on a real change, so setting
                // the same value again does not overwrite a child whose selection was changed on
                // its own.
                if (value != isSelectedValue)
                {
                    isSelectedValue = value;
                    foreach (IMedia media in Medias)
                    {
                        media.IsSelected = isSelectedValue;
                    }
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets if the bundle could be checked (canceled)
        /// </summary>
        public bool IsSelectable
        {
            get
            {
                // Whether the bundle can be unchecked is decided by the CoreOptions setting for
                // this bundle's identity, not by its children.
                return CoreOptions.Default.LoginBunbleCanUnactivateChannel(this.Identity);
            }
        }

        #endregion

        /// <summary>
        /// Fills another bundle from this one: the name, the identity, a clone of each media
        /// appended to the target's Medias (the list must already exist, and medias already in it
        /// stay), then the selection. Selection is copied last, so a target that propagates
        /// IsSelected the way this class does pushes it to the newly cloned medias when the value
        /// differs from the target's current one.
        /// </summary>
        protected void Copy(IMediaBundle bundle)
        {
            bundle.Name = Name;
            bundle.Identity = Identity;
            foreach (IMedia media in Medias)
            {
                bundle.AddMedia(media.Clone());
            }
            if (bundle is IMedia)
            {
                (bundle as IMedia).IsSelected = IsSelected;
            }
        }

        #region Services

        public IIdentityService IdentityService
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public IDeviceService DeviceService
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }


        public IPSTService PSTService
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #endregion

        #region Services' actions

        #region DND On/Off
        /// <summary>
        /// Dnd off action
        /// </summary>
        public void DndOff()
        {
            // Like the other forwarding commands, this calls each media in list order; an
            // exception from one media stops the calls to the remaining ones.
            foreach (IMedia media in Medias)
            {
                media.DndOff();
            }
        }

        /// <summary>
        /// Dnd on action
        /// </summary>
        public void DndOn()
        {
            foreach (IMedia media in Medias)
            {
                media.DndOn();
            }
        }
        #endregion DND On/Off

        #region Ready/Not Ready
        /// <summary>
        /// Ready action
        /// </summary>
        public void Ready()
        {
            foreach (IMedia media in Medias)
            {
                media.Ready();
            }
        }

        /// <summary>
        /// Not Ready action
        /// </summary>
        public virtual void NotReady()
        {
            foreach (IMedia media in Medias)
            {
                media.NotReady();
            }
        }

        /// <summary>
        /// Not Ready with a reason
        /// </summary>
        /// <param name="actionCode">reason code</param>
        public virtual void NotReady(String actionCode)
        {
            // The same reason code is passed to every media.
            foreach (IMedia media in Medias)
            {
                media.NotReady(actionCode);
            }
        }

        /// <summary>
        /// Not Ready Afetr Call Work action
        /// </summary>
        public void NotReadyAfterCallWork()
        {
            foreach (IMedia media in Medias)
            {
                media.NotReadyAfterCallWork();
            }
        }
        #endregion Ready/Not Ready

        #region Logoff
        /// <summary>
        /// Logout action
        /// </summary>
        public virtual void LogOff()
        {
            foreach (IMedia media in Medias)
            {
                media.LogOff();
            }
        }

        /// <summary>
        /// Logout action
        /// </summary>
        public virtual bool LogOffEx()
        {
            // Every media is asked to log off even after one fails. The result is true only when
            // all succeeded, and it is true for an empty bundle.
            bool isCompletedSuccess = true;
            foreach (IMedia media in Medias)
            {
                if (!media.LogOffEx())
                {
                    isCompletedSuccess = false;
                }
            }
            return isCompletedSuccess;
        }
        #endregion Logoff

        #region Login
        /// <summary>
        /// Login action
        /// </summary>
        public bool LogOn()
        {
            // The individual LogOn outcomes are not collected; the bundle always reports true.
            foreach (IMedia media in Medias)
            {
                media.LogOn();
            }
            return true;
        }

        /// <summary>
        /// Reservation and Login action if necessary
        /// </summary>
        public virtual bool Reservation()
        {
            // The base bundle reserves nothing and reports success.
            return true;
        }

        public bool IsReleased { get; set; }
    
        #endregion Login

        #region Emergency logout
        /// <summary>
        /// Emergency logout action
        /// </summary>
        public void EmergencyLogOff()
        {
            // Forwards to each media's EmergencyLogoff; the separate EmergencyLogoff method of
            // this class is an empty override point.
            foreach (IMedia media in Medias)
            {
                media.EmergencyLogoff();
            }
        }
        #endregion Emergency logout

        #region LogOnEx
        /// <summary>
        /// Login action
        /// </summary>
        public MediaCommandReturn LogOnEx()
        {
            // The first media's result is kept unless a later media returns a stopped failure, in
            // which case the last such failure wins. For example, results OK, stopped failure, OK
            // give the stopped failure. An empty bundle returns null.
            MediaCommandReturn ret = null;
            foreach (IMedia media in Medias)
            {
                var status = media.LogOnEx();
                if (ret == null)
                {
                    ret = status;
                }
                else if (status.IsStoppedFailure)
                {
                    ret = status;
                }
            }

            return ret;
        }
        #endregion LogOnEx

        #region Set/Cancel Forward
        /// <summary>
        /// Set Forward action
        /// </summary>
        /// <param name="destination">Forward destination target</param>
        public bool SetForward(string destination)
        {
            // The destination is passed to each media unchanged and their outcomes are ignored, so
            // true only means that every call returned.
            foreach (IMedia media in Medias)
            {
                media.SetForward(destination);
            }
            return true;
        }

        /// <summary>
        /// Cancel Forward action
        /// </summary>
        public bool CancelForward()
        {
            foreach (IMedia media in Medias)
            {
                media.CancelForward();
            }
            return true;
        }

        #endregion set/cancel Forward        

        #region IsIt xxxService        
        #region IsItCapableAfterCallWork
        /// <summary>
        /// True is telephony channel and the switch error does not invalid the action
        /// </summary>
        public bool IsItCapableAfterCallWork
        {
            get
            {
                // The capability and possibility checks below all use any-of semantics: true as
                // soon as one media answers true, and false for an empty bundle.
                foreach (IMedia media in Medias)
                {
                    if (media.IsItCapableAfterCallWork)
                        return true;
                }
                return false;
            }
        }
        #endregion IsItCapableAfterCallWork

        #region IsItCapableDnd
        public bool IsItCapableDnd
        {
            get
            {
                foreach (IMedia media in Medias)
                {
                    if (media.IsItCapableDnd)
                        return true;
                }
                return false;
            }
        }
        #endregion IsItCapableDnd

        #region IsItPossibleAfterCallWork
        public bool IsItPossibleAfterCallWork
        {
            get { throw new NotImplementedException(); }
        }
        #endregion IsItPossibleAfterCallWork

        #region IsItPossibleDndOn
        /// <summary>
        /// True if the Media is Ready
        /// </summary>
        public bool IsItPossibleDndOn
        {
            get
            {
                foreach (IMedia media in Medias)
                {
                    if (media.IsItPossibleDndOn)
                        return true;
                }
                return false;
            }
        }
        #endregion IsItPossibleDndOn

        #region IsItPossibleDndOff
        /// <summary>
        /// True if the Media is on DndOn
        /// </summary>
        public bool IsItPossibleDndOff
        {
            get
            {
                foreach (IMedia media in Medias)
                {
                    if (media.IsItPossibleDndOff)
                        return true;
                }
                return false;
            }
        }
        #endregion IsItPossibleDndOff

        #region IsItPossibleLogOn/Off
        /// <summary>
        /// True if the Media is on Logout
        /// </summary>
        public bool IsPossibleLogOn
        {
            get
            {
                foreach (IMedia media in Medias)
                {
                    if (media.IsPossibleLogOn)
                        return true;
                }
                return false;
            }
        }

        private bool isLogOff;
        public bool IsLogOff
        {
            get
            {
                return isLogOff;
            }
            private set
            {
                // Only ComputeBundleStatus sets this, and PropertyChanged fires only on an actual
                // change.
                if (value != isLogOff)
                {
                    isLogOff = value;
                    OnPropertyChanged("IsLogOff");
                }
            }

        }
        #endregion IsItPossibleLogOn/Off

        #region IsItOutOfService
        private bool isOutOfService;
        public bool IsOutOfService
        {
            get
            {
                return isOutOfService;
            }
            private set
            {
                // Set only by ComputeBundleStatus; true exactly when every media is OutOfService,
                // which includes an empty bundle.
                if (value != isOutOfService)
                {
                    isOutOfService = value;
                    OnPropertyChanged("IsOutOfService");
                }
            }
        }
        #endregion IsItOutOfService        
        #endregion

        #endregion Services' actions

        #region PersistenceConfigVar (config[bundle]:dnd)

        public virtual string LogSet
        {
            get
            {
                // With splitting on this gives, for example, "Bundle  Agent [Voice,Mail]", with
                // two spaces because LongName starts with one.
                return string.Format("Bundle {0}", LongName);
            }
        }

        #endregion

        #region Availble Media
        /// <summary>
        /// True if one of media is available
        /// </summary>

        public bool IsAvailbleMedia
        {
            get
            {
                foreach (IMedia media in Medias)
                {
                    if (media.IsAvailbleMedia)
                        return true;
                }
                return false;
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        #endregion Availble Media
        #region IsItSIPMedia
        /// <summary>
        /// True if the Media is SIPMedia
        /// </summary>
        public virtual bool IsSIPMedia
        {
            get
            {
                // A bundle never reports itself as SIP media, and assignments are ignored.
                return false;
            }
            set
            {

            }
        }
        #endregion IsItSIPMedia

        #region IsItCiscoCallManagerMedia
        /// <summary>
        /// True if the Media is a Cisco CallManager media
        /// </summary>
        public virtual bool IsCiscoCallManagerMedia
        {
            get
            {
                return false;
            }
            set
            {

            }
        }
        #endregion IsItCiscoCallManagerMedia

        #region ConnectedEvent
        /// <summary>
        /// Connection state of the channel
        /// </summary>
        public ManualResetEvent ConnectedEvent
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        #endregion ConnectedEvent

        #region Attemps
        /// <summary>
        /// First attemps to connect the muddleware
        /// </summary>
        public int Attemps
        {

            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        #endregion Attemps


        #region IsAutoReady Sccess auto-handshake answer
        /// <summary>
        /// If true the ready doesn't apppear in Wellness Notification
        /// </summary>
        public abstract bool IsAutoReady { get; }


        public abstract string AutoNotReadyReason { get; }

        #endregion IsAutoReady


        #region IsItSelfBackupServer
        /// <summary>
        /// True if the application can connect backup server
        /// </summary>
        public bool IsItSelfBackupServer
        {

            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        #endregion IsItSelfBackupServer

        #region MediaCapacity

        public IList<string> MediaCapacities
        {
            get
            {
                // Union of the medias' capacities in first-seen order, without duplicates; a media
                // returning null is skipped. For example, ["a","b"] and ["b","c"] give
                // ["a","b","c"].
                IList<string> mediaCapacities = new List<string>();
                foreach (IMedia media in Medias)
                {
                    IList<string> list = media.MediaCapacities;
                    if (list != null)
                    {
                        foreach (string mediaCapability in list)
                        {
                            if (!mediaCapacities.Contains(mediaCapability))
                            {
                                mediaCapacities.Add(mediaCapability);
                            }
                        }
                    }
                }
                return mediaCapacities;
            }
        }

        public bool IsMediaCapacity(string capacity)
        {
            // True if any media has the capacity; GetMedia applies the same test but returns the
            // media itself.
            foreach (IMedia media in Medias)
            {
                if (media.IsMediaCapacity(capacity))
                    return true;
            }
            return false;
        }

        public bool IsMediaCapacities(string[] capacities)
        {
            foreach (IMedia media in Medias)
            {
                // The whole array is tested against one media at a time, and the bundle answers
                // true as soon as one media returns true.
                if (media.IsMediaCapacities(capacities))
                    return true;
            }
            return false;
        }

        public void AddMediaCapacity(string capacity)
        {
            throw new NotImplementedException();
        }

        public void RemoveMediaCapacity(string capacity)
        {
            throw new NotImplementedException();
        }
        #endregion MediaCapacity

        #region EntrepriseAgent
        /// <summary>
        /// Property containing the entreprise agent
        /// </summary>
        public virtual Torravan.Enterprise.Agent.IAgent EntrepriseAgent
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        #endregion EntrepriseAgent

        #region Login Persistence
        public void StoreLoginInformation()
        {
            // Persists the selection under a key built from the identity: identity "voice1" writes
            // "True" or "False" to "login.voice1.isselected".
            CoreOptions.Default["login." + this.Identity + ".isselected"] = IsSelected.ToString();
        }

        public virtual void StoreTechnicalLoginInformation()
        {
            // The base bundle stores no technical information.
            return;
        }

        #endregion Login Persistence

        #region IsPromptInformation

        public virtual bool IsPromptInformation
        {
            get
            {
                foreach (var media in Medias)
                {
                    if (media.IsPromptInformation)
                        return true;
                }
                return false;
            }
        }
        #endregion

        #region LoginInformation
        public IDictionary<string, object> LoginInformation
        {
            // A new empty dictionary is returned on each read, so entries a caller adds are not
            // kept.
            get { return new Dictionary<string, object>(); }
        }

        public bool IsSameLoginInformation(IMedia media)
        {
            // Another media has the same login information only if it is also a bundle with the
            // same number of medias, and each of this bundle's medias finds a counterpart in the
            // other's list through UtilsBundle.GetMedia with matching login information; a media
            // that is not a bundle gives false.
            IMediaBundle mediaBundle = media as IMediaBundle;
            if (mediaBundle == null)
            {
                return false;
            }
            if (mediaBundle.Medias.Count != Medias.Count)
            {
                return false;
            }
            foreach (IMedia medium in Medias)
            {
                var mediaBundleMedia = UtilsBundle.GetMedia(medium, mediaBundle.Medias);
                if (mediaBundleMedia == null)
                {
                    return false;
                }
                if (!medium.IsSameLoginInformation(mediaBundleMedia))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Starts with an empty delegate, so OnPropertyChanged can invoke the event without a null
        /// check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #endregion

        #region events
        /// <summary>
        /// Property changed event raise
        /// </summary>
        /// <param name="info">Property changed parameter</param>
        protected void OnPropertyChanged(string info)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion events

        #region IMediaBundle Members

        /// <summary>
        /// List of Medias
        /// </summary>
        public IList<IMedia> Medias
        {
            get;
            set;
        }

        /// <summary>
        /// Add a media in the media list
        /// </summary>
        /// <param name="media">Media to add</param>
        public void AddMedia(IMedia media)
        {
            // There is no duplicate check. A media added after Initialize does not trigger
            // recomputation, because Initialize attaches handlers only to the medias present when
            // it runs.
            Medias.Add(media);
        }

        /// <summary>
        /// Returns the first media in list order that has the capacity, or null.
        /// </summary>
        public IMedia GetMedia(string capacity)
        {
            foreach (IMedia media in Medias)
            {
                if (media.IsMediaCapacity(capacity))
                {
                    return media;
                }
            }
            return null;
        }

        /// <summary>
        /// Attaches to each current media's state, then computes the bundle state once so it is
        /// correct before any change arrives. Calling Initialize twice attaches the handler twice
        /// to each media.
        /// </summary>
        public virtual void Initialize()
        {
            foreach (IMedia media in Medias)
            {
                media.MediaState.PropertyChanged += MediaState_PropertyChanged;
            }

            ComputeBundleStatus();
        }

        private void MediaState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only status, action code and DND changes matter; IsActive and StateDuration
            // notifications, the latter raised on every timer tick, do not trigger a
            // recomputation.
            if ("MediaStatus".Equals(e.PropertyName) || "ActionCode".Equals(e.PropertyName) || "Dnd".Equals(e.PropertyName))
            ComputeBundleStatus();
        }

        public virtual void Release()
        {
            // Detaches from the medias currently in the list, so a media removed from Medias after
            // Initialize keeps its handler.
            foreach (IMedia media in Medias)
            {
                media.MediaState.PropertyChanged -= MediaState_PropertyChanged;
            }
        }

        /// <summary>
        /// Media current state
        /// </summary>
        public AgentStateType InitMediaState { get; set; }

	    #endregion

        public abstract bool IsNeedToConfirmLoginInformation { get; }

        public virtual void EmergencyLogoff()
        {
        }

        #region Methods

        #region OldExtensionsMethods
        /// <summary>
        /// Because the field is static, the dictionary found by the first instance that asks is
        /// shared by all bundles; a null result is looked up again on the next read.
        /// </summary>
        private static IConfigDictionary configVolatile;
        protected IConfigDictionary ConfigVolatile
        {
            get
            {
                if (configVolatile == null)
                {
                    IConfigManager configManager = container.Resolve<IConfigManager>();
                    // Picks the first dictionary in the chain named ConfigVolatile, or null if
                    // there is none.
                    configVolatile = configManager.DictionaryChain.FirstOrDefault(dict => dict.Name == "ConfigVolatile");
                }
                return configVolatile;
            }
        }


        #endregion

        /// <summary>
        /// Compute the bundle state from the states of its medias
        /// </summary>
        private void ComputeBundleStatus()
        {
            // The tests run in priority order: all out of service, all logged out, all ready,
            // after-call work, a shared not-ready reason, partial ready, and finally not ready. An
            // empty bundle passes the first test and becomes OutOfService.
            lock (lockComputeBundleStatus)
            {
                if (IsAllOutOfServiceState())
                {
                    IsOutOfService = true;
                    MediaState.State = Status.OutOfService;
                }
                else if (IsAllLogoutState())
                {
                    // Reached with any mix of Logout, OutOfService and Unknown; for example, one
                    // media out of service and one logged out make the bundle Logout. DND is on
                    // only when every media has it on.
                    IsOutOfService = false;
                    IsLogOff = true;
                    MediaState.State = Status.Logout;
                    if (IsAllDndOn())
                    {
                        MediaState.DndStatus = DndStatus.DndOn;
                    }
                    else
                    {
                        MediaState.DndStatus = DndStatus.DndOff;
                    }
                }
                else
                {
                    IsOutOfService = false;
                    IsLogOff = false;

                    // DND is settled before the state, so it is already set when the early return
                    // in the action-code loop below is taken.
                    if (IsAllDndOn())
                    {
                        MediaState.DndStatus = DndStatus.DndOn;
                    }
                    else
                    {
                        MediaState.DndStatus = DndStatus.DndOff;
                    }



                    // Example: a voice media in NotReadyAfterCallWork and a mail media in
                    // NotReady, neither in DND, fail the ready test and pass the after-call-work
                    // test.
                    if (IsAllReadyState())
                    {
                        MediaState.State = Status.Ready;
                    }
                    else if (IsAllNotReadyAfterCallWork())
                    {
                        MediaState.State = Status.NotReadyAfterCallWork;
                    }
                    else
                    {
                        // The first media in NotReadyActionCode whose code every media shares sets
                        // the bundle's code and state. For example, two medias both not ready with
                        // the same reason give the bundle that reason, while differing codes fall
                        // through to the tests below.
                        foreach (IMedia media in Medias)
                        {
                            Status mediaStatus = media.MediaState.State;
                            if (mediaStatus == Status.NotReadyActionCode && IsAllNotReadyActionCode(media.MediaState.ActionCode))
                            {
                                MediaState.ActionCode = media.MediaState.ActionCode;
                                MediaState.State = media.MediaState.State;
                                return;
                            }
                        }

                        // Example: one media Ready without DND and one NotReady give PartialReady.
                        // In both fallbacks the action code is cleared.
                        if (IsPartialReadyState())
                        {
                            MediaState.ActionCode = "";
                            MediaState.State = Status.PartialReady;
                        }
                        else
                        {
                            MediaState.ActionCode = "";
                            MediaState.State = Status.NotReady;
                        }
                    }
                }
            }
        }

        #region Test if all medias are in defined state

        /// <summary>
        /// Test if all medias are logged out, out of service or in an unknown state
        /// </summary>
        /// <returns>true if all medias are logged out</returns>
        protected bool IsAllLogoutState()
        {
            // Unknown and OutOfService count as logged out here, so a bundle whose medias have not
            // reported a state yet is computed as Logout.
            bool bAll = true;
            foreach (IMedia media in Medias)
            {
                if (!Status.Logout.Equals(media.MediaState.State) && !Status.OutOfService.Equals(media.MediaState.State) && !Status.Unknown.Equals(media.MediaState.State))
                    bAll = false;
            }
            return bAll;
        }

        private bool IsAllOutOfServiceState()
        {
            foreach (IMedia media in Medias)
            {
                if (!Status.OutOfService.Equals(media.MediaState.State))
                    return false;
            }
            // True for an empty bundle, which is why an empty bundle is computed as OutOfService.
            return true;
        }

        /// <summary>
        /// Test if all medias are in a given state
        /// </summary>
        /// <param name="state">State to test</param>
        /// <returns>true if all medias are in the state</returns>
        protected bool IsAllState(Status state)
        {
            // All-of test on the status only, ignoring DND; true for an empty bundle.
            foreach (IMedia media in Medias)
            {
                if (!state.Equals(media.MediaState.State))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// actionCode may be null, so the static string.Equals is used. Any media in DND makes this
        /// false. It is true for an empty bundle.
        /// </summary>
        protected bool IsAllNotReadyActionCode(String actionCode)
        {
            foreach (IMedia media in Medias)
            {
                if (!Status.NotReadyActionCode.Equals(media.MediaState.State) || !string.Equals(actionCode, media.MediaState.ActionCode) || DndStatus.DndOn.Equals(media.MediaState.DndStatus))
                    return false;
            }
            return true;
        }

        protected bool IsAllNotReadyAfterCallWork()
        {
            // Each MediaVoice media must be in NotReadyAfterCallWork and every other media in
            // NotReady, none with DND on, and at least one voice media must exist. A bundle
            // without a voice media never counts as being in after-call work.
            bool foundVoice = false;
            foreach (IMedia media in Medias)
            {
                if (media.Type == "MediaVoice")
                {
                    foundVoice = true;
                    if (!Status.NotReadyAfterCallWork.Equals(media.MediaState.State) || DndStatus.DndOn.Equals(media.MediaState.DndStatus))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!Status.NotReady.Equals(media.MediaState.State) || DndStatus.DndOn.Equals(media.MediaState.DndStatus))
                    {
                        return false;
                    }
                }
            }
            if (!foundVoice)
                return false;
            return true;
        }

        /// <summary>
        /// Every media must have DND on; one media with DND off or unknown makes this false.
        /// </summary>
        protected bool IsAllDndOn()
        {
            foreach (IMedia media in Medias)
            {
                if (!DndStatus.DndOn.Equals(media.MediaState.DndStatus))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A media that is Ready but has DND on does not count as ready.
        /// </summary>
        protected bool IsAllReadyState()
        {
            foreach (IMedia media in Medias)
            {
                if (!Status.Ready.Equals(media.MediaState.State) || DndStatus.DndOn.Equals(media.MediaState.DndStatus))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when at least one media is Ready without DND, the same per-media condition that
        /// IsAllReadyState requires of every media.
        /// </summary>
        protected bool IsPartialReadyState()
        {
            foreach (IMedia media in Medias)
            {
                if (Status.Ready.Equals(media.MediaState.State) && !DndStatus.DndOn.Equals(media.MediaState.DndStatus))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when at least one media is in the given status, with no DND check.
        /// </summary>
        protected bool IsPartialState(Status status)
        {
            foreach (IMedia media in Medias)
            {
                if (status.Equals(media.MediaState.State))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Test if all medias are in defined state

        #region MediaState

        #region IsEnabledToRestoreLastMediaState
        public bool IsEnabledToRestoreLastMediaState { get; set; }
        #endregion

        #region LastMediaStateBeforeOutOfService
        public IMediaState LastMediaStateBeforeOutOfService { get; set; }
        #endregion

        #region LogOnSource
        public string LogOnSource { get; set; }
        #endregion

        #endregion

        #endregion
    }
}
