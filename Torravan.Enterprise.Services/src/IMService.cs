/*
 * Acts as the IM-channel service: it subscribes to request envelopes from client channels, keeps
 * per-interaction IM contexts and a service-wide list of strategies, and forwards every
 * interaction operation to the voice service that the container supplies. The constructors
 * register a shared "IMContextes" dictionary, resolve the "voiceService" instance and install a
 * filter publisher strategy before any channel is added. Channels are attached through AddChannel,
 * after which their broker calls Handle with each request envelope. Strategies can target either
 * the whole service (null target) or one IM context, and both kinds share the
 * SetStrategy/RemoveStrategy/ListStrategies path.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Framework.Strategy;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Core;

using Microsoft.Practices.Unity;

using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// IM resource service.
    /// </summary>
    public class IMService : CustomSubscriber<IEnvelope<IIMInteraction>>, IIMService, IIMDomain,
        IStrategyManager<IIMInteraction>, IBrokerSubscriber<IEnvelope<IIMInteraction>>, IBrokerPublisher,
        ISubscribeable<IEnvelope<IRequest>>, IPersistable<IIMInteraction>
    {
        #region members
        private const string kThisDN = "ThisDN";
        private const string kConnID = "ConnID";
        private const string kUserData = "UserData";

        /// <summary>
        /// Maps an interaction Id to its IM context; GetIMContext, DeleteIMContext, SetStrategy and
        /// RemoveStrategy all look contexts up by that Id.
        /// </summary>
        private IDictionary<string, IIMInteraction> m_IMContextes;
        /// <summary>
        /// Keyed by IM context Id; UnRegisterEvents removes entries from it by that key.
        /// </summary>
        private IDictionary<string, System.Action> m_IMEventHandler;

        /// <summary>
        /// Voice service resolved at construction; every IInteractionDomain member below casts it
        /// and delegates to it.
        /// </summary>
        private IVoiceService m_IxnService;
        private string m_Name;
        private string m_Description;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of IMService, setting up the 
        /// publish/subscribe broker with DualBrokerManager implementation.
        /// </summary>
        /// <param name="provider">Stores reference for IProvider. </param>
        [InjectionConstructor]
        public IMService(IContainerBase provider) 
            : this(provider, null)
        {
            // Runs after the two-argument constructor body, so it replaces the broker passed to
            // the base (null here) with a DualBrokerManager built on CustomBroker.
            m_eventSubscriber = new DualBrokerManager<IEnvelope<IIMInteraction>>(this, typeof(CustomBroker<>));
        }

        /// <summary>
        /// Initializes a new instance of IMService, setting up the 
        /// publish/subscribe broker with user specified IBrokerManager implementation.
        /// </summary>
        /// <param name="provider">Stores reference for IProvider.</param>
        /// <param name="eventBroker">A custom event broker.</param>
        public IMService(IContainerBase provider, IBrokerManager<IEnvelope<IIMInteraction>> eventBroker) 
            : base(provider, eventBroker)
        {
            // Publishes a shared context dictionary in the container under "IMContextes";
            // SetStrategy and RemoveStrategy resolve it by that name when a target context is
            // given.
            RegisterInstance("IMContextes", (IDictionary<string, IIMInteraction>)new SafeIDictionary<string, IIMInteraction>());

            // This starts as a separate dictionary from the registered one; SetStrategy and
            // RemoveStrategy later reassign the field to whatever the container resolves.
            m_IMContextes = new SafeIDictionary<string, IIMInteraction>();
            m_IMEventHandler = new SafeIDictionary<string, Action>();
            
            // If resolution yields something that is not an IVoiceService, the "as" leaves the
            // field null and each delegating call below then throws a NullReferenceException.
            m_IxnService = Resolve<IVoiceService>("voiceService") as IVoiceService;


            // The field initializer of m_Strategies runs before any constructor body, so the
            // collection already exists when this service-wide strategy is added.
            SetStrategy(null, new FilterPublisherEventStrategy("FilterPublisherEvent"));
        }
        #endregion

        #region IIMService Members
        /// <summary>
        /// Returns this so calls can be chained; a null channel throws, and a channel that is not a
        /// request broker subscriber is accepted but not subscribed.
        /// </summary>
        public IIMService AddChannel(IClientChannel channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel parameter is null");
            }

            IBrokerSubscriber<IEnvelope<IRequest>> brokerSubscriber = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
            if (brokerSubscriber != null)
            {
                // Registers this service with the channel's broker, so that broker can then
                // deliver request envelopes to Handle.
                brokerSubscriber.EventSubscription.Register(this);
            }

            return this;
        }

        public IVoiceService InteractionService
        {
            get { return m_IxnService; }
        }

        public IIMService RemoveChannel(IClientChannel channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel", "channel parameter is null");
            }

            IBrokerSubscriber<IEnvelope<IRequest>> brokerSubscriber = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
            if (brokerSubscriber != null)
            {
                // Undoes the registration made in AddChannel for the same channel type check.
                brokerSubscriber.EventSubscription.Unregister(this);
            }
            return this;
        }

        #endregion

        #region ISubscribeable<IRequestBase> Members
        public IPredicatable<IEnvelope<IRequest>> Filter
        {
            get { return null; }
        }

        public void Handle(IEnvelope<IRequest> msg)
        {
            // Null envelopes are dropped here, so ProcessMsg never receives null.
            if (msg != null)
            {
                ProcessMsg(msg);
            }
        }

        /// <summary>
        /// Walks the service-wide strategies and only inspects those whose TargetStrategy is
        /// Publisher; the message itself is not passed to them.
        /// </summary>
        protected virtual void ProcessMsg(IEnvelope<IRequest> msg)
        {
            bool retValue = false;

            // Holds m_strategyLock for the whole enumeration of m_Strategies.
            lock (m_strategyLock)
            {
                foreach (IStrategy strategy in m_Strategies)
                {
                    if (strategy.TargetStrategy == StrategyType.Publisher)
                    {
                        retValue = true;
                        if (!retValue && strategy.ExitOnError)
                        {
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region IModule Members

        public override string ServiceName 
        {
            get { return m_Name; }
        }

        public override string Description
        {
            get { return m_Description; }
            set { m_Description = value;} 
        }
        #endregion
 
        #region Override System.Object
        /// <summary>
        /// The hash is the hash of the concatenated name and FQName strings; a null m_Name
        /// concatenates as an empty string.
        /// </summary>
        public override int GetHashCode()
        {
            return (m_Name + FQName).GetHashCode();
        }

        public override string ToString()
        {
            return FQName.ToString();
        }
        #endregion

        #region IUsage members
        public IIMInteraction CreateIMContext(IInteraction interaction)
        { 
            return null;
        }
    
        /// <summary>
        /// Dereferences interaction.Id, so a null interaction throws; an unknown Id returns null
        /// rather than throwing.
        /// </summary>
        public IIMInteraction GetIMContext(IInteraction interaction)
        {
            if (m_IMContextes.ContainsKey(interaction.Id))
            {
                return m_IMContextes[interaction.Id];
            }

            return null;
        }

        /// <summary>
        /// Removing an Id that is not present is a no-op.
        /// </summary>
        public void DeleteIMContext(IInteraction interaction)
        {
            if (m_IMContextes.ContainsKey(interaction.Id))
            {
                m_IMContextes.Remove(interaction.Id);
            }
        }


        /// <summary>
        /// Looks first in the channel's own strategies, then in the service-wide list, returning
        /// the first strategy whose type and exact name both match; for example a Publisher
        /// strategy named "FilterPublisherEvent" is found in the service-wide list when the channel
        /// has none of that name.
        /// </summary>
        private IStrategy GetStrategy(IClientChannel channel, string strategyName, StrategyType StrategyType)
        {
            IStrategy[] strategies = null;

            if (channel != null)
            {

                if (channel.Strategy != null)
                {
                    // Copies the channel's strategies into an array so the search does not
                    // enumerate the live collection.
                    strategies = new IStrategy[channel.Strategy.Count];
                    channel.Strategy.CopyTo(strategies, 0);
                }


                if (strategies != null)
                {
                    foreach (IStrategy st in strategies)
                    {
                        if (StrategyType == st.TargetStrategy)
                        {
                            if (st.Name.Equals(strategyName))
                            {
                                return st; // short-circuit execution
                            }
                        }
                    }
                }
            }
            // ListStrategies(null) returns a copy of the service-wide list, so the fallback search
            // also works on a snapshot.
            strategies = ListStrategies(null);
            if (strategies != null)
            {
                foreach (IStrategy st in strategies)
                {
                    if (StrategyType == st.TargetStrategy)
                    {
                        if (st.Name.Equals(strategyName))
                        {
                            return st; // short-circuit execution
                        }
                    }
                }
            }

            // Null means no strategy with that type and name exists on the channel or the service.
            return null;
        }

        public IIMService RegisterEvents<T>(IIMInteraction context, Action<T> handler)
        { 
            if(context != null)
            {
                if(handler != null)
                {
                }
            }
            
            return this;
        }

        /// <summary>
        /// Only a non-null context and handler are required; the entry removed is the one keyed by
        /// the context Id, whatever handler was passed.
        /// </summary>
        public IIMService UnRegisterEvents<T>(IIMInteraction context, Action<T> handler)
        {
            if (context != null)
            {
                if (handler != null)
                {
                    m_IMEventHandler.Remove(context.Id);
                }
            }

            return this;
        }


        /// <summary>
        /// A null target adds to the service-wide list; otherwise the strategy is added to the
        /// matching context's own collection, and an unknown context is ignored.
        /// </summary>
        public IStrategyManager<IIMInteraction> SetStrategy(IIMInteraction targetObject, IStrategy strategy)
        {
            if (targetObject == null)
            {
                m_Strategies.Add(strategy);
            }
            else
            {
                // Repoints m_IMContextes at the container's "IMContextes" dictionary, so later
                // GetIMContext and DeleteIMContext calls read that dictionary.
                m_IMContextes = this.Resolve<IDictionary<string, IIMInteraction>>("IMContextes");

                if (m_IMContextes != null)
                {
                    if (m_IMContextes.ContainsKey(targetObject.Id))
                    {
                        m_IMContextes[targetObject.Id].Strategy.Add(strategy);
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// Mirrors SetStrategy but rejects a null strategy first with ArgumentException; removing a
        /// strategy that is not present has no effect.
        /// </summary>
        public IStrategyManager<IIMInteraction> RemoveStrategy(IIMInteraction targetObject, IStrategy strategy)
        {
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
                // Reassigns the field the same way SetStrategy does before looking up the target
                // context.
                m_IMContextes = this.Resolve<IDictionary<string, IIMInteraction>>("IMContextes");

                if (m_IMContextes != null)
                {
                    if (m_IMContextes.ContainsKey(targetObject.Id))
                    {
                        m_IMContextes[targetObject.Id].Strategy.Remove(strategy);
                    }
                }
            }
            return this;
        }

        public IStrategyManager<IIMInteraction> RemoveAllStrategies()
        {
            // Iterates a snapshot array, so removing each entry from m_Strategies does not disturb
            // the loop's enumeration.
            IStrategy[] strategies = ListStrategies(null);
            if (strategies != null)
            {
                foreach (IStrategy st in strategies)
                {
                    RemoveStrategy(null, st);
                }
            }
            return this;
        }

        /// <summary>
        /// Returns a copy, never the live collection: an empty array when the service list is
        /// empty, and null when a target context has no strategy collection.
        /// </summary>
        public IStrategy[] ListStrategies(IIMInteraction targetObject)
        {
            IStrategy[] strategies = null;

            if (targetObject == null)
            {
                strategies = new IStrategy[m_Strategies.Count];
                m_Strategies.CopyTo(strategies, 0);
            }
            else
            {
                // A context whose Strategy is null yields null, which callers such as
                // RemoveAllStrategies and GetStrategy check for.
                if (targetObject.Strategy != null)
                {
                    strategies = new IStrategy[targetObject.Strategy.Count];
                    targetObject.Strategy.CopyTo(strategies, 0);
                }
            }

            return strategies;
        }

        public bool Save(IIMInteraction data)
        {
            throw new NotImplementedException();
        }

        public bool Save(IIMInteraction data, IStrategy strategy)
        {
            throw new NotImplementedException();
        }

        public bool IsDirty()
        {
            throw new NotImplementedException();
        }


        public string ContactServerId
        {
            get { throw new NotImplementedException(); }
        }

        #endregion
         
        /// <summary>
        /// Service-wide strategies, filled at construction by SetStrategy and read by ProcessMsg,
        /// GetStrategy and ListStrategies.
        /// </summary>
        ICollection<IStrategy> m_Strategies = new SafeICollection<IStrategy>();
        /// <summary>
        /// Lock object that ProcessMsg takes around its enumeration of m_Strategies.
        /// </summary>
        [NonSerialized]
        private object m_strategyLock = new object();
        #region IInteractionService members

        /// <summary>
        /// Casts the voice service to IInteractionDomain on every call; if that cast fails an
        /// InvalidCastException is thrown, and the same holds for each delegating member below.
        /// </summary>
        public IInteraction CreateInteraction(IEnumerable<IDevice> deviceList)
        {
            return ((IInteractionDomain)m_IxnService).CreateInteraction(deviceList);
        }

        public IInteraction CreateInteraction(IInteraction currentInteraction, IEnumerable<IDevice> deviceList)
        {
            return ((IInteractionDomain)m_IxnService).CreateInteraction(currentInteraction,deviceList);
        }

        public IInteractionDomain DeleteInteraction(IInteraction interaction)
        {
            return ((IInteractionDomain)m_IxnService).DeleteInteraction(interaction);
        }

        public IInteractionDomain DeleteInteractions()
        {
            return ((IInteractionDomain)m_IxnService).DeleteInteractions();
        }

        public IInteraction[] GetInteractions()
        {
            return ((IInteractionDomain)m_IxnService).GetInteractions();
        }

        public IInteraction[] GetInteractions(string interactionId)
        {
            return ((IInteractionDomain)m_IxnService).GetInteractions(interactionId);
        }

        public IInteraction[] GetInteractions(IAgent agent)
        {
            return ((IInteractionDomain)m_IxnService).GetInteractions(agent);
        }

        public IInteraction GetInteraction(IAgent agent, string interactionId)
        {
            return ((IInteractionDomain)m_IxnService).GetInteraction(agent,interactionId);
        }

        public IInteraction[] GetInteractions(IDN dn)
        {
            return ((IInteractionDomain)m_IxnService).GetInteractions(dn);
        }

        public IInteraction GetInteraction(IDN dn, string interactionId)
        {
            return ((IInteractionDomain)m_IxnService).GetInteraction(dn,interactionId);
        }

        public IInteractionDomain SaveInteraction(IInteraction interaction)
        {
            return ((IInteractionDomain)m_IxnService).SaveInteraction(interaction);
        }

        public KeyValueCollection GetAttachedData(IInteraction interaction)
        {
            return ((IInteractionDomain)m_IxnService).GetAttachedData(interaction);
        }

        public IInteraction SetAttachedData(IInteraction interaction, string key, object value)
        {
            return ((IInteractionDomain)m_IxnService).SetAttachedData(interaction, key, value);
        }

        public IInteraction SetAttachedData(IInteraction interaction, KeyValueCollection data)
        {
            return ((IInteractionDomain)m_IxnService).SetAttachedData(interaction, data);
        }

        public IInteraction RemoveAttachedData(IInteraction interaction, string key)
        {
            return ((IInteractionDomain)m_IxnService).RemoveAttachedData(interaction, key);
        }

        public IInteraction SaveAttachedData(IInteraction interaction)
        {
            return ((IInteractionDomain)m_IxnService).SaveAttachedData(interaction);
        }
        #endregion

    }
}
