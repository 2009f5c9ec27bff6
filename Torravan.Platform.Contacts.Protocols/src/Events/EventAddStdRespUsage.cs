/*
 * Defines the event message that acknowledges a standard response usage. It declares no payload
 * properties of its own, so its identity rests on the name and number constants that the Name and
 * Id overrides return.
 */
using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Events
{
    /// <summary>
    /// This event confirms the adding of one standard response usage.
    /// </summary>
    [Serializable]
    public class EventAddStdRespUsage : AbstractMessage
    {
        #region Constants
        public const string MessageName = "EventAddStdRespUsage";
        /// <summary>
        /// The Id override returns this constant unchanged, so the two always agree; no other
        /// message in this document uses 151.
        /// </summary>
        public const int	MessageId = 151;
    	#endregion	
        
        #region Constructor
        
        public EventAddStdRespUsage()
        {
			// Every new instance is tied to the Universal Contact Server protocol description,
			// whether it is built here or through Create.
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion


        #region Methods
        public static EventAddStdRespUsage Create()
        {
            return new EventAddStdRespUsage();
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
