/*
 * Defines the abstract form of the message-server message named EventConnected, with the fixed id
 * 102. Each field lives in EventConnectedData, which both Create overloads build. Because the
 * parameterless constructor is internal, outside code gets instances only through Create. The
 * serialization constructor passes state to AbstractMessageBase. Endpoint, ProtocolId and
 * ProtocolDescription read the protected fields end_point, protId and protocolDescr, which derived
 * classes may assign.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.MessageServer.Events
{
	[Serializable]
	public abstract class EventConnected : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventConnected";

		public const int MessageId = 102;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// Set from the static description in MessageServerProtocolFactory as each instance is
		/// built, so every instance starts with that same description object.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		public abstract MessageTypes MessageType { get; set; }

		protected abstract MessagePriority Priority { get; set; }
		protected abstract int Origin { get; set; }
		public abstract long TimeGenerated { get; set; }
		public abstract int SubscriberType { get; set; }
		protected abstract int AttachedDataLength { get; set; }
		protected abstract byte[] AttachedData { get; set; }
		protected abstract KeyValueCollection UserData { get; set; }
		protected abstract int MessageGuid1 { get; set; }
		protected abstract int MessageGuid2 { get; set; }
		protected abstract int MessageGuid3 { get; set; }
		protected abstract byte[] MessageGuid4 { get; set; }
		public abstract MessageKey MessageKey { get; set; }

		protected EventConnected(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		
		internal EventConnected()
		{
		}
		
		public static EventConnected Create()
		{
			return new EventConnectedData();
		}

		/// <summary>
		/// Only these four values are passed on; Priority, Origin, attached data, user data and the
		/// GUID parts are not set by this overload.
		/// </summary>
		public static EventConnected Create(MessageTypes messageType, long timeGenerated, int subscriberType, MessageKey messageKey)
		{
			return new EventConnectedData(messageType, timeGenerated, subscriberType, messageKey);
		}
		
		public string Name
		{
			get
			{
				return MessageName;
			}
		}
		
		public int Id => 102;

	    public abstract object this[string name] { get; set; }

		public abstract bool Contains(string name);

		public override string ToString()
		{
			// Plain string conversion uses the hiding, truncating form; call the two-flag overload
			// with false to get full output.
			return ToString(hide: true, truncate: true);
		}

		public abstract string ToString(bool hide, bool truncate);

		public virtual Endpoint Endpoint
		{
			get
			{
				return end_point;
			}
		}

		public ProtocolDescription ProtocolDescription
		{
			get
			{
				return protocolDescr;
			}
		}

		public int ProtocolId
		{
			get
			{
				return protId;
			}
		}
	}
}
