using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System;
using System.Runtime.Serialization;
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.InteractionManagement
{
    /// <summary>
    /// Server is informing a client that the resumption of a interaction has
    /// been completed.
    ///<para>
    /// This message is sent to all of the interaction's participants (including the
    /// one that performed the operation). If it applies to a consult, the message
    /// will be sent to all the interaction's participants (irrespective of the
    /// invoking party's AttributeMediaType of consult).
    /// </para>
    ///<para>
    /// 
    /// Direction: ServerToClient
    /// </para>
    ///<para>
    /// Replied to with: EventInteractionsFound
    /// 
    /// </para>
    ///<para>
    /// Reply to interaction management messages. Contains system information
    /// describing the state of an interaction and its associated resourcces.
    /// </para>
    ///<para>
    /// </para>
    ///<para>
    /// 
    /// MessageType: EventResumed
    /// 
    /// 1
    /// 
    /// (0x0001) 
    /// 
    /// 201
    /// 
    /// Indicates message type of a EventResumed message.
    /// 
    /// Server-&gt;Client
    /// </para>
    /// </summary>
    [DataContract]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.CommonNullable))]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.ClientServices.DumpProtocol.Messages.HexBinary))]
    [Serializable]
    public abstract class EventResumed : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// The message name is used by the Name property for this message type.
        /// </summary>
        public const String MessageName = "EventResumed";
        /// <summary>
        /// Id returns this constant, so it is the numeric type code for every EventResumed
        /// instance.
        /// </summary>
        public const Int32 MessageId = 201;
        /// <summary>
        /// The base class holds this as null and never assigns it; Endpoint reports whatever a
        /// derived class stores here.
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
        /// The universal server time at which the event occurred. For
        /// persistent events the value represents the time the event was
        /// recorded. For non-persistent events the value represents the time
        /// the even was generated. (For example at the time processing
        /// completed for a client request or processing a state change.).
        /// It is the same as message timestamp and can be
        /// Corresponding object attribute is EventTime
        /// Corresponding TLV attribute is TAttribute.attr_timestamp(value=0x4)
        /// </summary>
        [DataMember(Name = "EventTime", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract DateTime EventTime
        {
            get; set;
        }

        /// <summary>
        /// A structure defining a list of attributes that relate to the
        /// interaction.
        /// Corresponding object attribute is Interaction
        /// Corresponding TLV attribute is
        /// TAttribute.attr_interaction(value=0x564b01)
        /// </summary>
        [DataMember(Name = "Interaction", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract InteractionProperties Interaction
        {
            get; set;
        }

        /// <summary>
        /// A structure describing the actor. Some information may not be
        /// included if the actor is not known to the system such as media
        /// server id, agent id, tenant id.
        /// Corresponding object attribute is Actor
        /// Corresponding TLV attribute is TAttribute.attr_actor(value=0x564b05)
        /// </summary>
        [DataMember(Name = "Actor", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract ActorInfo Actor
        {
            get; set;
        }

        /// <summary>
        /// Named access to the same fields as the typed properties. Names match the DataMember
        /// names, such as "Interaction".
        /// </summary>
        public abstract Object this[string name]
        {
            get; set;
        }

        public abstract bool Contains(string name);

        /// <summary>
        /// hide and truncate are passed through to the concrete printer; the parameterless ToString
        /// sets both to true.
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);

        #endregion

        /// <summary>
        /// Link to ProtocolDescription.
        /// </summary>
        protected Torravan.Platform.Commons.Protocols.ProtocolDescription protocolDescr =
            InteractionServerProtocolFactory.protocolDescription;

        internal EventResumed()
        {
        }

        /// <summary>
        /// Returns an empty instance whose fields are filled later through setters or the indexer.
        /// </summary>
        public static EventResumed Create()
        {
            return new EventResumedData();
        }

        /// <summary>
        /// ReferenceId is not a parameter here; set it separately if a reply must echo a request
        /// number.
        /// </summary>
        public static EventResumed Create(int proxyClientId, KeyValueCollection extension, DateTime eventTime, InteractionProperties interaction, ActorInfo actor)
        {
            return new EventResumedData(proxyClientId, extension, eventTime, interaction, actor);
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
        /// Defaults to hide and truncate both true, so plain ToString output may differ from
        /// ToString(false, false).
        /// </summary>
        public override string ToString()
        {
            return ToString(true, true);
        }

        /// <summary>
        /// Virtual so a derived class can report an endpoint other than the stored field.
        /// </summary>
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
