using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Get information from one key-value collection.
    /// </summary>
    [Serializable]
    public class RequestGetProperties: AbstractMessage
    {
        #region Constants
        /// <summary>
        /// Paired with EventGetProperties (154).
        /// </summary>
        public const string MessageName = "RequestGetProperties";
        public const int	MessageId = 54;
    	#endregion	
        
        #region Constructor
        
        public RequestGetProperties()
        {
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion

        #region Properties

        /// <summary>
        /// ID of the person for the property group to get.
        /// This must be the *PERSON* id.
        /// Mandatory value.
        /// </summary>
        [XmlSerializable]
        public NullableInt PersonId
        {
            // Mandatory: the properties are stored per person, so a missing id gives nothing to
            // look up.
            get { return this["PersonId"] as NullableInt; }
            set { this["PersonId"] = value; }
        }

        /// <summary>
        /// The name of keys whose values to get.
        /// The name of keys whose values to get.
        /// Mandatory value.
        /// Enumeration of the key names is separated with dot. Sample: "v_adr.v_first_name.v_last_name".
        /// </summary>
        [XmlSerializable]
        public String Keys
        {
            // Key names are joined with dots, so a key name must not contain a dot itself; for
            // example, "a.b" asks for the two keys a and b.
            get { return this["Keys"] as String; }
            set { this["Keys"] = value; }
        }
        #endregion 

        #region Methods
        public static RequestGetProperties Create()
        {
            return new RequestGetProperties();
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
