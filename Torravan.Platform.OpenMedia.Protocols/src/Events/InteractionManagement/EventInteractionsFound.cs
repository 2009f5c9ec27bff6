using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System;
using System.Runtime.Serialization;
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.InteractionManagement
{
    /// <summary>
    /// EventInteractionsFound is used to relay information about interactions
    /// requested by the client via request InteractionsFind.
    ///<para>
    /// 
    /// Direction: ServerToClient
    /// </para>
    ///<para>
    /// Replied to with: None
    /// 
    /// </para>
    ///<para>
    /// Interaction Management messages relate directly to interaction
    /// management operations in the interaction server.
    /// </para>
    ///<para>
    /// </para>
    ///<para>
    /// 
    /// MessageType: EventInteractionsFound
    /// 
    /// 1
    /// 
    /// (0x0001) 
    /// 
    /// 203
    /// 
    /// Indicates message type of a EventInteractionsFound message.
    /// 
    /// Server-&gt;Client
    /// </para>
    /// </summary>
    [DataContract]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.CommonNullable))]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.ClientServices.DumpProtocol.Messages.HexBinary))]
    [Serializable]
    public abstract class EventInteractionsFound : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// The message name is used by the Name property for this message type.
        /// </summary>
        public const String MessageName = "EventInteractionsFound";
        /// <summary>
        /// Id returns this constant, so it is the numeric type code for every
        /// EventInteractionsFound instance.
        /// </summary>
        public const Int32 MessageId = 203;
        /// <summary>
        /// The base class holds this as null and never assigns it; Endpoint reports it.
        /// </summary>
        protected Endpoint end_point = null;
        /// <summary>
        /// The base class leaves this at 0; ProtocolId reports it unchanged unless a derived class
        /// sets it.
        /// </summary>
        protected int protId = 0;

        #region Interface_Properties

        /// <summary>
        /// The reference number of this request message (echoed in the
        /// response).
        /// Corresponding object attribute is ReferenceId
        /// Corresponding TLV attribute is
        /// TAttribute.attr_reference_id(value=0x3)
        /// </summary>
        [DataMember(Name = "ReferenceId", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract int ReferenceId
        {
            get; set;
        }

        /// <summary>
        /// Reserved.
        /// Corresponding object attribute is ProxyClientId
        /// Corresponding TLV attribute is
        /// TAttribute.attr_proxy_client_id(value=0x4)
        /// </summary>
        [DataMember(Name = "ProxyClientId", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract int ProxyClientId
        {
            get; set;
        }

        /// <summary>
        /// A map of client defined extensions. These attributes are provided
        /// for future enhancement flexibility often without the need to change
        /// the API. This attribute works like a standard open media map.
        /// Corresponding object attribute is Extension
        /// Corresponding TLV attribute is
        /// TAttribute.attr_extension(value=0xa)
        /// </summary>
        [DataMember(Name = "Extension", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract KeyValueCollection Extension
        {
            get; set;
        }

        /// <summary>
        /// A map of properties and status where the key is always the
        /// interaction id.
        /// Corresponding object attribute is Interactions
        /// Corresponding TLV attribute is
        /// TAttribute.attr_interactions(value=0x564b0a)
        /// </summary>
        [DataMember(Name = "Interactions", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract KeyValueCollection Interactions
        {
            get; set;
        }

        /// <summary>
        /// Indicates that there are more interactions to be found in the
        /// search.
        /// Corresponding object attribute is HaveMoreInteractions
        /// Corresponding TLV attribute is
        /// TAttribute.attr_have_more_interactions(value=0x564b11)
        /// </summary>
        [DataMember(Name = "HaveMoreInteractions", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract bool HaveMoreInteractions
        {
            get; set;
        }

        /// <summary>
        /// Named access to the same fields as the typed properties, keyed by DataMember names such
        /// as "Interactions".
        /// </summary>
        public abstract Object this[string name]
        {
            get; set;
        }

        public abstract bool Contains(string name);

        public abstract string ToString(bool hide, bool truncate);

        #endregion

        /// <summary>
        /// Link to ProtocolDescription.
        /// </summary>
        protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr =
            InteractionServerProtocolFactory.protocolDescription;

        internal EventInteractionsFound()
        {
        }

        /// <summary>
        /// Returns an empty instance whose fields are filled later through setters or the indexer.
        /// </summary>
        public static EventInteractionsFound Create()
        {
            return new EventInteractionsFoundData();
        }

        /// <summary>
        /// ReferenceId is not a parameter here. Passing haveMoreInteractions as true tells the
        /// client that the result set is partial.
        /// </summary>
        public static EventInteractionsFound Create(int proxyClientId, KeyValueCollection extension, KeyValueCollection interactions, bool haveMoreInteractions)
        {
            return new EventInteractionsFoundData(proxyClientId, extension, interactions, haveMoreInteractions);
        }

        public String Name
        {
            get
            {
                return MessageName;
            }
        }

        public Int32 Id
        {
            get
            {
                return MessageId;
            }
        }

        /// <summary>
        /// Defaults to hide and truncate both true.
        /// </summary>
        public override string ToString()
        {
            return ToString(true, true);
        }

        public virtual Endpoint Endpoint
        {
            get
            {
                return end_point;
            }
        }

        public ProtocolDescription ProtocolDescription
        {
            get
            {
                return protocolDescr;
            }
        }

        public Int32 ProtocolId
        {
            get
            {
                return this.protId;
            }
        }
    }
}
