using System;
using System.Collections;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System.Runtime.Serialization;

namespace Torravan.Platform.Commons.Protocols.Custom
{
    /// <summary>
    /// Provides common parent for all unknown messages.
    /// </summary>
    [System.Serializable]
    public abstract class ProtocolUnknownMessage : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// Name of the class
        /// </summary>
        public const string MessageName = "ProtocolUnknownMessage";


        #region Constructors

        /// <summary>
        /// Constructor
        /// 
        /// </summary>
        public ProtocolUnknownMessage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProtocolUnknownMessage"/> class
        /// with SerializationInfo and StreamingContext.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected ProtocolUnknownMessage(SerializationInfo info, StreamingContext context) : base(info, context) { }

        #endregion

        #region IMessage Members

        /// <summary>
        /// Returns Message's description.
        /// </summary>
        public ProtocolDescription ProtocolDescription { get; internal set; }

        /// <summary>
        /// Returns Message's name.
        /// </summary>
        public string Name
        {
            // Every instance reports the same fixed name, whatever its subclass or contents. Only
            // Id and ProtocolId tell unknown messages apart.
            get { return MessageName; }
        }

        /// <summary>
        /// Returns Message's endpoint.
        /// </summary>
        public virtual Endpoint Endpoint { get; internal set; }

        /// <summary>
        /// Get/set Message's protocol ID value.
        /// </summary>
        public int ProtocolId { get; internal set; }

        /// <summary>
        /// Get/set Message's ID value.
        /// </summary>
        public int Id { get; internal set; }
        #endregion

        #region Object members

        /// <summary>
        /// Returns full info about the message with attributes and their types.
        /// </summary>
        /// <returns>Message details</returns>
        public override string ToString()
        {
            // Both flags are passed as true, so the default text form masks password values and
            // shortens the output. Callers needing the complete text must call ToString(false,
            // false) themselves.
            return ToString(true, true);
        }

        /// <summary>
        /// Returns a value indicating whether the attribute is present.
        /// </summary>
        /// <returns>Boolean</returns>
        public abstract bool Contains(string name);
        #region Indexers


        /// <summary>
        /// Gets or sets an attribute value with the specified name.
        /// </summary>
        /// <param name="name">Attribute name</param>
        /// <returns>Returns attribute, casted to object type</returns>
        public abstract object this[string name]
        {
            // What the getter does for a name that is absent is up to each subclass. Call Contains
            // first where a missing attribute must be told apart from a stored value.
            get;
            set;
        }

        /// <summary>
        /// Returns a string that represents this instance with optional hide passwords
        /// </summary>
        /// <param name="hide">Hide the password value</param>
        /// <param name="truncate">Truncate the output</param>
        /// <returns></returns>
        public abstract string ToString(Boolean hide, Boolean truncate);
        #endregion

        #endregion


        #region Create Methods
        /// <summary>
        /// Create Protocol's Data message 
        /// </summary>
        /// <param name="id">Message id</param>
        /// <param name="attributesInfo">Attributes of message</param>
        /// <param name="referenceIdAttributeName">Reference id attribute name</param>
        /// <param name="description">Protocol description</param>
        /// <returns>Message instance</returns>
        public static ProtocolUnknownMessage Create(int id, Hashtable attributesInfo, string referenceIdAttributeName, ProtocolDescription description)
        {
            // The only concrete type this factory returns is ProtocolUnknownMessageData. Its four
            // arguments are passed through unchanged, and the attribute table goes in as the same
            // reference.
            return new ProtocolUnknownMessageData(id, attributesInfo, referenceIdAttributeName, description);
        }
        #endregion
    }
}
