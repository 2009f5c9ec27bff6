/*
 * Defines a serializable message with an agent id, a nullable DeleteAll flag and a standard
 * response string, each kept in the base message indexer under its property name. The constructor
 * attaches the universal contact server protocol description.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestDeleteAgentStdRespFavorite : AbstractMessage
	{
		public const string MessageName = "RequestDeleteAgentStdRespFavorite";
		public const int MessageId = 38;
		public RequestDeleteAgentStdRespFavorite()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public NullableInt AgentId
		{
			get { return this["AgentId"] as NullableInt; }
			set { this["AgentId"] = value; }
		}

		[XmlSerializable]
		public NullableBool DeleteAll
		{
			// DeleteAll and StandardResponse are stored independently; this class sets no rule
			// between them, so both may be filled on the same message.
			get { return this["DeleteAll"] as NullableBool; }
			set { this["DeleteAll"] = value; }
		}

		[XmlSerializable]
		public string StandardResponse
		{
			get { return this["StandardResponse"] as string; }
			set { this["StandardResponse"] = value; }
		}

		public static RequestDeleteAgentStdRespFavorite Create()
		{
			return new RequestDeleteAgentStdRespFavorite();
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
