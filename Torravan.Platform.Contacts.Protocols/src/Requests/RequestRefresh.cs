using System;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Contacts.Protocols.ContactServer.Requests
{
    /// <summary>
    /// Reload service.
    /// Refresh the subjects that Contact Server has already read from configuration.
    /// </summary>
    [Serializable]
    public class RequestRefresh: AbstractMessage
    {
        #region Constants
        /// <summary>
        /// Request id 60; no matching event is defined among these messages.
        /// </summary>
        public const string MessageName = "RequestRefresh";
        public const int	MessageId = 60;
    	#endregion	
        
        #region Constructor
        
        public RequestRefresh()
        {
			protocolDescr = UniversalContactServerProtocol.Description;
        }

        #endregion

        #region Properties
        /// <summary>
        /// The index to be refreshed
        /// </summary>
        [XmlSerializable]
        public NullableIndexNameType IndexName
        {
            // Selects which index to refresh; null leaves the choice to the server.
            get { return this["IndexName"] as NullableIndexNameType; }
            set { this["IndexName"] = value; }
        }
      
        /// <summary>
        /// Comma separated list of persistent attributes to refresh
        /// </summary>
        [XmlSerializable]
        public String Persistents
        {
            // Comma-separated, unlike the dot-separated keys of the properties requests; for
            // example, "a,b" names two attributes.
            get { return this["Persistents"] as String; }
            set { this["Persistents"] = value; }
        }

        /// <summary>
        /// Fully qualified XML file path to be refreshed
        /// </summary>
        [XmlSerializable]
        public String File
        {
            // Must be a fully qualified path to an XML file.
            get { return this["File"] as String; }
            set { this["File"] = value; }
        }
        
        /// <summary>
        /// A text (preferably in XML format) to query the index
        /// </summary>
        [XmlSerializable]
        public String Query
        {
            get { return this["Query"] as String; }
            set { this["Query"] = value; }
        }
        #endregion 

        #region Methods
        public static RequestRefresh Create()
        {
            return new RequestRefresh();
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
