/*
 * Defines the event named "EventRenderFieldCodes", id 130, whose single payload is a Text string.
 * Its constructor ties it to the contact server protocol description.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventRenderFieldCodes : AbstractMessage
	{
		public const string MessageName = "EventRenderFieldCodes";
		public const int MessageId = 130;

		public EventRenderFieldCodes()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		[XmlSerializable]
		public string Text
		{
			// The getter and the setter must use the same key string, "Text", or values that are
			// written will not be seen when read.
			get { return this["Text"] as string; }
			set { this["Text"] = value; }
		}


		public static EventRenderFieldCodes Create()
		{
			return new EventRenderFieldCodes();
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
