/*
 * Defines the RequestDeleteInteraction message, which names the interaction to delete through its
 * InteractionId property. The value lives in the message's indexed store under "InteractionId",
 * not in a field. The constructor attaches UniversalContactServerProtocol.Description, and Name
 * and Id return the constants declared here.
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
	/// Delete an Interaction.
	/// </summary>
	[Serializable]
	public class RequestDeleteInteraction : AbstractMessage
		
	{
		public const string MessageName = "RequestDeleteInteraction";
		
		public const int MessageId = 19;

		public RequestDeleteInteraction()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
			
		/// <summary>
		/// ID of the Interaction that is to be deleted.
		/// </summary>
		[XmlSerializable ]
		public string InteractionId
		{
			// Reads back null when the value under the key is not a string. The key here must
			// match the one the setter uses.
			get { return this["InteractionId"] as string; }
			set { this["InteractionId"]=value; }
		}
		

		public static RequestDeleteInteraction Create()
		{
			return new RequestDeleteInteraction();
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
