using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Retrieve system information (for instance the host and the port of the Universal Contact Server).
    ///
    /// This Request instructs Contact Server to basically return its configuration information.
    /// </summary>
    [Serializable]
    public class RequestGetSystemSettings : AbstractMessage
    {
        #region Constants
        /// <summary>
        /// A request with no fields: its name and id alone ask the server for its settings.
        /// </summary>
        public const string MessageName = "RequestGetSystemSettings";
        public const int	MessageId = 52;
    	#endregion	
        
        #region Constructor
        
        public RequestGetSystemSettings()
        {
			// The protocol description is set here so that this empty request is still encoded by
			// the contact server protocol.
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion	

        #region Methods
        public static RequestGetSystemSettings Create()
        {
            return new RequestGetSystemSettings();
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
