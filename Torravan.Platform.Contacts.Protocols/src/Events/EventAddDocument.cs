/*
 * Defines the server event that carries the DocumentId of an added document. Its name is
 * "EventAddDocument" and its id is 126, and its constructor ties it to the contact server protocol
 * description.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	[Serializable]
	public class EventAddDocument : AbstractMessage
	{
		public const string MessageName = "EventAddDocument";
		public const int MessageId = 126;

		/// <summary>
		/// Setting the base protocolDescr here means an instance made with new or with Create() is
		/// already bound to the contact server protocol.
		/// </summary>
		public EventAddDocument()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		[XmlSerializable]
		public string DocumentId
		{
			// The value lives in the message's keyed store under "DocumentId". The as cast yields
			// null when the stored value is not a string.
			get { return this["DocumentId"] as string; }
			set { this["DocumentId"] = value; }
		}


		public static EventAddDocument Create()
		{
			return new EventAddDocument();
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
