/*
 * Defines a serializable message with no payload properties of its own. The constructor binds it
 * to the universal contact server protocol description, and the overrides report the fixed name
 * and the id 137.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventAddAgentStdRespFavorite : AbstractMessage
	{
		public const string MessageName = "EventAddAgentStdRespFavorite";
		public const int MessageId = 137;
		public EventAddAgentStdRespFavorite()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		public static EventAddAgentStdRespFavorite Create()
		{
			return new EventAddAgentStdRespFavorite();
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
