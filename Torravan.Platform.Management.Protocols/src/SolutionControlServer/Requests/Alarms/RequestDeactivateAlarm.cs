using System;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms
{
    /// <summary>
    /// RequestDeactivateAlarm
    /// Name: RequestDeactivateAlarm Id: 9
    /// </summary>
    [Serializable]
    public abstract class RequestDeactivateAlarm : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message Name
        /// </summary>
        public const string MessageName = "RequestDeactivateAlarm"; 

        /// <summary>
        /// Message Id
        /// </summary>
        public const int MessageId = 9;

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
            // ReferenceId pairs this request with the server's reply, so a value set here should
            // come back on the matching event.
            get; set;             
        }
        /// <summary>
        /// AlarmConditionId attribute's setter and getter: int
        /// </summary>
        public abstract int AlarmConditionId
        {
            // AlarmConditionId picks the alarm to deactivate; the one-argument factory sets it,
            // and the parameterless factory leaves it for the caller to assign.
            get; set;             
        }

        /// <summary>
        /// Gets or sets the property referenced by a given property name.
        /// </summary>
        /// <param name="name">The property name that references a specified property.</param>
        /// <returns></returns>
        public abstract Object this[string name]
        {
            // The indexer reads and writes attributes by their property name, so it must accept
            // the same names that Contains reports.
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
        /// Constructor of the RequestDeactivateAlarm class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected RequestDeactivateAlarm(SerializationInfo info, StreamingContext context) : base(info, context) {}
        /// <summary>
        /// Constructor of the RequestDeactivateAlarm class.
        /// </summary>
		internal RequestDeactivateAlarm(){}
        #endregion
        
        #region Static Create Methods
        /// <summary>
        /// Factory: Creates an instance of the RequestDeactivateAlarm class.
        /// </summary>
        /// <returns></returns>
        public static RequestDeactivateAlarm Create()
        {
            // The only concrete type behind this abstract class is RequestDeactivateAlarmData.
            // Callers get an instance through this factory because the constructor is internal.
            return new RequestDeactivateAlarmData();
        }
        /// <summary>
        /// Factory: Creates an instance of the RequestDeactivateAlarm class with a specified set of properties.
        /// </summary>

        /// <param name="alarmConditionId">Identifier of the alarm to be deactivated in the Configuration Database</param>        

        /// <returns></returns>
        public static RequestDeactivateAlarm Create(int alarmConditionId)
        {
            // This overload sets only AlarmConditionId. ReferenceId stays unset until the caller
            // or the channel assigns it.
            return new RequestDeactivateAlarmData(alarmConditionId);
        }

        #endregion

        #region IMessage
        /// <summary>
        /// Returns a string representation of the message.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // The parameterless ToString passes true for both hide and truncate. Logging a message
            // this way therefore masks sensitive values and shortens long strings.
            return ToString(true, true);
        }
        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        public string Name
        {
            get
            {
                // Name returns the constant MessageName, which is identical on every instance.
                // Name-based lookups can rely on it without reading instance state.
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
                // Id always returns MessageId, which is 9 here. The number has to stay equal to
                // the identifier the protocol description uses for this request.
                return MessageId;
            }
        }
        /// <summary>
        /// Gets the endpoint.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // Endpoint stays null until the data class sets end_point through its endpoint-support
            // setter.
            get { return end_point; }
        }
        #endregion

        #region IProtocolDescriptionSupport
        /// <summary>
        /// The message description
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            // protocolDescr starts as the factory's shared description. SetProtocolDescription in
            // the data class can replace it for a single instance.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Identifier of protocol
        /// The protocol identifier is assigned by Framework when your code
        /// invokes the message channel's open method. 
        /// </summary>
        public int ProtocolId
        {
            // protId keeps its default of 0 until SetProtocolId is called on the data class.
            get { return protId; }
        }
        #endregion
    }
}
