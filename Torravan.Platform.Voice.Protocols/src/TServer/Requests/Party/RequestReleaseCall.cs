namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    using System;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;

    /// <summary>
    ///  This request cancels either a call whose originator is assumed to have requested abandonment of an outgoing call or a connection that is no longer active. Universal Routing Server looks for the specified connection on the specified DN and issues a T(Library) ReleaseCall() call to the T-Library server. 
    ///  <br/><br/> Corresponding Structure: 
    /// ReleaseCallRequestData OR WrapupCallRequestData 
    ///  <br/><br/> Expected Event: Event.Released or Event.ConnectionCleared or Event.Error. 
    ///  <br/><br/>  Return Type: ResponseFuture
    /// </summary>
    [Serializable]
    public abstract class RequestReleaseCall : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Request name  RequestReleaseCall. 
        /// RequestReleaseCall::MessageName
        /// </summary>
        public const string MessageName = "RequestReleaseCall";

        /// <summary>
        /// Numeric ID of the message RequestReleaseCall.
        /// RequestReleaseCall::MessageId
        /// </summary>
        public const int MessageId = 17; 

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
        internal RequestReleaseCall()
        {
        }

        #endregion Private constructors

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <returns> The new instance of RequestReleaseCall </returns>
        public static RequestReleaseCall Create()
        {
            // Returns the concrete RequestReleaseCallData with no fields filled in, so ThisDN and
            // ConnID must be set through the properties before the request is used. Construction
            // stays inside the assembly through the internal constructor.
            return new RequestReleaseCallData();
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="connID">The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.
        /// Refer to attribute in structure <c>ReleaseCallRequestData</c>.</param>
        /// <param name="reasons">Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</param>
        /// <param name="extensions">Client-provided extensions to the request.</param>
        /// <returns> The new instance of RequestReleaseCall </returns>
        public static RequestReleaseCall Create(string thisDN, ConnectionId connID, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // connID identifies a connection only among those at thisDN, so both must come from
            // the same DN. reasons and extensions are both KeyValueCollection, so reversing them
            // compiles and swaps the two fields.
            return new RequestReleaseCallData(thisDN, connID, reasons, extensions);
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="connID">The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.
        /// Refer to attribute in structure <c>ReleaseCallRequestData</c>.</param>
        /// <returns> The new instance of RequestReleaseCall </returns>
        public static RequestReleaseCall Create(string thisDN, ConnectionId connID)
        {
            // Only the DN and connection id are passed. reasons and extensions are left to the
            // derived type and can be set through the properties afterwards.
            return new RequestReleaseCallData(thisDN, connID);
        }

        /// <summary>
        /// Name of the current message.
        /// </summary>
        public string Name
        {
            // This is always the constant "RequestReleaseCall", whatever the runtime type.
            get { return MessageName; }
        }

        /// <summary>
        /// Id of the current message.
        /// </summary>
        public int Id
        {
            // This is always 17, one of the distinct ids 11 to 23 used by this group of requests.
            get { return MessageId; }
        }

        /// <summary>
        /// Returns a string representation of the current message.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Both flags are true, so this text hides some parameter values and shortens long
            // bodies. ToString(false, false) gives the unmasked form.
            return ToString(true, true);
        }

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // This class does not assign end_point, so the value is whatever a derived class
            // stored. The property is virtual and may be overridden.
            get { return this.end_point; }           
        }

        /// <summary>
        /// Attribute ThisDN
        ///<para>Must contain the DN from which this request is sent also.</para>
        ///<para>Refer to attribute in structure <c>ReleaseCallRequestData</c>.</para>
        /// </summary>
        public abstract string ThisDN
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute ConnID
        ///<para>The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.</para>
        ///<para>Refer to attribute in structure <c>ReleaseCallRequestData</c>.</para>
        /// </summary>
        public abstract ConnectionId ConnID
        {
            // ConnID is unique only at ThisDN, so updating one of the two without the other can
            // point the request at a different connection or at none.
            get;
            set;
        }

        /// <summary>
        /// Attribute Reasons
        ///<para>Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</para>
        ///<para>Refer to attribute in structure <c>ReleaseCallRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection Reasons
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Extensions
        ///<para>Client-provided extensions to the request.</para>
        ///<para>Refer to attribute in structure <c>ReleaseCallRequestData</c>.</para>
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
            // This returns the description read from the static
            // TServerProtocolFactory.protocolDescription at construction. Existing messages keep
            // that value if the static changes, unless a derived class reassigns protocolDescr.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Message protocol ID.
        /// </summary>
        public int ProtocolId
        {
            // protId is never set in this class, so ProtocolId stays 0 unless a derived class sets
            // it.
            get { return protId; }
        }

        #endregion Description
    }
}
