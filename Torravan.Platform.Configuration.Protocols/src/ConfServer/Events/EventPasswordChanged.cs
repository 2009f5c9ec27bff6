using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
    /// The event is sent by Configuration Server as the reply to the <c>RequestChangePassword</c> request.
	/// </summary>
	/// <remarks>
	/// This  message is the EventPasswordChanged structure.
	/// <para><code>
	/// struct EventPasswordChanged
	/// {
	/// 	int ReferenceId;
	/// 	int UnsolisitedEventNumber;
	/// };
	/// </code></para>
	/// <br>Elements:</br>
	/// <list type="bullet">
	///     <item>
	///         <term>ReferenceId</term> <description>Identifier of the request.</description>
	///     </item>
	///     <item>
	///         <term>UnsolisitedEventNumber</term> <description>Sequence number of this requested object broadcast.</description>
	///     </item>
	/// </list>
	/// </remarks>
	[Serializable]
	public abstract class EventPasswordChanged : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message name
        /// </summary>
        public const string MessageName = "EventPasswordChanged";

        /// <summary>
        /// Message ID
        /// </summary>
        public const int MessageId = 82;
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
        internal EventPasswordChanged() { }
        /// <summary>
        /// Creates empty message.
        /// </summary>
        /// <remarks>Usually message propeties are set right away after creating using fabric method.</remarks>
        public static EventPasswordChanged Create()
        {
            // The message is created empty, with both numbers unset.
            return new EventPasswordChangedData();
        }

        /// <summary>
        /// The optimized factory method.
        /// </summary>
        /// <remarks>
        /// This method to create message has one and only one allocation.
        /// </remarks>
        public static EventPasswordChanged Create(
			Int32 unsolisitedEventNumber)
        {
            // Only the sequence number is passed here. ReferenceId is left for the sending side to
            // pair the reply with its request.
            return new EventPasswordChangedData(
				unsolisitedEventNumber);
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
        /// Sequence number of this requested object broadcast.
        /// </summary>
        public abstract Int32 UnsolisitedEventNumber { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// String representation of this message.
        /// </summary>
		public override string ToString()
        {
            // The default string form is masked and truncated.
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
            // Values are stored untyped, so each data class casts them.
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
