using System;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events
{
    /// <summary>
    /// EventAlarmInfo
    /// Name: EventAlarmInfo Id: 3
    /// </summary>
    [Serializable]
    public abstract class EventAlarmInfo : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message Name
        /// </summary>
        public const string MessageName = "EventAlarmInfo"; 

        /// <summary>
        /// Message Id
        /// </summary>
        public const int MessageId = 3;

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
        /// ControlObjectType attribute's setter and getter: ControlObjectType
        /// </summary>
        public abstract ControlObjectType ControlObjectType
        {
            // ControlObjectType here describes the client that reports the alarm, not the target
            // of a command.
            get; set;             
        }
        /// <summary>
        /// ControlObjectId attribute's setter and getter: int
        /// </summary>
        public abstract int ControlObjectId
        {
            // ControlObjectId identifies the reporting client and is read together with
            // ControlObjectType.
            get; set;             
        }
        /// <summary>
        /// AlarmConditionId attribute's setter and getter: int
        /// </summary>
        public abstract int AlarmConditionId
        {
            // AlarmConditionId is what a later deactivate request or clearance uses to refer back
            // to this alarm.
            get; set;             
        }
        /// <summary>
        /// ActivationTime attribute's setter and getter: int
        /// </summary>
        public abstract int ActivationTime
        {
            // ActivationTime is an int timestamp. Its epoch and unit are not defined in this
            // class.
            get; set;             
        }
        /// <summary>
        /// ExpirationTimeout attribute's setter and getter: int
        /// </summary>
        public abstract int ExpirationTimeout
        {
            // ExpirationTimeout is in seconds. For example, with a value of 60 the alarm expires
            // unless the reporting client sends a heartbeat within 60 seconds to extend it.
            get; set;             
        }
        /// <summary>
        /// Description attribute's setter and getter: string
        /// </summary>
        public abstract string Description
        {
            // Description is human-readable text that goes with the alarm.
            get; set;             
        }
        /// <summary>
        /// AlarmDescription attribute's setter and getter: AlarmDescription
        /// </summary>
        public abstract AlarmDescription AlarmDescription
        {
            // AlarmDescription holds the alarm level. Per the factory documentation, values 4 to 6
            // repeat levels 1 to 3 for SNMP alarms.
            get; set;             
        }
        /// <summary>
        /// XkvData attribute's setter and getter: KeyValueCollection
        /// </summary>
        protected abstract KeyValueCollection XkvData
        {
            // XkvData is protected and is never set by the factory, so only the data class fills
            // it.
            get; set;             
        }
        /// <summary>
        /// ControlStatus attribute's setter and getter: int
        /// </summary>
        public abstract int ControlStatus
        {
            // ControlStatus uses the same 0 to 12 codes as the other events, with 0 meaning
            // undefined.
            get; set;             
        }

        /// <summary>
        /// Gets or sets the property referenced by a given property name.
        /// </summary>
        /// <param name="name">The property name that references a specified property.</param>
        /// <returns></returns>
        public abstract Object this[string name]
        {
            // Name lookup goes through the data class. Protected attributes are reachable only if
            // that class exposes them.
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
        /// Constructor of the EventAlarmInfo class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected EventAlarmInfo(SerializationInfo info, StreamingContext context) : base(info, context) {}
        /// <summary>
        /// Constructor of the EventAlarmInfo class.
        /// </summary>
		internal EventAlarmInfo(){}
        #endregion
        
        #region Static Create Methods
        /// <summary>
        /// Factory: Creates an instance of the EventAlarmInfo class.
        /// </summary>
        /// <returns></returns>
        public static EventAlarmInfo Create()
        {
            // This creates the alarm event with every attribute unset.
            return new EventAlarmInfoData();
        }
        /// <summary>
        /// Factory: Creates an instance of the EventAlarmInfo class with a specified set of properties.
        /// </summary>

        /// <param name="controlObjectType">Type of the reporting client. This attribute can be one of the following: 1 - Solution; 2 - Functional Module; 3 - Group; 4 - Configuration Server; 5 - Host; 6 - DAP; 7 - Solution Control Server</param>        

        /// <param name="controlObjectId">Identifier of the reporting client, such as Host ID or Group ID</param>        

        /// <param name="alarmConditionId">Unique identifier of the alarm reported by this message. The identifier is used for later identification of alarm clearance</param>        

        /// <param name="activationTime">The timestamp of the activated alarm</param>        

        /// <param name="expirationTimeout">Alarm expiration time in seconds. An active alarm will expire unless a regular HeartBeat request is sent by the reporting client to extend the alarm expiration timeout</param>        

        /// <param name="description">Text description of this message</param>        

        /// <param name="alarmDescription">Alarm level, which can be one of these: 1 - Application is OK; 2 - Component is in non-normal state, but it can continue performing its functions; 3 - Component is in non-normal state and cannot perform its functions; 4 - SNMP alarm - Application is OK; 5 - SNMP alarm - Component is in non-normal state but can continue to perform its functions; 6 - SNMP alarm - Component is in non-normal state and cannot perform its functions</param>        

        /// <param name="controlStatus">Processing status of the control command, which can be one of the following: 0 - Undefined; 1 - Start Pending; 2 - Start In Progress; 3 - Start Routing; 4 - Start Routed; 5 - Start Success; 6 - Start Failure; 7 - Stop Pending; 8 - Stop In Progress; 9 - Stop Routing; 10 - Stop Routed; 11 - Stop Success; 12 - Stop Failure</param>        

        /// <returns></returns>
        public static EventAlarmInfo Create(ControlObjectType controlObjectType, int controlObjectId, int alarmConditionId, int activationTime, int expirationTimeout, string description, AlarmDescription alarmDescription, int controlStatus)
        {
            // All public attributes except ReferenceId are set here. XkvData stays empty, and
            // ExpirationTimeout is passed through as given in seconds.
            return new EventAlarmInfoData(controlObjectType, controlObjectId, alarmConditionId, activationTime, expirationTimeout, description, alarmDescription, controlStatus);
        }

        #endregion

        #region IMessage
        /// <summary>
        /// Returns a string representation of the message.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // This ToString hides sensitive values and truncates long strings.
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
                // Id always returns 3. It must match the protocol description.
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
            // This is the shared description unless it has been replaced for this instance.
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
