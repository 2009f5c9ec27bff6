/*
 * Defines a serializable message that carries nothing beyond its identity. The constructor
 * attaches the universal contact server protocol description, and the Name and Id overrides return
 * the constants, giving id 138 for every instance.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventDeleteAgentStdRespFavorite : AbstractMessage
	{
		public const string MessageName = "EventDeleteAgentStdRespFavorite";
		public const int MessageId = 138;
		public EventDeleteAgentStdRespFavorite()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		public static EventDeleteAgentStdRespFavorite Create()
		{
			return new EventDeleteAgentStdRespFavorite();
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
