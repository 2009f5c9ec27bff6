/*
 * Defines the abstract form of the message-server request named RequestUnsubscribeTypeKey, with
 * the fixed id 252. It carries a priority, a subscriber type and the five key fields. MessageType
 * is protected here, unlike in the event types. Both Create overloads build
 * RequestUnsubscribeTypeKeyData. The parameterless one is the supported path; the six-argument one
 * is marked Obsolete.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription
{
	[Serializable]
	public abstract class RequestUnsubscribeTypeKey : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestUnsubscribeTypeKey";

		public const int MessageId = 252;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// Every instance begins with the shared MessageServerProtocolFactory description.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		protected abstract MessageTypes MessageType { get; set; }

		public abstract MessagePriority Priority { get; set; }
		public abstract int SubscriberType { get; set; }
		public abstract int KeyFlags { get; set; }
		public abstract int KeyInteger { get; set; }
		public abstract int KeyLong { get; set; }
		public abstract string KeyString { get; set; }
		public abstract KeyValueCollection KeyKVList { get; set; }

		protected RequestUnsubscribeTypeKey(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		
		internal RequestUnsubscribeTypeKey()
		{
		}
		
		public static RequestUnsubscribeTypeKey Create()
		{
			return new RequestUnsubscribeTypeKeyData();
		}

		/// <summary>
		/// Obsolete, so calls compile with a warning. KeyKVList is not among its parameters and has
		/// to be set through its property.
		/// </summary>
		[Obsolete("use other create method")]
		public static RequestUnsubscribeTypeKey Create(MessagePriority priority, int subscriberType, int keyFlags, int keyInteger, int keyLong, string keyString)
		{
			return new RequestUnsubscribeTypeKeyData(priority, subscriberType, keyFlags, keyInteger, keyLong, keyString);
		}

		public string Name
		{
			get
			{
				return MessageName;
			}
		}
		
		public int Id => 252;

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
