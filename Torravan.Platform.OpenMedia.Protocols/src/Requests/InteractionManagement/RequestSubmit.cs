using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
    /// <summary>
    /// Request to submit a new interaction into a queue or workbin.
    /// </summary>
    [Serializable]
    public abstract class RequestSubmit : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        public const string MessageName = "RequestSubmit";
        /// <summary>
        /// Wire message id; it must not change.
        /// </summary>
        public const int MessageId = 101;
    
        protected Endpoint end_point;
        protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
        protected int protId;
    

        //--- Fields
    
        public abstract int ReferenceId { get; set; }
 
        public abstract int ProxyClientId { get; set; }
 
        public abstract KeyValueCollection Extension { get; set; }
 
        public abstract string InteractionId { get; set; }
 
        public abstract string Queue { get; set; }
 
        public abstract int TenantId { get; set; }
 
        public abstract string MediaType { get; set; }
 
        public abstract string InteractionType { get; set; }
 
        public abstract string InteractionSubtype { get; set; }
 
        public abstract bool IsOnline { get; set; }
 
        public abstract DateTime ReceivedAt { get; set; }
 

        public abstract KeyValueCollection UserData { get; set; }

        public abstract string ParentInteractionId { get; set; }
 
        /// <summary>
        /// Queue collections keyed as the server expects; they may be left unset.
        /// </summary>
        public abstract KeyValueCollection InQueues { get; set; }
 
        public abstract KeyValueCollection OutQueues { get; set; }
 
        /// <summary>
        /// The workbin fields place the interaction in a workbin instead of, or alongside, the
        /// queue.
        /// </summary>
        public abstract string WorkbinTypeId { get; set; }
 
        public abstract string WorkbinAgentId { get; set; }
 
        public abstract string WorkbinGroupId { get; set; }
 
        public abstract string WorkbinPlaceId { get; set; }
 
        public abstract string WorkbinPlaceGroupId { get; set; }
 
        /// <summary>
        /// When true the interaction is submitted in a held state.
        /// </summary>
        public abstract bool Hold { get; set; }
 
        //----------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets the values of the indexer
        /// </summary>
        public abstract object this[string name] { get; set; }
 
        /// <summary>
        /// Determines is the value of indexer defined
        /// </summary>
        public abstract bool Contains(string name);
        /// <summary>
        /// Published fields
        /// </summary>
        public abstract string ToString(bool hide, bool truncate);

        //----------------------------------------------------------------------------

        internal RequestSubmit() {}

        /// <summary>
        /// Creates an instance of RequestSubmit.
        /// </summary>
        public static RequestSubmit Create()
        {
            return new RequestSubmitData();
        }

        /// <summary>
        /// Creates an instance of RequestSubmit.
        /// </summary>
    
        /// <param name="proxyClientId"> ProxyClientId. </param>
    
        /// <param name="extension"> Extension. </param>
    
        /// <param name="interactionId"> InteractionId. </param>
    
        /// <param name="queue"> Queue. </param>
    
        /// <param name="tenantId"> TenantId. </param>
    
        /// <param name="mediaType"> MediaType. </param>
    
        /// <param name="interactionType"> InteractionType. </param>
    
        /// <param name="interactionSubtype"> InteractionSubtype. </param>
    
        /// <param name="isOnline"> IsOnline. </param>
    
        /// <param name="receivedAt"> ReceivedAt. </param>
    
        /// <param name="userData"> UserData. </param>
    
        /// <param name="parentInteractionId"> ParentInteractionId. </param>
    
        /// <param name="inQueues"> InQueues. </param>
    
        /// <param name="outQueues"> OutQueues. </param>
    
        /// <param name="workbinTypeId"> WorkbinTypeId. </param>
    
        /// <param name="workbinAgentId"> WorkbinAgentId. </param>
    
        /// <param name="workbinGroupId"> WorkbinGroupId. </param>
    
        /// <param name="workbinPlaceId"> WorkbinPlaceId. </param>
    
        /// <param name="workbinPlaceGroupId"> WorkbinPlaceGroupId. </param>
        [Obsolete ( "use other create methods" )]
        public static RequestSubmit Create(int proxyClientId, KeyValueCollection extension, string interactionId, string queue, int tenantId, string mediaType, string interactionType, string interactionSubtype, bool isOnline, DateTime receivedAt, KeyValueCollection userData, string parentInteractionId, KeyValueCollection inQueues, KeyValueCollection outQueues, string workbinTypeId, string workbinAgentId, string workbinGroupId, string workbinPlaceId, string workbinPlaceGroupId)
        {
            return new RequestSubmitData(proxyClientId, extension, interactionId, queue, tenantId, mediaType, interactionType, interactionSubtype, isOnline, receivedAt, userData, parentInteractionId, inQueues, outQueues, workbinTypeId, workbinAgentId, workbinGroupId, workbinPlaceId, workbinPlaceGroupId);
        }

        /// <summary>
        /// Creates an instance of RequestSubmit.
        /// </summary>
    
        /// <param name="mediaType"> MediaType. </param>
    
        /// <param name="interactionType"> InteractionType. </param>
        public static RequestSubmit Create(string mediaType, string interactionType)
        {
            return new RequestSubmitData(mediaType, interactionType);
        }

        /// <summary>
        /// Creates an instance of RequestSubmit.
        /// </summary>
    
        /// <param name="proxyClientId"> ProxyClientId. </param>
    
        /// <param name="extension"> Extension. </param>
    
        /// <param name="interactionId"> InteractionId. </param>
    
        /// <param name="queue"> Queue. </param>
    
        /// <param name="tenantId"> TenantId. </param>
    
        /// <param name="mediaType"> MediaType. </param>
    
        /// <param name="interactionType"> InteractionType. </param>
    
        /// <param name="interactionSubtype"> InteractionSubtype. </param>
    
        /// <param name="isOnline"> IsOnline. </param>
    
        /// <param name="receivedAt"> ReceivedAt. </param>
    
        /// <param name="userData"> UserData. </param>
    
        /// <param name="parentInteractionId"> ParentInteractionId. </param>
    
        /// <param name="inQueues"> InQueues. </param>
    
        /// <param name="outQueues"> OutQueues. </param>
    
        /// <param name="workbinTypeId"> WorkbinTypeId. </param>
    
        /// <param name="workbinAgentId"> WorkbinAgentId. </param>
    
        /// <param name="workbinGroupId"> WorkbinGroupId. </param>
    
        /// <param name="workbinPlaceId"> WorkbinPlaceId. </param>
    
        /// <param name="workbinPlaceGroupId"> WorkbinPlaceGroupId. </param>
    
        /// <param name="hold"> Hold. </param>
        public static RequestSubmit Create(int proxyClientId, KeyValueCollection extension, string interactionId, string queue, int tenantId, string mediaType, string interactionType, string interactionSubtype, bool isOnline, DateTime receivedAt, KeyValueCollection userData, string parentInteractionId, KeyValueCollection inQueues, KeyValueCollection outQueues, string workbinTypeId, string workbinAgentId, string workbinGroupId, string workbinPlaceId, string workbinPlaceGroupId, bool hold)
        {
            return new RequestSubmitData(proxyClientId, extension, interactionId, queue, tenantId, mediaType, interactionType, interactionSubtype, isOnline, receivedAt, userData, parentInteractionId, inQueues, outQueues, workbinTypeId, workbinAgentId, workbinGroupId, workbinPlaceId, workbinPlaceGroupId, hold);
        }
        /// <summary>Protocol message name</summary>
        public string Name
        {
            get { return MessageName; }
        }

        /// <summary>Protocol message type id</summary>
        public int Id
        {
            get { return MessageId; }
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        public override string ToString()
        {
            return ToString(true, true);
        }

        /// <summary>
        /// Message's sender.
        /// </summary>
        public virtual Endpoint Endpoint
        {
            // Null until a derived class or the transport assigns it.
            get { return end_point; }
        }

        /// <summary>
        /// Gets the protocol description.
        /// </summary>
        public ProtocolDescription ProtocolDescription
        {
            get { return protocolDescr; }
        }

        ///<summary>
        /// Gets protocol identifier, value of which matches one of ProtocolId enumeration.
        ///</summary>
        public int ProtocolId
        {
            get { return protId; }
        }
    }
}
