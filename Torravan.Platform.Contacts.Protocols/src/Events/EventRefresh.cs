using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	/// <summary>
	/// Note: auto-generated source
	/// EventRefresh
	/// </summary>
	[Serializable]
	public class EventRefresh : AbstractMessage
	{
		/// <summary>
		/// EventRefresh name
		/// </summary>
		public const string MessageName = "EventRefresh";
		/// <summary>
		/// EventRefresh id
		/// </summary>
		public const int MessageId = 160;

		public EventRefresh()
		{
			// The message must carry the contact server protocol description from construction,
			// because Create() returns an instance with no other setup.
			protocolDescr = UniversalContactServerProtocol.Description;
		}
		/// <summary>
		/// Updated
		/// </summary>
		[XmlSerializable]
		public NullableInt Updated
		{
			// Values live in the base message's keyed storage, so the key string must match the
			// XML field name; "as" yields null when the field is unset or holds another type.
			get { return this["Updated"] as NullableInt; }
			set { this["Updated"] = value; }
		}
		/// <summary>
		/// Deleted
		/// </summary>
		[XmlSerializable]
		public NullableInt Deleted
		{
			get { return this["Deleted"] as NullableInt; }
			set { this["Deleted"] = value; }
		}
		/// <summary>
		/// Processed
		/// </summary>
		[XmlSerializable]
		public NullableInt Processed
		{
			get { return this["Processed"] as NullableInt; }
			set { this["Processed"] = value; }
		}
		/// <summary>
		/// Errors
		/// </summary>
		[XmlSerializable]
		public NullableInt Errors
		{
			get { return this["Errors"] as NullableInt; }
			set { this["Errors"] = value; }
		}


		/// <summary>
		/// Creates an empty EventRefresh instance.
		/// </summary>
		public static EventRefresh Create()
		{
			return new EventRefresh();
		}

		/// <summary>
		/// EventRefresh name
		/// </summary>
		public override String Name
		{
			// Name and Id return fixed constants so every instance identifies as EventRefresh,
			// message 160, whatever its field values.
			get { return MessageName; }
		}

		/// <summary>
		/// EventRefresh id
		/// </summary>
		public override int Id
		{
			get { return MessageId; }
		}
}
}
