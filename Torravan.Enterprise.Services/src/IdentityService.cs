/*
 * Keeps a registry of agent identities, attaches named strategies to them, and routes agent and
 * device events to subscribers through broker subscriptions. CreateIdentity passes a new agent to
 * the provider, attaches the two default strategies by name, stores the agent, then registers each
 * event callback the provider holds. Event registration turns filter strategies and filter-name
 * lists into an OR of predicates; when no predicate results, the handler is registered without a
 * filter. Strategy lookup checks an identity's own strategies first and then the service-wide list
 * seeded in the constructor. Role mappings live in two dictionaries keyed by prefixed role names
 * and are registered with the container, so a role must be registered before it can be resolved.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Framework.Strategy;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Framework;
using Torravan.Enterprise.Services.Strategy;
using Torravan.Enterprise.Exceptions;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Services.Commons;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// Subscribes to agent envelopes and also carries out the identity, device, group, strategy and
    /// role operations. All state is held in the per-instance collections below, so each instance
    /// keeps its own identity registry and its own service-wide strategies.
    /// </summary>
    public class IdentityService : CustomSubscriber<IEnvelope<IAgent>>, IIdentityService
    {
        #region Variables

        #region ** Static Variables **

        /// <summary>
        /// Names given to two of the strategies the constructor seeds. CreateIdentity and
        /// RemoveIdentity look them up by name with StrategyType.Default, so they must match both
        /// the names and the target type of those strategy instances.
        /// </summary>
        private const string SyncAgentStrategy = "AgentSyncStrategy";
        private const string DefaultAgentStrategy = "AgentStatusStrategy";
        #endregion

        #region ** Internal Variables **

        string m_Name;
        string m_Description;

        /// <summary>
        /// Identities created through CreateIdentity, in creation order. A List allows two
        /// identities with the same name; GetIdentity then returns the earlier one.
        /// </summary>
        List<IIdentity> m_Identities = new List<IIdentity>();
        /// <summary>
        /// Service-wide strategies. SetStrategy and RemoveStrategy change this list when their
        /// target is null, and GetStrategy falls back to it after an identity's own strategies.
        /// </summary>
        ICollection<IStrategy> m_Strategies = new SafeICollection<IStrategy>();

        /// <summary>
        /// Object-role registrations keyed "Object_" plus the role name, and action-role
        /// registrations keyed "Action_" plus the role name. For a role named "Supervisor" the keys
        /// are "Object_Supervisor" and "Action_Supervisor".
        /// </summary>
        IDictionary<string, RoleResolver> m_roles = new SafeIDictionary<string,RoleResolver>();
        IDictionary<string, RoleResolver> m_actions = new SafeIDictionary<string, RoleResolver>();

        #endregion

        #endregion

        #region ** Constructors **

        /// <summary>
        /// Seeds the service-wide strategy list. CreateIdentity and RemoveIdentity find the first
        /// two here by name, and SetDevice looks up "PlaceFilter" among them.
        /// </summary>
        [InjectionConstructor]
        public IdentityService([Dependency]IContainerBase provider)
            : base(provider)
        {
            // Adding SyncAgentEventStrategy
            m_Strategies.Add(new AgentSyncEventStrategy(SyncAgentStrategy, "Agent Synchronization", true));
            // Adding AgentStatus
            m_Strategies.Add(new AgentStatusEventStrategy(DefaultAgentStrategy, "Agent Status", true));

            // Adding CallBack Filter Strategy
            m_Strategies.Add(new AgentCallBackFilterStrategy("genericFilter"));

            // Adding Place Filter Strategy
            m_Strategies.Add(new PlaceFilterStrategy("PlaceFilter"));
       
        }

        #endregion

        #region ** IIdentityService Members **


        #region ** Core: Events **

        /// <summary>
        /// Registers the handler with no filter. Nothing happens when the agent or handler is null,
        /// or when the agent is not a broker subscriber of agent envelopes. It returns this service
        /// so calls can be chained.
        /// </summary>
        public IIdentityService RegisterEvents(IIdentity agent, Action<IEnvelope<IAgent>> handler)
        {
            if (agent != null)
            {
                if (handler != null)
                {
                    IBrokerSubscriber<IEnvelope<IAgent>> subscriber = agent as IBrokerSubscriber<IEnvelope<IAgent>>;
                    if (subscriber != null)
                    {
                        subscriber.EventSubscription.Register(handler);
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Each non-null name is resolved as a filter strategy through GetStrategy, which checks
        /// the agent's own strategies first and then the service-wide list. Each strategy that is
        /// found is paired with every filter in filterList, so 2 strategies and 3 filters give 6
        /// predicates joined by OR. strategyList must be non-null, because enumerating null throws.
        /// </summary>
        public IIdentityService RegisterEvents(IIdentity agent, Action<IEnvelope<IAgent>> handler, string[] strategyList, IFilter[] filterList)
        {
            if (agent != null)
            {
                if (handler != null)
                {
                    IBrokerSubscriber<IEnvelope<IAgent>> subscriber = agent as IBrokerSubscriber<IEnvelope<IAgent>>;
                    if (subscriber != null)
                    {
                        OrPredicate<IEnvelope<IAgent>> predicateStrategyStack = new OrPredicate<IEnvelope<IAgent>>();
                        int filterCount = 0;
                        
                        foreach (string strategyName in strategyList)
                        {
                            if (strategyName != null)
                            {
                                IStrategy strategy = GetStrategy(
                                                            agent,
                                                            strategyName,
                                                            StrategyType.Filter);

                                if (strategy != null)
                                {
                                    if (filterList != null)
                                    {
                                        foreach (IFilter filter in filterList)
                                        {
                                            // GetFilters() goes through an 'as string[]' cast, so
                                            // a result of any other type reaches the wrapper as
                                            // null.
                                            IPredicate<IEnvelope<IAgent>> predicate = new FilterStrategyWrapper<IEnvelope<IAgent>>(
                                                                                                                    strategy,
                                                                                                                    filter.GetFilters() as string[]);

                                            if (predicate != null)
                                            {
                                                predicateStrategyStack.AddPredicate(predicate);
                                                filterCount++;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The count stays 0 when no strategy name resolves or filterList is null
                        // or empty. In that case the handler receives every envelope, not none.
                        if (filterCount > 0)
                        {
                            subscriber.EventSubscription.Register(handler, new MessageFilterWrapper<IEnvelope<IAgent>>(predicateStrategyStack));
                        }
                        else
                        {
                            subscriber.EventSubscription.Register(handler);
                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Uses the strategy instances exactly as given, with no lookup by name, and pairs each one
        /// with every filter in filterList, as the name-based overload does. Null entries are
        /// skipped.
        /// </summary>
        public IIdentityService RegisterEvents(IIdentity agent, Action<IEnvelope<IAgent>> handler, IStrategy[] strategyList, IFilter[] filterList)
        {
            if (agent != null)
            {
                if (handler != null)
                {
                    IBrokerSubscriber<IEnvelope<IAgent>> subscriber = agent as IBrokerSubscriber<IEnvelope<IAgent>>;
                    if (subscriber != null)
                    {
                        OrPredicate<IEnvelope<IAgent>> predicateStrategyStack = new OrPredicate<IEnvelope<IAgent>>();
                        int filterCount = 0;
                        
                        foreach (IStrategy strategy in strategyList)
                        {
                            if (strategy != null)
                            {
                                // The exception is thrown before anything is registered, because
                                // registration only happens after the loop. A mix of valid and
                                // invalid strategies therefore registers nothing.
                                if (strategy.TargetStrategy != StrategyType.Filter)
                                {
                                    throw new global::Torravan.Enterprise.Exceptions.Strategy.StrategyException(
                                        strategy.Name,
                                        (int)StrategyType.Filter,
                                        string.Format("Strategy '{0}' must be of filter type", strategy.Name));
                                }

                                if (filterList != null)
                                {
                                    foreach (IFilter filter in filterList)
                                    {
                                        IPredicate<IEnvelope<IAgent>> predicate = new FilterStrategyWrapper<IEnvelope<IAgent>>(
                                                                                                                strategy,
                                                                                                                filter.GetFilters() as string[]);

                                        if (predicate != null)
                                        {
                                            predicateStrategyStack.AddPredicate(predicate);
                                            filterCount++;
                                        }
                                    }
                                }
                            }
                        }

                        if (filterCount > 0)
                        {
                            subscriber.EventSubscription.Register(handler, new MessageFilterWrapper<IEnvelope<IAgent>>(predicateStrategyStack));
                        }
                        else
                        {
                            subscriber.EventSubscription.Register(handler);
                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Unlike the other filtered overloads, all filter attributes are flattened once into a
        /// single name array that every predicate shares. The result is one predicate per resolved
        /// strategy, not one per strategy and filter pair.
        /// </summary>
        public IIdentityService RegisterEvents(IIdentity agent, Action<IEnvelope<IAgent>> handler, Attribute[] strategyList, Attribute[] filterList)
        {
            if (agent != null)
            {
                if (handler != null)
                {
                    IBrokerSubscriber<IEnvelope<IAgent>> subscriber = agent as IBrokerSubscriber<IEnvelope<IAgent>>;
                    if (subscriber != null)
                    {
                        OrPredicate<IEnvelope<IAgent>> predicateStrategyStack = new OrPredicate<IEnvelope<IAgent>>();
                        int filterCount = 0;
                        string[] filters = Utils.GetFilters(filterList);

                        // Each element is cast to EnterpriseStrategyAttribute, so an attribute of
                        // any other type in strategyList throws InvalidCastException.
                        foreach (EnterpriseStrategyAttribute strategyAttribute in strategyList)
                        {
                            if (strategyAttribute != null)
                            {
                                IStrategy strategy = GetStrategy(
                                    agent,
                                    strategyAttribute.Strategy,
                                    StrategyType.Filter);

                                if (strategy != null)
                                {
                                    IPredicate<IEnvelope<IAgent>> predicate = new FilterStrategyWrapper<IEnvelope<IAgent>>(
                                                                                                            strategy,
                                                                                                            filters);

                                    if (predicate != null)
                                    {
                                        predicateStrategyStack.AddPredicate(predicate);
                                        filterCount++;
                                    }
                                }
                            }
                        }

                        if (filterCount > 0)
                        {
                            subscriber.EventSubscription.Register(handler, new MessageFilterWrapper<IEnvelope<IAgent>>(predicateStrategyStack));
                        }
                        else
                        {
                            subscriber.EventSubscription.Register(handler);

                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Uses the same guards as RegisterEvents and removes the handler from the agent's event
        /// subscription. A null agent or handler, or an agent that is not a broker subscriber,
        /// leaves everything unchanged.
        /// </summary>
        public IIdentityService UnRegisterEvents(IIdentity agent, Action<IEnvelope<IAgent>> handler)
        {
            if (agent != null)
            {
                if (handler != null)
                {
                    IBrokerSubscriber<IEnvelope<IAgent>> subscriber = agent as IBrokerSubscriber<IEnvelope<IAgent>>;
                    if (subscriber != null)
                    {
                        subscriber.EventSubscription.Unregister(handler);
                    }
                }
            }

            return this;
        }

        #endregion

        #region ** Core: Filters **




        /// <summary>
        /// Adds filter names to the agent's string filter collection, if the agent is an
        /// IBrokerFilter. An array adds each element, for example new[] { "EventAck", "EventError"
        /// } adds two entries. A string adds itself. Any other kind of T is ignored. Array elements
        /// that are not strings are added as null because of the 'as string' cast.
        /// </summary>
        public IIdentityService RegisterFilter<T>(IIdentity agent, T filter)
        {
            if (agent != null)
            {
                if (filter != null)
                {
                    IBrokerFilter registrable = agent as IBrokerFilter;
                    if (registrable != null)
                    {
                        if (filter is Array)
                        {
                            Array rawValue = filter as Array;

                            // GetLength(0) is the length of a one-dimensional array. GetValue with
                            // a single index needs an array of that kind.
                            for (int k = 0; k < rawValue.GetLength(0); k++)
                            {
                                registrable.Filters<string>().Add(rawValue.GetValue(k) as string);
                            }
                        }
                        else if ( filter is string)
                        {
                            registrable.Filters<string>().Add(filter as string);
                        }
                    }
                }
            }

            return this;

        }

        /// <summary>
        /// Mirrors RegisterFilter. Each array element, or the single string, is removed from the
        /// agent's string filter collection, and any other kind of T is ignored.
        /// </summary>
        public IIdentityService UnRegisterFilter<T>(IIdentity agent, T filter)
        {
            if (agent != null)
            {
                if (filter != null)
                {
                    IBrokerFilter registrable = agent as IBrokerFilter;
                    if (registrable != null)
                    {
                        if (filter is Array)
                        {
                            Array rawValue = filter as Array;

                            for (int k = 0; k < rawValue.GetLength(0); k++)
                            {
                                registrable.Filters<string>().Remove(rawValue.GetValue(k) as string);
                            }
                        }
                        else if (filter is string)
                        {
                            registrable.Filters<string>().Remove(filter as string);
                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Returns the collection that Filters&lt;string&gt;() gives back, cast to
        /// IEnumerable&lt;T&gt;. The result is null when the agent is null, when the agent is not
        /// an IBrokerFilter, or when that collection is not an ICollection&lt;string&gt;. It is
        /// also null when T is neither string nor a type that IEnumerable&lt;string&gt; converts
        /// to, such as object.
        /// </summary>
        public IEnumerable<T> ListFilter<T>(IIdentity agent)
        {
            ICollection<string> retval = null;

            if (agent != null)
            {
                IBrokerFilter registrable = agent as IBrokerFilter;
                if (registrable != null)
                {
                    retval = registrable.Filters<string>() as ICollection<string>;
                    
                }
            }

            return retval as IEnumerable<T>;
        }



        #endregion


        #region ** Agent: Identity **

        /// <summary>
        /// Uses a new AgentController as the controller.
        /// </summary>
        public IIdentity CreateIdentity(string name)
        {
            return CreateIdentity(name, new Framework.Controller.AgentController());
        }

        /// <summary>
        /// A null controller is replaced by a new AgentController. The steps run in a fixed order:
        /// provider evaluation, default strategies, storage, then event wiring. SetStrategy throws
        /// when a default strategy cannot be found, and in that case the agent is not stored.
        /// </summary>
        public IIdentity CreateIdentity(string name, object controller)
        {
            IIdentity agent = new Agent.Agent(name, controller != null ? controller : new Framework.Controller.AgentController());

            if (agent != null)
            {
                if (Provider != null)
                {
                    Provider.Evaluate<IIdentity>(agent);
                }


                // GetStrategy hands back the same instance from the service-wide list, so every
                // identity created here shares these strategy objects unless the identity already
                // holds its own strategy with that name and type.
                SetStrategy(agent, GetStrategy(
                    agent,
                    SyncAgentStrategy,
                    StrategyType.Default));

                SetStrategy(agent, GetStrategy(
                        agent,
                        DefaultAgentStrategy,
                        StrategyType.Default));


                // The agent is stored before wiring, so GetIdentity still finds it if WireEvents
                // throws.
                m_Identities.Add(agent);

                WireEvents(agent);
            }


            return agent;
        }


        /// <summary>
        /// Resolves the callback dictionary from the provider by type and the name "callbacks". For
        /// each callback whose attribute is an EnterpriseAgentEventAttribute, it builds an
        /// Action&lt;IEnvelope&lt;IAgent&gt;&gt; from the callback's method and registers it on the
        /// identity. The registration overload is chosen by the number of strategy attributes. It
        /// returns without doing anything when the provider or the dictionary is missing.
        /// </summary>
        private void WireEvents(IIdentity i)
        {
            if (i != null)
            {
                if (Provider != null)
                {
                    SafeIDictionary<Guid, EnterpriseContextCallback> callbacks = 
                        Provider.Resolve(
                            typeof(SafeIDictionary<Guid, EnterpriseContextCallback>),
                            "callbacks") as SafeIDictionary<Guid, EnterpriseContextCallback>;

                    if (callbacks != null)
                    {
                        foreach (KeyValuePair<Guid, EnterpriseContextCallback> kvCallback in callbacks)
                        {
                            EnterpriseContextCallback callback = kvCallback.Value;
                            if (callback != null)
                            {
                                MethodInfo methodInfo = callback.ContextMethod;
                                object contextObject = callback.ContextObject;
                                EnterpriseAgentEventAttribute eventAttribute =
                                    callback.ContextAttribute as EnterpriseAgentEventAttribute;

                                if (eventAttribute != null)
                                {
                                    Delegate callbackDelegate = null;
                                    object[] rawValueList = callback.ContextAttributeList;

                                    // Splits the callback's attribute list by type into strategy
                                    // attributes and filter attributes. The two lists choose and
                                    // configure the registration below.
                                    Attribute[] strategyList =
                                        Utils.GetList(
                                            rawValueList,
                                            typeof(EnterpriseStrategyAttribute));
                                    Attribute[] filterList =
                                        Utils.GetList(
                                            rawValueList,
                                            typeof(EnterpriseFilterAttribute));


                                    // These names go into the identity's own filter collection and
                                    // are separate from the predicate built below. They are added
                                    // even if creating the delegate fails afterwards.
                                    if (eventAttribute.Filter != null)
                                    {
                                        RegisterFilter<string[]>(i, eventAttribute.Filter);
                                    }

                                    if (contextObject != null)
                                    {
                                        if (methodInfo != null)
                                        {
                                            // With throwOnBindFailure set to false, a method whose
                                            // signature does not fit Action<IEnvelope<IAgent>>
                                            // yields null here instead of an exception. The null
                                            // check below turns that into an EnterpriseException.
                                            // A null method with a non-null target also leaves the
                                            // delegate null.
                                            callbackDelegate = Delegate.CreateDelegate(
                                                typeof(Action<IEnvelope<IAgent>>), contextObject, methodInfo, false);
                                        }
                                    }
                                    else
                                    {
                                        // No target object is supplied, so the method is bound
                                        // without an instance.
                                        callbackDelegate = Delegate.CreateDelegate(
                                            typeof (Action<IEnvelope<IAgent>>), null, methodInfo, false);


                                    }

                                    if (callbackDelegate == null)
                                    {
                                        throw new EnterpriseException("Cannot create delegate dynamically for events");
                                    }

                                    // This type is used only in the single-strategy branch, where
                                    // it helps build the filters.
                                    Type callTargetType = Utils.GetTargetType(methodInfo);


                                    // With more than one strategy attribute, the attribute
                                    // overload resolves each name against the identity and then
                                    // the service-wide list, and shares one flattened filter-name
                                    // array among them.
                                    if (strategyList.GetLength(0) > 1)
                                    {
                                        RegisterEvents(i, callbackDelegate as Action<IEnvelope<IAgent>>, strategyList, filterList);
                                    }
                                    else if (strategyList.GetLength(0) == 1)
                                    {
                                        // When the attribute names a type, a new strategy is
                                        // created with the attribute's Strategy name as its only
                                        // constructor argument, so the type needs such a
                                        // constructor. Otherwise the name is looked up as a filter
                                        // strategy. A failed lookup leaves a null array entry,
                                        // which the overload skips, and the handler is then
                                        // registered unfiltered. A created strategy that is not of
                                        // filter type throws StrategyException.
                                        IStrategy strategy = ((EnterpriseStrategyAttribute)strategyList[0]).StrategyType != null ? 
                                                            (IStrategy)Activator.CreateInstance(((EnterpriseStrategyAttribute)strategyList[0]).StrategyType, new object[] { ((EnterpriseStrategyAttribute)strategyList[0]).Strategy }) :
                                                            GetStrategy(i, ((EnterpriseStrategyAttribute)strategyList[0]).Strategy, StrategyType.Filter);

                                        RegisterEvents(
                                            i,
                                            callbackDelegate as Action<IEnvelope<IAgent>>,
                                            new IStrategy[] { 
                                                strategy}, 
                                            Utils.GetFiltersAsFilter(filterList, callTargetType, eventAttribute));

                                    }
                                    else
                                    {
                                        // With no strategy attributes, the handler is registered
                                        // without a predicate even when filter attributes exist.
                                        // Only the names added from eventAttribute.Filter above
                                        // apply in that case.
                                        RegisterEvents(i, callbackDelegate as Action<IEnvelope<IAgent>>);
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does a linear search and returns the first stored identity whose name matches exactly
        /// under string.Equals, which is ordinal and case-sensitive. A null name matches nothing
        /// and returns null.
        /// </summary>
        public IIdentity GetIdentity(string name)
        {
            foreach (IIdentity identity in m_Identities)
            {
                if (identity.Name.Equals(name))
                    return identity;
            }

            return null;
        }

        /// <summary>
        /// Throws on a null identity and does nothing for a null device. The device is stored and
        /// subscribed only when its name is not already a key in the identity's devices.
        /// AssignIdentityToDevice runs on every call, including for a device already present, and
        /// is harmless to repeat because it checks names first.
        /// </summary>
        public IIdentityDomain SetDevice(IIdentity identity, IDevice device)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity", "Identity object cannot be null");
            }

            if (device != null)
            {
                if (!identity.Devices.ContainsKey(device.Name))
                {
                    identity.Devices.Add(device.Name, device);

                    #region ** Agent Events from Device **
                    // The device publishes device envelopes, and the identity receives them when
                    // it is subscribeable for that envelope type.
                    IBrokerSubscriber<IEnvelope<IDevice>> target = device as IBrokerSubscriber<IEnvelope<IDevice>>;
                    if (target != null)
                    {
                        ISubscribeable<IEnvelope<IDevice>> subscribeable = identity as ISubscribeable<IEnvelope<IDevice>>;
                        if (subscribeable != null)
                        {
                            // Builds a single EventFilter with a fixed list of message names.
                            // Combined with the "PlaceFilter" strategy below, it produces exactly
                            // one predicate.
                            IFilter[] filters = new IFilter[] 
                                {
                                    #region * Place filter *
                                    new EventFilter(
                                        null,
                                        string.Empty,
                                        new string[]
                                            {
                                               "AgentDescription", "EventAck", "EventActivityReport",
                                               "EventAgentAvailable", "EventAgentConnectionClosed",
                                               "EventAgentInvited", "EventAgentLogin", "EventAgentLogout",
                                               "EventAgentNotAvailable", "EventAgentStateReasonChanged",
                                               "EventCurrentAgentStatus", "EventCustom",
                                               "EventDoNotDisturbOff", "EventDoNotDisturbOn",
                                               "EventError", "EventForcedAgentStateChange",
                                               "EventForcedDisconnect", "EventMediaAdded",
                                               "EventMediaRemoved", "EventMediaStateReasonChanged",
                                               "EventMessagePing", "EventNotReadyForMedia",
                                               "EventPlaceAgentState", "EventReadyForMedia",
                                               "RequestAddMedia", "RequestAgentAvailable",
                                               "RequestAgentLogin", "RequestAgentLogout",
                                               "RequestAgentNotAvailable", "RequestCancelNotReadyForMedia",
                                               "RequestChangeAgentStateReason", "RequestChangeMediaStateReason",
                                               "RequestDoNotDisturbOff", "RequestDoNotDisturbOn",
                                               "RequestNotReadyForMedia", "RequestPublish",
                                               "RequestRemoveMedia", "RequestStartPlaceAgentStateReporting", 
                                               "RequestStartPlaceAgentStateReportingAll", "RequestStopPlaceAgentStateReporting",
                                               "RequestStopPlaceAgentStateReportingAll", "RequestSubscribe",
                                               "RequestUnsubscribe", "RequestWorkbinStatistic",
                                               "RequestWorkbinTypesInfo", "RequestRegisterClient",
                                               "RequestUnregisterClient"
                                            })
                                    #endregion
                                };


                            OrPredicate<IEnvelope<IDevice>> predicateStrategyStack = new OrPredicate<IEnvelope<IDevice>>();
                            int filterCount = 0;
                        
                            // A null agent limits the lookup to the service-wide list. If
                            // "PlaceFilter" has been removed, for example by RemoveAllStrategies,
                            // the count stays 0 and the identity is subscribed to all device
                            // envelopes.
                            IStrategy strategy = GetStrategy(null, "PlaceFilter", StrategyType.Filter);                    

                            if (strategy != null)
                            {
                                if (filters != null)
                                {
                                    foreach (IFilter filter in filters)
                                    {
                                        IPredicate<IEnvelope<IDevice>> predicate = new FilterStrategyWrapper<IEnvelope<IDevice>>(
                                                                                                                strategy,
                                                                                                                filter.GetFilters() as string[]);

                                        if (predicate != null)
                                        {
                                            predicateStrategyStack.AddPredicate(predicate);
                                            filterCount++;
                                        }
                                    }
                                }
                            }

                            // The filtered path registers the identity's Handle method, while the
                            // unfiltered path registers the subscribeable object itself. Because
                            // of these two forms, RemoveDevice and DeleteIdentity unregister both.
                            if (filterCount > 0)
                            {
                                target.EventSubscription.Register( 
                                    subscribeable.Handle,
                                    new MessageFilterWrapper<IEnvelope<IDevice>>(predicateStrategyStack));
                            }
                            else
                            {
                                target.EventSubscription.Register(subscribeable);
                            }


                        }
                    }
                    #endregion

                    #region ** Disconnect Events **
                    // Disconnect envelopes on the IDN channel are always forwarded to the identity
                    // without a filter.
                    IBrokerSubscriber<IEnvelope<IDN>> distarget = device as IBrokerSubscriber<IEnvelope<IDN>>;
                    if (distarget != null)
                    {
                        ISubscribeable<IEnvelope<IDN>> dissubscribeable = identity as ISubscribeable<IEnvelope<IDN>>;
                        if (dissubscribeable != null)
                        {
                            distarget.EventSubscription.Register(dissubscribeable);
                        }
                    }
                    #endregion

                }
                // Runs outside the duplicate check above, so the device-side link is repaired even
                // when the device was already attached.
                AssignIdentityToDevice(device, identity);
            }

            return this;
        }

        /// <summary>
        /// Does nothing unless the device's name is a key in the identity's devices; in that case
        /// device-side links stay as they are too. Otherwise it removes the identity from the
        /// device group, unregisters both channels, and drops the device entry last. Each channel
        /// is unregistered both as the object and as its Handle method, because SetDevice may have
        /// used either form.
        /// </summary>
        public IIdentityDomain RemoveDevice(IIdentity identity, IDevice device)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity", "Identity object cannot be null");
            }

            if (device != null)
            {
                if (identity.Devices.ContainsKey(device.Name))
                {
                    RemoveIdentityFromDevice(device, identity);

                    #region ** Disconnect Events **
  
                    IBrokerSubscriber<IEnvelope<IDN>> distarget = device as IBrokerSubscriber<IEnvelope<IDN>>;
                    if (distarget != null)
                    {
                        ISubscribeable<IEnvelope<IDN>> dissubscribeable = identity as ISubscribeable<IEnvelope<IDN>>;
                        if (dissubscribeable != null)
                        {
                            distarget.EventSubscription.Unregister(dissubscribeable);
                            distarget.EventSubscription.Unregister(dissubscribeable.Handle);
                        }
                    }
                    #endregion

                    #region ** Agent Events from Device **

                    IBrokerSubscriber<IEnvelope<IDevice>> target = device as IBrokerSubscriber<IEnvelope<IDevice>>;
                    if (target != null)
                    {
                        ISubscribeable<IEnvelope<IDevice>> subscribeable = identity as ISubscribeable<IEnvelope<IDevice>>;
                        if (subscribeable != null)
                        {
                            target.EventSubscription.Unregister(subscribeable);
                            target.EventSubscription.Unregister(subscribeable.Handle);
                        }
                    }
                    #endregion

                    identity.Devices.Remove(device.Name);
                }
            }

            return this;
        }

        /// <summary>
        /// Returns a new array of the identity's devices, or an empty array when Devices is null. A
        /// null identity throws.
        /// </summary>
        public IDevice[] GetDevices(IIdentity identity)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity", "Identity object cannot be null");
            }

            List<IDevice> retval = new List<IDevice>();

            if (identity.Devices != null)
            {
                retval.AddRange(identity.Devices.Values);
            }

            return retval.ToArray();
        }

        #endregion

        #region ** Agent: Group **

        /// <summary>
        /// Adds an identity as a member of a group identity. It goes ahead only when the identity's
        /// own Group is non-null and the group does not already hold a member with that name. A
        /// null group throws, and a null identity does nothing.
        /// </summary>
        public IIdentityDomain AddIdentity(IIdentity identity, IIdentity group, bool allowEvents)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group", "No Agent source specified");
            }

            if (identity != null)
            {
                if (identity.Group != null)
                {
                    if (!group.Group.ContainsKey(identity.Name))
                    {
                        // Each new member resets the group's strategies to a single
                        // DefaultEventFilterStrategy. This drops the default strategies from
                        // CreateIdentity and anything added since the last member joined.
                        // RemoveIdentity restores the defaults when the last member leaves.
                        group.Strategy.Clear();
                        group.Strategy.Add(new DefaultEventFilterStrategy());
                        group.Group.Add(identity.Name, identity);
                        group.Attributes["Composition"].SetElement(
                            new DynamicKeyValue("isComposite", true, true));

                        // When allowEvents is set, the group subscribes to the member's IDN
                        // envelopes. RemoveIdentity unsubscribes whether or not this flag was set
                        // when the member joined.
                        if (allowEvents)
                        {
                            IBrokerSubscriber<IEnvelope<IDN>> search = identity as IBrokerSubscriber<IEnvelope<IDN>>;
                            if (search != null)
                            {
                                ISubscribeable<IEnvelope<IDN>> subscribe = group as ISubscribeable<IEnvelope<IDN>>;
                                if (subscribe != null)
                                {
                                    search.EventSubscription.Register(subscribe);
                                }
                            }
                        }

                    }
                }

            }

            return this;
        }

        /// <summary>
        /// Returns a new array holding every identity created through this service.
        /// </summary>
        public IIdentity[] GetIdentities()
        {
            return m_Identities.ToArray();
        }

        /// <summary>
        /// Returns the members of a group identity as a new array. The array is empty when the
        /// identity or its Group is null.
        /// </summary>
        public IIdentity[] ListIdentities(IIdentity identity)
        {
            List<IIdentity> retval = new List<IIdentity>();

            if (identity != null)
            {
                if (identity.Group != null)
                {
                    retval.AddRange(identity.Group.Values);
                }
            }

            return retval.ToArray();
        }

        /// <summary>
        /// Throws when the group is null or when the identity equals the group. A null identity or
        /// an unknown member name changes nothing.
        /// </summary>
        public IIdentityDomain RemoveIdentity(IIdentity identity, IIdentity group)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group", "No Agent group specified");
            }

            if (identity != null)
            {
                if (identity.Equals(group))
                {
                    throw new ArgumentException("Instance object cannot be identical");
                }

                if (group.Group != null)
                {
                    if (group.Group.ContainsKey(identity.Name))
                    {
                        group.Group.Remove(identity.Name);

                        // Unsubscribes the group through the IDN channel, the same channel
                        // AddIdentity subscribes through.
                        IBrokerSubscriber<IEnvelope<IDN>> search = identity as IBrokerSubscriber<IEnvelope<IDN>>;
                        if (search != null)
                        {
                            ISubscribeable<IEnvelope<IDN>> subscribe = group as ISubscribeable<IEnvelope<IDN>>;
                            if (subscribe != null)
                            {
                                search.EventSubscription.Unregister(subscribe);
                            }
                        }
                        
                        // Once the last member is gone, the group returns to the non-composite
                        // setup CreateIdentity gives. Its strategies were just cleared, so
                        // GetStrategy falls back to the service-wide list, and SetStrategy throws
                        // if a default strategy is no longer there.
                        if (group.Group.Count <= 0)
                        {
                            group.Strategy.Clear();
                            SetStrategy(group, GetStrategy(
                                group,
                                SyncAgentStrategy,
                                StrategyType.Default));

                            SetStrategy(group, GetStrategy(
                                group,
                                DefaultAgentStrategy,
                                StrategyType.Default));

                            group.Attributes["Composition"].SetElement(
                                new DynamicKeyValue("isComposite", false ,true));
                        }
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Unsubscribes the identity from the device and disconnect events of each of its devices and then
        /// drops it from the service. Device entries and device-side identity links are left in
        /// place, and unknown identities are ignored.
        /// </summary>
        public IIdentityDomain DeleteIdentity(IIdentity identity)
        {
            if (identity == null)
            {
                throw new ArgumentNullException("identity", "Identity object cannot be null");
            }

            // The presence check is by name, while the removal below uses List.Remove, which
            // compares with the identity's Equals.
            if (GetIdentity(identity.Name) != null)
            {
                if (identity.Devices != null)
                {
                    if (identity.Devices.Values != null)
                    {
                        foreach (IDevice ag in identity.Devices.Values)
                        {
                            if (identity.Devices.ContainsKey(ag.Name))
                            {
                                IBrokerSubscriber<IEnvelope<IDN>> dissearch = ag as IBrokerSubscriber<IEnvelope<IDN>>;
                                if (dissearch != null)
                                {
                                    ISubscribeable<IEnvelope<IDN>> dissubscribe = identity as ISubscribeable<IEnvelope<IDN>>;
                                    if (dissubscribe != null)
                                    {
                                        dissearch.EventSubscription.Unregister(dissubscribe);
                                    }

                                }
                                IBrokerSubscriber<IEnvelope<IDevice>> devsearch = ag as IBrokerSubscriber<IEnvelope<IDevice>>;
                                if (devsearch != null)
                                {
                                    ISubscribeable<IEnvelope<IDevice>> devsubscribe = identity as ISubscribeable<IEnvelope<IDevice>>;
                                    if (devsubscribe != null)
                                    {
                                        devsearch.EventSubscription.Unregister(devsubscribe);
                                        devsearch.EventSubscription.Unregister(devsubscribe.Handle);
                                    }
                                }
                            }
                        }
                    }
                }

                m_Identities.Remove(identity);
            }

            return this;
        }

        /// <summary>
        /// Both null and empty names throw ArgumentNullException. Any other name is checked through
        /// GetIdentity.
        /// </summary>
        public bool IsIdentity(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", "name must be defined");
            }

            return GetIdentity(name) != null;
        }

        /// <summary>
        /// Checks by the identity's name, so a different object with the same name as a stored
        /// identity counts as present.
        /// </summary>
        public bool IsIdentity(IIdentity identity)
        {
            if(identity == null)
            {
                throw new ArgumentNullException("identity", "identity must be defined");
            }

            return IsIdentity(identity.Name);
        }

        #endregion


        #region ** Core: Strategy **

        /// <summary>
        /// A null strategy throws. A null target adds the strategy to the service-wide list with no
        /// duplicate check, so the same strategy can appear there twice, and GetStrategy returns
        /// the first match. For a real target the strategy is added only when missing. A target
        /// whose Strategy collection is null is left unchanged.
        /// </summary>
        public IStrategyManager<IIdentity> SetStrategy(IIdentity targetObject, IStrategy strategy)
        {
            if (strategy == null)
            {
                throw new ArgumentException("strategy cannot be a null parameter");
            }
            

            if (targetObject == null)
            {
                m_Strategies.Add(strategy);
            }
            else
            {
                if (targetObject.Strategy != null)
                {
                    if (!targetObject.Strategy.Contains(strategy))
                    {
                        targetObject.Strategy.Add(strategy);
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Takes a snapshot through ListStrategies before removing, so the collection is not
        /// changed while it is enumerated. Only the service-wide list is cleared. Later lookups
        /// that fall back to it, such as the defaults CreateIdentity attaches, then fail until the
        /// strategies are added again with SetStrategy(null, ...).
        /// </summary>
        public IStrategyManager<IIdentity> RemoveAllStrategies()
        {
            IStrategy[] strategies = ListStrategies(null);
            if (strategies != null)
            {
                foreach (IStrategy strategy in strategies)
                {
                    RemoveStrategy(null, strategy);
                }
            }

            return this;
        }

        /// <summary>
        /// Mirrors SetStrategy. A null strategy throws, a null target removes from the service-wide
        /// list, and a target removes from its own strategies only when present.
        /// </summary>
        public IStrategyManager<IIdentity> RemoveStrategy(IIdentity targetObject, IStrategy strategy)
        {
            if (strategy == null)
            {
                throw new ArgumentException("Strategy cannot be a null parameter");
            }

            if (targetObject == null)
            {
                m_Strategies.Remove(strategy);
            }
            else
            {
                if (targetObject.Strategy != null)
                {
                    if (targetObject.Strategy.Contains(strategy))
                    {
                        targetObject.Strategy.Remove(strategy);
                    }
                }
            }

            return this;
        }

        /// <summary>
        /// Returns a new array of the service-wide strategies for a null target, or of the target's
        /// own strategies. The array is empty when the target's Strategy collection is null.
        /// </summary>
        public IStrategy[] ListStrategies(IIdentity targetObject)
        {
            List<IStrategy> retval = new List<IStrategy>();

            if (targetObject == null)
            {
                retval.AddRange(m_Strategies);
            }
            else
            {
                if (targetObject.Strategy != null)
                {
                    retval.AddRange(targetObject.Strategy);
                }
            }

            return retval.ToArray();
        }

        #endregion


 

        public override string ServiceName
        {
            get { return m_Name; }
        }

        #region CustomPublisher Members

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

        #region ** Core: Roles **



        /// <summary>
        /// Records the action role under "Action_" plus the role name and registers the type pair
        /// with the provider under that name, passing this service as the constructor argument.
        /// Re-registering a known role name updates only the stored Role, so the resolver keeps its
        /// first types while the provider receives the new ones. A null role throws.
        /// </summary>
        public IRoleManager<IIdentity> RegisterActionsForRole(Type abstractActionRole, Type concreteActionRole, IRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role", "No role defined");
            }

            if (!m_actions.ContainsKey("Action_" + role.Name))
            {
                m_actions.Add("Action_" + role.Name, new RoleResolver(abstractActionRole, concreteActionRole, role));
            }
            else
            {
                RoleResolver resolver = m_actions["Action_" + role.Name];
                resolver.Role = role;
            }


            Provider.RegisterType(
                abstractActionRole,
                concreteActionRole,
                "Action_" + role.Name,
                new object[]{this});

            return this;
        }

        /// <summary>
        /// Clears the stored Role but keeps the entry and the provider registration. GetActionsRole
        /// therefore still resolves the name, while HasRole by type skips the entry. An unknown
        /// role name throws EnterpriseException.
        /// </summary>
        public IRoleManager<IIdentity> UnregisterActionsForRole(IRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role", "No role defined for service resolution");
            }


            if (m_actions.ContainsKey("Action_" + role.Name))
            {
                m_actions["Action_" + role.Name].Role = null;
            }
            else
            {
                throw new EnterpriseException("No action role '" + role.Name + "' found");
            }


            return this;
        }

        /// <summary>
        /// Same scheme as the action roles, under "Object_" plus the role name. Registration goes
        /// through the container, with the role's Parameters as constructor arguments.
        /// Re-registering a name updates only the stored Role.
        /// </summary>
        public IRoleManager<IIdentity> RegisterObjectRole(Type abstractObjectRole, Type concreteObjectRole, IRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role", "No role defined");
            }

            if (!m_roles.ContainsKey("Object_" + role.Name))
            {
                m_roles.Add("Object_" + role.Name, new RoleResolver(abstractObjectRole, concreteObjectRole, role));
            }
            else
            {
                RoleResolver resolver = m_roles["Object_" + role.Name];
                resolver.Role = role;
            }

            ((IEnterpriseServiceProvider)Container).RegisterType(
                abstractObjectRole,
                concreteObjectRole,
                "Object_" + role.Name,
                role.Parameters);

            return this;
        }

        /// <summary>
        /// Sets the stored Role to null and keeps the entry. ListRoles then returns a null for it,
        /// and GetObjectRole by PartyType skips it. An unknown role name throws
        /// EnterpriseException.
        /// </summary>
        public IRoleManager<IIdentity> UnregisterObjectRole(IRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role", "No role defined for resolution");
            }


            if (m_roles.ContainsKey("Object_" + role.Name))
            {
                m_roles["Object_" + role.Name].Role = null;
            }
            else
            {
                throw new EnterpriseException("No object role '" + role.Name + "' found");
            }

            return this;
        }

        /// <summary>
        /// Covers object roles only, in the dictionary's enumeration order. An entry whose role was
        /// unregistered contributes a null element.
        /// </summary>
        public IRole[] ListRoles()
        {
            RoleResolver[] descriptorArray = new RoleResolver[m_roles.Count];
            m_roles.Values.CopyTo(descriptorArray, 0);

            List<IRole> retval = new List<IRole>();
            if (retval != null)
            {
                foreach (RoleResolver descriptor in descriptorArray)
                {
                    retval.Add(descriptor.Role);
                }
            }

            return retval.ToArray();
        }

        /// <summary>
        /// Gathers roles by walking up the IdentityBase chain, with the target's own role first.
        /// For example, an identity with role A whose base has role B and no further base gives [A,
        /// B]. A null target gives an empty array. A non-null target must implement IRoleable or
        /// the cast throws. The chain must end in null, because each level recurses.
        /// </summary>
        private IRole[] listRoles(IIdentity target)
        {
            List<IRole> roles = null;

            if (target != null)
            {
                if (((IRoleable)target).Role != null)
                {
                    roles = new List<IRole>();
                    roles.Add(((IRoleable)target).Role);
                }

                if (target.IdentityBase != null)
                {
                    if (roles == null)
                        roles = new List<IRole>();
                    roles.AddRange(listRoles(target.IdentityBase));
                    return roles.ToArray();
                }
            }

            return roles != null ? roles.ToArray() : new IRole[0];
        }

        /// <summary>
        /// Returns the same chain of roles as listRoles. The result is never null.
        /// </summary>
        public IRole[] ListRoles(IIdentity target)
        {
            List<IRole> roles = new List<IRole>();

            roles.AddRange(listRoles(target));
            return roles.ToArray();
        }

        /// <summary>
        /// True when any role on the target's IdentityBase chain has the given RoleProfile. A null
        /// target gives false.
        /// </summary>
        public bool HasRole(IIdentity target, PartyType role)
        {
            List<IRole> roles = new List<IRole>();

            roles.AddRange(listRoles(target));
            return roles.Exists(r => r.RoleProfile == role);
        }

        /// <summary>
        /// Matches roles by name along the target's IdentityBase chain. A null role throws.
        /// </summary>
        public bool HasRole(IIdentity target, IRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role", "No role defined for resolution");
            }

            List<IRole> roles = new List<IRole>();

            roles.AddRange(listRoles(target));
            return roles.Exists(r => r.Name.Equals(role.Name));
        }

        /// <summary>
        /// True when a role on the target's chain has the same name as a registered action role
        /// whose resolver's From or To type equals actionRole. Only action registrations count, and
        /// entries whose Role was cleared by UnregisterActionsForRole are skipped.
        /// </summary>
        public bool HasRole(IIdentity target, Type actionRole)
        {
            IRole[] roles = ListRoles(target);

            if (roles != null)
            {
                foreach (IRole role in roles)
                {
                    if (role != null)
                    {
                        if (m_actions.Values != null)
                        {
                            foreach (RoleResolver item in m_actions.Values)
                            {
                                if (item.Role != null)
                                {
                                    if (item.Role.Name.Equals(role.Name))
                                    {
                                        if (item.From.Equals(actionRole) || item.To.Equals(actionRole))
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// Registers the mapping To to From with the base object and role as constructor arguments,
        /// then resolves To through it under the same name. An unregistered role name throws from the
        /// dictionary indexer before that.
        /// </summary>
        public IIdentity GetObjectRole(IIdentity baseObject, IRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role", "Role cannot be null");
            }

            RoleResolver specifiedRole = m_roles["Object_" + role.Name];

            ((IEnterpriseServiceProvider)Container).RegisterType(specifiedRole.To, specifiedRole.From, "Object_" + role.Name, new object[] { baseObject, role });

            return ((IEnterpriseServiceProvider)Container).Resolve(specifiedRole.To, "Object_" + role.Name) as IIdentity;
        }

        /// <summary>
        /// Returns the object built for the first registered object role, in dictionary enumeration
        /// order, whose current Role has the given profile. Unregistered entries are skipped, and
        /// the result is null when nothing matches.
        /// </summary>
        public IIdentity GetObjectRole(IIdentity baseObject, PartyType role)
        {
            if (m_roles.Values != null)
            {
                foreach (RoleResolver item in m_roles.Values)
                {
                    if (item.Role != null)
                    {
                        if (item.Role.RoleProfile == role)
                        {
                            return GetObjectRole(baseObject, item.Role);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The key is built from the enum value's ToString name, so it finds only action roles
        /// registered under an IRole whose Name equals that enum member's name. The resolver's From
        /// type is resolved under the same key and cast to U, which throws if the object is not a
        /// U. EnterpriseException is thrown when the lookup yields null.
        /// </summary>
        public U GetActionsRole<U>(PartyType role)
        {
            RoleResolver specifiedRole = m_actions["Action_" + role.ToString()];
            if (specifiedRole != null)
            {
                return (U)((IEnterpriseServiceProvider)Container).Resolve(specifiedRole.From, "Action_" + role.ToString());
            }
            else
            {
                throw new EnterpriseException("Cannot find role '" + role.ToString() + "'");
            }
        }
        /// <summary>
        /// Looks up by the role's name. Because UnregisterActionsForRole keeps the entry, this
        /// still resolves an unregistered action role. A null role throws.
        /// </summary>
        public U GetActionsRole<U>(IRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role", "No role defined for service resolution");
            }

  

            RoleResolver specifiedRole = m_actions["Action_" + role.Name];
            if (specifiedRole != null)
            {
                return (U)((IEnterpriseServiceProvider)Container).Resolve(specifiedRole.From, "Action_" + role.Name);
            }
            else
            {
                throw new EnterpriseException("Cannot find role '" + role.Name + "'");
            }
        }

    #endregion



    #endregion

    #region ** Private Members **

        /// <summary>
        /// Does a two-pass lookup: first the agent's own strategies, then the service-wide list, so
        /// an agent's strategy overrides a service-wide one with the same name and type. A match
        /// needs both an equal TargetStrategy and an exact ordinal name match. For example,
        /// "PlaceFilter" asked for as Default does not match a filter-type strategy with that name.
        /// The result is null when nothing matches.
        /// </summary>
        private IStrategy GetStrategy(IIdentity agent, string strategyName, StrategyType StrategyType)
        {
            IStrategy[] strategyList = null;

            if (agent != null)
            {
                strategyList = ListStrategies(agent);
                if (strategyList != null)
                {
                    foreach (IStrategy strategy in strategyList)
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

            strategyList = ListStrategies(null);
            if (strategyList != null)
            {
                foreach (IStrategy strategy in strategyList)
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


        /// <summary>
        /// Adds the identity, keyed by name, to each device in the group
        /// DeviceHelper.GetGroupOfDevices returns for this device. Devices with a null Identity
        /// dictionary are skipped, and names already present are left alone, so repeated calls are
        /// harmless. The identity must be non-null, which SetDevice ensures.
        /// </summary>
        private void AssignIdentityToDevice(IDevice device, IIdentity identity)
        {
            if (device == null)
                return;

            IDevice[] populate = DeviceHelper.GetGroupOfDevices(device);
            if (populate != null)
            {
                foreach (IDevice abDevice in populate)
                {
                    if (abDevice.Identity != null)
                    {
                        if (!abDevice.Identity.ContainsKey(identity.Name))
                        {
                            abDevice.Identity.Add(identity.Name, identity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AssignIdentityToDevice. The identity's name is removed from every device in the
        /// device's group that holds it, and devices without an Identity dictionary are skipped.
        /// </summary>
        private void RemoveIdentityFromDevice(IDevice device, IIdentity identity)
        {
            if (device == null)
                return;

            IDevice[] populate = DeviceHelper.GetGroupOfDevices(device);
            if (populate != null)
            {
                foreach (IDevice abDevice in populate)
                {
                    if (abDevice.Identity != null)
                    {
                        if (abDevice.Identity.ContainsKey(identity.Name))
                        {
                            abDevice.Identity.Remove(identity.Name);

                        }
                    }
                }
            }
        }
        #endregion


    }
}
