namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    using System;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;

    /// <summary>
    ///  This request initiates a new call with predictive behavior to a specific place or place group within a particular environment.
    ///  <br/><br/> Corresponding Structure: 
    /// MakeCallRequestData 
    ///  <br/><br/> Expected Event: Event.Initiated or Event.Error. 
    ///  <br/><br/>  Return Type: ResponseFuture
    /// </summary>
    [Serializable]
    public abstract class RequestMakePredictiveCall : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Request name  RequestMakePredictiveCall. 
        /// RequestMakePredictiveCall::MessageName
        /// </summary>
        public const string MessageName = "RequestMakePredictiveCall";

        /// <summary>
        /// Numeric ID of the message RequestMakePredictiveCall.
        /// RequestMakePredictiveCall::MessageId
        /// </summary>
        public const int MessageId = 15; 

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
        internal RequestMakePredictiveCall()
        {
        }

        #endregion Private constructors

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <returns> The new instance of RequestMakePredictiveCall </returns>
        public static RequestMakePredictiveCall Create()
        {
            // Returns the concrete RequestMakePredictiveCallData with no fields filled in, so
            // ThisDN, OtherDN and Timeout must be set through the properties before the request is
            // used. The abstract class and internal constructor keep construction inside the
            // assembly.
            return new RequestMakePredictiveCallData();
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="otherDN">The DN where the call is to go.
        /// Refer to attribute in structure <c>MakeCallRequestData</c>.</param>
        /// <param name="timeout">The maximum time, in milliseconds, allotted to this request. If the outbound contact server cannot complete the request within the time allotted, the requester is notified of the request failure.</param>
        /// <param name="userData">Contact information for party addressed in this call. This information is passed to an outbound dialer to attempt to establish a call to the party. This attribute is not used on inbound calls because the dialer already dialed the number.
        /// Refer to attribute in structure <c>MakeCallRequestData</c>.</param>
        /// <param name="reasons">Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</param>
        /// <param name="extensions">Client-provided extensions to the request.</param>
        /// <returns> The new instance of RequestMakePredictiveCall </returns>
        public static RequestMakePredictiveCall Create(string thisDN, string otherDN, int timeout, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // timeout is in milliseconds. For example, 30000 allows 30 seconds, while passing 30
            // intending seconds allows only 30 ms. thisDN and otherDN are both strings, and
            // userData, reasons and extensions are all KeyValueCollection, so a misordered
            // argument of the same type still compiles.
            return new RequestMakePredictiveCallData(thisDN, otherDN, timeout, userData, reasons, extensions);
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="otherDN">The DN where the call is to go.
        /// Refer to attribute in structure <c>MakeCallRequestData</c>.</param>
        /// <param name="timeout">The maximum time, in milliseconds, allotted to this request. If the outbound contact server cannot complete the request within the time allotted, the requester is notified of the request failure.</param>
        /// <returns> The new instance of RequestMakePredictiveCall </returns>
        public static RequestMakePredictiveCall Create(string thisDN, string otherDN, int timeout)
        {
            // This takes the same millisecond timeout as the longer overload, where 15000 means 15
            // seconds. userData, reasons and extensions are left to the derived type and can be
            // set through the properties.
            return new RequestMakePredictiveCallData(thisDN, otherDN, timeout);
        }

        /// <summary>
        /// Name of the current message.
        /// </summary>
        public string Name
        {
            // This is always the constant "RequestMakePredictiveCall", whatever the runtime type.
            get { return MessageName; }
        }

        /// <summary>
        /// Id of the current message.
        /// </summary>
        public int Id
        {
            // This is always 15, one of the distinct ids 11 to 23 used by this group of requests.
            get { return MessageId; }
        }

        /// <summary>
        /// Returns a string representation of the current message.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Both flags are true, so the default text hides some parameter values and truncates
            // long bodies. Use ToString(false, false) only where full UserData contents may
            // appear.
            return ToString(true, true);
        }

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // end_point is not written in this class, so the value is whatever a derived class
            // stores. The property is virtual and may be overridden.
            get { return this.end_point; }           
        }

        /// <summary>
        /// Attribute ThisDN
        ///<para>Identifier to the Configuration Database of the client sending this request. The client must be configured as an Agent.</para>
        ///<para>Refer to attribute in structure <c>MakeCallRequestData</c>.</para>
        /// </summary>
        public abstract string ThisDN
        {
            get;
            // ThisDN is the requesting DN and OtherDN is where the call goes. Both are strings, so
            // the compiler cannot catch them being exchanged.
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
        /// Attribute Timeout
        ///<para>The maximum time, in milliseconds, allotted to this request. If the outbound contact server cannot complete the request within the time allotted, the requester is notified of the request failure.</para>
        ///<para>Refer to attribute in structure <c>MakeCallRequestData</c>.</para>
        /// </summary>
        public abstract int Timeout
        {
            // Timeout is in milliseconds: 60000 is one minute and 500 is half a second. The
            // abstract accessors leave any range checking to the derived class.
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
            // This returns the description copied from the static
            // TServerProtocolFactory.protocolDescription at construction. Replacing the static
            // later does not update existing messages.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Message protocol ID.
        /// </summary>
        public int ProtocolId
        {
            // protId is never set in this class, so ProtocolId reads 0 unless a derived class sets
            // it.
            get { return protId; }
        }

        #endregion Description
    }
}
