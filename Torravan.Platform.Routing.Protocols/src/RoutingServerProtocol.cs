using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Logging;
using System.Diagnostics;
using Torravan.Platform.Routing.Protocol.RoutingServer.Internal;
using Torravan.Platform.Routing.Protocols.RoutingServer.Events;
using Torravan.Platform.Routing.Protocols.RoutingServer.Requests;
using Torravan.Platform.Routing.Protocols.RoutingServer;
using Torravan.Platform.Commons.Threading;


namespace Torravan.Platform.Routing.Protocols
{
	/// <summary>
	/// Client channel receiving notifications and sending requests
	/// </summary>
	[ProtocolDescription(
		"Routing",
		"RoutingServer")]
	public sealed class RoutingServerProtocol : ClientChannel, IRoutingServerProtocolHandshakeOptions
	{
		/// <summary>
		/// Client name
		/// </summary>
		private string clientName;

		/// <summary>
		/// Type of client
		/// </summary>
		private ClientType clientType;

		/// <summary>
		/// Client id received from the server
		/// </summary>
		private int? clientNumber = null;

		/// <summary>
		/// Public protocol description.
		/// </summary>
		public static readonly ProtocolDescription Description = new ProtocolDescription("Routing",
		  "RoutingServer");

		/// <summary>
		/// Default protocol factory to instantiate a protocol with an internal defintion.
		/// </summary>
		private static readonly RoutingServer.RoutingServerInternalProtocolFactory protocolFactory =
			new RoutingServer.RoutingServerInternalProtocolFactory();

		/// <summary>
		/// Messages binder to be used for managing messages to be sent and received.
		/// </summary>
		private Torravan.Platform.Routing.Protocol.RoutingServer.Internal.MessagesBinder messagesBinder;

		/// <summary>
		/// Creates a client channel connection to the specified endpoint using internal protocol definition and 
		/// integer protocol id reference builder
		/// </summary>
		/// <param name="endpoint"> The endpoint</param>
		public RoutingServerProtocol(Endpoint endpoint)
			: base(protocolFactory, endpoint, new IntReferenceBuilder())
		{
			// The binder shares the channel's reference builder so that outgoing and incoming
			// messages are matched with the same integer references.
			messagesBinder = new Torravan.Platform.Routing.Protocol.RoutingServer.Internal.MessagesBinder(this.ReferenceBuilder);
		}

		/// <summary>
		/// Name of the client. Should be unique name for every channel. For example, 
		/// you can create a name using the MachineName and Guid.
		/// </summary>
		public string ClientName
		{
			get
			{
				return this.clientName;
			}
			set
			{
				this.clientName = value;
			}
		}

		/// <summary>
		/// Type of the client
		/// </summary>
		public ClientType ClientType
		{
			get
			{
				return this.clientType;
			}
			set
			{
				this.clientType = value;
			}
		}

		/// <summary>
		/// The unique ID assigned to the client when it is registered with server.
		/// Null if registration did not happen.
		/// </summary>
		public int? ClientNumber
		{
			get
			{
				return this.clientNumber;
			}
		}

		/// <summary>
		/// Installs the registration handler for the just opened channel.
		/// </summary>
		protected override void OnOpened()
		{
			// The handler must be installed before the base OnOpened runs, because it is what
			// sends the registration request on the newly opened channel.
			this.RegistrationHandler = new RoutingServerRegistrationHandler(this);
			base.OnOpened();
		}

		/// <summary>
		/// Creates the registration message.
		/// </summary>
		/// <returns>Request for registration</returns>
		private IMessage CreateRegistrationMessage()
		{
			// create request message
			IMessage regMessage = null;

			{
				// The name and type are read when the handler is built in OnOpened, so changing
				// them afterwards has no effect until the channel is opened again.
				RequestRegisterClient requestRegister = RequestRegisterClient.Create(
				   this.clientName,
				   this.clientType);

				regMessage = requestRegister;
			}

			return regMessage;
		}

