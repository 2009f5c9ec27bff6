using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// This event notifies that the keys (one or more) were successfully removed from the agent.
    ///
    /// Contact Server sends this event in response to RequestDeleteProperties.
    /// </summary>
    [Serializable]
    public class EventDeleteProperties: AbstractMessage
    {
        #region Constants
        /// <summary>
        /// Carries no payload; it confirms that the keys were removed.
        /// </summary>
        public const string MessageName = "EventDeleteProperties";
        public const int	MessageId = 155;
    	#endregion	
        
        #region Constructor
        
        public EventDeleteProperties()
        {
			// Protocol binding, the same as for its request.
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion
		#region Methods
		public static EventDeleteProperties Create()
		{
            return new EventDeleteProperties();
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
