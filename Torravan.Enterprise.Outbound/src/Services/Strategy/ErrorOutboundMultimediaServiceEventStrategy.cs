using System;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Core.Device;
using Torravan.Enterprise.Framework.Attributes;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.OpenMedia.Protocols;
using System.Linq;

namespace Torravan.Enterprise.Services.Strategy
{
    /// <summary>
    /// Strategie regrouping the events received from UODC - ERROR event strategy - passes the events to Outbound Service.
    /// See Strategy definition to listen "EventErrorReceived".
    /// </summary>
	[Serializable]
	[EnterpriseStrategy("OutboundManagement")]
    [EnterpriseCategory("InteractionServer")]
	public class ErrorOutboundMultimediaServiceEventStrategy : IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
	{

		private readonly string m_name;
		private string m_description;
		private StrategyType m_type = StrategyType.Request;
		private bool m_ExitOnError = false;
		private bool m_Enabled = true;
		private bool m_Spawn = false;
		
		private bool m_EventAllowed = true;
		private bool possibleAllowed = false;

        /// <summary>
        /// The logger is not serialized, so after deserialization it is null; every log call is
        /// guarded for that reason.
        /// </summary>
        [NonSerialized]
        private Torravan.Platform.Commons.Logging.ILogger m_log = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name"></param>
		/// <param name="description"></param>
		public ErrorOutboundMultimediaServiceEventStrategy(string name, string description)
		{
			m_name = name;
			m_description = description;
            m_log = ELogger.esdkLog;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name"></param>
		/// <param name="description"></param>
		/// <param name="ExitOnError"></param>
		public ErrorOutboundMultimediaServiceEventStrategy(string name, string description, bool ExitOnError)
		{
			m_name = name;
			m_description = description;
			m_ExitOnError = ExitOnError;
            m_log = ELogger.esdkLog;
		}
		
		/// <summary>
		/// Used only by DeepCopy. It does not assign m_log, so a deep copy does not log.
		/// </summary>
		private ErrorOutboundMultimediaServiceEventStrategy(string name, string description, bool exitOnError, bool eventAllowed,  StrategyType type, bool enabled, bool spawn)
		{
			m_name = name;
			m_description = description;
			m_ExitOnError = exitOnError;
			m_EventAllowed = eventAllowed;
			m_type = type;
			m_Enabled = enabled;
			m_Spawn = spawn;
		}


		/// <summary>
		/// Gets the name of the current strategy.
		/// </summary>
		/// <value>The name of the strategy.</value>
		public string Name
		{
			get { return m_name; }
		}

		/// <summary>
		/// Gets the description of the current strategy.
		/// </summary>
		/// <value>The description of the strategy.</value>
		public string Description
		{
			get { return m_description; }
			set { m_description = value; }
		}

		/// <summary>
		/// Gets a value indicating whether [exit on error].
		/// </summary>
		/// <value><c>true</c> if [exit on error]; otherwise, <c>false</c>.</value>
		public bool ExitOnError
		{
			get { return m_ExitOnError; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="IStrategy"/> is enabled.
		/// </summary>
		/// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
		public bool Enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}
		/// <summary>
		/// Gets a value indicating whether [event allowed].
		/// </summary>
		/// <value><c>true</c> if [event allowed]; otherwise, <c>false</c>.</value>
		public bool EventAllowed
		{
			get { return m_EventAllowed; }
		}
		/// <summary>
		/// Gets the type of the m_ strategy.
		/// </summary>
		/// <value>The type of the m_ strategy.</value>
		public StrategyType TargetStrategy
		{
			get { return m_type; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ErrorOutboundMultimediaServiceEventStrategy"/> is spawn.
		/// </summary>
		/// <value><c>true</c> if spawn; otherwise, <c>false</c>.</value>
		public bool Spawn
		{
			get { return m_Spawn; }
			set { m_Spawn = value;}
		}

		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <value>The state.</value>
		public StrategyStateType State
		{
			get 
			{
				return StrategyStateType.None;
			}
		}

		/// <summary>
		/// Gets the reasons.
		/// </summary>
		/// <value>The reasons.</value>
		public ReasonTypes Reasons
		{
			get 
			{
				return ReasonTypes.None;
			}
		}

		/// <summary>
		/// Evaluates the specified strategic data.
		/// </summary>
		/// <typeparam name="D"></typeparam>
		/// <typeparam name="T"></typeparam>
		/// <param name="data">The data.</param>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool Evaluate<D, T>(D data, T item)
		{
			
			// b is the value returned to the caller. It stays true on every early exit. It turns
			// false in only two cases: when the record handle is missing, and after a GSW_ERROR
			// event has been handled.
			bool b = true;
			IHeader header = null;

			// Both flags are reset on every evaluation, so EventAllowed reflects only the most
			// recent event and never an earlier one.
			m_EventAllowed = false;
			possibleAllowed = false;
			
			IEnvelope<IRequest> env = data as IEnvelope<IRequest>;
			// When the context holds no message, none of the processing below runs and the method
			// returns true.
			IMessage msg = env.Header.CurrentContext.msg;
			IMessage rawRequest = env.Header.CurrentContext.RawRequest;
			

			IOutboundService s = item as IOutboundService;
			if (s == null)
			{
				if (m_log != null)
					m_log.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Strategy '{0}' IOutboundService is null", Name));
				return b;
			}
			
			IEnterpriseServiceProvider sp = null;
			
			sp = s as IEnterpriseServiceProvider;
			
			if (sp == null)
			{
				if (m_log != null)
					m_log.Error(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Strategy '{0}' IEnterpriseServiceProvider is null", Name));
				return b;
			}

			IClientChannel[] clientChannels = null;
			IClientChannel clientChannel = null;
			IDevice[] searchedDevices = null;
			
			IDeviceService deviceService = sp.Resolve<IDeviceService>("deviceService");
			IChannelService channelService = sp.Resolve<IChannelService>("channelService");
			
			if (msg != null)
			{
				
				if (m_log != null)
					m_log.Debug(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}", Name, msg.Name, (msg.Endpoint != null) ? msg.Endpoint.ToString() : "?"));

				/* Search the concerned channel */
				if ((channelService != null) && (deviceService != null))
				{
					// A channel matches when its endpoint equals the message endpoint URI. No
					// match means the event came from a connection this strategy does not serve.
					clientChannels = channelService.ListChannels<InteractionServerProtocol>().Where(c => c.Name != null && c.Endpoint != null && msg.Endpoint != null && c.Endpoint.Equals(msg.Endpoint.Uri)).ToArray();
					if (clientChannels.Count() == 0)
					{
						if (m_log != null)
							m_log.Warn(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Strategy '{0}' not used", Name));
						return b;
					}
					else
					{
						try
						{
							/*
							 * Here, the strategy uses the first connection channel to the UODC to
							 * control the sending of an event.
							 */
							clientChannel = clientChannels[0];

							/*
							 * Find the linked devices, and search the first available channel.
							 * IMPORTANT: the search of the channel and the adaptation is only 
							 * based on the ProxyClientId: the connection name is not used.
							 */

							searchedDevices =  deviceService.ListDevices().Where(d => (d is Torravan.Enterprise.Core.Device.Device) && (msg["ProxyClientId"] != null) && (d is IContextable) && ((d as IContextable).ClientId == (int)msg["ProxyClientId"])).ToArray();
							// A device matched by ProxyClientId takes precedence over everything
							// else. Without one, the loop picks the channel whose ClientId equals
							// the raw request's ProxyClientId, using -1 when that is absent. If
							// nothing matches, the first endpoint match from above is kept.
							foreach (IClientChannel c in clientChannels)
							{
								if (searchedDevices.Count() > 0)
								{
									IDevice searchedDevice = searchedDevices.First();
									clientChannel = channelService.GetChannel(searchedDevice);
									if (clientChannel != null)
									{
										break;
									}
								}
								else
									if (c is IContextable && ((c as IContextable).ClientId == ((rawRequest != null) && (rawRequest["ProxyClientId"] != null) ? (int)rawRequest["ProxyClientId"] : -1)))
									{
										clientChannel = c as IContextable as IClientChannel;
										break;
									}
							}
						}
						catch (ArgumentNullException exc)
						{
							if (m_log != null)
								m_log.Info(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Strategy '{0}' Cannot retrieve channel from Event {1} [Exception] {2}", Name, msg.Name, exc.Message));
							
						}
					}

				}
				
				IOutboundPreviewInteraction wInteraction = null;
				IOutboundPreviewInteraction interaction = null;
				IPayLoadContext context = null;

				int connIDValue = -1;
				string placeValue = null;
				int tenantValue = -1;
				IDevice[] devices = null;
				int wErrorNumber = 0;
				string wErrorDesc = null;

				switch (msg.Id) {
                  
					case 126:
					{
						if (rawRequest == null) 
						{
							return b;
						}

						connIDValue = -1;
						// A value of -1 means the message carries no ProxyClientId; when present,
						// the entry is expected to hold an int.
						connIDValue = (msg["ProxyClientId"] != null) ? (int)msg["ProxyClientId"] : -1;

						if (connIDValue == -1)
						{
							return b;
						}

						// Place and tenant are looked up by connection id on the concrete
						// DeviceService, so the resolved service must be that type.
						placeValue = ((DeviceService)deviceService).GetPlace(connIDValue);
						tenantValue = ((DeviceService)deviceService).GetTenant(connIDValue);

						devices = deviceService.GetDevices(placeValue, tenantValue.ToString());
						break;
					}
					case 186:
					{
							
						connIDValue = (msg["ProxyClientId"] != null) ? (int)msg["ProxyClientId"] : -1;
						if (connIDValue == -1)
						{
							return b;
						}
						placeValue = ((DeviceService)deviceService).GetPlace(connIDValue);
						tenantValue = ((DeviceService)deviceService).GetTenant(connIDValue);
						devices = deviceService.GetDevices(placeValue, tenantValue.ToString());


						KeyValueCollection evtContent = (KeyValueCollection)msg["PsEventContent"];
						if (evtContent == null)
						{	
							return b;
						}
						// Only events whose content includes GSW_ERROR go on to publishing; all
						// others return true untouched.
						if (evtContent["GSW_ERROR"] != null)
						{
							int wRecordHandle = -1;  
							if (evtContent["GSW_RECORD_HANDLE"] != null)
								wRecordHandle = (int)evtContent["GSW_RECORD_HANDLE"];
							else
							{
								if (m_log != null)	// debug
									m_log.Debug(string.Format(System.Globalization.CultureInfo.InvariantCulture, "OM Strategy '{0}' ignores message: Record Handle is null in [Name] {1}", Name, msg.Name));
								// Returning false without setting EventAllowed means this event is
								// neither marked allowed nor published.
								b = false;
								return b;
							}

							wErrorNumber = (int)((KeyValueCollection)evtContent)["GSW_ERROR_NUMBER"];
							wErrorDesc= (string) evtContent["GSW_ERROR"];
							string wCallingList = null;
							
							if (evtContent["GSW_CALLING_LIST"] != null)
							{
								wCallingList = (string) evtContent["GSW_CALLING_LIST"];
							}

							string wCampaign = (string) evtContent["GSW_CAMPAIGN_NAME"];
							int wDialer = (int)evtContent["GSW_APPLICATION_ID"];
							string wAgentReqType = (string) evtContent["GSW_AGENT_REQ_TYPE"];

							// Record handle processing
							if (wAgentReqType != null && wAgentReqType.CompareTo("RecordProcessed") == 0)
							{
								if (wRecordHandle != -1)
								{
									// The chain is found only by GSW_RECORD_HANDLE. If no chain
									// matches, nothing is removed, yet the event is still allowed
									// and published.
									IChainRecord chain = ((Torravan.Enterprise.Services.OutboundService)s).GetChainRecordByRecordID(wRecordHandle);
									if (chain != null)
									{
										((Torravan.Enterprise.Services.OutboundService)s).RemoveChain(chain);
									}
								}
							}
						
							// The context marks the event as terminating with reason Acquired.
							context = new PayLoadContext(msg, rawRequest, ContextStateType.Terminate, ReasonTypes.Acquired);
							possibleAllowed = true;
							m_EventAllowed = true;
							b = false;
							break;
						}
						else
							return b;
					}
					default:
						return b;

				}
				
				if (interaction != null)
				{
					var subscriber = interaction as ISubscribeable<IEnvelope<IRequest>>;
					if (subscriber != null)
					{
						subscriber.Handle(env);
					}
					header = new Header(context, (item as IService).ServiceName, (item as IService).FQName, env.Header.CorrelatorData);
					
					wInteraction = interaction.ShallowCopy() as IOutboundPreviewInteraction;
				}
				else
				{
					header = new Header(new PayLoadContext(msg, rawRequest, ContextStateType.Error, ReasonTypes.None), (item as IService).ServiceName, (item as IService).FQName, env.Header.CorrelatorData) { State = wErrorNumber, Message = wErrorDesc };
				}
				
				
				// Only the GSW_ERROR branch sets m_EventAllowed, so every other path has already
				// returned before this point.
				if (m_EventAllowed)
				{
					// Publishing is skipped when the service has no subscribers.
					if (s.EventSubscription != null)
					{
						// The notice carries the original request and a null chain record, since
						// any matching chain has already been removed above.
						IEnvelope<IChainRecord> newqueued = new Torravan.Enterprise.Core.Envelope.Envelope<IChainRecord>(((Torravan.Enterprise.Core.Envelope.Envelope<IRequest>)env).request, (IChainRecord)null, header);
						s.Publish<IEnvelope<IChainRecord>>(newqueued);
					}
				}
			}
			return b;
		}


		/// <summary>
		/// Shallows the copy.
		/// </summary>
		/// <returns></returns>
		public IStrategy ShallowCopy()
		{
			// MemberwiseClone copies the current flag values and shares the logger reference.
			return this.MemberwiseClone() as IStrategy;
		}

		/// <summary>
		/// Deeps the copy.
		/// </summary>
		/// <returns></returns>
		public IStrategy DeepCopy()
		{
			// The copy takes the current EventAllowed value but not possibleAllowed, and it has no
			// logger.
			return new ErrorOutboundMultimediaServiceEventStrategy(m_name, m_description, m_ExitOnError, m_EventAllowed, m_type, m_Enabled, m_Spawn);
		}
	}
}
