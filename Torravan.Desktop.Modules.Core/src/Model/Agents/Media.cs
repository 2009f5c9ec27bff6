/*
 * Provides the shared base for an agent media. It keeps the selection, login-confirmation and
 * do-not-disturb flags, raises PropertyChanged for them, and watches a client channel whose open,
 * close and error events it handles. Subclasses supply the state transitions (Ready, NotReady,
 * LogOn and the others), and ManageAutoReady invokes them once the media first reaches a working
 * state, using the IMediaExtension registered under the media's Type. Both channel opening and
 * closing signal ConnectedEvent, so code waiting on a connection attempt wakes either way.
 * Initialize subscribes to the active-interaction event of the container's IStateDurationHelper,
 * and Release unsubscribes and marks the media released.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Threading;
using Torravan.Enterprise.Model;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.SwitchAbstraction;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Enterprise.Core;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Enterprise.Agent;
using Torravan.Desktop.Modules.Core.Model.Agents.ActionCode;
using Torravan.Desktop.Modules.Core.Model.Alerts;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Regions;
using Torravan.Desktop.Modules.Core.IWException;
using Microsoft.Practices.Unity;
using System.Windows;
using System.Xml.Linq;
using System;
using Microsoft.Practices.Composite.Events;
using ILogger = Torravan.Platform.Commons.Logging.ILogger;
using System.ComponentModel;
using System.Security.Authentication;

namespace Torravan.Desktop.Modules.Core.Model.Agents
{
    public abstract class Media : IMedia, INotifyPropertyChanged
    {
        #region Variables

        protected ILogger log;

        /// <summary>
        /// Set to true by the constructor and cleared by ManageAutoReady once it gets past its
        /// state check, so the automatic ready or not-ready step is not repeated unless something
        /// sets this back.
        /// </summary>
        protected bool isFirstTimeStatusReadyOrNotReady { get; set; }

        /// <summary>
        /// Tracks the inverse of IsSelected through the IsSelected setter, and Protocol_Closed
        /// clears it whatever caused the close.
        /// </summary>
        protected bool isNotLogOnAtFisrtTime { get; set; }

        /// <summary>
        /// Backs IsNeedToConfirmLoginInformation; it starts true, but the constructor's IsSelected
        /// assignment drives it to false.
        /// </summary>
        protected bool isNeedToComfirmeLoginInformation = true;

        protected readonly IUnityContainer container;
        private readonly IAgent agent;

        private bool isSelectedValue;

        private bool isItPossibleDndOnValue;
        private bool isItPossibleDndOffValue;

        private IClientChannel channelValue;

        /// <summary>
        /// Set once an authentication failure alert has been published, so further close events do
        /// not publish it again; Protocol_Opened clears it.
        /// </summary>
        protected bool isAlreadyPublishedSecurityCertificateError = false;

        #endregion Variables

        #region Interface

        public abstract bool IsSameLoginInformation(IMedia media);
        public abstract bool IsSelectable { get; }
        public abstract IMedia Clone();
        public abstract string Type { get; }
        public abstract bool IsPromptInformation { get; }
        public abstract void DndOff();
        public abstract void DndOn();
        public abstract void Ready();
        public abstract void NotReady();
        public abstract void NotReady(string actionCode);
        public abstract void LogOff();
        public abstract bool LogOn();
        public abstract bool LogOffEx();
        public abstract MediaCommandReturn LogOnEx();
        public abstract void EmergencyLogoff();
        public abstract void NotReadyAfterCallWork();

        #endregion Media

        #region Constructor

        /// <summary>
        /// Media constructor
        /// </summary>
        /// <param name="container">typeof(serviceProvider)</param>
        public Media( IUnityContainer container, IAgent agent )
        {
            this.agent = agent;
            this.container = container;
            // MediaState and LastMediaStateBeforeOutOfService are each resolved from the container
            // rather than shared with the caller.
            MediaState = this.container.Resolve<IMediaState>();
           
            isFirstTimeStatusReadyOrNotReady = true;

            // Because isSelectedValue starts false, this assignment runs the setter:
            // isNotLogOnAtFisrtTime and IsNeedToConfirmLoginInformation both become false, and
            // PropertyChanged fires for IsSelected and then for IsNeedToConfirmLoginInformation.
            IsSelected = true;

            StateBeforeOutOfService = Status.Logout;
            LastMediaStateBeforeOutOfService = this.container.Resolve<IMediaState>();
        }

        #endregion Constructor

        #region Properties

        public AgentStateType InitMediaState { get; set; }

        public IMediaState MediaState { get; set; }

       
        public IDevice Device { get; set; }

        public virtual string Name { get; set; }
        public virtual string LongName { get { return Name; } }

        public bool AskReload { get { return false;} }

        public bool IsSelected
        {
            get { return isSelectedValue; }
            set
            {
                // Only a real change updates the flags and notifies; deselecting marks the media
                // as not logged on at first time and as needing its login information confirmed,
                // while selecting clears both.
                if (value != isSelectedValue)
                {
                    isSelectedValue = value;
                    isNotLogOnAtFisrtTime = !isSelectedValue;
                    IsNeedToConfirmLoginInformation = !isSelectedValue;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public virtual bool IsNeedToConfirmLoginInformation
        {
            get { return isNeedToComfirmeLoginInformation; }
            protected set
            {
                // Notifies only on an actual change, so setting the same value from IsSelected
                // raises nothing.
                if (value != isNeedToComfirmeLoginInformation)
                {
                    isNeedToComfirmeLoginInformation = value;
                    OnPropertyChanged("IsNeedToConfirmLoginInformation");
                }
            }
        }

        public IIdentityService IdentityService { get; set; }
        public IDeviceService DeviceService { get; set; }
        public IPSTService PSTService { get; set; }

        /// <summary>
        /// The setter discards its value, so the base always reports false unless a subclass
        /// overrides the getter.
        /// </summary>
        public virtual bool IsSIPMedia { get { return false; } set { } }
        public virtual bool Reservation() { return true; }

        public bool IsEmergencyLogon { get; set; }

        public bool IsAgentOwner { get; protected set; }

        public bool IsEnabledToRestoreLastMediaState { get; set; }

        public string LogOnSource { get; set; }

        #endregion Properties

        public IMediaState LastMediaStateBeforeOutOfService { get; set; }

        public virtual bool IsItCapableAfterCallWork
        {
            get { return false; }
        }

        /// <summary>
        /// This attribute is to be used on MediaState statechange
        /// </summary>
        public virtual bool IsItCapableDnd
        { 
            get { return false; }
        }

        public virtual bool IsItPossibleAfterCallWork 
        { 
            get 
            { 
                return false; 
            }
            protected set { }
        }

        public virtual bool IsItPossibleDndOn
        {
            get { return isItPossibleDndOnValue; }
            protected set
            {
                // Notifies and writes the debug line only when the value changes, so repeated
                // updates with the same possibility stay silent; IsItPossibleDndOff below follows
                // the same rule.
                if (value != isItPossibleDndOnValue)
                {
                    isItPossibleDndOnValue = value;
                    OnPropertyChanged("IsItPossibleDndOn");
                    if (log.IsDebugEnabled) log.Debug("Set Possible DndOn:" + value + LogSet);
                }
            }
        }
        public virtual bool IsItPossibleDndOff 
        {
            get { return isItPossibleDndOffValue; }
            protected set
            {
                if (value != isItPossibleDndOffValue)
                {
                    isItPossibleDndOffValue = value;
                    OnPropertyChanged("IsItPossibleDndOff");
                    if (log.IsDebugEnabled) log.Debug("Set Possible DndOff:" + value + LogSet);
                }
            }
        }

        /// <summary>
        /// IsPossibleLogOn true if we can log on from media user interface
        /// First test is on the status not to be offline
        /// Second test is on the media statu to be media logout
        /// This is a first version of the possible log in transition
        /// </summary>
        public virtual bool IsPossibleLogOn
        {
            // In this base class IsLogOff is false and IsOutOfService is true, so the result is
            // false until a subclass overrides them; for example IsLogOff true with IsOutOfService
            // false gives true.
            get { return IsLogOff && !IsOutOfService; }
        }

        public virtual bool IsLogOff
        {
            get { return false; }
        }

        public virtual bool IsOutOfService
        {
            get { return true; }
        }

        #region Events
        /// <summary>
        /// Copied to clones by Copy together with Name and IsSelected.
        /// </summary>
        public bool IsAvailbleMedia { get; set; }

        /// <summary>
        /// Signalled by both Protocol_Opened and Protocol_Closed and not reset here, so a waiter
        /// learns that an attempt finished, not whether it succeeded.
        /// </summary>
        public System.Threading.ManualResetEvent ConnectedEvent { get; set; }

        /// <summary>
        /// Indicate how many the same error times from Protocol_Closed event. (2012-4178).
        /// </summary>
        public int Attemps { get; set; }

        ///// <summary>
        ///// Reports if the Warm Standby is connected to a SOLUTION control server or not.
        ///// </summary>
        public bool IsItSelfBackupServer { get; set; }        

        #endregion Events

        public virtual bool SetForward(string destination)
        {
            return false;
        }

        public virtual bool CancelForward()
        { 
            return false;
        }

        public void AddMediaCapacity(string capacity)
        {
            // MediaCapacities is null in the base class, so adding does nothing until a subclass
            // returns a list; a capacity already present is not added again, keeping entries
            // unique.
            if (MediaCapacities != null && !MediaCapacities.Contains(capacity))
            {
                MediaCapacities.Add(capacity);
            }
        }

        public void RemoveMediaCapacity(string capacity)
        {
            // Removal is likewise skipped when there is no list or the capacity is absent.
            if (MediaCapacities != null && MediaCapacities.Contains(capacity))
            {
                MediaCapacities.Remove(capacity);
            }
        }
        public virtual IList<string> MediaCapacities
        {
            get { return null; }
        }

        public virtual Torravan.Enterprise.Agent.IAgent EntrepriseAgent { get; set; }

        public bool IsMediaCapacity(string capacity)
        {
            // A media without a capacity list has no capacities, so every query answers false.
            if (MediaCapacities == null)
            {
                return false;
            }
            return MediaCapacities.Contains(capacity);
        }

        public virtual void StoreLoginInformation()
        {

        }

        public virtual void StoreTechnicalLoginInformation()
        {
        }

        public bool IsMediaCapacities(string[] capacities)
        {
            if (MediaCapacities == null)
            {
                return false;
            }
            if (capacities == null)
            {
                return false;
            }
            // Compares as an unordered match: the counts must be equal and each requested capacity
            // must be present. For example ["chat","email"] against a list holding email and chat
            // gives true, while ["chat"] against that list fails on the count.
            if (capacities.Length != MediaCapacities.Count)
            {
                return false;
            }

            foreach (var capacity in capacities)
            {
                if (!MediaCapacities.Contains(capacity))
                {
                    return false;
                }
            }
            return true;
        }

        protected void ManageAutoReady()
        {
            // Runs only while the first-time flag is set and the state is a working one; a Logout,
            // OutOfService or Unknown state leaves the flag set, so a later call tries again.
            if (isFirstTimeStatusReadyOrNotReady
                 && MediaState.State != Status.Logout
                 && MediaState.State != Status.OutOfService
                 && MediaState.State != Status.Unknown)
            {
                // Cleared before acting, so the step is not attempted again on later calls even if
                // the call below throws.
                isFirstTimeStatusReadyOrNotReady = false;

                // The extension is resolved by name using this media's Type, which selects
                // per-type behaviour such as the bundle extension's aggregation over child medias.
                var mediaExtension = container.Resolve<IMediaExtension>(Type);
                if (mediaExtension.IsAutoReady(this))
                {
                    // Ready is skipped when the media is already Ready, so no redundant command is
                    // sent.
                    if (MediaState.State != Status.Ready)
                    {
                        log.InfoFormat("AutoReady, force the ready {0}", LogSet);
                        Ready();
                    }
                }
                else
                {
                    // Without auto-ready, a non-empty reason from the extension is mapped to an
                    // action code using the agent's not-ready action codes; an empty reason or an
                    // empty mapped code leaves the state untouched.
                    var reason = mediaExtension.AutoNotReadyReason(this);
                    if (!string.IsNullOrEmpty(reason))
                    {
                        var actionCode = container.Resolve<IActionCodeManager>().GetActionCode(reason, agent.NotReadyActionCodes);
                        if (!string.IsNullOrEmpty(actionCode))
                        {
                            // Only a media already in Ready or NotReady is switched; other working
                            // states are left as they are.
                            if (MediaState.State == Status.NotReady
                                 || MediaState.State == Status.Ready)
                            {
                                // Skips the change when the media already carries the reason as
                                // its action code: with reason "Break" and ActionCode "Break"
                                // nothing happens, while a media whose ActionCode differs gets
                                // NotReady with the mapped code.
                                if (MediaState.ActionCode != reason)
                                {
                                    log.InfoFormat("AutoReady, force the not ready '{0}({1})' {2}", reason, actionCode, LogSet);
                                    NotReady(actionCode);
                                }
                            }
                        }
                    }
                }
            }
        }


        protected IAgent Agent
        {
            get { return agent; }
        }
        
        public IUnityContainer Container
        {
            get { return container; }
        }

        /// <summary>
        /// User to copy a Media
        /// </summary>
        /// <param name="media"></param>
        protected void Copy(IMedia media)
        {
            // Only Name, IsSelected and IsAvailbleMedia are copied; assigning IsSelected on the
            // target runs its setter and so also resets its login flags.
            media.Name = Name;
            media.IsSelected = IsSelected;
            media.IsAvailbleMedia = IsAvailbleMedia;
        }

        public virtual string LogSet
        {
            // Appended to log lines to tag them with the media name, for example a Name of Chat
            // gives "[Chat]".
            get { return "[" + Name + "]"; }
        }

        /// <summary>
        /// Login Information of this media, used for send to other instance. and Manage backup sessions
        /// </summary>
        /// <returns>never null</returns>
        public virtual IDictionary<string, object> LoginInformation
        {
            // Builds a new empty dictionary on each read, so changes a caller makes to the result
            // are not kept by the media.
            get { return new Dictionary<string, object>(); }
        }

        public virtual IClientChannel Channel
        {

            get { return channelValue; }
            set
            {
                // Reassigning the same channel does nothing, which keeps the handlers from being
                // attached twice to one channel.
                if (value != channelValue )
                {
                    // Handlers are attached to a non-null value. Any assignment detaches them from
                    // the current channel before it is replaced or dropped.
                    if (value != null)
                    {
                        value.Opened += Protocol_Opened;
                        value.Closed += Protocol_Closed;
                        value.Error += Protocol_Error;
                        value.AllEndpointsTriedUnsuccessfully += Channel_AllEndpointsTriedUnsuccessfully;
                        //Ticket#6000062128 - [8.5.103.16] Interaction Workspace Agent's desktop is locked after it end the video call using web media connection
                        value.ChannelOpened += Channel_ChannelOpened;//(WS Protocol only)
                    }
                    if (channelValue != null)
                    {
                        channelValue.Opened -= Protocol_Opened;
                        channelValue.Closed -= Protocol_Closed;
                        channelValue.Error -= Protocol_Error;
                        channelValue.AllEndpointsTriedUnsuccessfully -= Channel_AllEndpointsTriedUnsuccessfully;
                        channelValue.ChannelOpened -= Channel_ChannelOpened;
                    }
                    channelValue = value;
                }
            }
        }
        /// <summary>
        /// Fix defect 83933874 - interaction workspace web media is disconnected without notifications randomly
        /// When the backup system becomes active it triggers the Channel_opened event.
        /// (It seems to us that the problem is not related to the WSChannelOpened event. As the WSChannelOpened has
        ///  never been triggered during our test: media disconnection without notifications.)
        ///  We still keep the event handler here add a log which can make us clear if it is triggered or not.
        /// what can cause the web media disconnection without notifications than?)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Channel_ChannelOpened(object sender, EventArgs e)
        {
            // Any other argument type is ignored; this handler only logs and changes no state.
            WSOpenedEventArgs wse = e as WSOpenedEventArgs;
            if (wse != null)
            {
                if (log.IsInfoEnabled)
                {
                    log.InfoFormat("The ActiveEndpoint:{0} {1}", wse.Endpoint, LogSet);
                }
            }
        }

       protected virtual void Channel_AllEndpointsTriedUnsuccessfully(object sender, EventArgs e)
        {
            // This base version only logs the retry count and changes no state; it is virtual so a
            // subclass can add a reaction when every endpoint has failed.
            WSAllTriedUnsuccessfullyEventArgs wse = e as WSAllTriedUnsuccessfullyEventArgs;
            if (wse != null)
            {
                if (log.IsInfoEnabled)
                {
                    log.InfoFormat("The RetryNumber:{0} {1}", wse.RetryNumber, LogSet);
                }
            }
        }

        private void Protocol_Error(object sender, EventArgs e)
        {
            // Logs with the endpoint when the sender is an IProtocol, otherwise with the event
            // arguments alone; no state changes here.
            IProtocol protocol = sender as IProtocol;
            if (protocol != null)
            {
                log.InfoFormat("Protocol {0} Error {1}, {2}", protocol.Endpoint, e, LogSet);
            }
            else
            {
                log.InfoFormat("Protocol {0} Error {1}", e, LogSet);
            }
        }

        protected virtual void Protocol_Closed(object sender, EventArgs e)
        {
            try
            {
                string endpointdes = "";
                // The endpoint text stays empty when the sender is not an IProtocol.
                IProtocol p = sender as IProtocol;
                if (p != null)
                {
                    endpointdes = p.Endpoint.ToString();
                }
                ClosedEventArgs cea = e as ClosedEventArgs;
                if (cea != null)
                {
                    if (cea.Cause != null)
                    {
                        // A ProtocolException wrapping an AuthenticationException is handled as an
                        // authentication failure: the public alert and the media information
                        // message go out only once until the channel reopens, but the error is
                        // logged and the channel closed on every such close event.
                        if (cea.Cause is ProtocolException) 
                        {
                            ProtocolException pe = cea.Cause as ProtocolException;
                            if (pe != null)
                            {
                                if (pe.InnerException is AuthenticationException)
                                {
                                    if (!isAlreadyPublishedSecurityCertificateError)
                                    {
                                        isAlreadyPublishedSecurityCertificateError = true;

                                        Container.Resolve<IEventAggregator>().GetEvent<AlertEvent>().Publish(new AlertError(AlertSection.Public) { Id = "Channel.Authentication.Exception", Target = "Text", Parameters = new object[] { Name } });

                                        MediaInformation eh = new MediaInformation { Media = this, MessageId = "Channel.Authentication.Exception", Target = "MediaInformation" };
                                        container.Resolve<IMediaInformationManager>().Publish(eh);
                                    }
                                    log.ErrorFormat("AuthenticationException: {0}, the channel {1} is closed", pe.InnerException.Message, Name);
                                    //End channel if there is exceptions pass  
                                    //Fix defect 83937065 - interaction workspace opened channel to UCS and WebMedia server was closed when UCS was down for a long time after notReady 
                                    Channel.Close();
                                }
                            }
                        }
                        log.WarnFormat("Protocol {2} Closed  message:'{0}' Previous Channel State:'{1}, {3}'", cea.Cause, cea.PreviousChannelState, endpointdes, LogSet);
                    }
                    else
                    {
                        // In this branch the close arguments carry no cause, so the message slot
                        // of the warning is empty.
                        log.WarnFormat("Protocol {2} Closed  message:'{0}' Previous Channel State:'{1}, {3}'", cea.Cause != null ? cea.Cause.Message : "", cea.PreviousChannelState, endpointdes, LogSet);
                    }
                }
                else
                {
                    log.WarnFormat("Protocol {0} Closed, {1}", endpointdes, LogSet);
                }

                // Whatever the cause, a close ends the first-time login phase and signals
                // ConnectedEvent, so a thread waiting for the connection outcome stops waiting.
                isNotLogOnAtFisrtTime = false;
                ConnectedEvent.Set();
            }
            catch (Exception ex)
            {
                // Any exception, including one raised while logging, publishing or closing the
                // channel, is logged here so it does not escape the channel's event handler.
                log.Error("Protocol_Closed Exception " + LogSet, ex);
            }
        }

        protected virtual void Protocol_Opened(object sender, EventArgs e)
        {
            IProtocol protocol = sender as IProtocol;
            

            // Clearing the flag lets the next authentication failure publish its alert again.
            isAlreadyPublishedSecurityCertificateError = false;

            if (protocol != null)
            {
                log.InfoFormat("Protocol {0} Opened, {1}", protocol.Endpoint, LogSet);
            }
            else
            {
                log.InfoFormat("Protocol Opened, {0}", LogSet);
            }

            // A successful open resets the attempt counter and signals ConnectedEvent, the same
            // event a close signals.
            Attemps = 0;
            ConnectedEvent.Set();
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged( string info )
        {
            if(PropertyChanged != null )
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion INotifyPropertyChanged Members

        /// <summary>
        /// Set to Logout by the constructor; nothing in this base class changes it afterwards.
        /// </summary>
        protected Status StateBeforeOutOfService
        {
            get;
            set;
        }

        #region IMedia Members

        /// <summary>
        /// Initialize initme need that the attributes are initialized
        /// </summary>
        public virtual void Initialize()
        {
            // Subscribes to the active-interaction event of the helper resolved from the
            // container; Release removes the handler, and calling Initialize again would add it a
            // second time, since event handlers can be added more than once.
            container.Resolve<IStateDurationHelper>().ActiveInteractionEvent += Media_ActiveInteractionEvent;
        }

        protected abstract void Media_ActiveInteractionEvent(object sender, ActiveInteractionEventArgs e);

        public bool IsReleased { get; set; }

        // Ticket#5892030-[8.5.301.10] Interaction Workspace is still accessible after agent logged off DN, with "Unregister endpoint" operation completed.
        //After release is invoked , InReady and InNotReady must not invoked anymore
        public virtual void Release()
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Release channel {0}", LogSet);
            }

            // IsReleased is set first, then the handler added by Initialize is removed from the
            // helper resolved from the container.
            IsReleased = true;
            container.Resolve<IStateDurationHelper>().ActiveInteractionEvent -= Media_ActiveInteractionEvent;
        }

        #endregion IMedia Members
    }
}
