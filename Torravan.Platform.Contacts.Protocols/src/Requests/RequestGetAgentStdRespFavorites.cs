/*
 * Defines a serializable message whose single payload value is a nullable agent id, stored in the
 * base message indexer under the key AgentId. The constructor attaches the universal contact
 * server protocol description, and Name and Id return the constants.
 */
using System;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestGetAgentStdRespFavorites : AbstractMessage
	{
		public const string MessageName = "RequestGetAgentStdRespFavorites";
		public const int MessageId = 36;
		public RequestGetAgentStdRespFavorites()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
        }

		[XmlSerializable]
		public NullableInt AgentId
		{
			get { return this["AgentId"] as NullableInt; }
			set { this["AgentId"] = value; }
		}

		public static RequestGetAgentStdRespFavorites Create()
		{
			return new RequestGetAgentStdRespFavorites();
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
