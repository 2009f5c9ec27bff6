/*
 * Tracks which supervisor devices monitor which target devices, sends the telephony requests that
 * start and stop that monitoring, and turns the server's monitoring events into supervisor-info
 * envelopes for registered clients. StartMonitoring and StopMonitoring first update the shared
 * list of SupervisorObjectState records. Monitoring then subscribes the service to the channel's
 * request broker and waits for the server's answer. Handle later receives request envelopes from
 * that broker, matches each event's OtherDN against the records' target groups, updates the
 * matching record's state and publishes it through m_eventSubscriber, where the RegisterEvents
 * overloads put client handlers with their strategy and filter predicates. IsMonitored reads the
 * same list, and GetStrategy looks in the channel's strategies before the service-wide set kept by
 * SetStrategy and RemoveStrategy.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Exceptions.Strategy;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Framework.Strategy;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Services.Commons;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Supervisor service of instance
    /// </summary>
    public class SupervisorService :
                    CustomSubscriber<IEnvelope<ISupervisorInfo>>,
                    ISupervisorService, ISubscribeable<IEnvelope<IRequest>>
    {
        #region Properties

        /// <summary>
        /// Property names that Handle reads from the server event and from the original request:
        /// ThisDN names the device reported in the published MonitorInfo, OtherDN is matched
        /// against each record's target group, and RequestID must be equal in event and request
        /// before the event is used.
        /// </summary>
        const string kThisDN = "ThisDN";
        const string kOtherDN = "OtherDN";
        const string kRequestID = "RequestID";
        private IDictionary<string, IClientChannel> m_channels;
        private IVoiceService m_InteractionService;
        private string m_Name;
        private string m_Description;

        /// <summary>
        /// Unity picks this constructor. It chains to the two-argument constructor with a null
        /// broker, which resolves the voice service first, and then installs a DualBrokerManager
        /// bound to this instance with CustomBroker as its broker type.
        /// </summary>
        [InjectionConstructor()]
        public SupervisorService (
            [Dependency]IContainerBase provider)
            :this( provider, null)
        {
            // This runs after the chained constructor, so it replaces whatever broker the base
            // constructor set from the null argument.
            m_eventSubscriber = new DualBrokerManager<IEnvelope<ISupervisorInfo>>(this, typeof(CustomBroker<>));
        }

        /// <summary>
        /// ctor
        /// </summary>
        public SupervisorService(
            [Dependency]IContainerBase provider,
            [Dependency]IBrokerManager<IEnvelope<ISupervisorInfo>> eventBroker)
            : base(provider, eventBroker)
        {   
            // Provider comes from the base class; without a container the voice service stays
            // null.
            if (Provider != null)
            {
                m_InteractionService = Provider.Resolve<IVoiceService>("voiceService");
            }    
        }

        #region Service / Subscriber attribute

        public override string ServiceName
        {
            get
            {
                return m_Name;
            }
        }

        public override string Description
        {
            get
            {
                return m_Description;
            }
            set
            {
                m_Description = value;
            }
        }

        #endregion

        /// <summary>
        /// Concatenating a null m_Name gives the same string as an empty one, so in that case the
        /// hash depends on FQName alone.
        /// </summary>
        public override int GetHashCode ()
        {
            return (m_Name + FQName).GetHashCode ();
        }

        public override string ToString ()
        {
            return FQName.ToString();
        }

        #endregion

        #region Methods

        private void InteractionHandler (IInteraction interaction)
        {
        }

        /// <summary>
        /// Service-wide strategies, changed only through SetStrategy and RemoveStrategy with a null
        /// target object; GetStrategy searches them when the channel has no strategy of the
        /// requested name and type.
        /// </summary>
        private readonly  ICollection<IStrategy> m_Strategies =  new SafeICollection<IStrategy>();
        /// <summary>
        /// One record per supervisor/target pair, where AddRequest treats two records as the same
        /// pair when their Originator and Target FQNames are equal. StartMonitoring,
        /// StopMonitoring, Handle and IsMonitored all read or change this list.
        /// </summary>
        private readonly ICollection<SupervisorObjectState> m_listOfMonitors = new SafeICollection<SupervisorObjectState>();
        /// <summary>
        /// Handle holds this lock for its whole body, so incoming request envelopes are processed
        /// one at a time.
        /// </summary>
        private Object m_strategyLock = new Object ();

        /// <summary>
        /// Returns the first record whose originator, expanded by DeviceHelper into its group of
        /// devices, has a device with the same Name as the given device, or null. The match is by
        /// Name, not FQName. For example, if a record's originator group is {A, B} and the device
        /// is named B, that record is returned.
        /// </summary>
        private SupervisorObjectState GetRequestFromDevice(ICollection<SupervisorObjectState> list, IDevice device)
        {
            if (list != null)
            {
                foreach (SupervisorObjectState request in list)
                {
                    if (request != null)
                    {
                        if (request.Originator != null)
                        {
                            IDevice[] group = DeviceHelper.GetGroupOfDevices(request.Originator);
                            if (group != null)
                            {
                                foreach (IDevice d in group)
                                {
                                    if (d.Name.Equals(device.Name))
                                    {
                                        return request;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Drops every record without publishing anything; Handle calls this when an envelope
        /// carries no message. The result is true in every case.
        /// </summary>
        private bool FlushRequests()
        {
            if (m_listOfMonitors != null)
            {
                m_listOfMonitors.Clear();
            }
            return true;
        }

        /// <summary>
        /// Add requst if not exist
        /// </summary>
        /// <param name="request">Message RequestMonitorICUrl</param>
        /// <returns>True if not exist</returns>
        public bool AddRequest(SupervisorObjectState request)
        {
            // Two records count as duplicates when both Originator FQName and Target FQName are
            // equal. For example, with (S1, T1) stored, adding (S1, T1) returns false and changes
            // nothing, while (S1, T2) is appended and returns true. Originator and Target of the
            // new record must be non-null because their FQName is read.
            bool bAlreadyExist = false;
            if (request == null)
            {
                throw new ArgumentNullException ("request", "Request object cannot be null");
            }
            if (m_listOfMonitors != null)
            {
                // Null entries are skipped; the first match ends the search.
                foreach (SupervisorObjectState o in m_listOfMonitors)
                {
                    if (o != null)
                    {
                        if (o.Originator.FQName.Equals(request.Originator.FQName) && o.Target.FQName.Equals(request.Target.FQName))
                        {
                            bAlreadyExist = true;
                            break;
                        }
                    }
                }
                if (bAlreadyExist == false)
                {
                    m_listOfMonitors.Add(request);
                }
            }
            return !bAlreadyExist;
        }

        /// <summary>
        /// Walks the records, expands each target into its device group, and gives the first record
        /// with a device named OtherDn the new state. Only that one record changes. A null OtherDn
        /// or a name that matches no record changes nothing and returns null, and Handle then
        /// publishes nothing.
        /// </summary>
        private SupervisorObjectState SetRequestState(ICollection<SupervisorObjectState> list, string OtherDn, SupervisorStateType mode)
        {
            if (list != null)
            {
                if(OtherDn != null)
                {
                    foreach (SupervisorObjectState request in list)
                    {
                        if (request != null)
                        {
                            IDevice[] group = DeviceHelper.GetGroupOfDevices(request.Target);
                            if (group != null)
                            {
                                foreach (IDevice d in group)
                                {
                                    if (d.Name.Equals(OtherDn))
                                    {
                                        request.State = mode;
                                        return request;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same FQName pair match as AddRequest, then removes the stored instance that
        /// matched rather than the argument. This lets callers pass a freshly built record that
        /// carries only Originator and Target, as StopMonitoring does. Returns whether a record was
        /// found.
        /// </summary>
        private bool RemoveRequest(ICollection<SupervisorObjectState> list, SupervisorObjectState request)
        {
            bool bExist = false;
            if (request == null)
            {
                throw new ArgumentNullException("request", "Request object cannot be null");
            }
            if (list != null)
            {
                SupervisorObjectState objToRemove = null;
                foreach (SupervisorObjectState o in list)
                {
                    if (o.Originator.FQName.Equals(request.Originator.FQName) && o.Target.FQName.Equals(request.Target.FQName))
                    {
                        objToRemove = o;
                        bExist = true;
                        break;
                    }
                }
                if (bExist == true)
                {
                    list.Remove(objToRemove);
                }
            }
            return bExist;
        }

        #endregion

        #region ISupervisorStatus Members

        /// <summary>
        /// The pair is recorded with state Unknown before the request goes out, so Handle can find
        /// it when the server's enabled event comes back. AddRequest's result is ignored, so a
        /// repeated start still sends the request. The On state passed to Monitoring only goes into
        /// the returned envelope; the record's own state changes only in Handle.
        /// </summary>
        public IEnvelope<ISupervisorInfo> StartMonitoring(IClientChannel channel, IDevice supervisor, IDevice target, SupervisorModeType mode,
            Platform.Commons.Collections.KeyValueCollection reasons, Platform.Commons.Collections.KeyValueCollection extensions)
        {
            AddRequest(new SupervisorObjectState { Originator = supervisor, Target = target, Mode = mode, State = SupervisorStateType.Unknown });
            // Mode All asks the server to monitor all calls; every other mode asks for one call
            // only.
            var type = mode == SupervisorModeType.All ? Platform.Voice.Protocols.TServer.MonitorNextCallType.AllCalls : Platform.Voice.Protocols.TServer.MonitorNextCallType.OneCall;
            return Monitoring(channel, supervisor, Platform.Voice.Protocols.TServer.Requests.Dn.RequestMonitorNextCall.Create(Protocols.ProtocolRequest.MemberDN(supervisor), target.Name, type, reasons, extensions), SupervisorStateType.On);
        }

        /// <summary>
        /// The record is removed before the cancel request is sent. Later events for this target
        /// then find no record in SetRequestState, so Handle publishes nothing for them.
        /// </summary>
        public IEnvelope<ISupervisorInfo> StopMonitoring(IClientChannel channel, IDevice supervisor, IDevice target,
            Platform.Commons.Collections.KeyValueCollection reasons, Platform.Commons.Collections.KeyValueCollection extensions)
        {
            RemoveRequest(m_listOfMonitors, new SupervisorObjectState { Originator = supervisor, Target = target });
            return Monitoring(channel, supervisor, Platform.Voice.Protocols.TServer.Requests.Dn.RequestCancelMonitoring.Create(Protocols.ProtocolRequest.MemberDN(supervisor), target.Name, reasons, extensions), SupervisorStateType.Off);
        }

        /// <summary>
        /// Sends the request on the channel and waits, up to a minute, for the server's answer to
        /// it; null when none came. An error answer has its error code as state and its text as
        /// message.
        /// </summary>
        private IEnvelope<ISupervisorInfo> Monitoring(IClientChannel channel, IDevice supervisor, IMessage request, SupervisorStateType state)
        {
            // AddChannel subscribes this service to the channel's request broker, which is how
            // Handle receives the server's later monitoring events.
            if (channel == null) throw new ArgumentNullException("channel");
            AddChannel(channel);
            // The timeout is given in milliseconds.
            var answer = Protocols.ProtocolRequest.Ask(channel, request, 60000, null, FQName, ServiceName);
            if (answer == null) return null;
            // The answer's current context holds the server's reply message.
            var msg = answer.Header.CurrentContext.msg;
            var failed = msg.Name == "EventError";
            // The header keeps both the reply and the original request. Its context state is
            // Failed for an EventError reply and End otherwise.
            var header = new Header(new PayLoadContext(msg, request, failed ? ContextStateType.Failed : ContextStateType.End, ReasonTypes.Parameter), ServiceName, FQName);
            if (failed)
                Protocols.ProtocolRequest.Refusal(header, msg, "ErrorMessage");
            // The MonitorInfo names the supervisor device. A failed reply reports Unknown instead
            // of the requested state.
            return new Envelope<ISupervisorInfo>(new MonitorInfo(supervisor.Name, SupervisorObjectType.Device, failed ? SupervisorStateType.Unknown : state, MediaType.Voice), header);
        }

        /// <summary>
        /// Is interaction monitored
        /// </summary>
        /// <param name="interaction">Interaction</param>
        /// <returns>True/False</returns>
        public bool IsMonitored(IInteraction interaction)
        {
            // Unlike the device overload, this one does not consult the record list; it relies
            // only on the parties' own IsMonitored flags. A null Parties collection gives false.
            if (interaction == null)
            {
                throw new ArgumentNullException("interaction", "Undefined interaction");
            }
            if (interaction.Parties != null)
            {
                foreach (IParty party in interaction.Parties)
                {
                    if (party != null)
                    {
                        if (party.IsMonitored) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Is identity monitored
        /// </summary>
        /// <param name="identity">Identity</param>
        /// <returns>True/False</returns>
        public bool IsMonitored(IIdentity identity)
        {
            // Delegates to the device overload for each non-null device and returns true at the
            // first device reported as monitored. Missing Devices or Values give false.
            if (identity == null)
            {
                throw new ArgumentNullException("identity", "Undefined identity");
            }
            if (identity.Devices != null)
            {
                if (identity.Devices.Values != null)
                {
                    foreach (IDevice device in identity.Devices.Values)
                    {
                        if (device != null)
                        {
                            if (IsMonitored(device))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Is device monitored (Only voice is available at this time)
        /// </summary>
        /// <param name="device">Device</param>
        /// <returns>True/False</returns>
        public bool IsMonitored(IDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device", "Undefined device");
            }
            // The device is expanded through its Group, and each member is looked up among the
            // records' originators. So this answers whether the device acts as a supervisor, not
            // whether it is a monitored target.
            IDevice[] group = DeviceHelper.GetGroupOfDevices(device.Group);
            if (group != null)
            {
                foreach (IDevice d in group)
                {
                    if (d != null)
                    {
                        SupervisorObjectState state = GetRequestFromDevice(m_listOfMonitors, d);
                        if (state != null)
                        {
                            // Only the first group member that matches a record decides the
                            // answer. For example, with group {D1, D2}, if D1 matches a record in
                            // state Unknown, the result is false even when D2 matches a record in
                            // state On.
                            return state.State == SupervisorStateType.On;
                        }
                    }
                }
            }
            return false;
        }

        #endregion

        #region ISupervisorStatus members

        /// <summary>
        /// Add a channel to service
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <returns>This status manager</returns>
        public ISupervisorService AddChannel(IClientChannel channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel parameter is null");
            }
            // Only channels that publish request envelopes can feed Handle. For other channels
            // nothing is registered, but the service is still returned.
            IBrokerSubscriber<IEnvelope<IRequest>> oSendRequest = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
            if (oSendRequest != null)
            {
                oSendRequest.EventSubscription.Register(this);
            }
   
            return this;
        }

        /// <summary>
        /// Remove a channel to service
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <returns>This status manager</returns>
        public ISupervisorService RemoveChannel(IClientChannel channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel parameter is null");
            }
            
            // Reverses AddChannel. Handlers that clients registered on this service's own broker
            // are not touched.
            IBrokerSubscriber<IEnvelope<IRequest>> oSendRequest = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
            if (oSendRequest != null)
            {
                oSendRequest.EventSubscription.Unregister(this);
            }            
            return this;
        }

        /// <summary>
        /// Register to supervisor information
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <param name="handler">Call back</param>
        /// <returns>This status manager</returns>
        public ISupervisorService RegisterEvents(IClientChannel channel, Action<IEnvelope<ISupervisorInfo>> handler)
        {
            // A null channel or null handler silently registers nothing. Otherwise a MonitorFilter
            // strategy built here, together with one empty EventFilter, is passed to the
            // IStrategy[] overload.
            if (channel != null)
            {
                if (handler != null)
                {
                    RegisterEvents (channel, handler
                        , new IStrategy[] { new MonitorFilterServiceStrategy("MonitorFilter") }
                        , new IFilter[] { new EventFilter(null, string.Empty, string.Empty) });
                    AddChannel(channel);
                }
            }
            return this;
        }

        /// <summary>
        /// Register to supervisor information
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <param name="handler">Call back</param>
        /// <param name="strategyList">List of strategy</param>
        /// <param name="filterList">List of filters</param>
        /// <returns>This status manager</returns>
        public ISupervisorService RegisterEvents(IClientChannel channel, Action<IEnvelope<ISupervisorInfo>> handler, string[] strategyList, IFilter[] filterList)
        {
            if (channel != null)
            {
                if (handler != null)
                {
                    List<IStrategy> strategy = new List<IStrategy> ();
                    // strategyList must not be null, because foreach dereferences it. Null names
                    // and names that GetStrategy cannot find are skipped.
                    foreach (string name in strategyList)
                    {
                        if (name != null)
                        {
                            IStrategy s = GetStrategy (channel, name, StrategyType.Filter);
                            if (s != null)
                            {
                                if (strategy != null)
                                {
                                    strategy.Add (s);
                                }
                            }
                        }
                    }
                    // If no strategy is found, or filterList is null or empty, GetPredicate
                    // returns null and the handler is registered without a filter.
                    IPredicate<IEnvelope<ISupervisorInfo>> filter = this.GetPredicate<IEnvelope<ISupervisorInfo>> (strategy.ToArray (), filterList);

                    RegisterClientCallback (handler, filter);

                    this.AddChannel (channel);
                }
            }
            return this;
        }

        /// <summary>
        /// Register to supervisor information
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <param name="handler">Call back</param>
        /// <param name="strategyList">List of strategy</param>
        /// <param name="filterList">List of filters</param>
        /// <returns>This status manager</returns>
        public ISupervisorService RegisterEvents(IClientChannel channel, Action<IEnvelope<ISupervisorInfo>> handler, IStrategy[] strategyList, IFilter[] filterList)
        {
            if (channel != null)
            {
                if (handler != null)
                {
                    // A strategy whose target type is not Filter makes GetPredicate throw a
                    // StrategyException before anything is registered.
                    IPredicate<IEnvelope<ISupervisorInfo>> filter = this.GetPredicate<IEnvelope<ISupervisorInfo>>(strategyList, filterList);

                    RegisterClientCallback(handler, filter);

                    this.AddChannel (channel);
                }
            }
            return this;
        }

        /// <summary>
        /// Register to supervisor information
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <param name="handler">Call back</param>
        /// <param name="strategyList">List of strategy attributes</param>
        /// <param name="filterList">List of filters</param>
        /// <returns>This status manager</returns>
        public ISupervisorService RegisterEvents ( IClientChannel channel, Action<IEnvelope<ISupervisorInfo>> handler, 
            System.Attribute[] strategyList, System.Attribute[] filterList)
        {
            if (channel != null)
            {
                if (handler != null)
                {
                    // Every found strategy is wrapped with the same filter strings, and a
                    // published envelope passes if any wrapper accepts it.
                    OrPredicate<IEnvelope<ISupervisorInfo>> orPredicat = new OrPredicate<IEnvelope<ISupervisorInfo>> ();
                    int matches = 0;
                    string[] filters = Utils.GetFilters (filterList);
                    // foreach casts each element to EnterpriseStrategyAttribute, so an element of
                    // any other attribute type throws an InvalidCastException.
                    foreach (EnterpriseStrategyAttribute attribute in strategyList)
                    {
                        if (attribute != null)
                        {
                            // GetStrategy returns only strategies of Filter type, so no further
                            // type check is needed here.
                            IStrategy strategy = GetStrategy (channel, attribute.Strategy, StrategyType.Filter);
                            if (strategy != null)
                            {
                                IPredicate < IEnvelope<ISupervisorInfo>> s = new FilterStrategyWrapper<IEnvelope<ISupervisorInfo>>(strategy, filters);
                                if (s != null)
                                {
                                    orPredicat.AddPredicate(s);                                    
                                    matches++;
                                }
                            }
                        }
                    }

                    // With no strategy found, the handler is registered without a filter.
                    RegisterClientCallback(handler, matches > 0 ? orPredicat : null);

                    this.AddChannel(channel);
                }
            }
            return this;
        }

        /// <summary>
        /// Unregister status
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <param name="handler">Call back</param>
        /// <returns>This status manager</returns>
        public ISupervisorService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<ISupervisorInfo>> handler)
        {
            // The channel is required even when the handler is null; a null handler then does
            // nothing.
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel parameter is null");
            }
            if (handler != null)
            {
                // The handler is unregistered from this service's broker, where RegisterEvents
                // put it, and from the channel's subscription.
                m_eventSubscriber.Unregister(handler);
                // The channel itself may also publish supervisor envelopes, so the handler is
                // removed from that subscription as well.
                IBrokerSubscriber<IEnvelope<ISupervisorInfo>> oStatusEvent = channel as IBrokerSubscriber<IEnvelope<ISupervisorInfo>>;
                if (oStatusEvent != null)
                {
                    oStatusEvent.EventSubscription.Unregister(handler);
                }
            }
            return this;
        }

        /// <summary>
        /// Unregister request
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <param name="handler">Call back</param>
        /// <returns>This status manager</returns>
        public ISupervisorService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<IRequest>> handler)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel parameter is null");
            }
            if (handler != null)
            {
                // Only the channel's request subscription loses the handler. This service's own
                // registration, made by AddChannel, stays in place.
                IBrokerSubscriber<IEnvelope<IRequest>> oRequestEvent = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
                if (oRequestEvent != null)
                {
                    oRequestEvent.EventSubscription.Unregister(handler);
                }
            }

            return this;
        }

        /// <summary>
        /// Set strategy to object
        /// </summary>
        /// <param name="targetObject">Target object</param>
        /// <param name="strategy">Strategy instance</param>
        /// <returns>This one</returns>
        public IStrategyManager<ISupervisorInfo> SetStrategy(ISupervisorInfo targetObject, IStrategy strategy)
        {
            // Only the service-wide set is supported. A non-null target throws a StrategyException
            // carrying the strategy's name.
            if (targetObject == null)
            {
                m_Strategies.Add(strategy);
            }
            else
            {
                throw new StrategyException(strategy.Name, 3, "Object does not support strategy injection");
            }

            return this;
        }

        /// <summary>
        /// Remove all strategy
        /// </summary>
        /// <returns>This one</returns>
        public IStrategyManager<ISupervisorInfo> RemoveAllStrategies ()
        {
            // Works on the copied array from ListStrategies, so removing strategies does not
            // change the collection being iterated.
            IStrategy[] strategies = ListStrategies (null);

            if (strategies != null)
            {
                foreach (IStrategy strategy in strategies)
                {
                    RemoveStrategy (null, strategy);
                }
            }

            return this;
        }

        /// <summary>
        /// Remove strategy from object
        /// </summary>
        /// <param name="targetObject">Target object</param>
        /// <param name="strategy">Strategy instance</param>
        /// <returns>This one</returns>
        public IStrategyManager<ISupervisorInfo> RemoveStrategy(ISupervisorInfo targetObject, IStrategy strategy)
        {
            // A null strategy is rejected before the target is checked. A non-null target throws
            // the same StrategyException as SetStrategy.
            if (strategy == null)
            {
                throw new ArgumentException("strategy cannot be null a parameter", "strategy");
            }
            if (targetObject == null)
            {
                m_Strategies.Remove(strategy);
            }
            else
            {
                throw new StrategyException(strategy.Name, 3, "Object does not support strategy injection");
            }
            return this;
        }

        /// <summary>
        /// List all strategies
        /// </summary>
        /// <param name="targetObject">Target object</param>
        /// <returns>Array of strategies</returns>
        public IStrategy[] ListStrategies(ISupervisorInfo targetObject)
        {
            IStrategy[] state = null;
            if (targetObject == null)
            {
                // Returns a copy in an array, so callers can iterate while the set changes. A
                // non-null target throws with no strategy name.
                state = new IStrategy[m_Strategies.Count];
                m_Strategies.CopyTo(state, 0);
            }
            else
            {
                throw new StrategyException(null, 3, "Object does not support strategy report");

            }
            return state;
        }

        #endregion

        #region IFilterManager<IInteraction> Members

        /// <summary>
        /// Register a filter to target object
        /// </summary>
        /// <typeparam name="T">Parameter type</typeparam>
        /// <param name="context">target object</param>
        /// <param name="filter">Filter</param>
        /// <returns>IInteractionFilter</returns>
        public ISupervisorService RegisterFilter<T>(ISupervisorInfo context, T filter)
        {
            if (context != null)
            {
                if (filter != null)
                {
                    // The context must also be an IBrokerFilter; otherwise the call does nothing.
                    IBrokerFilter oFilter = context as IBrokerFilter;
                    if (oFilter != null)
                    {
                        // Arrays are checked before strings. Each element is added through an 'as
                        // string' cast, so a non-string element is added as null. For example, a
                        // string array {"a", "b"} adds two entries. A T that is neither an array
                        // nor a string is ignored.
                        if (filter is Array)
                        {
                            Array filterArray = filter as Array;
                            for (int i = 0; i < filterArray.GetLength (0); i++)
                            {
                                oFilter.Filters<string> ().Add (filterArray.GetValue (i) as string);
                            }
                        }
                        else if (filter is string)
                        {
                            oFilter.Filters<string> ().Add (filter as string);
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Unregister filter to target object
        /// </summary>
        /// <typeparam name="T">Parameter type</typeparam>
        /// <param name="context">target object</param>
        /// <param name="filter">Filter</param>
        /// <returns>IInteractionFilter</returns>
        public ISupervisorService UnRegisterFilter<T>(ISupervisorInfo context, T filter)
        {
            if (context != null)
            {
                if (filter != null)
                {
                    // Mirrors RegisterFilter: array elements are removed one by one, a single
                    // string is removed directly, and any other T is ignored.
                    IBrokerFilter oFilter = context as IBrokerFilter;
                    if (oFilter != null)
                    {
                        if (filter is Array)
                        {
                            Array filterArray = filter as Array;
                            for (int i = 0; i < filterArray.GetLength (0); i++)
                            {
                                oFilter.Filters<string> ().Remove (filterArray.GetValue (i) as string);
                            }
                        }
                        else if (filter is string)
                        {
                            oFilter.Filters<string> ().Remove (filter as string);
                        }
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// List filter to target object
        /// </summary>
        /// <param name="interaction">target object</param>
        /// <returns>List of filter of type T Or Null if not exists</returns>
        public IEnumerable<T> ListFilter<T>(ISupervisorInfo interaction)
        {
            ICollection<T> rFilter = null;
            if (interaction != null)
            {
                // Returns null when the target is null or is not an IBrokerFilter; otherwise
                // returns whatever collection the filter reports for T.
                IBrokerFilter oFilter = interaction as IBrokerFilter;
                if (oFilter != null)
                {
                    rFilter = oFilter.Filters<T>();
                }
            }

            return rFilter;
        }
        #endregion


        #region ISubscriber<IRequest> Members

        public IPredicatable<IEnvelope<IRequest>> Filter
        {
            // No predicate is supplied here; Handle checks each envelope itself.
            get { return null; }
        }

        /// <summary>
        /// Handler
        /// </summary>
        /// <param name="obj"></param>
        /// <remarks>Singleton instance but can handle</remarks>
        public void Handle(IEnvelope<IRequest> obj)
        {
            lock (m_strategyLock)
            {
                if (m_Log != null)
                {
                    m_Log.Debug("[SupervisorService] Received Monitor event");
                }
                if (obj != null)
                {
                    if (obj.Header != null)
                    {
                        if (obj.Header.CurrentContext != null)
                        {
                            SupervisorObjectState objState = null;
                            Torravan.Enterprise.Model.Envelope.IHeader header = null;
                            ISupervisorInfo info = null;

                            // The envelope's current context holds the server's event, and its
                            // Body holds the original request, which is used in the validity test
                            // below.
                            IMessage message = obj.Header.CurrentContext.msg;
                            if (message != null)
                            {
                                string ThisDN = Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsString(kThisDN, message);
                                string OtherDN = Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsString(kOtherDN, message);

                                // Events without a ThisDN property are ignored.
                                if (ThisDN != null)
                                {
                                    // Test validity of request
                                    bool bValid = ((obj.Body != null) && (Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsIntValue( kRequestID, message) == Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsIntValue( kRequestID, obj.Body.Msg)) && Torravan.Enterprise.Model.ComponentModel.Helper.GetPropertyAsString(kThisDN, obj.Body.Msg).Equals(ThisDN));

                                    if (m_Log != null)
                                    {
                                        m_Log.Debug(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[SupervisorService] [DN] {0} [Msg] {1} [Enabled] {2}", ThisDN,message.Name,bValid.ToString()));
                                    }

                                    if (bValid)
                                    {
                                        // Only the ended, next-call-disabled and next-call-enabled
                                        // cases set objState; every other id leaves it null, so
                                        // nothing is published.
                                        switch (message.Id)
                                        {
                                            // EventMonitoringStarted // Contains all information
                                            case 94:
                                                break;

                                            // EventMonitoringCancelled // Nothing to do
                                            case 95:
                                                foreach (SupervisorObjectState o in m_listOfMonitors)
                                                {
                                                    if (o.Mode == SupervisorModeType.All)
                                                    {
                                                    }
                                                }
                                                break;

                                            // EventMonitoringEnded // Set context to OFF
                                            case 52:
                                                {
                                                    // The matching record stays in the list with state
                                                    // Off, so IsMonitored then reports false for its
                                                    // supervisor.
                                                    objState = SetRequestState(m_listOfMonitors, OtherDN, SupervisorStateType.Off);
                                                }
                                                break;

                                            // EventMonitoringNextCallDisabled // Set context to OFF and remove it
                                            case 142: // EventMonitoringNextCallDisabled
                                                {
                                                    // The record is set to Off and then removed. The
                                                    // published info still reports Off because objState
                                                    // keeps the removed record.
                                                    objState = SetRequestState(m_listOfMonitors, OtherDN, SupervisorStateType.Off);
                                                    if (objState != null)
                                                    {
                                                        if (RemoveRequest(m_listOfMonitors, objState))
                                                        {
                                                            if (m_Log != null)
                                                            {
                                                                m_Log.Info(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[SupervisorService] [DN] {0} Context for {1} updated to {2}", ThisDN, OtherDN, objState.State.ToString()));
                                                            }
                                                        }
                                                    }
                                                }
                                                break;

                                            // EventMonitoringNextCallEnabled // Set Context to ON
                                            case 141: // EventMonitoringNextCallEnabled
                                                {
                                                    // The record whose target group contains OtherDN
                                                    // becomes On; this is the state IsMonitored checks
                                                    // for.
                                                    objState = SetRequestState(m_listOfMonitors, OtherDN, SupervisorStateType.On);
                                                    if (objState != null)
                                                    {
                                                        if (m_Log != null)
                                                        {
                                                            m_Log.Info(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[SupervisorService] [DN] {0} Context for {1} updated to {2}", ThisDN, OtherDN, objState.State.ToString()));
                                                        }
                                                    }
                                                }
                                                break;

                                        }

                                        if (objState != null)
                                        {
                                            // The published info names ThisDN and carries the
                                            // record's new state. Unlike the reply in Monitoring,
                                            // its header does not include the original request.
                                            info = new MonitorInfo(ThisDN, SupervisorObjectType.Device, objState.State, MediaType.Voice);
                                            header = new Header(new PayLoadContext(message,ContextStateType.End,ReasonTypes.Parameter),ServiceName, FQName);
                                            m_eventSubscriber.Publish(new Envelope<ISupervisorInfo>(info, header));
                                        }
                                    }
                                }
                            } // Null message mean connection lost
                            else
                            {
                                // Without a message every record is cleared and nothing is
                                // published to clients.
                                FlushRequests();
                                if (m_Log != null)
                                {
                                    m_Log.Info("[SupervisorService] Flushing all context. Disconnected ?");
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region IProtocolMonitor members

        /// <summary>
        /// Get a strategy filter composant for processing trace strategy
        /// </summary>
        /// <typeparam name="T">Filter type. Must be an IEnvelope type</typeparam>
        /// <param name="strategyList">List of strategies</param>
        /// <param name="filterList">List of filters</param>
        /// <returns>OrPredicat of T</returns>
        private OrPredicate<T> GetPredicate<T>(IStrategy[] strategyList, IFilter[] filterList)
        {
            // Builds one wrapper for every pair of strategy and filter, joined by OR. For example,
            // two strategies and three filters give six predicates. With nothing added, the result
            // is null so callers register without a filter.
            OrPredicate<T> orPredicat = new OrPredicate<T>();
            int matches = 0;
            if (strategyList != null)
            {
                foreach (IStrategy strategy in strategyList)
                {
                    if (strategy != null)
                    {
                        // Any non-null strategy of another target type throws, even if it is not
                        // the first in the list.
                        if (StrategyType.Filter != strategy.TargetStrategy)
                        {
                            throw new StrategyException(strategy.Name, 1, string.Format("Strategy '{0}' must be of filter type", strategy.Name));
                        }

                        // Each filter in the list must be non-null. When GetFilters does not
                        // return a string array, the 'as' cast passes null to the wrapper.
                        if (filterList != null)
                        {
                            foreach (IFilter filter in filterList)
                            {
                                IPredicate<T> s = new FilterStrategyWrapper<T>(strategy, filter.GetFilters() as string[]);
                                if (s != null)
                                {
                                    orPredicat.AddPredicate(s);
                                    matches++;
                                }
                            }
                        }
                    }
                }
            }
            return matches > 0 ? orPredicat : null;
        }

        /// <summary>
        /// Get a strategy
        /// </summary>
        /// <remarks>Give priority to channel's strategy</remarks>
        /// <param name="channel">Channel</param>
        /// <param name="strategyName">Strategy name</param>
        /// <param name="StrategyType">Type of strategy</param>
        /// <returns>IStrategy</returns>
        private IStrategy GetStrategy(IClientChannel channel, string strategyName, StrategyType StrategyType)
        {
            // The channel's strategies are copied to an array and searched first. The first
            // strategy with the requested type and an exactly equal name wins. For example, if
            // both the channel and the service hold a Filter strategy named X, the channel's X is
            // returned.
            IStrategy[] strategyList = null;
            if (channel != null)
            {
                if (channel.Strategy != null)
                {
                    strategyList = new IStrategy[channel.Strategy.Count];
                    channel.Strategy.CopyTo (strategyList, 0);
                }

                if (strategyList != null)
                {
                    foreach (IStrategy s in strategyList)
                    {
                        if (StrategyType == s.TargetStrategy)
                        {
                            if (s.Name.Equals(strategyName))
                            {
                                return s;
                            }
                        }
                    }
                }
            }

            // Fallback: the service-wide set, searched the same way; null when neither source has
            // a match.
            strategyList = this.ListStrategies (null);
            if (strategyList != null)
            {
                foreach (IStrategy s in strategyList)
                {
                    if (StrategyType == s.TargetStrategy)
                    {
                        if (s.Name.Equals (strategyName))
                        {
                            return s;
                        }
                    }
                }
            }
            return null;
        }

        private void RegisterClientCallback(Action<IEnvelope<ISupervisorInfo>> handler, IPredicate<IEnvelope<ISupervisorInfo>> predicate)
        {
            // A predicate is wrapped in a MessageFilterWrapper for the broker; a null predicate
            // registers the handler without a filter.
            if (predicate != null)
            {
                m_eventSubscriber.Register(handler, new MessageFilterWrapper<IEnvelope<ISupervisorInfo>>(predicate));
            }
            else
            {
                m_eventSubscriber.Register(handler);
            }
        }
        #endregion
    }
}
