/*
 * Defines the request named "RequestValidateFieldCodes", id 31, whose single payload is a Text
 * string stored under "Text". Its constructor binds it to the contact server protocol description.
 */
using System;
using Torravan.Platform.Contacts.Protocols.ContactServer;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization.Formatters.Binary;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	[Serializable]
	public class RequestValidateFieldCodes : AbstractMessage
	{
		public const string MessageName = "RequestValidateFieldCodes";
		public const int MessageId = 31;

		public RequestValidateFieldCodes()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		[XmlSerializable]
		public string Text
		{
			get { return this["Text"] as string; }
			set { this["Text"] = value; }
		}


		/// <summary>
		/// Create() gives the same result as the constructor: a message with the protocol
		/// description set and Text unset.
		/// </summary>
		public static RequestValidateFieldCodes Create()
		{
			return new RequestValidateFieldCodes();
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
