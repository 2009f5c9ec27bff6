/*
 * Defines a serializable message with no payload properties. Construction attaches the universal
 * contact server protocol description, and Name and Id return the class constants, so every
 * instance identifies itself as id 133.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventAssignInteractionToContact : AbstractMessage
	{
		public const string MessageName = "EventAssignInteractionToContact";
		public const int MessageId = 133;
		public EventAssignInteractionToContact()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		public static EventAssignInteractionToContact Create()
		{
			return new EventAssignInteractionToContact();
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
