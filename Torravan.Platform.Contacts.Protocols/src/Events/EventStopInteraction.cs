/*
 * Defines a serializable message with no payload properties. It is bound to the universal contact
 * server protocol description at construction and reports its name constant and id 135 through the
 * overrides.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventStopInteraction : AbstractMessage
	{
		public const string MessageName = "EventStopInteraction";
		public const int MessageId = 135;
		public EventStopInteraction()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		public static EventStopInteraction Create()
		{
			return new EventStopInteraction();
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
