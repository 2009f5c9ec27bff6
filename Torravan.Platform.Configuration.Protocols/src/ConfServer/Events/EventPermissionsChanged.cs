using System;
using System.Xml.Linq;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
    /// The event is sent by Configuration Server to inform about permissions set changes on any object.
	/// </summary>
	/// <remarks>
	/// This  message is the EventPermissionsChanged structure.
	/// <para><code>
	/// struct EventPermissionsChanged
	/// {
	/// 	int ReferenceId;
	/// 	Tlib ConfigId conf_id;
	/// 	int Time;
	/// };
	/// </code></para>
	/// <br>Elements:</br>
	/// <list type="bullet">
	///     <item>
	///         <term>ReferenceId</term> <description>Identifier of the request.</description>
	///     </item>
	///     <item>
	///         <term>conf_id</term> <description>Object identifier.</description>
	///     </item>
	///     <item>
	///         <term>Time</term> <description>The time of the object's change. (If this event is fired, the change time is considered to be right now).</description>
	///     </item>
	/// </list>
	/// </remarks>
	[Serializable]
	public abstract class EventPermissionsChanged : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message name
        /// </summary>
        public const string MessageName = "EventPermissionsChanged";

        /// <summary>
        /// Message ID
        /// </summary>
        public const int MessageId = 66;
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
        /// The constructor is internal, so code outside this assembly can only get an instance
        /// through the static Create methods.
        /// </summary>
        internal EventPermissionsChanged() { }
        /// <summary>
        /// Creates empty message.
        /// </summary>
        /// <remarks>Usually message propeties are set right away after creating using fabric method.</remarks>
        public static EventPermissionsChanged Create()
        {
            // This returns the concrete data class, so callers only ever see the abstract type.
            // Every attribute starts unset until it is assigned.
            return new EventPermissionsChangedData();
        }

        /// <summary>
        /// The optimized factory method.
        /// </summary>
        /// <remarks>
        /// This method to create message has one and only one allocation.
        /// </remarks>
        public static EventPermissionsChanged Create(
			XDocument confId, 
			Int32 time)
        {
            // Only the object identifier and time are passed. ReferenceId stays unset and is left
            // for the sending side to fill in.
            return new EventPermissionsChangedData(
				confId, 
				time);
        }


		/// <summary>
		/// The optimized factory method (obsolete, to avoid compilation warnings).
		/// </summary>
		/// <remarks>
        /// This method to create message has one and only one allocation.
		/// </remarks>
		public static EventPermissionsChanged Create(XDocument confId)
		{
			// This overload leaves Time unset. Reading it back gives whatever default the data
			// class supplies for an absent value.
			return new EventPermissionsChangedData(confId);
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
        /// Object identifier.
        /// </summary>
        public abstract XDocument ConfId { get; set; }

        /// <summary>
        /// The time of the object's change. (If this event is fired, the change time is considered to be right now).
        /// </summary>
        public abstract Int32 Time { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// String representation of this message.
        /// </summary>
		public override string ToString()
        {
            // The plain ToString passes true for both hide and truncate. Logging a message this
            // way never prints full or unmasked attribute values.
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
                // This field is set from the factory's shared protocol description when the object
                // is built. A data class can replace it later through its own setter.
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
                // This stays zero unless a data class updates it. Zero identifies the Protocol
                // Manager instance.
                return protId;
            }
        }

        /// <summary>
        ///  Gets heterogeneous, untyped collection of Message attributes.
        /// </summary>
        public abstract object this[string name]
        {
            // The indexer is untyped, so each data class decides how values are cast and stored.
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
