/*
 * Defines the EventDeleteInteraction message, which has no fields of its own. The constructor
 * binds it to UniversalContactServerProtocol.Description, and Name and Id return the constants
 * declared here.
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
	public class EventDeleteInteraction : AbstractMessage
		
	{
		public const string MessageName = "EventDeleteInteraction";
		
		/// <summary>
		/// Id returns this value unchanged; each message class here declares a distinct number.
		/// </summary>
		public const int MessageId = 119;

		public EventDeleteInteraction()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
			
	

		public static EventDeleteInteraction Create()
		{
			return new EventDeleteInteraction();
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
