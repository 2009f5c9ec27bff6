using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;
using System;
using System.Runtime.Serialization;
namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events.InteractionManagement
{
    /// <summary>
    /// Server is informing a client that a user defined event has occurred for
    /// a interaction.
    ///<para>
    /// This message is sent to all of the  interaction's participants (including
    /// the one that performed the operation).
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
    /// MessageType: EventCustomReporting
    /// 
    /// 1
    /// 
    /// (0x0001) 
    /// 
    /// 205
    /// 
    /// Indicates message type of a EventCustomReporting message.
    /// 
    /// Server-&gt;Client
    /// </para>
    /// </summary>
    [DataContract]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.CommonNullable))]
    [KnownType(typeof(Torravan.Platform.Commons.Protocols.Internal.ClientServices.DumpProtocol.Messages.HexBinary))]
    [Serializable]
    public abstract class EventCustomReporting : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// The message name is used by the Name property for this message type.
        /// </summary>
        public const String MessageName = "EventCustomReporting";
        /// <summary>
        /// Id returns this constant, so it is the numeric type code for every EventCustomReporting
        /// instance.
        /// </summary>
        public const Int32 MessageId = 205;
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
        /// A ID that is defined by the client in order to distinguish between
        /// different stat event occurrences. This is returned in the
        /// custom_reporting event and is not modified by the server.
        /// Corresponding object attribute is CustomEventId
        /// Corresponding TLV attribute is
        /// TAttribute.attr_custom_event_id(value=0x564b0e)
        /// </summary>
        [DataMember(Name = "CustomEventId", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract int CustomEventId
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
        /// The media type name as defined by the media server that generated the
        /// report. This is supplied by client to the server via the
        /// request_custom_reporting. This corresponds to the subchannel part of
        /// the control frequency header. It must be set when sent from the
        /// client.
        /// Corresponding object attribute is MediaTypeName
        /// Corresponding TLV attribute is
        /// TAttribute.attr_media_type_name(value=0xc)
        /// </summary>
        [DataMember(Name = "MediaTypeName", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.DefaultValueAttribute("")]
        public abstract string MediaTypeName
        {
            get; set;
        }

        /// <summary>
        /// A opaque structure to be reported to Compositor if the interaction is
        /// in-progress. A map of string to string.
        /// Corresponding object attribute is EventContent
        /// Corresponding TLV attribute is
        /// TAttribute.attr_event_content(value=0x564b33)
        /// </summary>
        [DataMember(Name = "EventContent", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract KeyValueCollection EventContent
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
        /// A structure describing the party. Some information may not be
        /// included if the party is not known to the system such as media
        /// server id, agent id, tenant id.
        /// Corresponding object attribute is Party
        /// Corresponding TLV attribute is TAttribute.attr_party(value=0x564b04)
        /// </summary>
        [DataMember(Name = "Party", IsRequired = true)]
        [System.ComponentModel.Category("Common")]
        public abstract PartyInfo Party
        {
            get; set;
        }

        /// <summary>
        /// Provides additional information on why the event did occur.
        /// Corresponding object attribute is Reason
        /// Corresponding TLV attribute is
        /// TAttribute.attr_reason_info(value=0xa5)
        /// </summary>
        [DataMember(Name = "Reason", IsRequired = false)]
        [System.ComponentModel.Category("Common")]
        [System.ComponentModel.DefaultValueAttribute(null)]
        public abstract ReasonInfo Reason
        {
            get; set;
        }

        /// <summary>
        /// Named access keyed by DataMember names such as "EventContent" or "Reason".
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

        internal EventCustomReporting()
        {
        }

        /// <summary>
        /// Returns an empty instance. Optional fields such as MediaTypeName and Reason stay unset
        /// until assigned.
        /// </summary>
        public static EventCustomReporting Create()
        {
            return new EventCustomReportingData();
        }

        /// <summary>
        /// Arguments follow the property order, with CustomEventId first. ReferenceId is not taken
        /// here, and reason may be null since it is optional.
        /// </summary>
        public static EventCustomReporting Create(int customEventId, int proxyClientId, KeyValueCollection extension, string mediaTypeName, KeyValueCollection eventContent, DateTime eventTime, InteractionProperties interaction, PartyInfo party, ReasonInfo reason)
        {
            return new EventCustomReportingData(customEventId, proxyClientId, extension, mediaTypeName, eventContent, eventTime, interaction, party, reason);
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
