/*
 * Defines the request named "RequestAddDocument", id 26. It carries an interaction id plus a
 * document's id, MIME type, name, description, size and content. Each property reads and writes
 * the base message's keyed store under a key spelled like the property, and the constructor ties
 * the message to the contact server protocol description. Create() is a static shorthand for the
 * constructor.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestAddDocument : AbstractMessage
	{
		public const string MessageName = "RequestAddDocument";
		public const int MessageId = 26;

		public RequestAddDocument()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		[XmlSerializable]
		public string InteractionId
		{
			get { return this["InteractionId"] as string; }
			set { this["InteractionId"] = value; }
		}

		[XmlSerializable]
		public string DocumentId
		{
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
			// TheSize is a NullableInt set separately from Content, and the as cast yields null
			// for any other stored type.
			get { return this["TheSize"] as NullableInt; }
			set { this["TheSize"] = value; }
		}

		[XmlSerializable]
		public byte[] Content
		{
			// Content is the raw document as a byte array, stored under the key "Content".
			get { return this["Content"] as byte[]; }
			set { this["Content"] = value; }
		}


		public static RequestAddDocument Create()
		{
			return new RequestAddDocument();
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
