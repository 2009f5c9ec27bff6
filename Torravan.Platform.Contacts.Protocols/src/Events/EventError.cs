/*
 * Defines the error event of the contact server protocol as a message whose fault code,
 * description and fault string are kept in the base message's named slots rather than in fields.
 * The constructor binds each instance to the protocol description, and Name and Id return the
 * class constants that identify the message.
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
	public class EventError : AbstractMessage 
	{
	
		public const String MessageName = @"EventError";
		public const int MessageId = 100;
		
		public EventError()
        {
            protocolDescr = UniversalContactServerProtocol.Description;
		}
		
		#region Properties
		
		[XmlSerializable]
		public NullableErrorCodes FaultCode
		{
		 	// Each getter reads its slot by key and casts with as, so a value stored under that
		 	// key with another type reads as null.
		 	get { return this["FaultCode"] as NullableErrorCodes; }
		 	set { this["FaultCode"] = value; }
		}
		[XmlSerializable]
		public String ErrorDescription
		{
		 	get { return this["ErrorDescription"] as String; }
		 	set { this["ErrorDescription"] = value; }
		}
		[XmlSerializable]
		public String FaultString
		{
		 	get { return this["FaultString"] as String; }
		 	set { this["FaultString"] = value; }
		}
		#endregion
	
		/// <summary>
		/// Create is the same as calling the constructor and sets no values of its own.
		/// </summary>
		public static EventError Create()
		{
			return new EventError();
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
