using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	#region RequestGetInteractionContent

	/// <summary>
	/// This class represents the RequestGetInteractionContent message.
	/// </summary>    
	[Serializable]
	public class RequestGetInteractionContent : AbstractMessage
	{
		/// <summary>
		/// MessageName and MessageId identify this message type within the contact server protocol,
		/// so changing either breaks matching with peers that still use the old values.
		/// </summary>
		public const string MessageName= "RequestGetInteractionContent";
		public const int MessageId = 21;

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestGetInteractionContent"/> class
		/// </summary>
		public RequestGetInteractionContent()
		{
			// Binds the message to the contact server protocol description, which the serializer
			// consults to encode and decode its fields.
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		#region Properties

		[XmlSerializable]
		public string InteractionId
		{
			// Values live in the message's keyed store, not in fields, so the key string must
			// match the serialized attribute name exactly.
			get { return this["InteractionId"] as string; }
			set { this["InteractionId"] = value; }
		}

		[XmlSerializable]
		public NullableBool IncludeBinaryContent
		{
			// A missing key or a value of another type reads back as null, so null means not set
			// rather than false.
			get { return this["IncludeBinaryContent"] as NullableBool; }
			set { this["IncludeBinaryContent"] = value; }
		}

		[XmlSerializable]
		public NullableBool IncludeAttachments
		{
			get { return this["IncludeAttachments"] as NullableBool; }
			set { this["IncludeAttachments"] = value; }
		}

		[XmlSerializable]
		public NullableDataSourceType DataSource
		{
			// The key names here must stay identical to those in the shared base for the wire
			// format to round-trip.
			get { return this["DataSource"] as NullableDataSourceType; }
			set { this["DataSource"] = value; }
		}

		#endregion

		public static RequestGetInteractionContent Create()
		{
			return new RequestGetInteractionContent();
		}

		/// <summary>
		///  Gets the name of the message.
		/// </summary>
		/// <value> The name of the message. </value>
		public override string Name
		{
			get
			{
				return MessageName;
			}
		}

		/// <summary>
		///  Gets unique numeric ID of the message type. 
		/// </summary>
		/// <value> The ID of the message type. </value>
		public override int Id
		{
			get
			{
				return MessageId;
			}
		}
	}
	#endregion
}
