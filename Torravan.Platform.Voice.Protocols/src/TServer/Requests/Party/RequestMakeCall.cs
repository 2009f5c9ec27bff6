namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    using System;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;

    /// <summary>
    ///  This request initiates a new call to a specific agent, place, agent group, place group (or equivalent configuration objects in a particular environment). 
    ///  <br/><br/> Corresponding Structure: 
    /// MakeCallRequestData 
    ///  <br/><br/> Expected Event: Event.Initiated or Event.Error. 
    ///  <br/><br/>  Return Type: ResponseFuture
    /// </summary>
    [Serializable]
    public abstract class RequestMakeCall : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Request name  RequestMakeCall. 
        /// RequestMakeCall::MessageName
        /// </summary>
        public const string MessageName = "RequestMakeCall";

        /// <summary>
        /// Numeric ID of the message RequestMakeCall.
        /// RequestMakeCall::MessageId
        /// </summary>
        public const int MessageId = 14; 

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
        internal RequestMakeCall()
        {
        }

        #endregion Private constructors

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <returns> The new instance of RequestMakeCall </returns>
        public static RequestMakeCall Create()
        {
            // Returns the concrete RequestMakeCallData with no fields filled in, so at least
            // ThisDN, OtherDN and MakeCallType have to be set through the properties before the
            // request is used. Outside code cannot subclass or construct this type directly,
            // because the class is abstract and its constructor is internal.
            return new RequestMakeCallData();
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="otherDN">The DN where the call is to go.
        /// Refer to attribute in structure <c>MakeCallRequestData</c>.</param>
        /// <param name="makeCallType">The type of the call to make.</param>
        /// <param name="location">Indicates how to handle the location.</param>
        /// <param name="userData">Contact information for party addressed in this call. This information is passed to an outbound dialer to attempt to establish a call to the party. This attribute is not used on inbound calls because the dialer already dialed the number.</param>
        /// <param name="reasons">Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.
        /// Refer to attribute in structure <c>MakeCallRequestData</c>.</param>
        /// <param name="extensions">Client-provided extensions to the request.</param>
        /// <returns> The new instance of RequestMakeCall </returns>
        public static RequestMakeCall Create(string thisDN, string otherDN, MakeCallType makeCallType, string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Three string parameters (thisDN, otherDN, location) and three KeyValueCollection
            // parameters (userData, reasons, extensions) are bound by position. Swapping any two
            // of the same type compiles, and the values land in each other's fields. Swapping
            // thisDN and otherDN, for example, names the destination as the caller.
            return new RequestMakeCallData(thisDN, otherDN, makeCallType, location, userData, reasons, extensions);
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="otherDN">The DN where the call is to go.
        /// Refer to attribute in structure <c>MakeCallRequestData</c>.</param>
        /// <param name="makeCallType">The type of the call to make.</param>
        /// <returns> The new instance of RequestMakeCall </returns>
        public static RequestMakeCall Create(string thisDN, string otherDN, MakeCallType makeCallType)
        {
            // Only the two DNs and the call type are passed. location, userData, reasons and
            // extensions are left to the derived type and can be set through the properties
            // afterwards.
            return new RequestMakeCallData(thisDN, otherDN, makeCallType);
        }

        /// <summary>
        /// Name of the current message.
        /// </summary>
        public string Name
        {
            // This is always the constant "RequestMakeCall", whatever the runtime type.
            get { return MessageName; }
        }

        /// <summary>
        /// Id of the current message.
        /// </summary>
        public int Id
        {
            // This is always 14, one of the distinct ids 11 to 23 used by this group of requests.
            get { return MessageId; }
        }

        /// <summary>
        /// Returns a string representation of the current message.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The default text masks some parameter values and truncates long bodies, since both
            // flags are true. ToString(false, false) exposes the full values, including the
            // UserData contents.
            return ToString(true, true);
        }

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // end_point is not set in this class, so the value comes from a derived class. The
            // property is virtual and may be overridden.
            get { return this.end_point; }           
        }

        /// <summary>
        /// Attribute ThisDN
        ///<para>The DN from which this request is sent.</para>
        ///<para>Refer to attribute in structure <c>MakeCallRequestData</c>.</para>
        /// </summary>
        public abstract string ThisDN
        {
            get;
            // ThisDN is the originating DN and OtherDN is the destination. Both are plain strings,
            // so nothing here stops the two from being exchanged.
            set;
        }

        /// <summary>
        /// Attribute OtherDN
        ///<para>The DN where the call is to go.</para>
        ///<para>Refer to attribute in structure <c>MakeCallRequestData</c>.</para>
        /// </summary>
        public abstract string OtherDN
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute MakeCallType
        ///<para>The type of the call to make.</para>
        ///<para>Refer to attribute in structure <c>MakeCallRequestData</c>.</para>
        /// </summary>
        public abstract MakeCallType MakeCallType
        {
            get;
            // The accessors are abstract, so the value MakeCallType takes when it is never set is
            // decided by the derived class.
            set;
        }

        /// <summary>
        /// Attribute Location
        ///<para>Indicates how to handle the location.</para>
        ///<para>Refer to attribute in structure <c>MakeCallRequestData</c>.</para>
        /// </summary>
        public abstract string Location
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute UserData
        ///<para>Contact information for party addressed in this call. This information is passed to an outbound dialer to attempt to establish a call to the party. This attribute is not used on inbound calls because the dialer already dialed the number.</para>
        ///<para>Refer to attribute in structure <c>MakeCallRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection UserData
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Reasons
        ///<para>Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</para>
        ///<para>Refer to attribute in structure <c>MakeCallRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection Reasons
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Extensions
        ///<para>Client-provided extensions to the request.</para>
        ///<para>Refer to attribute in structure <c>MakeCallRequestData</c>.</para>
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
            // This returns the description taken from the static
            // TServerProtocolFactory.protocolDescription when this instance was created. Later
            // changes to that static affect only messages created afterwards.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Message protocol ID.
        /// </summary>
        public int ProtocolId
        {
            // protId is not assigned in this class, so ProtocolId is 0 unless a derived class sets
            // it.
            get { return protId; }
        }

        #endregion Description
    }
}
