/*
 * Defines the event for an unmerge of contacts, storing a source and a destination contact id as
 * strings in the base message's keyed slots. The constructor sets the protocol description, and
 * Name and Id return the constants declared on the class.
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

	[Serializable]
	public class EventUnMergeContacts : AbstractMessage 
	{
	
		public const String MessageName = @"EventUnMergeContacts";
		public const int MessageId = 112;
		
		public EventUnMergeContacts()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		/// <summary>
		/// The getter and setter must use the same key string; if the two differed, the getter
		/// would read a slot other than the one the setter wrote.
		/// </summary>
		[XmlSerializable]
		public String SourceContactId
		{
		 	get { return this["SourceContactId"] as String; }
		 	set { this["SourceContactId"] = value; }
		}
		[XmlSerializable]
		public String DestinationContactId
		{
		 	get { return this["DestinationContactId"] as String; }
		 	set { this["DestinationContactId"] = value; }
		}
		#endregion
	
		public static EventUnMergeContacts Create()
		{
			return new EventUnMergeContacts();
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
