/*
 * Defines the reply message that carries one contact's interaction list, stored under the
 * "ContactInteractions" key of the message's indexed storage. The constructor tags each instance
 * with the contact server protocol description, and Name and Id return the fixed constants so the
 * message can be identified by either.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.OpenMedia.Protocols;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	using Torravan.Platform.Contacts.Protocols;

	/// <summary>
	/// Reply to RequestGetInteractionsForContact holding the contact's interactions.
	/// </summary>
	[Serializable]
	public class EventGetInteractionsForContact : AbstractMessage 
	{
	
		/// <summary>
		/// Name returns this constant, so changing it changes how the message identifies itself by
		/// name.
		/// </summary>
		public const String MessageName = @"EventGetInteractionsForContact";
		/// <summary>
		/// Reply id 116 pairs with request id 16.
		/// </summary>
		public const int MessageId = 116;
		
		public EventGetInteractionsForContact()
        {
            // Every instance gets this description, including those made through Create, which
            // only calls this constructor.
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		[XmlSerializable]
		public ContactInteractionList ContactInteractions
		{
		 	// Null when the reply carries no list; check before iterating.
		 	get { return this["ContactInteractions"] as ContactInteractionList; }
		 	// The setter writes to the same key the getter reads; a value of another type stored
		 	// under that key reads back as null through the as cast.
		 	set { this["ContactInteractions"] = value; }
		}
		#endregion
	
		public static EventGetInteractionsForContact Create()
		{
			return new EventGetInteractionsForContact();
		}
	
		#region Custom Protocol Impl
		
		public override String Name
		{
			get { return MessageName;}
		}
		
		public override int Id
		{
			get { return MessageId;}
		}
		#endregion
	}
}
