using System;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events
{
    /// <summary>
    /// EventCustomInfo
    /// Name: EventCustomInfo Id: 10
    /// </summary>
    [Serializable]
    public abstract class EventCustomInfo : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message Name
        /// </summary>
        public const string MessageName = "EventCustomInfo"; 

        /// <summary>
        /// Message Id
        /// </summary>
        public const int MessageId = 10;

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
            // Client identifies the client application involved.
            get; set;             
        }
        /// <summary>
        /// ControlObjectType attribute's setter and getter: ControlObjectType
        /// </summary>
        public abstract ControlObjectType ControlObjectType
        {
            // ControlObjectType is the kind of object ControlObjectId refers to.
            get; set;             
        }
        /// <summary>
        /// ControlObjectId attribute's setter and getter: int
        /// </summary>
        public abstract int ControlObjectId
        {
            // ControlObjectId is read together with ControlObjectType.
            get; set;             
        }
        /// <summary>
        /// CustomData attribute's setter and getter: byte[]
        /// </summary>
        public abstract byte[] CustomData
        {
            // CustomData is raw bytes with no structure defined in this class. The sender and the
            // receiver must agree on its format.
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
        /// Constructor of the EventCustomInfo class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected EventCustomInfo(SerializationInfo info, StreamingContext context) : base(info, context) {}
        /// <summary>
        /// Constructor of the EventCustomInfo class.
        /// </summary>
		internal EventCustomInfo(){}
        #endregion
        
        #region Static Create Methods
        /// <summary>
        /// Factory: Creates an instance of the EventCustomInfo class.
        /// </summary>
        /// <returns></returns>
        public static EventCustomInfo Create()
        {
            // This creates the event with CustomData unset.
            return new EventCustomInfoData();
        }
        /// <summary>
        /// Factory: Creates an instance of the EventCustomInfo class with a specified set of properties.
        /// </summary>

        /// <param name="client">Encryption key assigned to the client application</param>        

        /// <param name="controlObjectType">Type of the target of control command, which can be one of these: 1 - Solution; 2 - Functional Module; 3 - Group; 4 - Configuration Server; 5 - Host; 6 - DAP; 7 - Solution Control Server</param>        

        /// <param name="controlObjectId">Identifier of the target of the control command, such as Host ID or Group ID</param>        

        /// <param name="customData">Custom data, which can be sent either to or from another application in the environment. It can be specially handled by the Solution Control Server application based on configuration settings.</param>        

        /// <returns></returns>
        public static EventCustomInfo Create(int client, ControlObjectType controlObjectType, int controlObjectId, byte[] customData)
        {
            // The byte array is passed as given. If the caller changes the array after this call,
            // the message may also change unless the data class takes a copy.
            return new EventCustomInfoData(client, controlObjectType, controlObjectId, customData);
        }

        #endregion

        #region IMessage
        /// <summary>
        /// Returns a string representation of the message.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // This ToString hides sensitive values and truncates long output, which matters for
            // large byte payloads.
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
                // Id always returns 10. It must match the protocol description.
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
