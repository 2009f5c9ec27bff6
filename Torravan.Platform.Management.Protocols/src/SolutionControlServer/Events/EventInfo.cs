using System;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events
{
    /// <summary>
    /// EventInfo
    /// Name: EventInfo Id: 1
    /// </summary>
    [Serializable]
    public abstract class EventInfo : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message Name
        /// </summary>
        public const string MessageName = "EventInfo"; 

        /// <summary>
        /// Message Id
        /// </summary>
        public const int MessageId = 1;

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
            // Client is an int. The factory documentation calls it the key assigned to the client
            // application.
            get; set;             
        }
        /// <summary>
        /// ControlObjectType attribute's setter and getter: ControlObjectType
        /// </summary>
        public abstract ControlObjectType ControlObjectType
        {
            // ControlObjectType tells what kind of object ControlObjectId refers to, so the two
            // must be read together.
            get; set;             
        }
        /// <summary>
        /// ControlObjectId attribute's setter and getter: int
        /// </summary>
        public abstract int ControlObjectId
        {
            // ControlObjectId is only meaningful in the context of ControlObjectType; the same
            // number can name a host or a group.
            get; set;             
        }
        /// <summary>
        /// ObjectStatus attribute's setter and getter: int
        /// </summary>
        protected abstract int ObjectStatus
        {
            // ObjectStatus is protected and has no public accessor. The factory never sets it, so
            // only the data class fills it in.
            get; set;             
        }
        /// <summary>
        /// Description attribute's setter and getter: string
        /// </summary>
        public abstract string Description
        {
            // Description is free text for people to read and is not a code to branch on.
            get; set;             
        }
        /// <summary>
        /// ExecutionMode attribute's setter and getter: ApplicationExecutionMode
        /// </summary>
        public abstract ApplicationExecutionMode ExecutionMode
        {
            // ExecutionMode carries the target execution mode. The factory documents 0 as not
            // specified.
            get; set;             
        }
        /// <summary>
        /// ControlStatus attribute's setter and getter: int
        /// </summary>
        public abstract int ControlStatus
        {
            // ControlStatus is a plain int, not an enum. The codes the factory documents run from
            // 0 (undefined) to 12 (stop failure).
            get; set;             
        }

        /// <summary>
        /// Gets or sets the property referenced by a given property name.
        /// </summary>
        /// <param name="name">The property name that references a specified property.</param>
        /// <returns></returns>
        public abstract Object this[string name]
        {
            // Name lookup goes through the data class, which decides which of these attributes are
            // writable.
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
        /// Constructor of the EventInfo class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected EventInfo(SerializationInfo info, StreamingContext context) : base(info, context) {}
        /// <summary>
        /// Constructor of the EventInfo class.
        /// </summary>
		internal EventInfo(){}
        #endregion
        
        #region Static Create Methods
        /// <summary>
        /// Factory: Creates an instance of the EventInfo class.
        /// </summary>
        /// <returns></returns>
        public static EventInfo Create()
        {
            // The parameterless factory leaves every attribute unset. Typed getters then return
            // whatever the data class uses as a default.
            return new EventInfoData();
        }
        /// <summary>
        /// Factory: Creates an instance of the EventInfo class with a specified set of properties.
        /// </summary>

        /// <param name="client">Encryption key assigned to the client application</param>        

        /// <param name="controlObjectType">Type of the target of control command, which can be one of these: 1 - Solution; 2 - Functional Module; 3 - Group; 4 - Configuration Server; 5 - Host; 6 - DAP; 7 - Solution Control Server</param>        

        /// <param name="controlObjectId">Identifier of the target of the control command, such as Host ID or Group ID</param>        

        /// <param name="description">Text description of this message</param>        

        /// <param name="executionMode">Target execution mode of the client application. Depending on the value of this attribute, the Solution Control Server can issue additional requests, such as start requests to this client application. Allowed values for the ExecutionMode attribute; 0 - Not Specified; 1 - Any; 2 - Primary; 3 - Backup</param>        

        /// <param name="controlStatus">Processing status of the control command, which can be one of these: 0 - Undefined; 1 - Start Pending; 2 - Start In Progress; 3 - Start Routing; 4 - Start Routed; 5 - Start Success; 6 - Start Failure; 7 - Stop Pending; 8 - Stop In Progress; 9 - Stop Routing; 10 - Stop Routed; 11 - Stop Success; 12 - Stop Failure</param>        

        /// <returns></returns>
        public static EventInfo Create(int client, ControlObjectType controlObjectType, int controlObjectId, string description, ApplicationExecutionMode executionMode, int controlStatus)
        {
            // This overload sets everything except ReferenceId and ObjectStatus. A status value of
            // 0 means undefined, not success.
            return new EventInfoData(client, controlObjectType, controlObjectId, description, executionMode, controlStatus);
        }

        #endregion

        #region IMessage
        /// <summary>
        /// Returns a string representation of the message.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // This ToString hides sensitive values and truncates long text.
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
                // Id always returns 1. It has to match the event's identifier in the protocol
                // description.
                return MessageId;
            }
        }
        /// <summary>
        /// Gets the endpoint.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // Endpoint is null until the data class assigns end_point.
            get { return end_point; }
        }
        #endregion

        #region IProtocolDescriptionSupport
        /// <summary>
        /// The message description
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            // This returns the shared description unless it has been replaced for this instance.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Identifier of protocol
        /// The protocol identifier is assigned by Framework when your code
        /// invokes the message channel's open method. 
        /// </summary>
        public int ProtocolId
        {
            // ProtocolId stays 0 until the channel assigns an identifier.
            get { return protId; }
        }
        #endregion
    }
}
