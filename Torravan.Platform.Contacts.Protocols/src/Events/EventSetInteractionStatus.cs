/*
 * Defines the EventSetInteractionStatus message, which has no properties of its own. Its
 * constructor attaches UniversalContactServerProtocol.Description, and Name and Id return
 * MessageName and MessageId.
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
	public class EventSetInteractionStatus : AbstractMessage
		
	{
		public const string MessageName = "EventSetInteractionStatus";
		
		public const int MessageId = 120;

		public EventSetInteractionStatus()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
			
	

		/// <summary>
		/// Create is the same as calling the constructor, so the protocol description is set either
		/// way.
		/// </summary>
		public static EventSetInteractionStatus Create()
		{
			return new EventSetInteractionStatus();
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
