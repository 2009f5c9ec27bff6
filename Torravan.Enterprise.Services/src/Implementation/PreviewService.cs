/*
 * Sends preview Accept and Decline requests for an interaction through the "preview" enterprise
 * protocol of its active channel, and runs incoming requests past the service's inbound
 * strategies. Accept and Decline each look up the protocol, pick the other party's name, build a
 * protocol request with empty parameter collections and send it back on the same channel. Handle
 * passes non-null requests to ProcessMsg, which walks the strategy collection under a private
 * lock. Hash code and ToString are derived from the service name and FQName.
 */
using System;
using System.Collections.Generic;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Interaction;
using Torravan.Enterprise.Agent;
using System.Globalization;
using Torravan.Enterprise.Exceptions.Protocol;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Enterprise.Services.Implementation
{
	/// <summary>
	/// Implement the PreviewService class (IPreviewService)
	/// </summary>
	public class PreviewService: CustomSubscriber
		<IEnvelope<IInteraction>>, IPreviewService
	{
		private string m_Name;
		private string m_Description;
		IVoiceService m_InteractionService;

		// Constructor
		///<exclude/>
		[InjectionConstructor]
		public PreviewService(IContainerBase provider)
			: this(provider, null)
		{
		}
		/// <summary>
		/// Strategy collection that ProcessMsg iterates; m_strategyLock below guards that
		/// iteration.
		/// </summary>
		ICollection<IStrategy> m_Strategies = new
			SafeICollection<IStrategy>();
		object m_strategyLock = new object();
		///<exclude/>
		public PreviewService(IContainerBase provider,
			IBrokerManager<IEnvelope<IInteraction>>
			eventBroker)
			: base(provider, eventBroker)
		{
		}

		public IPredicatable<IEnvelope<IRequest>> Filter
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Method for strategy-enabled service
		/// </summary>
		/// <param name="msg">Request to be handled</param>
		public void Handle(IEnvelope<IRequest> msg)
		{
			// A null request is dropped quietly rather than raising an exception.
			if (msg != null)
			{
				ProcessMsg(msg);
			}
		}

		/// <summary>
		/// Process Interaction request
		/// </summary>
		/// <param name="msg">Request</param>
		protected virtual void ProcessMsg(IEnvelope<IRequest> msg)
		{
			// The lock covers the whole walk, logging included, so a second concurrent caller
			// waits until every strategy has been visited.
			lock (m_strategyLock)
			{
				foreach (IStrategy strategy in m_Strategies)
				{
					// Only INBOUND strategies are considered; any other target type is passed
					// over.
					if (strategy.TargetStrategy == StrategyType.
						INBOUND)
					{
						try
						{
							bool handled = true;
							if (!handled)
							{
								if (strategy.ExitOnError)
								{
									break;
								}
							}
						}
						catch (ArgumentNullException e)
						{
							// Each level of Header.CurrentContext.msg is null-checked so that
							// writing the log cannot throw on a partly filled envelope, and "?" is
							// logged in place of the name. Only ArgumentNullException and
							// NullReferenceException are caught here; other exceptions leave the
							// loop, and the lock statement still releases the lock.
							if (m_Log != null)
							{
								m_Log.Error(String.Format(
									CultureInfo.InvariantCulture,
									"Error while processing " +
									"message [Msg] {0} " +
									"Strategy [Name] {1} " +
									"[Error] {2}",
									msg != null && msg.Header !=
										null &&
									msg.Header.
										CurrentContext != null
									&&
									msg.Header.
										CurrentContext.msg
									!= null
									? msg.Header.
										CurrentContext.msg.
										Name : "?",
									strategy.Name,
									e.Message));
							}
						}
						catch (NullReferenceException e)
						{
							if (m_Log != null)
							{
								m_Log.Error(String.Format(
									CultureInfo.InvariantCulture,
									"Error while processing " +
									"message [Msg] {0} " +
									"Strategy [Name] {1} " +
									"[Error] {2}",
									msg != null && msg.Header !=
										null &&
									msg.Header.
										CurrentContext != null
									&&
									msg.Header.
										CurrentContext.msg
									!= null
									? msg.Header.
										CurrentContext.msg.
										Name : "?",
									strategy.Name,
									e.Message));
							}
						}
					}
				}
			}
		}

		/// <summary>
		///  Service Name
		/// </summary>
		public override string ServiceName
		{
			get { return m_Name; }
		}

		/// <summary>
		///  Service Description
		/// </summary>
		public override string Description
		{
			get { return m_Description; }
			set { m_Description = value; }
		}

		/// <summary>
		///  Get the service hashcode, useful if we want to store a
		///  collection of services
		/// </summary>
		/// <returns> service hashcode</returns>
		public override int GetHashCode()
		{
			// The hash comes from the concatenated text of m_Name and FQName, so two services with
			// equal name and FQName hash alike; a null m_Name counts as empty in the
			// concatenation.
			return (m_Name + FQName).GetHashCode();
		}

		/// <summary>
		///  Get the FQName of the service
		/// </summary>
		public override string ToString()
		{
			return FQName.ToString();
		}

		public IVoiceService InteractionService
		{
			get { return m_InteractionService; }
		}

		private const string kThisDN = "ThisDN";
		private const string kConnID = "ConnID";
		private const string kUserData = "UserData";

		/// <summary>
		/// Accept a preview interaction
		/// </summary>
		/// <param name="interaction">preview interaction to be accepted</param>
		public void Accept(IInteraction interaction)
		{
			// A null interaction is ignored; anything else needs a non-null ActiveChannel.
			if (interaction != null)
			{
				IClientChannel clientChannel = interaction.ActiveChannel;
				// A null result for the "preview" key leads to the ProtocolException in the else
				// branch.
				IEnterpriseProtocol protocol = clientChannel.
					EnterpriseProtocols["preview"];
				if (protocol != null)
				{
					IParty[] partis = interaction.Parties;
					IParty me = interaction.Owner;
					// Stays empty when the interaction has no customer; otherwise the customer's
					// name is used as the other party.
					string otherdn = "";
					if (interaction.Customer != null)
					{
						otherdn = interaction.Customer.Name;
					}
					// The request comes from the protocol's "Accept" entry and is sent with empty
					// query, update and extension collections.
					IProtocolRequest request =
						protocol.GetProtocolRequest("Accept");
					KeyValueCollection queryParams =
						new KeyValueCollection();
					KeyValueCollection updateParams =
						new KeyValueCollection();
					KeyValueCollection extensions = new
						KeyValueCollection();

					if (m_Log != null)
					{
						m_Log.Debug("preview service accept parameters:" +
							" interaction: " + interaction +
							", otherdn:" + otherdn);
					}
					// With binds the interaction, the other party and the three collections, and
					// To sends the request on the channel the protocol came from.
					request.With(interaction, otherdn,
						queryParams,
						updateParams,
						extensions).To(clientChannel);

				}
				else
				{
					if (m_Log != null)
					{
						m_Log.Debug(
							"No preview protocol found for accepting preview");
					}
					// The message carries the interaction Id, or "?" when it has none.
					throw new ProtocolException(
						Torravan.Enterprise.Model.ComponentModel.
							ExceptionType.INVALID_INVOCATION,
						"No preview protocol found for accepting preview [" +
						((interaction.Id != null) ? interaction.Id.ToString()
						:
						"?") + "]");
				}
			}
		}

		/// <summary>
		/// Decline a preview interaction
		/// </summary>
		/// <param name="interaction">preview interaction to be declined</param>
		public void Decline(IInteraction interaction)
		{
			// Same rules as Accept: null is ignored and ActiveChannel must be present.
			if (interaction != null)
			{
				IClientChannel clientChannel = interaction.ActiveChannel;
				IEnterpriseProtocol protocol = clientChannel.
					EnterpriseProtocols["preview"];
				if (protocol != null)
				{
					IParty[] partis = interaction.Parties;
					IParty me = interaction.Owner;
					string otherdn = "";
					// Picks the first party whose name differs from the owner's; Owner must be
					// non-null. For example, parties "1001", "2002", "3003" with owner "1001" give
					// "2002"; if every party has the owner's name, otherdn stays empty.
					foreach (IParty p in partis)
					{
						if (p.Name != me.Name)
						{
							otherdn = p.Name;
							break;
						}
					}
					IProtocolRequest request =
						protocol.GetProtocolRequest("Decline");
					KeyValueCollection queryParams =
						new KeyValueCollection();
					KeyValueCollection updateParams =
						new KeyValueCollection();
					KeyValueCollection extensions = new
						KeyValueCollection();
					// Sends the "Decline" request the same way Accept sends its own, with empty
					// collections on the originating channel.
					request.With(interaction, otherdn,
						queryParams,
						updateParams,
						extensions).To(clientChannel);

				}
				else
				{
					if (m_Log != null)
					{
						m_Log.Debug(
							"No preview protocol found for declining preview");
					}
					// Same failure path as Accept, worded for declining.
					throw new ProtocolException(
						Torravan.Enterprise.Model.ComponentModel.
							ExceptionType.INVALID_INVOCATION,
						"No preview protocol found for declining preview [" +
						((interaction.Id != null) ? interaction.Id.ToString()
						:
						"?") + "]");
				}
			}
		}
	}
}
