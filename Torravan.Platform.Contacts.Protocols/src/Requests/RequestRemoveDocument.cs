/*
 * Defines the request named "RequestRemoveDocument", id 27. It names a document by DocumentId and
 * an interaction by InteractionId, both strings in the base message's keyed store. Its constructor
 * binds it to the contact server protocol description.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestRemoveDocument : AbstractMessage
	{
		public const string MessageName = "RequestRemoveDocument";
		public const int MessageId = 27;

		public RequestRemoveDocument()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		[XmlSerializable]
		public string DocumentId
		{
			get { return this["DocumentId"] as string; }
			set { this["DocumentId"] = value; }
		}

		[XmlSerializable]
		public string InteractionId
		{
			// The key "InteractionId" is the same string RequestAddDocument uses, so both requests
			// store this value under one name.
			get { return this["InteractionId"] as string; }
			set { this["InteractionId"] = value; }
		}


		public static RequestRemoveDocument Create()
		{
			return new RequestRemoveDocument();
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
