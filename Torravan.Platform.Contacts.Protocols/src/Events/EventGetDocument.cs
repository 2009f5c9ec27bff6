/*
 * Defines the event that returns a document's MIME type, name, description, size and raw content.
 * Each value is kept in the base message's keyed store under a key spelled like its property. The
 * constructor binds the message to the contact server protocol description, and Name and Id report
 * the fixed values "EventGetDocument" and 125.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventGetDocument : AbstractMessage
	{
		public const string MessageName = "EventGetDocument";
		public const int MessageId = 125;

		public EventGetDocument()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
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
			// The as cast turns any stored value that is not a NullableInt into null, so callers
			// test for null rather than expect zero.
			get { return this["TheSize"] as NullableInt; }
			set { this["TheSize"] = value; }
		}

		[XmlSerializable]
		public byte[] Content
		{
			// Content holds the document as one byte array, and any stored value of another type
			// reads back as null.
			get { return this["Content"] as byte[]; }
			set { this["Content"] = value; }
		}


		public static EventGetDocument Create()
		{
			return new EventGetDocument();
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
