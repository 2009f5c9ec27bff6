/*
 * Defines the abstract form of the message-server message named EventDisconnected, with the fixed
 * id 103. Field storage belongs to EventDisconnectedData, which all three Create overloads build.
 * Unlike EventConnected, Priority, Origin, the attached data pair and UserData are public here.
 * The serialization constructor passes state to AbstractMessageBase. Endpoint, ProtocolId and
 * ProtocolDescription read the protected fields that derived classes may assign.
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
	public abstract class EventDisconnected : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventDisconnected";

		public const int MessageId = 103;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// Starts as the shared MessageServerProtocolFactory description for every instance.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		public abstract MessageTypes MessageType { get; set; }

		public abstract MessagePriority Priority { get; set; }
		public abstract int Origin { get; set; }
		public abstract long TimeGenerated { get; set; }
		public abstract int SubscriberType { get; set; }
		/// <summary>
		/// Held apart from AttachedData; the length is stored as given and not taken from the
		/// array.
		/// </summary>
		public abstract int AttachedDataLength { get; set; }
		public abstract byte[] AttachedData { get; set; }
		public abstract KeyValueCollection UserData { get; set; }
		protected abstract int MessageGuid1 { get; set; }
		protected abstract int MessageGuid2 { get; set; }
		protected abstract int MessageGuid3 { get; set; }
		protected abstract byte[] MessageGuid4 { get; set; }
		public abstract MessageKey MessageKey { get; set; }

		protected EventDisconnected(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		
		internal EventDisconnected()
		{
		}
		
		public static EventDisconnected Create()
		{
			return new EventDisconnectedData();
		}

		/// <summary>
		/// The full form takes attachedDataLength and attachedData as two separate arguments, and
		/// neither is derived from the other here.
		/// </summary>
		public static EventDisconnected Create(MessageTypes messageType, MessagePriority priority, int origin, long timeGenerated, int subscriberType, int attachedDataLength, byte[] attachedData, KeyValueCollection userData, MessageKey messageKey)
		{
			return new EventDisconnectedData(messageType, priority, origin, timeGenerated, subscriberType, attachedDataLength, attachedData, userData, messageKey);
		}

		/// <summary>
		/// The same as the overload above but without attachedDataLength, attachedData and
		/// userData, which are left for their setters.
		/// </summary>
		public static EventDisconnected Create(MessageTypes messageType, MessagePriority priority, int origin, long timeGenerated, int subscriberType, MessageKey messageKey)
		{
			return new EventDisconnectedData(messageType, priority, origin, timeGenerated, subscriberType, messageKey);
		}

		public string Name
		{
			get
			{
				return MessageName;
			}
		}
		
		public int Id => 103;

	    public abstract object this[string name] { get; set; }

		public abstract bool Contains(string name);

		public override string ToString()
		{
			// Both flags set to true, so default string conversion hides and truncates.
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
