using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
    /// The event is sent by Configuration Server after authentication confirmation as its last part of authentication procedure.
	/// </summary>
	/// <remarks>
	/// This  message is the EventAuthenticated structure.
	/// <para><code>
	/// struct EventAuthenticated
	/// {
	/// 	int ReferenceId;
	/// 	StString Description;
	/// };
	/// </code></para>
	/// <br>Elements:</br>
	/// <list type="bullet">
	///     <item>
	///         <term>ReferenceId</term> <description>Identifier of the request.</description>
	///     </item>
	///     <item>
	///         <term>Description</term> <description>.</description>
	///     </item>
	/// </list>
	/// </remarks>
	[Serializable]
	public abstract class EventAuthenticated : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message name
        /// </summary>
        public const string MessageName = "EventAuthenticated";

        /// <summary>
        /// Message ID
        /// </summary>
        public const int MessageId = 70;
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
        /// Being internal means instances outside this assembly come only from Create.
        /// </summary>
        internal EventAuthenticated() { }
        /// <summary>
        /// Creates empty message.
        /// </summary>
        /// <remarks>Usually message propeties are set right away after creating using fabric method.</remarks>
        public static EventAuthenticated Create()
        {
            // The message is created empty. ReferenceId and Description read back as defaults
            // until they are set.
            return new EventAuthenticatedData();
        }

        /// <summary>
        /// The optimized factory method.
        /// </summary>
        /// <remarks>
        /// This method to create message has one and only one allocation.
        /// </remarks>
        public static EventAuthenticated Create(
			String description)
        {
            // Only Description is passed here. ReferenceId is left unset so the sending side can
            // assign it.
            return new EventAuthenticatedData(
				description);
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
        /// The Description element has no summary in the structure documentation, so its content is
        /// not specified here.
        /// </summary>
        public abstract String Description { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// String representation of this message.
        /// </summary>
		public override string ToString()
        {
            // Calling with true, true masks hidden attributes and truncates long values. The
            // default string form of a message therefore stays short.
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
                // The value stays zero until a data class assigns a different protocol id.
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
