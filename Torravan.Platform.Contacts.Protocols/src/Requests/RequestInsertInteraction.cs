/*
 * Defines the request to insert an interaction, carrying interaction attributes, interaction
 * content and entity attributes as three objects in the base message's keyed slots. The
 * constructor sets the protocol description, and Name and Id return the constants declared below.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.OpenMedia.Protocols;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{

	[Serializable]
	public class RequestInsertInteraction : AbstractMessage 
	{
	
		public const String MessageName = @"RequestInsertInteraction";
		public const int MessageId = 17;
		
		public RequestInsertInteraction()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		/// <summary>
		/// The property name and its type are both InteractionAttributes; the getter casts to that
		/// type, so only an object of that class or a subclass reads back non-null.
		/// </summary>
		[XmlSerializable]
		public InteractionAttributes InteractionAttributes
		{
		 	get { return this["InteractionAttributes"] as InteractionAttributes; }
		 	set { this["InteractionAttributes"] = value; }
		}
		[XmlSerializable]
		public InteractionContent InteractionContent
		{
		 	get { return this["InteractionContent"] as InteractionContent; }
		 	set { this["InteractionContent"] = value; }
		}
		/// <summary>
		/// The key is EntityAttributes while the type is BaseEntityAttributes; the as cast also
		/// accepts any subclass of that type.
		/// </summary>
		[XmlSerializable]
		public BaseEntityAttributes EntityAttributes
		{
		 	get { return this["EntityAttributes"] as BaseEntityAttributes; }
		 	set { this["EntityAttributes"] = value; }
		}
		#endregion
	
		public static RequestInsertInteraction Create()
		{
			return new RequestInsertInteraction();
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
