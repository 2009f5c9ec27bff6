/*
 * Defines the event named "EventValidateFieldCodes", id 131, whose only payload is an Errors
 * KeyValueCollection stored in the base message under "Errors". Its constructor binds it to the
 * contact server protocol description.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventValidateFieldCodes : AbstractMessage
	{
		public const string MessageName = "EventValidateFieldCodes";
		public const int MessageId = 131;

		public EventValidateFieldCodes()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		[XmlSerializable]
		public KeyValueCollection Errors
		{
			// Any stored value that is not a KeyValueCollection reads back as null, so a null
			// Errors does not by itself mean nothing was stored.
			get { return this["Errors"] as KeyValueCollection; }
			set { this["Errors"] = value; }
		}


		public static EventValidateFieldCodes Create()
		{
			return new EventValidateFieldCodes();
		}

		public override string Name
		{
			get { return MessageName; }
		}

		public override int Id
		{
			get { return MessageId; }
		}
	}
}
