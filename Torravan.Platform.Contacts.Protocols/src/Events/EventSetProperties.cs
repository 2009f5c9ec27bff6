using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// This event notifies that the keys (one or more) were successfully attached to the agent.
    ///
    /// Contact Server sends this event in response to RequestSetProperties.
    /// </summary>
    [Serializable]
    public class EventSetProperties: AbstractMessage
    {
        #region Constants
        /// <summary>
        /// Carries no payload; it confirms that RequestSetProperties succeeded.
        /// </summary>
        public const string MessageName = "EventSetProperties";
        public const int	MessageId = 153;
    	#endregion	
        
        #region Constructor
        
        /// <summary>
        /// Protocol binding, the same as for its request.
        /// </summary>
        public EventSetProperties()
        {
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion
		#region Methods
		public static EventSetProperties Create()
		{
			return new EventSetProperties();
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
