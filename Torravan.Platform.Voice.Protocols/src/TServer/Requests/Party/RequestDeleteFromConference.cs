namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    using System;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;

    /// <summary>
    ///  This request initiates the process by which a client asks Universal Routing Server to delete a particular call participant from a conference. Universal Routing Server sends the T(Library) DeleteFromConference() call, for the specified connection ID, to the T-Library server. 
    ///  <br/><br/> Corresponding Structure: 
    /// DeleteFromConferenceRequestData 
    ///  <br/><br/> Expected Event: Event.ConnectionCleared or Event.Error. 
    ///  <br/><br/>  Return Type: ResponseFuture
    /// </summary>
    [Serializable]
    public abstract class RequestDeleteFromConference : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Request name  RequestDeleteFromConference. 
        /// RequestDeleteFromConference::MessageName
        /// </summary>
        public const string MessageName = "RequestDeleteFromConference";

        /// <summary>
        /// Numeric ID of the message RequestDeleteFromConference.
        /// RequestDeleteFromConference::MessageId
        /// </summary>
        public const int MessageId = 22; 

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
        internal RequestDeleteFromConference()
        {
        }

        #endregion Private constructors

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <returns> The new instance of RequestDeleteFromConference </returns>
        public static RequestDeleteFromConference Create()
        {
            // Returns the concrete RequestDeleteFromConferenceData with no fields filled in, so
            // ThisDN, ConnID and OtherDN must be set through the properties before the request is
            // used. The class is abstract with an internal constructor, so outside code gets
            // instances only from factories like these.
            return new RequestDeleteFromConferenceData();
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="connID">The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.
        /// Refer to attribute in structure <c>DeleteFromConferenceRequestData</c>.</param>
        /// <param name="otherDN">The DN of the participant to delete from the conference.</param>
        /// <param name="reasons">Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</param>
        /// <param name="extensions">Client-provided extensions to the request.</param>
        /// <returns> The new instance of RequestDeleteFromConference </returns>
        public static RequestDeleteFromConference Create(string thisDN, ConnectionId connID, string otherDN, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // thisDN is the requester and otherDN is the participant to remove. Both are strings
            // bound by position, so exchanging them compiles and names the requester as the party
            // to delete. connID must be a connection at thisDN. reasons and extensions share a
            // type and swap silently if misordered.
            return new RequestDeleteFromConferenceData(thisDN, connID, otherDN, reasons, extensions);
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="connID">The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.
        /// Refer to attribute in structure <c>DeleteFromConferenceRequestData</c>.</param>
        /// <param name="otherDN">The DN of the participant to delete from the conference.</param>
        /// <returns> The new instance of RequestDeleteFromConference </returns>
        public static RequestDeleteFromConference Create(string thisDN, ConnectionId connID, string otherDN)
        {
            // Only the requester, its connection id and the participant's DN are passed. reasons
            // and extensions are left to the derived type and can be set through the properties.
            return new RequestDeleteFromConferenceData(thisDN, connID, otherDN);
        }

        /// <summary>
        /// Name of the current message.
        /// </summary>
        public string Name
        {
            // This is always the constant "RequestDeleteFromConference", whatever the runtime
            // type.
            get { return MessageName; }
        }

        /// <summary>
        /// Id of the current message.
        /// </summary>
        public int Id
        {
            // This is always 22, one of the distinct ids 11 to 23 used by this group of requests.
            get { return MessageId; }
        }

        /// <summary>
        /// Returns a string representation of the current message.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The default text masks some parameter values and truncates long bodies, because both
            // flags are true. ToString(false, false) shows everything.
            return ToString(true, true);
        }

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // end_point is not assigned here, so the value comes from a derived class. The
            // property is virtual and may be overridden.
            get { return this.end_point; }           
        }

        /// <summary>
        /// Attribute ThisDN
        ///<para>Must contain the DN from which this request is sent also.</para>
        ///<para>Refer to attribute in structure <c>DeleteFromConferenceRequestData</c>.</para>
        /// </summary>
        public abstract string ThisDN
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute ConnID
        ///<para>The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.</para>
        ///<para>Refer to attribute in structure <c>DeleteFromConferenceRequestData</c>.</para>
        /// </summary>
        public abstract ConnectionId ConnID
        {
            get;
            // ConnID must be a connection at ThisDN, the requester, not at OtherDN, the
            // participant being removed.
            set;
        }

        /// <summary>
        /// Attribute OtherDN
        ///<para>The DN of the participant to delete from the conference.</para>
        ///<para>Refer to attribute in structure <c>DeleteFromConferenceRequestData</c>.</para>
        /// </summary>
        public abstract string OtherDN
        {
            get;
            // OtherDN selects who leaves the conference. Since it is a string like ThisDN, an
            // accidental exchange is not caught at compile time.
            set;
        }

        /// <summary>
        /// Attribute Reasons
        ///<para>Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</para>
        ///<para>Refer to attribute in structure <c>DeleteFromConferenceRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection Reasons
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Extensions
        ///<para>Client-provided extensions to the request.</para>
        ///<para>Refer to attribute in structure <c>DeleteFromConferenceRequestData</c>.</para>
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
            // TServerProtocolFactory.protocolDescription when the instance was created. Later
            // changes to the static reach only new messages.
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
