using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// This request is used to get the current time of the Contact Server.
    /// The Contact Server responds with the EventGetServerTime containing the Contact Server's current time.
    /// </summary>
    [Serializable]
    public class RequestGetServerTime : AbstractMessage
    {
        #region Constants
        /// <summary>
        /// Has no fields; paired with EventGetServerTime (159).
        /// </summary>
        public const string MessageName = "RequestGetServerTime";
        public const int	MessageId = 59;
    	#endregion	
        
        #region Constructor
        
        public RequestGetServerTime()
        {
			// The protocol binding lets this empty request be encoded at all.
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion
        #region Methods
        public static RequestGetServerTime Create()
        {
            return new RequestGetServerTime();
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
