namespace Torravan.Platform.Voice.Protocols.TServer.Requests.Party
{
    using System;

    using Torravan.Platform.Commons.Collections;
    using Torravan.Platform.Commons.Protocols;
    using Torravan.Platform.Commons.Protocols.Internal.Custom;

    /// <summary>
    ///  This request initiates the procedure by which a client completes the creation of a conference consultation call previously initiated by using <c>RequestInitiateConference</c>. As a result, the conferenced parties begin participating in a conference call. In the Premise environment, Universal Routing Server uses this request to delete from the connection ID list of the call all the parties that have dropped off the call, sends the T(Library) CompleteConference() call, using the connection ID specified in the request, to the T-Library. 
    ///  <br/><br/> Corresponding Structure: 
    /// CompletedConferenceRequestData 
    ///  <br/><br/> Expected Event: Event.Established or Event.ConnectionCleared or Event.Error. 
    ///  <br/><br/>  Return Type: ResponseFuture
    /// </summary>
    [Serializable]
    public abstract class RequestCompleteConference : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Request name  RequestCompleteConference. 
        /// RequestCompleteConference::MessageName
        /// </summary>
        public const string MessageName = "RequestCompleteConference";

        /// <summary>
        /// Numeric ID of the message RequestCompleteConference.
        /// RequestCompleteConference::MessageId
        /// </summary>
        public const int MessageId = 21; 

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
        internal RequestCompleteConference()
        {
        }

        #endregion Private constructors

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <returns> The new instance of RequestCompleteConference </returns>
        public static RequestCompleteConference Create()
        {
            // Returns the concrete RequestCompleteConferenceData with no fields filled in, so
            // ThisDN, ConnID and ConferenceConnID must be set through the properties before the
            // request is used. The abstract class and internal constructor keep construction
            // inside the assembly.
            return new RequestCompleteConferenceData();
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="connID">The unique identifier of the connection. It is unique at least among the connections currently existing at this DN.
        /// Refer to attribute in structure <c>CompletedConferenceRequestData</c>.</param>
        /// <param name="conferenceConnID">The unique identifier of the new consultation connection that is to be joined with the original call connection. Universal Routing Server assigns the <c>ConferenceConnID</c> when the connection is established using a T-Server.</param>
        /// <param name="reasons">Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</param>
        /// <param name="extensions">Client-provided extensions to the request.</param>
        /// <returns> The new instance of RequestCompleteConference </returns>
        public static RequestCompleteConference Create(string thisDN, ConnectionId connID, ConnectionId conferenceConnID, KeyValueCollection reasons, KeyValueCollection extensions)
        {
            // connID and conferenceConnID are both ConnectionId and are bound by position, so
            // reversing them compiles and swaps the original call and the consultation connection.
            // reasons and extensions are likewise both KeyValueCollection.
            return new RequestCompleteConferenceData(thisDN, connID, conferenceConnID, reasons, extensions);
        }

        /// <summary>
        /// Instantiate an object of the class.
        /// </summary>
        /// <param name="thisDN">The DN from which this request is sent.</param>
        /// <param name="connID">The unique identifier of the connection. It is unique at least among the connections currently existing at this DN.
        /// Refer to attribute in structure <c>CompletedConferenceRequestData</c>.</param>
        /// <param name="conferenceConnID">The unique identifier of the new consultation connection that is to be joined with the original call connection. Universal Routing Server assigns the <c>ConferenceConnID</c> when the connection is established using a T-Server.</param>
        /// <returns> The new instance of RequestCompleteConference </returns>
        public static RequestCompleteConference Create(string thisDN, ConnectionId connID, ConnectionId conferenceConnID)
        {
            // Takes the same two connection ids as the longer overload, in the same order: the
            // original connection first, then the consultation connection. reasons and extensions
            // are left to the derived type.
            return new RequestCompleteConferenceData(thisDN, connID, conferenceConnID);
        }

        /// <summary>
        /// Name of the current message.
        /// </summary>
        public string Name
        {
            // This is always the constant "RequestCompleteConference", whatever the runtime type.
            get { return MessageName; }
        }

        /// <summary>
        /// Id of the current message.
        /// </summary>
        public int Id
        {
            // This is always 21, one of the distinct ids 11 to 23 used by this group of requests.
            get { return MessageId; }
        }

        /// <summary>
        /// Returns a string representation of the current message.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Both flags are true, so this text hides some parameter values and shortens long
            // bodies. ToString(false, false) gives everything.
            return ToString(true, true);
        }

        /// <summary>
        /// Endpoint of the message.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // end_point is never written in this class, so the value is whatever a derived class
            // stores. The property is virtual and may be overridden.
            get { return this.end_point; }           
        }

        /// <summary>
        /// Attribute ThisDN
        ///<para>Must contain the DN from which this request is sent also.</para>
        ///<para>Refer to attribute in structure <c>CompletedConferenceRequestData</c>.</para>
        /// </summary>
        public abstract string ThisDN
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute ConnID
        ///<para>The unique identifier of the connection. It is unique at least among the connections currently existing at this DN. Universal Routing Server assigns this ID when a call is placed or answered using a T-Server.</para>
        ///<para>Refer to attribute in structure <c>CompletedConferenceRequestData</c>.</para>
        /// </summary>
        public abstract ConnectionId ConnID
        {
            // ConnID is the original call's connection at ThisDN, and ConferenceConnID is the
            // consultation connection set up by RequestInitiateConference. The two must not be
            // exchanged.
            get;
            set;
        }

        /// <summary>
        /// Attribute ConferenceConnID
        ///<para>The unique identifier of the new consultation connection that is to be joined with the original call connection. Universal Routing Server assigns the <c>ConferenceConnID</c> when the connection is established using a T-Server.</para>
        ///<para>Refer to attribute in structure <c>CompletedConferenceRequestData</c>.</para>
        /// </summary>
        public abstract ConnectionId ConferenceConnID
        {
            // ConferenceConnID has the same type as ConnID, so the compiler cannot detect an
            // assignment that mixes up the two.
            get;
            set;
        }

        /// <summary>
        /// Attribute Reasons
        ///<para>Arbitrary user-defined data, which is returned to the client in any subsequent EventAgentAfterCallWork message. This feature can be used at the client's discretion to return information to itself in cases where the client connection is broken and then is later restored. To avoid excessive network traffic, Universal Routing Server does not modify, copy, parse, or otherwise manipulate the value of this attribute in any way.</para>
        ///<para>Refer to attribute in structure <c>CompletedConferenceRequestData</c>.</para>
        /// </summary>
        public abstract KeyValueCollection Reasons
        {
            get;
            set;
        }

        /// <summary>
        /// Attribute Extensions
        ///<para>Client-provided extensions to the request.</para>
        ///<para>Refer to attribute in structure <c>CompletedConferenceRequestData</c>.</para>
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
            // TServerProtocolFactory.protocolDescription at construction. Replacing that static
            // does not update existing messages.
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
