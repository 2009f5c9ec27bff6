/*
 * Request message that asks for a new inbound e-mail. Each property reads and writes the message's
 * own key-value storage under the property name. A getter returns null when the value is unset or
 * of another type, because it uses an 'as' cast. The constructor binds the message to
 * EspEmailProtocol.Description, and Name and Id are fixed.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.WebMedia.Protocols.EspEmail;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.WebMedia.Protocols.EspEmail.Requests
{
	/// <summary>
	/// Represents a request message "RequestCreateWebEmailIn".
	/// The RequestCreateWebEmailIn request asks ESP to insert a new e-mail to the
	/// inbound queue on behalf of other clients on the Website.
	/// </summary>
	[ Serializable ]
	public class RequestCreateWebEmailIn : AbstractMessage
	{
		/// <summary>
		/// EspEmailProtocol.ToEsp strips the "Request" prefix, and the remaining "CreateWebEmailIn"
		/// is both the services table key, which gives "Email", and the Method.
		/// </summary>
		public const String MessageName = "RequestCreateWebEmailIn";
		public const int MessageId = 50;
	
		public RequestCreateWebEmailIn()
		{
			// Ties the message to the EspEmail protocol description, which is shared by all
			// messages of this protocol.
			protocolDescr = EspEmailProtocol.Description;
		}

		
		[XmlSerializable]
		public String Subject
		{
			get { return this["Subject"] as String; }
			set { this["Subject"] = value; }
		}


		[XmlSerializable]
		public String Text
		{
			get { return this["Text"] as String; }
			set { this["Text"] = value; }
		}

		[XmlSerializable]
		public String Mailbox
		{
			get{ return this["Mailbox"] as String; }
			set{ this["Mailbox"] = value;}
		}


		[XmlSerializable]
		public String ParentId
		{
			get {return this["ParentId"] as string;}
			set {this["ParentId"] = value;}
		}
		
		[XmlSerializable]
		public String FromAddress
		{
			get {return this["FromAddress"] as string;}
			set {this["FromAddress"] = value;}
		}
		 
		[XmlSerializable]
		public String FirstName
		{
			get {return this["FirstName"] as string;}
			set {this["FirstName"] = value;}
		}
		 
		[XmlSerializable]
		public String LastName
		{
			get {return this["LastName"] as string;}
			set {this["LastName"] = value;}
		}
      
		[XmlSerializable]
		public String SubscriberId
		{
			get {return this["SubscriberId"] as string;}
			set {this["SubscriberId"] = value;}
		}
		
		/// <summary>
		/// Nested collection, stored under "UserData" as it is.
		/// </summary>
		[XmlSerializable]
		public KeyValueCollection UserData
		{
			get {return this["UserData"] as KeyValueCollection;}
			set {this["UserData"] = value;}
		}

		/// <summary>
		/// Stored under "Attachments", the key the custom marshal manager watches. Once flattened,
		/// each attachment needs a FileName to be filed under its file name on the wire.
		/// </summary>
		[XmlSerializable]
		public EmailAttachmentList Attachments
		{
			get {return this["Attachments"] as EmailAttachmentList;}
			set {this["Attachments"] = value;}
		}

		/// <summary>
		/// Factory method, the same as calling the constructor.
		/// </summary>
		public static RequestCreateWebEmailIn Create()
		{
			return new RequestCreateWebEmailIn();
		}

		/// <summary>
		/// A message name ( "RequestCreateWebEmailIn" ).
		/// </summary>
		override public String Name { get { return MessageName; } }

		/// <summary>
		/// A message Id.
		/// </summary>
		override public int Id { get { return MessageId; } }
	}

}
