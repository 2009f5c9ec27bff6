/*
 * Defines an event named "EventRemoveDocument" with id 127 that has no payload fields of its own.
 * Its constructor binds it to the contact server protocol description.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventRemoveDocument : AbstractMessage
	{
		public const string MessageName = "EventRemoveDocument";
		public const int MessageId = 127;

		public EventRemoveDocument()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}


		/// <summary>
		/// Create() only calls the public constructor, so both ways of making the message set the
		/// protocol description.
		/// </summary>
		public static EventRemoveDocument Create()
		{
			return new EventRemoveDocument();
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
