/*
 * Defines the payload-free event named "EventUpdateDocument" with id 128. Its constructor binds it
 * to the contact server protocol description.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventUpdateDocument : AbstractMessage
	{
		public const string MessageName = "EventUpdateDocument";
		public const int MessageId = 128;

		public EventUpdateDocument()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}


		public static EventUpdateDocument Create()
		{
			return new EventUpdateDocument();
		}

		/// <summary>
		/// Name and Id return the class constants, so changing MessageName or MessageId changes
		/// what this message reports about itself.
		/// </summary>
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
