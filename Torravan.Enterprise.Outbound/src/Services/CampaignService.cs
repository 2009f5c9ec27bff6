/*
 * Keeps a registry of outbound campaigns by name and sends campaign commands to the telephony
 * side. Each command is a "DistributeUserEvent" request that carries GSW_* key/value pairs and
 * goes out on the channel of the campaign's device. Callers subscribe a per-device handler through
 * RegisterEvents. That call finds the device's channel, adds three channel strategies once, and
 * routes the channel's request envelopes into Handle. Handle and ProcessMsg pass each envelope to
 * the service's own Request-type strategies, under the same lock that SetStrategy and
 * RemoveStrategy use. Channel handlers are counted in a HandlerManager registered under
 * "channels", and RemoveChannel releases a channel only when that manager allows it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using System.Globalization;
using System.Linq;

using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;

using Torravan.Enterprise.Core;
using Torravan.Enterprise.Framework.Strategy;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Framework.Attributes;

using Torravan.Enterprise.Services.Commons;
using Torravan.Enterprise.Services.Strategy;

using Torravan.Enterprise.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Acts as campaign service, campaign domain, strategy manager for campaigns and request
    /// subscriber at once, so each fluent method returns this and calls can be chained.
    /// </summary>
    public class CampaignService : ContainerBase, ICampaignService, ICampaignDomain, IStrategyManager<ICampaign>, ISubscribeable<IEnvelope<IRequest>>
    {
        #region Constants and Fields

        private const String kConnID = "ConnID";
        private const String kUserData = "UserData";

        [NonSerialized()]
        private HandlerManager m_channels;
        private String m_Name;
        private String m_Description;
        /// <summary>
        /// Service-level strategies, as opposed to the strategies held by each channel. Every read
        /// and write goes through m_strategyLock, and ProcessMsg iterates this collection directly
        /// while holding that lock.
        /// </summary>
        private ICollection<IStrategy> m_Strategies = new SafeICollection<IStrategy>();

        /// <summary>
        /// Resolved once in the constructor. Channel lookups by device, such as GetChannel,
        /// ListChannels and ListDevices, all go through it.
        /// </summary>
        [NonSerialized()]
        private IChannelService m_ChannelService = null;

        /// <summary>
        /// Guards m_Strategies. SetStrategy, RemoveStrategy, ListStrategies and ProcessMsg each
        /// take it, and RemoveAllStrategies holds it while calling RemoveStrategy, which works
        /// because C# lock is re-entrant on the same thread.
        /// </summary>
        [NonSerialized()]
        private Object m_strategyLock = new Object();
        /// <summary>
        /// Guards m_HandlerByDevice in GetDeviceHandler, AddHandler(IDevice) and
        /// RemoveHandler(IDevice).
        /// </summary>
        [NonSerialized()]
        private Object m_DeviceHandlerLock = new Object();

        /// <summary>
        /// Campaigns keyed by ICampaign.Name, so storing a second campaign with the same name
        /// replaces the first. The dictionary object itself is used as the lock.
        /// </summary>
        [NonSerialized()]
        private IDictionary<String, ICampaign> m_CampaignsByName = new SafeIDictionary<String, ICampaign>();
        /// <summary>
        /// One client handler per device, keyed by device FQName. Registering again for the same
        /// FQName overwrites the previous handler instead of adding a second one.
        /// </summary>
        [NonSerialized()]
        private IDictionary<String, Action<IEnvelope<ICampaign>>> m_HandlerByDevice = new SafeIDictionary<String, Action<IEnvelope<ICampaign>>>();
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// DI constructor
        /// </summary>
        /// <param name="provider">Reservoir object used to locate external dependencies</param>
        [InjectionConstructor]
        public CampaignService([Dependency] IContainerBase provider)
            : base(provider)
        {
            // The channel service must resolve before any other method runs, because the request
            // methods and GetChannelForDevice dereference it without a null check.
            m_ChannelService = Resolve<IChannelService>("channelService");
            // AddHandler, RemoveHandler and RemoveChannel later resolve the HandlerManager by this
            // "channels" key on every call, so this registration must come first.
            RegisterInstance<HandlerManager>("channels", new HandlerManager(m_Name, m_Log));
            // A null target object puts the strategy into the service-level list. ProcessMsg will
            // later run it only if its TargetStrategy is Request.
            SetStrategy(null, new UserEventCampaignServiceEventStrategy("UserEventStrategy", "Strategy to handle campaign", true));
        }

        #endregion

        #region override methods
        /// <summary>
        /// Returns the m_Name field, which nothing in this class assigns.
        /// </summary>
        public override string ServiceName
        {
            get { return m_Name; }
        }

        public override string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }
        #endregion

        /// <summary>
        /// Prepares a channel for this service: it adds three strategies if they are missing and
        /// subscribes Handle and ChannelEvent to the channel's broker events. RegisterEvents calls
        /// it on every registration.
        /// </summary>
        public ICampaignService AddChannel(IClientChannel channel)
        {
            //
            // Verify the parameters
            //
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel parameter is null");
            }

            //
            // Build the method to allow message processing
            // 
            IStrategy[] strategyList = channel.Strategy.ToArray();

            //
            // Add the strategies on the target channel
            //
            if (!strategyList.Any(f => f.Name == "InteractionServer" && f is OpenMediaProtocolEventStrategy))
                channel.Strategy.Add(new OpenMediaProtocolEventStrategy("InteractionServer"));

            if (!strategyList.Any(f => f.Name == "OnOpenChannelInteractionServer" && f is ChannelMultimediaServiceEventStrategy))
                channel.Strategy.Add(new ChannelMultimediaServiceEventStrategy("OnOpenChannelInteractionServer"));

            if (!strategyList.Any(f => f.Name == "SendOpenMediaRequests" && f is ChannelMultimediaServiceRequestStrategy))
                channel.Strategy.Add(new ChannelMultimediaServiceRequestStrategy("SendOpenMediaRequests"));

            //
            // Add our global handler to the channel in order to register the successful request
            //
            IBrokerSubscriber<IEnvelope<IRequest>> brokerSubscriber = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
            // The channel may implement neither subscriber interface. Each subscription is then
            // skipped without error, and only the strategies are added.
            if (brokerSubscriber != null)
            {
                if (brokerSubscriber.EventSubscription != null)
                {
                    // Request envelopes published by the channel now reach Handle, then
                    // ProcessMsg.
                    brokerSubscriber.EventSubscription.Register(Handle);
                }
            }

            IBrokerSubscriber<IClientChannel> channelSubscriber = channel as IBrokerSubscriber<IClientChannel>;
            if (channelSubscriber != null)
            {
                if (channelSubscriber.EventSubscription != null)
                {
                    // Channel state changes now reach ChannelEvent, which reacts only when the
                    // state is Opened.
                    channelSubscriber.EventSubscription.Register(ChannelEvent);
                }
            }

            return this;
        }

        /// <summary>
        /// Reacts to a channel state change by running a fresh
        /// ChannelMultimediaServiceEventStrategy against the channel. Any state other than Opened,
        /// and a null channel, are ignored.
        /// </summary>
        private void ChannelEvent(IClientChannel channel)
        {
            if (channel != null)
            {
                if (channel.State == ChannelState.Opened)
                {
                    // Do this on open channel Interaction Server
                    IStrategy strategy = new ChannelMultimediaServiceEventStrategy("OnOpenChannelInteractionServer");
                    // The message argument is null because the strategy is evaluated against the
                    // channel alone, not against a received message.
                    strategy.Evaluate<IMessage, IClientChannel>(null, channel);
                }
            }
        }

        /// <summary>
        /// Detaches this service from a channel. It first unsubscribes Handle, then releases the
        /// channel in the HandlerManager only when no request callbacks remain.
        /// </summary>
        public ICampaignService RemoveChannel(IClientChannel channel)
        {
            //
            // Verify the parameters
            //
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel parameter is null");
            }

            //
            // Remove the channel before purging all the strategies...
            //
            IBrokerSubscriber<IEnvelope<IRequest>> brokerSubscriber = channel as IBrokerSubscriber<IEnvelope<IRequest>>;

            if (brokerSubscriber != null)
            {
                if (m_Log != null)
                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Service '{0}' unsusbcribing from channel [Name] {1} (FQN={2})", m_Name, channel.Name, channel.FQName));

                if (brokerSubscriber.EventSubscription != null)
                {
                    // Removing Handle first means the Count test below sees the callbacks that are
                    // left after this service has gone.
                    brokerSubscriber.EventSubscription.Unregister(Handle);
                }
            }

            // A channel with no request subscription, or with zero remaining callbacks, may be
            // released. If the HandlerManager's CanRemoveChannel refuses, the channel stays and
            // ChannelEvent stays subscribed.
            if (brokerSubscriber == null || brokerSubscriber.Count == 0)
            {
                m_channels = Resolve(typeof(HandlerManager), "channels") as HandlerManager;
                if (m_channels != null)
                {
                    if (m_channels.CanRemoveChannel(channel))
                    {
                        m_channels.RemoveChannel(channel);

                        IBrokerSubscriber<IClientChannel> channelSubscriber = channel as IBrokerSubscriber<IClientChannel>;
                        if (channelSubscriber != null)
                        {
                            if (channelSubscriber.EventSubscription != null)
                            {
                                // ChannelEvent is unsubscribed only when the channel is really
                                // removed, so open-channel handling keeps working while other
                                // handlers still use the channel.
                                channelSubscriber.EventSubscription.Unregister(ChannelEvent);
                            }
                        }
                    }
                }
            }
            else
            {
                // Logs why the channel is kept. For example, a Count of 2 logs "2 callbacks" and a
                // Count of 1 logs "1 callback".
                if (m_Log != null)
                    m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Service '{0}' has {1} callback{2} registered. Channel [Name] {3} (FQN={4})", m_Name, brokerSubscriber.Count, brokerSubscriber.Count > 1 ? "s" : string.Empty, channel.Name, channel.FQName));
            }

            return this;
        }

        /// <summary>
        /// Only a null target is handled, and it appends to the service-level list. With a non-null
        /// target the call does nothing and still returns this. Duplicates are not checked here.
        /// </summary>
        public IStrategyManager<ICampaign> SetStrategy(ICampaign targetObject, IStrategy strategy)
        {
            if (targetObject == null)
            {
                lock (m_strategyLock)
                {
                    m_Strategies.Add(strategy);
                }
            }

            return this;
        }

        /// <summary>
        /// RemoveAllStrategies
        /// </summary>
        /// <returns>IStrategyManager interface</returns>
        public IStrategyManager<ICampaign> RemoveAllStrategies()
        {
            // Works from a snapshot array so that RemoveStrategy can change m_Strategies without
            // disturbing this foreach.
            IStrategy[] strategies = ListStrategies(null);
            if (strategies != null)
            {
                lock (m_strategyLock)
                {
                    foreach (IStrategy strategy in strategies)
                    {
                        RemoveStrategy(null, strategy);
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Throws on a null strategy even when the target is non-null. Otherwise, as in
        /// SetStrategy, only a null target changes the service-level list.
        /// </summary>
        public IStrategyManager<ICampaign> RemoveStrategy(ICampaign targetObject, IStrategy strategy)
        {
            if (strategy == null)
            {
                throw new ArgumentException("strategy cannot be null a parameter", "strategy");
            }

            if (targetObject == null)
            {
                lock (m_strategyLock)
                {
                    m_Strategies.Remove(strategy);
                }
            }

            return this;
        }

        /// <summary>
        /// Returns a copy as an array, so callers can iterate it while the list changes. With a
        /// non-null target it returns null rather than an empty array.
        /// </summary>
        public IStrategy[] ListStrategies(ICampaign targetObject)
        {
            IStrategy[] result = null;

            if (targetObject == null)
            {
                lock (m_strategyLock)
                {
                    // Count and CopyTo run under the same lock, so the array size matches the
                    // number of elements copied.
                    result = new IStrategy[m_Strategies.Count];
                    m_Strategies.CopyTo(result, 0);
                }
            }

            return result;
        }

        /// <summary>
        /// Register for all events of this service channel context
        /// </summary>
        /// <param name="device">the agent device</param>
        /// <param name="handler">Delegate used to process the event</param>
        /// <returns>ICampaignService</returns>
        public ICampaignService RegisterEvents(IDevice device, Action<IEnvelope<ICampaign>> handler)
        {
            // Verify parameters
            if (device == null)
            {
                throw new ArgumentNullException("device", "device parameter is null");
            }
            else if (handler == null)
            {
                throw new ArgumentNullException("handler", "handler parameter is null");
            }

            // Passing null strategy and filter lists gives a registration with no filter
            // strategies.
            RegisterEvents(device, handler, null, null);

            return this;
        }

        /// <summary>
        /// Register for all events of this service channel context
        /// </summary>
        /// <param name="device">the agent device</param>
        /// <param name="handler">Delegate used to process the event</param>
        /// <param name="strategyList">the list of strategies</param>
        /// <param name="filterList">the list of filters</param>
        /// <returns>ICampaignService</returns>
        public ICampaignService RegisterEvents(IDevice device, Action<IEnvelope<ICampaign>> handler, Attribute[] strategyList, Attribute[] filterList)
        {
            // Verify parameters
            if (device == null)
            {
                throw new ArgumentNullException("device", "device parameter is null");
            }
            else if (handler == null)
            {
                throw new ArgumentNullException("handler", "handler parameter is null");
            }

            // Get our agent channel context
            IClientChannel channel = GetChannelForDevice(device);

            // A device that no listed channel reports causes this ArgumentNullException, even
            // though device and handler were both non-null.
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel parameter is null");
            }

            AndPredicate<IEnvelope<ICampaign>> predicate = new AndPredicate<IEnvelope<ICampaign>>();
            string[] filterArray = Utils.GetFilters(filterList, new EventFilter(null, string.Empty, new string[] { channel.Endpoint.ToString() }));

            // Register the filter strategies
            if (strategyList != null)
            {

                foreach (var f in strategyList)
                {
                    EnterpriseStrategyAttribute attr = f as EnterpriseStrategyAttribute;
                    if (attr != null)
                    {
                        IStrategy strategy = GetStrategy(channel, attr.Strategy, StrategyType.Filter);
                        if (strategy != null)
                        {
                            IPredicate<IEnvelope<ICampaign>> p = new FilterStrategyWrapper<IEnvelope<ICampaign>>(strategy, filterArray);
                            if (p != null)
                            {
                                predicate.AddPredicate(p);
                            }
                        }
                    }
                }
            }

            // Add our global handle on the channel
            AddChannel(channel);
            // Order matters: the channel is prepared and subscribed first, then Handle is counted
            // in the HandlerManager, and only then is the client handler stored against the
            // device.
            AddHandler(channel, Handle);

            // Register the client handler
            AddHandler(device, handler);

            return this;
        }

        /// <summary>
        /// UnRegister for all events of this service channel context
        /// </summary>
        /// <param name="device">the voice device</param>
        /// <param name="handler">Delegate used to stop processing the event</param>
        /// <returns>ICampaignService</returns>
        public ICampaignService UnRegisterEvents(IDevice device, Action<IEnvelope<ICampaign>> handler)
        {
            // Verify parameters
            if (device == null)
            {
                throw new ArgumentNullException("device", "device parameter is null");
            }
            else if (handler == null)
            {
                throw new ArgumentNullException("handler", "handler parameter is null");
            }

            // The channel is found the same way RegisterEvents found it. If it has gone from the
            // channel service since registering, unregistering throws instead of removing the
            // device handler.
            IClientChannel channel = GetChannelForDevice(device);
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel parameter is null");
            }

            if (m_Log != null)
                m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Unregister handler {0} from channel [Name] {1} (FQN={2})", handler.ToString(), channel.Name, channel.FQName));

            // May remove the channel itself, through RemoveChannel, if the HandlerManager says it
            // has no handlers left.
            RemoveHandler(channel, Handle);
            // Removes whatever handler is stored for the device's FQName. The handler argument is
            // used only in log text, not to pick which handler to remove.
            RemoveHandler(device, handler);

            return this;
        }

        #region private methods

        /// <summary>
        /// GetDeviceHandler
        /// </summary>
        /// <param name="device">IDevice</param>
        public Action<IEnvelope<ICampaign>> GetDeviceHandler(IDevice device)
        {
            // Looks up the stored handler by FQName under the device lock. It returns null and
            // logs an error when the device is null or has no registered handler.
            lock (m_DeviceHandlerLock)
            {
                if (device != null)
                {
                    if (m_HandlerByDevice.ContainsKey(device.FQName))
                    {
                        return m_HandlerByDevice[device.FQName];
                    }
                    else
                    {
                        if (m_Log != null)
                            m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Service '{0}' No device handler context found. handler not found for device [Name] {1} (FQN={2})", m_Name, device.Name, device.FQName));
                    }
                }
                else
                {
                    if (m_Log != null)
                        m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Service '{0}' Device is null.", m_Name));
                }
            }

            return null;
        }
        /// <summary>
        /// Upserts by device FQName. For example, calling it twice for FQName "a" with handlers h1
        /// then h2 leaves only h2 stored.
        /// </summary>
        private void AddHandler(IDevice device, Action<IEnvelope<ICampaign>> handler)
        {
            lock (m_DeviceHandlerLock)
            {
                if (device != null)
                {
                    if (m_HandlerByDevice.ContainsKey(device.FQName))
                    {
                        m_HandlerByDevice[device.FQName] = handler;
                    }
                    else
                    {
                        m_HandlerByDevice.Add(device.FQName, handler);
                    }
                }
                else
                {
                    if (m_Log != null)
                        m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Service '{0}' No device context found. Cannot register handler {1} with device [Name] {2} (FQN={3})", m_Name, handler.ToString(), device.Name, device.FQName));
                }
            }
        }

        /// <summary>
        /// Removes the entry keyed by the device's FQName. A missing entry is logged at Info level
        /// and is not treated as an error.
        /// </summary>
        private void RemoveHandler(IDevice device, Action<IEnvelope<ICampaign>> handler)
        {
            lock (m_DeviceHandlerLock)
            {
                if (device != null)
                {
                    if (m_HandlerByDevice.ContainsKey(device.FQName))
                    {
                        m_HandlerByDevice.Remove(device.FQName);
                    }
                    else
                    {
                        if (m_Log != null)
                            m_Log.Info(string.Format(CultureInfo.InvariantCulture, "Service '{0}' No device context found. Cannot unregister handler {1} with device [Name] {2} (FQN={3})", m_Name, handler.ToString(), device.Name, device.FQName));
                    }
                }
                else
                {
                    if (m_Log != null)
                        m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Service '{0}' No device context found. Cannot unregister handler {1} with device [Name] {2} (FQN={3})", m_Name, handler.ToString(), device.Name, device.FQName));
                }
            }
        }

        /// <summary>
        /// Retreive the channel context based on the device's name
        /// </summary>
        /// <param name="device">the device</param>
        /// <returns>IClientChannel</returns>
        private IClientChannel GetChannelForDevice(IDevice device)
        {
            // Scans every channel and every device on it, and returns the first channel that has a
            // device whose Name and FQName both compare equal under String.CompareTo. It returns
            // null when no channel matches or when ListChannels returns null.
            IClientChannel result = null;
            bool found = false;

            IClientChannel[] channels = m_ChannelService.ListChannels();
            if (channels != null)
            {
                foreach (IClientChannel channel in channels)
                {
                    IDevice[] devices = m_ChannelService.ListDevices(channel.Name);
                    if (devices != null)
                    {
                        foreach (IDevice targetDevice in devices)
                        {
                            if (targetDevice.Name.CompareTo(device.Name) == 0)
                            {
                                if (targetDevice.FQName.CompareTo(device.FQName) == 0)
                                {
                                    result = channel;
                                    found = true;
                                    // This inner break leaves only the device loop. The found flag
                                    // below then leaves the channel loop, so the first match wins.
                                    break;
                                }
                            }
                        }
                    }

                    if (found)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        private CompositePredicateBase<T> GetPredicate<T>(IStrategy[] strategyList, IFilter[] filterList)
        {
            // Local
            AndPredicate<T> predicate = new AndPredicate<T>();

            // Register the filter strategies
            int countOfStrategies = 0;
            if (strategyList != null)
            {
                foreach (IStrategy strategy in strategyList)
                {
                    if (strategy != null)
                    {
                        if (strategy.TargetStrategy != StrategyType.Filter)
                        {
                            throw new Exceptions.Strategy.StrategyException(strategy.Name, 1, string.Format("Strategy '{0}' must be of filter type", strategy.Name));
                        }

                        List<string> filterArray = new List<string>();
                        if (filterList != null)
                        {
                            foreach (IFilter filter in filterList)
                            {
                                // We have an array of strings
                                filterArray.AddRange(filter.GetFilters() as string[]);
                            }
                        }

                        IPredicate<T> p = new FilterStrategyWrapper<T>(strategy, filterArray.ToArray());
                        if (p != null)
                        {
                            predicate.AddPredicate(p);
                            ++countOfStrategies;
                        }
                    }
                }
            }

            return countOfStrategies > 0 ? predicate : null;
        }

        /// <summary>
        /// Finds a strategy by exact name and StrategyType. It checks the channel's own strategies
        /// first and then the service-level list, so a channel strategy wins when both have the
        /// same name. It returns null if neither list has a match.
        /// </summary>
        private IStrategy GetStrategy(IClientChannel channel, string strategyName, StrategyType StrategyType)
        {
            IStrategy[] strategies = null;

            // Build the method to allow message processing
            if (channel != null)
            {
                if (channel.Strategy != null)
                {
                    // Copies the channel's strategies into an array and iterates the copy instead
                    // of the live collection.
                    strategies = new IStrategy[channel.Strategy.Count];
                    channel.Strategy.CopyTo(strategies, 0);
                }

                if (strategies != null)
                {
                    foreach (IStrategy strategy in strategies)
                    {
                        if (StrategyType == strategy.TargetStrategy)
                        {
                            if (strategy.Name.Equals(strategyName))
                            {
                                return strategy;
                            }
                        }
                    }
                }
            }

            // If the channel search fails, or the channel is null, the search falls back to the
            // service-level strategies snapshot.
            strategies = ListStrategies(null);
            if (strategies != null)
            {
                foreach (IStrategy strategy in strategies)
                {
                    if (StrategyType == strategy.TargetStrategy)
                    {
                        if (strategy.Name.Equals(strategyName))
                        {
                            return strategy;
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        #region ISubscribeable<T> Members

        /// <summary>
        /// Returns null: this subscriber supplies no predicate of its own.
        /// </summary>
        public IPredicatable<IEnvelope<IRequest>> Filter
        {
            get { return null; }
        }

        /// <summary>
        /// Entry point registered on channel subscriptions and in the HandlerManager. Null
        /// envelopes are dropped before any strategy runs.
        /// </summary>
        public void Handle(IEnvelope<IRequest> msg)
        {
            if (msg != null)
            {
                ProcessMsg(msg);
            }
        }

        /// <summary>
        /// Process a message not present in the subscriber list, using the stratgies
        /// </summary>
        /// <param name="msg">T</param>
        protected virtual void ProcessMsg(IEnvelope<IRequest> msg)
        {
            // We dont take in consideration filters list. List only the strategies for managers.
            lock (m_strategyLock)
            {
                // Runs the service-level strategies in insertion order while holding
                // m_strategyLock. SetStrategy and RemoveStrategy therefore block until a message
                // has been fully processed.
                foreach (IStrategy strategy in m_Strategies)
                {
                    // Only Request-type strategies see incoming envelopes. Other types stored here
                    // are skipped.
                    if (strategy.TargetStrategy == StrategyType.Request)
                    {
                        try
                        {
                            // Each strategy receives the envelope and this service, cast to
                            // ICampaignService, so it can call back into the campaign API.
                            bool success = strategy.Evaluate(msg, (ICampaignService)this);

                            if (!success)
                            {
                                // A strategy that returns false stops the remaining strategies
                                // only if its ExitOnError flag is set. Otherwise the next strategy
                                // still runs.
                                if (strategy.ExitOnError)
                                {
                                    // No more process
                                    break;
                                }
                            }
                        }
                        catch (ArgumentNullException ex)
                        {
                            // An exception from one strategy is logged with the message name, or
                            // "?" if the header chain is incomplete, and the loop continues with
                            // the next strategy.
                            if (m_Log != null)
                                m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Error while processing message [Msg] {0} Strategy [Name] {1} [Error] {2}", (msg != null && msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null) ? msg.Header.CurrentContext.msg.Name : "?", strategy.Name, ex.Message));
                        }
                        catch (NullReferenceException ex)
                        {
                            if (m_Log != null)
                                m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Error while processing message [Msg] {0} Strategy [Name] {1} [Error] {2}", (msg != null && msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null) ? msg.Header.CurrentContext.msg.Name : "?", strategy.Name, ex.Message));
                        }
                        catch (Exception ex)
                        {
                            if (m_Log != null)
                                m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Error while processing message [Msg] {0} Strategy [Name] {1} [Error] {2}", (msg != null && msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null) ? msg.Header.CurrentContext.msg.Name : "?", strategy.Name, ex.Message));
                        }
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Adds filter strings to a campaign that implements IBrokerFilter. For example, string[]
        /// {"a","b"} adds two entries and "a" adds one. Null inputs, non-IBrokerFilter campaigns
        /// and other T types leave the filters unchanged.
        /// </summary>
        public ICampaignService RegisterFilter<T>(ICampaign interaction, T filter)
        {
            if (interaction != null)
            {
                if (filter != null)
                {
                    // Downcast to broker attribute
                    IBrokerFilter brokerFilter = interaction as IBrokerFilter;
                    if (brokerFilter != null)
                    {
                        // Any array type is accepted here, and each element is taken through "as
                        // string" in index order.
                        Array filterArray = filter as Array;
                        if (filterArray != null)
                        {
                            for (int i = 0; i < filterArray.GetLength(0); i++)
                            {
                                brokerFilter.Filters<string>().Add(filterArray.GetValue(i) as string);
                            }
                        }
                        else
                        {
                            string filterString = filter as string;
                            if (filterString != null)
                                brokerFilter.Filters<string>().Add(filterString);
                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Mirrors RegisterFilter and removes the same shapes of input: each element of an array,
        /// or a single string.
        /// </summary>
        public ICampaignService UnRegisterFilter<T>(ICampaign interaction, T filter)
        {
            if (interaction != null)
            {
                if (filter != null)
                {
                    // Downcast to broker attribute
                    IBrokerFilter brokerFilter = interaction as IBrokerFilter;
                    if (brokerFilter != null)
                    {
                        Array filterArray = filter as Array;
                        if (filterArray != null)
                        {
                            for (int i = 0; i < filterArray.GetLength(0); i++)
                            {
                                brokerFilter.Filters<String>().Remove(filterArray.GetValue(i) as string);
                            }
                        }
                        else
                        {
                            string filterString = filter as string;
                            if (filterString != null)
                                brokerFilter.Filters<String>().Remove(filterString);
                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Returns the broker's Filters&lt;T&gt;() collection as it is. It returns null when the
        /// campaign is null or does not implement IBrokerFilter.
        /// </summary>
        public IEnumerable<T> ListFilter<T>(ICampaign interaction)
        {
            ICollection<T> collection = null;

            if (interaction != null)
            {
                // Downcast to broker attribute
                IBrokerFilter brokerFilter = interaction as IBrokerFilter;
                if (brokerFilter != null)
                {
                    // Local collection container
                    collection = brokerFilter.Filters<T>();
                }
            }

            return collection;
        }

        #region Object members

        /// <summary>
        /// Hash code of the object
        /// </summary>
        public override int GetHashCode()
        {
            // C# string concatenation treats a null m_Name or FQName as empty, so the hash is
            // computed over the joined text without throwing on those nulls.
            return (m_Name + FQName).GetHashCode();
        }

        // Return a string representation of this object
        public override string ToString()
        {
            return FQName.ToString();
        }
        #endregion

        #region IDataCenter<bool,ICampaign> Members

        public Boolean Save(ICampaign data)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        /// <summary>
        /// Saving means running the given strategy against the campaign with no message. The
        /// strategy's boolean result is returned as is, and a null strategy raises
        /// StrategyException with code 2.
        /// </summary>
        public Boolean Save(ICampaign data, IStrategy strategy)
        {
            Boolean result = false;

            // Do the filtering
            if (strategy == null)
            {
                throw new Torravan.Enterprise.Exceptions.Strategy.StrategyException(null, 2, "Strategy is not defined");
            }
            else
            {
                result = strategy.Evaluate<IMessage, ICampaign>(null, data);
            }

            return result;
        }

        public Boolean IsDirty()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// ContactServerId
        /// </summary>
        public string ContactServerId
        {
            get { throw new NotImplementedException("The method or operation is not implemented."); }
        }

        #endregion

        #region ICampaignService Members

        /// <summary>
        /// A null name returns null without taking the lock. An unknown name also returns null.
        /// </summary>
        public ICampaign GetCampaign(string aCampaignName)
        {
            ICampaign result = null;

            if (aCampaignName != null)
            {
                lock (m_CampaignsByName)
                {
                    if (m_CampaignsByName.ContainsKey(aCampaignName))
                    {
                        result = m_CampaignsByName[aCampaignName];
                    }
                }
            }

            return result;
        }

        public IDictionary<String, ICampaign> GetAllCampaigns()
        {
            // Returns a new dictionary built from the current map, not the field itself, so
            // callers get their own dictionary object.
            IDictionary<String, ICampaign> result = new SafeIDictionary<String, ICampaign>(m_CampaignsByName);

            return result;
        }

        /// <summary>
        /// Upserts by campaign name: a new name is added, and an existing name has its value
        /// replaced with this instance. A null campaign is ignored.
        /// </summary>
        public void CheckAndStore(ICampaign aCampaign)
        {
            if (aCampaign != null)
            {
                if (!m_CampaignsByName.ContainsKey(aCampaign.Name))
                {
                    lock (m_CampaignsByName)
                    {
                        m_CampaignsByName.Add(aCampaign.Name, aCampaign);
                    }
                }
                else
                {
                    lock (m_CampaignsByName)
                    {
                        m_CampaignsByName[aCampaign.Name] = aCampaign;
                    }
                }
            }
        }

        /// <summary>
        /// Removes by name, so whatever campaign is stored under that name is dropped, even if it
        /// is a different instance from the one passed in.
        /// </summary>
        public void Remove(ICampaign aCampaign)
        {
            if (aCampaign != null)
            {
                if (m_CampaignsByName.ContainsKey(aCampaign.Name))
                {
                    lock (m_CampaignsByName)
                    {
                        m_CampaignsByName.Remove(aCampaign.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a preview record for the campaign. It validates the campaign, its device and
        /// the device's channel, then sends a DistributeUserEvent whose request type is
        /// PreviewRecordRequest.
        /// </summary>
        public ICampaignService GetPreviewRecord(ICampaign campaign, string correlatorData)
        {
            if (campaign == null)
            {
                throw new ArgumentNullException("campaign", "campaign cannot be null");
            }

            IDevice device = campaign.device;
            if (device == null)
            {
                throw new ArgumentNullException("campaign", "No device associated to the specified campaign");
            }

            // The channel is looked up with IChannelService.GetChannel(device) here, not with the
            // Name and FQName scan that RegisterEvents uses.
            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null)
            {
                throw new ArgumentNullException("campaign", "No channel associated to the specified campaign");
            }

            // Checks whether the protocl is TServer
            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() != "TSERVER")
            {
                // A protocol name other than TSERVER is only logged as a warning; execution
                // continues and the request is still built and sent.
                if (m_Log != null)
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Cannot process OutboundService method GetPreviewRecord: no Voice Protocol found"));
            }

            // The request comes from the channel's "device" enterprise protocol. If that protocol
            // is missing, request stays null and the call ends up in the error log branch below.
            IProtocolRequest request = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
            // The user data says what is being asked and for which campaign and application, using
            // the GSW_AGENT_REQ_TYPE, GSW_CAMPAIGN_NAME and GSW_APPLICATION_ID keys.
            KeyValueCollection udata = new KeyValueCollection();
            udata.Add("GSW_AGENT_REQ_TYPE", "PreviewRecordRequest");
            udata.Add("GSW_CAMPAIGN_NAME", campaign.Name);
            udata.Add("GSW_APPLICATION_ID", campaign.ApplicationID);
            if(request != null)
            {
                // Sends from the campaign's device over its channel. The correlator data is passed
                // through so the caller can match the reply.
                request.With(device, udata).To(channel, correlatorData);
            }
            else
            {
                if (m_Log != null)
                    m_Log.Error(string.Format(CultureInfo.InvariantCulture, "No Protocol UserEvent found ! Cannot send request 'PreviewRecordRequest' for [Campaign] {0} [AppId] {1}", campaign.Name, campaign.ApplicationID));
            }

            return this;
        }

      /// <summary>
      /// Uses the same validation and send path as GetPreviewRecord, with GSW_AGENT_REQ_TYPE set to
      /// LogOut.
      /// </summary>
      public ICampaignService RequestLogout(ICampaign campaign, string correlatorData)
        {
            if (campaign == null)
            {
                throw new ArgumentNullException("campaign", "campaign cannot be null");
            }

            IDevice device = campaign.device;
            if (device == null)
            {
                throw new ArgumentNullException("campaign", "No device associated to the specified campaign");
            }

            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null)
            {
                throw new ArgumentNullException("campaign", "No channel associated to the specified campaign");
            }

            // Checks whether the protocl is TServer
            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() != "TSERVER")
            {
                if (m_Log != null)
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Cannot process CampaignService method RequestLogout: no Voice Protocol found"));
            }

            IProtocolRequest request = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
            KeyValueCollection udata = new KeyValueCollection();
            udata.Add("GSW_AGENT_REQ_TYPE", "LogOut");
            udata.Add("GSW_CAMPAIGN_NAME", campaign.Name);
            udata.Add("GSW_APPLICATION_ID", campaign.ApplicationID);
            if (request != null)
            {
                request.With(device, udata).To(channel, correlatorData);
            }
            else
            {
                if (m_Log != null)
                    m_Log.Error(string.Format(CultureInfo.InvariantCulture, "No Protocol UserEvent found ! Cannot send request 'LogOut' for [Campaign] {0} [AppId] {1}", campaign.Name, campaign.ApplicationID));
            }

            return this;
        }

        /// <summary>
        /// Takes a device instead of a campaign and sends only GSW_AGENT_REQ_TYPE =
        /// CampaignStatusRequest, with no campaign name or application id. A null device or a
        /// missing channel throws with parameter name "campaign".
        /// </summary>
        public ICampaignService RequestCampaignStatus(IDevice dn, string correlatorData)
        {
            if (dn == null)
            {
                throw new ArgumentNullException("campaign", "No device associated to the specified campaign");
            }

            IClientChannel channel = m_ChannelService.GetChannel(dn);
            if (channel == null)
            {
                throw new ArgumentNullException("campaign", "No channel associated to the specified campaign");
            }

            // Checks whether the protocl is TServer
            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() != "TSERVER")
            {
                if (m_Log != null)
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Cannot process RequestCampaignStatus method: no Voice Protocol found"));
            }

            IProtocolRequest request = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
            KeyValueCollection udata = new KeyValueCollection();
            udata.Add("GSW_AGENT_REQ_TYPE", "CampaignStatusRequest");
            if (request != null)
            {
                request.With(dn, udata).To(channel, correlatorData);
            }
            else
            {
                if (m_Log != null)
                    m_Log.Error(string.Format(CultureInfo.InvariantCulture, "No Protocol UserEvent found ! Cannot send request 'CampaignStatusRequest' [DN] {0}", dn.Name));
            }

            return this;
        }

        #region Preview Records

        /// <summary>
        /// Sends PreviewDialingModeStart. Unlike the requests above, it first requires the campaign
        /// to be in PREVIEW mode and in RUNNING state.
        /// </summary>
        public ICampaignService StartPreviewMode(ICampaign campaign, string correlatorData)
        {
            if (campaign == null)
            {
                throw new ArgumentNullException("campaign", "campaign cannot be null");
            }

            IDevice device = campaign.device;
            if (device == null)
            {
                throw new ArgumentNullException("campaign", "No device associated to the specified campaign");
            }

            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null)
            {
                throw new ArgumentNullException("campaign", "No channel associated to the specified campaign");
            }

            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() != "TSERVER")
            {
                if (m_Log != null)
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Cannot process StartPreviewMode method: no Voice Protocol found"));
            }

            // A campaign in any other mode is logged and then rejected with ArgumentNullException,
            // before any request is built.
            if (campaign.Mode.Value != CampaignMode.PREVIEW)
            {
                if (m_Log != null)
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Cannot process CampaignService method StartPreviewMode: Campaign mode is not Preview"));
                throw new ArgumentNullException("campaign", "Campaign mode is not Preview");
            }

            // The state check comes after the mode check, so a campaign that is neither in preview
            // mode nor running reports the mode problem.
            if (campaign.State != CampaignState.RUNNING)
            {
                if (m_Log != null)
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Cannot process CampaignService method StartPreviewMode: Campaign state is not Running"));
                throw new ArgumentNullException("campaign", "Campaign state is not Running");
            }

            // User data is added in application, campaign, request-type order here. The keys are
            // the same as in GetPreviewRecord.
            IProtocolRequest request = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
            KeyValueCollection udata = new KeyValueCollection();
            udata.Add("GSW_APPLICATION_ID", campaign.ApplicationID);
            udata.Add("GSW_CAMPAIGN_NAME", campaign.Name);
            udata.Add("GSW_AGENT_REQ_TYPE", "PreviewDialingModeStart");
            if (request != null)
            {
                request.With(device, udata).To(channel, correlatorData);
            }
            else
            {
                if (m_Log != null)
                    m_Log.Error(string.Format(CultureInfo.InvariantCulture, "No Protocol UserEvent found ! Cannot send request 'PreviewDialingModeStart' for [Campaign] {0} [AppId] {1}", campaign.Name, campaign.ApplicationID));
            }

            return this;
        }

        /// <summary>
        /// The same guard sequence as StartPreviewMode, with the request type
        /// PreviewDialingModeOver.
        /// </summary>
        public ICampaignService StopPreviewMode(ICampaign campaign, string correlatorData)
        {
            if (campaign == null)
            {
                throw new ArgumentNullException("campaign", "campaign cannot be null");
            }

            IDevice device = campaign.device;
            if (device == null)
            {
                throw new ArgumentNullException("campaign", "No device associated to the specified campaign");
            }

            IClientChannel channel = m_ChannelService.GetChannel(device);
            if (channel == null)
            {
                throw new ArgumentNullException("campaign", "No channel associated to the specified campaign");
            }

            if (channel.Protocol.ProtocolDescription.ProtocolName.ToUpperInvariant() != "TSERVER")
            {
                if (m_Log != null)
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Cannot process StopPreviewMode method: no Voice Protocol found"));
            }

            if (campaign.Mode.Value != CampaignMode.PREVIEW)
            {
                if (m_Log != null)
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Cannot process CampaignService method StopPreviewMode: Campaign mode is not Preview"));
                throw new ArgumentNullException("campaign", "Campaign mode is not Preview");
            }

            if (campaign.State != CampaignState.RUNNING)
            {
                if (m_Log != null)
                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Cannot process CampaignService method StopPreviewMode: Campaign state is not Running"));
                throw new ArgumentNullException("campaign", "Campaign state is not Running");
            }

            IProtocolRequest request = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("DistributeUserEvent") : null;
            KeyValueCollection udata = new KeyValueCollection();
            udata.Add("GSW_APPLICATION_ID", campaign.ApplicationID);
            udata.Add("GSW_CAMPAIGN_NAME", campaign.Name);
            udata.Add("GSW_AGENT_REQ_TYPE", "PreviewDialingModeOver");
            if (request != null)
            {
                request.With(device, udata).To(channel, correlatorData);
            }
            else
            {
                if (m_Log != null)
                    m_Log.Error(string.Format(CultureInfo.InvariantCulture, "No Protocol UserEvent found ! Cannot send request 'PreviewDialingModeOver' for [Campaign] {0} [AppId] {1}", campaign.Name, campaign.ApplicationID));
            }

            return this;
        }
        #endregion
        #endregion


        #region Private Methods
        /// <summary>
        /// Resolves the HandlerManager again on each call and caches it in m_channels. It then
        /// counts the handler against the channel; if the manager cannot be resolved, it logs an
        /// error.
        /// </summary>
        private void AddHandler(IClientChannel channel, Action<IEnvelope<IRequest>> handler)
        {
            m_channels = Resolve(typeof(HandlerManager), "channels") as HandlerManager;
            if (m_channels != null)
            {
                m_channels.AddHandler<IEnvelope<IRequest>>(channel, handler);
            }
            else
            {
                if (m_Log != null)
                    m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Service '{0}' No channels context found. Cannot register handler {1} with channel [Name] {2} (FQN={3})", m_Name, handler.ToString(), channel.Name, channel.FQName));
            }
        }

        /// <summary>
        /// Removes Handle from the HandlerManager, then calls RemoveChannel if the manager reports
        /// no handlers left. RemoveChannel repeats the CanRemoveChannel check after it unsubscribes
        /// Handle.
        /// </summary>
        private void RemoveHandler(IClientChannel channel, Action<IEnvelope<IRequest>> handler)
        {
            m_channels = Resolve(typeof(HandlerManager), "channels") as HandlerManager;
            if (m_channels != null)
            {
                m_channels.RemoveHandler<IEnvelope<IRequest>>(channel, handler);
                // Only a channel the HandlerManager agrees to release goes through RemoveChannel,
                // so a channel still shared by other handlers keeps its subscriptions.
                if (m_channels.CanRemoveChannel(channel))
                {
                    RemoveChannel(channel);
                }
            }
            else
            {
                if (m_Log != null)
                    m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Service '{0}' No channels context found. Cannot unregister handler {1} from channel [Name] {2} (FQN={3})", m_Name, handler.ToString(), channel.Name, channel.FQName));
            }
        }

        #endregion
    }
}
