using System;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events
{
    /// <summary>
    /// EventEnvironmentInfo
    /// Name: EventEnvironmentInfo Id: 11
    /// </summary>
    [Serializable]
    public abstract class EventEnvironmentInfo : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message Name
        /// </summary>
        public const string MessageName = "EventEnvironmentInfo"; 

        /// <summary>
        /// Message Id
        /// </summary>
        public const int MessageId = 11;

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
            // ReferenceId links this event to the request it answers, when there is one.
            get; set;             
        }
        /// <summary>
        /// Client attribute's setter and getter: int
        /// </summary>
        public abstract int Client
        {
            // Client identifies the client application the environment data is for.
            get; set;             
        }
        /// <summary>
        /// EventData attribute's setter and getter: KeyValueCollection
        /// </summary>
        public abstract KeyValueCollection EventData
        {
            // EventData carries the environment settings as key-value pairs.
            get; set;             
        }
        /// <summary>
        /// XkvData attribute's setter and getter: KeyValueCollection
        /// </summary>
        protected abstract KeyValueCollection XkvData
        {
            // XkvData is protected and is filled only by the data class.
            get; set;             
        }

        /// <summary>
        /// Gets or sets the property referenced by a given property name.
        /// </summary>
        /// <param name="name">The property name that references a specified property.</param>
        /// <returns></returns>
        public abstract Object this[string name]
        {
            // Name lookup goes through the data class.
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
        /// Constructor of the EventEnvironmentInfo class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected EventEnvironmentInfo(SerializationInfo info, StreamingContext context) : base(info, context) {}
        /// <summary>
        /// Constructor of the EventEnvironmentInfo class.
        /// </summary>
		internal EventEnvironmentInfo(){}
        #endregion
        
        #region Static Create Methods
        /// <summary>
        /// Factory: Creates an instance of the EventEnvironmentInfo class.
        /// </summary>
        /// <returns></returns>
        public static EventEnvironmentInfo Create()
        {
            // This creates the event with no Client and no EventData.
            return new EventEnvironmentInfoData();
        }
        /// <summary>
        /// Factory: Creates an instance of the EventEnvironmentInfo class with a specified set of properties.
        /// </summary>

        /// <param name="client">Encryption key assigned to the client application</param>        

        /// <param name="eventData">Represents any key-value pairs that can be used to configure client class instances inside Solution Control Server</param>        

        /// <returns></returns>
        public static EventEnvironmentInfo Create(int client, KeyValueCollection eventData)
        {
            // The collection is passed as given to the data class.
            return new EventEnvironmentInfoData(client, eventData);
        }

        #endregion

        #region IMessage
        /// <summary>
        /// Returns a string representation of the message.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // This ToString hides and truncates.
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
                // Id always returns 11. It must match the protocol description.
                return MessageId;
            }
        }
        /// <summary>
        /// Gets the endpoint.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // Endpoint is null until the data class assigns it.
            get { return end_point; }
        }
        #endregion

        #region IProtocolDescriptionSupport
        /// <summary>
        /// The message description
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            // This is the shared description by default.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Identifier of protocol
        /// The protocol identifier is assigned by Framework when your code
        /// invokes the message channel's open method. 
        /// </summary>
        public int ProtocolId
        {
            // ProtocolId is 0 until it is assigned.
            get { return protId; }
        }
        #endregion
    }
}
