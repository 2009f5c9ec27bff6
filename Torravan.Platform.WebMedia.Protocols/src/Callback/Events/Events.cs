using System;
using System.Collections;
using System.Xml.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Events
{
    #region EventRedirect

    ///<summary>
    /// A Redirect event is sent to a client connected through the front-end application ("eServices Proxy") when the     designated Callback Manager has run out of connections (MaxConnections reached). To run without an interruption,     the client must connect to another Callback Manager. The header Host and Port arguments indicate which address     should be tried first, followed by the server configuration in alphabetical order.
    ///</summary>
    [Serializable]
    public abstract class EventRedirect
        : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// String presentation of the name of message:"EventRedirect"
        /// </summary>
        public const string MessageName = "EventRedirect";

        /// <summary>
        /// Constant message Id:"5"
        /// </summary>
        public const int MessageId = 5;

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		protected Endpoint end_point;

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        protected int protId;

        /// <summary>
        /// Creates an empty instance of the message.
        /// </summary>
        internal EventRedirect()
        {
        }

        /// <summary>
        /// Creates a new empty message.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventRedirect Create()
        {
            // An empty redirect leaves Host null and Port at its default until the fields are set.
            return new EventRedirectData();
        }

        /// <summary>
        /// Creates a new message with the given field values.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventRedirect Create(string host, int port)
        {
            // Port is an int and is not checked here, so zero or negative values pass through
            // unchanged.
            return new EventRedirectData(host, port);
        }

        /// <summary>
        /// UniqueId of this mrssage 
        /// </summary>
        public abstract int ReferenceId { get; set; }

        ///<summary>
        ///Network name or network address of the first Callback Manager server to which the client application should try to connect.
        ///</summary>
        public abstract string Host { get; set; }

        ///<summary>
        ///Port number of the first Callback Manager server to which the client application should try to connect.
        ///</summary>
        public abstract int Port { get; set; }

        /// <summary>
        /// Gets or sets a field value by its name.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        public abstract object this[string name] { get; set; }

        #region Additional methods from Message

        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        public string Name
        {
            // Id 5; redirect handling depends on this constant name and id staying the same.
            get { return MessageName; }
        }

        /// <summary>
        /// Gets the id of the message.
        /// </summary>
        public int Id
        {
            // The id is fixed per message class, not per instance.
            get { return MessageId; }
        }

        /// <summary>
        /// Determines whether the specified name contains attribute key.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified name contains attribute key; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool Contains(string name);

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // This uses the same hidden and truncated rendering as the other Callback messages.
            return ToString(true, true);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="hide"></param>
        /// <param name="truncate"></param>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public abstract string ToString(bool hide, bool truncate);
        #endregion  // Additional methods from Message

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// A null result means no endpoint was recorded for this message.
			get { return end_point; }
		}

		/// <summary>
		/// The handle to the ProtocolDescription for this message
		/// </summary>
		protected ProtocolDescription protocolDescr = CallbackProtocolFactory.protocolDescription;

		/// <summary>
		/// Gets the protocol description.
		/// </summary>
		/// <value>The protocol.</value>
		public ProtocolDescription ProtocolDescription
		{
			// This description is the one shared object from CallbackProtocolFactory.
			get { return protocolDescr; }
		}

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        public int ProtocolId
        {
            // The protocol id defaults to 0 when protId is not set.
            get { return protId; }
        }
        #endregion
    }
    #endregion

    #region EventInfo

    ///<summary>
    /// Used to send information about the status of a customer
    ///</summary>
    [Serializable]
    public abstract class EventInfo
        : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// String presentation of the name of message:"EventInfo"
        /// </summary>
        public const string MessageName = "EventInfo";

        /// <summary>
        /// Constant message Id:"6"
        /// </summary>
        public const int MessageId = 6;

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		protected Endpoint end_point;

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        protected int protId;

        /// <summary>
        /// Creates an empty instance of the message.
        /// </summary>
        internal EventInfo()
        {
        }

        /// <summary>
        /// Creates a new empty message.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventInfo Create()
        {
            // An EventInfo created empty has every field absent until it is assigned or parsed.
            return new EventInfoData();
        }

        /// <summary>
        /// Creates a new message with the given field values.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventInfo Create(string requestId, string contact, MediaType mediaType, bool done, string startTime, string endTime, string status, KeyValueCollection userData)
        {
            // The eight values are handed on in signature order; the Data constructor stores them
            // by name, so swapping startTime and endTime here would not raise an error.
            return new EventInfoData(requestId, contact, mediaType, done, startTime, endTime, status, userData);
        }

        /// <summary>
        /// UniqueId of this mrssage 
        /// </summary>
        public abstract int ReferenceId { get; set; }

        ///<summary>
        /// The ID of the request to which this message refers
        ///</summary>
        ///<remarks>
        /// If set, att.reqid
        ///</remarks>
        public abstract string RequestId { get; set; }

        ///<summary>
        /// Identification of the media or version if more than 1 is registered for the same type
        ///</summary>
        ///<remarks>
        /// If set, att.contact
        ///</remarks>
        public abstract string Contact { get; set; }

        ///<summary>
        /// Provides information to the platform on the type of media currently being used
        ///</summary>
        ///<remarks>
        /// If set, att.media
        ///</remarks>
        public abstract MediaType MediaType { get; set; }

        ///<summary>
        /// The client application can determine the status of this attribute as it relates to the     processing of the request:Delivered information - this is information that is just what is communicated     to the platform. In this case, parameter only specifies delivery. Processed information -     information that is returned by the agent. In this case, parameter Done indicates that the request was processed     or was not completed due to an error or roles, actions, or time.
        ///</summary>
        ///<remarks>
        /// If set, att.isdone
        ///</remarks>
        public abstract bool Done { get; set; }

        ///<summary>
        /// The start time for this request
        ///</summary>
        ///<remarks>
        /// If set, att.starttime
        ///</remarks>
        public abstract string StartTime { get; set; }

        ///<summary>
        /// The end time for this request
        ///</summary>
        ///<remarks>
        /// If set, att.endtime
        ///</remarks>
        public abstract string EndTime { get; set; }

        ///<summary>
        ///Phase/Status of the interaction
        ///</summary>
        ///<remarks>
        /// If set, att.status
        ///</remarks>
        public abstract string Status { get; set; }

        ///<summary>
        /// The list of attributes to be returned with the event response (such as a list of specific     KVLists to be included in the response if any are available on the platform)
        ///</summary>
        ///<remarks>
        /// If set, att.userdata
        ///</remarks>
        public abstract KeyValueCollection UserData { get; set; }

        /// <summary>
        /// Gets or sets a field value by its name.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        public abstract object this[string name] { get; set; }

        #region Additional methods from Message

        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        public string Name
        {
            // EventInfo has id 6; EventAck tells callers to wait for this message to learn the
            // request status.
            get { return MessageName; }
        }

        /// <summary>
        /// Gets the id of the message.
        /// </summary>
        public int Id
        {
            // The id is constant for the whole class.
            get { return MessageId; }
        }

        /// <summary>
        /// Determines whether the specified name contains attribute key.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified name contains attribute key; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool Contains(string name);

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // The output is hidden and truncated, which keeps user data out of full default logs.
            return ToString(true, true);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="hide"></param>
        /// <param name="truncate"></param>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public abstract string ToString(bool hide, bool truncate);
        #endregion  // Additional methods from Message

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// This is null unless it is set by a subclass.
			get { return end_point; }
		}

		/// <summary>
		/// The handle to the ProtocolDescription for this message
		/// </summary>
		protected ProtocolDescription protocolDescr = CallbackProtocolFactory.protocolDescription;

		/// <summary>
		/// Gets the protocol description.
		/// </summary>
		/// <value>The protocol.</value>
		public ProtocolDescription ProtocolDescription
		{
			// The description is shared with every other Callback message.
			get { return protocolDescr; }
		}

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        public int ProtocolId
        {
            // Reads 0 when protId has not been assigned.
            get { return protId; }
        }
        #endregion
    }
    #endregion

    #region EventStatInfo
    ///<summary>
    /// Provides statistics to the client about the current status and estimated wait time of the      customer's request in the interaction queue.
    ///</summary>
    [Serializable]
    public abstract class EventStatInfo
        : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// String presentation of the name of message:"EventStatInfo"
        /// </summary>
        public const string MessageName = "EventStatInfo";

        /// <summary>
        /// Constant message Id:"7"
        /// </summary>
        public const int MessageId = 7;

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		protected Endpoint end_point;

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        protected int protId;

        /// <summary>
        /// Creates an empty instance of the message.
        /// </summary>
        internal EventStatInfo()
        {
        }

        /// <summary>
        /// Creates a new empty message.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventStatInfo Create()
        {
            // The integer statistics read as their defaults until they are set.
            return new EventStatInfoData();
        }

        /// <summary>
        /// Creates a new message with the given field values.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventStatInfo Create(string requestId, string contact, string requestStatus, int queueSize, int queueEstimatedWaitingTime, int requestPositionInQueue, int requestEstimatedWaitingTime)
        {
            // Four ints in a row (queue size, queue wait, position, request wait) are easy to swap
            // by mistake; the compiler cannot catch it because they share a type.
            return new EventStatInfoData(requestId, contact, requestStatus, queueSize, queueEstimatedWaitingTime, requestPositionInQueue, requestEstimatedWaitingTime);
        }

        /// <summary>
        /// UniqueId of this mrssage 
        /// </summary>
        public abstract int ReferenceId { get; set; }

        ///<summary>
        /// The ID of the request to which this message refers
        ///</summary>
        ///<remarks>
        /// If set, att.reqid
        ///</remarks>
        public abstract string RequestId { get; set; }

        ///<summary>
        /// Identification of the media or version if more than 1 is registered for the same type
        ///</summary>
        ///<remarks>
        /// If set, att.contact
        ///</remarks>
        public abstract string Contact { get; set; }

        ///<summary>
        /// Provides platform with customer status information related to their current request
        ///</summary>
        ///<remarks>
        /// If set, att.status
        ///</remarks>
        public abstract string RequestStatus { get; set; }

        ///<summary>
        /// Number of interactions currently in the Interaction Queue for this media
        ///</summary>
        ///<remarks>
        /// If set, att.queuesize
        ///</remarks>
        public abstract int QueueSize { get; set; }

        ///<summary>
        /// Estimated wait time (in seconds) for the Interaction Queue for this media
        ///</summary>
        ///<remarks>
        /// If set, att.queuestimatedwait
        ///</remarks>
        public abstract int QueueEstimatedWaitingTime { get; set; }

        ///<summary>
        ///Position of the customer interaction request in the Interaction Queue
        ///</summary>
        ///<remarks>
        /// If set, att.reqpositioninqueue
        ///</remarks>
        public abstract int RequestPositionInQueue { get; set; }

        ///<summary>
        /// Estimated wait time (in seconds) for this particular request
        ///</summary>
        ///<remarks>
        /// If set, att.reqestimatedwait
        ///</remarks>
        public abstract int RequestEstimatedWaitingTime { get; set; }

        /// <summary>
        /// Gets or sets a field value by its name.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        public abstract object this[string name] { get; set; }

        #region Additional methods from Message

        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        public string Name
        {
            // EventStatInfo has id 7.
            get { return MessageName; }
        }

        /// <summary>
        /// Gets the id of the message.
        /// </summary>
        public int Id
        {
            // The id does not depend on the field values.
            get { return MessageId; }
        }

        /// <summary>
        /// Determines whether the specified name contains attribute key.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified name contains attribute key; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool Contains(string name);

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // The text is hidden and truncated.
            return ToString(true, true);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="hide"></param>
        /// <param name="truncate"></param>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public abstract string ToString(bool hide, bool truncate);
        #endregion  // Additional methods from Message

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// This is null unless end_point is set.
			get { return end_point; }
		}

		/// <summary>
		/// The handle to the ProtocolDescription for this message
		/// </summary>
		protected ProtocolDescription protocolDescr = CallbackProtocolFactory.protocolDescription;

		/// <summary>
		/// Gets the protocol description.
		/// </summary>
		/// <value>The protocol.</value>
		public ProtocolDescription ProtocolDescription
		{
			// The description is the shared factory instance.
			get { return protocolDescr; }
		}

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        public int ProtocolId
        {
            // Reads 0 by default.
            get { return protId; }
        }
        #endregion
    }
    #endregion

    #region EventAck

    ///<summary>
    /// A response to the customer action request that the client received and accepted. If this response     is sent, it does not guarantee that the request will be processed. To verify that the Callback Manager has     taken into account the event or request with Callback, you will need to wait for the Callback Manager to send an     [EventInfo] with the status of the request. Disconnecting from the Callback Manager before     receiving an [EventInfo] with the request status will result in uncertainty on the status     of the request. In addition, this message means the request was accepted but not necessarily acted upon.
    ///</summary>
    [Serializable]
    public abstract class EventAck
        : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// String presentation of the name of message:"EventAck"
        /// </summary>
        public const string MessageName = "EventAck";

        /// <summary>
        /// Constant message Id:"8"
        /// </summary>
        public const int MessageId = 8;

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		protected Endpoint end_point;

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        protected int protId;

        /// <summary>
        /// Creates an empty instance of the message.
        /// </summary>
        internal EventAck()
        {
        }

        /// <summary>
        /// Creates a new empty message.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventAck Create()
        {
            // An empty ack carries no request id.
            return new EventAckData();
        }

        /// <summary>
        /// Creates a new message with the given field values.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventAck Create(string requestId)
        {
            // The ack carries only the request id; the status of that request arrives later in an
            // EventInfo.
            return new EventAckData(requestId);
        }

        /// <summary>
        /// UniqueId of this mrssage 
        /// </summary>
        public abstract int ReferenceId { get; set; }

        ///<summary>
        /// The ID of the request to which this message refers
        ///</summary>
        ///<remarks>
        /// If set, att.reqid
        ///</remarks>
        public abstract string RequestId { get; set; }

        /// <summary>
        /// Gets or sets a field value by its name.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        public abstract object this[string name] { get; set; }

        #region Additional methods from Message

        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        public string Name
        {
            // EventAck has id 8.
            get { return MessageName; }
        }

        /// <summary>
        /// Gets the id of the message.
        /// </summary>
        public int Id
        {
            // The id is constant.
            get { return MessageId; }
        }

        /// <summary>
        /// Determines whether the specified name contains attribute key.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified name contains attribute key; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool Contains(string name);

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // The text is hidden and truncated.
            return ToString(true, true);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="hide"></param>
        /// <param name="truncate"></param>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public abstract string ToString(bool hide, bool truncate);
        #endregion  // Additional methods from Message

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// This is null unless a subclass sets end_point.
			get { return end_point; }
		}

		/// <summary>
		/// The handle to the ProtocolDescription for this message
		/// </summary>
		protected ProtocolDescription protocolDescr = CallbackProtocolFactory.protocolDescription;

		/// <summary>
		/// Gets the protocol description.
		/// </summary>
		/// <value>The protocol.</value>
		public ProtocolDescription ProtocolDescription
		{
			// The description is shared.
			get { return protocolDescr; }
		}

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        public int ProtocolId
        {
            // Reads 0 unless protId is set.
            get { return protId; }
        }
        #endregion
    }
    #endregion

    #region EventError

    ///<summary>
    /// Sent in response to requests from the Callback client that have resulted in errors 
    ///</summary>
    [Serializable]
    public abstract class EventError
        : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// String presentation of the name of message:"EventError"
        /// </summary>
        public const string MessageName = "EventError";

        /// <summary>
        /// Constant message Id:"9"
        /// </summary>
        public const int MessageId = 9;

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		protected Endpoint end_point;

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        protected int protId;

        /// <summary>
        /// Creates an empty instance of the message.
        /// </summary>
        internal EventError()
        {
        }

        /// <summary>
        /// Creates a new empty message.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventError Create()
        {
            // An empty error has ErrorCode at its default and a null Description.
            return new EventErrorData();
        }

        /// <summary>
        /// Creates a new message with the given field values.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventError Create(int errorCode, string description)
        {
            // Nothing checks errorCode against any set of known codes here.
            return new EventErrorData(errorCode, description);
        }

        /// <summary>
        /// UniqueId of this mrssage 
        /// </summary>
        public abstract int ReferenceId { get; set; }

        ///<summary>
        /// Error code
        ///</summary>
        ///<remarks>
        /// If set, att.errorcode
        ///</remarks>
        public abstract int ErrorCode { get; set; }

        ///<summary>
        /// Text description of the error 
        ///</summary>
        ///<remarks>
        /// If set, att.description
        ///</remarks>
        public abstract string Description { get; set; }

        /// <summary>
        /// Gets or sets a field value by its name.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        public abstract object this[string name] { get; set; }

        #region Additional methods from Message

        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        public string Name
        {
            // EventError has id 9.
            get { return MessageName; }
        }

        /// <summary>
        /// Gets the id of the message.
        /// </summary>
        public int Id
        {
            // The id is constant.
            get { return MessageId; }
        }

        /// <summary>
        /// Determines whether the specified name contains attribute key.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified name contains attribute key; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool Contains(string name);

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // The text is hidden and truncated.
            return ToString(true, true);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="hide"></param>
        /// <param name="truncate"></param>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public abstract string ToString(bool hide, bool truncate);
        #endregion  // Additional methods from Message

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// This is null unless end_point is set.
			get { return end_point; }
		}

		/// <summary>
		/// The handle to the ProtocolDescription for this message
		/// </summary>
		protected ProtocolDescription protocolDescr = CallbackProtocolFactory.protocolDescription;

		/// <summary>
		/// Gets the protocol description.
		/// </summary>
		/// <value>The protocol.</value>
		public ProtocolDescription ProtocolDescription
		{
			// The description is shared.
			get { return protocolDescr; }
		}

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        public int ProtocolId
        {
            // Reads 0 unless protId is set.
            get { return protId; }
        }
        #endregion
    }
    #endregion

    #region EventSearchResult

    /// <summary>
    /// The reply on Get Search Info request has been recieved.
    /// </summary>
    [Serializable]
    public abstract class EventSearchResult
        : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// String presentation of the name of message:"EventSearchResult"
        /// </summary>
        public const string MessageName = "EventSearchResult";

        /// <summary>
        /// Constant message Id:"10"
        /// </summary>
        public const int MessageId = 10;

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		protected Endpoint end_point;

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        protected int protId;

        /// <summary>
        /// Creates an empty instance of the message.
        /// </summary>
        internal EventSearchResult()
        {
        }

        /// <summary>
        /// Creates a new empty message.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventSearchResult Create()
        {
            // The empty result holds no list until one is assigned.
            return new EventSearchResultData();
        }

        /// <summary>
        /// Creates a new message with the given field values.
        /// </summary>
        /// <returns>The new message.</returns>
        public static EventSearchResult Create(SearchResultList searchResultList)
        {
            // The list is passed on as given, and null is accepted.
            return new EventSearchResultData(searchResultList);
        }

        /// <summary>
        /// UniqueId of this mrssage 
        /// </summary>
        public abstract int ReferenceId { get; set; }

        /// <summary>
        /// The list of search results this event carries; each entry has the same fields as an
        /// EventInfo.
        /// </summary>
        public abstract SearchResultList SearchResultList { get; set; }

        /// <summary>
        /// Gets or sets a field value by its name.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        public abstract object this[string name] { get; set; }

        #region Additional methods from Message

        /// <summary>
        /// Gets the name of the message.
        /// </summary>
        public string Name
        {
            // EventSearchResult has id 10.
            get { return MessageName; }
        }

        /// <summary>
        /// Gets the id of the message.
        /// </summary>
        public int Id
        {
            // The id is constant.
            get { return MessageId; }
        }

        /// <summary>
        /// Determines whether the specified name contains attribute key.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if the specified name contains attribute key; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool Contains(string name);

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // The text is hidden and truncated.
            return ToString(true, true);
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="hide"></param>
        /// <param name="truncate"></param>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public abstract string ToString(bool hide, bool truncate);
        #endregion  // Additional methods from Message

		#region IProtocolDescriptionSupport Members

		/// <summary>
		/// Reference to the endpoint for this message when it is defined
		/// </summary>
		public virtual Endpoint Endpoint
		{
			// This is null unless end_point is set.
			get { return end_point; }
		}

		/// <summary>
		/// The handle to the ProtocolDescription for this message
		/// </summary>
		protected ProtocolDescription protocolDescr = CallbackProtocolFactory.protocolDescription;

		/// <summary>
		/// Gets the protocol description.
		/// </summary>
		/// <value>The protocol.</value>
		public ProtocolDescription ProtocolDescription
		{
			// The description is shared.
			get { return protocolDescr; }
		}

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        public int ProtocolId
        {
            // Reads 0 unless protId is set.
            get { return protId; }
        }
        #endregion
    }
    #endregion
}
