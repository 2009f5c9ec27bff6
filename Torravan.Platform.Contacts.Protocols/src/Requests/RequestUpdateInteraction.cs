/*
 * Defines the RequestUpdateInteraction message. It carries interaction attributes, interaction
 * content, an optional media-specific entity-attributes object and a cobrowse action. All four
 * live in the message's indexed store under keys equal to their property names and read back
 * through as-casts. The constructor attaches UniversalContactServerProtocol.Description, and Name
 * and Id return the constants.
 */
using System;


using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols;
using SI = Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
	/// <summary>
	/// Update Interaction-related information.
	/// </summary>
	[Serializable]
	public class RequestUpdateInteraction : AbstractMessage
		
	{
		public const string MessageName = "RequestUpdateInteraction";
		
		public const int MessageId = 18;

		public RequestUpdateInteraction()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
			
		/// <summary>
		/// The set of Interaction-related information to be updated.
		/// </summary>
		[XmlSerializable ]
		public InteractionAttributes InteractionAttributes
		{
			get { return this["InteractionAttributes"] as InteractionAttributes; }
			set { this["InteractionAttributes"]=value; }
		}
		
			
		/// <summary>
		/// Interaction content.
		/// </summary>
		[XmlSerializable ]
		public InteractionContent InteractionContent
		{
			get { return this["InteractionContent"] as InteractionContent; }
			set { this["InteractionContent"]=value; }
		}
		
			
		/// <summary>
		/// Optional structure containing information specific to different kinds of media servers.
		/// </summary>
		[XmlSerializable ]
		public BaseEntityAttributes EntityAttributes
		{
			// Typed as BaseEntityAttributes, so any class deriving from it can be stored here.
			// That includes the callback, chat, cobrowse, email-out and phone-call attribute
			// classes, and a reader must cast to the concrete type to reach their fields.
			get { return this["EntityAttributes"] as BaseEntityAttributes; }
			set { this["EntityAttributes"]=value; }
		}
		
			
		/// <summary>
		/// Specific cobrowsing action.
		/// </summary>
		[XmlSerializable ]
		public NullableCoBrowseAction Action
		{
			// Stored as NullableCoBrowseAction; nothing here checks that it fits the
			// EntityAttributes that were set.
			get { return this["Action"] as NullableCoBrowseAction; }
			set { this["Action"]=value; }
		}
		

		public static RequestUpdateInteraction Create()
		{
			return new RequestUpdateInteraction();
		}


		public override string Name
		{
			get
			{
				return MessageName;
			}
		}

		public override int Id
		{
			get
			{
				return MessageId;
			}
		}
	}	
}
