using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Assign one or several properties ("key-value" sets) to one user contact.
    /// The person id can be set of can be dynamically obtained from the default ESP session.
    /// Deletion of the keys is possible when the key is to be removed by sending the key with empty values and setting the replacement flag.
    /// </summary>
    [Serializable]
    public class RequestSetProperties: AbstractMessage
    {
        #region Constants
        /// <summary>
        /// Paired with EventSetProperties (153).
        /// </summary>
        public const string MessageName = "RequestSetProperties";
        public const int	MessageId = 53;
    	#endregion	
        
        #region Constructor
        
        public RequestSetProperties()
        {
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion

        #region Properties

        /// <summary>
        /// ID of the person for which to set the property group
        /// </summary>
        [XmlSerializable]
        public NullableInt PersonId
        {
            // May be left unset, in which case the person can be taken from the default session.
            get { return this["PersonId"] as NullableInt; }
            set { this["PersonId"] = value; }
        }

        /// <summary>
        /// The list of name-value pairs, one for each key to set.
        /// Note:  The name must be unique and preferably use keys of profile.
        /// The value must be non-blank string.
        /// If the empty value is sent from the client it means that the field must be set to empty value on the database.
        /// </summary>
        [XmlSerializable]
        public KeyValueCollection Properties
        {
            // An empty value sets the stored field to empty rather than skipping it; duplicate
            // names are not allowed.
            get { return this["Properties"] as KeyValueCollection; }
            set { this["Properties"] = value; }
        }
        
           
        #endregion 

        #region Methods
        public static RequestSetProperties Create()
        {
            return new RequestSetProperties();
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
