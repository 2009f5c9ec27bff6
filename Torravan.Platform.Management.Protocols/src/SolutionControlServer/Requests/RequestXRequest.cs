using System;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests
{
    /// <summary>
    /// RequestXRequest
    /// Name: RequestXRequest Id: 21
    /// </summary>
    [Serializable]
    public abstract class RequestXRequest : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message Name
        /// </summary>
        public const string MessageName = "RequestXRequest"; 

        /// <summary>
        /// Message Id
        /// </summary>
        public const int MessageId = 21;

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        protected Endpoint end_point;

        /// <summary>
        /// Protocol identifier.
        /// </summary>
        protected int protId;

        #region Public Properties
        /// <summary>
        /// RequestData attribute's setter and getter: KeyValueCollection
        /// </summary>
        public abstract KeyValueCollection RequestData
        {
            // RequestData holds the free-form key-value command that is sent to the server.
            get; set;             
        }
        /// <summary>
        /// XkvData attribute's setter and getter: KeyValueCollection
        /// </summary>
        protected abstract KeyValueCollection XkvData
        {
            // XkvData is protected, so it never appears among the public attributes. Only the data
            // class can read or write it.
            get; set;             
        }

        /// <summary>
        /// Gets or sets the property referenced by a given property name.
        /// </summary>
        /// <param name="name">The property name that references a specified property.</param>
        /// <returns></returns>
        public abstract Object this[string name]
        {
            // Name lookup covers the attributes the data class exposes. Whether the protected
            // XkvData is reachable by name depends on that class.
            get; set; 
        }
        /// <summary>
        /// Determines whether the message contains a specified property
        /// </summary>
        /// <param name="name">The property name that references a specified property.</param>
        /// <returns>
        /// <c>True</c> if the message contains a specified property<br/>
        /// <c>false</c> if the message does not contain a specified property<br/>
        /// </returns>
        public abstract bool Contains(string name); 
        /// <summary>
        /// Gets all attributes of the message and converts their names and values to a string representation.
        /// </summary>
        /// <param name="hide">Hides a sensitive information if true </param>
        /// <param name="truncate">Truncates a long string if true</param>
        /// <returns>String with all attributes and their values</returns>
        public abstract String ToString(bool hide, bool truncate);
        #endregion
        /// <summary>
        /// Message Description
        /// </summary>
        protected ProtocolDescription protocolDescr = SolutionControlServerProtocolFactory.protocolDescription;

        #region Constructor
        /// <summary>
        /// Constructor of the RequestXRequest class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected RequestXRequest(SerializationInfo info, StreamingContext context) : base(info, context) {}
        /// <summary>
        /// Constructor of the RequestXRequest class.
        /// </summary>
		internal RequestXRequest(){}
        #endregion
        
        #region Static Create Methods
        /// <summary>
        /// Factory: Creates an instance of the RequestXRequest class.
        /// </summary>
        /// <returns></returns>
        public static RequestXRequest Create()
        {
            // This creates an empty command. The caller must set RequestData before sending if the
            // server expects content.
            return new RequestXRequestData();
        }
        /// <summary>
        /// Factory: Creates an instance of the RequestXRequest class with a specified set of properties.
        /// </summary>

        /// <param name="requestData">Any key-value pairs that can be used to configure an internal command executed and processed inside Solution Control Server </param>        

        /// <returns></returns>
        public static RequestXRequest Create(KeyValueCollection requestData)
        {
            // The collection is handed straight to the data class's constructor. Whether it is
            // copied there cannot be seen from this code.
            return new RequestXRequestData(requestData);
        }

        #endregion

        #region IMessage
        /// <summary>
        /// Returns a string representation of the message.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // This ToString applies hiding and truncation, which keeps large key-value payloads
            // short in log output.
            return ToString(true, true);
        }
        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        public string Name
        {
            get
            {
                // Name returns the constant message name.
                return MessageName;
            }
        }
        /// <summary>
        /// Gets the identifier of the message.
        /// </summary>
        public int Id
        {
            get
            {
                // Id always returns 21. It has to match the identifier of this request in the
                // protocol description.
                return MessageId;
            }
        }
        /// <summary>
        /// Gets the endpoint.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // Endpoint is null until the data class sets it.
            get { return end_point; }
        }
        #endregion

        #region IProtocolDescriptionSupport
        /// <summary>
        /// The message description
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            // This returns the shared factory description unless the instance's description has
            // been replaced.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Identifier of protocol
        /// The protocol identifier is assigned by Framework when your code
        /// invokes the message channel's open method. 
        /// </summary>
        public int ProtocolId
        {
            // ProtocolId returns 0 until the channel assigns an identifier.
            get { return protId; }
        }
        #endregion
    }
}
