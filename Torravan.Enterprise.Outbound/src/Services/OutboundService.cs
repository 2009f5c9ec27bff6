/*
 * Lets client channels subscribe handlers to chain-record envelopes, each handler optionally gated
 * by a predicate built from named strategies and filters. The constructor registers shared
 * containers in the provider (an "Outboundinteractions" dictionary, "PayLoadHistory" and a
 * "channels" HandlerManager), resolves the channel and open-media services, and installs default
 * service-level strategies. The RegisterEvents overloads build a predicate and then call
 * RegisterClientCallback, AddChannel and AddHandler in that order. AddChannel subscribes this
 * service to the channel's request broker and ChannelEvent to its state broker; RemoveChannel
 * undoes those subscriptions. Service-level strategies live in m_Strategies, and SetStrategy and
 * RemoveAllStrategies touch it only under m_strategyLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Unity;
using Torravan.Platform.ApplicationBlocks.Commons.Broker;
using Torravan.Enterprise;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Platform.ApplicationBlocks.Commons;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using System.Diagnostics;
using System.Globalization;
using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Services.Commons;
using Torravan.Enterprise.Services.Strategy;
using System.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Framework.Strategy;

namespace Torravan.Enterprise.Services
{
	public partial class OutboundService : CustomSubscriber<IEnvelope<IChainRecord>>, IOutboundService
	{
		const string kConnID = "ConnID";
		const string kUserData = "UserData";

		/// <summary>
		/// Not set at construction; RemoveChannel reassigns it from the provider's "channels"
		/// registration on every call.
		/// </summary>
		[NonSerialized]
		private HandlerManager m_channels;
		/// <summary>
		/// Backs ServiceName, and is passed to the HandlerManager created in the constructor and to
		/// every log message.
		/// </summary>
		private string m_Name;
		private string m_Description;


		/// <summary>
		/// A second broker manager, created in the full constructor with this service as owner and
		/// CustomBroker&lt;&gt; as the broker type.
		/// </summary>
		[NonSerialized]
		private IBrokerManager<IEnvelope<IChainRecord>>
			 m_eventIOutboundPreviewInteractionSubscriber;

		[InjectionConstructor]
		public OutboundService([Dependency] IContainerBase provider)
			: this(provider, null)
		{
			// Runs only after the chained constructor has finished, so it replaces whatever
			// m_eventSubscriber held after base(provider, null) ran with a null broker.
			m_eventSubscriber = new DualBrokerManager<IEnvelope<IChainRecord>>(this, typeof(CustomBroker<>));
		}

   #region strategies

		/// <summary>
		/// Holds only the strategies passed to SetStrategy with a null target; SetStrategy and
		/// RemoveAllStrategies reach it only under m_strategyLock.
		/// </summary>
		private ICollection<IStrategy>
			m_Strategies = new SafeICollection<IStrategy>();
   #endregion strategies


		[NonSerialized]
		private IChannelService m_ChannelService = null;



		[NonSerialized]
		private IDictionary<string, IDictionary<string, IOutboundField>>
			 m_CustomFieldsByCallingList =
				 new SafeIDictionary<string, IDictionary<string, IOutboundField>>();

		[NonSerialized]
		private IDictionary<string, IDictionary<string, IOutboundField>>
			 m_SystemFieldsByCallingList =
				 new SafeIDictionary<string, IDictionary<string, IOutboundField>>();

		[NonSerialized]
		private IDictionary<int, IChainRecord>
			 m_ChainRecordByChaindID = new SafeIDictionary<int, IChainRecord>();
		[NonSerialized]
		private IDictionary<int, IChainRecord>
			 m_ChainRecordByRecordID = new SafeIDictionary<int, IChainRecord>();

		[NonSerialized]
		private IDictionary<string, IChainRecord>
			 m_ChainRecordByInteractionID = new SafeIDictionary<string, IChainRecord>();
		[NonSerialized]
		private IDictionary<string, IDictionary<int, IChainRecord>>
			 m_ChainRecordByCampaignName = new SafeIDictionary<string, IDictionary<int, IChainRecord>>();

		[NonSerialized]
		private ICollection<string>
			m_ASMCPPs = new SafeICollection<string>();

		[NonSerialized]
		private ICollection<string>
			m_OutboundMedialist = null;
		[NonSerialized]
		private object
			m_strategyLock = new object();
		[NonSerialized]
		private object
			m_interactionLock = new object();
  #region chainrecordLock
		[NonSerialized]
		private object
			m_ChainLock = new object();
  #endregion chainrecordLock

		[NonSerialized]
		private IThreadSafeDictionary<string, RequestWaiterProxy<IChainRecord>>
			delegateDictionary = new ThreadSafeDictionary<string, RequestWaiterProxy<IChainRecord>>(200);


		[NonSerialized]
		private IThreadSafeDictionary<IAsyncResult, RequestWaiterProxy<IChainRecord>>
			proxyDictionary = new ThreadSafeDictionary<IAsyncResult, RequestWaiterProxy<IChainRecord>>(200);

		[NonSerialized]
		private IThreadSafeDictionary<IAsyncResult, IClientChannel>
			channelDictionary = new ThreadSafeDictionary<IAsyncResult, IClientChannel>(20);



		public OutboundService([Dependency] IContainerBase provider,
			[Dependency] IBrokerManager<IEnvelope<IChainRecord>> eventBroker)
			: base(provider, eventBroker)
		{


			// Built the same way as the subscriber in the injection constructor, but held in a
			// separate field.
			m_eventIOutboundPreviewInteractionSubscriber = new DualBrokerManager<IEnvelope<IChainRecord>>(this, typeof(CustomBroker<>));

			((IEnterpriseServiceProvider)provider).RegisterInstance<IDictionary<string, IOutboundPreviewInteraction>>("Outboundinteractions", new SafeIDictionary<string,
					IOutboundPreviewInteraction>());
			// This uses the service's own RegisterInstance, while the line above registers through
			// the provider cast to IEnterpriseServiceProvider.
			RegisterInstance<IDictionary<string, IList<IPayLoadContext>>>("PayLoadHistory", new SafeIDictionary<string,
					 IList<IPayLoadContext>>());
			// RemoveChannel later resolves this HandlerManager by the name "channels", so the two
			// names must stay in step.
			RegisterInstance("channels", new HandlerManager(m_Name, m_Log));

			m_ChannelService = ((IEnterpriseServiceProvider)provider).Resolve<IChannelService>("channelService");

			// The resolved service is cast to the concrete OpenMediaService to reach
			// SetStrategyCreateInteraction; any other implementation registered under
			// "openmediaService" makes the cast throw InvalidCastException.
			IOpenMediaService service = ((IEnterpriseServiceProvider)provider).Resolve<IOpenMediaService>("openmediaService");

			((OpenMediaService)service).SetStrategyCreateInteraction(new CreateOutboundPreviewInteractionStrategy(
					 "CreateOutboundPreviewInteraction",
					 "Strategy to create OutboundPreview interaction", true));



			// The PST service is optional: a ResolutionFailedException is swallowed and pstService
			// stays null.
			IPSTService pstService = null;
			try
			{
				pstService = ((IEnterpriseServiceProvider)provider).Resolve<IPSTService>("PSTService");
			}
			catch (ResolutionFailedException) { }

			// Default strategy on user event
			SetStrategy(null, new ErrorOutboundMultimediaServiceEventStrategy(
					"MultimediaErrorUserEventStrategy",
					"Strategy to handle multimedia outbound error", true));

			// Every default strategy here is passed with a null target, the only case in which
			// SetStrategy stores it, so all four end up in m_Strategies.
			SetStrategy(null, new ErrorOutboundVoiceServiceEventStrategy(
					"VoiceErrorUserEventStrategy",
					"Strategy to handle voice outbound error", true));

			SetStrategy(null, new UserEventOutboundMultimediaServiceEventStrategy(
					"MultimediaUserEventInteractionStrategy",
					"Strategy to handle multimedia outbound user event", true));

			SetStrategy(null, new UserEventOutboundVoiceServiceEventStrategy(
					"VoiceUserEventInteractionStrategy",
					"Strategy to handle voiceoutbound user event", true));


		}



		override public string ServiceName
		{
			get
			{
				return m_Name;
			}
		}

		override public string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}


		/// <summary>
		/// Passes an empty name list and null filters to the string[] overload, so the resulting
		/// predicate can come only from the channel's "FilterPublisherEvent" strategy, if it has
		/// one.
		/// </summary>
		public IOutboundService RegisterEvents(IClientChannel channel, Action<IEnvelope<IChainRecord>> handler)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (handler == null)
			{
				throw new ArgumentNullException("handler", "handler parameter is null");
			}

			RegisterEvents(channel, handler, new string[] { }, null);

			return this;
		}

		public IOutboundService RegisterEvents(IClientChannel channel, Action<IEnvelope<IChainRecord>> handler,
			string[] strategyList, IFilter[] filterList)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (handler == null)
			{
				throw new ArgumentNullException("handler", "handler parameter is null");
			}

			var strategies = new List<IStrategy>();
			// strategyList must not be null, because the foreach dereferences it; names that
			// GetStrategy cannot resolve are skipped without error.
			foreach (string strategyName in strategyList)
			{
				if (strategyName != null)
				{
					IStrategy strategy = GetStrategy(channel, strategyName, StrategyType.StrategyTypePerChannel);
					if (strategy != null)
					{
						strategies.Add(strategy);
					}
				}
			}

			var filters = new List<IFilter>();
			if (filterList != null)
			{
				filters.AddRange(filterList);
			}

			// When the channel has a "FilterPublisherEvent" strategy, it is added together with an
			// EventFilter naming the channel's endpoint, which narrows the events to that channel.
			IStrategy publisherEvent = GetStrategy(channel, "FilterPublisherEvent", StrategyType.StrategyTypePerChannel);
			if (publisherEvent != null)
			{
				strategies.Add(publisherEvent);
				filters.Add(new EventFilter(null, String.Empty, new String[] { channel.Endpoint.ToString() }));
			}

			CompositePredicateBase<IEnvelope<IChainRecord>> predicate = GetPredicate<IEnvelope<IChainRecord>>(strategies.ToArray(), filters.ToArray());

			// The handler's callback and predicate are registered before the channel's
			// subscriptions are set up and before the handler is recorded against the channel.
			RegisterClientCallback(handler, predicate);
			AddChannel(channel);

			AddHandler(channel, handler);
			return this;
		}

		public IOutboundService RegisterEvents(IClientChannel channel, Action<IEnvelope<IChainRecord>> handler,
			IStrategy[] strategyList, IFilter[] filterList)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (handler == null)
			{
				throw new ArgumentNullException("handler", "handler parameter is null");
			}

			// The caller's arrays go to GetPredicate unchanged, with no null checks and no
			// endpoint filter added, unlike the string[] overload.
			CompositePredicateBase<IEnvelope<IChainRecord>> predicate = GetPredicate<IEnvelope<IChainRecord>>(strategyList, filterList);

			RegisterClientCallback(handler, predicate);
			AddChannel(channel);

			AddHandler(channel, handler);
			return this;
		}

		public IOutboundService RegisterEvents(IClientChannel channel, Action<IEnvelope<IChainRecord>> handler,
			Attribute[] strategyList, Attribute[] filterList)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}
			if (handler == null)
			{
				throw new ArgumentNullException("handler", "handler parameter is null");
			}

			AndPredicate<IEnvelope<IChainRecord>> predicate =
				new AndPredicate<IEnvelope<IChainRecord>>();

			int count = 0;

			// Every strategy wrapper built below shares this one filter set: the caller's
			// filterList plus a filter on this channel's endpoint.
			string[] filters = Utils.GetFilters(filterList,
				new EventFilter(null, String.Empty, new String[] { channel.Endpoint.ToString() }));

			if (strategyList != null)
			{
				// The foreach casts each element to EnterpriseStrategyAttribute, so an attribute
				// of any other type throws InvalidCastException; null entries are skipped.
				foreach (EnterpriseStrategyAttribute strategy in strategyList)
				{
					if (strategy != null)
					{
						IStrategy strategyTo = GetStrategy(channel,
							strategy.Strategy, StrategyType.StrategyTypePerChannel);

						if (strategyTo != null)
						{
							IPredicate<IEnvelope<IChainRecord>> predicateTo =
								new FilterStrategyWrapper<IEnvelope<IChainRecord>>(strategyTo, filters);

							if (predicateTo != null)
							{
								predicate.AddPredicate(predicateTo);
								count++;
							}
						}
					}
				}
			}

			// When no strategy resolved, for example two attributes that both name unknown
			// strategies leave count at 0, null is passed instead of an empty AndPredicate; with
			// one resolved name, count is 1 and the AND holds one wrapper.
			RegisterClientCallback(handler, (count > 0)? predicate : null);
			AddChannel(channel);

			AddHandler(channel, handler);

			if (m_Log != null)
			{
				m_Log.Debug(String.Format(CultureInfo.InvariantCulture,
					"Service '{0}' register events from channel [Name] {1} (FQN={2})",
					m_Name, channel.Name, channel.FQName));
			}

			return this;
		}

		public IOutboundService UnRegisterEvents(IClientChannel channel,
			Action<IEnvelope<IChainRecord>> handler)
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
				m_Log.Debug(String.Format(CultureInfo.InvariantCulture,
					"Unregister handler {0} from channel [Name] {1} (FQN={2})",
					handler.ToString(), channel.Name, channel.FQName));
			}

			// Only the handler is removed; the broker subscriptions made by AddChannel stay in
			// place until RemoveChannel is called.
			RemoveHandler(channel, handler);

			return this;
		}

		public IOutboundService AddChannel(IClientChannel channel)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}

			// This snapshot is taken before anything is added, so each check below tests the
			// channel's original strategies. A strategy is added only if none has both the same
			// name and the same type, so repeated AddChannel calls add nothing new. A same-named
			// strategy of another type does not block the addition.
			IStrategy[] strategies = channel.Strategy.ToArray();

			if (!strategies.Any(f => f.Name == "InteractionServer" && f is OpenMediaProtocolEventStrategy)) channel.Strategy.Add(new OpenMediaProtocolEventStrategy("InteractionServer"));
			if (!strategies.Any(f => f.Name == "ChatServer" && f is WebMediaProtocolEventStrategy)) channel.Strategy.Add(new WebMediaProtocolEventStrategy("ChatServer"));
			if (!strategies.Any(f => f.Name == "OnOpenChannelInteractionServer" && f is ChannelMultimediaServiceEventStrategy)) channel.Strategy.Add(new ChannelMultimediaServiceEventStrategy("OnOpenChannelInteractionServer", "", true, false));

			if (!strategies.Any(f => f.Name == "SendOpenMediaRequests" && f is ChannelMultimediaServiceRequestStrategy)) channel.Strategy.Add(new ChannelMultimediaServiceRequestStrategy("SendOpenMediaRequests"));

			IBrokerSubscriber<IEnvelope<IRequest>> channelSubscriberRequest =
				channel as IBrokerSubscriber<IEnvelope<IRequest>>;
			if (channelSubscriberRequest != null)
			{
				if (channelSubscriberRequest.EventSubscription != null)
				{
					// Subscribes this service to the channel's request events; RemoveChannel
					// unregisters it.
					channelSubscriberRequest.EventSubscription.Register(this);
				}
			}

			IBrokerSubscriber<IClientChannel> channelSubscriberState = channel as IBrokerSubscriber<IClientChannel>;
			if (channelSubscriberState != null)
			{
				if (channelSubscriberState.EventSubscription != null)
				{
					// ChannelEvent now receives the channel's state changes until RemoveChannel
					// unregisters it.
					channelSubscriberState.EventSubscription.Register(ChannelEvent);
				}
			}
			return this;
		}
		/// <summary>
		/// Acts only when the channel reaches ChannelState.Opened: it builds a fresh
		/// "OnOpenChannelInteractionServer" strategy and evaluates it with a null message and the
		/// channel. Other states are ignored.
		/// </summary>
		private void ChannelEvent(IClientChannel channel)
		{
			if (channel != null)
			{
				if (channel.State == ChannelState.Opened)
				{
					IStrategy strategy =
						new ChannelMultimediaServiceEventStrategy("OnOpenChannelInteractionServer");
					strategy.Evaluate<IMessage, IClientChannel>(null, channel);
				}
			}
		}

		public IOutboundService RemoveChannel(IClientChannel channel)
		{
			if (channel == null)
			{
				throw new ArgumentNullException("channel", "channel parameter is null");
			}

			IBrokerSubscriber<IEnvelope<IRequest>> channelSubscriberRequest =
				channel as IBrokerSubscriber<IEnvelope<IRequest>>;

			if (channelSubscriberRequest != null)
			{
				if (m_Log != null)
				{
					m_Log.Debug(String.Format(CultureInfo.InvariantCulture,
						"Service '{0}' unsusbcribing from channel [Name] {1} (FQN={2})",
						m_Name, channel.Name, channel.FQName));
				}

				if (channelSubscriberRequest.EventSubscription != null)
				{
					channelSubscriberRequest.EventSubscription.Unregister(this);
				}
			}


			// True when the channel has no request broker, or when its subscriber count has
			// dropped to 0 after this service unregistered. Only then are the handler manager and
			// the state subscription consulted.
			if (channelSubscriberRequest == null || channelSubscriberRequest.Count == 0)
			{
				m_channels = Resolve(typeof(HandlerManager), "channels")
					as HandlerManager;
				if (m_channels != null)
				{
					// The state handler is unregistered only when the handler manager allows the
					// channel to be removed; otherwise ChannelEvent stays subscribed.
					if (m_channels.CanRemoveChannel(channel))
					{
						m_channels.RemoveChannel(channel);

						IBrokerSubscriber<IClientChannel> channelSubscriberState =
							channel as IBrokerSubscriber<IClientChannel>;

						if (channelSubscriberState != null)
						{
							if (channelSubscriberState.EventSubscription != null)
							{
								channelSubscriberState.EventSubscription.Unregister(ChannelEvent);
							}
						}
					}
				}
			}
			else
			{
				if (m_Log != null)
				{
					// For example, a Count of 2 logs "has 2 callbacks registered", while a Count
					// of 1 drops the "s".
					m_Log.Debug(String.Format(CultureInfo.InvariantCulture,
						"Service '{0}' has {1} callback{2} registered. Channel [Name] {3} (FQN={4})",
						m_Name, channelSubscriberRequest.Count,
						channelSubscriberRequest.Count > 1 ? "s" : String.Empty,
						channel.Name, channel.FQName));
				}
			}
			return this;
		}


		public IInteraction GetParentInteraction(IOpenMediaInteraction interaction)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}

		public ICollection<IInteraction> GetLinkedInteractions(IOpenMediaInteraction interaction)
		{
			throw new NotImplementedException("The method or operation is not implemented.");
		}


   #region implements IStrategyManager
		/// <summary>
		/// A strategy with a non-null target is ignored without any error, yet this is still
		/// returned so calls can be chained.
		/// </summary>
		public IStrategyManager<IChainRecord> SetStrategy(IChainRecord targetObject, IStrategy strategy)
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


		public IStrategyManager<IChainRecord> RemoveAllStrategies()
		{
			// Iterates over the array returned by ListStrategies(null) rather than over
			// m_Strategies itself, so the removals cannot change the sequence being enumerated.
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
    #endregion implements IStrategyManager
	}
}
