using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.OpenMedia.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	#region EventGetInteractionContent

	/// <summary>
	/// This class represents the EventGetInteractionContent message.
	/// </summary>    
	[Serializable]
	public class EventGetInteractionContent : AbstractMessage
	{
		/// <summary>
		/// Reply ID 121 pairs with request ID 21, keeping the offset of one hundred used throughout
		/// this protocol.
		/// </summary>
		public const string MessageName= "EventGetInteractionContent";
		public const int MessageId = 121;

		/// <summary>
		/// Initializes a new instance of the <see cref="EventGetInteractionContent"/> class
		/// </summary>
		public EventGetInteractionContent()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}

		#region Properties

		[XmlSerializable]
		public InteractionAttributes InteractionAttributes
		{
			// Each property reads from the keyed store with an "as" cast, so an absent or wrongly
			// typed entry yields null instead of throwing.
			get { return this["InteractionAttributes"] as InteractionAttributes; }
			set { this["InteractionAttributes"] = value; }
		}

		[XmlSerializable]
		public InteractionContent InteractionContent
		{
			get { return this["InteractionContent"] as InteractionContent; }
			set { this["InteractionContent"] = value; }
		}

		[XmlSerializable]
		public BaseEntityAttributes EntityAttributes
		{
			// The declared type here is the base entity attributes type, so any subclass stored
			// under this key is returned as that base type.
			get { return this["EntityAttributes"] as BaseEntityAttributes; }
			set { this["EntityAttributes"] = value; }
		}

		[XmlSerializable]
		public AttachmentList Attachments
		{
			// Attachments stays null when the server sends none, and callers must check for null
			// before iterating.
			get { return this["Attachments"] as AttachmentList; }
			set { this["Attachments"] = value; }
		}

		#endregion

		public static EventGetInteractionContent Create()
		{
			return new EventGetInteractionContent();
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
