/*
 * Declares the abstract request for one log entry, made up of its id, text, level, category, time,
 * client host and attribute list. Create is the only factory and returns a RequestLogMessageData
 * that implements every abstract member. Name and Id are fixed to RequestLogMessage and 1101.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.MessageServer.Requests
{
	/// <summary>
	/// Request that writes one log entry on the message server; Create hands back the concrete data class.
	/// </summary>
	[Serializable]
	public abstract class RequestLogMessage : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "RequestLogMessage";

		public const int MessageId = 1101;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// The initializer runs in both constructors, including deserialization, so every instance
		/// shares this description.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		/// <summary>
		/// The protected members from here on, such as MessageType, LogMessageLength, EntryOrigin,
		/// TimeWritten and MessageKey, cannot be reached through a public property. Only the
		/// derived class handles them.
		/// </summary>
		protected abstract MessageTypes MessageType { get; set; }
		protected abstract int LogMessageLength { get; set; }
		public abstract int EntryId { get; set; }
		public abstract string EntryText { get; set; }
		public abstract LogLevel Level { get; set; }
		public abstract LogCategory EntryCategory { get; set; }
		protected abstract int EntryOrigin { get; set; }
		/// <summary>
		/// Time is public as a DateTime, while TimeWritten stays a protected int.
		/// </summary>
		public abstract DateTime Time { get; set; }
		protected abstract int TimeWritten { get; set; }
		public abstract string ClientHost { get; set; }
		public abstract AttributeList Attributes { get; set; }
		protected abstract MessageKey MessageKey { get; set; }

		protected RequestLogMessage(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		internal RequestLogMessage()
		{
		}

		public static RequestLogMessage Create()
		{
			return new RequestLogMessageData();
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
