using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Collections;


namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// The Contact Server removes the specified keys from the data collection for the specified agent.
    /// </summary>
    [Serializable]
    public class RequestDeleteProperties: AbstractMessage
    {
        #region Constants
        /// <summary>
        /// Paired with EventDeleteProperties (155).
        /// </summary>
        public const string MessageName = "RequestDeleteProperties";
        public const int	MessageId = 55;
    	#endregion	
        
        #region Constructor
        
        public RequestDeleteProperties()
        {
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion

        #region Properties

        /// <summary>
        /// ID of the person for which to delete the property group
        /// </summary>
        [XmlSerializable]
        public NullableInt PersonId
        {
            // Identifies whose property collection loses the listed keys.
            get { return this["PersonId"] as NullableInt; }
            set { this["PersonId"] = value; }
        }

        /// <summary>
        /// The name of keys whose values to be removed.
        /// The name of keys whose values to be removed.
        /// Enumeration of the key names is separated with dot like in the get properties since it is equivalent to getting empty value for a key.
        /// </summary>
        [XmlSerializable]
        public String Keys
        {
            // Uses the same dot-separated format as RequestGetProperties; for example, "x.y"
            // removes keys x and y.
            get { return this["Keys"] as String; }
            set { this["Keys"] = value; }
        }
        
        #endregion 

        #region Methods
        public static RequestDeleteProperties Create()
        {
            return new RequestDeleteProperties();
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
