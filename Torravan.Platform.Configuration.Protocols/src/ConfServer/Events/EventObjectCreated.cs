using System;
using System.Xml.Linq;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
    /// The event is sent by Configuration Server to inform about new object's creation.
	/// </summary>
	/// <remarks>
	/// This  message is the EventObjectCreated structure.
	/// <para><code>
	/// struct EventObjectCreated
	/// {
	/// 	int ReferenceId;
	/// 	int ObjectType;
	/// 	Tlist ConfObject conf_object;
	/// 	int UnsolisitedEventNumber;
	/// 	int FolderDbid;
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
	///         <term>ObjectType</term> <description>Object's type VT_PERSON, VT_ACCESSGROUP,..</description>
	///     </item>
	///     <item>
	///         <term>conf_object</term> <description>A structure that encapsulates the object that was just created (CfgObjectStruct, CfgPersonStruct, CfgAccessGroupStruct, CfgDefaultName, ...).</description>
	///     </item>
	///     <item>
	///         <term>UnsolisitedEventNumber</term> <description>Sequence number of this requested object broadcast.</description>
	///     </item>
	///     <item>
	///         <term>FolderDbid</term> <description>Folder's identifier.</description>
	///     </item>
	///     <item>
	///         <term>Time</term> <description>Time when the object has been created (If this event is fired, the creation time is considered to be right now).</description>
	///     </item>
	///     <item>
	///         <term>IsHistoryLog</term> <description>Allows new object's creation with the specified identifier. .</description>
	///     </item>
	/// </list>
	/// </remarks>
	[Serializable]
	public abstract class EventObjectCreated : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message name
        /// </summary>
        public const string MessageName = "EventObjectCreated";

        /// <summary>
        /// Message ID
        /// </summary>
        public const int MessageId = 74;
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
        internal EventObjectCreated() { }
        /// <summary>
        /// Creates empty message.
        /// </summary>
        /// <remarks>Usually message propeties are set right away after creating using fabric method.</remarks>
        public static EventObjectCreated Create()
        {
            // Everything starts unset, including IsHistoryLog and FolderDbid.
            return new EventObjectCreatedData();
        }

        /// <summary>
        /// The optimized factory method.
        /// </summary>
        /// <remarks>
        /// This method to create message has one and only one allocation.
        /// </remarks>
        public static EventObjectCreated Create(
			Int32 objectType, 
			XDocument confObject, 
			Int32 unsolisitedEventNumber, 
			Int32 folderDbid, 
			Int32 time, 
			bool isHistoryLog)
        {
            // All six fields are set here except ReferenceId, which is left for the sending side.
            return new EventObjectCreatedData(
				objectType, 
				confObject, 
				unsolisitedEventNumber, 
				folderDbid, 
				time, 
				isHistoryLog);
        }


		/// <summary>
		/// The optimized factory method (obsolete, to avoid compilation warnings).
		/// </summary>
		/// <remarks>
        /// This method to create message has one and only one allocation.
		/// </remarks>
        public static EventObjectCreated Create(
			Int32 objectType, 
			XDocument confObject)
        {
            // This overload sets only the type and object. UnsolisitedEventNumber, FolderDbid,
            // Time and IsHistoryLog keep their defaults.
            return new EventObjectCreatedData(
				objectType, 
				confObject);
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
                // The name and id are constants and identify this event on the protocol.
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
        /// Object's type VT_PERSON, VT_ACCESSGROUP,..
        /// </summary>
        public abstract Int32 ObjectType { get; set; }

        /// <summary>
        /// A structure that encapsulates the object that was just created (CfgObjectStruct, CfgPersonStruct, CfgAccessGroupStruct, CfgDefaultName, ...).
        /// </summary>
        public abstract XDocument ConfObject { get; set; }

        /// <summary>
        /// Sequence number of this requested object broadcast.
        /// </summary>
        public abstract Int32 UnsolisitedEventNumber { get; set; }

        /// <summary>
        /// Folder's identifier.
        /// </summary>
        public abstract Int32 FolderDbid { get; set; }

        /// <summary>
        /// Time when the object has been created (If this event is fired, the creation time is considered to be right now).
        /// </summary>
        public abstract Int32 Time { get; set; }

        /// <summary>
        /// Allows new object's creation with the specified identifier. 
        /// </summary>
        public abstract bool IsHistoryLog { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// String representation of this message.
        /// </summary>
		public override string ToString()
        {
            // Masked and truncated output keeps large object documents short in logs.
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
            // Each data class decides how a value read by name is cast and stored.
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
