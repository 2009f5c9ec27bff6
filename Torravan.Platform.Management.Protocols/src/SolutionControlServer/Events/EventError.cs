using System;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events
{
    /// <summary>
    /// EventError
    /// Name: EventError Id: 4
    /// </summary>
    [Serializable]
    public abstract class EventError : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message Name
        /// </summary>
        public const string MessageName = "EventError"; 

        /// <summary>
        /// Message Id
        /// </summary>
        public const int MessageId = 4;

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
            // ReferenceId links the error to the request that failed.
            get; set;             
        }
        /// <summary>
        /// Client attribute's setter and getter: int
        /// </summary>
        public abstract int Client
        {
            // Client echoes the value from the relevant request, if that request had one.
            get; set;             
        }
        /// <summary>
        /// ErrorCode attribute's setter and getter: Errors
        /// </summary>
        public abstract Errors ErrorCode
        {
            // ErrorCode uses the Errors enum. Per the factory documentation, 0 means no error and
            // 5 means Description holds the details.
            get; set;             
        }
        /// <summary>
        /// ControlObjectType attribute's setter and getter: ControlObjectType
        /// </summary>
        public abstract ControlObjectType ControlObjectType
        {
            // ControlObjectType is the kind of object the failed command targeted.
            get; set;             
        }
        /// <summary>
        /// ControlObjectId attribute's setter and getter: int
        /// </summary>
        public abstract int ControlObjectId
        {
            // ControlObjectId is the target's identifier, read together with ControlObjectType.
            get; set;             
        }
        /// <summary>
        /// Description attribute's setter and getter: string
        /// </summary>
        public abstract string Description
        {
            // Description carries the details of the failure, especially when ErrorCode reports a
            // failed execution.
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
        /// Constructor of the EventError class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected EventError(SerializationInfo info, StreamingContext context) : base(info, context) {}
        /// <summary>
        /// Constructor of the EventError class.
        /// </summary>
		internal EventError(){}
        #endregion
        
        #region Static Create Methods
        /// <summary>
        /// Factory: Creates an instance of the EventError class.
        /// </summary>
        /// <returns></returns>
        public static EventError Create()
        {
            // This creates the error event with all attributes unset, so ErrorCode takes the data
            // class's default.
            return new EventErrorData();
        }
        /// <summary>
        /// Factory: Creates an instance of the EventError class with a specified set of properties.
        /// </summary>

        /// <param name="client">Value that was assigned to the corresponding attribute in the relevant request, if any</param>        

        /// <param name="errorCode">Description of an error condition occurred. The currently defined values areas follows: 0 - No error occurred; 1 - The processing of this request is not supported by this release; 2 - Control Object not found; 3 - Control Object is not manageable by SCS; 4 - Operation cannot be performed in the current state; 5 - The command execution has failed. More details are reported in the Description attribute</param>        

        /// <param name="controlObjectType">Type of the target of control command, which can be one of these: 1 - Solution; 2 - Functional Module; 3 - Group; 4 - Configuration Server; 5 - Host; 6 - DAP; 7 - Solution Control Server</param>        

        /// <param name="controlObjectId">Identifier of the target of the control command, such as Host ID or Group ID</param>        

        /// <param name="description">Text description of this message</param>        

        /// <returns></returns>
        public static EventError Create(int client, Errors errorCode, ControlObjectType controlObjectType, int controlObjectId, string description)
        {
            // Every attribute except ReferenceId is set here. The reference is added separately so
            // the error can be matched to its request.
            return new EventErrorData(client, errorCode, controlObjectType, controlObjectId, description);
        }

        #endregion

        #region IMessage
        /// <summary>
        /// Returns a string representation of the message.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // This ToString hides and truncates, which keeps long error text short in logs.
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
                // Id is 9, which is the same number RequestDeactivateAlarm uses. Any lookup needs
                // the message direction as well as the Id to tell them apart.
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
