/*
 * Keeps an in-memory store of voice and IM interactions, each stored under its interaction id
 * joined to an owner device name, and offers create, save, delete and query operations over that
 * store under one lock. Client channels register handlers through four RegisterEvents overloads.
 * Each overload turns strategies and filters into an optional AND predicate, subscribes the
 * handler with the event broker, wires the channel, and records the channel–handler pair in a
 * HandlerManager. Attached user data goes out as a request on the interaction's active channel
 * while the interaction is live; once it is released, removed or failed, the data is handed back
 * to the interaction as a delayed-publish envelope. Requests from channels enter through Handle
 * and ProcessMsg, which runs the service-level FSM strategies one at a time. The store, the
 * payload history and the HandlerManager are registered in the container by name in the
 * constructor and resolved again on each use.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

using System.Globalization;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Exceptions.Strategy;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Framework.Strategy;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Commons;

using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;

using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Collections.Processor;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using ConnectionId = Torravan.Platform.Voice.Protocols.TServer.ConnectionId;
using Torravan.Platform.Voice.Protocols.TServer.Requests.Userdata;

using Torravan.Enterprise.Services.Commons;
using Torravan.Enterprise.Services.Strategy;

using Torravan.Enterprise.Commons.Collections;

using KeyValueCollection = Torravan.Platform.Commons.Collections.KeyValueCollection;

namespace Torravan.Enterprise.Services
{
	/// <summary>
	/// Implements the voice service
	/// </summary>
	public class VoiceService :
		CustomSubscriber<IEnvelope<IInteraction>>,
		IVoiceService,
		IInteractionDomain,
		IStrategyManager<IInteraction>,
		IEventManager<IVoiceService, IEnvelope<IInteraction>>,
		IChannelMonitor<IVoiceService>,
		IBrokerSubscriber<IEnvelope<IInteraction>>,
		IBrokerPublisher,
		ISubscribeable<IEnvelope<IRequest>>,
		IPersistable<IInteraction>
	{

        #region Constants
        /// <summary>
        /// Indexer key used to read the DN that goes into ThisDN of outgoing user-data requests.
        /// When the interaction yields no string under it, a live interaction gets no request sent
        /// at all.
        /// </summary>
        private const string kThisDN = "ThisDN";
        private const string kConnID = "ConnID";
        /// <summary>
        /// Key of the interaction's Data entry that holds attached user data. GetAttachedData,
        /// RemoveAttachedData and SaveAttachedData all read this entry.
        /// </summary>
        private const string kUserData = "UserData";
        #endregion

        #region Fields
        /// <summary>
        /// Cached copy of the container's "interactions" dictionary, which every method assigns
        /// again from Resolve before using it. Keys are the interaction id concatenated with an
        /// owner device name, so one call id can sit under several keys.
        /// </summary>
        private IDictionary<string, IInteraction> m_interactions;

        /// <summary>
        /// Cached copy of the container's "channels" HandlerManager, resolved again before each
        /// use. It tracks which handlers belong to which channel, and RemoveHandler and
        /// RemoveChannel ask it whether a channel or handler can be dropped.
        /// </summary>
        [NonSerialized]
		private HandlerManager m_channels;

		/// <summary>
		/// Returned by ServiceName and used in log text and GetHashCode. It is also handed to the
		/// HandlerManager that the constructor creates.
		/// </summary>
		private string m_Name;
		private string m_Description;

		/// <summary>
		/// Service-level strategies, read and written only under m_strategyLock. The constructor
		/// seeds it with eight defaults. ProcessMsg runs its FSM-type entries, and GetStrategy
		/// searches it after a channel's own strategies.
		/// </summary>
		private ICollection<IStrategy> m_Strategies = new SafeICollection<IStrategy>();

		/// <summary>
		/// Guards every access to m_Strategies. ListStrategies and ProcessMsg copy the list under
		/// it so that later iteration runs without the lock held.
		/// </summary>
		[NonSerialized]
		private object m_strategyLock = new object();

		/// <summary>
		/// Held while the interaction store is enumerated or changed, so that steps such as
		/// ContainsKey followed by Add or Remove cannot interleave with another thread's save or
		/// delete.
		/// </summary>
		[NonSerialized]
		private object m_interactionLock = new object();

		/// <summary>
		/// Serializes strategy evaluation in ProcessMsg, so only one FSM strategy runs at any
		/// moment across all threads that deliver requests.
		/// </summary>
		[NonSerialized]
		private object m_EvaluateLock = new object();
		#endregion
		
		#region Constructors
		/// <summary>
        /// Constructor
        /// </summary>
        /// <param name="provider">Enterprise service container</param>
        [InjectionConstructor]
        public VoiceService([Dependency] IContainerBase provider)
            : this(provider, null)
        {
            // Runs after the chained constructor, which was given a null broker. It sets the
            // broker that handlers register with and that Publish sends through, built as a dual
            // broker manager over CustomBroker<>.
            m_eventSubscriber = new DualBrokerManager<IEnvelope<IInteraction>>(this, typeof(CustomBroker<>));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="provider">Enterprise service container</param>
        /// <param name="eventBroker">Event broker to be used (null will create default)</param>
        public VoiceService([Dependency] IContainerBase provider, [Dependency] IBrokerManager<IEnvelope<IInteraction>> eventBroker)
            : base(provider, eventBroker)
        {
			// These three registrations are found later by their exact names "interactions",
			// "PayLoadHistory" and "channels". Every Resolve in this class depends on those names
			// matching.
			RegisterInstance<IDictionary<string, IInteraction>>("interactions", 
				new SafeIDictionary<string, IInteraction>());

            // History of payload contexts per store key, built the same way as interaction store
            // keys. SynchronizeClientOnRegister replays it to new clients, and both delete methods
            // remove entries from it.
            RegisterInstance<IDictionary<string, IList<IPayLoadContext>>>("PayLoadHistory",
				new SafeIDictionary<string, IList<IPayLoadContext>>());

			// m_Name and m_Log are read at this point, so the HandlerManager keeps whatever values
			// they hold during construction.
			RegisterInstance<HandlerManager>("channels", new HandlerManager(m_Name, m_Log));

			// The PST service is optional. If resolution fails it stays null, and that null is
			// passed to every default strategy that takes it.
			IPSTService pstService = null;
			try
			{
				pstService = provider.Resolve<IPSTService>("PSTService");
			}
			catch (ResolutionFailedException)
			{
				// optional service. Not an error.
			}

			// Set default strategy
            SetStrategy(null, new ErrorInteractionServiceEventStrategy("ErrorStrategy", "Strategy to handle error", true));
            // With a null target, each default goes into the service-level list in this order.
            // ProcessMsg evaluates the FSM-typed ones in this insertion order, so the order of
            // these calls is the order of evaluation.
            SetStrategy(null, new SyncInteractionServiceEventStrategy("SyncInteractionStrategy", "Strategy to sync interaction on cold start", true, pstService));
			SetStrategy(null, new CreateInteractionServiceEventStrategy("CreationStrategy", "Strategy to create an interaction", true, pstService));
			SetStrategy(null, new UpdateInteractionServiceEventStrategy("UpdateStrategy", "Strategy to update an interaction", true, pstService));
			SetStrategy(null, new DeleteInteractionServiceEventStrategy("DeleteStrategy", "Strategy to delete an interaction", true, pstService));
			SetStrategy(null, new UserEventInteractionServiceEventStrategy("UserEventStrategy", "Strategy to process UserEvent linked to an interaction", true));
			SetStrategy(null, new PrivateInfoServiceEventStrategy("PrivateInfoStrategy", "Strategy to process PrivateInfo linked to an interaction", true, pstService));
            // The string-array RegisterEvents looks up this name among Filter-type strategies. If
            // the lookup finds it, that overload appends it together with an endpoint filter for
            // the registering channel.
            SetStrategy(null, new FilterPublisherEventStrategy("FilterPublisherEvent"));
        }
		#endregion

        #region Service Members
        /// <summary>
        /// Gets the name of the service.
        /// </summary>
        /// <value>The name of the service.</value>
        public override string ServiceName
        {
            get { return m_Name; }
        }

        /// <summary>
        /// Gets or sets the service description.
        /// </summary>
        /// <value>The service description.</value>
        public override string Description
        {
            get { return m_Description; }
            set { m_Description = value; }
        }

		#endregion

		#region IVoiceService members
		/// <summary>
		/// Registers the events.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="handler">The handler.</param>
		/// <returns></returns>
		public IVoiceService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler)
		{
			// Each RegisterEvents overload rejects a null channel or handler before anything is
			// subscribed, so a failed call leaves no partial registration.
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (handler == null)
			{
				throw new ArgumentNullException("handler", "handler parameter is null");
			}
            // Two filter strategies are registered: an interaction filter and one bound to this
            // channel. GetPredicate wraps each of them with the flattened strings of both
            // EventFilters, and the second EventFilter carries this channel's endpoint. The two
            // wrappers are ANDed.
            RegisterEvents(channel, handler, new IStrategy[] { new InteractionFilterStrategy("InteractionFilter"),
                                                               new ChannelFilterPublisherEventStrategy("ChannelFilterPublisherEvent", channel) },
                             new IFilter[] { new EventFilter((Type)null, string.Empty, string.Empty), new EventFilter((Type)null, string.Empty, new string[] { channel.Endpoint.ToString() }) });

			// Runs after subscription so the new handler is already in place to receive the
			// replayed payload history of every stored interaction tied to this channel.
			SynchronizeClientOnRegister(channel);

            return this;
		}

		/// <summary>
		/// Registers the events.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="handler">The handler.</param>
		/// <param name="strategyList">List of strategies</param>
		/// <param name="filterList">List of filters</param>
		/// <returns></returns>
		public IVoiceService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler, string[] strategyList, IFilter[] filterList)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (handler == null)
			{
				throw new ArgumentNullException("handler", "handler parameter is null");
			}

			// Each name is resolved to a Filter-type strategy, searching the channel's strategies
			// first and then the service's. Null names and names that match nothing are dropped
			// without an error.
			IList<IStrategy> strategyNameList = new List<IStrategy>();
			if (strategyList != null)
			{
				foreach (string strategyName in strategyList)
				{
					if (strategyName != null)
					{
						// lookup strategy in client capability or in service capability
						IStrategy strategy = GetStrategy(channel, strategyName, StrategyType.Filter);
						if (strategy != null)
						{
							strategyNameList.Add(strategy);
						}
					}
				}
			}
			// The caller's filters are copied into a new list, so the endpoint filter added below
			// never changes the caller's array.
			List<IFilter> filterNameList = new List<IFilter>();
			if (filterList != null)
			{
				filterNameList.AddRange(filterList);
			}

			// Add filter strategy to publisher of event
			IStrategy strategyToAdd = this.GetStrategy(channel, "FilterPublisherEvent", StrategyType.Filter);
			if (strategyToAdd != null)
			{
				strategyNameList.Add(strategyToAdd);
                filterNameList.Add(new EventFilter((Type)null, string.Empty, new string[] { channel.Endpoint.ToString() }));
			}

            // Hands off to the IStrategy[] overload, which builds the predicate, subscribes the
            // handler and records the channel. If nothing resolved, the array is empty and the
            // handler receives every event unfiltered.
            RegisterEvents(channel, handler, strategyNameList.ToArray(), filterNameList.ToArray());

            return this;
		}

	    /// <summary>
		/// Registers the s.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="handler">The handler.</param>
		/// <param name="strategyList">The strategy list.</param>
		/// <param name="filterList">The filter list.</param>
		/// <returns></returns>
		public IVoiceService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler, IStrategy[] strategyList, IFilter[] filterList)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (handler == null)
			{
				throw new ArgumentNullException("handler", "handler parameter is null");
			}
			// Returns null when no non-null strategy was given. GetPredicate throws
			// StrategyException for any strategy that is not of Filter type, and it does so before
			// the handler is subscribed or the channel is touched.
			CompositePredicateBase<IEnvelope<IInteraction>> predicate = GetPredicate<IEnvelope<IInteraction>>(strategyList, filterList);

			// The handler is subscribed first. AddChannel then adds the voice strategies and
			// subscribes this service to the channel's requests, and AddHandler records the pair
			// that UnRegisterEvents later needs in order to decide what can be removed.
			RegisterClientCallback(handler, predicate);

			AddChannel(channel);
			AddHandler(channel, handler);

			return this;
		}

        /// <summary>
        /// Registers the events.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="handler">The handler.</param>
		/// <param name="strategyList">The strategy list.</param>
		/// <param name="filterList">The filter list.</param>
		/// <returns></returns>
		public IVoiceService RegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler, Attribute[] strategyList, Attribute[] filterList)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (handler == null)
			{
				throw new ArgumentNullException("handler", "handler parameter is null");
			}
			// Unlike GetPredicate, this overload takes its filter strings from Utils.GetFilters
			// over the attributes plus an endpoint filter for this channel. The same string set is
			// shared by every wrapped strategy.
			AndPredicate<IEnvelope<IInteraction>> andPredicate = new AndPredicate<IEnvelope<IInteraction>>();
			int nbStrategyRegistered = 0;
            string[] filters = Utils.GetFilters(filterList, new EventFilter((Type)null, string.Empty, new string[] { channel.Endpoint.ToString() }));

			if (strategyList != null)
			{
				// The foreach casts each element to EnterpriseStrategyAttribute, so every non-null
				// element of strategyList must be of that type.
				foreach (EnterpriseStrategyAttribute attribute in strategyList)
				{
					if (attribute != null)
					{
						// lookup strategy in client capability or in service capability
						IStrategy strategy = GetStrategy(channel, attribute.Strategy, StrategyType.Filter);
						if (strategy != null)
						{
							IPredicate<IEnvelope<IInteraction>> orPredicate = new FilterStrategyWrapper<IEnvelope<IInteraction>>(strategy, filters);
							if (orPredicate != null)
							{
								andPredicate.AddPredicate(orPredicate);
								nbStrategyRegistered++;
							}
						}
					}
				}
			}

			// If no attribute resolved to a strategy, the AND predicate is empty and is replaced
			// by null, so the handler is subscribed without a filter.
			RegisterClientCallback(handler, nbStrategyRegistered > 0 ? andPredicate : null);

			AddChannel(channel);
			AddHandler(channel, handler);

			return this;
		}

		/// <summary>
		/// Unregisters the events.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <param name="handler">The handler.</param>
		/// <returns></returns>
		public IVoiceService UnRegisterEvents(IClientChannel channel, Action<IEnvelope<IInteraction>> handler)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (handler == null)
			{
				throw new ArgumentNullException("handler", "handler parameter is null");
			}
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Unregister handler {0} from channel [Name] {1} (FQN={2})",
					handler.ToString(), channel.Name, channel.FQName));
			}
			// Besides dropping the pair, RemoveHandler removes the channel and unsubscribes the
			// handler from the broker once the HandlerManager reports that nothing else uses them.
			RemoveHandler(channel, handler);
			return this;
		}

		/// <summary>
		/// Create a new interaction
		/// </summary>
		public IInteraction CreateInteraction(IEnumerable<IDevice> deviceList)
		{
			// The new interaction is passed through Evaluate before it is returned. It is not
			// added to the store here; in this class only SaveInteraction writes to the store.
			Enterprise.Interaction.Interaction interaction = new Enterprise.Interaction.Interaction(deviceList);
			Evaluate<IInteraction>(interaction);
			return interaction;
		}

        /// <summary>
        /// Creates an interaction inbound or outbound
        /// </summary>
        /// <param name="devicelist">DevicesList</param>
        /// <param name="_media">Media Type (Voice, IM)</param>
        public IInteraction CreateInteraction(IEnumerable<IDevice> deviceList, MediaType _media)
        {
            // Only MediaType.Im produces an IMInteraction. Every other media value falls through
            // to the default branch and the device-list overload, which builds a voice
            // Interaction.
            switch (_media)
            {
                default:
                    return CreateInteraction(deviceList);
                case MediaType.Im:
                    IMInteraction interaction = null;
                    interaction = new IMInteraction(deviceList);
                    Evaluate<IInteraction>(interaction);
                    return interaction;
            }
        }

		/// <summary>
		/// Creates a new interaction from a current interaction
		/// </summary>
		/// <remarks>This is usefull in case of create outbound interaction</remarks>
		/// <param name="currentInteraction"></param>
		/// <param name="deviceList"></param>
		public IInteraction CreateInteraction(IInteraction currentInteraction, IEnumerable<IDevice> deviceList)
		{
			if (currentInteraction == null)
			{
				throw new ArgumentNullException("currentInteraction", "currentInteraction parameter is null");
			}
			// The copy's type follows the current interaction's media. TelephonyIp and any
			// unlisted value give a voice Interaction, and FixedMsg gives an IMInteraction. IdType
			// must be non-null for this switch to run.
			switch (currentInteraction.IdType.MediaType)
			{
					
				case MediaContentType.TelephonyIp:
					Enterprise.Interaction.Interaction vInteraction = new Enterprise.Interaction.Interaction(currentInteraction, deviceList);
					Evaluate<IInteraction>(vInteraction);
					return vInteraction;
				case MediaContentType.FixedMsg:
					IMInteraction im = new IMInteraction(currentInteraction, deviceList);
					Evaluate<IInteraction>(im);
					return im;
                default:
                    Enterprise.Interaction.Interaction interaction = new Enterprise.Interaction.Interaction(currentInteraction, deviceList);
                    Evaluate<IInteraction>(interaction);
                    return interaction;

			}
		}

		/// <summary>
		/// Deletes all interactions
		/// </summary>
		public IInteractionDomain DeleteInteractions()
		{
			if (m_Log != null)
			{
				m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] DeleteInteractions()"));
			}
			// If the container returns no store, neither the store nor the payload history is
			// cleared.
			m_interactions = Resolve<IDictionary<string, IInteraction>>("interactions");
			IDictionary<string, IList<IPayLoadContext>> History;
			if (m_interactions != null)
			{
				// The payload history is cleared while the store lock is still held, so code that
				// takes m_interactionLock sees both emptied in the same step.
				lock (m_interactionLock)
				{
					m_interactions.Clear();
					History = Resolve<IDictionary<string, IList<IPayLoadContext>>>("PayLoadHistory");
					if (History != null)
						History.Clear();
				}
			}

			return this;
		}

		/// <summary>
		/// Deletes the specified interaction
		/// </summary>
		/// <param name="interaction"></param>
		public IInteractionDomain DeleteInteraction(IInteraction interaction)
		{
			if (interaction == null)
			{
				throw new ArgumentNullException("interaction", "interaction parameter is null");
			}
			if (m_Log != null)
			{
				m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] DeleteInteraction({0}) FQN={1}", interaction.Id, interaction.FQName));
			}
			m_interactions = Resolve<IDictionary<string, IInteraction>>("interactions");

			// The key's device name is taken from the owners' devices. The inner break leaves only
			// the device loop, so the first non-null device of the last owner party that has one
			// supplies the name.
			IParty[] partiesList = interaction.Parties;
			if (partiesList != null)
			{
				string name = null;
				bool found = false;
				foreach (IParty party in partiesList)
				{
					if (party.IsOwner)
					{
						if (party.Device != null)
						{
							var devices = party.Device;
							if (devices != null)
							{
								foreach (IDevice device in devices)
								{
									if (device != null)
									{
										name = device.Name;
										found = true;
										break;
									}
								}
							}
						}
					}
				}
				// If no owner device was found, no key can be built. The interaction stays in the
				// store, and only a warning is logged.
				if (found)
				{
					// Example: id "A1" with owner device "5001" gives key "A15001"; the two parts
					// are joined with no separator.
					string key = interaction.Id + name;
					if (m_interactions != null)
					{
						lock (m_interactionLock)
						{
							// The deleted id is removed from RelatedId only when its own key is
							// present. Every stored interaction then loses that id from RelatedId,
							// and an array whose only entry was that id becomes null rather than
							// empty.
							if (m_interactions.ContainsKey(key))
							{
								foreach (IInteraction inter in m_interactions.Values)
								{
									if (inter.RelatedId != null)
									{
										if (inter.RelatedId.Contains(interaction.Id))
										{
											// Example: RelatedId ["A1","C3"] without "A1" becomes
											// ["C3"], while RelatedId ["A1"] becomes null.
											if (inter.RelatedId.Length > 1)
											{
												var list = new List<string>();
												foreach (string idRelated in inter.RelatedId)
												{
													if (idRelated != interaction.Id)
														list.Add(idRelated);
												}
												inter.RelatedId = list.ToArray();
											}
											else
												inter.RelatedId = null;
										}
									}
								}
								m_interactions.Remove(key);
							}
							else
							{
								if (m_Log != null)
								{
									m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Interaction Id {0} [Id] {1} not found for deletion", interaction.Id, key));
								}
							}
						}
					}
					// History cleanup uses the same key and runs whether or not the store held it.
					// It runs outside m_interactionLock, and a missing history entry gets its own
					// warning.
					IDictionary<string, IList<IPayLoadContext>> History = Resolve<IDictionary<string, IList<IPayLoadContext>>>("PayLoadHistory");
					if (History != null)
					{
						if (History.ContainsKey(key))
						{
							History.Remove(key);
						}
						else
						{
							if (m_Log != null)
							{
								m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Interaction Id {0} [Id] {1} not found for deletion in headers", interaction.Id, key));
							}
						}
					}
				}
				else
				{
					if (m_Log != null)
					{
						m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "Cannot delete Interaction [Id] {0}", interaction.Id));
					}
				}
			}
			return this;
		}

		/// <summary>
		/// Saves the specified interaction. Interaction data will be save as soon as changed has been detected.
		/// </summary>
		/// <param name="interaction"></param>
		public IInteractionDomain SaveInteraction(IInteraction interaction)
		{
			if (interaction == null)
			{
				throw new ArgumentNullException("interaction", "interaction parameter is null");
			}
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] SaveInteraction({0}) FQN={1}", interaction.Id, interaction.FQName));
			}
			m_interactions = Resolve<IDictionary<string, IInteraction>>("interactions");

			// The key comes from the first owner party whose device array is non-null, using that
			// array's first element. The method returns after saving once, so later devices and
			// owner parties are ignored. An owner party with an empty array is passed over in
			// favour of the next one.
			IParty[] partiesList = interaction.Parties;
			if (partiesList != null)
			{
				string name = null;
				foreach (IParty party in partiesList)
				{
					if (party.IsOwner)
					{
						IDevice[] devices = party.Device;
						if (devices != null)
						{
							foreach (IDevice device in devices)
							{
								// A null device still saves the interaction, keyed by its id
								// alone, because joining a null name adds nothing.
								name = device != null ? device.Name : null;
								string key = interaction.Id + name;
								if (m_interactions != null)
								{
									lock (m_interactionLock)
									{
										// A call the switch renamed replaces its record under the former id,
										// and that former record is not saved again for the same device.
										var renamed = interaction as Enterprise.Interaction.Interaction;
										// Example: saving "B2" with PreviousId "A1" on device
										// "5001" removes "A15001" and stores "B25001". A later
										// save of the old "A1" on "5001" finds "B2" under "B25001"
										// with PreviousId "A1" and returns without storing.
										if (renamed != null && renamed.PreviousId != null)
											m_interactions.Remove(renamed.PreviousId + name);
										else if (m_interactions.Any(p => { var stored = p.Value as Enterprise.Interaction.Interaction; return stored != null && stored.PreviousId == interaction.Id && p.Key == stored.Id + name; }))
											return this;
										// An existing entry is replaced by the object passed in,
										// not merged with it. The latest save always wins for a
										// given key.
										if (!m_interactions.ContainsKey(key))
										{
											m_interactions.Add(key, interaction);
										}
										else
										{
											m_interactions[key] = interaction;
										}
									}
								}
								return this;
							}
						}
					}
				}
			}
			// Reached when there are no parties, no owner party, or no owner party with a device
			// array. Nothing is stored in any of these cases.
			return this;
		}

		/// <summary>
		/// Gets all interactions
		/// </summary>
		/// <returns></returns>
		public IInteraction[] GetInteractions()
		{
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] GetInteractions()"));
			}
			// Returns a snapshot copied under the lock, so callers can iterate it without holding
			// the lock. An interaction saved under several keys appears once per key.
			List<IInteraction> interactionsList = new List<IInteraction>();
			m_interactions = Resolve<IDictionary<string, IInteraction>>("interactions");
			if (m_interactions != null)
			{
				lock (m_interactionLock)
				{
					foreach (KeyValuePair<string, IInteraction> pair in m_interactions)
					{
						interactionsList.Add(pair.Value);
					}
				}
			}
			return interactionsList.ToArray();
		}

		/// <summary>
		/// Gets all interactions using specified id
		/// </summary>
		/// <returns></returns>
		public IInteraction[] GetInteractions(string interactionId)
		{
			// Both null and empty ids are rejected, and both raise ArgumentNullException.
			if (String.IsNullOrEmpty(interactionId))
			{
				throw new ArgumentNullException("interactionId", "interactionId parameter cannot be null");
			}
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] GetInteractions({0})", interactionId));
			}
			List<IInteraction> interactionsList = new List<IInteraction>();
			m_interactions = Resolve<IDictionary<string, IInteraction>>("interactions");
			if (m_interactions != null)
			{
				lock (m_interactionLock)
				{
					foreach (KeyValuePair<string, IInteraction> pair in m_interactions)
					{
						if (pair.Value != null)
						{
							// Ids are compared ignoring case with the invariant culture. Every
							// stored value needs a non-null Id for this call.
							if (pair.Value.Id.Equals(interactionId, StringComparison.InvariantCultureIgnoreCase))
							{
								interactionsList.Add(pair.Value);
							}
						}
					}
				}
			}
			return interactionsList.ToArray();
		}

		/// <summary>
		/// Gets interactions using associated device [Agent]
		/// </summary>
		/// <param name="agent">Agent object</param>
		/// <returns></returns>
		public IInteraction[] GetInteractions(IAgent agent)
		{
			// An interaction is collected when any identity of any owner device has a Name equal,
			// case-sensitively, to the agent's name. An agent with a null name matches nothing and
			// gets an empty array.
			List<IInteraction> interactionsList = new List<IInteraction>();
			if (agent == null)
			{
				throw new ArgumentNullException("agent", "agent parameter cannot be null");
			}
			m_interactions = Resolve<IDictionary<string, IInteraction>>("interactions");
			if (m_interactions != null)
			{
				lock (m_interactionLock)
				{
					foreach (KeyValuePair<string, IInteraction> pair in m_interactions)
					{
						if (pair.Value != null)
						{
							var parties = pair.Value.Parties;
							if (parties != null)
							{
								foreach (IParty party in parties)
								{
									if (party.IsOwner)
									{
										IDevice[] devices = party.Device;
										if (devices != null)
										{
											foreach (IDevice device in devices)
											{
												if (device.Identity != null)
												{
													// The identities are copied to an array before the
													// loop. A device whose Identity or Identity.Values
													// is null contributes nothing.
													IIdentity[] identities = device.Identity.Values != null ? device.Identity.Values.ToArray() : null;
													if (identities != null)
													{
														foreach (IIdentity identity in identities)
														{
															if (agent.Name != null)
															{
																if (identity.Name.Equals(agent.Name))
																{
																	interactionsList.Add(pair.Value);
																	// This break leaves only the identity loop, so an
																	// interaction can be added once for each owner
																	// device that names the agent, and once for each
																	// store key it sits under.
																	break;
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return interactionsList.ToArray();
		}

		/// <summary>
		/// Find an interaction by gives Id and agent linkend
		/// </summary>
		/// <param name="agent"></param>
		/// <param name="interactionId"></param>
		/// <returns></returns>
		public IInteraction GetInteraction(IAgent agent, string interactionId)
		{
			IInteraction result = null;
			if (agent == null)
			{
				throw new ArgumentException("agent is not defined", "agent");
			}
			// Searches only the interactions owned by the agent and returns the first whose id
			// matches ignoring case, or null. A null interactionId never matches, because Equals
			// with a null argument returns false.
			IInteraction[] allInteractions = GetInteractions(agent);
			foreach (IInteraction interaction in allInteractions)
			{
				if (interaction.Id.Equals(interactionId, StringComparison.InvariantCultureIgnoreCase))
				{
					result = interaction;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Gets interactions using associated device [DN]
		/// </summary>
		/// <param name="dn"></param>
		/// <returns></returns>
		public IInteraction[] GetInteractions(IDN dn)
		{
			List<IInteraction> interactionsList = new List<IInteraction>();
			if (dn == null)
			{
				throw new ArgumentNullException("dn", "dn parameter cannot be null");
			}
			m_interactions = Resolve<IDictionary<string, IInteraction>>("interactions");
			if (m_interactions != null)
			{
				lock (m_interactionLock)
				{
					foreach (KeyValuePair<string, IInteraction> pair in m_interactions)
					{
						if (pair.Value != null)
						{
							IParty[] parties = pair.Value.Parties;
							if (parties != null)
							{
								foreach (IParty party in parties)
								{
									if (party.IsOwner)
									{
										if (party.Device != null)
										{
											IDevice[] devices = party.Device;
											foreach (IDevice device in devices)
											{
												if (device.Name != null)
												{
													// The DN is expanded to its group of devices for
													// each owner device. An interaction is collected
													// when an owner device's name equals,
													// case-sensitively, the name of any device in that
													// group; the break leaves only the group loop.
													IDevice[] deviceList = DeviceHelper.GetGroupOfDevices(dn);
													foreach (IDevice deviceFromList in deviceList)
													{
														if (deviceFromList.Name != null)
														{
															if (device.Name.Equals(deviceFromList.Name))
															{
																interactionsList.Add(pair.Value);
																break;
															}
														}
													}
												}
											}
										}
									}
								}

							}
						}
					}
				}
			}
			return interactionsList.ToArray();
		}

		/// <summary>
		/// Find an interaction by gives Id and dn linkend
		/// </summary>
		/// <param name="dn"></param>
		/// <param name="interactionId"></param>
		/// <returns></returns>
		public IInteraction GetInteraction(IDN dn, string interactionId)
		{
			IInteraction result = null;
			if (dn == null)
			{
				throw new ArgumentNullException("dn", "dn parameter cannot be null");
			}
			m_interactions = Resolve<IDictionary<string, IInteraction>>("interactions");
			if (m_interactions != null)
			{
				// The store resolved above is only checked for null. GetInteractions(dn) resolves
				// and locks the store again itself, and the first case-insensitive id match is
				// returned.
				IInteraction[] allInteractions = GetInteractions(dn);
				foreach (IInteraction interaction in allInteractions)
				{
					if (interaction.Id.Equals(interactionId, StringComparison.InvariantCultureIgnoreCase))
					{
						result = interaction;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Adds a channel to this service
		/// </summary>
		/// <param name="channel"></param>
		public IVoiceService AddChannel(IClientChannel channel)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] AddChannel({0}) [Uri] {1}", channel.Name, channel.Endpoint));
			}
			// The presence checks run against a snapshot taken before either add. Each of the two
			// voice strategies is added only when no strategy of that name and type exists, so
			// repeated AddChannel calls on one channel add no duplicates.
			IStrategy[] lookup = channel.Strategy.ToArray();
			if (!lookup.Any(f => f.Name == "VoiceProtocolEventStrategy" && f is VoiceProtocolEventStrategy))
				channel.Strategy.Add(new VoiceProtocolEventStrategy("VoiceProtocolEventStrategy"));

			if (!lookup.Any(f => f.Name == "SendVoiceRequests" && f is ChannelVoiceServiceRequestStrategy))
				channel.Strategy.Add(new ChannelVoiceServiceRequestStrategy("SendVoiceRequests"));

			// Channels that publish request envelopes get this service registered as a subscriber;
			// its Handle method feeds ProcessMsg. A channel that is not such a broker still gets
			// the strategies but is not subscribed to.
			IBrokerSubscriber<IEnvelope<IRequest>> broker = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
			if (broker != null)
			{
				broker.EventSubscription.Register(this);
			}
			return this;
		}

		/// <summary>
		/// Removes a channel from this service
		/// </summary>
		/// <param name="channel"></param>
		public IVoiceService RemoveChannel(IClientChannel channel)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] RemoveChannel({0}) [Uri] {1}", channel.Name, channel.Endpoint));
			}
			IBrokerSubscriber<IEnvelope<IRequest>> broker = channel as IBrokerSubscriber<IEnvelope<IRequest>>;
			if (broker != null)
			{
				if (m_Log != null)
				{
					m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Service '{0}' unsusbcribing from channel [Name] {1} (FQN={2})",
						m_Name, channel.Name, channel.FQName));
				}
				// This service is always unsubscribed from the channel. The channel leaves the
				// HandlerManager only when the broker has no callbacks left and the manager
				// agrees; otherwise the remaining count is logged.
				broker.EventSubscription.Unregister(this);
				if (broker.Count == 0)
				{
					m_channels = Resolve(typeof(HandlerManager), "channels") as HandlerManager;
					if (m_channels != null)
					{
						if (m_channels.CanRemoveChannel(channel))
						{
							m_channels.RemoveChannel(channel);
						}
					}
				}
				else
				{
					if (m_Log != null)
					{
						m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Service '{0}' has {1} callback{2} registered. Channel [Name] {3} (FQN={4})",
							m_Name, broker.Count, broker.Count > 1 ? "s" : string.Empty, channel.Name, channel.FQName));
					}
				}
			}
			return this;
		}

		/// <summary>
		/// Gets the attached data.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <returns></returns>
		public Platform.Commons.Collections.KeyValueCollection GetAttachedData(IInteraction interaction)
		{
            if (interaction == null)
            {
                throw new ArgumentNullException("interaction", "interaction cannot be null");
            }
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] GetAttachedData({0}) FQN={1}", interaction.Id, interaction.FQName));
			}

			// The stored user data is read as a platform collection and converted to the
			// enterprise form. A null collection gives a null result rather than an empty one.
			KeyValueCollection data = interaction.Data[kUserData].GetAsPSDKCollection();

			return data != null ? KeyValueCollectionHelper.ConvertToEnterpriseKeyValueCollection(data) : null;
		}

		/// <summary>
		/// Sets the attached data. If the interaction is still active a request will be send to CTI.
		/// If the interaction has finished, the interaction data is stored for later sending on release.
		/// </summary>
		/// <param name="interaction"></param>
		/// <param name="key"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public IInteraction SetAttachedData(IInteraction interaction, String key, Object value)
		{
			if (interaction == null)
			{
				throw new ArgumentNullException("interaction", "interaction cannot be null");
			}
			if (key == null)
			{
				throw new ArgumentNullException("key", "key cannot be null");
			}
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] SetAttachedData({0}, {1}, {2})",
					interaction.Id, key, value != null ? value.ToString() : "<null>"));
			}

			// One UpdateUserData request is prepared whatever the interaction's state. The state
			// checked below only decides whether the request is sent now or handed back for
			// delayed publishing.
			var requestUserData = RequestUpdateUserData.Create();
			if (requestUserData != null)
			{
				// ThisDN comes from the indexer value under kThisDN, and ConnID is built from the
				// interaction id.
				string thisDN = interaction[kThisDN] as string;
				string interactionId = interaction.Id;

				requestUserData.UserData = new KeyValueCollection();
				requestUserData.ConnID = new ConnectionId(interactionId);
				requestUserData.ThisDN = thisDN;

				// With a null value, the request still goes on with an empty UserData collection.
				if (value != null)
				{
					Pair parameter = new Pair(key, value);
					Type paramValue = parameter.Value.GetType();
					// Dispatch is on the exact runtime type: string, int and the collection types
					// below. Any other type, a long for example, adds nothing, and the request
					// carries empty UserData.
					if (typeof(string) == paramValue)
					{
						if (m_Log != null)
						{
							string strParam = KeyValuePrinter.DefaultPrinter.ToString(parameter.StringKey, parameter.StringValue);
							m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "key / Value = {0}", strParam));
						}
						requestUserData.UserData.Add(key, parameter.StringValue);
					} 
					else if (typeof(int) == paramValue)
					{
						if (m_Log != null)
						{
							string strParam = KeyValuePrinter.DefaultPrinter.ToString(parameter.StringKey, parameter.IntValue.ToString(CultureInfo.InvariantCulture));
							m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Pair key / Value = {0} Type={1}", strParam, parameter.ToString()));
						}
						requestUserData.UserData.Add(key, parameter.IntValue);
					} 
					else if (typeof(KeyValueCollection) == paramValue)
					{
						// A collection value is nested as a single entry under key, so the
						// receiver sees a sub-collection named key.
						KeyValueCollection rawData = parameter.Value as KeyValueCollection;

						requestUserData.UserData.Add(key, rawData);
					}
					else if (typeof(Platform.Commons.Collections.KeyValueCollection) == paramValue)
					{
                        // This branch replaces the whole UserData with the converted collection
                        // instead of nesting it under key, so key itself is not sent.
                        requestUserData.UserData = KeyValueCollectionHelper.ConvertToPSDKKeyValueCollection((Platform.Commons.Collections.KeyValueCollection)parameter.Value);
					}
				}
				// In any state other than Release, Remove or Failure the request is sent now.
				// Without a ThisDN value nothing is sent and nothing is logged.
				if (interaction.State != InteractionStateType.Release && interaction.State != InteractionStateType.Remove &&
					interaction.State != InteractionStateType.Failure)
				{
					if (thisDN != null)
					{
                        if (interaction.ActiveChannel != null)
                        {
                            // The request goes to the interaction's active channel, addressed to
                            // that channel's endpoint, and carries this service's FQName and
                            // ServiceName.
                            interaction.ActiveChannel.Send(new Request(requestUserData, interaction.ActiveChannel.Endpoint, FQName, ServiceName));
                        }
                        else
                        {
                            if (m_Log != null)
                            {
                                m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "No Active channel found for Interaction [ID] {0}",
                                 interaction.Id));
                            }
                        }
					}
				}
				else
				{
					if (m_Log != null)
					{
						m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] SetAttachedData ({0}, {1}), after release call)",
										interaction.Id, key));
					}
					// Once the call has ended, the request is handed to the interaction itself,
					// provided it accepts request envelopes; otherwise only the warning remains.
					var subscriber = interaction as ISubscribeable<IEnvelope<IRequest>>;
					if (subscriber != null)
					{
						// The outer Request has no payload or endpoint. The user-data request
						// travels in the header's payload context, which is marked
						// InteractionDelayedPublish.
						IEnvelope<IRequest> toPublish = new Envelope<IRequest>(new Request(null, null, FQName, ServiceName),
							new Header(new PayLoadContext(null, requestUserData, ContextStateType.InteractionDelayedPublish, ReasonTypes.None),
							ServiceName, FQName));
						subscriber.Handle(toPublish);
					}

				}
			}
			return interaction;
		}

		/// <summary>
		/// Sets the attached data.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <param name="data">The data.</param>
		/// <returns></returns>
		public IInteraction SetAttachedData(IInteraction interaction, Platform.Commons.Collections.KeyValueCollection data)
		{
			if (interaction == null)
			{
				throw new ArgumentNullException("interaction", "interaction cannot be null");
			}
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] SetAttachedData({0}, {1})",
					interaction.Id, data != null ? data.ToString() : "<null>"));
			}
			// A null collection produces only the log line, and no request is built or sent.
			if (data != null)
			{
				var requestUserData = RequestUpdateUserData.Create();
				if (requestUserData != null)
				{
					string thisDN = interaction[kThisDN] as string;
					string interactionId = interaction.Id;
					if (interaction.State != InteractionStateType.Release && interaction.State != InteractionStateType.Remove && interaction.State != InteractionStateType.Failure)
					{
						if (thisDN != null)
						{
							// The whole collection is converted into one request, so all of its
							// keys are sent together rather than one request per key.
							requestUserData.UserData = KeyValueCollectionHelper.ConvertToPSDKKeyValueCollection(data);
							requestUserData.ConnID = new ConnectionId(interactionId);
							requestUserData.ThisDN = thisDN;

                            if (interaction.ActiveChannel != null)
                            {
                                interaction.ActiveChannel.Send(new Request(requestUserData, interaction.ActiveChannel.Endpoint, FQName, ServiceName));
                            }
                            else
                            {
                                if (m_Log != null)
                                {
                                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "No Active channel found for Interaction [ID] {0}",
                                     interaction.Id));
                                }
                            }
						}
					}
					else
					{
						if (m_Log != null)
						{
							m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] SetAttachedData ({0}), after release call)", interaction.Id));
						}
						// For the delayed request only UserData and ConnID are filled, and the
						// request is wrapped in the same envelope form as in the key/value
						// overload.
						requestUserData.UserData = KeyValueCollectionHelper.ConvertToPSDKKeyValueCollection(data);
						requestUserData.ConnID = new ConnectionId(interactionId);

						var subscriber = interaction as ISubscribeable<IEnvelope<IRequest>>;
						if (subscriber != null)
						{
							IEnvelope<IRequest> toPublish = new Envelope<IRequest>(new Request(null, null, FQName, ServiceName),
								new Header(new PayLoadContext(null, requestUserData, ContextStateType.InteractionDelayedPublish, ReasonTypes.None),
								ServiceName, FQName));
							subscriber.Handle(toPublish);
						}

					}
				}
			}
			return interaction;
		}


		/// <summary>
		/// Removes the attached data. If the interaction is still active a request will be send to CTI.
		/// If the interaction has finished, the interaction data removal is stored for later sending on release.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public IInteraction RemoveAttachedData(IInteraction interaction, string key)
		{
			if (interaction == null)
			{
				throw new ArgumentNullException("interaction", "interaction cannot be null");
			}
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] RemoveAttachedData({0}, {1})",
					interaction.Id, key != null ? key.ToString() : "<null>"));
			}
			string thisDN = interaction[kThisDN] as string;
			string interactionId = interaction.Id;

            // A null key deletes all user data through a DeleteUserData request, and a non-null
            // key deletes one pair through DeletePair. Both follow the same live-or-delayed
            // routing as SetAttachedData.
            if (key == null)
            {
                var requestDeleteUserData = RequestDeleteUserData.Create();
                if (requestDeleteUserData != null)
                {
                    requestDeleteUserData.ConnID = new ConnectionId(interactionId);
                    requestDeleteUserData.ThisDN = thisDN;

                    // As in SetAttachedData, an active interaction without an active channel is
                    // only logged.
                    if (interaction.State != InteractionStateType.Release && interaction.State != InteractionStateType.Remove && interaction.State != InteractionStateType.Failure)
                    {
                        if (thisDN != null)
                        {
                            if (interaction.ActiveChannel != null)
                            {
                                interaction.ActiveChannel.Send(new Request(requestDeleteUserData, interaction.ActiveChannel.Endpoint, FQName, ServiceName));
                            }
                            else if (m_Log != null)
                            {
                                m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "No Active channel found for Interaction [ID] {0}", interaction.Id));
                            }
                        }
                    }
                    else
                    {
                        if (m_Log != null)
                        {
                            m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] RemoveAttachedData ({0}), after release call)", interaction.Id));
                        }
                        var subscriber = interaction as ISubscribeable<IEnvelope<IRequest>>;
                        if (subscriber != null)
                        {
                            IEnvelope<IRequest> toPublish = new Envelope<IRequest>(new Request(null, null, FQName, ServiceName),
                                new Header(new PayLoadContext(null, requestDeleteUserData, ContextStateType.InteractionDelayedPublish, ReasonTypes.None),
                                ServiceName, FQName));
                            subscriber.Handle(toPublish);
                        }
                    }
                }
            }
            else
            {
                var requestDeletePair = RequestDeletePair.Create();
                if (requestDeletePair != null)
                {
                    // The single-key delete is prepared only when the interaction holds an
                    // InteractionData under kUserData. Otherwise nothing is sent or queued,
                    // whatever the state.
                    InteractionData UserData = interaction.Data[kUserData] as InteractionData;
                    if (UserData != null)
                    {
                        requestDeletePair.DataKey = key;
                        requestDeletePair.ConnID = new ConnectionId(interactionId);
                        requestDeletePair.ThisDN = thisDN;

                        if (interaction.State != InteractionStateType.Release && interaction.State != InteractionStateType.Remove && interaction.State != InteractionStateType.Failure)
                        {
                            if (thisDN != null)
                            {
                                if (interaction.ActiveChannel != null)
                                {
                                    interaction.ActiveChannel.Send(new Request(requestDeletePair, interaction.ActiveChannel.Endpoint, FQName, ServiceName));
                                }
                                else if (m_Log != null)
                                {
                                    m_Log.Warn(string.Format(CultureInfo.InvariantCulture, "No Active channel found for Interaction [ID] {0}", interaction.Id));
                                }
                            }
                        }
                        else
                        {
                            if (m_Log != null)
                            {
                                m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] RemoveAttachedData ({0}, {1}), after release call)", interaction.Id, key));
                            }
                            var subscriber = interaction as ISubscribeable<IEnvelope<IRequest>>;
                            if (subscriber != null)
                            {
                                IEnvelope<IRequest> toPublish = new Envelope<IRequest>(new Request(null, null, FQName, ServiceName),
                                    new Header(new PayLoadContext(null, requestDeletePair, ContextStateType.InteractionDelayedPublish, ReasonTypes.None),
                                    ServiceName, FQName));
                                subscriber.Handle(toPublish);
                            }
                        }
                    }
                }
            }
			return interaction;
		}

		/// <summary>
		/// Saves the attached data loaded from a database.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <returns></returns>
		public IInteraction SaveAttachedData(IInteraction interaction)
		{
			if (interaction == null)
			{
				throw new ArgumentNullException("interaction", "interaction cannot be null");
			}
			if (m_Log != null)
			{
				m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "[IVoiceService] SaveAttachedData({0}) FQN={1}", interaction.Id, interaction.FQName));
			}
			InteractionData userData = interaction.Data[kUserData] as InteractionData;
			if (userData != null)
			{
				if (userData.AllKeys != null)
				{
					// Each key not yet marked synchronized is pushed through SetAttachedData on
					// its own. A live interaction therefore sends one UpdateUserData request per
					// key, and an ended one queues one delayed envelope per key.
					foreach (string key in userData.AllKeys)
					{
						if (!userData.IsSynchronized(key))
						{
							SetAttachedData(interaction, key, userData.GetElementAsObject(key));
						}
					}
				}
			}
			return interaction;
		}


		/// <summary>
		/// Gets the parent interaction.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <returns></returns>
		public IInteraction GetParentInteraction(IInteraction interaction)
		{
			throw new NotSupportedException("The method or operation is not implemented.");
		}

		/// <summary>
		/// Gets the linked interactions.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <returns></returns>
		public ICollection<IInteraction> GetLinkedInteractions(IInteraction interaction)
		{
			throw new NotSupportedException("The method or operation is not implemented.");
		}

		/// <summary>
		/// Sets the strategy.
		/// </summary>
		/// <param name="targetObject">The target object.</param>
		/// <param name="strategy">The strategy.</param>
		/// <returns></returns>
		public IStrategyManager<IInteraction> SetStrategy(IInteraction targetObject, IStrategy strategy)
		{
			// A null target adds the strategy to the service-level list that ProcessMsg and
			// GetStrategy use.
			if (targetObject == null)
			{
				lock (m_strategyLock)
				{
					m_Strategies.Add(strategy);
				}
			}
			else
			{
				m_interactions = Resolve<IDictionary<string, IInteraction>>("interactions");
				if (m_interactions != null)
				{
					// Per-interaction strategies are looked up by the same key as SaveInteraction.
					string key = GetStoreKey(targetObject);
					// A target with no entry under its key is ignored without error. The strategy
					// is added to the object stored under the key, which is the last one saved
					// there and not necessarily targetObject.
					if (m_interactions.ContainsKey(key))
					{
						m_interactions[key].Strategy.Add(strategy);
					}
				}
			}
			return this;
		}

		/// <summary>
		/// Removes all strategies.
		/// </summary>
		/// <returns></returns>
		public IStrategyManager<IInteraction> RemoveAllStrategies()
		{
			// The loop runs over a copied array, so RemoveStrategy can change m_Strategies during
			// it. This also removes the defaults from the constructor, which leaves ProcessMsg
			// with nothing to run.
			IStrategy[] list = ListStrategies(null);
			if (list != null)
			{
				foreach (IStrategy strategy in list)
				{
					RemoveStrategy(null, strategy);
				}
			}
			return this;
		}

		/// <summary>
		/// Removes the strategy.
		/// </summary>
		/// <param name="targetObject">The target object.</param>
		/// <param name="strategy">The strategy.</param>
		/// <returns></returns>
		public IStrategyManager<IInteraction> RemoveStrategy(IInteraction targetObject, IStrategy strategy)
		{
			// A null strategy is rejected. The target branch finds the stored interaction by the
			// same store key that SetStrategy uses.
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
			else
			{
				m_interactions = Resolve<IDictionary<string, IInteraction>>("interactions");
				if (m_interactions != null)
				{
					string key = GetStoreKey(targetObject);
					if (m_interactions.ContainsKey(key))
					{
						m_interactions[key].Strategy.Remove(strategy);
					}
				}
			}
			return this;
		}

		/// <summary>
		/// Lists the strategies.
		/// </summary>
		/// <param name="targetObject">The target object.</param>
		/// <returns></returns>
		public IStrategy[] ListStrategies(IInteraction targetObject)
		{
			// Always returns a copy. For a null target the copy comes from the service list and is
			// never null. For a target whose Strategy is null the result is null, and callers
			// check for that.
			IStrategy[] list = null;
			if (targetObject == null)
			{
				lock (m_strategyLock)
				{
					list = new IStrategy[m_Strategies.Count];
					m_Strategies.CopyTo(list, 0);
				}
			}
			else
			{
				if (targetObject.Strategy != null)
				{
					list = new IStrategy[targetObject.Strategy.Count];
					targetObject.Strategy.CopyTo(list, 0);
				}

			}
			return list;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Builds the store key of an interaction the same way SaveInteraction does.
		/// </summary>
		private string GetStoreKey(IInteraction interaction)
		{
			// Follows SaveInteraction: the first owner party with a non-null device array is used,
			// and its first device's name is appended. Example: id "A1" with owner devices "5001"
			// and "5002" gives "A15001". With no such party the bare id is returned.
			if (interaction.Parties != null)
			{
				foreach (IParty party in interaction.Parties)
				{
					if (party.IsOwner && party.Device != null)
					{
						foreach (IDevice device in party.Device)
						{
							return interaction.Id + (device != null ? device.Name : null);
						}
					}
				}
			}
			return interaction.Id;
		}

		/// <summary>
		/// Gets the predicate.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="strategyList">The strategy list.</param>
		/// <param name="filterList">The filter list.</param>
		/// <returns></returns>
		private CompositePredicateBase<T> GetPredicate<T>(IStrategy[] strategyList, IFilter[] filterList)
		{
			// The wrapped strategies are ANDed, so an event must pass all of them. If no strategy
			// is given, null is returned and the caller subscribes without a filter.
			AndPredicate<T> andPredicate = new AndPredicate<T>();
			int nbStrategyRegistered = 0;


			if (strategyList != null)
			{
				foreach (IStrategy strategy in strategyList)
				{
					if (strategy != null)
					{
						// A strategy of any type other than Filter ends the whole registration
						// with StrategyException.
						if (strategy.TargetStrategy != StrategyType.Filter)
						{
							throw new StrategyException(strategy.Name, StrategyErrorType.WrongStrategyType,
								string.Format("Strategy '{0}' must be of filter type", strategy.Name));
						}
						// The filter string list is rebuilt for every strategy from every filter,
						// so each wrapper receives the same strings. Example: filters yielding
						// ["x"] and ["ep"] give ["x","ep"] to each strategy.
						List<string> filters = new List<string>();
						if (filterList != null)
						{
							foreach (IFilter filter in filterList)
							{
							    // Each filter's GetFilters result is used as a string[], so a
							    // filter must return a string array for AddRange to accept it.
							    filters.AddRange(filter.GetFilters() as string[]);
							}
						}
						IPredicate<T> orPredicate = new FilterStrategyWrapper<T>(strategy, filters.ToArray());
						if (orPredicate != null)
						{
							andPredicate.AddPredicate(orPredicate);
							nbStrategyRegistered++;
						}
					}
				}
			}
			// Add a wrapper to process algorythm filter to predicate
            return nbStrategyRegistered > 0
                ? andPredicate
				: null;
		}

		/// <summary>
		/// Looks up a strategy of the given type by name, first in the
		/// channel's strategies, then in the service's strategies.
		/// </summary>
		/// <param name="strategyName"></param>
		/// <param name="channel"></param>
		/// <param name="StrategyType"></param>
		/// <returns></returns>
		private IStrategy GetStrategy(IClientChannel channel, string strategyName, StrategyType StrategyType)
		{
			IStrategy[] list = null;
			// Strategies are searched on the channel first, so a channel strategy with the same
			// name and type as a service strategy takes its place. Names are compared ordinally
			// and with case.
			if (channel != null)
			{
				if (channel.Strategy != null)
				{
					// The channel's strategies are copied to an array before the search.
					list = new IStrategy[channel.Strategy.Count];
					channel.Strategy.CopyTo(list, 0);
				}
				if (list != null)
				{
					foreach (IStrategy strategy in list)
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
			// Falls back to a copy of the service-level strategies, and returns null if neither
			// list has a match.
			list = ListStrategies(null);
			if (list != null)
			{
				foreach (IStrategy strategy in list)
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
		/// Converts user data into collection (colData) using a recursive algo.
		/// </summary>
		/// <param name="myevent"></param>
		/// <param name="colData"></param>
		private void GetUserData(KeyValueCollection myevent, IDictionary<string, object> colData)
		{
            // Walks a platform collection recursively into colData. Strings, ints and byte arrays
            // are copied as values, and each nested collection becomes a new SafeIDictionary
            // filled by a recursive call. Null values are skipped silently, and other value types
            // are skipped with a warning.
            if (colData == null)
            {
                throw new ArgumentNullException("colData", "UserData collection cannot be null");
            }
			if (myevent != null)
			{
				ICollection myEventEnumerable = myevent as ICollection;
				if (myEventEnumerable != null)
				{
					// The collection's SyncRoot is held for the whole walk, including the
					// recursive calls, each of which takes its nested collection's own SyncRoot.
					lock (myEventEnumerable.SyncRoot)
					{
						IEnumerator myEnumerator = myEventEnumerable.GetEnumerator();
						while (myEnumerator.MoveNext())
						{
							string strKey = myEnumerator.Current as string;
							Pair pairUserDt = new Pair(strKey, myevent.Get(strKey));
							if (pairUserDt.Value != null)
							{
								Type paramValue = pairUserDt.Value.GetType();
								if (typeof(string) == paramValue)
								{
									if (m_Log != null)
									{
										string strParam = KeyValuePrinter.DefaultPrinter.ToString(strKey, myevent.Get(strKey));
										m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "key / Value = {0}", strParam));
									}
									colData.Add(strKey, pairUserDt.Value.ToString());
								} 
								else if (typeof(int) == paramValue)
								{
									if (m_Log != null)
									{
										string strParam = KeyValuePrinter.DefaultPrinter.ToString(pairUserDt.StringKey, pairUserDt.Value.ToString());
										m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Pair key / Value = {0} Type={1}", strParam, pairUserDt.ToString()));
									}
									colData.Add(strKey, pairUserDt.IntValue);
								}
								else if (typeof(byte[]) == paramValue)
								{
									if (m_Log != null)
									{
										string strParam = KeyValuePrinter.DefaultPrinter.ToString(pairUserDt.StringKey, pairUserDt.Value.ToString());
										m_Log.Debug(string.Format(CultureInfo.InvariantCulture, "Pair key / Value = {0} Type={1}", strParam, pairUserDt.ToString()));
									}
									colData.Add(strKey, pairUserDt.BinaryValue);
								} 
								else if (typeof(KeyValueCollection) == paramValue)
								{
									IDictionary<string, object> kv = new SafeIDictionary<string, object>();
									// The nested dictionary is added to colData before the
									// recursive call fills it.
									colData.Add(strKey, kv);
									GetUserData((KeyValueCollection)pairUserDt.TKVValue, kv);
								}
								else
								{
									if (m_Log != null)
										m_Log.Warn("Type of data ('" + paramValue.ToString() + "') not handled");
								}
							}
						}
					}
				}
			}
		}

		private void RegisterClientCallback(Action<IEnvelope<IInteraction>> handler, CompositePredicateBase<IEnvelope<IInteraction>> or)
		{
			// With a predicate, the handler is registered behind a MessageFilterWrapper, so only
			// envelopes that satisfy the predicate reach it. With null, the handler is registered
			// unfiltered.
			if (or != null)
			{
				m_eventSubscriber.Register(handler, new MessageFilterWrapper<IEnvelope<IInteraction>>(or));
			}
			else
			{
				m_eventSubscriber.Register(handler);
			}
		}

		/// <summary>
		/// Synchronize a client with the latest interaction received.
		/// Let say for instance new window were opened after interaction is
		/// in release (the interaction stays in memory until user close it).
		/// In order to synchronize the latest interaction to display, add a
		/// strategy FilterTypeLast and this new rule when register client
		/// callback contact.
		/// </summary>
		/// <param name="channel"></param>
		private void SynchronizeClientOnRegister(IClientChannel channel)
		{
			// Uses a snapshot of all stored interactions and picks those tied to the channel. An
			// interaction qualifies if its Channels map holds the channel's endpoint string or if
			// its active channel has the same endpoint.
			IInteraction[] allContacts = GetInteractions();
			if (allContacts != null)
			{
				foreach (IInteraction interaction in allContacts)
				{
					if ((interaction.Channels != null && interaction.Channels.ContainsKey(channel.Endpoint.ToString())) ||
						(interaction.ActiveChannel != null && interaction.ActiveChannel.Endpoint.Equals(channel.Endpoint)))
					{
						// get the last payload in list for the interaction
						string name = null;
						if (interaction.Owner != null)
						{
							// The owner's first device name and the interaction id rebuild the key
							// that also indexes the payload history. If the first device is null
							// or unnamed, nothing is republished for that interaction.
							IDevice[] devices = interaction.Owner.Device;
							if (devices != null)
							{
								foreach (IDevice device in devices)
								{
									name = device != null ? device.Name : null;
									break;
								}
							}
							if (name != null)
							{
								IHeader header = null;
								string key = interaction.Id + name;
								IDictionary<string, IList<IPayLoadContext>> History = Resolve<IDictionary<string, IList<IPayLoadContext>>>("PayLoadHistory");
								if (History != null)
								{
									if (History.ContainsKey(key))
									{
										IList<IPayLoadContext> list = History[key];
										// The full history list for the key is copied into the new
										// header before the interaction is published again.
										IPayLoadContext[] payload = new IPayLoadContext[list.Count];
										list.CopyTo(payload, 0);
										header = new Header(payload, ServiceName, FQName);

										// Republish last node if any ...
										Publish<IEnvelope<IInteraction>>(new Envelope<IInteraction>(interaction, header));
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Override IBrokerPublisher members
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="obj"></param>
        public IBrokerPublisher Publish<T>(T obj)
		{
			// Every publication from this service, including the replays from
			// SynchronizeClientOnRegister, goes through the same broker that client handlers are
			// registered with.
			m_eventSubscriber.Publish<T>(obj);
			return this;
		}

		/// <summary>
		/// Usefull to know if the last event has been published 
		/// with a filter. Can be used by publisher of the service
		/// in order to know last filter payload for instance. Right now
		/// no filter has been routed by the service.
		/// </summary>
		public IPredicatable<IEnvelope<IRequest>> Filter
		{
			get { return null; }
		}

        /// <summary>
        /// Process the message
        /// </summary>
        /// <param name="msg"></param>
        public void Handle(IEnvelope<IRequest> msg)
		{
			// Null envelopes are dropped. Other envelopes go straight to ProcessMsg on the
			// caller's thread.
			if (msg != null)
			{
				ProcessMsg(msg);
			}
		}

		/// <summary>
		/// Thread safe to process message
		/// </summary>
		/// <param name="msg"></param>
		protected virtual void ProcessMsg(IEnvelope<IRequest> msg)
		{
			IStrategy[] allStrategies = null;
			lock (m_strategyLock)
			{
				// A snapshot of the FSM-type service strategies is taken under the strategy lock,
				// so strategies added or removed while a message is in progress do not affect that
				// run.
				allStrategies = m_Strategies.Where(s => s.TargetStrategy == StrategyType.FSM).ToArray();
			}
            foreach (IStrategy s in allStrategies)
			{
				// The evaluation lock is held for one strategy at a time and released between
				// strategies. Two messages' chains can interleave strategy by strategy, but no two
				// evaluations ever overlap.
				Monitor.Enter(m_EvaluateLock);
				try
				{
					bool result = s.Evaluate<IEnvelope<IRequest>, IVoiceService>(msg, this);
					// A false result stops the chain only when that strategy has ExitOnError set.
					// Example: if S1 has ExitOnError and returns false, S2 is never evaluated;
					// without ExitOnError, S2 still runs.
					if (!result)
					{
						if (s.ExitOnError)
						{
							break;
						}
					}
				}
				catch (ArgumentNullException baex)
				{
					// ArgumentNullException and NullReferenceException from one strategy are
					// logged, and the loop moves on to the next strategy. Any other exception
					// leaves ProcessMsg once the finally block has released the lock.
					if (m_Log != null)
					{
						m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Error while processing message [Msg] {0} Strategy [Name] {1} [Error] {2}",
							msg != null && msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null ? msg.Header.CurrentContext.msg.Name : "?",
							s.Name, baex.Message));
					}
				}
				catch (NullReferenceException rex)
				{
					if (m_Log != null)
					{
						m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Error while processing message [Msg] {0} Strategy [Name] {1} [Error] {2}",
							msg != null && msg.Header != null && msg.Header.CurrentContext != null && msg.Header.CurrentContext.msg != null ? msg.Header.CurrentContext.msg.Name : "?",
							s.Name, rex.Message));
					}
				}
				finally
				{
					// Releasing the lock in finally keeps a throwing strategy from blocking every
					// later evaluation.
					Monitor.Exit(m_EvaluateLock);
				}
			}


		}

		/// <summary>
		/// Registers the filter.
		/// </summary>
		/// <param name="interaction">The contact.</param>
		/// <param name="filter">The filter.</param>
		/// <returns></returns>
		public IVoiceService RegisterFilter<T>(IInteraction interaction, T filter)
		{
			// Only interactions that implement IBrokerFilter take filters. For an array, each
			// element is added as a string, and an element that is not a string is added as null.
			// A plain string is added on its own, and any other type is ignored.
			if (interaction != null)
			{
				if (filter != null)
				{
					IBrokerFilter brokerFilter = interaction as IBrokerFilter;
					if (brokerFilter != null)
					{
						Array theFilters = filter as Array;
						if (theFilters != null)
						{
							// The loop covers the length of the array's first dimension, reading
							// each element with GetValue.
							for (int i = 0; i < theFilters.GetLength(0); i++)
							{
								brokerFilter.Filters<string>().Add(theFilters.GetValue(i) as string);
							}
						}
						else
						{
							string aFilter = filter as string;
							if (aFilter != null)
								brokerFilter.Filters<string>().Add(aFilter);
						}
					}
				}
			}
			return this;
		}
		/// <summary>
		/// Unregisters the filter.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <param name="filter">The filter.</param>
		/// <returns></returns>
		public IVoiceService UnRegisterFilter<T>(IInteraction interaction, T filter)
		{
			// Works like RegisterFilter with the same type handling, but removes filters instead
			// of adding them.
			if (interaction != null)
			{
				if (filter != null)
				{
					IBrokerFilter brokerFilter = interaction as IBrokerFilter;
					if (brokerFilter != null)
					{
						Array theFilters = filter as Array;
						if (theFilters != null)
						{
							for (int i = 0; i < theFilters.GetLength(0); i++)
							{
								brokerFilter.Filters<string>().Remove(theFilters.GetValue(i) as string);
							}
						}
						else
						{
							string aFilter = filter as string;
							if (aFilter != null)
								brokerFilter.Filters<string>().Remove(aFilter);
						}
					}
				}
			}

			return this;
		}

		/// <summary>
		/// Lists the filter.
		/// </summary>
		/// <param name="interaction">The interaction.</param>
		/// <returns></returns>
		public IEnumerable<T> ListFilter<T>(IInteraction interaction)
		{
			// Returns the interaction's Filters<T> collection. The result is null when the
			// interaction is null or does not implement IBrokerFilter.
			ICollection<T> brokerFilters = null;
			if (interaction != null)
			{
				IBrokerFilter broker = interaction as IBrokerFilter;
				if (broker != null)
				{
					brokerFilters = broker.Filters<T>();
				}
			}
			return brokerFilters;
		}

		/// <summary>
		/// Computes the hash code for get
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Built from m_Name and FQName, so the value changes if either of them changes.
			return (m_Name + FQName).GetHashCode();
		}

		/// <summary>
		/// Displays service
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
            return FQName.ToString();
		}

		/// <summary>
		/// Saves the specified data.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <returns></returns>
		public bool Save(IInteraction data)
		{
			throw new NotSupportedException("The method or operation is not implemented.");
		}

		/// <summary>
		/// Saves the specified data.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="strategy">The strategy.</param>
		/// <returns></returns>
		public bool Save(IInteraction data, IStrategy strategy)
		{
			bool result = false;
			if (strategy == null)
			{
				throw new StrategyException(null, StrategyErrorType.InvalidParameter, "Strategy is not defined");
			}
			// Saving is left entirely to the strategy, which is evaluated with no message and the
			// interaction as its target; its boolean result is returned unchanged.
			result = strategy.Evaluate<IMessage, IInteraction>(null, data);
			return result;
		}

		/// <summary>
		/// Determines whether this instance is dirty.
		/// </summary>
		/// <returns></returns>
		public bool IsDirty()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Gets the contact server id.
		/// </summary>
		/// <value>The contact server id.</value>
		public string ContactServerId
		{
			get { throw new NotSupportedException("The method or operation is not implemented."); }
		}
		private void AddHandler(IClientChannel channel, Action<IEnvelope<IInteraction>> handler)
		{
			// Records the pair in the container's HandlerManager. If there is none, the handler
			// remains subscribed to the broker but is not tracked, and only an error is logged.
			m_channels = Resolve(typeof(HandlerManager), "channels") as HandlerManager;
			if (m_channels != null)
			{
				m_channels.AddHandler(channel, handler);
			}
			else
			{
				if (m_Log != null)
				{
					m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Service '{0}' No channels context found. Cannot register handler {1} with channel [Name] {2} (FQN={3})",
						m_Name, handler.ToString(), channel.Name, channel.FQName));
				}
			}
		}
		private void RemoveHandler(IClientChannel channel, Action<IEnvelope<IInteraction>> handler)
		{
			m_channels = Resolve(typeof(HandlerManager), "channels") as HandlerManager;
			if (m_channels != null)
			{
				// The pair is removed first, so the two CanRemove checks see the state without it.
				// The channel then goes through RemoveChannel, which also unsubscribes this
				// service from the channel. The handler leaves the broker only when the manager
				// reports that it can be removed.
				m_channels.RemoveHandler(channel, handler);
				if (m_channels.CanRemoveChannel(channel))
				{
					RemoveChannel(channel);
				}
				if (m_channels.CanRemoveClientSubscriber(handler))
				{
					m_eventSubscriber.Unregister(handler);
				}
			}
			else
			{
				if (m_Log != null)
				{
					m_Log.Error(string.Format(CultureInfo.InvariantCulture, "Service '{0}' No channels context found. Cannot unregister handler {1} from channel [Name] {2} (FQN={3})",
						m_Name, handler.ToString(), channel.Name, channel.FQName));
				}
			}
		}
		#endregion

	}
}
