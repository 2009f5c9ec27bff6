/*
 * Declares the abstract request that opens a session and carries a priority, a message key and a
 * protected message type. There are two Create overloads: one returns an empty RequestConnectData,
 * and the other builds one from a MessageKey. Name and Id always report RequestConnect and 101.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.MessageServer.Requests
{
	/// <summary>
	/// Request that opens the client's session on the message server; the client identity travels as one MessageKey.
	/// </summary>
	[Serializable]
	public abstract class RequestConnect : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestConnect";

		public const int MessageId = 101;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// The initializer runs in both constructors, so deserialized requests share the message
		/// server protocol description.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		/// <summary>
		/// Protected, so outside callers cannot set the message type through this property.
		/// </summary>
		protected abstract MessageTypes MessageType { get; set; }
		public abstract MessagePriority Priority { get; set; }
		public abstract MessageKey MessageKey { get; set; }

		protected RequestConnect(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal RequestConnect()
		{
		}

		public static RequestConnect Create()
		{
			return new RequestConnectData();
		}

		public static RequestConnect Create(MessageKey messageKey)
		{
			return new RequestConnectData(messageKey);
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
			// end_point and protId are never assigned here, so Endpoint gives null and ProtocolId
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
