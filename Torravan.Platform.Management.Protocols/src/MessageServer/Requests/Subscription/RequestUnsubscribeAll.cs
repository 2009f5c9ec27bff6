/*
 * Declares the abstract request that carries only a public priority and a protected message type.
 * Create returns a RequestUnsubscribeAllData that implements them together with the indexer,
 * Contains and the detailed ToString. Name and Id are fixed to RequestUnsubscribeAll and 250.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.MessageServer.Requests.Subscription
{
	/// <summary>
	/// Request that cancels all of the client's subscriptions.
	/// </summary>
	[Serializable]
	public abstract class RequestUnsubscribeAll : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestUnsubscribeAll";

		public const int MessageId = 250;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// The initializer runs in both constructors, so deserialized requests keep the shared
		/// message server protocol description.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Protected, so the message type cannot be set from outside through this property.
		/// </summary>
		protected abstract MessageTypes MessageType { get; set; }
		public abstract MessagePriority Priority { get; set; }

		protected RequestUnsubscribeAll(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal RequestUnsubscribeAll()
		{
		}

		public static RequestUnsubscribeAll Create()
		{
			return new RequestUnsubscribeAllData();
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
			// Null unless a derived class assigns end_point, and ProtocolId stays 0 the same way.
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
