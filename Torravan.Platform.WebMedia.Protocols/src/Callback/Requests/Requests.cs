using System;
using System.Xml.Serialization;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.WebMedia.Protocols.Callback.Requests
{
    #region RequestGetInfo

    ///<summary>
    /// This message asks Callback to return information about the customer's status
    /// </summary>
    [Serializable]
    public abstract class RequestGetInfo
        : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// String presentation of the name of message:"RequestGetInfo"
        /// </summary>
        public const string MessageName = "RequestGetInfo";

        /// <summary>
        /// Constant message Id:"3"
        /// </summary>
        public const int MessageId = 3;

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
        internal RequestGetInfo()
        {
        }

        /// <summary>
        /// Creates a new empty message.
        /// </summary>
        /// <returns>The new message.</returns>
        public static RequestGetInfo Create()
        {
            // The returned object is a RequestGetInfoData, the concrete type that holds the field
            // values; this base class only fixes the message name, id and protocol description.
            return new RequestGetInfoData();
        }

        /// <summary>
        /// Creates a new message with the given field values.
        /// </summary>
        /// <returns>The new message.</returns>
        public static RequestGetInfo Create(string requestId, string contact)
        {
            // Neither argument is checked here, so a null request id or contact is stored as given
            // and nothing fails until later.
            return new RequestGetInfoData(requestId, contact);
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
        /// <p pm_tag="Mandatory" pm_Editor="text"></p>
        /// If set, att.contact
        ///</remarks>
        public abstract string Contact { get; set; }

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
            // Name and Id come from constants, so every instance reports "RequestGetInfo" and 3
            // whatever its field values; a change here also changes how the message is identified
            // on the wire.
            get { return MessageName; }
        }

        /// <summary>
        /// Gets the id of the message.
        /// </summary>
        public int Id
        {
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
            // Plain ToString passes true for both flags, so default logging goes through the
            // hiding and truncating form of the text.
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
			// Returns whatever end_point holds; nothing in this class assigns it, so it stays null
			// unless a subclass sets it.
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
			// The description is taken from CallbackProtocolFactory.protocolDescription when the
			// instance is built, so every message of this type shares the factory's single
			// description object.
			get { return protocolDescr; }
		}

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        public int ProtocolId
        {
            // protId is never assigned in this class, so this returns 0 unless a subclass sets it.
            get { return protId; }
        }
        #endregion
    }
    #endregion

    #region RequestGetStatistics

    ///<summary>
    /// This message asks the Callback Manager for the statistics for a customer request
    /// Because these statistics are provided during the processing of the request, they 
    /// can change though time (as soon as they are modified, the platform can ask for the new information).
    ///
    /// Note - custom attributes can be programmed to provide feedback on the status of the request processing,
    /// such as the queue to which it is routed, the agent who is scheduled to respond, or the current expected time of completion.
    ///</summary>
    [Serializable]
    public abstract class RequestGetStatistics
        : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// String presentation of the name of message:"RequestGetStatistics"
        /// </summary>
        public const string MessageName = "RequestGetStatistics";

        /// <summary>
        /// Constant message Id:"4"
        /// </summary>
        public const int MessageId = 4;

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
        internal RequestGetStatistics()
        {
        }

        /// <summary>
        /// Creates a new empty message.
        /// </summary>
        /// <returns>The new message.</returns>
        public static RequestGetStatistics Create()
        {
            // The Data subclass is the concrete type; callers only ever see the abstract
            // RequestGetStatistics.
            return new RequestGetStatisticsData();
        }

        /// <summary>
        /// Creates a new message with the given field values.
        /// </summary>
        /// <returns>The new message.</returns>
        public static RequestGetStatistics Create(string requestId, string contact, KeyValueCollection userData)
        {
            // userData is passed on as it is, so a null collection is kept rather than being
            // replaced by an empty one.
            return new RequestGetStatisticsData(requestId, contact, userData);
        }

        /// <summary>
        /// UniqueId of this mrssage 
        /// </summary>
        public abstract int ReferenceId { get; set; }

        ///<summary>
        /// The ID of the request to which this message refers<p pm_tag="Mandatory" pm_Editor="text"></p>
        ///</summary>
        ///<remarks>
        /// If set, att.reqid
        ///</remarks>
        public abstract string RequestId { get; set; }

        ///<summary>
        /// Identification of the media or version if more than 1 is registered for the same type<p pm_tag="Mandatory" pm_Editor="text"></p>
        ///</summary>
        ///<remarks>
        /// If set, att.contact
        ///</remarks>
        public abstract string Contact { get; set; }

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
            // The name and the id 4 are constants shared by all instances and must match what the
            // protocol factory expects for this message.
            get { return MessageName; }
        }

        /// <summary>
        /// Gets the id of the message.
        /// </summary>
        public int Id
        {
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
            // Default text output hides and truncates, as with every message in this protocol.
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
			// This is null until a subclass assigns end_point.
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
			// The description is shared across all Callback messages through the factory's static
			// field.
			get { return protocolDescr; }
		}

        /// <summary>
        /// Storage of the protocol id
        /// </summary>
        public int ProtocolId
        {
            // Reads 0 while protId has not been set.
            get { return protId; }
        }
        #endregion
    }
    #endregion
}
