/*
 * Defines the EventUpdateInteraction message, which has no properties of its own. The constructor
 * attaches UniversalContactServerProtocol.Description, and Name and Id return the constants.
 */
using System;


using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using SI = Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventUpdateInteraction : AbstractMessage
		
	{
		public const string MessageName = "EventUpdateInteraction";
		
		public const int MessageId = 118;

		public EventUpdateInteraction()
		{
			// Set in the constructor, so every instance, including those made by Create, carries
			// the protocol description before any use.
			protocolDescr = UniversalContactServerProtocol.Description;
		}
			
	

		public static EventUpdateInteraction Create()
		{
			return new EventUpdateInteraction();
		}


		public override string Name
		{
			get
			{
				return MessageName;
			}
		}

		public override int Id
		{
			get
			{
				return MessageId;
			}
		}
	}	
}
