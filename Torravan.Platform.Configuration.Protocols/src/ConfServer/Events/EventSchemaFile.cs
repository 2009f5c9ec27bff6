using System;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.Configuration.Protocols.ConfServer.Events
{
	/// <summary>
    /// The event is sent by Configuration Server as the reply to the <c>RequestDemandSchemaFile</c> request.
	/// </summary>
	/// <remarks>
	/// This  message is the EventSchemaFile structure.
	/// <para><code>
	/// struct EventSchemaFile
	/// {
	/// 	int ReferenceId;
	/// 	StString SchemaFileName;
	/// 	int SchemaFileSize;
	/// 	StString SchemaFileContent;
	/// };
	/// </code></para>
	/// <br>Elements:</br>
	/// <list type="bullet">
	///     <item>
	///         <term>ReferenceId</term> <description>Identifier of the request.</description>
	///     </item>
	///     <item>
	///         <term>SchemaFileName</term> <description>The name of the schema file.</description>
	///     </item>
	///     <item>
	///         <term>SchemaFileSize</term> <description>The size of the metadata schema in bytes.</description>
	///     </item>
	///     <item>
	///         <term>SchemaFileContent</term> <description>The content of the schema file, encoded with base64.</description>
	///     </item>
	/// </list>
	/// </remarks>
	[Serializable]
	internal abstract class EventSchemaFile : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Message name
        /// </summary>
        public const string MessageName = "EventSchemaFile";

        /// <summary>
        /// Message ID
        /// </summary>
        public const int MessageId = 72;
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
        /// This class and its constructor are internal, so this event is never built outside this
        /// assembly.
        /// </summary>
        internal EventSchemaFile() { }
        /// <summary>
        /// Creates empty message.
        /// </summary>
        /// <remarks>Usually message propeties are set right away after creating using fabric method.</remarks>
        public static EventSchemaFile Create()
        {
            // The message is created empty, and none of the schema fields are set.
            return new EventSchemaFileData();
        }

        /// <summary>
        /// The optimized factory method.
        /// </summary>
        /// <remarks>
        /// This method to create message has one and only one allocation.
        /// </remarks>
        public static EventSchemaFile Create(
			String schemaFileName, 
			Int32 schemaFileSize, 
			String schemaFileContent)
        {
            // The size and content are passed separately and are not checked against each other
            // here. Because the content is base64, its length is not the byte size. For example, 3
            // bytes encode to 4 characters.
            return new EventSchemaFileData(
				schemaFileName, 
				schemaFileSize, 
				schemaFileContent);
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
        /// The name of the schema file.
        /// </summary>
        public abstract String SchemaFileName { get; set; }

        /// <summary>
        /// The size of the metadata schema in bytes.
        /// </summary>
        public abstract Int32 SchemaFileSize { get; set; }

        /// <summary>
        /// The content of the schema file, encoded with base64.
        /// </summary>
        public abstract String SchemaFileContent { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// String representation of this message.
        /// </summary>
		public override string ToString()
        {
            // Schema content can be long, so the default string form truncates it.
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
                // The value stays zero unless a data class assigns a protocol id.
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
