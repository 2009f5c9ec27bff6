using System;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Requests.Alarms
{
    /// <summary>
    /// RequestDeactivateAlarms
    /// Name: RequestDeactivateAlarms Id: 10
    /// </summary>
    [Serializable]
    public abstract class RequestDeactivateAlarms : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message Name
        /// </summary>
        public const string MessageName = "RequestDeactivateAlarms"; 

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
            // ReferenceId is the only typed attribute this request declares. Anything else has to
            // go through the name indexer.
            get; set;             
        }

        /// <summary>
        /// Gets or sets the property referenced by a given property name.
        /// </summary>
        /// <param name="name">The property name that references a specified property.</param>
        /// <returns></returns>
        public abstract Object this[string name]
        {
            // Lookup goes by property name. The data class decides which names are readable and
            // which are writable.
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
        /// Constructor of the RequestDeactivateAlarms class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected RequestDeactivateAlarms(SerializationInfo info, StreamingContext context) : base(info, context) {}
        /// <summary>
        /// Constructor of the RequestDeactivateAlarms class.
        /// </summary>
		internal RequestDeactivateAlarms(){}
        #endregion
        
        #region Static Create Methods
        /// <summary>
        /// Factory: Creates an instance of the RequestDeactivateAlarms class.
        /// </summary>
        /// <returns></returns>
        public static RequestDeactivateAlarms Create()
        {
            // There is no overload that takes arguments, because the request has no attributes
            // beyond ReferenceId to supply at creation.
            return new RequestDeactivateAlarmsData();
        }

        #endregion

        #region IMessage
        /// <summary>
        /// Returns a string representation of the message.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // The parameterless ToString hides sensitive values and truncates long strings, so its
            // output is suitable for logs.
            return ToString(true, true);
        }
        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        public string Name
        {
            get
            {
                // Name returns the constant, not per-instance data.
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
                // Id always returns 10. That number has to match this request's identifier in the
                // protocol description.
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
            // The description returned here is the shared factory description unless this instance
            // has been given another.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Identifier of protocol
        /// The protocol identifier is assigned by Framework when your code
        /// invokes the message channel's open method. 
        /// </summary>
        public int ProtocolId
        {
            // ProtocolId returns 0 until the channel assigns an identifier through the data class.
            get { return protId; }
        }
        #endregion
    }
}
