/*
 * Defines the abstract form of the message-server message named EventError, with the fixed id 104.
 * Time is a DateTime with a separate protected Usec part. The key is held as five separate
 * protected fields (KeyFlags through KeyKVList) and not as a MessageKey. Both Create overloads
 * build EventErrorData; one takes the attached data and user data, the other leaves them unset.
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
	public abstract class EventError : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventError";

		public const int MessageId = 104;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// Every instance begins with the shared MessageServerProtocolFactory description.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		public abstract MessageTypes MessageType { get; set; }

		protected abstract MessagePriority Priority { get; set; }
		protected abstract int Origin { get; set; }
		public abstract DateTime Time { get; set; }
		/// <summary>
		/// Protected and not among any Create parameter, so only derived classes set the sub-second
		/// part.
		/// </summary>
		protected abstract int Usec { get; set; }
		public abstract int SubscriberType { get; set; }
		public abstract int AttachedDataLength { get; set; }
		public abstract byte[] AttachedData { get; set; }
		public abstract KeyValueCollection UserData { get; set; }
		protected abstract int MessageGuid1 { get; set; }
		protected abstract int MessageGuid2 { get; set; }
		protected abstract int MessageGuid3 { get; set; }
		protected abstract byte[] MessageGuid4 { get; set; }
		/// <summary>
		/// These key fields are protected, so callers of this type cannot read or set them
		/// directly.
		/// </summary>
		protected abstract int KeyFlags { get; set; }
		protected abstract int KeyInteger { get; set; }
		protected abstract int KeyLong { get; set; }
		protected abstract string KeyString { get; set; }
		protected abstract KeyValueCollection KeyKVList { get; set; }

		protected EventError(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		
		internal EventError()
		{
		}
		
		public static EventError Create()
		{
			return new EventErrorData();
		}

		/// <summary>
		/// The length and the array are passed separately and stored as given.
		/// </summary>
		public static EventError Create(MessageTypes messageType, DateTime time, int subscriberType, int attachedDataLength, byte[] attachedData, KeyValueCollection userData)
		{
			return new EventErrorData(messageType, time, subscriberType, attachedDataLength, attachedData, userData);
		}

		/// <summary>
		/// Sets just the type, time and subscriber type; attached data and user data stay unset.
		/// </summary>
		public static EventError Create(MessageTypes messageType, DateTime time, int subscriberType)
		{
			return new EventErrorData(messageType, time, subscriberType);
		}
		
		public string Name
		{
			get
			{
				return MessageName;
			}
		}
		
		public int Id => 104;

	    public abstract object this[string name] { get; set; }

		public abstract bool Contains(string name);

		public override string ToString()
		{
			// Uses the form that hides and truncates.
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
