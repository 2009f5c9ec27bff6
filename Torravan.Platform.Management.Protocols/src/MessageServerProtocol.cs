/*
 * Client channel for the message-server protocol. Send checks outgoing RequestLogMessage instances
 * and fills in missing fields before they go out. OnReceived unpacks incoming EventSubscription
 * messages that carry an embedded log message into an EventLogMessage, built through
 * EventLogMessageFactory, and delivers that in their place. Opening the channel installs a
 * handshake step that sends a RequestConnect and accepts EventConnected. The client identity
 * (ClientId, ClientName, ClientType) lives on one MessageProtocolTransport that CreateConnection
 * attaches to each connection, while ClientHost stays on the channel as a fallback for log
 * messages.
 */
using System;
using Torravan.Platform.Commons;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Management.Protocols.MessageServer;
using Torravan.Platform.Management.Protocols.MessageServer.Internal;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Management.Protocols.MessageServer.Events;
using Torravan.Platform.Management.Protocols.MessageServer.Requests;
using Torravan.Platform.Commons.Logging;


namespace Torravan.Platform.Management.Protocols
{
	/// <summary>
	/// 	<para>The Torravan.Platform.Management.Protocols.MessageServerProtocol class
	/// represents client-side protocol channel for protocol 'MessageServer'.</para>
	/// </summary>
	[ProtocolDescription("Management", "MessageServer")]
	public sealed class MessageServerProtocol : ClientChannel, IMessageServerProtocolHandshakeOptions
	{
		/// <summary>
		/// Static, so every channel instance shares one factory.
		/// </summary>
		private static readonly MessageServerFactory factory = new MessageServerFactory();
		private string clientHost = null;
		
		public MessageServerProtocol() : this(null)
		{
		}

		/// <summary>
		/// One transport per channel, attached to every connection this channel creates, so
		/// identity set through the properties below reaches the connection.
		/// </summary>
		MessageProtocolTransport messageTransport = new MessageProtocolTransport();

		public MessageServerProtocol(Endpoint endpoint) :
				base(factory,
				endpoint,
				new IntReferenceBuilder())
		{
			base.ConnectionContext.SetAttribute("protocol-server-type", "MessageServer");
		}

		public static ProtocolDescription GetProtocolDescription()
		{
			return MessageServerProtocolFactory.protocolDescription;
		}

		/// <summary>
		/// Only RequestLogMessage is changed. It needs a ClientId on the channel and EntryText and
		/// EntryId properties, otherwise ProtocolException is thrown before anything is sent. Other
		/// messages go to the base unchanged.
		/// </summary>
		public override void Send(IMessage message)
		{
			if (message is RequestLogMessage)
			{
				var logMessage = (RequestLogMessage) message;

				if (!ClientId.HasValue)
					throw new ProtocolException("ClientId must be specified for MessageServerProtocol");

				var dataHolder = logMessage as IDataSupport;
				if (dataHolder == null)
					throw new ProtocolException("RequestLogMessage does not implement IDataSupport interface");
				if (!dataHolder.Properties.Contains("EntryText"))
					throw new ProtocolException("EntryText property must be specified in RequestLogMessage");
				if (!dataHolder.Properties.Contains("EntryId"))
					throw new ProtocolException("EntryId property must be specified in RequestLogMessage");

				// A host set on the message takes precedence; the channel's ClientHost is used
				// only when the message has none.
				if (logMessage.ClientHost == null)
				{
					if (ClientHost != null)
						logMessage.ClientHost = ClientHost;
					else
						throw new ProtocolException("ClientHost property must be specified either in RequestLogMessage or in MessageServerProtocol");
				}

				// Tests whether Time was set at all, not its value: an unset time gets the current
				// UTC time, and a set time is converted to UTC.
				if (!dataHolder.Properties.Contains("Time"))
					logMessage.Time = DateTime.UtcNow;				
				else
					logMessage.Time = logMessage.Time.ToUniversalTime();
				
				dataHolder.Properties["MessageKey"] = new MessageKeyData(
					3,
					(int) ClientId,
					logMessage.EntryId, 
					null);

				// Entry ids of 10000 and above also carry the channel's ClientType as EntryOrigin;
				// an id of 9999 does not.
				if (logMessage.EntryId >= 10000)
					dataHolder.Properties["EntryOrigin"] = ClientType;
			}

			base.Send(message);
		}

		/// <summary>
		/// Only an EventSubscription whose MessageType is RequestLogMessage and whose AttachedData
		/// is non-empty is parsed, with a new parser each time. If parsing fails, the error goes
		/// through FireError, a non-platform exception is wrapped with the data size, and the
		/// original subscription event is delivered instead.
		/// </summary>
		protected override void OnReceived(Object message)
		{
			IMessage msg = null;

			if (message is EventSubscription)
			{
				var eventSubscription = (EventSubscription) message;
				if (eventSubscription.MessageType == MessageTypes.RequestLogMessage)
				{
					var bytes = eventSubscription.AttachedData;
					if (bytes != null && bytes.Length > 0)
					{
						var parser = new MessageProtocolInnerMessageParser(new EventLogMessageFactory(), Configuration);
						parser.EnableLogging(Logger.CreateChildLogger("MessageProtocolInnerMessageParser"));
						Logger.Debug("Trying to parse internal message");
						try
						{
							msg = parser.Parse(bytes);
							setupOuterFields((IMessage) message, msg);
							Logger.DebugFormat("Internal message was successfully extracted:\n{0}", msg);
						}
						catch(PlatformException ex)
						{
							Logger.Warn("Exception on inner LogMessage unpack", ex);
							FireError(ex);
						}
						catch(Exception ex)
						{
							Logger.Warn("Unexpected exception on inner LogMessage unpack", ex);
							FireError(new PlatformException(string.Format("EventSubscription.AttachedData can not be parsed. (Data size = {0} bytes)", bytes.Length), ex));
						}
					}
				}
			}

			if (msg != null)
				base.OnReceived(msg);
			else
				base.OnReceived(message);
		}

