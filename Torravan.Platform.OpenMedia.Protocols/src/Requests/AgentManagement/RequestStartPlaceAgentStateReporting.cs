using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
    /// <summary>
    /// The Solution Control Server sends this request to IServer requesting the start of detailed
    /// state reporting for the agents at a specified place.
    /// </summary>
    [Serializable]
    public abstract class RequestStartPlaceAgentStateReporting : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// This name is the value the Name property returns, so renaming it changes how the message
        /// identifies itself.
        /// </summary>
        public const string MessageName = "RequestStartPlaceAgentStateReporting";
        /// <summary>
        /// The Id property returns this number; 169 must stay distinct from 170 to 172, the other
        /// reporting requests.
        /// </summary>
        public const int MessageId = 169;

        /// <summary>
        /// Never assigned in this class, so Endpoint returns null unless a derived class sets this
        /// field.
        /// </summary>
        protected Endpoint end_point;
        /// <summary>
        /// Never assigned in this class, so ProtocolId reads 0 unless a derived class sets this
        /// field.
        /// </summary>
        protected int protId;

        /// <summary>
        /// Gets str_ReferenceId
        /// </summary>
        public abstract int ReferenceId { get; set; }
        /// <summary>
        /// Gets str_ProxyId
        /// </summary>
        public abstract int ProxyClientId { get; set; }
        /// <summary>
        /// Gets str_PlaceId
        /// </summary>
        public abstract string PlaceId { get; set; }
        /// <summary>
        /// Gets str_TenantId
        /// </summary>
        public abstract int TenantId { get; set; }
        /// <summary>
        /// Gets str_Extension
        /// </summary>
        public abstract KeyValueCollection Extension { get; set; }
        ///<summary>
        /// KeyName accessor
        ///</summary>
        public abstract object this[string name] { get; set; }

        ///<summary>
        /// Tells if the key name exists
        ///</summary>
        public abstract bool Contains(string name);

        /// <summary>
        /// Returns a human-readable string representation of the message
        /// </summary>
        /// <param name="hide">true to hide sensible infos</param>
        /// <param name="truncate">true to truncate long strings</param>
        public abstract string ToString(bool hide, bool truncate);

        /// <summary>
        /// Every instance shares the single description held by the protocol factory, so all
        /// messages of this type report the same descriptor.
        /// </summary>
        protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;

        /// <summary>
        /// Internal, so code outside this assembly cannot derive from the class and must build
        /// instances through Create.
        /// </summary>
        internal RequestStartPlaceAgentStateReporting()
        {
        }

        /// <summary>
        /// Creates a new message type RequestStartPlaceAgentStateReporting
        /// </summary>
        public static RequestStartPlaceAgentStateReporting Create()
        {
            // Always returns the concrete RequestStartPlaceAgentStateReportingData type; callers
            // only ever see it as the abstract base.
            return new RequestStartPlaceAgentStateReportingData();
        }

        /// <summary>
        /// Creates a new message type RequestStartPlaceAgentStateReporting
        /// </summary>
        /// <param name="proxyClientId">contains the value of the str_ProxyId parameter</param>
        /// <param name="placeId">contains the value of the str_PlaceId parameter</param>
        /// <param name="tenantId">contains the value of the str_TenantId parameter</param>
        /// <param name="extension">contains the value of the str_Extension parameter</param>
        public static RequestStartPlaceAgentStateReporting Create(
          int proxyClientId,
          string placeId,
          int tenantId,
          KeyValueCollection extension)
        {
            // Here place id comes before tenant id and extension comes last, an order that differs
            // from the availability requests; the values are not checked.
            return new RequestStartPlaceAgentStateReportingData(proxyClientId, placeId, tenantId, extension);
        }

        /// <summary>
        /// Creates a new message type RequestStartPlaceAgentStateReporting
        /// </summary>
        /// <param name="placeId">contains the value of the str_PlaceId parameter</param>
        public static RequestStartPlaceAgentStateReporting Create(
          string placeId)
        {
            // Overload with only the place id; tenant id stays at whatever default the data type
            // applies.
            return new RequestStartPlaceAgentStateReportingData(placeId);
        }

        /// <summary>
        /// Gets the message name
        /// </summary>
        public string Name
        {
            get
            {
                return MessageName;
            }
        }

        /// <summary>
        /// Gets the message id
        /// </summary>
        public int Id
        {
            get
            {
                return MessageId;
            }
        }

        /// <summary>
        /// Returns a human-readable string representation of the message, hide sensible information.
        /// </summary>
        public override string ToString()
        {
            // The parameterless form always hides sensitive values and truncates long strings, so
            // logs built from it never carry full content.
            return ToString(true, true);
        }

        /// <summary>
        /// Gets the <see cref="Torravan.Platform.Commons.Protocols.Endpoint"/> of this message.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            get { return end_point; }
        }

        /// <summary>
        /// Gets the protocol descriptor that describes
        /// this message.
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescr; }
        }

        /// <summary>
        /// Gets the identifier of the protocol used for message transmission.
        /// </summary>
        public int ProtocolId
        {
            get { return protId; }
        }
    }
}
