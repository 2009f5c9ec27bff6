namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Agent
{
    using System;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;

    /// <summary>
    ///  This request initiates the process by which an agent indicates that he or she is not ready to accept calls, and that reason for the state, if one was provided. This request supersedes RequestSetDNDOn. 
    ///  <br/><br/> Corresponding Structure: 
    /// AgentReadyRequestData  Expected Event: Event.Ok or Event.Error. 
    ///  <br/><br/>  Return Type: ResponseFuture
    /// </summary>
    [Serializable]
    public abstract class RequestAgentNotReady : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Request name  RequestAgentNotReady. 
        /// RequestAgentNotReady::MessageName
        /// </summary>
        public const string MessageName = "RequestAgentNotReady";

        /// <summary>
        /// Numeric ID of the message RequestAgentNotReady.
        /// RequestAgentNotReady::MessageId
        /// </summary>
        public const int MessageId = 11; 

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        protected Endpoint end_point;

        /// <summary>
        /// Protocol ID of the message.
        /// </summary>
        protected int protId;

        #region Private constructors

        /// <summary>
        /// Constructor of this class is intentionally marked internal
        /// in order to prevent instantiation of this class from outside
        /// of the context of this package.
        /// </summary>
        internal RequestAgentNotReady()
        {
        }

        #endregion Private constructors

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <returns> The new instance of RequestAgentNotReady </returns>
        public static RequestAgentNotReady Create()
        {
            // Returns the concrete RequestAgentNotReadyData with no fields filled in, so ThisDN,
            // AgentWorkMode and any other fields must be set through the properties before the
            // request is used. The class is abstract and its constructor is internal, so code
            // outside this assembly can get an instance only from factories like these.
            return new RequestAgentNotReadyData();
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="agentWorkMode">Work mode for the Agent</param>
        /// <param name="thisQueue">The Agent Group in whose context the Agent is being made Not Ready.</param>
        /// <param name="reasons">Arbitrary user-defined data, which is returned to the client in the EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</param>
        /// <param name="extensions">Client-provided extensions to the request.</param>
        /// <returns> The new instance of RequestAgentNotReady </returns>
        public static RequestAgentNotReady Create(string thisDN, AgentWorkMode agentWorkMode, string thisQueue, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // The arguments are positional. thisDN and thisQueue are both strings, and reasons and
            // extensions are both KeyValueCollection, so swapping either pair still compiles but
            // puts each value in the other's parameter.
            return new RequestAgentNotReadyData(thisDN, agentWorkMode, thisQueue, reasons, extensions);
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="agentWorkMode">Work mode for the Agent</param>
        /// <returns> The new instance of RequestAgentNotReady </returns>
        public static RequestAgentNotReady Create(string thisDN, AgentWorkMode agentWorkMode)
        {
            // Only the DN and work mode are passed here. thisQueue, reasons and extensions are
            // left to the derived type, so set them through the properties if the request needs
            // them.
            return new RequestAgentNotReadyData(thisDN, agentWorkMode);
        }

        /// <summary>
        /// Name of the current message.
        /// </summary>
        public string Name
        {
            // This is always the constant "RequestAgentNotReady", whatever the runtime type.
            get { return MessageName; }
        }

        /// <summary>
        /// Id of the current message.
        /// </summary>
        public int Id
        {
            // This is always 11. Each request class in this group has its own MessageId, running
            // from 11 to 23, and no two of them share a value.
            get { return MessageId; }
        }

        /// <summary>
        /// Returns a string representation of the current message.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // This passes hide = true and truncate = true, so the default text masks some
            // parameter values and shortens long bodies. ToString(false, false) gives the full
            // form, and anything written from it then carries the unmasked values.
            return ToString(true, true);
        }

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // This reads the protected end_point field, which this class never assigns, so the
            // value is whatever a derived class stores there. The property is virtual, so a
            // derived class may also override it outright.
            get { return this.end_point; }           
        }

        /// <summary>
        /// Attribute ThisDN
        ///<para>Identifier to the Configuration Database of the client sending this request. The client must be configured as an Agent.</para>
        ///<para>Refer to attribute in structure <c>AgentReadyRequestData</c>.</para>
        /// </summary>
        public abstract string ThisDN
        {
            // ThisDN should identify a DN configured as an Agent. The accessors are abstract, so
            // storage, defaults and any checking of the value belong to the derived class.
            get;
            set;
        }

        /// <summary>
        /// Attribute AgentWorkMode
        ///<para>Work mode for the Agent</para>
        ///<para>Refer to attribute in structure <c>AgentReadyRequestData</c>.</para>
        /// </summary>
        public abstract AgentWorkMode AgentWorkMode
        {
            // The accessors are abstract, so what AgentWorkMode holds when it is never set is
            // decided by the derived class, not here.
            get;
            set;
        }

        /// <summary>
        /// Attribute ThisQueue
        ///<para>The Agent Group in whose context the Agent is being made Ready or Not Ready. This attribute is only used in agent-groups configurations in Premise systems.</para>
        ///<para>Refer to attribute in structure <c>AgentReadyRequestData</c>.</para>
        /// </summary>
        public abstract string ThisQueue
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Reasons
        ///<para>Arbitrary user-defined data, which is returned to the client in the EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</para>
        ///<para>Refer to attribute in structure <c>AgentReadyRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection Reasons
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Extensions
        ///<para>Client-provided extensions to the request.</para>
        ///<para>Refer to attribute in structure <c>AgentReadyRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection Extensions
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute ReferenceID
        /// </summary>
        public abstract int ReferenceID
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value of the property by a key.
        /// </summary>
        /// <value>
        /// A value of the property.
        /// </value>
        public abstract object this[string name] { get; set; }

        /// <summary>
        /// Check the existence of parameter.
        /// </summary>
        /// <param name="name">The name of the parameter.</param>
        /// <returns>
        /// TRUE if parameter with such name exists. Otherwise, FALSE.
        /// </returns>
        public abstract bool Contains(string name);

        /// <summary>
        /// Returns a string representation of the current message.
        /// </summary>
        /// <param name="hide">Whether to hide values of some parameters</param>
        /// <param name="truncate">Whether to hide truncate message body if it is too long</param>
        /// <returns>A string that represents the current object.</returns>
        public abstract string ToString(bool hide, bool truncate);

        #region Description

        /// <summary>
        /// Internal protocol description
        /// </summary>
        protected ProtocolDescription protocolDescr = TServerProtocolFactory.protocolDescription;

        /// <summary>
        /// Protocol description of the message.
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            // protocolDescr was set by the field initializer from the static
            // TServerProtocolFactory.protocolDescription when this instance was created. A later
            // change to that static reaches only messages created afterwards, unless a derived
            // class reassigns the protected field.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Message protocol ID.
        /// </summary>
        public int ProtocolId
        {
            // protId is never assigned in this class, so ProtocolId stays 0, the int default,
            // unless a derived class sets it.
            get { return protId; }
        }

        #endregion Description
    }
}