		/// <summary>
		/// The inner message takes the channel's protocol id and endpoint, plus the four
		/// MessageGuid properties of the outer message.
		/// </summary>
		private void setupOuterFields(IMessage msgOuter, IMessage msgInner)
		{
			if (msgInner is IUpdatableProtocolId)
				((IUpdatableProtocolId)msgInner).SetProtocolId(ProtocolId);
			if (msgInner is IEndpointSupport)
				((IEndpointSupport)msgInner).Endpoint = Endpoint;
			if ((msgOuter is IDataSupport) && (msgInner is IDataSupport))
			{
				var src = (IDataSupport) msgOuter;
				var dst = (IDataSupport) msgInner;

				copyAttribute(src, dst, "MessageGuid1");
				copyAttribute(src, dst, "MessageGuid2");
				copyAttribute(src, dst, "MessageGuid3");
				copyAttribute(src, dst, "MessageGuid4");
			}
		}

		/// <summary>
		/// Copies only a non-null value, and only into a message whose attribute info declares that
		/// name, so an unknown attribute is skipped.
		/// </summary>
		private void copyAttribute(IDataSupport msgFrom, IDataSupport msgTo, String attrName)
		{
			var val = msgFrom.Properties[attrName];
			if (val != null && msgTo.AttrsInfo.Contains(attrName))
				msgTo.Properties[attrName] = val;
		}

		public int CreateReference()
		{
			return (int) ReferenceBuilder.CreateReference();
		}

		protected override Torravan.Platform.Commons.Connection.IConnection CreateConnection(Endpoint endpoint, TimeSpan timeout)
		{
			IConnection connection = base.CreateConnection(endpoint, timeout);
			connection.MessageTransport = messageTransport;
			return connection;
		}

		/// <summary>
		/// Each open installs a fresh handshake step before the base opening logic runs.
		/// </summary>
		protected override void OnOpened()
		{
			base.SetRegistrationStep(new MessageServerProtocolHandshakeStep());
			base.OnOpened();
		}

		private class MessageServerProtocolHandshakeStep : ProtocolHandshakeStepBase
		{
			private MessageServerProtocol _channel;

			public override IProtocolHandshakeStep Initialize(ClientChannel channel)
			{
				_channel = channel as MessageServerProtocol;
				return base.Initialize(channel);
			}

			protected override IMessage GetRegistarationMessage()
			{
				if (_channel == null)
					return null;
				return _channel.CreateRegistrationMessage();
			}

			/// <summary>
			/// EventConnected returns no further step, and EventError throws RegistrationException;
			/// a null or any other response is left to the base step.
			/// </summary>
			public override IProtocolHandshakeStep HandleResponse(IMessage response)
			{
				if (_channel == null)
					throw new RegistrationException("Error registering. Client channel is not assigned.");

				if (response != null)
				{
					if (response is EventConnected)
						return null;

					if (response is EventError)
					{
						throw new RegistrationException("Error registering. Code: ");
					}
				}

				return base.HandleResponse(response);
			}
		}

		/// <summary>
		/// Built from the channel's Endpoint, so Endpoint must be set before the handshake asks for
		/// this message.
		/// </summary>
		internal IMessage CreateRegistrationMessage()
		{
			var messageType = 5;
			var addrPort = Endpoint.Port;
			var msgKey = MessageKey.Create(messageType, addrPort, 0, Endpoint.Host);

			return RequestConnect.Create(msgKey);
		}

		public int? ClientId
		{
			get { return messageTransport.ClientId; }
			set { messageTransport.ClientId = value; }
		}

		public string ClientName
		{
			get { return messageTransport.ClientName; }
			set { messageTransport.ClientName = value; }
		}

		public int ClientType
		{
			get { return messageTransport.ClientType; }
			set { messageTransport.ClientType = value; }
		}


		/// <summary>
		/// Held on the channel rather than on the transport; within this class only Send reads it.
		/// </summary>
		public string ClientHost
		{
			get { return clientHost; }
			set { clientHost = value; }
		}
	}

	/// <summary>
	/// Maps every id and name to a fresh EventLogMessage, so the inner parser in OnReceived always
	/// produces that type. The protocol description is the shared one from
	/// MessageServerProtocolFactory.
	/// </summary>
	internal class EventLogMessageFactory : IMessageFactory, IProtocolDescriptionSupport
	{
		private Object data;

		#region IMessageFactory Members

		public String ProtocolVersion
		{
			get { return new MessageServerProtocolFactory().ProtocolVersion; }
		}

		public string GetMessageName(int id)
		{
			return "EventLogMessage";
		}

		public IMessage CreateMessage(int id)
		{
			return EventLogMessage.Create();
		}

		public IMessage CreateMessage(int id, string name)
		{
			return EventLogMessage.Create();
		}

		public Object ProtocolData
		{
			get { return data; }
			set { data = value; }
		}

		#endregion

		#region Internal properties and methods

		public ProtocolDescription ProtocolDescription
		{
			get { return MessageServerProtocolFactory.protocolDescription; }
		}

		#endregion
	}
}
