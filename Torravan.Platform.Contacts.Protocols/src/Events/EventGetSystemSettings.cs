using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// This event confirms the sending of system information.
    ///
    /// Contact Server sent this event in response to RequestGetSystemSettings.
    ///
    /// This event show some properties of installation Universal Contact Server.
    /// The observed value cannot be modified at runtime.
    /// </summary>
    [Serializable]
    public class EventGetSystemSettings : AbstractMessage
    {
        #region Constants
        /// <summary>
        /// Sent in reply to RequestGetSystemSettings (52); id 152 keeps the 100 offset.
        /// </summary>
        public const string MessageName = "EventGetSystemSettings";
        public const int	MessageId = 152;
    	#endregion	
        
        #region Constructor
        
        public EventGetSystemSettings()
        {
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion
		
 		#region Properties							
		/// <summary>
		/// Host associated with the Configuration Server to which Contact Server is connected.
		/// </summary>
		[XmlSerializable]
        public HostInfo Host
		{
			// Any of these fields may be null if the server omits it, because reads use "as"
			// casts.
			get { return this["Host"] as HostInfo; }
			set { this["Host"] = value; }
		}

		/// <summary>
		/// List of OSS ports that can be used by client and server applications.
		/// </summary>
		[XmlSerializable]
        public PortInfoList Ports
		{
			get { return this["Ports"] as PortInfoList; }
			set { this["Ports"] = value; }
		}
		
		/// <summary>
		/// List of databases to which Contact Server is connected.
		/// </summary>
		[XmlSerializable]
        public DatabaseInfoList Database
		{
			get { return this["Database"] as DatabaseInfoList; }
			set { this["Database"] = value; }
		}

		/// <summary>
		/// List of options defined in the Contact Server configuration.
		/// The Collection of options defined in the Contact Server configuration.
		/// </summary>
		[XmlSerializable]
        public KeyValueCollection Options
		{
			// The values reflect configuration and do not change at runtime, so they can be cached
			// for the session.
			get { return this["Options"] as KeyValueCollection; }
			set { this["Options"] = value; }
		}
		#endregion

		#region Methods
		public static EventGetSystemSettings Create()
		{
			return new EventGetSystemSettings();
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
