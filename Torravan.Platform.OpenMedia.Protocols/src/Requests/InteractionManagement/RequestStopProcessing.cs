using System;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Protocols.Internal.Custom;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer.Requests.InteractionManagement
{
    /// <summary>
    /// Request to stop processing an interaction, optionally with a reason.
    /// </summary>
    [Serializable]
    public abstract class RequestStopProcessing : AbstractMessageBase, IMessage, IProtocolDescriptionSupport
    {
        public const string MessageName = "RequestStopProcessing";
        /// <summary>
        /// Wire message id; it must not change.
        /// </summary>
        public const int MessageId = 102;
    
        protected Endpoint end_point;
        protected ProtocolDescription protocolDescr = InteractionServerProtocolFactory.protocolDescription;
        protected int protId;
    

        //--- Fields
    
        public abstract int ReferenceId { get; set; }
 
        public abstract int ProxyClientId { get; set; }
 
        public abstract KeyValueCollection Extension { get; set; }
 
        public abstract string InteractionId { get; set; }
 
        /// <summary>
        /// Reason for stopping, described by ReasonInfo; it may be null when no reason is given.
        /// </summary>
        public abstract ReasonInfo Reason { get; set; }
 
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

        internal RequestStopProcessing() {}

        /// <summary>
        /// Creates an instance of RequestStopProcessing.
        /// </summary>
        public static RequestStopProcessing Create()
        {
            return new RequestStopProcessingData();
        }

        /// <summary>
        /// Creates an instance of RequestStopProcessing.
        /// </summary>
    
        /// <param name="proxyClientId"> ProxyClientId. </param>
    
        /// <param name="extension"> Extension. </param>
    
        /// <param name="interactionId"> InteractionId. </param>
    
        /// <param name="reason"> Reason. </param>
        public static RequestStopProcessing Create(int proxyClientId, KeyValueCollection extension, string interactionId, ReasonInfo reason)
        {
            return new RequestStopProcessingData(proxyClientId, extension, interactionId, reason);
        }

        /// <summary>
        /// Creates an instance of RequestStopProcessing.
        /// </summary>
    
        /// <param name="interactionId"> InteractionId. </param>
    
        /// <param name="reason"> Reason. </param>
        public static RequestStopProcessing Create(string interactionId, ReasonInfo reason)
        {
            return new RequestStopProcessingData(interactionId, reason);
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
            // Zero unless a derived class assigns it.
            get { return protId; }
        }
    }
}
