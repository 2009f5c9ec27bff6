/*
 * Defines the event reporting updated attributes; its one property stores an attributes list in
 * the base message's keyed slot under the key Attributes. The constructor sets the protocol
 * description, and Name and Id return the constants.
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

	[Serializable]
	public class EventUpdateAttributes : AbstractMessage 
	{
	
		public const String MessageName = @"EventUpdateAttributes";
		public const int MessageId = 111;
		
		public EventUpdateAttributes()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		[XmlSerializable]
		public AttributesList Attributes
		{
		 	// A stored value of any type other than AttributesList reads back as null because of
		 	// the as cast.
		 	get { return this["Attributes"] as AttributesList; }
		 	set { this["Attributes"] = value; }
		}
		#endregion
	
		public static EventUpdateAttributes Create()
		{
			return new EventUpdateAttributes();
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
