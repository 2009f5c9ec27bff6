/*
 * Defines a serializable message carrying an agent id and a standard response string, each stored
 * in the base message indexer under a key equal to the property name. Construction attaches the
 * universal contact server protocol description.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestAddAgentStdRespFavorite : AbstractMessage
	{
		public const string MessageName = "RequestAddAgentStdRespFavorite";
		public const int MessageId = 37;
		public RequestAddAgentStdRespFavorite()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public NullableInt AgentId
		{
			// AgentId is a NullableInt, so an entry of another type reads back as null through the
			// as cast.
			get { return this["AgentId"] as NullableInt; }
			set { this["AgentId"] = value; }
		}

		[XmlSerializable]
		public string StandardResponse
		{
			get { return this["StandardResponse"] as string; }
			set { this["StandardResponse"] = value; }
		}

		public static RequestAddAgentStdRespFavorite Create()
		{
			return new RequestAddAgentStdRespFavorite();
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
