/*
 * Defines the abstract form of the message-server message named EventSubscription, with MessageId
 * and Id both -1. It is the widest of these event types. It has time in both forms (DateTime with
 * usec, and the long TimeGenerated), log parameters, the GUID parts and the five separate key
 * fields, and every one of them is public. The full Create passes nineteen values to
 * EventSubscriptionData, and the parameterless one builds an empty instance.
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
	public abstract class EventSubscription : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventSubscription";

		public const int MessageId = -1;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// Every instance begins with the shared MessageServerProtocolFactory description.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		public abstract MessageTypes MessageType { get; set; }

		public abstract MessagePriority Priority { get; set; }
		public abstract int Origin { get; set; }
		public abstract DateTime Time { get; set; }
		public abstract int Usec { get; set; }
		public abstract int SubscriberType { get; set; }
		public abstract int AttachedDataLength { get; set; }
		public abstract byte[] AttachedData { get; set; }
		public abstract KeyValueCollection UserData { get; set; }
		/// <summary>
		/// Held in addition to Time and Usec; the two are separate properties and neither is
		/// computed from the other here.
		/// </summary>
		public abstract long TimeGenerated { get; set; }
		public abstract KeyValueCollection LogParameters { get; set; }
		public abstract int MessageGuid1 { get; set; }
		public abstract int MessageGuid2 { get; set; }
		public abstract int MessageGuid3 { get; set; }
		public abstract byte[] MessageGuid4 { get; set; }
		public abstract int KeyFlags { get; set; }
		public abstract int KeyInteger { get; set; }
		public abstract int KeyLong { get; set; }
		public abstract string KeyString { get; set; }
		public abstract KeyValueCollection KeyKVList { get; set; }

		protected EventSubscription(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		
		internal EventSubscription()
		{
		}
		
		public static EventSubscription Create()
		{
			return new EventSubscriptionData();
		}

		/// <summary>
		/// The arguments are passed in declared order; messageGuid2 to messageGuid4 are among them,
		/// while MessageGuid1 is left to its setter.
		/// </summary>
		public static EventSubscription Create(MessageTypes messageType, MessagePriority priority, int origin, DateTime time, int usec, int subscriberType, int attachedDataLength, byte[] attachedData, KeyValueCollection userData, long timeGenerated, KeyValueCollection logParameters, int messageGuid2, int messageGuid3, byte[] messageGuid4, int keyFlags, int keyInteger, int keyLong, string keyString, KeyValueCollection keyKVList)
		{
			return new EventSubscriptionData(messageType, priority, origin, time, usec, subscriberType, attachedDataLength, attachedData, userData, timeGenerated, logParameters, messageGuid2, messageGuid3, messageGuid4, keyFlags, keyInteger, keyLong, keyString, keyKVList);
		}
		
		public string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		/// Matches the MessageId constant of -1.
		/// </summary>
		public int Id => -1;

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
