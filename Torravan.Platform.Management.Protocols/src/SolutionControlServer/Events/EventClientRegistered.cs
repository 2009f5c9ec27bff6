using System;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events
{
    /// <summary>
    /// EventClientRegistered
    /// Name: EventClientRegistered Id: 5
    /// </summary>
    [Serializable]
    public abstract class EventClientRegistered : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message Name
        /// </summary>
        public const string MessageName = "EventClientRegistered"; 

        /// <summary>
        /// Message Id
        /// </summary>
        public const int MessageId = 5;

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
        /// ReferenceId attribute's setter and getter: int
        /// </summary>
        public abstract int ReferenceId
        {
            // ReferenceId ties this registration event to the request it confirms.
            get; set;             
        }
        /// <summary>
        /// Client attribute's setter and getter: int
        /// </summary>
        public abstract int Client
        {
            // Client is the value assigned to the registered client application. It is the only
            // attribute the factory sets.
            get; set;             
        }

        /// <summary>
        /// Gets or sets the property referenced by a given property name.
        /// </summary>
        /// <param name="name">The property name that references a specified property.</param>
        /// <returns></returns>
        public abstract Object this[string name]
        {
            // Attribute access by name goes through the data class. Only the names it recognises
            // have any effect.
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
        /// Constructor of the EventClientRegistered class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected EventClientRegistered(SerializationInfo info, StreamingContext context) : base(info, context) {}
        /// <summary>
        /// Constructor of the EventClientRegistered class.
        /// </summary>
		internal EventClientRegistered(){}
        #endregion
        
        #region Static Create Methods
        /// <summary>
        /// Factory: Creates an instance of the EventClientRegistered class.
        /// </summary>
        /// <returns></returns>
        public static EventClientRegistered Create()
        {
            // This creates the event with no Client and no ReferenceId set.
            return new EventClientRegisteredData();
        }
        /// <summary>
        /// Factory: Creates an instance of the EventClientRegistered class with a specified set of properties.
        /// </summary>

        /// <param name="client">Encryption key assigned to the client application</param>        


        /// <returns></returns>
        public static EventClientRegistered Create(int client)
        {
            // This overload leaves ReferenceId unset, so the reference is supplied separately if
            // it is needed.
            return new EventClientRegisteredData(client);
        }

        #endregion

        #region IMessage
        /// <summary>
        /// Returns a string representation of the message.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // The parameterless ToString enables both hiding and truncation.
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
                // Id always returns 5. It has to stay aligned with the protocol description.
                return MessageId;
            }
        }
        /// <summary>
        /// Gets the endpoint.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // Endpoint is null until the data class sets end_point.
            get { return end_point; }
        }
        #endregion

        #region IProtocolDescriptionSupport
        /// <summary>
        /// The message description
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            // This is the shared factory description by default.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Identifier of protocol
        /// The protocol identifier is assigned by Framework when your code
        /// invokes the message channel's open method. 
        /// </summary>
        public int ProtocolId
        {
            // ProtocolId is 0 until an identifier is assigned.
            get { return protId; }
        }
        #endregion
    }
}
