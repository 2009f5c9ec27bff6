using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
	/// <summary>
	/// In response to RequestGetProperties, Contact Server may send EventGetProperties 
	/// providing the current values of one or several properties sets defined for an agent.
	/// </summary>
	[Serializable]
	public class EventGetProperties: AbstractMessage
	{
		#region Constants
		/// <summary>
		/// The reply to RequestGetProperties (54).
		/// </summary>
		public const string MessageName = "EventGetProperties";
        public const int	MessageId = 154;
    	#endregion	
        
		#region Constructor
		public EventGetProperties()
		{
			protocolDescr = UniversalContactServerProtocol.Description;
		}
 		#endregion 
 		
		#region Properties							

		/// <summary>
		/// ID of the person for which to get the property group.
		/// </summary>
        [XmlSerializable]
		public NullableInt PersonId
		{
			get { return this["PersonId"] as NullableInt; }
			set { this["PersonId"] = value; }
		}
		
		/// <summary>
		/// the current values of one or several properties sets
		/// The list of name-value pairs, one for each key requested in RequestGetProperties.
		/// In the case that the property is not found on the server, the empty string is sent in response.
		/// </summary>
        [XmlSerializable]
		public KeyValueCollection Properties
		{
			// Has one entry for each requested key; a key the server lacks comes back as an empty
			// string, not missing, so an empty value cannot be told apart from a key that is
			// absent.
			get { return this["Properties"] as KeyValueCollection; }
			set { this["Properties"] = value; }
		}

		#endregion 

		#region Methods
		public static EventGetProperties Create()
		{
			return new EventGetProperties();
		}
		
		public override string Name
		{
			get { return MessageName; }
		}

		public override int Id
		{
			get { return MessageId; }
		}
		
		#endregion
    }
}
