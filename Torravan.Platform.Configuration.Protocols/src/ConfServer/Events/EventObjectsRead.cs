using System;
using System.Xml;
using System.Xml.Linq;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
    /// The event is sent by Configuration Server as the response to the <c>RequestReadObjects</c> or <c>RequestReadHistoryLog</c> message. It contains all objects of the required object type that meet the filter criteria specified in the <c>RequestReadObjects</c> structure.
	/// </summary>
	/// <remarks>
	/// This  message is the EventObjectsRead structure.
	/// <para><code>
	/// struct EventObjectsRead
	/// {
	/// 	int ReferenceId;
	/// 	int ObjectType;
	/// 	int ObjectCount;
	/// 	Tlist ConfObject conf_object;
	/// 	int ObjectTotalCount;
	/// 	StrListIndexed ObjectPaths;
	/// 	TlistInt FolderDbids;
	/// 	StString Format;
	/// };
	/// </code></para>
	/// <br>Elements:</br>
	/// <list type="bullet">
	///     <item>
	///         <term>ReferenceId</term> <description>Identifier of the request.</description>
	///     </item>
	///     <item>
	///         <term>ObjectType</term> <description>The type of returned objects.</description>
	///     </item>
	///     <item>
	///         <term>ObjectCount</term> <description>The number of objects that were returned.</description>
	///     </item>
	///     <item>
	///         <term>conf_object</term> <description>A list of conf_objects.</description>
	///     </item>
	///     <item>
	///         <term>ObjectTotalCount</term> <description>The total number of objects of the <c>ObjectType</c> type that meet the filter criteria.</description>
	///     </item>
	///     <item>
	///         <term>ObjectPaths</term> <description>A list of object paths starting from root. This parameter is meaningful for objects of the VT_FOLDER and VT_FOLDERDB types, and it lists the full paths leading from the root folder(s) up to the containing folder</description>
	///     </item>
	///     <item>
	///         <term>FolderDbids</term> <description>The complete list of all identifiers for all folders in the object's path, starting at the root folder</description>
	///     </item>
	///     <item>
	///         <term>Format</term> <description>Formatting for the output of object properties. When set, contains the XML or JSON format. When not set, contains the "_splitter_" string.</description>
	///     </item>
	/// </list>
	/// </remarks>
	[Serializable]
	public abstract class EventObjectsRead : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message name
        /// </summary>
        public const string MessageName = "EventObjectsRead";

        /// <summary>
        /// Message ID
        /// </summary>
        public const int MessageId = 73;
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
        internal EventObjectsRead() { }
        /// <summary>
        /// Creates empty message.
        /// </summary>
        /// <remarks>Usually message propeties are set right away after creating using fabric method.</remarks>
        public static EventObjectsRead Create()
        {
            // The message is created empty. The paths, folder ids and format all stay unset.
            return new EventObjectsReadData();
        }

        /// <summary>
        /// The optimized factory method.
        /// </summary>
        /// <remarks>
        /// This method to create message has one and only one allocation.
        /// </remarks>
        public static EventObjectsRead Create(
			Int32 objectType, 
			Int32 objectCount, 
			XDocument confObject, 
			Int32 objectTotalCount)
        {
            // This overload leaves ObjectPaths, FolderDbids and Format unset. Callers that need
            // the folder path data must use the seven-argument overload.
            return new EventObjectsReadData(
				objectType, 
				objectCount, 
				confObject, 
				objectTotalCount);
        }


		/// <summary>
		/// The optimized factory method (obsolete, to avoid compilation warnings).
		/// </summary>
		/// <remarks>
        /// This method to create message has one and only one allocation.
		/// </remarks>
        public static EventObjectsRead Create(
			Int32 objectType, 
			Int32 objectCount, 
			XDocument confObject, 
			Int32 objectTotalCount, 
			Array objectPaths, 
			Array folderDbids, 
			String format)
        {
            // ObjectPaths and FolderDbids are untyped Arrays, so their element types are not
            // checked here.
            return new EventObjectsReadData(
				objectType, 
				objectCount, 
				confObject, 
				objectTotalCount, 
				objectPaths, 
				folderDbids, 
				format);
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
                // Name and Id are fixed per class and never depend on the instance.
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
        /// The type of returned objects.
        /// </summary>
        public abstract Int32 ObjectType { get; set; }

        /// <summary>
        /// The number of objects that were returned.
        /// </summary>
        public abstract Int32 ObjectCount { get; set; }

        /// <summary>
        /// A list of conf_objects.
        /// </summary>
        public abstract XDocument ConfObject { get; set; }

        /// <summary>
        /// The total number of objects of the <c>ObjectType</c> type that meet the filter criteria.
        /// </summary>
        public abstract Int32 ObjectTotalCount { get; set; }

        /// <summary>
        /// A list of object paths starting from root. This parameter is meaningful for objects of the VT_FOLDER and VT_FOLDERDB types, and it lists the full paths leading from the root folder(s) up to the containing folder
        /// </summary>
        public abstract Array ObjectPaths { get; set; }

        /// <summary>
        /// The complete list of all identifiers for all folders in the object's path, starting at the root folder
        /// </summary>
        public abstract Array FolderDbids { get; set; }

        /// <summary>
        /// Formatting for the output of object properties. When set, contains the XML or JSON format. When not set, contains the "_splitter_" string.
        /// </summary>
        public abstract String Format { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// String representation of this message.
        /// </summary>
		public override string ToString()
        {
            // The default form truncates values, which keeps large object lists out of full logs.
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
            // Values read through the indexer are untyped, so the caller must cast them.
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
