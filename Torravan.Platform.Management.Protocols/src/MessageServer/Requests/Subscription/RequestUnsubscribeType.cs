/*
 * Declares the abstract request that carries a priority, a protected message type and the integer
 * subscriber type to drop. Create returns a RequestUnsubscribeTypeData that implements these
 * properties, the name-based indexer and the detailed ToString. Name and Id always give
 * RequestUnsubscribeType and 251.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription
{
	/// <summary>
	/// Request that cancels the client's subscription to one subscriber type.
	/// </summary>
	[Serializable]
	public abstract class RequestUnsubscribeType : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestUnsubscribeType";

		public const int MessageId = 251;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// The initializer runs in both constructors, so a deserialized request also holds the
		/// shared protocol description.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Protected, so callers cannot set the message type through this property.
		/// </summary>
		protected abstract MessageTypes MessageType { get; set; }
		public abstract MessagePriority Priority { get; set; }
		public abstract int SubscriberType { get; set; }

		protected RequestUnsubscribeType(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal RequestUnsubscribeType()
		{
		}

		public static RequestUnsubscribeType Create()
		{
			return new RequestUnsubscribeTypeData();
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
			// end_point and protId are unassigned here, so Endpoint gives null and ProtocolId
			// gives 0 unless a derived class sets them.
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
