/*
 * Defines the request named "RequestUpdateDocument", id 28, carrying a document's id, MIME type,
 * name, description, size and content. Unlike RequestAddDocument it has no InteractionId. Each
 * field is a keyed entry in the base message named like its property, and the constructor binds
 * the message to the contact server protocol description.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestUpdateDocument : AbstractMessage
	{
		public const string MessageName = "RequestUpdateDocument";
		public const int MessageId = 28;

		public RequestUpdateDocument()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		[XmlSerializable]
		public string DocumentId
		{
			// DocumentId is the only identifier this request carries. A stored value that is not a
			// string reads back as null.
			get { return this["DocumentId"] as string; }
			set { this["DocumentId"] = value; }
		}

		[XmlSerializable]
		public string MimeType
		{
			get { return this["MimeType"] as string; }
			set { this["MimeType"] = value; }
		}

		[XmlSerializable]
		public string TheName
		{
			get { return this["TheName"] as string; }
			set { this["TheName"] = value; }
		}

		[XmlSerializable]
		public string Description
		{
			get { return this["Description"] as string; }
			set { this["Description"] = value; }
		}

		[XmlSerializable]
		public NullableInt TheSize
		{
			// TheSize and Content are separate keyed entries, so setting one leaves the other
			// unchanged.
			get { return this["TheSize"] as NullableInt; }
			set { this["TheSize"] = value; }
		}

		[XmlSerializable]
		public byte[] Content
		{
			get { return this["Content"] as byte[]; }
			set { this["Content"] = value; }
		}


		public static RequestUpdateDocument Create()
		{
			return new RequestUpdateDocument();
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
