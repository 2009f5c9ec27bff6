using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.AgentManagement
{
    /// <summary>
    /// This request asks IServer to initiate the reporting for the total number of in-progress IMs
    /// for a given workbin type of a place or an agent who is currently logged in.
    /// </summary>
    [Serializable]
    public abstract class RequestWorkbinStatistic : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        /// <summary>
        /// This name is the value the Name property returns, so renaming it changes how the message
        /// identifies itself.
        /// </summary>
        public const string MessageName = "RequestWorkbinStatistic";
        /// <summary>
        /// The Id property returns this number; 180 must stay distinct from 178 and the other
        /// requests of this protocol.
        /// </summary>
        public const int MessageId = 180;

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
        /// Gets str_WorkbinTypeId
        /// </summary>
        public abstract string WorkbinTypeId { get; set; }
        /// <summary>
        /// Gets str_Extension
        /// </summary>
        public abstract KeyValueCollection Extension { get; set; }
        /// <summary>
        /// Gets str_TenantId
        /// </summary>
        public abstract int TenantId { get; set; }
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
        internal RequestWorkbinStatistic()
        {
        }

        /// <summary>
        /// Creates a new message type RequestWorkbinStatistic
        /// </summary>
        public static RequestWorkbinStatistic Create()
        {
            // Always returns the concrete RequestWorkbinStatisticData type; callers only ever see
            // it as the abstract base.
            return new RequestWorkbinStatisticData();
        }

        /// <summary>
        /// Creates a new message type RequestWorkbinStatistic
        /// </summary>
        /// <param name="proxyClientId">contains the value of the str_ProxyId parameter</param>
        /// <param name="workbinTypeId">contains the value of the str_WorkbinTypeId parameter</param>
        /// <param name="extension">contains the value of the str_Extension parameter</param>
        /// <param name="tenantId">contains the value of the str_TenantId parameter</param>
        public static RequestWorkbinStatistic Create(
          int proxyClientId,
          string workbinTypeId,
          KeyValueCollection extension,
          int tenantId)
        {
            // Order is proxy id, workbin type id, extension, tenant id; the values are passed on
            // unchecked.
            return new RequestWorkbinStatisticData(proxyClientId, workbinTypeId, extension, tenantId);
        }

        /// <summary>
        /// Creates a new message type RequestWorkbinStatistic
        /// </summary>
        /// <param name="workbinTypeId">contains the value of the str_WorkbinTypeId parameter</param>
        public static RequestWorkbinStatistic Create(
          string workbinTypeId)
        {
            // Overload with only the workbin type id; tenant id stays at whatever default the data
            // type applies.
            return new RequestWorkbinStatisticData(workbinTypeId);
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
