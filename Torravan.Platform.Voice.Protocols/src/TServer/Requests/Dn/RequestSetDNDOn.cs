namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Dn
{
    using System;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;

    /// <summary>
    ///  This request initiates the process by which an agent indicates that he or she is not ready to accept calls of any type and that the reason for this state, if provided, is DND. This request supersedes <c>RequestAgentNotReady</c>. 
    ///  <br/><br/> Corresponding Structure: 
    /// SetDNDOnRequestData 
    ///  <br/><br/> Expected Event: Event.Ok or Event.Error. 
    ///  <br/><br/>  Return Type: ResponseFuture
    /// </summary>
    [Serializable]
    public abstract class RequestSetDNDOn : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Request name  RequestSetDNDOn. 
        /// RequestSetDNDOn::MessageName
        /// </summary>
        public const string MessageName = "RequestSetDNDOn";

        /// <summary>
        /// Numeric ID of the message RequestSetDNDOn.
        /// RequestSetDNDOn::MessageId
        /// </summary>
        public const int MessageId = 12; 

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
        internal RequestSetDNDOn()
        {
        }

        #endregion Private constructors

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <returns> The new instance of RequestSetDNDOn </returns>
        public static RequestSetDNDOn Create()
        {
            // Returns the concrete RequestSetDNDOnData with no fields filled in, so ThisDN must be
            // assigned through the property before the request is used. Because the class is
            // abstract with an internal constructor, code outside the assembly gets instances only
            // from factories like these.
            return new RequestSetDNDOnData();
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="reasons">Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</param>
        /// <param name="extensions">Client-provided extensions to the request.</param>
        /// <returns> The new instance of RequestSetDNDOn </returns>
        public static RequestSetDNDOn Create(string thisDN, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // reasons and extensions are both KeyValueCollection and are matched by position, so
            // passing them in the wrong order compiles without complaint and swaps the two fields.
            return new RequestSetDNDOnData(thisDN, reasons, extensions);
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <returns> The new instance of RequestSetDNDOn </returns>
        public static RequestSetDNDOn Create(string thisDN)
        {
            // Only the DN is passed, and reasons and extensions are left to the derived type. Set
            // them through the properties afterwards if they are needed.
            return new RequestSetDNDOnData(thisDN);
        }

        /// <summary>
        /// Name of the current message.
        /// </summary>
        public string Name
        {
            // This is always the constant "RequestSetDNDOn", whatever the runtime type.
            get { return MessageName; }
        }

        /// <summary>
        /// Id of the current message.
        /// </summary>
        public int Id
        {
            // This is always 12, one of the distinct ids 11 to 23 used by this group of requests.
            get { return MessageId; }
        }

        /// <summary>
        /// Returns a string representation of the current message.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The default string masks some parameter values and truncates long bodies, because
            // both flags are passed as true. Use ToString(false, false) only where the unmasked
            // values may be shown.
            return ToString(true, true);
        }

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // end_point is not assigned anywhere in this class, so the value comes from a derived
            // class. The property is virtual and may be overridden.
            get { return this.end_point; }           
        }

        /// <summary>
        /// Attribute ThisDN
        ///<para>Identifier to the Configuration Database of the client sending this request. The client must be configured as an Agent.</para>
        ///<para>Refer to attribute in structure <c>SetDNDOnRequestData</c>.</para>
        /// </summary>
        public abstract string ThisDN
        {
            // ThisDN is expected to be a DN configured as an Agent. The abstract accessors leave
            // storage and any checking to the derived class.
            get;
            set;
        }

        /// <summary>
        /// Attribute Reasons
        ///<para>Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</para>
        ///<para>Refer to attribute in structure <c>SetDNDOnRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection Reasons
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Extensions
        ///<para>Client-provided extensions to the request.</para>
        ///<para>Refer to attribute in structure <c>SetDNDOnRequestData</c>.</para>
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
            // TServerProtocolFactory.protocolDescription when the instance was constructed.
            // Replacing that static later does not change messages that already exist.
            get { return protocolDescr; }
        }

        /// <summary>
        /// Message protocol ID.
        /// </summary>
        public int ProtocolId
        {
            // protId is never assigned here, so ProtocolId reads 0 unless a derived class sets it.
            get { return protId; }
        }

        #endregion Description
    }
}
