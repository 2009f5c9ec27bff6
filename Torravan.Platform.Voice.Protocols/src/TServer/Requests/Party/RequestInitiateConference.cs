namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    using System;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;

    /// <summary>
    ///  This request initiates the procedure by which a client asks Universal Routing Server to start a conference call on one connection of a pair of connections (specified by the connection ID). Universal Routing Server determines which of the two connections exists on the specified DN and issues a T(Library) InitiateConference() call to the T-Library server. 
    ///  <br/><br/> Corresponding Structure: 
    /// InitiatedConferenceRequestData 
    ///  <br/><br/> Expected Event: Event.Initiated or Event.Error. 
    ///  <br/><br/>  Return Type: ResponseFuture
    /// </summary>
    [Serializable]
    public abstract class RequestInitiateConference : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Request name  RequestInitiateConference. 
        /// RequestInitiateConference::MessageName
        /// </summary>
        public const string MessageName = "RequestInitiateConference";

        /// <summary>
        /// Numeric ID of the message RequestInitiateConference.
        /// RequestInitiateConference::MessageId
        /// </summary>
        public const int MessageId = 20; 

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
        internal RequestInitiateConference()
        {
        }

        #endregion Private constructors

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <returns> The new instance of RequestInitiateConference </returns>
        public static RequestInitiateConference Create()
        {
            // Returns the concrete RequestInitiateConferenceData with no fields filled in, so
            // ThisDN, ConnID and OtherDN must be set through the properties before the request is
            // used. Construction stays inside the assembly through the internal constructor.
            return new RequestInitiateConferenceData();
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="connID">The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.
        /// Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</param>
        /// <param name="otherDN">Identifier to the Configuration Database of the other DN, in the same switch, for conference call setup.
        /// Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</param>
        /// <param name="location">Indicates how to handle the location. It is not supported in this release.</param>
        /// <param name="userData">Call-related data attached by the client sending the request.</param>
        /// <param name="reasons">Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</param>
        /// <param name="extensions">Client-provided extensions to the request.</param>
        /// <returns> The new instance of RequestInitiateConference </returns>
        public static RequestInitiateConference Create(string thisDN, ConnectionId connID, string otherDN, string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // Three parameters are strings (thisDN, otherDN, location) and three are
            // KeyValueCollection (userData, reasons, extensions), all bound by position. A swap
            // within either group compiles and moves values between fields. Exchanging thisDN and
            // otherDN, for example, makes the requester the party invited to the conference.
            // connID must be a connection at thisDN, since its uniqueness holds only there.
            return new RequestInitiateConferenceData(thisDN, connID, otherDN, location, userData, reasons, extensions);
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="connID">The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.
        /// Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</param>
        /// <param name="otherDN">Identifier to the Configuration Database of the other DN, in the same switch, for conference call setup.
        /// Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</param>
        /// <returns> The new instance of RequestInitiateConference </returns>
        public static RequestInitiateConference Create(string thisDN, ConnectionId connID, string otherDN)
        {
            // Only the requesting DN, its connection id and the DN to bring in are passed.
            // location, userData, reasons and extensions are left to the derived type and can be
            // set through the properties.
            return new RequestInitiateConferenceData(thisDN, connID, otherDN);
        }

        /// <summary>
        /// Name of the current message.
        /// </summary>
        public string Name
        {
            // This is always the constant "RequestInitiateConference", whatever the runtime type.
            get { return MessageName; }
        }

        /// <summary>
        /// Id of the current message.
        /// </summary>
        public int Id
        {
            // This is always 20, one of the distinct ids 11 to 23 used by this group of requests.
            get { return MessageId; }
        }

        /// <summary>
        /// Returns a string representation of the current message.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Both flags are true, so the default text masks some parameter values and truncates
            // long bodies. ToString(false, false) also shows full UserData.
            return ToString(true, true);
        }

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // end_point is not assigned in this class, so the value comes from a derived class.
            // The property is virtual and may be overridden.
            get { return this.end_point; }           
        }

        /// <summary>
        /// Attribute ThisDN
        ///<para>Must contain the DN from which this request is sent also.</para>
        ///<para>Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</para>
        /// </summary>
        public abstract string ThisDN
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute ConnID
        ///<para>The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.</para>
        ///<para>Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</para>
        /// </summary>
        public abstract ConnectionId ConnID
        {
            get;
            // ConnID belongs to ThisDN, while OtherDN is the DN being added. A ConnID taken from
            // OtherDN is not promised to be unique at ThisDN.
            set;
        }

        /// <summary>
        /// Attribute OtherDN
        ///<para>Identifier to the Configuration Database of the other DN, in the same switch, for conference call setup.</para>
        ///<para>Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</para>
        /// </summary>
        public abstract string OtherDN
        {
            get;
            // OtherDN is a plain string like ThisDN, so the compiler cannot tell the two apart if
            // they are exchanged.
            set;
        }

        /// <summary>
        /// Attribute Location
        ///<para>Indicates how to handle the location. It is not supported in this release.</para>
        ///<para>Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</para>
        /// </summary>
        public abstract string Location
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute UserData
        ///<para>Call-related data attached by the client sending the request.</para>
        ///<para>Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection UserData
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Reasons
        ///<para>Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</para>
        ///<para>Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection Reasons
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Extensions
        ///<para>Client-provided extensions to the request.</para>
        ///<para>Refer to attribute in structure <c>InitiatedConferenceRequestData</c>.</para>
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
            // This returns the description captured from the static
            // TServerProtocolFactory.protocolDescription when this instance was built. Later
            // changes to the static reach only messages created afterwards.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Message protocol ID.
        /// </summary>
        public int ProtocolId
        {
            // protId is not assigned here, so ProtocolId is 0 unless a derived class sets it.
            get { return protId; }
        }

        #endregion Description
    }
}
