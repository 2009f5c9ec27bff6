using System;
using System.Runtime.Serialization;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using Torravan.Platform.Commons.Collections;

namespace Torravan.Platform.Management.Protocols.SolutionControlServer.Events
{
    /// <summary>
    /// EventXResponse
    /// Name: EventXResponse Id: 9
    /// </summary>
    [Serializable]
    public abstract class EventXResponse : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message Name
        /// </summary>
        public const string MessageName = "EventXResponse"; 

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
            // ReferenceId pairs this response with the RequestXRequest that produced it.
            get; set;             
        }
        /// <summary>
        /// EventData attribute's setter and getter: KeyValueCollection
        /// </summary>
        public abstract KeyValueCollection EventData
        {
            // EventData carries the server's free-form key-value reply.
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
        /// Constructor of the EventXResponse class.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected EventXResponse(SerializationInfo info, StreamingContext context) : base(info, context) {}
        /// <summary>
        /// Constructor of the EventXResponse class.
        /// </summary>
		internal EventXResponse(){}
        #endregion
        
        #region Static Create Methods
        /// <summary>
        /// Factory: Creates an instance of the EventXResponse class.
        /// </summary>
        /// <returns></returns>
        public static EventXResponse Create()
        {
            // This creates the response with no EventData.
            return new EventXResponseData();
        }
        /// <summary>
        /// Factory: Creates an instance of the EventXResponse class with a specified set of properties.
        /// </summary>

        /// <param name="eventData">Any key-value pairs that can be used to represent any internal command processed by or related to Solution Control Server</param>        

        /// <returns></returns>
        public static EventXResponse Create(KeyValueCollection eventData)
        {
            // The collection is passed as given to the data class. Whether it is copied is decided
            // there.
            return new EventXResponseData(eventData);
        }

        #endregion

        #region IMessage
        /// <summary>
        /// Returns a string representation of the message.
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            // This ToString hides and truncates, which keeps large payloads short in logs.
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
                // Id is 9, the same number RequestDeactivateAlarm uses. It must still match this
                // event's entry in the description.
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
