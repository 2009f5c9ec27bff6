/*
 * Turns error events from a voice service into published interaction envelopes. Evaluate finds the
 * affected interaction from the message's ConnID and ThisDN. If there is no ConnID, it falls back
 * to the interaction whose FQName equals the request's SourceUid. It wraps a shallow copy of that
 * interaction in an envelope whose header carries an error payload, and publishes it when events
 * are allowed and the service has a subscription. For those error events the result is false.
 * Every other message, and a missing envelope, gives true. State and Reasons always report zero.
 */
using System;
using System.Globalization;

using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.ServiceModel;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Voice.Protocols.TServer.Events;

using Torravan.Enterprise.Model.Interaction;

using Torravan.Enterprise.Exceptions;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Services.Commons;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Framework.Attributes;

namespace Torravan.Enterprise.Services.Strategy
{
	[ SerializableAttribute() ]
	[ EnterpriseCategoryAttribute("Switch") ]
	[ EnterpriseCategoryAttribute("G3") ]
	[ EnterpriseStrategyAttribute("ErrorInteraction") ]
	public class ErrorInteractionServiceEventStrategy
		: IStrategy, IShallowCopy<IStrategy>, IDeepCopy<IStrategy>
	{
		/// <summary>
		/// Property keys read from the message through Helper.GetPropertyAsString.
		/// </summary>
		private const string kConnId = "ConnID";
		private const string kTransferConnID = "TransferConnID";
		private const string kPreviousConnID = "PreviousConnID";
		private const string kThisDN = "ThisDN";
		private	readonly string	m_name;
		private	string					m_description;
		private	bool					m_ExitOnError;
		private bool m_Spawn;
		private const string kThirdPartyDN = "ThirdPartyDN";

		[ NonSerializedAttribute() ] ILogger m_log =null;

		public ErrorInteractionServiceEventStrategy( string name, string description )
			: this(	name, description, true )
		{}

		StrategyType	m_type = StrategyType.Process;
		private bool m_Enabled = true;


		bool m_EventAllowed = true;

		/// <summary>
		/// The parameter shares the ExitOnError property's name but is simply stored in
		/// m_ExitOnError.
		/// </summary>
		public ErrorInteractionServiceEventStrategy( string name, string description, bool ExitOnError)
		{
			m_name			= name;
			m_description	= description;
			m_ExitOnError	= ExitOnError;
			m_log =  ELogger.esdkLog;
		}

		/// <summary>
		/// Used only by DeepCopy to copy the configuration into a new instance.
		/// </summary>
		private ErrorInteractionServiceEventStrategy( string name, string description, bool exitOnError, bool eventAllowed, StrategyType type, bool enabled, bool spawn )
		{
			m_name			= name;
			m_description	= description;
			m_ExitOnError = exitOnError;
			m_EventAllowed = eventAllowed;
			m_type = type;
			m_Enabled = enabled;
			m_Spawn = spawn;
		}

		public string	Name
		{
			get { return m_name; }
		}

		public string	Description
		{
			get { return m_description;	}
			set { m_description = value; }
		}

		/// <summary>
		/// What strategy will do when my sub-strategies throw exception.
		/// </summary>
		public bool ExitOnError
		{
			get
			{
				return m_ExitOnError;
			}
		}



		public bool Enabled
		{
			get
			{
				return m_Enabled;
			}
			set
			{
				m_Enabled = value;
			}
		}

		public bool EventAllowed
		{
			get
			{
				return m_EventAllowed;
			}
		}

		/// <summary>
		/// Represents the StrategyType of current STRATEGY, and is required by framework to instanciate right STRATEGY implementation AT RUNTIME.
		/// Value of this property CANNOT BE MODIFIED, and is read-only.
		/// </summary>
		public StrategyType TargetStrategy
		{
			get
			{
				return m_type;
			}
		}


		/// <summary>
		/// Get/Set the 'Spawn' status.
		/// </summary>
		public bool Spawn
		{
			get
			{
                return m_Spawn;
			}
			set
			{
                m_Spawn = value;
			}
		}

		public Torravan.Enterprise.Model.Strategy.StrategyStateType State
		{
			get { return 0; }
		}

		public Torravan.Enterprise.Model.Interaction.ReasonTypes Reasons
		{
			get { return 0; }
		}

		public bool Evaluate<D, T>(D data, T item )
		{
			bool	evaluationStatus = true;

			IHeader header = null;
			IInteraction interaction = null;

			IEnvelope<IRequest>	env = data as IEnvelope<IRequest>;

			IMessage msg = (env != null) ? env.Header.CurrentContext.msg : null;

			if (null == env)
			{
				if (m_log != null)
				{
					m_log.Error(string.Format(CultureInfo.InvariantCulture, "Voice strategy '{0}' Envelope is not defined !", Name));
				}
				// Nothing is processed, yet the result stays true because evaluationStatus starts
				// at true.
				return evaluationStatus;
			}

			var service = item as IVoiceService;

			if (service != null)
			{
				string connId = Helper.GetPropertyAsString(kConnId, msg);
				string strThisDN = Helper.GetPropertyAsString(kThisDN, msg);
				string logConnId = null;

				// The SourceUid condition is what makes the FQName lookup below possible when the
				// message has no ConnID.
				if ((connId != null) || (env.Body != null && env.Body.RequestId > 0 && env.Body.SourceUid != null))
				{
					var serviceProvider = service as IEnterpriseServiceProvider;

					if (serviceProvider != null)
					{
						IInteraction[]	intrList = null;
						IInteraction ourIntrn = null;

						if (msg != null)
						{
							if (m_log != null)
							{
								m_log.Debug(string.Format("Voice strategy '{0}' Processing msg [Name] {1} [EndPoint] {2}", Name, msg.Name, msg.Endpoint != null ? msg.Endpoint.ToString() : "?"));
							}

							switch ( msg.Id )
							{
								#region "Events"
								case EventError.MessageId:
								case EventHardwareError.MessageId:
									evaluationStatus = false;

									// One error-state payload with no reasons is shared by both
									// publish paths below.
									IPayLoadContext payload = new PayLoadContext(msg, ContextStateType.Error, ReasonTypes.None); 
									
									if (connId != null)
									{
										if (strThisDN != null)
										{
											// The log key is ConnID followed directly by ThisDN,
											// e.g. "00ab" and "7001" give "00ab7001"; if ThisDN is
											// missing, it stays null.
											logConnId = connId + strThisDN;
										}
									}
									else
									{
										// Получим полный список интеракций в этом сервисе
										intrList = ((IInteractionDomain)service).GetInteractions();
										// The first interaction whose FQName matches SourceUid
										// supplies the connection id; with no match, connId stays
										// null and the else branch publishes without an
										// interaction.
										foreach (IInteraction intitem in intrList)
										{
											if (intitem.FQName.Equals(env.Body.SourceUid))
											{
												connId = intitem.Id;
												logConnId = connId + strThisDN;
												break;
											}
										}
									}

									if (connId != null)
									{
										// Непосредственное получение интеракции
										intrList = ((IInteractionDomain)service).GetInteractions(connId);
										// Picks, among the interactions with this connection id,
										// the one for ThisDN; if none is found, interaction stays
										// null and the envelope is published without one.
										ourIntrn = Utils.GetTargetInteraction(intrList, strThisDN);
										header = StrategyHelper.getHeader(serviceProvider, logConnId, payload, ((IService)item).ServiceName, ((IService)item).FQName, env.Header.CorrelatorData);

										if (ourIntrn != null)
										{
											interaction = ourIntrn.ShallowCopy();
										}

										// Publishing also needs a non-null EventSubscription on
										// the service, so unsubscribed services see nothing.
										if (m_EventAllowed == true)
										{
											if ((service as IBrokerSubscriber<IEnvelope<IInteraction>>).EventSubscription != null)
											{
												IEnvelope<IInteraction> ev = new Envelope<IInteraction>(interaction, header);
												(service as IBrokerPublisher).Publish(ev);
											}
										}
									}
									else
									{
										if (m_EventAllowed == true)
										{
											if ((service as IBrokerSubscriber<IEnvelope<IInteraction>>).EventSubscription != null)
											{
												// Without a connection id there is no interaction
												// and no correlator data; a plain Header carries
												// only the error payload and the service names.
												IEnvelope<IInteraction> ev = new Envelope<IInteraction>(null, new Header(payload, ((IService)item).ServiceName, ((IService)item).FQName));
												(service as IBrokerPublisher).Publish(ev);
											}
										}
									}

									break;
								#endregion

								// Non-error messages are left alone and count as success.
								default:
									evaluationStatus = true;
									break;
							}
						}
					}
				}
			}

			return	evaluationStatus;
		}

		#region ICopyable Members
		/// <summary>
		/// MemberwiseClone shares the logger reference and every setting with the original.
		/// </summary>
		public IStrategy	ShallowCopy()
		{
			return	( MemberwiseClone() as IStrategy );
		}

		/// <summary>
		/// Rebuilds the strategy from its public configuration properties.
		/// </summary>
		public IStrategy	DeepCopy()
		{
            return (new ErrorInteractionServiceEventStrategy(Name, Description, ExitOnError, EventAllowed, TargetStrategy, Enabled, Spawn));
		}
		#endregion
	}
}