		/// <summary>
		/// Sends the specified message to the server
		/// </summary>
		/// <param name="message">The message.</param>
		protected override void DoSend(IMessage message)
		{
			// The binder may turn one message into several or none; a null list or null entries
			// are skipped, so nothing is sent for them.
			List<IMessage> toSend = this.messagesBinder.ToServer(message);
			if (toSend != null)
			{
				foreach (IMessage msg in toSend)
				{
					if (msg != null)
					{
						base.DoSend(msg);
					}
				}
			}

			// Endpoint and protocol id are set on the caller's message after it has been sent, so
			// the sent copies do not depend on them.
			if (message is IEndpointSupport)
			{
				((IEndpointSupport)message).Endpoint = Endpoint;
			}

			if (message is IUpdatableProtocolId)
			{
				((IUpdatableProtocolId)message).SetProtocolId(this.ProtocolId);
			}
		}

		/// <summary>
		/// Is called when a message is received.
		/// </summary>
		/// <param name="message">The message.</param>
		protected override void OnReceived(object message)
		{
			IMessage result = null;
			// The cast assumes every received object is an IMessage; anything else throws here.
			result = this.messagesBinder.FromServer((IMessage)message);

			if (result is IEndpointSupport)
			{
				((IEndpointSupport)result).Endpoint = Endpoint;
			}

			if (result is IUpdatableProtocolId)
			{
				((IUpdatableProtocolId)result).SetProtocolId(this.ProtocolId);
			}

			// The result passed on is the binder's output, which may differ from the raw message
			// that arrived.
			base.OnReceived(result);
		}

		/// <summary>
		/// Registration handler for the client channel.
		/// </summary>
		private class RoutingServerRegistrationHandler : ClientChannel.SimpleRegistrationHandler
		{
			/// <summary>
			/// Client channel to handle.
			/// </summary>
			private RoutingServerProtocol channel;

			/// <summary>
			/// Logger
			/// </summary>
			private ILogger log;

			/// <summary>
			/// Ctor with registration message.
			/// </summary>
			/// <param name="channel">channel</param>
			public RoutingServerRegistrationHandler(RoutingServerProtocol channel)
				: base(channel.CreateRegistrationMessage(), channel)
			{
				this.channel = channel;
				this.log = channel.Logger;
			}

			/// <summary>
			/// Response is accepted if it is an EventOpenOK event.
			/// </summary>
			/// <param name="response">response message.</param>
			/// <returns>true - OK, false - not.</returns>
			protected override bool IsResponseAccepted(IMessage response)
			{
				// Only EventOpenOK completes registration, and its ClientId is stored before
				// success is reported so ClientNumber is set by then.
				if (response is RoutingServer.Events.EventOpenOK)
				{
					RoutingServer.Events.EventOpenOK settings = (RoutingServer.Events.EventOpenOK)response;
					this.channel.clientNumber = settings.ClientId;

					if (this.log.IsDebugEnabled)
					{
						this.log.Debug("Channel " + this.channel.Endpoint +
							" is registered, client name = " + this.channel.ClientName);
					}

					return true;
				}
				else if (response is RoutingServer.Events.EventError)
				{
					RoutingServer.Events.EventError error = (RoutingServer.Events.EventError)response;
					// A server error ends registration with an exception instead of returning
					// false, so it is not treated as a retry case.
					throw new RegistrationException("Error registering. Code: " + error.ErrorCode);
				}
				else if (response != null)
				{
					if (this.log.IsWarnEnabled)
					{
						this.log.Warn("Unexpected message registering client: " + response);
					}
				}
				else
				{
					if (this.log.IsWarnEnabled)
					{
						this.log.Warn("There is no response on registration request.");
					}
				}

				// Unexpected messages and a missing response are only logged, and registration is
				// reported as not accepted.
				return false;
			}
		}
	}
}
