/*
 * Defines the abstract form of the message-server message named EventLogMessage, with the fixed id
 * 11101. The entry carries a level, a time plus a usec part, a header, an id, text, raw data, a
 * category, client details and an attribute list. EventLogMessageData holds the values and is
 * built by both Create overloads. Some fields are protected and absent from the factory
 * parameters, so only derived classes set them; these include TimeWritten, EntryDataFormat,
 * EntryOrigin, ClientType, the GUID parts and the two length fields.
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
	public abstract class EventLogMessage : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
	{
		public const string MessageName = "EventLogMessage";

		public const int MessageId = 11101;

		protected Endpoint end_point;

		protected int protId;

		/// <summary>
		/// Every instance begins with the shared MessageServerProtocolFactory description.
		/// </summary>
		protected ProtocolDescription protocolDescr = MessageServerProtocolFactory.protocolDescription;

		public abstract LogLevel Level { get; set; }
		public abstract DateTime Time { get; set; }
		public abstract int Usec { get; set; }
		protected abstract int TimeWritten { get; set; }
		public abstract string MessageHeader { get; set; }
		public abstract int EntryId { get; set; }
		public abstract string EntryText { get; set; }
		/// <summary>
		/// EntryDataLength and EntryDataFormat are protected; the public factory takes only the
		/// bytes.
		/// </summary>
		public abstract byte[] EntryData { get; set; }
		protected abstract LogDataFormat EntryDataFormat { get; set; }
		public abstract LogCategory EntryCategory { get; set; }
		protected abstract int EntryOrigin { get; set; }
		public abstract string ClientHost { get; set; }
		protected abstract int ClientType { get; set; }
		public abstract int ClientId { get; set; }
		public abstract string ClientName { get; set; }
		public abstract AttributeList Attributes { get; set; }
		protected abstract int MessageGuid1 { get; set; }
		protected abstract int MessageGuid2 { get; set; }
		protected abstract int MessageGuid3 { get; set; }
		protected abstract byte[] MessageGuid4 { get; set; }
		protected abstract int LogMessageLength { get; set; }
		protected abstract int EntryDataLength { get; set; }

		protected EventLogMessage(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		
		internal EventLogMessage()
		{
		}
		
		public static EventLogMessage Create()
		{
			return new EventLogMessageData();
		}

		/// <summary>
		/// Takes twelve values; the protected fields listed above are not among them.
		/// </summary>
		public static EventLogMessage Create(LogLevel level, DateTime time, int usec, string messageHeader, int entryId, string entryText, byte[] entryData, LogCategory entryCategory, string clientHost, int clientId, string clientName, AttributeList attributes)
		{
			return new EventLogMessageData(level, time, usec, messageHeader, entryId, entryText, entryData, entryCategory, clientHost, clientId, clientName, attributes);
		}
		
		public string Name
		{
			get
			{
				return MessageName;
			}
		}
		
		public int Id => 11101;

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
