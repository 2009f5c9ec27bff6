namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    using System;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;

    /// <summary>
    ///  This request initiates a transfer by first putting the specified call on hold then establishing a consultation call between the two specified parties. Consultation transfer is a type of connection configuration where a party wants another party to take ownership of the call. Universal Routing Server starts the consultation transfer by using the T(Library) InitiateTransfer() call. 
    ///  <br/><br/> Corresponding Structure: 
    /// InitiatedTransferRequestData 
    ///  <br/><br/> Expected Event: Event.Initiated or Event.Error. 
    ///  <br/><br/>  Return Type: ResponseFuture
    /// </summary>
    [Serializable]
    public abstract class RequestInitiateTransfer : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Request name  RequestInitiateTransfer. 
        /// RequestInitiateTransfer::MessageName
        /// </summary>
        public const string MessageName = "RequestInitiateTransfer";

        /// <summary>
        /// Numeric ID of the message RequestInitiateTransfer.
        /// RequestInitiateTransfer::MessageId
        /// </summary>
        public const int MessageId = 23; 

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
        internal RequestInitiateTransfer()
        {
        }

        #endregion Private constructors

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <returns> The new instance of RequestInitiateTransfer </returns>
        public static RequestInitiateTransfer Create()
        {
            // Returns the concrete RequestInitiateTransferData with no fields filled in, so
            // ThisDN, ConnID and OtherDN must be set through the properties before the request is
            // used. Construction stays inside the assembly through the internal constructor.
            return new RequestInitiateTransferData();
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="connID">The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.
        /// Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</param>
        /// <param name="otherDN">The DN to which the call is to be transferred.
        /// Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</param>
        /// <param name="location">Indicates how to handle the location. Not currently supported inthis release.</param>
        /// <param name="userData">Call-related data attached by the client sending the request.</param>
        /// <param name="reasons">Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</param>
        /// <param name="extensions">Client-provided extensions to the request.</param>
        /// <returns> The new instance of RequestInitiateTransfer </returns>
        public static RequestInitiateTransfer Create(string thisDN, ConnectionId connID, string otherDN, string location, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // thisDN, otherDN and location are strings, and userData, reasons and extensions are
            // KeyValueCollection, all bound by position. Swapping thisDN and otherDN still
            // compiles but makes the requester the transfer target. connID must be a connection at
            // thisDN, because its uniqueness holds only there.
            return new RequestInitiateTransferData(thisDN, connID, otherDN, location, userData, reasons, extensions);
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="connID">The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.
        /// Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</param>
        /// <param name="otherDN">The DN to which the call is to be transferred.
        /// Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</param>
        /// <returns> The new instance of RequestInitiateTransfer </returns>
        public static RequestInitiateTransfer Create(string thisDN, ConnectionId connID, string otherDN)
        {
            // Only the requesting DN, its connection id and the target DN are passed. location,
            // userData, reasons and extensions are left to the derived type and can be set through
            // the properties.
            return new RequestInitiateTransferData(thisDN, connID, otherDN);
        }

        /// <summary>
        /// Name of the current message.
        /// </summary>
        public string Name
        {
            // This is always the constant "RequestInitiateTransfer", whatever the runtime type.
            get { return MessageName; }
        }

        /// <summary>
        /// Id of the current message.
        /// </summary>
        public int Id
        {
            // This is always 23, one of the distinct ids 11 to 23 used by this group of requests.
            get { return MessageId; }
        }

        /// <summary>
        /// Returns a string representation of the current message.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Both flags are true, so the default text hides some parameter values and truncates
            // long bodies. ToString(false, false) also exposes full UserData.
            return ToString(true, true);
        }

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // end_point is never assigned in this class, so the value is whatever a derived class
            // stored. The property is virtual and may be overridden.
            get { return this.end_point; }           
        }

        /// <summary>
        /// Attribute ThisDN
        ///<para>Must contain the DN from which this request is sent also.</para>
        ///<para>Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</para>
        /// </summary>
        public abstract string ThisDN
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute ConnID
        ///<para>The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.</para>
        ///<para>Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</para>
        /// </summary>
        public abstract ConnectionId ConnID
        {
            get;
            // ConnID names the call being transferred and is unique only at ThisDN, so it must
            // come from that DN and not from OtherDN.
            set;
        }

        /// <summary>
        /// Attribute OtherDN
        ///<para>The DN to which the call is to be transferred.</para>
        ///<para>Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</para>
        /// </summary>
        public abstract string OtherDN
        {
            get;
            // OtherDN is the transfer target. As a string like ThisDN, it can be exchanged with
            // ThisDN without a compile error.
            set;
        }

        /// <summary>
        /// Attribute Location
        ///<para>Indicates how to handle the location. Not currently supported inthis release.</para>
        ///<para>Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</para>
        /// </summary>
        public abstract string Location
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute UserData
        ///<para>Call-related data attached by the client sending the request.</para>
        ///<para>Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection UserData
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Reasons
        ///<para>Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</para>
        ///<para>Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection Reasons
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Extensions
        ///<para>Client-provided extensions to the request.</para>
        ///<para>Refer to attribute in structure <c>InitiatedTransferRequestData</c>.</para>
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
            // TServerProtocolFactory.protocolDescription at construction. Existing messages keep
            // it if the static changes, unless a derived class reassigns protocolDescr.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Message protocol ID.
        /// </summary>
        public int ProtocolId
        {
            // protId is never set here, so ProtocolId reads 0 unless a derived class sets it.
            get { return protId; }
        }

        #endregion Description
    }
}
