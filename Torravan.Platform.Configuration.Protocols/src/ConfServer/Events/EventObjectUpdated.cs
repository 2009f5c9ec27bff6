using System;
using System.Xml.Linq;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
    /// The event is sent by Configuration Server in order to provide information about all changes (delta updates) in the required data object of its' attributes.
	/// </summary>
	/// <remarks>
	/// This  message is the EventObjectUpdated structure.
	/// <para><code>
	/// struct EventObjectUpdated
	/// {
	/// 	int ReferenceId;
	/// 	int ObjectType;
	/// 	Tlist ConfObject conf_object;
	/// 	int UnsolisitedEventNumber;
	/// 	int Time;
	/// 	bool IsHistoryLog;
	/// };
	/// </code></para>
	/// <br>Elements:</br>
	/// <list type="bullet">
	///     <item>
	///         <term>ReferenceId</term> <description>Identifier of the request.</description>
	///     </item>
	///     <item>
	///         <term>ObjectType</term> <description>The type of data obect that was updated.</description>
	///     </item>
	///     <item>
	///         <term>conf_object</term> <description>The updated information about modified data object.</description>
	///     </item>
	///     <item>
	///         <term>UnsolisitedEventNumber</term> <description>Sequence number of this object broadcast.</description>
	///     </item>
	///     <item>
	///         <term>Time</term> <description>Time when the object was updated.</description>
	///     </item>
	///     <item>
	///         <term>IsHistoryLog</term> <description>In this case it does not matter. .</description>
	///     </item>
	/// </list>
	/// </remarks>
	[Serializable]
	public abstract class EventObjectUpdated : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message name
        /// </summary>
        public const string MessageName = "EventObjectUpdated";

        /// <summary>
        /// Message ID
        /// </summary>
        public const int MessageId = 75;
        /// <summary>
        /// end_point: endpoint the message associated with.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// protocol id: Protocol Manager protocol instance always has zero id.
        /// </summary>
        protected int protId = 0;

        #region Constructors and Factory Methods

        /// <summary>
        /// The constructor is internal, so instances come only from Create.
        /// </summary>
        internal EventObjectUpdated() { }
        /// <summary>
        /// Creates empty message.
        /// </summary>
        /// <remarks>Usually message propeties are set right away after creating using fabric method.</remarks>
        public static EventObjectUpdated Create()
        {
            // The message is created empty, and no delta contents are set.
            return new EventObjectUpdatedData();
        }

        /// <summary>
        /// The optimized factory method.
        /// </summary>
        /// <remarks>
        /// This method to create message has one and only one allocation.
        /// </remarks>
        public static EventObjectUpdated Create(
			Int32 objectType, 
			XDocument confObject, 
			Int32 unsolisitedEventNumber, 
			Int32 time, 
			bool isHistoryLog)
        {
            // Every field except ReferenceId is set here.
            return new EventObjectUpdatedData(
				objectType, 
				confObject, 
				unsolisitedEventNumber, 
				time, 
				isHistoryLog);
        }


		/// <summary>
		/// The optimized factory method (obsolete, to avoid compilation warnings).
		/// </summary>
		/// <remarks>
        /// This method to create message has one and only one allocation.
		/// </remarks>
        public static EventObjectUpdated Create(
			Int32 objectType)
        {
            // This overload sets only ObjectType. ConfObject stays unset, so the message carries
            // no delta until one is assigned.
            return new EventObjectUpdatedData(
				objectType);
        }
		#endregion
		
        #region Properties

        /// <summary>
        /// Message name.
        /// </summary>
        public string Name
        {
            get
            {
                // The name and id are constants for this event.
                return MessageName;
            }
        }
        /// <summary>
        /// Message Id.
        /// </summary>
        public int Id
        {
            get
            {
                return MessageId;
            }
        }

        /// <summary>
        /// Correlation Id. Presents only for request and response messages. <c>ReferenceId</c> is a key identifying messages which belong to one interaction (e.g. a pair request-response).
        /// </summary>
        public abstract Int32 ReferenceId { get; set; }

        /// <summary>
        /// The type of data obect that was updated.
        /// </summary>
        public abstract Int32 ObjectType { get; set; }

        /// <summary>
        /// The updated information about modified data object.
        /// </summary>
        public abstract XDocument ConfObject { get; set; }

        /// <summary>
        /// Sequence number of this object broadcast.
        /// </summary>
        public abstract Int32 UnsolisitedEventNumber { get; set; }

        /// <summary>
        /// Time when the object was updated.
        /// </summary>
        public abstract Int32 Time { get; set; }

        /// <summary>
        /// In this case it does not matter. 
        /// </summary>
        public abstract bool IsHistoryLog { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// String representation of this message.
        /// </summary>
		public override string ToString()
        {
            // The default string form hides and truncates values, so large update documents stay
            // short in logs.
            return ToString(true, true);
        }

        /// <summary>
        /// Endpoint.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            get
            {
                return end_point;
            }
        }

        /// <summary>
        /// Protocol description.
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            get
            {
                // This value comes from the shared protocol description unless a data class
                // replaces it.
                return protocolDescr;
            }
        }
        /// <summary>
        /// ProtocolDescription should be set in the user constructor.
        /// </summary>
        protected ProtocolDescription protocolDescr = ConfServerProtocolFactory.protocolDescription;
        /// <summary>
        /// Protocol ID.
        /// </summary>
        public int ProtocolId
        {
            get
            {
                // The value stays zero until a data class assigns a protocol id.
                return protId;
            }
        }

        /// <summary>
        ///  Gets heterogeneous, untyped collection of Message attributes.
        /// </summary>
        public abstract object this[string name]
        {
            get;
            set;
        }

        /// <summary>
        ///  Returns true if specified attribute is presented in message.
        /// </summary>		
        public abstract bool Contains(string name);
        /// <summary>
        /// Returns string representation of the message.
        /// </summary>
		public abstract string ToString(bool hide, bool truncate);

        #endregion

	}
}
