/*
 * Defines the EventInsertInteraction message. Its one property, InteractionId, is kept in the
 * message's own indexed store under the key "InteractionId" rather than in a field. The
 * constructor ties the instance to UniversalContactServerProtocol.Description, and Name and Id
 * return the constants.
 */
using System;


using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using SI = Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	/// <summary>
	///	Provide interactionId for created interaction.
	/// </summary>
	[Serializable]
	public class EventInsertInteraction : AbstractMessage
		
	{
		public const string MessageName = "EventInsertInteraction";
		
		public const int MessageId = 117;

		public EventInsertInteraction()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
			
		/// <summary>
		/// Interaction ID
		/// </summary>
		[XmlSerializable ]
		public string InteractionId
		{
			// Because of the as-cast, a value of any other type under this key reads back as null
			// instead of throwing.
			get { return this["InteractionId"] as string; }
			set { this["InteractionId"]=value; }
		}
		
	

		public static EventInsertInteraction Create()
		{
			return new EventInsertInteraction();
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
