/*
 * Declares the abstract request that pairs a subscriber type with a key. The key is described by
 * integer flags plus integer, string and key-value list parts, alongside a priority and a
 * protected message type. Create returns a RequestSubscribeTypeKeyData that implements these
 * members, the indexer and the detailed ToString. Name and Id are always RequestSubscribeTypeKey
 * and 203.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription
{
	/// <summary>
	/// Request that subscribes the client to the messages of one subscriber type with the given key.
	/// </summary>
	[Serializable]
	public abstract class RequestSubscribeTypeKey : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestSubscribeTypeKey";

		public const int MessageId = 203;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// The initializer runs in both constructors, so deserialized requests share the message
		/// server protocol description.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Protected, so callers cannot set the message type through this property.
		/// </summary>
		protected abstract MessageTypes MessageType { get; set; }
		public abstract MessagePriority Priority { get; set; }
		public abstract int SubscriberType { get; set; }
		public abstract int KeyFlags { get; set; }
		public abstract int KeyInteger { get; set; }
		public abstract int KeyLong { get; set; }
		public abstract string KeyString { get; set; }
		/// <summary>
		/// Uses KeyValueCollection, which is why this file imports the collections namespace.
		/// </summary>
		public abstract KeyValueCollection KeyKVList { get; set; }

		protected RequestSubscribeTypeKey(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal RequestSubscribeTypeKey()
		{
		}

		public static RequestSubscribeTypeKey Create()
		{
			return new RequestSubscribeTypeKeyData();
		}

		public string Name
		{
			get { return MessageName; }
		}

		public int Id => MessageId;

		public abstract object this[string name] { get; set; }

		public abstract bool Contains(string name);

		public override string ToString()
		{
			// The plain text form hides and truncates values.
			return ToString(hide: true, truncate: true);
		}

		public abstract string ToString(bool hide, bool truncate);

		public virtual Endpoint Endpoint
		{
			// Null and 0 for Endpoint and ProtocolId unless a derived class assigns the fields.
			get { return end_point; }
		}

		public ProtocolDescription ProtocolDescription
		{
			get { return protocolDescr; }
		}

		public int ProtocolId
		{
			get { return protId; }
		}
	}
}
